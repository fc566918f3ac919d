/*
 * Limits a joystick knob to a circle whose radius is half the viewport's width; OnMoveChange pulls
 * an anchoredPosition outside that circle back onto its edge.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DRADELIX
{
    public class UGUIJoystick : MonoBehaviour
    {
        [SerializeField]
        private RectTransform rectT_Viewport;
        public RectTransform rectT_Joy;
        private int radius;
        // Use this for initialization
        void Start()
        {
            // The int cast truncates: a width of 151 gives radius 75.
            radius = (int)rectT_Viewport.sizeDelta.x / 2;
        }

        public void OnMoveChange(RectTransform rect_)
        {
            if (rect_.anchoredPosition.sqrMagnitude > radius * radius)
            {
                rect_.anchoredPosition = rect_.anchoredPosition.normalized * radius;
            }
        }
    }
}
