/*
 * Receives 2D collision callbacks but takes no action on them.
 */
using UnityEngine;

public class ItemKey : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D other)
    {

    }
}
