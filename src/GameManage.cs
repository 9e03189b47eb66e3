/*
 * Runs one level of the game as a scene-wide singleton. Awake builds a texture lookup, opens the
 * game view and loads the saved next level. It also hooks ball-destroy events and the cup's
 * ball-count changes. LoadLevel swaps in the level prefab asynchronously and resets the per-level
 * state that the event handlers share: destroyed-ball count, star count and the end flags. The
 * level ends once the number of destroyed balls reaches the cannon's maximum: a full cup means
 * success and saves progress, otherwise an ad is requested and the fail view opens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

public class GameManage : MonoBehaviour
{
    public static GameManage Instance;
    public SpriteAtlas UISpriteAtlas;
    public Transform tranGameView;
    public Material picBG;
    Transform tranGroupLevel;
    void Awake()
    {
        // vSync is switched off so that the 60 fps target frame rate takes effect.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
        Instance = this;
        //获取贴图数据
        listTexture.ForEach(n => 
        {
            // Keyed by texture name, where a later texture with the same name replaces an earlier
            // one; LoadLevel picks the level background from here.
            dicTexture[n.name] = n;
         });



        SingleBase<UIManager>.getInstance.Open<UIGameView>();

        int numLevel = SingleBase<GameDataManager>.getInstance.PlayNextLevel;
        LoadLevel(numLevel);
        Ball.ActionOnDestroyBall += BallOnActionOnDestroyBall;
        Canon = SingleBase<CanonManager>.getInstance;
        Cup = SingleBase<CupManager>.getInstance;
        Canon.ActionOnBallNumChanged += CanonOnActionOnBallNumChanged;
        Cup.ActionOnBallNumChanged += CupOnActionOnBallNumChanged;
    }
    public CanonManager Canon { get; private set; }
    public CupManager Cup { get; private set; }

    public int NowLevel { get; private set; }
    public int NowLevelNumStar { get; private set; }
    public List<Texture> listTexture = new List<Texture>();
    Dictionary<string, Texture> dicTexture = new Dictionary<string, Texture>();
    public event Action ActionOnLoadLevel;
    public void LoadLevel(int numLevel)
    {
        // The prefab named GroupLevel plus the level number is loaded from Prefabs/Levels/, and
        // all setup happens in the callback once it arrives.
        SingleBase<ResourcesManager>.getInstance.LoadAsync<Transform>($"GroupLevel{numLevel}", "Prefabs/Levels/", null, (item) =>
        {
            try
            {
                Ball.DespawnAll();
                if (tranGroupLevel != null)
                {
                    Destroy(tranGroupLevel.gameObject);
                }
                // Passing true keeps the prefab's world position when it is parented under the
                // game view.
                tranGroupLevel = Instantiate(item, tranGameView, true);
                nowLevelDataItem = DataModuleManger.GetDataModule<LevelDataModule>().GetItemDataById(numLevel);
                NowLevel = numLevel;
                NowLevelNumStar = 0;
                Canon.RefreshLevel(tranGroupLevel);
                Cup.RefreshLevel(tranGroupLevel);
                ActionOnLoadLevel?.Invoke();
                // The counters and flags are reset only here, so no end-of-level handling can run
                // for the new level before this callback.
                numDestroyBalls = 0;
                isComplated = false;
                isEndGame = false;
                SingleBase<UIManager>.getInstance.Close<UISuccessView>();
                SingleBase<UIManager>.getInstance.Close<UIFailView>();
                SingleBase<UIManager>.getInstance.Open<UIGameView>();
                // If the level's BG name is not in the texture lookup this throws; the catch below
                // logs it after the rest of the setup has already run.
                picBG.SetTexture("_BaseMap", dicTexture[nowLevelDataItem.DataTemp.BG]);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
    }
    private void CanonOnActionOnBallNumChanged(int nowBall, int maxBall)
    {
    }
    private void CupOnActionOnBallNumChanged(int nowBall, int maxBall)
    {
        // Each of the three score thresholds that nowBall reaches sets the star count to its
        // position, e.g. thresholds 5, 10, 15 and nowBall 12 give 2 stars.
        for (int i = 0; i < 3; i++)
        {
            int num = nowLevelDataItem.listSocre[i];
            if (nowBall >= num)
            {
                NowLevelNumStar = i + 1;
            }
        }
    }
    int numDestroyBalls;
    LevelDataItem nowLevelDataItem;
    bool isComplated = false;
    bool isEndGame = false;
    public void Complate()
    {
        // The isComplated guard makes success run once per level, and setting isEndGame stops the
        // destroy handler from also opening the fail view.
        if (!isComplated)
        {
            isEndGame = true;
            isComplated = true;
            SingleBase<UIManager>.getInstance.Close<UIGameView>();
            SingleBase<UIManager>.getInstance.Open<UISuccessView>();
            SingleBase<GameDataManager>.getInstance.SetPlayNextLevel(NowLevel);
        }
    }
    void BallOnActionOnDestroyBall()
    {
        numDestroyBalls++;
        // Compared with ==, so the end check fires on exactly the destroy event that matches
        // Canon.MaxNum.
        if (numDestroyBalls == Canon.MaxNum && !isEndGame)
        {
            isEndGame = true;
            if (Cup.NowNum >= Cup.MaxNum)
            {
                Complate();
            }
            else
            {
                SDKManager.ShowVideo(ADTrigger.GameEnd);
                SingleBase<UIManager>.getInstance.Close<UIGameView>();
                SingleBase<UIManager>.getInstance.Open<UIFailView>();
            }
        }
    }
    public void RestartGame()
    {
        // isEndGame is set before reloading, so balls destroyed before the new level's callback
        // resets the counters cannot open an end view.
        isEndGame = true;
        LoadLevel(NowLevel);
    }
    public void NextLevel()
    {
        isEndGame = true;
        LoadLevel(NowLevel + 1);
    }
}
