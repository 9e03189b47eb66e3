/*
 * Keeps a checkmark image's sprite matched to the Toggle on the same GameObject, showing select
 * when on and unselect when off.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AutoToggle : MonoBehaviour {
    private Toggle _toggle;
    public Image picCheckmark;
    public Sprite select;
    public Sprite unselect;

    void Awake () {
        _toggle = GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(OnValueChanged);

        // Applies the starting state once, since the listener only fires on later value changes.
        OnValueChanged(_toggle.isOn);
    }

    void OnValueChanged(bool isChanged) {
        if (isChanged) {
            picCheckmark.sprite = select;
        } else {
            picCheckmark.sprite = unselect;
        }
    }
}
