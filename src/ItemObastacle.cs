/*
 * When isTimeoutDestory is set, a ball touching this obstacle is destroyed after timeOut seconds.
 * Leaving the obstacle first cancels that timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemObastacle : MonoBehaviour
{
    public bool isTimeoutDestory = false;
    public float timeOut = 5;

    List<Ball> listBall = new List<Ball>();
    private void Awake()
    {

    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Ball"))
        {
            var ball = other.gameObject.GetComponent<Ball>();
            if (isTimeoutDestory && ball != null)
            {
                // Removing before adding keeps one entry per ball; StartOuttime itself replaces
                // any earlier timer.
                if (listBall.Contains(ball))
                {
                    listBall.Remove(ball);
                }
                ball.StartOuttime(timeOut);
                listBall.Add(ball);
            }
        }
    }
    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.collider.CompareTag("Ball"))
        {
            var ball = other.gameObject.GetComponent<Ball>();
            // Stops only the balls this obstacle started a timer for.
            if (listBall.Contains(ball))
            {
                ball.StopOuttime();
                listBall.Remove(ball);
            }
        }
    }
}
