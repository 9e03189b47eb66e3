/*
 * Failure screen: restart reloads the current level, and skip plays an ad and moves to the next
 * level only if the ad succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFailView : UIBase
{
    [UIItem("btnRestart")]
    Button btnRestart;
    [UIItem("btnSkip")]
    Button btnSkip;

    protected override void InitView()
    {
        base.InitView();
        btnSkip.SetBtnFunc(OnBtnSkipClick);
        btnRestart.SetBtnFunc(OnbtnRestartClick);
    }

    private void OnBtnSkipClick()
    {
        SDKManager.ShowVideo(ADTrigger.GameSkip, () =>
        {
            GameManage.Instance.NextLevel();
        });
    }
    private void OnbtnRestartClick()
    {
        GameManage.Instance.RestartGame();
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        SingleBase<UIManager>.getInstance.Open<UIOptionView>();
        // On the last level or beyond there is nothing to skip to, so the skip button stays hidden
        // whether or not ads are enabled.
        if (GameManage.Instance.NowLevel >= DataModuleManger.GetDataModule<LevelDataModule>().GetCount()) {
            btnSkip.gameObject.SetActive(false);
            return;
        }
        btnSkip.gameObject.SetActive(SDKManager.IsEnabledAd(ADTrigger.GameSkip));
    }
}
