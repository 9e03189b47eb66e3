/*
 * Shows a ball group's now/max count as a UI label that follows a world point each frame, plus a
 * success mark once a cup is full. Refresh binds the panel to one group and takes the cameras used
 * for projection.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGroupInfo : UIBase
{
    [UIItem("lblInfo")]
    Text lblInfo;
    [UIItem("picSuccess")]
    Image picSuccess;
    Transform tranUIPoint;

    Camera mainCamera;
    Camera uiCamera;

    ItemBallGroup itemBallGroup;
    Transform myTran;
    protected override void Awake()
    {
        base.Awake();
        myTran= transform;
    }
    public void Refresh(Transform mUIPoint, Camera _mainCamera,Camera _uiCamera, ItemBallGroup _itemBallGroup)
    {
        // Unsubscribing the previous group first leaves only the current group driving the label.
        if (itemBallGroup != null)
        {
            itemBallGroup.ActionOnBallNumChanged -= OnActionOnBallNumChanged;
        }
        tranUIPoint = mUIPoint;
        mainCamera = _mainCamera;
        uiCamera = _uiCamera;
        itemBallGroup = _itemBallGroup;
        itemBallGroup.ActionOnBallNumChanged += OnActionOnBallNumChanged;
        // Hidden before the initial update, so only a cup that is already full shows the mark.
        picSuccess.gameObject.SetActive(false);
        OnActionOnBallNumChanged(itemBallGroup.NowBalls, itemBallGroup.numBalls);
        // Moving the panel to the first sibling draws it behind the other panels under the same
        // parent.
        transform.SetAsFirstSibling();
    }

    public void OnActionOnBallNumChanged(int nowNum,int maxNum)
    {
        lblInfo.text = $"{nowNum}/{maxNum}";
        // Only cups show the mark, and nothing here hides it again; only the next Refresh does.
        if (itemBallGroup is ItemCup)
        {
            if (nowNum >= maxNum)
            {
                picSuccess.gameObject.SetActive(true);
            }
        }
    }
    protected override void Update()
    {
        base.Update();
        if (tranUIPoint != null)
        {
            // Projects the world point to the screen with the main camera and back into the UI
            // camera's world space, keeping the panel's own z.
            Vector3 pos = mainCamera.WorldToScreenPoint(tranUIPoint.position);
            Vector3 pos2= uiCamera.ScreenToWorldPoint(pos);
            myTran.position = new Vector3(pos2.x, pos2.y, myTran.position.z);
        }
    }
}
