// "Dradelix": an example scene for the DRADELIX components that no game scene uses. A joystick (a
// ScrollRect dragging its handle) moves a player kept inside the ground's box and turns its sprite;
// the camera fits the screen, follows the player inside the ground and cycles its colour (buttons);
// a box follows the pointer; a timed box, a short and a long effect and a stone remove themselves.
using System.Reflection;
using DRADELIX;
using UnityEngine;
using UnityEngine.UI;
using static Kit;

public static partial class Scenes
{
    // A private [SerializeField] field, as the inspector sets it.
    static void Field(object c, string name, object value) => c.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, value);

    static void Dradelix()
    {
        var camera = MainCamera();
        camera.gameObject.Add<GameCamera>();
        var colors = camera.gameObject.Add<CameraColor>(c => { c.min = 100; c.max = 110; c.initColor = new Color(110 / 255f, 100 / 255f, 100 / 255f); });
        var follow = camera.gameObject.Add<CameraFallow>();
        var uiCamera = Obj("UICamera").Add<Camera>();
        uiCamera.gameObject.Add<CameraFull>(f => f.cameras = new[] { uiCamera });

        var ground = Obj("Ground").Add<BoxCollider2D>(b => b.size = new Vector2(20, 12));
        var player = Obj("Player");
        var sprite = Sr("PlayerSprite", player);
        player.Add<ClampBound>(c => { c.bgBounds = ground; c.moveObjBox = player.Add<BoxCollider2D>(); });
        follow.targetTransform = player.transform;
        follow.Bounds = ground;

        Sr("DragBox", null, 3, 1.5f).gameObject.Add<BoxCollider2D>().gameObject.Add<MouseDrag>();
        Sr("TimedBox", null, -3, 1.5f).gameObject.Add<DestroyBySecond>();
        foreach (var (name, x, y, seconds) in new[] { ("Spark", -3f, -1.5f, 1f), ("Smoke", -5.5f, 0f, 60f) })
        {
            var effect = Sr(name, null, x, y).gameObject;
            effect.Add<ParticleSystem>(p => p.duration = seconds);
            effect.Add<DestroyParticle>();
        }
        Sr("Stone", null, -6, -3).gameObject.Add<DestroyOutCamera>();

        var canvas = Canvas();
        var pad = Img("Joystick", canvas, -467, -200, 151, 151);
        var handle = Img("JoystickHandle", pad, 0, 0, 60, 60).rectTransform;
        var joystick = pad.gameObject.Add<UGUIJoystick>(j => { j.rectT_Joy = handle; Field(j, "rectT_Viewport", pad.rectTransform); });
        pad.gameObject.Add<ScrollRect>(s => { s.content = handle; s.onValueChanged.AddListener(() => joystick.OnMoveChange(handle)); });
        pad.gameObject.Add<UGUIJoystickMove>(m => { Field(m, "joystick", joystick); Field(m, "player", player); });
        pad.gameObject.Add<UGUIJoystickRotate>(r => { Field(r, "joystick", joystick); Field(r, "player", sprite.gameObject); });
        Btn("ColorStart", canvas, 450, 320, colors.ResetInitColor);
        Btn("ColorStop", canvas, 600, 320, colors.StopChangeColor);
    }
}
