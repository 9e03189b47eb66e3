/*
 * Starts the cannons firing when a drag begins on this collider while no UI element is selected,
 * and stops them on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickShot : MonoBehaviour
{
    public EventSystem _eventSystem;
    private void Awake()
    {

    }

    bool isEnter = false;
    private void OnMouseDrag()
    {
        if (_eventSystem.currentSelectedGameObject == null && !isEnter)
        {
            // Latches so firing starts once per press.
            isEnter = true;
            GameManage.Instance.Canon.StartShotBall();
        }
    }
    private void OnMouseUp()
    {
        isEnter = false;
        GameManage.Instance.Canon.EndShotBall();
    }

}
