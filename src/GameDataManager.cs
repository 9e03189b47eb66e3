/*
 * Holds the player's gold and next unlocked level, loading both from PlayerPrefsTools on
 * construction and saving each change back. Every assignment to NumGold goes through its setter,
 * which persists the value and raises ActionOnGoldChanged.
 */
using System;
using UnityEngine;

public class GameDataManager : SingleBase<GameDataManager>
{
    #region 金币属性
    private int numGold = 0;
    public int NumGold
    {
        get
        {
            return numGold;
        }
        protected set
        {
            numGold = value;
            SetNumGold(numGold);
        }
    }
    #endregion

    private int playNextLevel = 1;
    //当前应该玩的关卡
    public int PlayNextLevel
    {
        get
        {
            return playNextLevel;
        }
    }
    #region 金币控制
    public GameDataManager()
    {
        NumGold = GetNumGold();
        playNextLevel = GetPlayNextLevel();
    }


    private int GetPlayNextLevel()
    {
        return PlayerPrefsTools.GetData("PlayNextLevel", 1);
    }
    public void SetPlayNextLevel(int mNowLevel)
    {
        // Advances only when the finished level is the currently unlocked one and is below the
        // level count. Example: with playNextLevel 3 and count 10, finishing 3 saves 4, replaying
        // 2 changes nothing, and finishing 10 keeps 10.
        if (mNowLevel == playNextLevel && mNowLevel < DataModuleManger.GetDataModule<LevelDataModule>().GetCount())
        {
            playNextLevel = mNowLevel + 1;
            PlayerPrefsTools.SetData("PlayNextLevel", playNextLevel);
        }
    }
    public int GetNumGold()
    {
        return PlayerPrefsTools.GetData("NumGold", 0);
    }
    /// <summary>
    /// 增金币
    /// </summary>
    /// <param name="mNumGold">金币数</param>
    public void AddGold(int mNumGold)
    {

        NumGold += mNumGold;
    }

    /// <summary>
    /// 是否有足够金币
    /// </summary>
    /// <param name="mNumGold">需要的金币数</param>
    public bool HaveGold(int mNumGold)
    {

        // Example: 50 gold against a cost of 60 gives false.
        return NumGold - mNumGold >= 0;
    }
    #endregion
    public event Action<int> ActionOnGoldChanged;
    private void SetNumGold(int mNumGold)
    {
        PlayerPrefsTools.SetData("NumGold", mNumGold);
        if (ActionOnGoldChanged != null)
        {
            ActionOnGoldChanged.Invoke(mNumGold);
        }
    }
}
