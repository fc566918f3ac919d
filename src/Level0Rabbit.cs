/*
 * Processes the events it was given as a queue, first event only. At the take frame it plays Take
 * and spawns the prefab for type % 3 under the controller. At the kick frame it plays a kick and
 * starts the fruit moving. A single event ends there; a double one spawns and starts a second
 * fruit at kick2Frame, then ends. Each spawned fruit goes into the controller's removeFruitsList.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Level0Rabbit : MonoBehaviour
{
    public Animator rabbitAnim;
    public GameObject[] fruitPrefabs;
    [SerializeField] List<Level0FrameEvent> haveFrameEvents = new List<Level0FrameEvent>();
    Vector3 newPoint;
    Level0FrameEvent currentFrameEvent;
    GameObject kickFruitObj = null;

    void Start(){
        newPoint = Level0Controller.Instance.currentProcess.newFruitPoint.position;
    }

    public void AddFrameEvent(Level0FrameEvent frameEvent){
        haveFrameEvents.Add(frameEvent);
    }

    void Update(){
        // Picks the front of the queue once the previous event has finished.
        if(haveFrameEvents.Count > 0 && currentFrameEvent == null){
            currentFrameEvent = haveFrameEvents[0];
        }
        if(currentFrameEvent != null){
            // Each step is an else-if gated by the previous flag, so at most one step runs per
            // Update.
            if(currentFrameEvent.isTake == false && LevelController.Instance.IsArriveFrame(currentFrameEvent.takeFrame)){
                currentFrameEvent.isTake = true;
                rabbitAnim.Play("Take");
                kickFruitObj = Instantiate(fruitPrefabs[(int)currentFrameEvent.type % 3]);
                kickFruitObj.transform.SetParent(Level0Controller.Instance.gameObject.transform); //父类
                Level0Controller.Instance.removeFruitsList.Add(kickFruitObj); //加入到列表中
            }else if(currentFrameEvent.isTake && currentFrameEvent.isKick == false && LevelController.Instance.IsArriveFrame(currentFrameEvent.frame)){
                currentFrameEvent.isKick = true;
                if((int)(currentFrameEvent.type)/3 == 0){ //单个点击
                    rabbitAnim.Play("Kick_0");
                    kickFruitObj.GetComponent<Level0Fruits>().StartMove(currentFrameEvent.frame);
                    // Removing the event and clearing it lets the next Update take the next queued
                    // event.
                    haveFrameEvents.Remove(currentFrameEvent);
                    currentFrameEvent = null;
                }else{ //连续点击
                    rabbitAnim.Play("Kick_1");
                    kickFruitObj.GetComponent<Level0Fruits>().StartMove(currentFrameEvent.frame);
                }
            }
            else if(currentFrameEvent.isKick && currentFrameEvent.isKick2 == false && LevelController.Instance.IsArriveFrame(currentFrameEvent.kick2Frame)){
                currentFrameEvent.isKick2 = true;
                kickFruitObj = Instantiate(fruitPrefabs[(int)currentFrameEvent.type % 3]);
                kickFruitObj.GetComponent<Level0Fruits>().StartMove(currentFrameEvent.kick2Frame);
                Level0Controller.Instance.removeFruitsList.Add(kickFruitObj); //加入到列表中
                haveFrameEvents.Remove(currentFrameEvent);
                currentFrameEvent = null;
            }
        }
    }
}
