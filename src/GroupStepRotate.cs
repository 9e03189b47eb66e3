/*
 * Spins the object about z at speed degrees per second for duration seconds after a click, and
 * ignores clicks during a spin. Example: speed 30 and duration 1 turn it about 30 degrees.
 */
using UnityEngine;

public class GroupStepRotate : MonoBehaviour
{
    public float duration = 1;
    public float speed = 30;
    private float timeTemp;
    bool isRotate = false;
    void Update()
    {
        if (isRotate)
        {
            transform.Rotate(Vector3.forward, Time.deltaTime * speed);
            if (Time.time - timeTemp >= duration)
            {
                isRotate = false;
            }
        }
    }
    private void OnMouseDown()
    {
        if (!isRotate)
        {
            isRotate = true;
            timeTemp = Time.time;
        }
    }
}
