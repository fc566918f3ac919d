/*
 * Cycles Camera.main's background colour through a loop on a coroutine, one step every 0.05 s,
 * with each channel kept on a 0–255 scale between min and max. ResetInitColor seeds R, G and B
 * from initColor and then starts the cycle. StopChangeColor stops the coroutine whose handle was
 * stored last, so each StartChangeColor call runs a separate coroutine.
 */
using UnityEngine;
using System.Collections;
namespace DRADELIX
{
    public class CameraColor : MonoBehaviour
    {
        public int min;
        public int max;
        private float R;
        private float G;
        private float B;
        public Color initColor;

        bool isChange1 = true;
        Coroutine changeCoroutine;

        // Use this for initialization
        void Start()
        {
        }

        IEnumerator IE_changeColor()
        {
            while (true)
            {
                if (isChange1)
                {
                    change1();
                }
                else
                {
                    change2();
                }
                // Channels are divided by 255 to map to Unity's 0–1 range, and alpha is set to 0.
                Camera.main.backgroundColor = new Color(R / 255, G / 255, B / 255, 0);
                yield return new WaitForSeconds(0.05f);
            }
        }

        /// <summary>
        /// Forward phase: raises G to max, then lowers R to min, then raises B to max, one unit per
        /// step, then switches to change2. Starting values are not rounded, so G at 199.5 with max
        /// 200 steps to 200.5.
        /// </summary>
        void change1()
        {
            if (G < max)
            {
                G++;
            }
            else
            {
                if (R > min)
                {
                    R--;
                }
                else
                {
                    if (B < max)
                    {
                        B++;
                    }
                    else
                    {
                        isChange1 = false;
                    }
                }
            }
        }

        /// <summary>
        /// Reverse phase: lowers G, then raises R, then lowers B in the same way, then switches
        /// back to change1.
        /// </summary>
        void change2()
        {
            if (G > min)
            {
                G--;
            }
            else
            {
                if (R < max)
                {
                    R++;
                }
                else
                {
                    if (B > min)
                    {
                        B--;
                    }
                    else
                    {
                        isChange1 = true;
                    }
                }
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        //  重置相机的颜色和开始渐变效果
        /// </summary>
        public void ResetInitColor()
        {
            // Colour components are 0–1, so they are scaled to the 0–255 range that change1 and
            // change2 step through.
            R = initColor.r * 255;
            G = initColor.g * 255;
            B = initColor.b * 255;

            StartChangeColor();
        }

        //  开始渐变效果
        public void StartChangeColor()
        {
            changeCoroutine = StartCoroutine(IE_changeColor());
        }

        //  停止渐变效果
        public void StopChangeColor()
        {
            StopCoroutine(changeCoroutine);
        }
    }
}
