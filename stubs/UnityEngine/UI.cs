// Stand-in for the Unity engine: UI components (no rendering).
namespace UnityEngine.UI;

public class Button : MonoBehaviour
{
    public UnityEvent onClick = new UnityEvent();
    public bool interactable = true;
    public Image image => GetComponent<Image>();
}

// Setting isOn to a different value raises onValueChanged.
public class Toggle : MonoBehaviour
{
    [SerializeField] bool m_IsOn;
    public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
    public bool isOn
    {
        get => m_IsOn;
        set
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            onValueChanged.Invoke(value);
        }
    }
}

public class Image : MonoBehaviour
{
    public Sprite sprite;
    public float fillAmount = 1;
}

public class Text : MonoBehaviour
{
    public string text = "";
    public int fontSize = 14;
}
