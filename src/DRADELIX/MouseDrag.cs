/*
 * Moves this object with the mouse while the left button is held; OnMouseDown runs as a coroutine
 * and moves the object each fixed-update step.
 */
using UnityEngine;
using System.Collections;
namespace DRADELIX
{
    public class MouseDrag : MonoBehaviour
    {
        IEnumerator OnMouseDown()
        {
            Vector3 ScreenSpace = Camera.main.WorldToScreenPoint(transform.position);//屏幕坐标
            // The offset keeps the grabbed point under the cursor, and the object's original
            // screen depth keeps its distance from the camera.
            Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z));
            while (Input.GetMouseButton(0))
            {
                Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z);
                transform.position = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
