/*
 * Option overlay whose button slides a settings group in and out and whose toggles write sound and
 * vibration flags to SoundManager; isOptionOut records which way the tween last played.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIOptionView : UIBase
{
    [UIItem("btnOption")] private Button btnOption;
    [UIItem("togVibrate")] private Toggle togVibrate;
    [UIItem("togSound")] private Toggle togSound;
    [UIItem("GroupOption")] private DOTweenAnimation tweenOption;

    private bool isOptionOut;

    protected override void InitView()
    { 
        base.InitView(); 
        btnOption.onClick.AddListener(OnBtnOptionClick);

        // Toggles take the stored values before listeners attach, so setting isOn here does not
        // write back.
        togSound.isOn = SingleBase<SoundManager>.getInstance.IsSound;
        togVibrate.isOn = SingleBase<SoundManager>.getInstance.IsVibrate;
        togSound.onValueChanged.AddListener(OnTogSoundValueChanged);
        togVibrate.onValueChanged.AddListener(OnTogVibrateValueChanged);
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        // Last sibling draws on top of the other views under the same parent.
        transform.SetAsLastSibling();
    }

    protected override void Close(float time)
    {
        // Closing rewinds the group and clears isOptionOut so the next click plays forward again.
        tweenOption.DORewind();
        isOptionOut = false;
        base.Close(time);
    }

    private void OnTogVibrateValueChanged(bool isSelect)
    {
        SingleBase<SoundManager>.getInstance.IsVibrate = isSelect;
    }

    private void OnTogSoundValueChanged(bool isSelect)
    {
        SingleBase<SoundManager>.getInstance.IsSound = isSelect;
    }
 

    private void OnBtnOptionClick()
    {
        if (!isOptionOut)
        {
            tweenOption.DOPlayForward();
        }
        else
        {
            tweenOption.DOPlayBackwards();
        }

        isOptionOut = !isOptionOut;
    }
}
