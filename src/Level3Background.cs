/*
 * Scrolls a three-tile background left in step with the level's playback time and keeps the strip
 * filled by recycling tiles. Move events arrive through AddFrameEvent before play, and Update
 * consumes them in list order. Each StartMove starts a lerp from the current position toward a
 * point further left, sized from the controller's current rabbit event. The tiles are moved only
 * by their own distance checks, and each moved tile takes a fresh random sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level3Background : MonoBehaviour
{
    [Header("移动")]
    public Transform firstTF;
    public Transform secondTF;
    public Transform thirdTF;
    private float initFirstPosX;
    private float initSecondPosX;
    private float initThirdPosX;
    private float imgWidth;
    [Header("移动参数")]
    public float moveLengthForRabbit;
    private int frameEventIndex;
    private float startMoveTimeSamples;
    private float allMoveTimeSamples;
    private Vector3 startMoveVec;
    private Vector3 endMoveVec;
    private float lerp;
    private List<Level3FrameEventMove> frameEvents = new List<Level3FrameEventMove>();
    [Header("替换图片")]
    public Sprite[] backgroundSprites;
    private SpriteRenderer firstSpriteRenderer;
    private SpriteRenderer secondSpriteRenderer;
    private SpriteRenderer thirdSpriteRenderer;

    void Start()
    {
        initFirstPosX = firstTF.position.x;
        initSecondPosX = secondTF.position.x;
        initThirdPosX = thirdTF.position.x;
        firstSpriteRenderer = firstTF.gameObject.GetComponent<SpriteRenderer>();
        secondSpriteRenderer = secondTF.gameObject.GetComponent<SpriteRenderer>();
        thirdSpriteRenderer = thirdTF.gameObject.GetComponent<SpriteRenderer>();
        // Only the third tile starts with a random sprite; the other two keep the sprites they
        // were given.
        thirdSpriteRenderer.sprite = backgroundSprites[Random.Range(0, backgroundSprites.Length)];
        imgWidth = secondSpriteRenderer.bounds.size.x;
        startMoveVec = transform.position;
        endMoveVec = transform.position;
    }
    void Update()
    {
        if (LevelController.Instance.GetCurrentTimeSamples() > 0)
        {
            // At most one event is consumed per frame. A StopMove only advances the index, because
            // the lerp settles by itself once t passes 1 and Vector3.Lerp clamps it.
            if (frameEventIndex < frameEvents.Count &&
                LevelController.Instance.IsArriveFrame(frameEvents[frameEventIndex].frame))
            {
                if (frameEvents[frameEventIndex].type == Level3FrameEventMove.EventType.StartMove)
                {
                    startMove(frameEvents[frameEventIndex].frame);
                }
                frameEventIndex++;
            }
            lerp = (LevelController.Instance.GetCurrentTimeSamples() - startMoveTimeSamples) / allMoveTimeSamples;
            transform.position = Vector3.Lerp(startMoveVec, endMoveVec, lerp);
        }

        // The thresholds stay measured from the starting x and are never reset, and a moved tile
        // lands three widths ahead. With adjacent tiles of equal width, the first, second and
        // third tiles are recycled after 1, 2 and 3 widths of travel, then again at 4, 5 and 6,
        // and so on.
        if (initFirstPosX - firstTF.position.x >= firstSpriteRenderer.bounds.size.x)
        {
            firstTF.position = thirdTF.position + Vector3.right * imgWidth;
            firstSpriteRenderer.sprite = backgroundSprites[Random.Range(0, backgroundSprites.Length)];
        }
        if (initSecondPosX - secondTF.position.x >= imgWidth * 2)
        {
            secondTF.position = firstTF.position + Vector3.right * firstSpriteRenderer.bounds.size.x;
            secondSpriteRenderer.sprite = backgroundSprites[Random.Range(0, backgroundSprites.Length)];
        }
        if (initThirdPosX - thirdTF.position.x >= imgWidth * 3)
        {
            thirdTF.position = secondTF.position + Vector3.right * imgWidth;
            thirdSpriteRenderer.sprite = backgroundSprites[Random.Range(0, backgroundSprites.Length)];
        }
    }

    public void AddFrameEvent(Level3FrameEventMove frameEvent)
    {
        frameEvents.Add(frameEvent);
    }
    private void startMove(float frame)
    {
        allMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame(Level3Controller.Instance.GetItemsMoveLengthAndTime().y);
        startMoveTimeSamples = LevelController.Instance.GetTimeSamples4Frame(frame);
        startMoveVec = transform.position;
        endMoveVec = transform.position + Vector3.left * Level3Controller.Instance.GetItemsMoveLengthAndTime().x * moveLengthForRabbit;
    }
}
