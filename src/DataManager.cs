/*
 * Singleton holding player progress: per-level scores and two unlock flags are written to
 * PlayerPrefs, while the public return flags are plain fields that tell the home canvas, final
 * canvas and map items where the player came from and what to animate. Shown callers set those
 * flags before a scene change and read them in Start.
 */
using UnityEngine;
using DG.Tweening;
using DRADELIX;

public class DataManager : SingletonMonoBehaviour<DataManager> {

    #region 返回标记
    [HideInInspector]
    public string backDiscMapFromLevelName = "Level_0_E";
    [HideInInspector]
    public bool isBackDiscMap = false;
    [HideInInspector]
    public bool isBackDiscMapByAction = false;
    [HideInInspector]
    public bool isBackDiscNewScore = false;
    [HideInInspector]
    public bool isUnlockNewLevel = false;

    [HideInInspector]
    public bool isBackAboutPanel = false;
    #endregion

    //保存关卡分数
    public void SaveLeveScore(string levelName, float score)
    {
        PlayerPrefs.SetFloat("KEY_SCORE_" + levelName, score);
    }
    //获取关卡分数
    public float GetLeveScore(string levelName)
    {
        // A level with no saved score reads -1, so callers test >= 0 to mean played.
        return PlayerPrefs.GetFloat("KEY_SCORE_" + levelName, -1);
    }

    //保存是否通关第8关
    public void SaveFinalByLevel8()
    {
        PlayerPrefs.SetInt("KEY_FINAL_BY_LEVEL8", 1);
    }
    //判断是否通关第8关
    public bool IsFinalByLevel8()
    {
        // Any stored value but 1, including the default -1, reads as false.
        return PlayerPrefs.GetInt("KEY_FINAL_BY_LEVEL8", -1) == 1 ? true : false;
    }

    //是否已经解锁所有关卡
    public bool IsUnlockAllLevel()
    {
        return PlayerPrefs.GetInt("KEY_UNLOCK_ALL_LEVEL", -1) == 1 ? true : false;
    }

    //保存解锁所有关卡
    public void SaveUnlockAllLevel()
    {
        PlayerPrefs.SetInt("KEY_UNLOCK_ALL_LEVEL", 1);
    }

    private void Update()
    {
    }
}
