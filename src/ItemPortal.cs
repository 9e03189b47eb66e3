/*
 * Teleports a colliding ball from this entrance to tranPortalOut. It keeps the ball's offset from
 * the entrance and turns both position and velocity by the difference between the two z rotations.
 */
using UnityEngine;

public class ItemPortal : MonoBehaviour
{
    public Transform tranPortalOut;
    private void Start()
    {

    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Ball"))
        {
            other.rigidbody.velocity = Vector2.down;
            var resultV = other.rigidbody.velocity;
            var zMin = tranPortalOut.eulerAngles.z - transform.eulerAngles.z;
            var vector3 = other.transform.position;
            var offsetV = vector3 - transform.position;
            // Moves the ball to the exit plus its offset, then rotates it around the exit.
            // Example: with the entrance at 0° and the exit at 90°, an offset of (1,0) ends up at
            // (0,1) from the exit.
            vector3 = tranPortalOut.position + offsetV;
            other.transform.position = vector3;
            other.transform.RotateAround(tranPortalOut.position, Vector3.forward, zMin);
            var p = other.GetContact(0);
            // The negated relative velocity of the first contact becomes the outgoing velocity
            // before it is rotated.
            var m = p.relativeVelocity * -1;
            // Rotates the velocity about the origin, turning its direction only.
            other.rigidbody.velocity = RotateRound(m, Vector3.zero, Vector3.forward, zMin);
        }
    }

    public Vector3 RotateRound(Vector3 position, Vector3 center, Vector3 axis, float angle)
    {
        Vector3 point = Quaternion.AngleAxis(angle, axis) * (position - center) + center;
        return point;
    }

    void OnDrawGizmos()
    {
        if (tranPortalOut != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position, tranPortalOut.position);
        }

    }

}
