/*
 * Plays a bucket throw as a sprite sequence while sliding the bucket along a straight line, then
 * destroys it. ThrowBucket fixes the start time, a duration of one frame per sprite, and the two
 * end points. Update then drives both the sprite index and the position from the same progress
 * value until the sequence runs out.
 */
using UnityEngine;

public class Level3Bucket : MonoBehaviour
{
    [Header("帧动画图片")]
    public Sprite[] sequenceFrames;
    private SpriteRenderer spriteRenderer;
    private float startThrowTimeSamples;
    private float allSequenceTimeSamples;
    private Vector3 initVec;
    private Vector3 endVec;
    private float lerp;
    private int spriteFrameIndex;
    private bool isChange;

    void Start()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (isChange)
        {
            lerp = (LevelController.Instance.GetCurrentTimeSamples() - startThrowTimeSamples) / allSequenceTimeSamples;
            // A negative value means playback has wrapped past the end of the disc, so the disc
            // length is added back. With a 1000-sample disc, a start of 950 and a current value of
            // 30, the elapsed time becomes 80 samples.
            if (lerp < 0 ) {
                lerp = (LevelController.Instance.GetDiscAllTimeSamples() - startThrowTimeSamples + LevelController.Instance.GetCurrentTimeSamples()) / allSequenceTimeSamples;
            }
            // With 12 sprites and lerp 0.5 the index is 6; an index of 12 ends the throw.
            spriteFrameIndex = Mathf.FloorToInt(lerp * sequenceFrames.Length);
            if (spriteFrameIndex < sequenceFrames.Length) {
                spriteRenderer.sprite = sequenceFrames[spriteFrameIndex];
                transform.position = Vector3.Lerp(initVec, endVec, lerp);
            }
            else {
                Destroy(gameObject);
            }
        }
    }

    public void ThrowBucket(float frame, Vector3 end)
    {
        startThrowTimeSamples = LevelController.Instance.GetTimeSamples4Frame(frame);
        allSequenceTimeSamples = LevelController.Instance.GetTimeSamples4Frame(sequenceFrames.Length);
        if (LevelController.Instance.isTeachingScene)
        {
            initVec = transform.position + Vector3.up * 0.5f;
            endVec = end + Vector3.up * 0.5f;
        }
        else
        {
            initVec = transform.position;
            endVec = end;
        }
        isChange = true;
    }
}
