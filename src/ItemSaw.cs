/*
 * Spins about z at rotationSpeed degrees per second and destroys touching balls through DeadLine.
 */
using UnityEngine;

public class ItemSaw : DeadLine
{
    public float rotationSpeed = 5f;
    void Update()
    {
        transform.Rotate(Vector3.forward, Time.deltaTime * rotationSpeed);
    }
}
