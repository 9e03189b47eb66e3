/*
 * Aggregates a level's cups. RefreshLevel collects the children whose names contain "ItemCup",
 * sums their capacities into maxNum and subscribes to them. Each ball caught by any cup then
 * raises the running total against that sum.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CupManager : SingleBase<CupManager>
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
    List<ItemCup> _list = new List<ItemCup>();
    public List<ItemCup> ListItem
    {
        get
        {
            return _list;
        }
    }
    public event Action<int, int> ActionOnBallNumChanged;
    public void RefreshLevel(Transform tranLevel)
    {
        nowNum = 0;
        maxNum = 0;
        _list.Clear();
        foreach (Transform tranI in tranLevel)
        {
            if (tranI.name.Contains("ItemCup"))
            {
                ItemCup itemCup = tranI.GetComponent<ItemCup>();
                itemCup.ActionOnBallNumChanged += CupOnActionOnBallNumChanged;
                _list.Add(itemCup);
                maxNum += itemCup.numBalls;
            }
        }
    }
    private void CupOnActionOnBallNumChanged(int _nowNum, int _maxNum)
    {
        // Counts up by one per caught ball, whichever cup reported it. Example: after three
        // catches with maxNum 40 it raises (3, 40).
        nowNum++;
        if (ActionOnBallNumChanged != null)
        {
            ActionOnBallNumChanged.Invoke(nowNum, maxNum);
        }
    }
}
