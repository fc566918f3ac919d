/*
 * Each frame the knob is off-centre, turns the player about z by the signed angle between its up
 * vector and the knob direction, scaled by rotateSpeed and deltaTime. Because the step is
 * proportional to the remaining angle, turning slows as the player lines up.
 */
using UnityEngine;
namespace DRADELIX
{
    public class UGUIJoystickRotate : MonoBehaviour
    {
        public enum MoveType
        {
            Sprite,
        }
        [SerializeField]
        private UGUIJoystick joystick;
        [SerializeField]
        private GameObject player;
        private float angle;
        public float rotateSpeed = 5f;
        public MoveType moveType;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // A centred knob leaves the rotation unchanged.
            if (joystick.rectT_Joy.anchoredPosition.x != 0 || joystick.rectT_Joy.anchoredPosition.y != 0)
            {
                switch (moveType)
                {
                    case MoveType.Sprite:
                        angle = angle_180(player.transform.up, joystick.rectT_Joy.anchoredPosition);
                        player.transform.Rotate(0, 0, angle * rotateSpeed * Time.deltaTime);
                        break;
                    default:
                        break;
                }
            }
        }

        float angle_180(Vector3 from_, Vector3 to_)
        {
            // Positive cross z means the target lies counterclockwise from up: up (0,1) and knob
            // (-1,0) give +90°, or 7.5° per frame at speed 5 and 60 fps. A target exactly opposite
            // gives -180.
            if (Vector3.Cross(from_, to_).z > 0)
            {
                return Vector3.Angle(from_, to_);
            }
            else
            {
                return -Vector3.Angle(from_, to_);
            }
        }
    }
}
