/*
 * Each LateUpdate, places the camera at the target plus the offset captured in Start. When Bounds
 * is set, it clamps the position so the orthographic view stays inside that collider.
 */
using UnityEngine;
namespace DRADELIX
{
    public class CameraFallow : MonoBehaviour
    {
        //相机的跟随的
        public Transform targetTransform;
        Vector3 offset;

        [Tooltip("未设置时不设置移动的边界")]
        public BoxCollider2D Bounds;

        Vector3 _min, _max;
        Vector3 target;

        float orthographicSize;
        float cameraHalfWidth;
        void Start()
        {
            offset = transform.position - targetTransform.position;

            if (Bounds != null)
            {
                // Bounds and size are read only once here, so later changes to the collider or
                // camera are not picked up.
                _min = Bounds.bounds.min;
                _max = Bounds.bounds.max;

                orthographicSize = GetComponent<Camera>().orthographicSize;
                // Half view width is orthographicSize times the aspect ratio: size 5 at 1920x1080
                // gives about 8.89.
                cameraHalfWidth = orthographicSize * (((float)Screen.width) / Screen.height);
            }
        }

        void LateUpdate()
        {
            target = targetTransform.position + offset;

            if (Bounds != null)
            {
                target.x = Mathf.Clamp(target.x, _min.x + cameraHalfWidth, _max.x - cameraHalfWidth);
                target.y = Mathf.Clamp(target.y, _min.y + orthographicSize, _max.y - orthographicSize);
            }

            transform.position = target;
        }
    }
}
