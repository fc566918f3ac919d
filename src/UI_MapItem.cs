/*
 * Map entry for the easy and hard level at mapIndex: at start it sets lock, unlock button, New
 * flag and grade image states from scores saved through DataManager. When DataManager says the
 * player just came back from a level that unlocks or scored this entry, the change plays as timed
 * coroutines with DOTween fades and scales instead of being set at once. Click handlers show the
 * mask and load the level, or its tutorial scene when it has one and no positive score yet.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using DRADELIX;

public class UI_MapItem : MonoBehaviour {

    /// <summary>
    /// Levels are named Level_{mapIndex}_E and _H; easy unlocks from map mapIndex-1's easy score.
    /// </summary>
    [Space(20)]
    public int mapIndex;

    [Space(20)]
    [Header("关卡锁")]
    public GameObject lockShowObj;
    public Image levelLockImg;

    [Header("已经解锁的按钮")]
    public GameObject unlockEasyBtnObj;
    public GameObject unlockHardBtnObj;

    [Header("New标志")]
    public GameObject flagEasyNewObj;
    public GameObject flagHardNewObj;

    [Header("未解锁按钮中的锁")]
    public Image lockEasyImgEN;
    public Image lockEasyImgCN;
    public Image lockHardImgEN;
    public Image lockHardImgCN;

    [Header("分数等级")]
    public Image scoreEasyImg;
    public Image scoreHardImg;
    public Sprite[] scoreSprites;

    [Header("屏蔽输入")]
    public GameObject noInputObj;

    /// <summary>
    /// When true, a level with no positive score loads its tutorial scene, named with a T suffix.
    /// </summary>
    [Header("是否有教程")]
    public bool isEasyHaveTeach = true;
    public bool isHardHaveTeach = true;

    /// <summary>
    /// Reveal order after a return: grade flip 0.6 s, hard unlock 1.1, hard New 1.5, map scroll
    /// 1.8, level lock and easy unlock 2.3, easy New 2.7.
    /// </summary>
    private float flagScoreWaitTime = 0.6f;//显示等级时的等待时间
    private float unlockHardWaitTime = 1.1f;//难度解锁时的等待时间
    private float flagNewHardWaitTime = 1.5f;//显示新难度时的等待时间
    private float mapItemMoveWaitTime = 1.8f;//地图移动前的等待时间
    private float unlockEasyWaitTime = 2.3f;//简单解锁时的等待时间
    private float flagNewEasyWaitTime = 2.7f;//显示新简单时的等待时间

    void Start () {
        showUnlock();
        showFlag();
    }
    /// <summary>
    /// Easy opens when map mapIndex-1's easy score is at least GRADE_B (0.6), hard when this map's
    /// easy score is at least GRADE_A (0.8); a never-played level reads -1 and stays locked.
    /// </summary>
    void showUnlock()
    {
        //显示简单解锁
        if (DataManager.Instance.GetLeveScore("Level_"+(mapIndex-1)+"_E") >= GameConstant.GRADE_B)
        {
            // Animated only right after returning from the previous map's easy level with a new
            // unlock; lock and button keep their scene state until the coroutines finish.
            if (DataManager.Instance.isBackDiscMapByAction
                && DataManager.Instance.backDiscMapFromLevelName == "Level_" + (mapIndex - 1) + "_E"
                && DataManager.Instance.isUnlockNewLevel
                )
            {
                //播放解锁动画
                StartCoroutine(IE_showUnlockBtn(lockEasyImgCN, lockEasyImgEN, unlockEasyBtnObj, unlockEasyWaitTime));
                // Uses the same 2.3 s delay as the button, so lock and button open together after
                // the 1.8 s map scroll.
                StartCoroutine(IE_hideLevelLock());
                StartCoroutine(IE_changeShowItem(this.mapIndex));
            }
            else
            {
                //直接解锁
                lockShowObj.SetActive(false);
                unlockEasyBtnObj.SetActive(true);
            }
        }
        else
        {
            lockShowObj.SetActive(true);
            unlockEasyBtnObj.SetActive(false);
        }

        //显示难度解锁
        if (DataManager.Instance.GetLeveScore("Level_" + (this.mapIndex) + "_E") >= GameConstant.GRADE_A)
        {
            // Hard unlock animates only right after this same map's easy level earned it.
            if (DataManager.Instance.isBackDiscMapByAction
                && DataManager.Instance.backDiscMapFromLevelName == "Level_" + (this.mapIndex) + "_E"
                && DataManager.Instance.isUnlockNewLevel)
            {
                //解锁难度
                StartCoroutine(IE_showUnlockBtn(lockHardImgCN, lockHardImgEN, unlockHardBtnObj, unlockHardWaitTime));
            }
            else
            {
                unlockHardBtnObj.SetActive(true);
            }
        }
        else
        {
            unlockHardBtnObj.SetActive(false);
        }

        // Map 0 has no previous level: its key Level_-1_E reads -1, so the branch above locks it
        // and this overrides that.
        if (this.mapIndex == 0)
        {
            unlockEasyBtnObj.SetActive(true);
            lockShowObj.SetActive(false);
        }
    }
    /// <summary>
    /// A level with any saved score, even 0, shows its grade and hides New; an unplayed one hides
    /// the grade and shows New.
    /// </summary>
    void showFlag()
    {
        if (DataManager.Instance.GetLeveScore("Level_" + (this.mapIndex) + "_E") >= 0)
        {
            this.flagEasyNewObj.SetActive(false);
            //显示等级
            this.scoreEasyImg.sprite = scoreSprites[getScoreIndex("Level_" + (this.mapIndex) + "_E")];
            // The grade flips in only for the level just returned from, with isBackDiscNewScore
            // set.
            if (DataManager.Instance.isBackDiscMapByAction
                    && DataManager.Instance.backDiscMapFromLevelName == "Level_" + (this.mapIndex) + "_E"
                    && DataManager.Instance.isBackDiscNewScore)
            {
                //翻牌显示
                StartCoroutine(IE_showScoreFlag(this.scoreEasyImg));
            }
            else
            {
                //直接显示
                this.scoreEasyImg.enabled = true;
            }
        }else
        {
            this.scoreEasyImg.enabled = false;//隐藏等级
            //显示new
            if(DataManager.Instance.isBackDiscMapByAction
                && DataManager.Instance.backDiscMapFromLevelName == ("Level_" + (this.mapIndex - 1) + "_E")
                && DataManager.Instance.isUnlockNewLevel)
            {
                // Easy New pops in at 2.7 s, after the lock opens, when the previous map's easy
                // level unlocked it.
                StartCoroutine(IE_showNewFlag(this.flagEasyNewObj, flagNewEasyWaitTime));
            }
            else
            {
                this.flagEasyNewObj.SetActive(true);
            }
        }

        if (DataManager.Instance.GetLeveScore("Level_" + this.mapIndex + "_H") >= 0)
        {
            this.flagHardNewObj.SetActive(false);
            //显示等级
            this.scoreHardImg.sprite = scoreSprites[getScoreIndex("Level_" + (this.mapIndex) + "_H")];
            if (DataManager.Instance.isBackDiscMapByAction
                    && DataManager.Instance.backDiscMapFromLevelName == "Level_" + (this.mapIndex) + "_H"
                    && DataManager.Instance.isBackDiscNewScore)
            {
                //翻牌显示
                StartCoroutine(IE_showScoreFlag(this.scoreHardImg));
            }
            else
            {
                //直接显示
                this.scoreHardImg.enabled = true;
            }
        }
        else
        {
            this.scoreHardImg.enabled = false;//隐藏等级
            //显示new
            if (DataManager.Instance.isBackDiscMapByAction
                && DataManager.Instance.backDiscMapFromLevelName == ("Level_" + (this.mapIndex) + "_E")
                && DataManager.Instance.isUnlockNewLevel)
            {
                // Keyed to this map's easy level, the same trigger as the hard unlock at 1.1 s.
                StartCoroutine(IE_showNewFlag(this.flagHardNewObj, flagNewHardWaitTime));
            }
            else
            {
                this.flagHardNewObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fades both lock images to clear over 0.3 s while scaling them to 3 over 0.5 s; each finished
    /// scale activates showObj, so it is set twice.
    /// </summary>
    IEnumerator IE_showUnlockBtn(Image lockCN, Image lockEN, GameObject showObj, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        lockCN.DOColor(new Color(1, 1, 1, 0), 0.3f);
        lockCN.transform.DOScale(3, 0.5f).OnComplete(
                delegate
                {
                    showObj.SetActive(true);
                }
            );
        lockEN.DOColor(new Color(1, 1, 1, 0), 0.3f);
        lockEN.transform.DOScale(3, 0.5f).OnComplete(
                delegate
                {
                    showObj.SetActive(true);
                }
            );
    }
    /// <summary>
    /// Plays the map panel's unlock sound, then fades and scales the level lock before deactivating
    /// lockShowObj.
    /// </summary>
    IEnumerator IE_hideLevelLock()
    {
        yield return new WaitForSeconds(this.unlockEasyWaitTime);
        UI_HomeCanvas.Instance.mapPanel.PlayUnlockSound();
        this.levelLockImg.DOColor(new Color(1, 1, 1, 0), 0.3f);
        this.levelLockImg.transform.DOScale(3, 0.5f).OnComplete(
                delegate
                {
                    lockShowObj.SetActive(false);
                });
    }
    /// <summary>
    /// Starts the grade at 5x scale and transparent, then settles to normal size with an OutBack
    /// overshoot and full opacity in 0.3 s, with the grade sound.
    /// </summary>
    IEnumerator IE_showScoreFlag(Image img)
    {
        yield return new WaitForSeconds(this.flagScoreWaitTime);
        img.transform.localScale = new Vector3(5, 5, 1);
        img.color = new Color(1, 1, 1, 0);
        img.enabled = true;
        img.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        img.DOColor(new Color(1, 1, 1, 1), 0.3f);
        if(img.enabled)
            UI_HomeCanvas.Instance.mapPanel.PlayGradeSound();
    }
    /// <summary>
    /// Grows the New flag from zero to full size in 0.3 s; the sound plays only if the object is
    /// active in the hierarchy, not when a parent is hidden.
    /// </summary>
    IEnumerator IE_showNewFlag(GameObject obj, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        obj.transform.localScale = Vector3.zero;
        obj.SetActive(true);
        obj.transform.DOScale(1, 0.3f);
        if (obj.activeInHierarchy)
            UI_HomeCanvas.Instance.mapPanel.PlayNewSound();
    }
    /// <summary>
    /// Passes this item's index to mapPanel.ResetShowItem after the 1.8 s wait.
    /// </summary>
    IEnumerator IE_changeShowItem(int index)
    {
        yield return new WaitForSeconds(this.mapItemMoveWaitTime);
        UI_HomeCanvas.Instance.mapPanel.ResetShowItem(index, 0.5f);
    }

    /// <summary>
    /// 根据level名获取及分数等级
    /// </summary>
    /// <param name="name">关卡名</param>
    /// <returns>等级精灵序号</returns>
    int getScoreIndex(string name)
    {
        float score = DataManager.Instance.GetLeveScore(name);
        // Index 0 from GRADE_S (0.95), 1 from GRADE_A (0.8), 2 from GRADE_B (0.6), else 3; e.g.
        // 0.87 gives 1, so scoreSprites needs at least four sprites.
        if (score >= GameConstant.GRADE_S)
            return 0;
        else if (score >= GameConstant.GRADE_A)
            return 1;
        else if (score >= GameConstant.GRADE_B)
            return 2;
        else
            return 3;
    }

    /// <summary>
    /// 设置输入是否可用
    /// </summary>
    /// <param name="state"></param>
    public void SetInputState(bool state)
    {
        noInputObj.SetActive(!state);
    }

	#region 点击事件
    public void OnEasyLevelClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        // Built before the fade; e.g. mapIndex 2 gives Level_2_E and the tutorial Level_2_ET.
        string levelName = "Level_" + (this.mapIndex) + "_E";
        UI_HomeCanvas.Instance.backMask.Show(
                delegate
                {
                    // <= 0 covers both a never-played level (-1) and a saved score of exactly 0.
                    if (isEasyHaveTeach && DataManager.Instance.GetLeveScore(levelName) <= 0)
                    {
                        //去往 新手教程
                        SceneController.Instance.GotoSceneLoading(levelName + "T");
                    }
                    else
                    {
                        //去往 游戏界面
                        SceneController.Instance.GotoSceneLoading(levelName);
                    }
                }
            );
    }
    public void OnHardLevelClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        string levelName = "Level_" + (this.mapIndex) + "_H";
        UI_HomeCanvas.Instance.backMask.Show(
                delegate
                {
                    // Same rule as easy with the hard score and isHardHaveTeach, e.g. Level_2_HT.
                    if (isHardHaveTeach && DataManager.Instance.GetLeveScore(levelName) <= 0)
                    {
                        //去往 新手教程
                        SceneController.Instance.GotoSceneLoading(levelName + "T");
                    }
                    else
                    {
                        //去往 游戏界面
                        SceneController.Instance.GotoSceneLoading(levelName);
                    }
                }
            );
    }

    public void OnLockEasyLevelClick()
    {
        // A locked button only shows the map panel's prompt; no scene changes.
        UI_HomeCanvas.Instance.mapPanel.ShowEaysPrompt();
        AudioController.Instance.ClickBtnSound.Play();
    }
    public void OnLockHardLevelClick()
    {
        UI_HomeCanvas.Instance.mapPanel.ShowHardPrompt();
        AudioController.Instance.ClickBtnSound.Play();
    }
    #endregion
}
