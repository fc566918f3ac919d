/*
 * Each frame, moves the player by the knob's anchored offset times moveSpeed and deltaTime. Knob
 * x/y map to x/y for sprites and to x/z for 3D objects.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DRADELIX
{
    public class UGUIJoystickMove : MonoBehaviour
    {
        [SerializeField]
        private UGUIJoystick joystick;
        [SerializeField]
        private GameObject player;
        public float moveSpeed = 0.03f;
        public MoveType moveType;

        public enum MoveType
        {
            Sprite,//x，y
            GameObject3D//x，z
        }
        // Update is called once per frame
        void Update()
        {
            switch (moveType)
            {
                case MoveType.Sprite:
                    // Translate uses local space by default: a knob at (75,0) with speed 0.03
                    // moves 2.25 units per second.
                    player.transform.Translate(joystick.rectT_Joy.anchoredPosition.x * moveSpeed * Time.deltaTime, joystick.rectT_Joy.anchoredPosition.y * moveSpeed * Time.deltaTime, 0);
                    break;
                case MoveType.GameObject3D:
                    player.transform.Translate(joystick.rectT_Joy.anchoredPosition.x * moveSpeed * Time.deltaTime, 0, joystick.rectT_Joy.anchoredPosition.y * moveSpeed * Time.deltaTime);
                    break;
            }
        }
    }
}
