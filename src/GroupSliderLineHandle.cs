/*
 * Lets the player drag a handle along one axis, horizontal or vertical, clamped to the extent of a
 * background sprite. On press it records the touch point in world space and the handle's local
 * position. Each drag frame adds the touch movement on the chosen axis to that start position and
 * clamps the result. A child named "picSize" is tweened to full scale while the handle is held and
 * back to zero on release.
 */
using DG.Tweening;
using UnityEngine;

public class GroupSliderLineHandle : MonoBehaviour
{
    public SpriteRenderer picBackground;
    Transform tranPicSize;
    public bool isVertical = false;
    private Vector2 size;
    float cameraZPos;
    Camera mainCamera;
    Vector2 scale;
    Tweener _tweener;
    private void Awake()
    {
        if (picBackground == null)
        {
            picBackground = transform.parent.Find("picBackground").GetComponent<SpriteRenderer>();
        }
        // Half the sprite size, so the limits sit symmetrically around zero; clamping multiplies
        // it by the background's scale. Example: size 4×2 with scale 1.5 gives a horizontal range
        // of −3 to 3.
        size = picBackground.size / 2;
        mainCamera = Camera.main;
        cameraZPos = mainCamera.transform.position.z;
        scale = picBackground.transform.localScale;
        tranPicSize = transform.Find("picSize");
        tranPicSize.localScale = Vector3.zero;
    }
    bool isSelect = false;
    Vector3 moveStart;
    Vector3 posStart;
    private void OnMouseDown()
    {
        isSelect = true;
        Touch touch = TouchUtility.GetTouch();
        // Passes the negated camera z as the distance from the camera, which places the touch on
        // the z = 0 plane when the camera sits at negative z.
        moveStart = mainCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -cameraZPos));
        posStart = this.transform.localPosition;
        // Killing the running tween stops a release tween from fighting this press tween.
        if (_tweener != null)
        {
            _tweener.Kill();
        }
        _tweener = tranPicSize.DOScale(1, 0.3f);
    }
    private void OnMouseUp()
    {
        isSelect = false;
        if (_tweener != null)
        {
            _tweener.Kill();
        }
        _tweener = tranPicSize.DOScale(0, 0.3f);
    }
    private void OnMouseDrag()
    {
        if (isSelect)
        {
            Touch touch = TouchUtility.GetTouch();
            Vector3 end = mainCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -cameraZPos));
            var d = end - moveStart;
            Vector3 pos;
            if (isVertical)
            {
                pos = new Vector3(posStart.x, posStart.y + d.y, posStart.z);
                if (pos.y > size.y * scale.y)
                {
                    pos.y = size.y * scale.y;
                }
                if (pos.y < -size.y * scale.y)
                {
                    pos.y = -size.y * scale.y;
                }
            }
            else
            {
                pos = new Vector3(posStart.x + d.x, posStart.y, posStart.z);
                if (pos.x > size.x * scale.x)
                {
                    pos.x = size.x * scale.x;
                }
                if (pos.x < -size.x * scale.x)
                {
                    pos.x = -size.x * scale.x;
                }
            }
            this.transform.localPosition = pos;
        }
    }
}
