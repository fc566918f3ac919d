// Level 3: a row of rabbits, built from the disc data (types 2–6 rabbits, 7 obstacles, 9 the row's
// end), passes a bucket along; the row and the background layers scroll on types 0/1. A tap catches
// the bucket; the old rabbit (6) also throws on the release. The game scenes open with a start
// animation and end with one of two endings; the tutorial adds a follow-up row each loop.
using System.Linq;
using UnityEngine;
using static Kit;

public static partial class Scenes
{
    /// <summary>
    /// processEndFrame is only passed on to the two ending objects built at the end.
    /// </summary>
    static void Level3(LevelSpec spec, float processEndFrame)
    {
        // Each bucket prefab is tagged "Clear" and gets a sequence of frames sprites named after
        // it.
        static Level3Bucket Bucket(string name, int frames)
        {
            var b = Engine.Asset(Sr(name, null)).gameObject;
            b.tag = "Clear";
            return b.Add<Level3Bucket>(x => x.sequenceFrames = Sprites(name, frames));
        }
        var bucket = Bucket("Bucket", 7);
        var bigBucket = Bucket("BucketBig", 21);
        var dropBucket = Bucket("BucketDrop", 6);
        var lastBucket = Bucket("BucketLast", 10);
        var newBucket = Bucket("BucketNew", 6);
        // The new bucket carries a 0.3 s silent clip; Audio leaves playOnAwake false, so it does
        // not play by itself.
        newBucket.gameObject.Audio(Clip("newBucket", 0.3f));
        var fly = Engine.Asset(Obj("BucketFly"));
        fly.tag = "Clear";
        // 36 inactive buckets under one parent, each turned 4° further clockwise: index 0 at 80°,
        // 20 at 0°, 35 at -60°.
        fly.Add<Level3BucketFly>(f => f.bucketObjs = Enumerable.Range(0, 36).Select(i =>
        {
            var b = Sr("FlyBucket" + i, fly, 0, 0, false).transform;
            b.localRotation = Quaternion.Euler(0, 0, 80 - 4 * i);
            return b.gameObject;
        }).ToArray());

        // Throw sequence: `frames` sprites before the wait, as many after it; Final is their sum.
        GameObject Rabbit(string name, int half, Level3Bucket thrown, bool moveBucket = false)
        {
            var go = Engine.Asset(Obj(name));
            var head = Sr("Head", go, 0, 0.6f);
            // The head bobs between 0.05 units up and rest every 14 frames for the whole level.
            head.gameObject.Add<IdleAction>(a =>
            {
                a.startFrame = 0; a.endFrame = spec.lengthFrames; a.loopIntervalFrame = 14;
                a.actionTF = head.transform; a.idlePositions = new[] { new Vector3(0, 0.05f, 0), Vector3.zero };
            });
            var body = Sr("Body", go);
            var held = Sr("HeldBucket", go, 0.3f, 0.8f);
            var receive = Sr("ReceiveBucket", go, 0.3f, 0.8f);
            // The receiving bucket starts fully transparent (alpha 0).
            receive.color = new Color(1, 1, 1, 0);
            go.Add<Level3Rabbit>(r =>
            {
                r.stateEarlyStartValue = 1; r.stateLPaiStartValue = 4; r.stateBestStartValue = 6; r.stateRPailStartValue = 9;
                // With half 7 the final state starts at frame 14; the old rabbit's 21 gives 42.
                r.stateLateStartValue = 11; r.statePastStartValue = 13; r.stateFinalStartValue = 2 * half;
                r.isMoveBucket = moveBucket;
                r.bucketObj = thrown.gameObject; r.dropBucketObj = dropBucket.gameObject; r.dropFlyBucketObj = fly;
                r.newBucketObj = newBucket.gameObject; r.lastOneBucketObj = lastBucket.gameObject;
                r.receiveBucketSpriteRenderer = receive;
                // Each frame array has half sprites, named after the rabbit, so prefabs with
                // different names never share sprites.
                r.headSpriteRenderer = head; r.headFrameSprites = Sprites(name + "Head", half); r.headEndFrameSprites = Sprites(name + "HeadEnd", half);
                r.bodySpriteRenderer = body; r.bodyFrameSprites = Sprites(name + "Body", half); r.bodyEndFrameSprites = Sprites(name + "BodyEnd", half);
                r.bucketSpriteRenderer = held; r.bucketFrameSprites = Sprites(name + "Bucket", half); r.bucketEndFrameSprites = Sprites(name + "BucketEnd", half);
                r.happyHeadSprites = Sprites(name + "Happy", half); r.happyEndHeadSprites = Sprites(name + "HappyEnd", half);
                r.shockHeadSprite = Sprite("ShockHead"); r.shockBodySprite = Sprite("ShockBody");
                r.waitBucketSprite = Sprite("WaitBucket"); r.waitHappyHeadSprite = Sprite("WaitHappyHead");
            });
            return go;
        }
        // Unlike the buckets and rabbits, the obstacle is not tagged "Clear"; it holds three
        // sprites for its random pick.
        var obstacle = Engine.Asset(Sr("Obstacle", null)).gameObject;
        obstacle.Add<Level3Obstacle>(o => o.randomSprites = Sprites("Obstacle", 3));
        // Position i holds row type i + 2: rabbits 0–4, obstacle 5, nothing at 6 and the row's end
        // at 7.
        var items = new[]
        {
            Rabbit("Rabbit", 7, bucket), Rabbit("RabbitBig", 7, bigBucket), Rabbit("RabbitWait", 7, bucket),
            Rabbit("RabbitWaitBig", 7, bigBucket), Rabbit("OldRabbit", 21, bucket), obstacle,
            null,                                   // type 8 is no row item
            Engine.Asset(Sr("RowEnd", null)).gameObject,
        };
        // The first rabbit is kept out of items and is the only one built with moveBucket set.
        var firstRabbit = Rabbit("FirstRabbit", 7, bucket, true);

        LevelKit.Level<Level3Controller>(spec, c =>
        {
            c.firstRabbitObj = firstRabbit;
            c.itemObjs = items;
            // In the tutorial, both item points sit half a unit higher.
            float y = spec.Teaching ? -0.5f : -1;
            c.firstItemPoint = Obj("FirstItemPoint", null, -2, y).transform;
            c.secondItemPoint = Obj("SecondItemPoint", null, 0, y).transform;
            var row = Obj("Items");
            c.itemParent = row.transform;
            c.itemsMove = row.Add<Level3ItemsMove>();
            c.catchAudioSource = Obj("CatchSound", c).Audio(Clip("catch", 0.3f));
            // The tutorial loads the "Discs/<scene>_Next" text, which throws if it is missing, and
            // returns before building the process, backgrounds and endings.
            if (spec.Teaching) { c.nextTxt = Data("Discs/" + spec.scene + "_Next"); return; }

            var processObj = Obj("Process");
            var process = c.process = processObj.Add<Level3Process>();
            var start = Sr("StartProcess", processObj).gameObject;
            // The start animation plays on waking and sends StartActionFinishCallback when its 0.5
            // s clip ends; the Level3ProcessEvent on the same object holds the process.
            start.OneShot("Start", 0.5f, "StartActionFinishCallback");
            start.Add<Level3ProcessEvent>(e => e.process = process);
            // The game part starts inactive, and with it both background layers built under it.
            var game = Obj("GameProcess", processObj, active: false);
            Level3Background Layer(string name, float factor)
            {
                var layer = Obj(name, game);
                // Three tiles at x = 0, 4 and 8; a 400 × 750 pixel sprite is 4 × 7.5 world units,
                // so neighbouring tiles meet edge to edge.
                var tiles = Enumerable.Range(0, 3).Select(i => Obj(name + i, layer, 4 * i, 0).Add<SpriteRenderer>(r => r.sprite = Sprite(name + i, 400, 750)).transform).ToArray();
                return layer.Add<Level3Background>(b =>
                {
                    b.firstTF = tiles[0]; b.secondTF = tiles[1]; b.thirdTF = tiles[2];
                    // The far layer gets factor 0.5 and the near one 1.
                    b.moveLengthForRabbit = factor;
                    b.backgroundSprites = Enumerable.Range(0, 3).Select(i => Sprite(name + "Tile" + i, 400, 750)).ToArray();
                });
            }
            process.startProcessObj = start; process.gameProcessObj = game;
            process.gameBackgrounds = new[] { Layer("BackgroundFar", 0.5f), Layer("BackgroundNear", 1) };

            // Both endings are built and left active at x = 6; isReceiveEndBucket tells them
            // apart.
            foreach (var caught in new[] { true, false })
            {
                var end = Sr(caught ? "EndCaught" : "EndMissed", null, 6, 0).gameObject;
                end.Add<Level3ProcessEnd>(p =>
                {
                    // Each ending's Move clip lasts one second.
                    p.procesEndAnim = end.Anim(State("Move", 1)); p.processEndFrame = processEndFrame; p.isReceiveEndBucket = caught;
                });
            }
        });
    }
}
