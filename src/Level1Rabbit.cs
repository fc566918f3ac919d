/*
 * Shows the eye object for half a second per call. Each call schedules its own hide, so an earlier
 * call can hide it sooner.
 */
using UnityEngine;

public class Level1Rabbit : MonoBehaviour
{
    public Transform head;
    public GameObject eyeObj;

    public void ShowHappyEye(){
        eyeObj.SetActive(true);
        Invoke("hideHappyEye", 1.0f/2);
    }

    void hideHappyEye(){
        eyeObj.SetActive(false);
    }
}
