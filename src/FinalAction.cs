/*
 * Activates each frameEvents object in turn once the audio clip's timeSamples pass its frame,
 * converted to samples at a fixed fps.
 */
using UnityEngine;

public class FinalAction : MonoBehaviour {

    [System.Serializable]
    public class FinalFrameEvent
    {
        public float frame;
        public GameObject finalObj;
    }
    public FinalFrameEvent[] frameEvents;
    private int frameEventIndex = 0;

    [Header("声音文件")]
    public AudioSource finalAudioSource;
    [Tooltip("声音文件声音频率，单位Hz")]
    public int discHz;
    private float discTimeSamplesFps;

    public int fps = 30;
    private void Start()
    {
        // E.g. 44100 Hz at 30 fps gives 1470 samples per frame.
        discTimeSamplesFps = 1.0f / fps * discHz;
    }

    private void Update()
    {
        // Fires at most one event per Update and needs events sorted by frame.
        if (frameEventIndex < frameEvents.Length && isArriveFrame(frameEvents[frameEventIndex].frame))
        {
            frameEvents[frameEventIndex].finalObj.SetActive(true);
            frameEventIndex++;
        }
    }
    private bool isArriveFrame(float frame)
    {
        return finalAudioSource.timeSamples >= discTimeSamplesFps * frame;
    }
}
