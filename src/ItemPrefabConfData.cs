/*
 * Serializable settings for a list item prefab: spacing, initial instance count and top offset.
 */
using UnityEngine;

[System.Serializable]
public class ItemPrefabConfData
{
    //预制体
    public GameObject mItemPrefab;
    //每一格下坠的距离(列表中的间距大小)
   public float mPadding = 0;
    //初始化创建预制体的数量
    public int mInitCreateCount;

    //第一个预制体距离顶部的偏移量
    public float mStartPosOffset = 0;
}
