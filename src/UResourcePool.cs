/*
 * Scene component that hands its inspector preload list and per-frame limit to the static
 * UResourceManager in Awake, then points its own list at the manager's shared list, so later
 * AddInspectorPoolItem calls add to the manager's declarations directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
public class UResourcePool : MonoBehaviour
{
    [EditorName("每帧最大加载数", false)]
    public int maxCountPerFrame = 100;

    [EditorName("预加载列表")]
    [SerializeField]
    private List<UResourceItem> poolItems;

    private ItemPrefabShowType showType;

    /// <summary>
    /// 仅仅返回缓存池中对象信息
    /// </summary>
    /// <returns></returns>
    public UResourceItem[] GetInspectorPoolItems()
    {
        return poolItems.ToArray();
    }

    public void AddInspectorPoolItem(UResourceItem item)
    {
        poolItems.Add(item);
    }

    /// <summary>
    /// 返回缓存池中某组对象信息
    /// </summary>
    /// <returns></returns>
    public UResourceItem[] GetInspectorItemsByGroup(string groupName)
    {
        List<UResourceItem> list = new List<UResourceItem>();
        // Returns a new array of the matching declarations in list order; no match gives an empty
        // array.
        for (int i = 0, iMax = poolItems.Count; i < iMax; i++)
        {
            if (poolItems[i].groupName == groupName)
            {
                list.Add(poolItems[i]);
            }
        }

        return list.ToArray();
    }


    void Awake()
    {
        UResourceManager.maxCountPerFrame = maxCountPerFrame;

        for (int i = 0; i < poolItems.Count; i++)
        {
            UResourceManager.AddPoolItem(poolItems[i]);
        }

        // From here on, GetInspectorPoolItems returns every declaration held by the manager,
        // including those added by other pools.
        poolItems = UResourceManager.poolItems;
    }

}
