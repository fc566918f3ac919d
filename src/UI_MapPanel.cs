/*
 * Pages a horizontal ScrollRect of map items by swipe. StartDrag stores the press position and
 * time, and EndDrap turns the horizontal distance and speed into a number of items to jump. It
 * then updates itemIndex and calls move, which tweens the normalized scroll position. When that
 * tween completes, resetInputPanel enables input on the selected item and disables it on every
 * other item. Start jumps straight to the item named in DataManager's return level name. The panel
 * also plays one-shot sounds and shows a lock prompt that hides itself one second after it
 * appears.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DRADELIX;

public class UI_MapPanel : MonoBehaviour
{
    #region 声音

    [Header("声音")]
    public AudioSource audioSound;
    public AudioClip newClip;
    public AudioClip disableClip;
    public AudioClip unlockClip;
    public AudioClip gradeClip;

    #endregion

    #region 未解锁提示

    [Header("未解锁提示")]
    public GameObject lockPromptObj;
    public Image lockPromptImg;
    /// <summary>
    /// Captured in Start so that the hide methods can restore the prompt image after fading its
    /// alpha to 0.
    /// </summary>
    private Color initPromptColor;
    public GameObject lockEasyPromptObj;
    public GameObject lockHardPromptObj;

    #endregion

    #region  面板滚动

    [Header("面板滚动")]
    public ScrollRect scrollRect;
    public float mapMoveSpeed = 0.55f;
    /// <summary>
    /// This is the minimum horizontal drag in screen pixels for a swipe to change item. A shorter
    /// drag leaves itemIndex as it is and only re-tweens back to the current item for one item's
    /// duration.
    /// </summary>
    public float mixMapMove = 80;
    public AnimationCurve backMoveAnimCurve;
    /// <summary>
    /// This is the selected item. EndDrap clamps it to 0..mapItems.Length-1 before any move.
    /// </summary>
    private int itemIndex;
    public UI_MapItem[] mapItems;
    public GameObject noMovePanel;
    private Vector3 touchStart;
    private float touchTime;
    private int moveCount;
    private float moveOffset;             //判断是否大于最小滚动距离      
    private float moveSpeed;
    private int lastItemIndex;             //上次的地图索引
    /// <summary>
    /// The running eased tween is kept so that a new swipe can kill it before starting another.
    /// </summary>
    private Tweener moveTweener;

    #endregion

    #region 初始化

    private void Start()
    {
        initPromptColor = lockPromptImg.color;

        // Uses the text after the first underscore as the item index, so "Level_8_E" gives 8. A
        // name without an underscore or without an integer there throws. A move time of 0 makes
        // the jump immediate.
        int backFromIndex = int.Parse(DataManager.Instance.backDiscMapFromLevelName.Split('_')[1]);
        ResetShowItem(backFromIndex, 0);
    }

    #endregion

    #region 拖动检测

    //按下屏幕时
    public void StartDrag()
    {
        touchStart = Input.mousePosition;
        touchTime = Time.time;
    }

    //抬起
    public void EndDrap()
    {
        lastItemIndex = itemIndex;      //记录上一次的索引

        // A negative offset (finger moved left) advances to later items, and a positive offset
        // goes back.
        moveOffset = Input.mousePosition.x - touchStart.x;

        if (Mathf.Abs(moveOffset) > mixMapMove)
        {
            //计算滚动

            //计算速度
            moveSpeed = Mathf.Abs(moveOffset) / (Time.time - touchTime) / 2000;
            //滚动图片个数
            moveCount = Mathf.RoundToInt(moveSpeed);
            // Any swipe past the threshold moves at least 1 item. The upper bound is the room left
            // in the swipe direction, and the clamp below keeps the final index in range in every
            // case.
            moveCount = Mathf.Clamp(moveCount, 1, moveOffset < 0 ? mapItems.Length - itemIndex : itemIndex);
            if (moveOffset < 0)
            {
                itemIndex += moveCount;
            }
            else
            {
                itemIndex -= moveCount;
            }
        }
        else
        {
            //回弹一个的时间
            moveCount = 1;
        }

        //判断数组是否到了顶端
        itemIndex = Mathf.Clamp(itemIndex, 0, mapItems.Length - 1);

        //是否点击切换
        if ((lastItemIndex == 0 && itemIndex == 0) || (lastItemIndex == mapItems.Length - 1 && itemIndex == mapItems.Length - 1))
        {
            // When the index was and still is at the first item, or at the last item, no tween is
            // started. This also skips the snap-back.
            return;
        }

        //滚动
        move(true, mapMoveSpeed * moveCount);
    }

    #endregion

    #region 滚动至选中的界面

    /// <summary>
    /// Tweens the ScrollRect to the position for itemIndex. The eased path uses backMoveAnimCurve
    /// and stores the tweener. The plain path uses the default ease and is not stored.
    /// </summary>
    private void move(bool isEaseAction, float moveTime)
    {
        // The position grows linearly with the index: 0.125 minus 0.0011959877 gives about 0.1238
        // per item. For example, index 4 gives about 0.4952.
        float targetPos = 0.125f * itemIndex - 0.0011959877f * itemIndex;
        if (moveTweener != null)
        {
            // Killing the previous tween stops two tweens from driving the scroll position at
            // once.
            moveTweener.Kill();
        }
        if (isEaseAction)
        {
            moveTweener = scrollRect.DOHorizontalNormalizedPos(targetPos, moveTime).SetEase(backMoveAnimCurve).OnComplete(() =>
            {
                resetInputPanel();
            });
        }
        else
        {
            scrollRect.DOHorizontalNormalizedPos(targetPos, moveTime).OnComplete(() =>
            {
                resetInputPanel();
            });
        }
    }

    #endregion

    #region 重置面板状态(对外接口)

    /// <summary>
    /// Lets other code select an item directly, without the ease curve. Start uses a move time of
    /// 0.
    /// </summary>
    public void ResetShowItem(int index, float moveTime)
    {
        itemIndex = index;
        move(false, moveTime);
    }

    #endregion

    #region 重置面板输入

    /// <summary>
    /// Input is left enabled on exactly the selected item.
    /// </summary>
    private void resetInputPanel()
    {
        for (int i = 0; i < mapItems.Length; i++)
        {
            if (i == itemIndex)
            {
                mapItems[i].SetInputState(true);
            }
            else
            {
                mapItems[i].SetInputState(false);
            }
        }
    }

    #endregion

    #region 声音

    public void PlayNewSound()
    {
        audioSound.PlayOneShot(newClip);
    }

    public void PlayUnlockSound()
    {
        audioSound.PlayOneShot(unlockClip);
    }

    public void PlayGradeSound()
    {
        audioSound.PlayOneShot(gradeClip);
    }

    #endregion

    #region 未解锁提示

    /// <summary>
    /// Plays the disable sound and shows the shared prompt with the easy variant. Invoke looks up
    /// "hideEasyPrompt" by name one second later, so renaming that method silently breaks the hide.
    /// </summary>
    public void ShowEaysPrompt()
    {
        audioSound.PlayOneShot(disableClip);
        lockPromptObj.SetActive(true);
        lockEasyPromptObj.SetActive(true);
        lockHardPromptObj.SetActive(false);
        Invoke("hideEasyPrompt", 1);
    }

    public void ShowHardPrompt()
    {
        audioSound.PlayOneShot(disableClip);
        lockPromptObj.SetActive(true);
        lockEasyPromptObj.SetActive(false);
        lockHardPromptObj.SetActive(true);
        Invoke("hideHardPrompt", 1);
    }

    private void hideEasyPrompt()
    {
        // Squashes the Y scale over 0.3 s, then deactivates the object and restores the scale, so
        // the next show starts at full size. Meanwhile the background fades to transparent over
        // 0.5 s and its color is restored once it is hidden.
        lockEasyPromptObj.transform.DOScaleY(0, 0.3f).OnComplete(() =>
        {
            lockEasyPromptObj.SetActive(false);
            lockEasyPromptObj.transform.localScale = Vector3.one;
        });

        lockPromptImg.DOColor(new Color(1, 1, 1, 0), 0.5f).OnComplete(() =>
        {
            lockPromptObj.SetActive(false);
            lockPromptImg.color = initPromptColor;
        });
    }

    private void hideHardPrompt()
    {
        lockHardPromptObj.transform.DOScaleY(0, 0.3f).OnComplete(() =>
        {
            lockHardPromptObj.SetActive(false);
            lockHardPromptObj.transform.localScale = Vector3.one;
        });

        lockPromptImg.DOColor(new Color(1, 1, 1, 0), 0.5f).OnComplete(() =>
        {
            lockPromptObj.SetActive(false);
            lockPromptImg.color = initPromptColor;
        });
    }

    #endregion

}
