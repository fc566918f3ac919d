/*
 * Each LateUpdate, clamps this object's position so that moveObjBox, treated as centred on the
 * transform, stays inside bgBounds. Both extents are measured once in Start.
 */
using UnityEngine;
namespace DRADELIX
{
    public class ClampBound : MonoBehaviour
    {
        public BoxCollider2D bgBounds;
        Vector3 boundLeftBottomPoint;
        Vector3 boundRightTopPoint;

        Vector3 temp;

        public BoxCollider2D moveObjBox;
        float widthHalf;
        float heightHalf;

        // Use this for initialization
        void Start()
        {
            boundLeftBottomPoint = bgBounds.bounds.min;
            boundRightTopPoint = bgBounds.bounds.max;

            // Half sizes are used as inset margins: bgBounds x from -10 to 10 and box width 2
            // clamp x to [-9, 9].
            widthHalf = moveObjBox.bounds.size.x * 0.5f;
            heightHalf = moveObjBox.bounds.size.y * 0.5f;
        }

        void LateUpdate()
        {
            temp = this.transform.position;
            temp.x = Mathf.Clamp(temp.x, boundLeftBottomPoint.x + widthHalf, boundRightTopPoint.x - widthHalf);
            temp.y = Mathf.Clamp(temp.y, boundLeftBottomPoint.y + heightHalf, boundRightTopPoint.y - heightHalf);
            transform.position = temp;
        }
    }
}
