/*
 * In-game HUD showing level, gold and three progress stars, with one pooled UIGroupInfo per cup
 * and canon item rebuilt on each level load. Level loads and gold changes arrive through events
 * subscribed in Awake, and each load re-binds the cup and canon handlers. Ball counts in the cups
 * fill the stars and, at the maximum, reveal the complete button; the first canon ball-count
 * change swaps the info panel for the restart button.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameView : UIBase
{
    [UIItem("picInfo")] private Transform picInfo;
    [UIItem("btnRestart")] private Button btnRestart;
    [UIItem("lblLevel")] private Text lblLevel;
    [UIItem("lblGold")] private Text lblGold;
    [UIItem("btnComplet")] private Button btnComplet;
    /// <summary>
    /// The same key is given to three fields of different types, so one child supplies its Button,
    /// RectTransform and tween.
    /// </summary>
    [UIItem("btnComplet")] private RectTransform btnCompletRect;
    [UIItem("btnComplet")] private DOTweenAnimation tweenBtnComplet;

    private Camera mainCamera;
    private Camera uiCamera;

    protected override void Awake()
    {
        base.Awake();
        mainCamera = Camera.main;
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
        GameManage.Instance.ActionOnLoadLevel += InstanceOnActionOnLoadLevel;
        SingleBase<GameDataManager>.getInstance.ActionOnGoldChanged += GetInstanceOnActionOnGoldChanged;
    }

    private void GetInstanceOnActionOnGoldChanged(int mGold)
    {
        lblGold.text = mGold.ToString();
    }

    protected override void InitView()
    {
        base.InitView();
        btnRestart.onClick.AddListener(OnBtnRestartClick);
        for (int i = 0; i < 3; i++)
        {
            // Stars picStar0 to picStar2 fill listStart in order, so index i lines up with
            // listSocre[i] in CupOnActionOnBallNumChanged.
            listStart.Add(GetChildElement<Image>( $"picStar{i}"));
        }
        GameTool.SetBtnFunc(btnComplet, OnBtnCompletClick); 
    }

    private void OnBtnCompletClick()
    {
        GameManage.Instance.Complate();
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        // Pushes the current NumGold through the change handler so the label is right on open, not
        // only after the next change.
        GetInstanceOnActionOnGoldChanged(SingleBase<GameDataManager>.getInstance.NumGold);
    }

    protected override void Close(float time) 
    {
        base.Close(time); 
    }

    private List<Image> listStart = new List<Image>();
    bool  isComplateOut = false;
    LevelDataItem nowLevelDataItem;
    private void InstanceOnActionOnLoadLevel()
    {
        lblLevel.text = $"关卡{GameManage.Instance.NowLevel}";
        // Calling OnDisActive before OnActive removes the canon handlers before adding them again.
        OnDisActive();
        OnActive();
        picInfo.gameObject.SetActive(true);
        btnRestart.gameObject.SetActive(false);
        SingleBase<UIManager>.getInstance.Open<UIOptionView>();
        // Rewinds the complete-button tween and puts its x back to 0, undoing what DOPlay moved at
        // the last completion.
        tweenBtnComplet.DORewind();
        var pos = btnCompletRect.anchoredPosition;
        pos.x = 0;
        btnCompletRect.anchoredPosition = pos;
        // Group infos from the previous level go back to the pool before new ones are spawned.
        foreach (var groupInfo in listGroupInfo)
        {
            PoolManager.Despawn(groupInfo.gameObject);
        }
        listGroupInfo.Clear();
        isComplateOut = false;
        int cupNum = GameManage.Instance.Cup.ListItem.Count;
        int canonNum = GameManage.Instance.Canon.ListItem.Count;
        // Removing before adding keeps a single subscription even when the same Cup stays across
        // loads.
        GameManage.Instance.Cup.ActionOnBallNumChanged -= CupOnActionOnBallNumChanged;
        GameManage.Instance.Cup.ActionOnBallNumChanged += CupOnActionOnBallNumChanged;
        ClearStar();
        // Cached because the star handler reads its listSocre on every cup ball-count change.
        nowLevelDataItem = DataModuleManger.GetDataModule<LevelDataModule>().GetItemDataById(GameManage.Instance.NowLevel);
        for (int i = 0; i < cupNum; i++)
        {
            // One pooled UIGroupInfo per cup item and then per canon item, parented beside this
            // view, scale forced to one, and tied to that item's tranUIPoint.
            var g =PoolManager.Spawn<UIGroupInfo>("UIGroupInfo","Prefabs/UI/Item/",Vector3.zero,transform.parent);
            g.transform.localScale = Vector3.one;
            listGroupInfo.Add(g);
            g.Refresh(GameManage.Instance.Cup.ListItem[i].tranUIPoint,mainCamera,uiCamera, GameManage.Instance.Cup.ListItem[i]);
        }
        for (int i = 0; i < canonNum; i++)
        {
            var g =PoolManager.Spawn<UIGroupInfo>("UIGroupInfo","Prefabs/UI/Item/",Vector3.zero,transform.parent);
            g.transform.localScale = Vector3.one;
            listGroupInfo.Add(g);
            g.Refresh(GameManage.Instance.Canon.ListItem[i].tranUIPoint,mainCamera,uiCamera, GameManage.Instance.Canon.ListItem[i]);
        }
    }

    /// <summary>
    /// Treats the three listSocre values as running thresholds: star i fills over the range from
    /// the previous threshold to its own. With thresholds 3, 6, 10 and nowNum 5, star 0 is full,
    /// star 1 gets (5-3)/3 ≈ 0.67 and star 2 stays empty.
    /// </summary>
    private void CupOnActionOnBallNumChanged(int nowNum, int maxNam)
    {
        int baseNum = 0;
        for (int i = 0; i < 3; i++)
        {
            var parentScore = nowLevelDataItem.listSocre[i];
            var nowNum0 = parentScore - baseNum;
            if (nowNum < baseNum)
            {
                listStart[i].fillAmount = 0;
            }
            else if (nowNum < parentScore)
            {
                listStart[i].fillAmount = (nowNum - baseNum) * 1f / nowNum0;
            }
            else
            {
                listStart[i].fillAmount = 1;
            }
            baseNum = parentScore;
        }

        // Only the first time nowNum reaches maxNam in a level plays the complete-button tween and
        // spawns a Win effect and win animation at every cup item.
        if (isComplateOut == false)
        {
            if (nowNum >= maxNam)
            {
                isComplateOut = true;
                
                tweenBtnComplet.DOPlay();
                foreach (var item in  GameManage.Instance.Cup.ListItem)
                {
                    PoolManager.Spawn<Transform>("Win", "Effect/",item.transform.position);
                    item.PlayWinAnim();
                }
            }
        }
    }

    void ClearStar()
    {
        foreach (var image in listStart)
        {
            image.fillAmount = 0;
        }
    }

    protected override void OnActive()
    {
        base.OnActive();
        // With no Canon nothing is bound; InstanceOnActionOnLoadLevel calls OnActive again on each
        // load.
        if (GameManage.Instance.Canon != null)
        {
            var canon = GameManage.Instance.Canon;
            var cup = GameManage.Instance.Cup;
            canon.ActionOnShotBallStatuChanged += CanonOnActionOnShotBallStatuChanged;
            foreach (var itemCanon in canon.ListItem)
            {
                
            }
            canon.ActionOnBallNumChanged += CanonOnActionOnBallNumChanged;
        }
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        if (GameManage.Instance.Canon != null)
        {
            GameManage.Instance.Canon.ActionOnShotBallStatuChanged -= CanonOnActionOnShotBallStatuChanged;
            GameManage.Instance.Canon.ActionOnBallNumChanged -= CanonOnActionOnBallNumChanged;
        }
    }

    private void OnBtnRestartClick()
    {
        GameManage.Instance.RestartGame();
    }

    private void CanonOnActionOnShotBallStatuChanged(bool isShot)
    {
       
    }

    private void CanonOnActionOnBallNumChanged(int nowNum, int maxNum)
    {
        // The activeSelf check makes this run once per level, since each load shows picInfo again.
        if(picInfo.gameObject.activeSelf)
        {
            picInfo.gameObject.SetActive(false);
            btnRestart.gameObject.SetActive(true);
            SingleBase<UIManager>.getInstance.Close<UIOptionView>();
        }
    }

    private List<UIGroupInfo> listGroupInfo = new List<UIGroupInfo>();
}
