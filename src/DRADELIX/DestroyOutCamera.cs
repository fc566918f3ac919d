using UnityEngine;
namespace DRADELIX
{
    public class DestroyOutCamera : MonoBehaviour
    {
        // Update is called once per frame
        void Update()
        {
            Vector3 dirVector = Camera.main.WorldToViewportPoint(transform.position);

            // For a perspective camera, points behind it have z ≤ 0 and mirrored x/y, so they are
            // excluded.
            if (Camera.main.orthographic || dirVector.z > 0)
            {
                if (!(dirVector.x > 0 && dirVector.x < 1 && dirVector.y > 0 && dirVector.y < 1))
                {
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
