/*
 * Drives one kicked fruit after StartMove through timing windows, counted in frames from its kick
 * frame. It moves the fruit between its spawn point and a point mirrored across the target, paced
 * by audio time samples. From Bump until Late it is registered with LevelController's input
 * checks, and GetInputScore handles a tap according to the current window. At Late it leaves the
 * checks and may make the bear eat late. At Final it removes itself and is destroyed. Start reads
 * its positions, sorting order, bear and facing from the controller's current stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Level0Fruits : MonoBehaviour, CheckInputItem
{
    /// <summary>
    /// The order matters: Update treats Bump up to, but not including, Late as the tappable range.
    /// </summary>
    public enum State
    {
        New,
        Go,
        Bump,
        LEat,
        Best,
        REat,
        Late,
        Past,
        Final,
    }
    State currentState = State.New;

    [Header("帧事件")]
    public int stateBumpStartValue;
    public int stateLEatStartValue;
    public int stateBestStartValue;
    public int stateREatlStartValue;
    public int stateLateStartValue;
    public int statePastStartValue;
    public int stateFinalStartValue;
    /// <summary>
    /// The kick frame, plus the sample positions of the kick and Final frames that give the
    /// animation progress.
    /// </summary>
    float startGoFrame = 0;
    float startGoTimeSamples = 0;
    float startFinalTimeSamples = 0;
    [Header("位置")]
    public Vector3 offset = new Vector3();
    Vector3 createPoint, finalPoint, targetPoint;
    int moveDirection = 0;
    int orientation = 0;
    [Header("动画方式")]
    public bool isCalculatedMode = true;
    public Sprite[] sequenceFrames;
    
    bool isMove = false;
    bool isBump = false;
    bool isLate = false;
    bool isEffectiveInput = false;

    SpriteRenderer spriteRenderer;
    Level0Bear bear;
    int spriteFrameIndex = 0;
    void Start(){
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        spriteRenderer.sortingOrder = Level0Controller.Instance.currentProcess.fruitsOrderInLayer;
        createPoint = Level0Controller.Instance.currentProcess.newFruitPoint.position + offset;
        transform.position = createPoint;
        targetPoint = Level0Controller.Instance.currentProcess.targetFruitPoint.position + offset;
        // Mirrors the spawn point across the target horizontally. For example, create x=-4 and
        // target x=1 give final x=6, at the spawn height.
        finalPoint = new Vector3(2*targetPoint.x - createPoint.x, createPoint.y, 0);
        // Sign used for the spin direction and the knock-back direction.
        moveDirection = finalPoint.x > createPoint.x ? 1 : -1;

        bear = Level0Controller.Instance.currentProcess.bear;

        orientation = Level0Controller.Instance.currentProcess.orientation;
    }

    void Update(){
        if(isMove){
            // The windows are checked from the latest down, so the furthest window reached this
            // frame wins.
            if(LevelController.Instance.IsArriveFrame(startGoFrame + stateFinalStartValue))
            {
                currentState = State.Final;
            }
            else if(LevelController.Instance.IsArriveFrame(startGoFrame + statePastStartValue))
            {
                currentState = State.Past;
            }
            else if(LevelController.Instance.IsArriveFrame(startGoFrame + stateLateStartValue))
            {
                currentState = State.Late;
                // isLate makes the Late handling run only once.
                if(isLate == false)
                {
                    isLate = true;
                    LevelController.Instance.RemoveCheckObjs(gameObject);
                    if(isEffectiveInput == false){
                        // Only a side-facing bear (orientation 0) plays the late eat.
                        if(orientation == 0){
                            bear.EatLate();
                        }
                        if(LevelController.Instance.isTeachingScene){ //教学关卡
                            LevelController.Instance.CheckTeachingInputError();
                        }
                    }
                }
            }
            else if(LevelController.Instance.IsArriveFrame(startGoFrame + stateREatlStartValue))
            {
                currentState = State.REat;
            }
            else if(LevelController.Instance.IsArriveFrame(startGoFrame + stateBestStartValue))
            {
                currentState = State.Best;
            }
            else if(LevelController.Instance.IsArriveFrame(startGoFrame + stateLEatStartValue))
            {
                currentState = State.LEat;
            }
            else if(LevelController.Instance.IsArriveFrame(startGoFrame + stateBumpStartValue))
            {
                currentState = State.Bump;
            }
            // Joins the input check once, in whichever tappable window it is first seen, so a slow
            // frame that skips the Bump window still leaves the fruit tappable.
            if(isBump == false && currentState >= State.Bump && currentState < State.Late)
            {
                isBump = true;
                LevelController.Instance.AddCheckObjs(gameObject);
            }
            if(currentState != State.Final){
                // Motion stops once a tap has been accepted, and it runs only while the current
                // sample position is above zero.
                if(isEffectiveInput == false && LevelController.Instance.GetCurrentTimeSamples() > 0){ //播放动画
                    // Progress is 0 at the kick and 1 at Final. For example, start 44100, final
                    // 88200 and current 66150 give 0.5.
                    float progress = (LevelController.Instance.GetCurrentTimeSamples() - startGoTimeSamples)/(startFinalTimeSamples - startGoTimeSamples );
                    if(isCalculatedMode){ //代码计算
                        transform.position = Vector3.Lerp(createPoint, finalPoint, progress);
                        // The fruit makes two full turns over the flight, with the spin sign set
                        // by moveDirection.
                        transform.rotation = Quaternion.AngleAxis(-Mathf.Lerp(0, 720, progress) * moveDirection, Vector3.forward);
                    }else{ //方法动画
                        // The index spans the sprite list twice. For example, with 10 sprites,
                        // progress 0.65 gives index 13, which shows sprite 3 again, held at
                        // targetPoint.
                        spriteFrameIndex = Mathf.FloorToInt(sequenceFrames.Length*2 * progress);
                        //播放正常的
                        if(spriteFrameIndex < sequenceFrames.Length){
                            int currentFrameIndex = Mathf.Clamp(spriteFrameIndex, 0, sequenceFrames.Length-1);
                            spriteRenderer.sprite = sequenceFrames[currentFrameIndex];
                        }else{
                            //播放倒播部分
                            spriteRenderer.sprite = sequenceFrames[spriteFrameIndex - sequenceFrames.Length];
                            transform.position = targetPoint;
                        }
                    }
                }
            }else{ //删除
                // Leaves the list first so the controller never touches the destroyed object.
                Level0Controller.Instance.removeFruitsList.Remove(gameObject); //自己移除
                Destroy(gameObject);
            }
        }
    }

    //回播的方法
    IEnumerator sequenceFramesBackAction(int bakcCount){
        // Steps the sprite index back one per planDeltaTime for the given count, wrapping from 0
        // to the last sprite.
        while(bakcCount > 0){
            bakcCount--;
            spriteFrameIndex--;
            if(spriteFrameIndex < 0){
                spriteFrameIndex += sequenceFrames.Length;
            }
            spriteRenderer.sprite = sequenceFrames[spriteFrameIndex];
            yield return new WaitForSeconds(LevelController.Instance.planDeltaTime);
        }
    }

    /// <summary>
    /// Called by the rabbit with the kick frame. The fade covers the last 6 frames before Final:
    /// with Final 40 and planDeltaTime 1/60, the delay is 34/60 s and the duration 6/60 s.
    /// </summary>
    public void StartMove(float frame){
        isMove = true;
        currentState = State.Go;
        startGoFrame = frame;
        startGoTimeSamples = LevelController.Instance.GetTimeSamples4Frame(startGoFrame);
        startFinalTimeSamples = LevelController.Instance.GetTimeSamples4Frame(startGoFrame + stateFinalStartValue);
        spriteRenderer.DOColor(new Color(1,1,1,0), 6 * LevelController.Instance.planDeltaTime).SetDelay((stateFinalStartValue-6) * LevelController.Instance.planDeltaTime);
    }

    #region 检测点击
    //得到接收点击时，得到分数
    public float GetInputScore()
    {
        float score = 0;
        // If the bear can't eat, the tap scores 0 and the fruit stays in the input checks.
        if(bear.isCanEat()){
            LevelController.Instance.RemoveCheckObjs(gameObject);
            isEffectiveInput = true;
            switch(currentState){
                // Too early: wrong feedback and no score. The fruit is knocked back 2 units
                // against its travel direction over 24/60 s and fades over 30/60 s.
                case State.Bump:
                    LevelController.Instance.mouse.MouseDownWrong();
                    bear.EatBump();
                    if(isCalculatedMode){
                        transform.DOMoveX(transform.position.x - moveDirection*2, 1.0f/60*24);
                        transform.DORotateQuaternion(Quaternion.AngleAxis((moveDirection*(-140)), Vector3.forward), 1.0f/60*24);
                    }else{
                        StartCoroutine(sequenceFramesBackAction(10));
                    }
                    spriteRenderer.DOColor(new Color(1,1,1,0), 1.0f/60*30).SetEase(Ease.InCirc);
                    break;
                case State.LEat:
                    LevelController.Instance.mouse.MouseDownNormal();
                    bear.Eat(true);
                    score = GameConstant.SCORE_NORMAL;
                    // An eaten fruit vanishes at once.
                    spriteRenderer.color = new Color(1,1,1,0);
                    break;
                case State.Best:
                    LevelController.Instance.mouse.MouseDownBest();
                    bear.Eat(true);
                    score = GameConstant.SCORE_BEST;
                    spriteRenderer.color = new Color(1,1,1,0);
                    break;
                case State.REat:
                    LevelController.Instance.mouse.MouseDownNormal();
                    bear.Eat(true);
                    score = GameConstant.SCORE_NORMAL;
                    spriteRenderer.color = new Color(1,1,1,0);
                    break;
                // Other states score 0, but the fruit still leaves the checks and its motion
                // stops.
                default:break;
            }
        }
        return score;
    }

    /// <summary>
    /// Called by the controller at a stage switch for fruits still in its list.
    /// </summary>
    public void SetHideByAlpha()
    {
        spriteRenderer.color = new Color(1, 1, 1, 0);
    }

    #endregion
}
