/*
 * Gives a Button press feedback by swapping its sprite and scaling it uniformly: OnPointerDown
 * applies the pressed sprite and scale, and OnPointerUp restores the normal ones. Both do nothing
 * while the button is not interactable, and a missing sprite in ButtonState leaves the current
 * image as it is.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.EventSystems.EventTrigger))]
public class ButtonPress : MonoBehaviour
{
    public ButtonState buttonState;
    private Button button;


    /// <summary>
    /// Looks the Button up on this object the first time it is read and caches it for later reads.
    /// </summary>
    public Button Btn
    {
        get
        {
            if (button == null)
            {
                button = transform.GetComponent<Button>();
            }
            return button;
        }
    }
    void OnEnable()
    {
        // Resets to the normal scale each time the object is enabled, so a button disabled
        // mid-press does not come back shrunk.
        Btn.transform.localScale = Vector3.one * buttonState.offNormal;
    }

    public void OnPointerDown()
    {
        if (Btn != null && Btn.interactable)
        {
            if (buttonState.Press != null)
            {
                Btn.image.sprite = buttonState.Press;
            }

            Btn.transform.localScale = Vector3.one * buttonState.offPress;
        }
    }

    public void OnPointerUp()
    {
        if (Btn != null && Btn.interactable)
        {
            if (buttonState.Normal != null)
            {
                Btn.image.sprite = buttonState.Normal;
            }

            Btn.transform.localScale = Vector3.one * buttonState.offNormal;
        }
    }
}
[System.Serializable]
public class ButtonState
{
    public Sprite Normal;
    public Sprite Press;
    public float offNormal = 1f;
    /// <summary>
    /// With the defaults, a pressed button shrinks to 0.8 of its size and returns to 1 on release.
    /// </summary>
    public float offPress = 0.8f;
}
