/*
 * Shows the level results. ShowOverPanel saves the score only if it beats the stored one, then
 * maps the old and new scores to grades 1 to 4. From those grades it sets DataManager's new-score
 * and unlock flags for the map screen, and starts a coroutine. The coroutine fills the score image
 * step by step, then picks a sprite and music clip by grade and reveals the bottom buttons. The
 * home button either loads Home, or goes to the final sequence once after a high enough score on
 * "Level_8_E".
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DRADELIX;

public class UI_OverPanel : MonoBehaviour
{
    [Header("分数")]
    public Image scoreImg;

    [Header("显示图片")]
    public Animator showImageAnim;
    public Image showImg;

    [Header("底部按钮")]
    public Animator bottomAnim;

    [Header("声音")]
    public AudioSource bgmSource;
    public AudioSource soundSource;
    public AudioClip[] bgmClip;
    public AudioClip addScoreClip;
    public AudioClip showImageClip;

    /// <summary>
    /// This is set only for scene "Level_8_E" with a score of at least GRADE_B. OnHomeClick reads
    /// it.
    /// </summary>
    private bool isLevelShowAboutVideo;

    #region 设置分数大于旧分数则记录

    public void ShowOverPanel(float score)
    {
        gameObject.SetActive(true);

        #region save score

        float oldScore = DataManager.Instance.GetLeveScore(SceneController.Instance.GetCurrentSceneName());
        // An equal score is not re-saved.
        if (oldScore < score)
        {
            DataManager.Instance.SaveLeveScore(SceneController.Instance.GetCurrentSceneName(), score);
        }

        #endregion

        #region is show about video

        if (SceneController.Instance.GetCurrentSceneName() == "Level_8_E" && score >= GameConstant.GRADE_B)
        {
            isLevelShowAboutVideo = true;
        }
        #endregion

        #region 确认解锁状态

        int levelOldGrade = 0;      //原来奖状等级
        int levelNewGrade = 0;      //新的奖状等级


        // Thresholds are tested from highest to lowest. For example, a score between GRADE_A and
        // GRADE_S gives grade 3, and anything under GRADE_B gives 1.
        if (oldScore >= GameConstant.GRADE_S)
        {
            levelOldGrade = 4;
        }
        else if (oldScore >= GameConstant.GRADE_A)
        {
            levelOldGrade = 3;
        }
        else if (oldScore >= GameConstant.GRADE_B)
        {
            levelOldGrade = 2;
        }
        else
        {
            levelOldGrade = 1;
        }

        if (score >= GameConstant.GRADE_S)
        {
            levelNewGrade = 4;
        }
        else if (score >= GameConstant.GRADE_A)
        {
            levelNewGrade = 3;
        }
        else if (score >= GameConstant.GRADE_B)
        {
            levelNewGrade = 2;
        }
        else
        {
            levelNewGrade = 1;
        }

        // A result counts as new when the grade rises. A first grade of 1 also counts when the
        // stored score is -1.
        if ((levelNewGrade > levelOldGrade) || (levelNewGrade == 1 && oldScore == -1))  //出现新成绩
        {
            DataManager.Instance.isBackDiscNewScore = true;
            // The unlock flag is set only when the previous grade was 1, meaning the old score was
            // under GRADE_B.
            if (levelOldGrade > 1)
            {
                DataManager.Instance.isUnlockNewLevel = false;
            }
            else
            {
                DataManager.Instance.isUnlockNewLevel = true;
            }
        }
        else
        {
            DataManager.Instance.isBackDiscNewScore = false;
            DataManager.Instance.isUnlockNewLevel = false;
        }

        #endregion

        StartCoroutine(IE_showScore(score));
    }

    #endregion

    #region 计分

    private IEnumerator IE_showScore(float targetScore)
    {
        yield return new WaitForSeconds(1.2f);

        #region 分数加载
        Debug.Log("Score : " + targetScore);

        soundSource.loop = true;
        soundSource.clip = addScoreClip;
        soundSource.Play();

        float tScore = 0;

        // The fill rises by 0.05 every 0.02 s, and the clamp stops the last step overshooting the
        // target. For example, a score of 0.8 takes 16 steps. fillAmount only shows 0..1, and a
        // target of 0 or below skips the loop.
        while (tScore < targetScore)
        {
            tScore += 0.05f;
            scoreImg.fillAmount = Mathf.Clamp(tScore,0, targetScore);
            yield return new WaitForSeconds(0.02f);
        }

        soundSource.Stop();

        #endregion

        // Grade A or better uses index 0, grade B uses index 1, and lower scores use index 2. Both
        // overShowSprites and bgmClip therefore need three entries.
        if (targetScore >= GameConstant.GRADE_A)
        {
            showImg.sprite = LevelController.Instance.overShowSprites[0];
            bgmSource.PlayOneShot(bgmClip[0]);
        }
        else if (targetScore >= GameConstant.GRADE_B)
        {
            showImg.sprite = LevelController.Instance.overShowSprites[1];
            bgmSource.PlayOneShot(bgmClip[1]);
        }
        else
        {
            showImg.sprite = LevelController.Instance.overShowSprites[2];
            bgmSource.PlayOneShot(bgmClip[2]);
        }

        showImageAnim.Play("Show");
        soundSource.PlayOneShot(showImageClip);

        yield return new WaitForSeconds(0.5f);
        bottomAnim.Play("Show");
    }

    #endregion

    #region 回家

    public void OnHomeClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        DataManager.Instance.isBackDiscMap = true;
        // This is set to true here. The pause and teaching quit paths set it to false.
        DataManager.Instance.isBackDiscMapByAction = true;
        DataManager.Instance.backDiscMapFromLevelName = SceneController.Instance.GetCurrentSceneName();

        // SaveFinalByLevel8 runs before the jump, so the final sequence is reached this way only
        // once.
        if (isLevelShowAboutVideo && !DataManager.Instance.IsFinalByLevel8())
        {
            DataManager.Instance.SaveFinalByLevel8();
            UI_GameCanvas.Instance.GotoFinal();
        }
        else
        {
            UI_GameCanvas.Instance.backMask.Show(() =>
            {
                SceneController.Instance.GotoSceneLoading("Home");
            });
        }
    }
    #endregion

    #region 重玩

    public void OnReplayClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
        UI_GameCanvas.Instance.backMask.Show(() =>
        {
            SceneController.Instance.GotoSceneLoading(SceneController.Instance.GetCurrentSceneName());
        });
    }

    #endregion

    #region 分享

    /// <summary>
    /// For now, sharing only plays the click sound.
    /// </summary>
    public void OnShareClick()
    {
        AudioController.Instance.ClickBtnSound.Play();
    }

    #endregion
}
