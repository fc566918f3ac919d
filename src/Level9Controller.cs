/*
 * Runs a mixed level that chains sub-level objects. At each frameEvents frame it adds the score of
 * the previous object's LevelController to its own gameScore, turns that object off and turns the
 * next one on. It also runs the base sound start and finish checks. Its GetGameScore and
 * GetTotalScore supply the mix-mode branch of CalculatedScore.
 */
using UnityEngine;

public class Level9Controller : LevelController 
{
    /// <summary>
    /// Separate from LevelController.Instance and set in Awake.
    /// </summary>
    public static Level9Controller Instance;

    [System.Serializable]
    public class FrameEvent
    {
        public float frame;
        public GameObject levelObj;
    }
    public int totalScore = 0;
    [Space(20)]
    public FrameEvent[] frameEvents;

    void Awake()
    {
        Instance = this;
        // isMixLevel is static, so every LevelController, the sub-levels' too, scores through this
        // instance until it is destroyed.
        isMixLevel = true;
    }

    void OnDestroy() { isMixLevel = false; }


	// Update is called once per frame
	void Update () 
    {
        if(frameEventIndex < frameEvents.Length && IsArriveFrame(frameEvents[frameEventIndex].frame))
        {
            // The first event has no previous object to close.
            if(frameEventIndex > 0)
            {
                if(frameEvents[frameEventIndex - 1].levelObj.GetComponent<LevelController>() != null)
                {
                    gameScore += frameEvents[frameEventIndex - 1].levelObj.GetComponent<LevelController>().gameScore;
                    Debug.Log("score:" +  frameEvents[frameEventIndex - 1].levelObj.GetComponent<LevelController>().gameScore);
                }            
                frameEvents[frameEventIndex - 1].levelObj.SetActive(false);
            }                
            frameEvents[frameEventIndex].levelObj.SetActive(true);
            frameEventIndex ++;
        }


        CheckSoundStart();
        CheckSoundFinish();
	}

    /// <summary>
    /// Sums the current gameScore of every sub-level controller. Objects without a LevelController
    /// add nothing.
    /// </summary>
    public float GetGameScore()
    {
        float score = 0;
        for (int i = 0; i < frameEvents.Length; i++) 
        {
            if(frameEvents[i].levelObj.GetComponent<LevelController>() != null)
            {
                score += frameEvents[i].levelObj.GetComponent<LevelController>().gameScore ;               
            }
        }
        return score;
    }

    /// <summary>
    /// Denominator of the mix score, taken from the Inspector value rather than from disc data.
    /// </summary>
    public override int GetTotalScore()
    {
        
        return totalScore;
    }

}
