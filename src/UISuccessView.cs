/*
 * Level-complete screen showing level number, earned stars and two reward paths, both of which
 * then call NextLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISuccessView : UIBase
{
    [UIItem("lblLevel")] private Text lblLevel;
    [UIItem("lblGold")] private Text lblGold;
    [UIItem("btnRestart")] private Button btnRestart;
    [UIItem("lblBtnRestart")] private Text lblBtnRestart;
    [UIItem("btnNext")] private Button btnNext;
    private int numMulte;
    List<Image> listStar = new List<Image>();

    protected override void InitView()
    {
        base.InitView();

        for (int i = 0; i < 3; i++)
        {
            listStar.Add(GetChildElement<Image>($"picStar{i}")); 
        } 
        GameTool.SetBtnFunc(btnNext, OnBtnNextClick);
        GameTool.SetBtnFunc(btnRestart, OnbtnRestartClick);
        // Fixed label matching the 100 gold that OnBtnNextClick adds.
        lblGold.text = "+100";
    }

    private void OnbtnRestartClick()
    {
        // Gold is multiplied only inside the callback given to ShowVideo; with numMulte 4 it adds
        // 400 before NextLevel.
        SDKManager.ShowVideo(ADTrigger.GameEnd, () =>
        {
            SingleBase<GameDataManager>.getInstance.AddGold(numMulte * 100);
            GameManage.Instance.NextLevel();
        });
    }

    private void OnBtnNextClick()
    {
        SingleBase<GameDataManager>.getInstance.AddGold(100);
        GameManage.Instance.NextLevel();
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        // Integer Random.Range excludes its upper bound, so the multiplier is 2 to 6.
        numMulte = Random.Range(2, 7);
        lblBtnRestart.text = $"{numMulte}倍领取";
        SingleBase<UIManager>.getInstance.Open<UIOptionView>();
        lblLevel.text = $"第{GameManage.Instance.NowLevel}关";
        
        // On the last level or beyond, the next button is hidden.
        if (GameManage.Instance.NowLevel >= DataModuleManger.GetDataModule<LevelDataModule>().GetCount())
        {
            btnNext.gameObject.SetActive(false);
        }
        else
        {
            btnNext.gameObject.SetActive(true);
        }
        
        
        // The first NowLevelNumStar stars take sprite UI_tanqiu_019, the rest UI_tanqiu_020; with
        // two stars, indices 0 and 1 get the first.
        for (int i = 0; i < 3; i++)
        {
            if (i < GameManage.Instance.NowLevelNumStar)
            {
                listStar[i].sprite = GameManage.Instance.UISpriteAtlas.GetSprite("UI_tanqiu_019");
            }
            else
            {
                listStar[i].sprite = GameManage.Instance.UISpriteAtlas.GetSprite("UI_tanqiu_020");
            }
        }
    }
}
