/*
 * Pushes a ball once as it enters the trigger, with windForce along this object's up direction.
 */
using UnityEngine;

public class ItemWind : MonoBehaviour
{
    public float windForce = 50;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ball"))
        {
            other.GetComponent<Ball>().AddForce(transform.up * windForce);
        }
    }
}
