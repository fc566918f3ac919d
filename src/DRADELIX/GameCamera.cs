/*
 * At Start, fits Camera.main to the screen against a design size of devWidth by devHeight world
 * units. On screens wider than the design ratio, it shrinks orthographicSize so the design width
 * stays visible, may shift the camera vertically, moves antiOffsets to compensate, and scales and
 * shifts scaleObjs. On narrower or equal screens it only logs. newDevWidth and newDevHeight
 * describe a wider reference layout used by the vertical shift and the scale-object offset.
 */
using UnityEngine;

namespace DRADELIX
{
    public class GameCamera : MonoBehaviour
    {
        [Header("设计分辨率")]
        public float devWidth = 13.34f;
        public float devHeight = 7.5f;

        [Header("相机偏移")]
        public float newDevWidth = 24.36f;
        public float newDevHeight = 11.25f;

        [Header("相对设计分辨率反移动")]
        public GameObject[] antiOffsets;
        [Header("需要缩放的游戏物体")]
        public GameObject[] scaleObjs;
        public float offsetScaleObjY;
        public float offsetLongY;

        [Header("是否使用水平固定")]
        public bool isUseCameraSize = true;
        public bool isUseDevSizeWhenNoUseCamera;


        // Use this for initialization
        void Start()
        {
            Camera.main.transform.position = new Vector3(0, 0, -10);

            // Defaults give 13.34/7.5 ≈ 1.779; a 2436x1125 screen gives ratio ≈ 2.165.
            float designRatio = devWidth / devHeight;
            float cameraOrtraitSize = Camera.main.orthographicSize;
            float ratio = Screen.width * 1.0f / Screen.height;
            float cameraWidth = cameraOrtraitSize * 2 * ratio;
            Debug.Log("cameraWidth = " + cameraWidth);
            // Fraction by which the reference layout is wider than the design: 24.36*750/11.25 =
            // 1624, and (1624-1334)/1334 ≈ 0.217.
            float cameraOffsetX = (newDevWidth / (newDevHeight / (devHeight * 100)) - devWidth * 100) / (devWidth * 100);
            // Half view height when the design width fills the reference aspect: 13.34/(2*2.165) ≈
            // 3.08.
            float halfScreenH = devWidth / (2 * newDevWidth / newDevHeight);

            if (isUseCameraSize)
            {
                if (designRatio < ratio)
                {
                    // Half height that makes the visible width exactly devWidth: ratio 2.165 gives
                    // ≈ 3.08.
                    cameraOrtraitSize = devWidth / (2 * ratio);//手机高度的一半
                    Debug.Log("更长 new orthographicSize = " + cameraOrtraitSize);
                    Camera.main.orthographicSize = cameraOrtraitSize;
                }
                else
                {
                    Debug.Log("更短 new orthographicSize = " + cameraOrtraitSize);
                }
            }
            else if (isUseDevSizeWhenNoUseCamera)
            {
                // The local cameraOrtraitSize used below keeps the size read before this branch.
                Camera.main.orthographicSize = devHeight / 2;
            }

            float cameraPos = 0;
            if (designRatio < ratio)
            {
                // The camera moves only when the shrink below halfScreenH is smaller than
                // |offsetLongY|: a shrink of 0 and offsetLongY 0.5 put the camera at y 0.5.
                if ((cameraOrtraitSize - halfScreenH) < Mathf.Abs(offsetLongY))
                {

                    cameraPos = offsetLongY - (cameraOrtraitSize - halfScreenH);
                    Camera.main.transform.position = new Vector3(0, cameraPos, -10);
                }
                if (antiOffsets != null)
                {
                    for (int i = 0; i < antiOffsets.Length; ++i)
                    {
                        Debug.Log("设置物体相对相机反向Y移动");
                        // Shift is devHeight/2 minus the new half height plus the camera move:
                        // 3.75-3.08+0.5 ≈ 1.17.
                        antiOffsets[i].transform.position += new Vector3(0, (devHeight / 2 - cameraOrtraitSize + cameraPos), 0);
                    }
                }
            }
            else
            {
                Debug.Log("设置相机偏移量：更短");
            }

            if (scaleObjs != null)
            {
                if (designRatio < ratio)
                {
                    // Equals ratio/designRatio - 1: 2.165/1.779 - 1 ≈ 0.217.
                    float cameraOffsetY = (Screen.width / (Screen.height / (devHeight * 100)) - devWidth * 100) / (devWidth * 100);
                    for (int i = 0; i < scaleObjs.Length; ++i)
                    {
                        Debug.Log("设置缩放游戏物体：更长");
                        // X and y are scaled by 1+cameraOffsetY, and z is forced to 1.
                        scaleObjs[i].transform.localScale = new Vector3(scaleObjs[i].transform.localScale.x * (cameraOffsetY + 1), scaleObjs[i].transform.localScale.y * (cameraOffsetY + 1), 1);
                        // Y shift is offsetScaleObjY times cameraOffsetY/cameraOffsetX, so it is
                        // exactly offsetScaleObjY on a screen matching the reference ratio.
                        scaleObjs[i].transform.position += new Vector3(0, offsetScaleObjY * (cameraOffsetY / cameraOffsetX), 0);//就是scaleObjs放中间啦
                    }
                }
                else
                {
                    Debug.Log("设置缩放游戏物体：更短");
                }
            }

        }
    }
}
