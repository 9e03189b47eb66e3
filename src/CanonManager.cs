/*
 * Aggregates the cannons of a level. RefreshLevel collects them, sums their ball capacities and
 * subscribes to their events. The manager then re-raises a running shot count and each cannon's
 * firing on/off state to its own subscribers. StartShotBall and EndShotBall reach only the cannons
 * collected by the last RefreshLevel.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CanonManager : SingleBase<CanonManager>
{
    int nowNum = 0;
    int maxNum = 0;
    public int NowNum
    {
        get
        {
            return nowNum;
        }
        set
        {
            nowNum = value;
        }
    }
    public int MaxNum
    {
        get
        {
            return maxNum;
        }
        set
        {
            maxNum = value;
        }
    }
    List<ItemCanon> _list = new List<ItemCanon>();
    public List<ItemCanon> ListItem
    {
        get
        {
            return _list;
        }
    }
    public void RefreshLevel(Transform tranLevel)
    {
        nowNum = 0;
        maxNum = 0;
        _list.Clear();
        // Only direct children of tranLevel are enumerated, and a child counts when its name
        // contains "ItemCanon". Example: two such children with numBalls 20 and 15 give maxNum 35.
        foreach (Transform tranI in tranLevel)
        {
            if (tranI.name.Contains("ItemCanon"))
            {
                ItemCanon itemCup = tranI.GetComponent<ItemCanon>();
                itemCup.ActionOnBallNumChanged += CupOnActionOnBallNumChanged;
                itemCup.ActionOnShotBallStatuChanged += CanonOnActionOnShotBallStatuChanged;
                _list.Add(itemCup);
                maxNum += itemCup.numBalls;

            }
        }
    }
    public event Action<int, int> ActionOnBallNumChanged;
    public event Action<bool> ActionOnShotBallStatuChanged;
    private void CupOnActionOnBallNumChanged(int _nowNum, int _maxNum)
    {
        // Steps down by one for each ball fired by any cannon and ignores the counts the cannon
        // passes in.
        nowNum--;
        if (ActionOnBallNumChanged != null)
        {
            ActionOnBallNumChanged.Invoke(nowNum, maxNum);
        }
    }
    private void CanonOnActionOnShotBallStatuChanged(bool isShot)
    {
        if (ActionOnShotBallStatuChanged != null)
        {
            ActionOnShotBallStatuChanged.Invoke(isShot);
        }
    }
    public void StartShotBall()
    {
        foreach (var item in _list)
        {
            item.StartShotBall();
        }
    }

    public void EndShotBall()
    {

        foreach (var item in _list)
        {
            item.EndShotBall();
        }
    }
}
