/*
 * Lets the player turn a handle around a centre by dragging. Each drag frame measures the signed
 * angle between the previous and current touch points as seen from the centre. It rotates the
 * handle around the centre by that angle, then makes the current point the new previous one. In
 * the editor it draws the centre and an arc at the handle's radius, sized by the angle field.
 */
using UnityEngine;

public class GroupSliderRotateHandle : MonoBehaviour
{
    public float angle = 0;
    public Transform tranCenter;
    float cameraZPos;
    Camera mainCamera;
    bool isSelect = false;
    Vector3 moveStart;
    Vector3 rotationStart;
    float Radius;
    private void Awake()
    {
        if (tranCenter == null)
        {
            tranCenter = transform.parent;
        }
        Radius = Vector3.Distance(this.transform.position, tranCenter.position);
        mainCamera = Camera.main;
        cameraZPos = mainCamera.transform.position.z;
    }
    private void OnMouseDown()
    {
        isSelect = true;
        Touch touch = TouchUtility.GetTouch();
        moveStart = mainCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -cameraZPos));
        rotationStart = this.transform.eulerAngles;
    }
    private void OnMouseUp()
    {
        isSelect = false;
    }
    private void OnMouseDrag()
    {
        if (isSelect)
        {
            Touch touch = TouchUtility.GetTouch();
            Vector3 endPos = mainCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, -cameraZPos));
            // Signed angle between the two touch points as seen from the centre; the handle is
            // turned by the change since the last frame.
            float angle = AngleSigned(endPos - tranCenter.position, moveStart - tranCenter.position, Vector3.back);
            this.transform.RotateAround(tranCenter.position, Vector3.forward, angle);
            moveStart = endPos;
            rotationStart = this.transform.eulerAngles;
        }
    }
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // Atan2 of the cross product's component along n and the dot product gives degrees from
        // −180 to 180. Example: v1 (0,1,0), v2 (1,0,0) and n back give 90, and rotating by 90
        // about forward turns the handle counterclockwise toward the finger.
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    float m_Theta = 0.1f;

    void OnDrawGizmos()
    {
        if (tranCenter != null)
        {
            Gizmos.color = Color.red;
            Radius = Vector3.Distance(this.transform.position, tranCenter.position);
            Vector2 v = new Vector2(Radius, 0);
            var r = angle / 2;
            Gizmos.DrawCube(tranCenter.position, Vector3.one * 0.1f);
            // For each whole degree i from 0 to 359 that lies within ±angle/2, draws a chord from
            // i−1 to i+1 degrees at Radius, offset by the centre's z rotation.
            for (int i = 0; i < 360; i++)
            {
                if (i >= -r && i <= r)
                {
                    Gizmos.DrawLine(tranCenter.position + Quaternion.Euler(0, 0, (i - 1) + tranCenter.eulerAngles.z) * v, tranCenter.position + Quaternion.Euler(0, 0, (i + 1) + tranCenter.eulerAngles.z) * v);
                }
            }
        }
    }

}
