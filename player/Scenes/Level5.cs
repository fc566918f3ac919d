// Level 5: the bear runs along scrolling ground; candies, mice and mushroom blocks come on their
// frames (disc types 0/1/2) and a tap makes the bear jump to meet them. A mushroom makes it big, a
// mouse hits it. The game scenes end at the castle: four jumps, a drop, the spring and the end clip.
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    static void Level5(LevelSpec spec)
    {
        // Tutorial scenes, whose names end in "T", make this false. They then get no sky
        // animation, no tree flag and nothing of the castle ending.
        bool game = !spec.Teaching;
        float itemX = -3 + 0.14822222f * 35;     // where an item starts so that it meets the bear at its best frame

        // A single mushroom object is made here and handed to every item through mushroomObj, so
        // all three item kinds share it.
        var mushroom = Engine.Asset(Sr("MushroomUp", null, itemX, 1.7f)).gameObject;
        mushroom.tag = "Clear";
        mushroom.Add<Level5Mushroom>(m =>
        {
            // Move_2 lasts 1 and raises EventCallbackMoveEnd at 1, so the callback comes when the
            // last movement state finishes.
            m.anim = mushroom.Anim(State("Move_0", 0.3f), State("Move_1", 0.5f), State("Move_2", 1f, (1f, "EventCallbackMoveEnd")));
            // Three values, one for each of the three Move states.
            m.frameEvents = new[] { 0f, 20, 40 };
        });
        GameObject Item(string name, float y, int sprites, int hideSprites)
        {
            // Every item starts at the same itemX; only its height and sprites differ.
            var go = Engine.Asset(Sr(name, null, itemX, y)).gameObject;
            go.tag = "Clear";
            go.Add<Level5Item>(i =>
            {
                // The windows rise from the spawn frame: early 30, LPai 33, best 35, RPail 37,
                // late 40, past 44, final 60. itemX depends on best staying at 35.
                i.stateEarlyStartValue = 30; i.stateLPaiStartValue = 33; i.stateBestStartValue = 35;
                i.stateRPailStartValue = 37; i.stateLateStartValue = 40; i.statePastStartValue = 44; i.stateFinalStartValue = 60;
                i.frameSprites = Sprites(name, sprites); i.hideFrameSprites = Sprites(name + "Hide", hideSprites);
                i.hideWaitTime = 3; i.mouseHappySprite = Sprite(name + "Happy");
                i.mushroomObj = mushroom;
            });
            return go;
        }
        // The mouse sits low at y -1.5, near the bear's -1, while the candy and the block are
        // above it at 1 and 1.2.
        var items = new[] { Item("Candy", 1, 4, 0), Item("Mouse", -1.5f, 8, 3), Item("Block", 1.2f, 2, 2) };

        Level5Background Scroll(string name, float y, float offset, bool tree)
        {
            var go = Obj(name, null, 0, y);
            var tiles = Enumerable.Range(0, 2).Select(i =>
            {
                // The two tiles sit 14 apart along x, at 0 and 14, under one parent object.
                var r = Sr(name + i, go, 14 * i, 0);
                r.sprite = Sprite(name + i, 1400, 100);
                return r.transform;
            }).ToArray();
            return go.Add<Level5Background>(b =>
            {
                b.firstTF = tiles[0]; b.secondTF = tiles[1];
                b.backgroundSprites = new[] { Sprite(name + 0, 1400, 100), Sprite(name + 1, 1400, 100) };
                b.offsetMoveLength = offset;
                // The tree passes `game` here, so in a tutorial it is built with isTree false,
                // just like the ground.
                b.isTree = tree;
            });
        }

        LevelKit.Level<Level5Controller>(spec, c =>
        {
            if (game) c.backgroundAnim = Sr("Sky", null).gameObject.Anim(State("Move", 2f));
            c.ground = Scroll("Ground", -2.5f, 0, false);
            // The small ground is a separate asset at the same height, -2.5, as the scrolling
            // ground.
            c.ground.smallGround = Engine.Asset(Sr("SmallGround", null, 0, -2.5f)).gameObject;
            var tree = Scroll("Tree", 0.5f, -0.07f, game);
            c.itemMove = Obj("Items").Add<Level5ItemsMove>();
            // The parent transform and the movement component are on one object, "Items".
            c.itemParent = c.itemMove.transform;
            c.itemObjs = items;
            c.audioSource = c.gameObject.Audio(Clip("gameover", 2));

            var bear = Sr("Bear", null, -3, -1);
            var states = new[] { State("IdleBig", 1), State("IdleSmall", 1), State("RunBig", 0.5f), State("RunSmall", 0.5f),
                State("JumpBig", 0.4f), State("JumpSmall", 0.4f), State("JumpMushroom", 0.4f), State("Dead", 1f, (0.8f, "EventCallbackDead")),
                State("DropBig", 0.5f), State("DropSmall", 0.5f) };
            // This gives eight states, a Big and a Small for each index 0–3. Those four indices
            // match the four jump frames the castle's final action is given.
            var finalJumps = Enumerable.Range(0, 4).SelectMany(i => new[] { State("FinalJumpBig_" + i, 0.4f), State("FinalJumpSmall_" + i, 0.4f) });
            c.bear = bear.gameObject.Add<Level5Bear>(b =>
            {
                b.bearAnim = bear.gameObject.Anim(states.Concat(finalJumps).ToArray());
                b.spriteRenderer = bear;
                b.jumpClip = Clip("jump"); b.mushroomClip = Clip("mushroom"); b.candyClip = Clip("candy"); b.mouseClip = Clip("mouse");
            });
            // Tutorials stop here, so the castle, the spring and the end clip exist only in game
            // scenes.
            if (!game) return;

            var castle = Sr("Castle", null, 10, -1).gameObject;
            tree.castle = castle; tree.checkCastleFrame = 480;
            // The false flag keeps this object off, like the spring, until the final action
            // reaches it through endActionObj.
            var end = Obj("EndAction", castle, 0, 1, false);
            end.Add<Level5AnimEvent>();
            end.OneShot("End", 0.8f, "EventCallbackFinish");
            castle.Add<Level5FinalAction>(f =>
            {
                // Worked frames: movement runs from 450 to 530, the jumps fall 15 apart at 460,
                // 475, 490 and 505, and the drop runs from 515 to 540. The tree's castle check at
                // 480 lands between the second and third jumps.
                f.startMoveFrame = 450; f.stopMoveFrame = 530; f.moveEndVec = new Vector3(3, -1, 0);
                f.ground = c.ground; f.tree = tree;
                f.jumpFrame0 = 460; f.jumpFrame1 = 475; f.jumpFrame2 = 490; f.jumpFrame3 = 505;
                f.startDropFrame = 515; f.stopDropFrame = 540;
                f.audioSource = castle.Audio(Clip("spring"));
                f.springObj = Sr("Spring", castle, -1, 0, false).gameObject;
                f.endActionObj = end;
            });
        });
    }
}
