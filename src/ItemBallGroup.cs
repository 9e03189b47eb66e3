/*
 * Base for ball holders: numBalls is the capacity and NowBalls the current count. Subclasses call
 * ProgressActionOnBallNumChanged after changing the count to raise both.
 */
using System;
using UnityEngine;



public class ItemBallGroup : MonoBehaviour
{
    public event Action<int, int> ActionOnBallNumChanged;
    protected void ProgressActionOnBallNumChanged()
    {
        if (ActionOnBallNumChanged != null)
        {
            ActionOnBallNumChanged.Invoke(NowBalls, numBalls);
        }
    }

    public int numBalls = 20;
    public int NowBalls { get; protected set; } = 0;


}
