/*
 * Destroys the object in the first frame its position falls outside Camera.main's viewport,
 * meaning x or y is not strictly between 0 and 1.
 */
using UnityEngine;
namespace DRADELIX
{
    public class DestroyOutCamera : MonoBehaviour
    {
        // Update is called once per frame
        void Update()
        {
            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(transform.position);

            // With a perspective camera, points at or behind it (z ≤ 0) are skipped and never
            // destroyed here.
            if (Camera.main.orthographic || viewportPoint.z > 0)
            {
                if (!(viewportPoint.x > 0 && viewportPoint.x < 1 && viewportPoint.y > 0 && viewportPoint.y < 1))
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
