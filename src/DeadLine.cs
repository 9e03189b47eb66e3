/*
 * Destroys any Ball-tagged object that collides with it; subclasses inherit this handler.
 */
using UnityEngine;

public class DeadLine : MonoBehaviour
{
    protected virtual void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Ball"))
        {
            other.gameObject.GetComponent<Ball>().DestroyBall();
        }
    }

}
