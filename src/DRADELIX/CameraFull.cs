/*
 * At Start, sets the aspect of every assigned camera to widthF/heightF, 640/1136 ≈ 0.563 by
 * default, and skips null entries.
 */
using UnityEngine;
namespace DRADELIX
{
    public class CameraFull : MonoBehaviour
    {
        //在做UI的时候，相机需要适配UI，使用到这个来设置
        public Camera[] cameras;
        public float widthF = 640;
        public float heightF = 1136;

        // Use this for initialization
        void Start()
        {
            foreach (Camera item in cameras)
            {
                if (item != null)
                {
                    item.aspect = widthF / heightF;
                }
            }
        }
    }
}
