// Level 4: mushrooms and wood pop up on nine points of the field; the bear jumps, walks across in
// 49 frames and taps the mushrooms on the beat (a big one takes two taps) and must spare the wood.
// Disc data "frame,type,point": types 0/1 mushroom/wood (point ≥ 9 a big mushroom), 2/3/4 the
// bear's jump, move and stop (third column the direction, 1 rightward, 0 leftward).
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>
    /// openEyeFrame is only passed to the controller as the bear's open-eye frame.
    /// </summary>
    static void Level4(LevelSpec spec, float openEyeFrame)
    {

        // One flying-mushroom prefab is shared by every mushroom and wood item.
        var fly = Engine.Asset(Sr("FlyMushroom", null));
        fly.gameObject.tag = "Clear";
        fly.gameObject.Add<Level4FlyMushroom>();

        GameObject Item(string name, bool big = false)
        {
            var sr = Engine.Asset(Sr(name, null));
            var go = sr.gameObject;
            go.tag = "Clear";
            // Only the hide clips send EventCallbackHideEnd, each at its 0.2 s end; the show clips
            // send nothing.
            var anim = go.Anim(State("Show", 0.3f), State("ShowBig", 0.3f),
                State("Hide", 0.2f, (0.2f, "EventCallbackHideEnd")), State("HideBig", 0.2f, (0.2f, "EventCallbackHideEnd")));
            go.Add<Level4Mushroom>(m =>
            {
                m.anim = anim; m.flyMushroomObj = fly.gameObject; m.spriteRenderer = sr;
                // The windows are frame offsets from 44 to 57; the best one runs from 49 to 51.
                m.stateEarlyStartValue = 44; m.stateLPaiStartValue = 47; m.stateBestStartValue = 49;
                m.stateRPailStartValue = 51; m.stateLateStartValue = 55; m.statePastStartValue = 57;
                // Items that are not big stop here; a big one needs two inputs and gets two hidden
                // halves, 0.3 units to each side.
                if (!big) return;
                m.needInputCount = 2;
                m.bigMushroomLeft = Sr(name + "Left", go, -0.3f, 0, false).gameObject;
                m.bigMushroomRight = Sr(name + "Right", go, 0.3f, 0, false).gameObject;
            });
            return go;
        }
        var mushrooms = new[] { Item("Mushroom0"), Item("Mushroom1") };
        var bigMushroom = Item("MushroomBig", true);
        // The wood uses the same Level4Mushroom component and timing, built without the big parts.
        var woods = new[] { Item("Wood0"), Item("Wood1") };

        LevelKit.Level<Level4Controller>(spec, c =>
        {
            var background = Sr("Background", null).gameObject.Anim(State("Jump", 0.3f));
            var field = Obj("Field", null);
            var fieldAnim = field.Anim(State("Jump", 0.3f));
            // Nine points run from x = -4 to 4 in steps of 1 at y = -2; they are children of
            // Field, so its Jump clip moves them as well.
            c.pointTFs = Enumerable.Range(0, 9).Select(i => Obj("Point" + i, field, -4 + i, -2).transform).ToArray();
            c.mushroomObjs = mushrooms; c.mushroomBigObj = bigMushroom; c.woodObjs = woods;
            c.nullPaiSource = Obj("NullPai", c).Audio(Clip("nullPai"));
            c.bearOpenEyeFrame = openEyeFrame;

            var bear = Obj("Bear", null, -4, 0);
            var body = Sr("BearBody", bear);
            var hand = Sr("Hand", bear, 0.5f, 0.3f);
            // The hand holds both Level4AnimEvent and the hand animator, whose Pai clip sends
            // EventCallbackPaiFinish when its 0.2 s end is reached.
            hand.gameObject.Add<Level4AnimEvent>();
            c.bear = bear.Add<Level4Bear>(b =>
            {
                b.bearAnim = bear.Anim(State("JumpLeft", 0.5f), State("JumpRight", 0.5f));
                b.handAnim = hand.gameObject.Anim(State("Pai", 0.2f, (0.2f, "EventCallbackPaiFinish")));
                // The hand idles every 25 frames, not the default 15.
                b.handAction = hand.Idle(spec.lengthFrames, interval: 25);
                b.bearOpenEyeBodySprite = Sprite("BearBodyOpenEye");
                b.bearEyeObj = Sr("BearEye", body, 0, 0.3f, false).gameObject;
                // Six eye offsets step 0.05 units: rightward x goes 0 to 0.25, leftward 0 to
                // -0.25, both at y = 0.3; the final open eye sits higher, at 0.35.
                b.leftToRightEyeVecs = Enumerable.Range(0, 6).Select(i => new Vector3(0.05f * i, 0.3f, 0)).ToArray();
                b.rightToleftEyeVecs = Enumerable.Range(0, 6).Select(i => new Vector3(-0.05f * i, 0.3f, 0)).ToArray();
                b.endBearOpenEyeVec = new Vector3(0, 0.35f, 0);
                b.trembleAnim = body.gameObject.Anim(State("Tremble", 0.2f), State("Idle", 0.5f));
                b.bearBodySpriteRenderer = body; b.bearBodyTF = body.transform;
                b.wrongBearObj = Sr("WrongBear", bear, 0, 0, false).gameObject;
                // The jump points at x = ±4 match the outermost field points and the bear's
                // starting x of -4.
                b.leftJumpPoint = new Vector3(-4, 0, 0); b.rightJumpPoint = new Vector3(4, 0, 0);
                // The basket and fly-high points are children of the bear, so they travel with it.
                b.inBasketPoint = Obj("Basket", bear, -0.5f, 0.2f); b.flyHightPoint = Obj("FlyHigh", bear, 0, 2);
                b.backgroundAnim = background; b.mushroomsAnim = fieldAnim;
                b.wrongAudioSource = bear.Audio(Clip("wrong")); b.paiClip = Clip("pai");
            });
        });
    }
}
