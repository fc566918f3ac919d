/*
 * Plays the Bear state on bearAnim once, on the first Update where the music has reached
 * changeBearFrame.
 */
using UnityEngine;

public class Level9ActionBear : MonoBehaviour {

    public Animator bearAnim;
    public float changeBearFrame;
    bool isBear;
	// Update is called once per frame
	void Update () 
    {
        if(!isBear && LevelController.Instance.IsArriveFrame(changeBearFrame))
        {
            isBear = true;
            bearAnim.Play("Bear");
        }
	}
}
