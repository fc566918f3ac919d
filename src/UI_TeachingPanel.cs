/*
 * Drives the tutorial dialogs. Every tap on the panel reaches OnTeachPointDown, which advances
 * whichever sequence dialogTyp names: level intro lines, the fail hint, pass and finish, or the
 * supplementary note. Each sequence keeps its own step counter. Intro, fail and supplementary end
 * by hiding the dialog, setting NoDialog, removing raycast blocking 0.1 s later and starting the
 * teaching game. Pass and finish ends by loading skipSceneName. LevelController switches sequences
 * through the Input methods, which also re-enable raycast blocking and show the first step.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;
using DG.Tweening;

public class UI_TeachingPanel : MonoBehaviour
{
    public Image teachingBGImg;
    public Image teachingPointImg;
    public Text timeToGoTxt;

    [Header("对话框")]
    public Dialog[] dialogs;

    [Header("关卡信息对话框")]
    public string[] textLevel;
    /// <summary>
    /// Holds one dialogs index per textLevel entry, so the two arrays must have the same length.
    /// Consecutive entries with the same index reuse that dialog and only swap its text.
    /// </summary>
    public int[] levelUseDialogIndexs;
    private int levelIndex;

    [Header("失败/提示对话框")]
    public string textFail;
    public string textPrompt;
    public int failPromptUseDialogIndex;
    /// <summary>
    /// Counts taps through the fail sequence from 0 to 3. Nothing in this class resets it, so once
    /// it passes 2, further taps do nothing.
    /// </summary>
    private int failPromptIndex;

    [Header("通过/结束对话框")]
    public string textPass;
    public string textFinish;
    public int passFinishUseDialogIndex;
    private int passFinishIndex;

    [Header("补充说明对话框")]
    public string textSupplementaryPrompt;
    public int supplementaryPromptDialogIndex;
    private int supplementaryPromptIndex;

    //对话当前的类型
    private enum DialogTyp
    {
        LevelInfo = 0,
        FailPrompt = 1,
        PassFinish = 2,
        /// <summary>
        /// No case in OnTeachPointDown handles NoDialog, so taps are ignored while it is set.
        /// </summary>
        NoDialog = 3,
        SupplementaryPrompt = 4,
    }

    //指向对话类型
    private DialogTyp dialogTyp;


    [Header("声音")]
    public AudioSource bgmSource;
    public AudioSource soundSource;
    public AudioClip teachingPassClip;

    [Header("提示")]
    public TeachingDot discDot;

    [Header("提示图片")]
    public SpriteRenderer promptNoClickRenderer;

    #region 对话框系统

    //对话的数据结构包含一个父物体与对话文本
    [System.Serializable]
    public class Dialog
    {
        public GameObject dialogObj;
        public Text dialogTxt;

        /// <summary>
        /// The dialog pops from scale 0 to 1 over 0.3 s. The key is looked up through
        /// LocalizationManager. ResetDialog changes only the text.
        /// </summary>
        public void ShowDialog(string key)
        {
            dialogObj.transform.localScale = Vector3.zero;
            dialogObj.SetActive(true);
            dialogObj.transform.DOScale(Vector3.one, 0.3f);
            dialogTxt.text = LocalizationManager.instance.GetLocalizedValue(key);
        }
        public void ResetDialog(string key)
        {
            dialogTxt.text = LocalizationManager.instance.GetLocalizedValue(key);
        }
    }

    #endregion

    #region 接收点击

    //本panel点击事件响应地方
    public void OnTeachPointDown()
    {
        switch (dialogTyp)
        {
            case DialogTyp.LevelInfo:
                showLevelDialog();
                break;
            case DialogTyp.FailPrompt:
                showFailPromptDialog();
                break;
            case DialogTyp.PassFinish:
                showPassFinishDialog();
                break;
            case DialogTyp.SupplementaryPrompt:
                showSupplementaryPrompt();
                break;
        }
    }

    #endregion

    #region 关卡信息显示

    //由外部调用用的对话
    private void showLevelDialog()
    {
        if (levelIndex < textLevel.Length)
        {
            // For example, with indexes {0,0,1}: tap 1 pops dialog 0, tap 2 swaps its text, tap 3
            // hides 0 and pops 1, and tap 4 ends the intro.
            if (levelIndex > 0 && levelUseDialogIndexs[levelIndex - 1] == levelUseDialogIndexs[levelIndex])
            {
                dialogs[levelUseDialogIndexs[levelIndex]].ResetDialog(textLevel[levelIndex]);
            }
            else
            {
                if (levelIndex > 0)
                {
                    dialogs[levelUseDialogIndexs[levelIndex - 1]].dialogObj.SetActive(false);
                }

                dialogs[levelUseDialogIndexs[levelIndex]].ShowDialog(textLevel[levelIndex]);
            }

            levelIndex++;

        }
        else
        {
            // Runs after the last line. It hides the dialog used by that line and hands control to
            // the game.
            dialogs[levelUseDialogIndexs[levelIndex - 1]].dialogObj.SetActive(false);
            dialogTyp = DialogTyp.NoDialog;
            // Invoke finds closeTeach by name, and it turns off raycast blocking on both images.
            Invoke("closeTeach",0.1f);
            LevelController.Instance.StartTeachingGame();
            hidePromptNoClick();
        }
    }

    private void closeTeach()
    {
        teachingBGImg.raycastTarget = false;
        teachingPointImg.raycastTarget = false;
    }

    #endregion

    #region 补充说明

    public void showSupplementaryPrompt()
    {
        // Runs in two taps: the first shows the note and the second closes it and starts the game.
        // Later taps do nothing.
        if (supplementaryPromptIndex == 0)
        {
            dialogs[supplementaryPromptDialogIndex].ShowDialog(textSupplementaryPrompt);
            supplementaryPromptIndex++;
        }
        else if (supplementaryPromptIndex == 1)
        {
            supplementaryPromptIndex++;
            dialogs[supplementaryPromptDialogIndex].dialogObj.SetActive(false);
            dialogTyp = DialogTyp.NoDialog;
            Invoke("closeTeach", 0.1f);
            LevelController.Instance.StartTeachingGame();
        }
    }

    #endregion

    #region 失败/提示对话框

    private void showFailPromptDialog()
    {
        // Runs in three steps: the fail text with the hint dot, then the prompt text with the dot
        // moving back, then close and restart the dot movement.
        if (failPromptIndex == 0)
        {
            dialogs[failPromptUseDialogIndex].ShowDialog(textFail);
            failPromptIndex++;

            //显示提示点
            discDot.ShowPrompt();
        }
        else if (failPromptIndex == 1)
        {
            dialogs[failPromptUseDialogIndex].ResetDialog(textPrompt);
            failPromptIndex++;

            //隐藏提示点
            discDot.PromptFrontMove2Start();
        }
        else if (failPromptIndex == 2)
        {
            failPromptIndex++;
            dialogs[failPromptUseDialogIndex].dialogObj.SetActive(false);
            dialogTyp = DialogTyp.NoDialog;
            Invoke("closeTeach", 0.1f);
            LevelController.Instance.StartTeachingGame();

            //恢复提示点状态
            discDot.PromptStartMove();
        }
    }

    #endregion

    #region 输入成功对话框

    private void showPassFinishDialog()
    {
        // Shows textPass, then textFinish. Every tap after that hides the dialog and loads
        // skipSceneName behind the back mask.
        if (passFinishIndex == 0)
        {
            dialogs[passFinishUseDialogIndex].ShowDialog(textPass);
            passFinishIndex++;

        }
        else if (passFinishIndex == 1)
        {
            dialogs[passFinishUseDialogIndex].ResetDialog(textFinish);
            passFinishIndex++;
        }
        else
        {
            dialogs[passFinishUseDialogIndex].dialogObj.SetActive(false);
            UI_GameCanvas.Instance.backMask.Show(() =>
            {
                SceneController.Instance.GotoSceneLoading(LevelController.Instance.skipSceneName);
            });
        }
    }

    #endregion

    #region 对外接口集合

    //控制器调用提示信息
    public void InputErrorShowPrompt()
    {
        dialogTyp = DialogTyp.FailPrompt;
        teachingBGImg.raycastTarget = true;
        teachingPointImg.raycastTarget = true;
        showFailPromptDialog();
    }

    //输出完成教学
    public void InputFinishTeaching()
    {
        // Also plays the teaching pass clip on the BGM source.
        dialogTyp = DialogTyp.PassFinish;
        teachingBGImg.raycastTarget = true;
        teachingPointImg.raycastTarget = true;
        showPassFinishDialog();
        bgmSource.PlayOneShot(teachingPassClip);
    }

    //因为特殊节点的存在输出警告文本
    public void InputSupplementaryPrompt()
    {
        Debug.Log("Supplementary Prompt");
        dialogTyp = DialogTyp.SupplementaryPrompt;
        teachingBGImg.raycastTarget = true;
        teachingPointImg.raycastTarget = true;
        showSupplementaryPrompt();
    }
    #endregion

    //显示教学面板
    public void ShowTeachingPanel()
    {
        //开启显示
        gameObject.SetActive(true);

        // Shows how many successful loops remain, as reported by LevelController.
        ShowLoopTime(LevelController.Instance.teachCurrentLoopCount);

        //开启射线
        teachingBGImg.raycastTarget = true;
        teachingPointImg.raycastTarget = true;

        //过场遮罩
        UI_GameCanvas.Instance.backMask.Hide(() =>
        {
            //启动弹出第一个基础对话
            Invoke("showLevelDialog",1);
        });
    }

    public void ShowLoopTime(int count)
    {
        // Raises negatives to 0 and leaves other values unchanged. For example, -2 shows as 0.
        count = Mathf.Clamp(count, 0, count);
        if (LocalizationManager.instance.IsChinese())
        {
            // This text is built here in two languages chosen by IsChinese, not taken from the
            // localization table.
            timeToGoTxt.text = "还需要成功" + count + "次";
        }
        else
        {
            timeToGoTxt.text = count + " successful moves to go";
        }
     
    }

    #region 跳转对话

    public void OnSkipClick()
    {
        // Calls LevelController.SoundDisappear(true) before the mask transition starts.
        LevelController.Instance.SoundDisappear(true);
        AudioController.Instance.ClickBtnSound.Play();
        UI_GameCanvas.Instance.backMask.Show(() =>
        {
            SceneController.Instance.GotoSceneLoading(LevelController.Instance.skipSceneName);
        });
    }

    #endregion


    public void OnBackClick()
    {
        LevelController.Instance.SoundDisappear(true);
        AudioController.Instance.ClickBtnSound.Play();
        UI_GameCanvas.Instance.backMask.Show(() =>
        {
            // The return data is written inside the mask callback, just before Home loads, the
            // same as in the pause menu's quit.
            DataManager.Instance.isBackDiscMap = true;
            DataManager.Instance.isBackDiscMapByAction = false;
            DataManager.Instance.backDiscMapFromLevelName = SceneController.Instance.GetCurrentSceneName();
            SceneController.Instance.GotoSceneLoading("Home");
        });
    }

    #region 提示消失

    //隐藏弹出后的提示
    private void hidePromptNoClick()
    {
        // Unity's object test skips a null or destroyed renderer, so scenes without this prompt
        // still work.
        if (promptNoClickRenderer)
        {
            promptNoClickRenderer.DOColor(new Color(1, 1, 1, 0), 0.5f);
        }
        LevelController.Instance.HideTeachPrompt();
    }
    #endregion

    #region Orther

    /// <summary>
    /// Points both the fail and the pass sequences at another dialog slot. It takes effect at the
    /// next step that reads either index.
    /// </summary>
    public void ResetDialogUse(int newIndex)
    {
        failPromptUseDialogIndex = newIndex;
        passFinishUseDialogIndex = newIndex;
    }

    #endregion

}
