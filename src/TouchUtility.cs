/*
 * Lets code that reads touches also run in the editor, where the left mouse button acts as a
 * single touch with fingerId 0; on devices both members pass straight through to Input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 扩展Input兼容编辑器下也可以使用Touch
/// </summary>
public static class TouchUtility
{
    public static int TouchCount
    {
        get
        {
            // In the editor, mouse button 0 stands for a single touch, counted on its release
            // frame too, as a touch is on its Ended frame.
            if (Application.isEditor)
            {
                if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
                {
                    return 1;
                }
                return 0;
            }
            return Input.touchCount;
        }
    }
  
    public static Touch GetTouch(int index = 0)
    {
        if (!Application.isEditor)
        {
            return Input.GetTouch(index);
        }
        // An index other than 0, or a frame with no mouse activity, returns this zeroed Touch, so
        // callers should check TouchCount first.
        var touch = new Touch();
        if (index == 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                touch.position = Input.mousePosition;
                touch.phase = TouchPhase.Began;
                touch.fingerId = 0;
            }
            else if (Input.GetMouseButton(0))
            {
                touch.position = Input.mousePosition;
                touch.phase = TouchPhase.Moved;
                touch.fingerId = 0;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                touch.position = Input.mousePosition;
                touch.phase = TouchPhase.Ended;
                touch.fingerId = 0;
            }
        }
        return touch;
    }
}
