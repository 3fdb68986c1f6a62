/*
 * Static object pool keyed first by group name, then by key: pooled GameObjects wait inactive
 * under Trans, Spawn hands them out and ReSpawn returns them. Declarations added through
 * AddPoolItem, which UResourcePool feeds in Awake, are preloaded after StartLoad by OnUpdate,
 * which runs on each UTools update and creates at most maxCountPerFrame objects per frame while
 * raising the progress event. When a pool is empty, Spawn falls back to CheckDynamicInstantiate,
 * which makes one more object if the declaration allows dynamic creation. The shared stringBuilder
 * and tmp fields are scratch state overwritten by each call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 缓存池管理器 
/// </summary>
public class UResourceManager : Singleton<UResourceManager>
{
    #region Global Member

    /// <summary>
    /// Capacity 100 is also its maximum, so any single text built here, such as a tagged object
    /// name, must stay within 100 characters or the append throws.
    /// </summary>
    private static UStringBuilder stringBuilder = new UStringBuilder(100);

    /// <summary>
    /// 每帧最大生成对象数
    /// </summary>
    [EditorName("每帧最大加载数", false)]
    public static int maxCountPerFrame = 100;

    /// <summary>
    /// 需预加在缓存池中的资源声明列表
    /// </summary>
    [EditorName("预加载列表")]
    [SerializeField]
    internal static List<UResourceItem> poolItems;

    /// <summary>
    /// 加载池资源频率类型 默认每帧结束回调
    /// </summary>
    [HideInInspector]
    public static UResourceCallbackType poolEventFrequency = UResourceCallbackType.每帧结束回调;

    #endregion

    #region Pool Member

    /// <summary>
    /// Group name to key to the list of inactive objects; Spawn takes from index 0, ReSpawn appends
    /// at the end.
    /// </summary>
    private static Dictionary<string, Dictionary<string, List<GameObject>>> objPool = null;

    private static List<GameObject> tmpPoolList = null;
    private static Dictionary<string, List<GameObject>> tmpGroupList = null;
    private static string type = string.Empty;

    /// <summary>
    /// Set by StartLoad and cleared by OnUpdate on the first frame that creates nothing.
    /// </summary>
    private static bool startLoad = false;

    private static int loadedCount = 0;

    private static int totalLoadCount = 0;

    /// <summary>
    /// Objects handed out by Spawn and not yet returned.
    /// </summary>
    private static List<GameObject> spawnedList = new List<GameObject>();

    #endregion

    #region Event Member

    private static event OnResourceLoadingEventHandle OnResourceLoading;
    private static event OnResourceLoadOverEventHandle OnResourceLoadOver;

    #endregion



    /// <summary>
    /// Runs before the first use of any static member, so the pool dictionaries exist and OnUpdate
    /// is subscribed to UTools.UpdateList; preloading therefore only advances while a UTools
    /// component is updating.
    /// </summary>
    static UResourceManager()
    {
        Initialize();
    }

    #region Method

    private static void Initialize()
    {
        poolItems = new List<UResourceItem>();
        objPool = new Dictionary<string, Dictionary<string, List<GameObject>>>();

        Debug.Log("缓存池初始化完成！" + Trans);

        //注册管理器监听 用于在管理器加载资源
        UTools.UpdateList += OnUpdate;
    }

    /// <summary>
    /// 资源管理器 每帧加载资源逻辑
    /// </summary>
    private static void OnUpdate()
    {
        if (startLoad)
        {
            int loadCount = 0;

            // The per-frame progress event fires before this frame's creations, so it reports
            // progress up to the previous frame.
            CheckLoadingCallback(UResourceCallbackType.每帧结束回调);

            int poolItemsCount = poolItems.Count;
            int needLoadCount = 0;

            //循环加载池里资源
            for (int i = 0; i < poolItemsCount; i++)
            {
                //第i个资源 需要加载的数量
                needLoadCount = poolItems[i].count - poolItems[i].loadedCount;
                //已加载数量 小于 本条目声明的数量 循环加载
                for (int j = 0; j < needLoadCount; j++)
                {
                    //不够用的动态加载对象
                    Instantiate(poolItems[i]);

                    CheckLoadingCallback(UResourceCallbackType.每次加载回调);

                    // The static loadedCount feeds the percentage, while the item's own
                    // loadedCount lets later frames resume where this one stopped; a failed
                    // creation is still counted, so the item is not retried.
                    loadedCount++;
                    loadCount++;

                    poolItems[i].loadedCount++;

                    // E.g. with a limit of 100 and two items lacking 150 and 30, frame one makes
                    // 100, frame two makes the remaining 50 and then 30, and frame three makes
                    // none.
                    if (loadCount >= maxCountPerFrame)
                    {
                        return;
                    }
                }
            }

            //如果该帧已经无任何加载内容，结束加载
            if (loadCount == 0)
            {
                startLoad = false;
                //资源加载结束
                if (OnResourceLoadOver != null)
                {
                    OnResourceLoadOver();
                }
            }
        }
    }

    /// <summary>
    /// 检查当前是否返回加载百分比
    /// </summary>
    /// <param name="type"></param>
    private static void CheckLoadingCallback(UResourceCallbackType type)
    {
        // Only the call site whose type matches poolEventFrequency raises the event.
        if (poolEventFrequency == type && OnResourceLoading != null)
        {
            OnResourceLoading(GetLoadingPercent());
        }
    }

    /// <summary>
    /// 取得当前加载百分比
    /// </summary>
    /// <returns></returns>
    private static float GetLoadingPercent()
    {
        // Divides by the total counted at StartLoad; with nothing pending the load is complete.
        return totalLoadCount == 0 ? 1f : (float)loadedCount / totalLoadCount;
    }

    /// <summary>
    /// 检查并初始化需要加载的总个数 依据生成数量和已加载数量
    /// </summary>
    private static void CheckNeedLoadItem()
    {
        //初始化已加载数量
        loadedCount = 0;
        //初始化总数量
        totalLoadCount = 0;

        // Only what each item still lacks is counted, e.g. count 10 with 4 loaded adds 6; items
        // already full add nothing.
        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].loadedCount >= poolItems[i].count)
            {
                continue;
            }

            //加载总个数加上 预期生成数量
            totalLoadCount += poolItems[i].count - poolItems[i].loadedCount;
        }
    }

    private static UResourceItem GetPoolItemByType(string groupName, string key)
    {
        for (int i = 0; i < poolItems.Count; i++)
        {
            if (poolItems[i].groupName == groupName && poolItems[i].key == key)
            {
                return poolItems[i];
            }
        }

        Debug.Log(string.Format("池中未配置该对象！ {0}_{1}", groupName, key));

        return null;
    }

    private static bool Instantiate(UResourceItem item)
    {
        // The prefab is loaded from Resources on first use and cached on the item, so later calls
        // skip the load.
        if (item.prefab != null)
        {
            Instantiate(item.prefab, item.groupName, item.key);
        }
        else
        {
            if (item.prefabPath != string.Empty && item.prefabPath != null && item.prefabPath.Length > 0)
            {
                item.prefab = Resources.Load<GameObject>(item.prefabPath);
                if (item.prefab == null)
                {
                    stringBuilder.Clear();
                    stringBuilder.AppendFormat("Group:{0}-Key:{1}加载Resources下{2}失败！", item.groupName, item.key, item.prefabPath);
                    Debug.LogError(stringBuilder.ToString());


                    // After a failed load an empty GameObject is cached as the prefab and nothing
                    // is created by this call, which returns false; later calls then clone that
                    // empty object instead of reloading.
                    item.prefab = new GameObject();
                    return false;
                }
                Instantiate(item.prefab, item.groupName, item.key);
            }
            else
            {
                stringBuilder.Clear();
                stringBuilder.AppendFormat("UResourceItem中路径和预制体都为空！{0}_{1}",item.groupName,item.key);
                Debug.Log(stringBuilder.ToString());
              
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 内部调用 缓存器生成方法 根据池配置数量自动生成预制
    /// </summary>
    /// <param name="prefab">预制</param>
    /// <param name="groupName">组名称</param>
    /// <param name="key">键名称</param>
    private static void Instantiate(GameObject prefab, string groupName, string key)
    {
        GameObject obj = GameObject.Instantiate(prefab);

        stringBuilder.Clear();
        // The clone, already named with Unity's "(Clone)" suffix, gets " TAG:group_key" appended,
        // e.g. "Blade(Clone) TAG:Effect_BladeWind", which ReSpawn(obj) later parses; the new
        // object is filed in the pool inactive.
        stringBuilder.AppendFormat("{0} TAG:{1}_{2}", obj.transform.name, groupName, key);
        obj.transform.name = stringBuilder.ToString();

        ReSpawn(obj, groupName, key);
    }

    /// <summary>
    /// 内部调用 生成方法 按声明顺序生成对象
    /// </summary>
    /// <param name="groupName">组名称</param>
    /// <param name="key">键名称</param>
    private static void Instantiate(string resourcesPath,string groupName,string key)
    {
        // Loads from Resources on each call, unlike the item overload, which caches the prefab.
        GameObject loadRS = Resources.Load<GameObject>(resourcesPath);

        Instantiate(loadRS, groupName, key);
    }

    /// <summary>
    /// 取出当前所有激活的对象
    /// </summary>
    /// <returns></returns>
    public static GameObject[] GetSpawnedObjects()
    {
        // Returns a new array, so changes to it do not touch spawnedList.
        return spawnedList.ToArray();
    }

 

    /// <summary>
    /// 增加生成池中对象声明数量
    /// </summary>
    /// <param name="groupName">分组名称</param>
    /// <param name="key">key名称</param>
    /// <param name="addCount">增加的声明数量</param>
    public static void AddItemCount(string groupName, string key, int addCount)
    {
        // Only the wanted count grows; the extra objects are made by a running or later load pass,
        // since OnUpdate compares count with loadedCount each frame.
        for (int j = 0; j < poolItems.Count; j++)
        {
            if (poolItems[j].key == key && poolItems[j].groupName == groupName)
            {
                poolItems[j].count += addCount;
                return;
            }
        }

        Debug.Log("添加数量失败，没有在库中找到键值：" + key);
    }

    /// <summary>
    /// 注入一条需要加载的池条目
    /// </summary>
    /// <param name="item"></param>
    public static void AddPoolItem(UResourceItem item)
    {
        // Duplicates are not checked, and lookups return the first declaration for a group and
        // key.
        poolItems.Add(item);
    }

    /// <summary>
    /// 开始加载
    /// </summary>
    /// <param name="onLoadingCallback">加载中回调事件</param>
    /// <param name="onLoadOverCallback">加载完成回调事件</param>
    /// <param name="singleCallback">回调是否唯一 每次调用需要清除重复回调</param>
    public static void StartLoad(OnResourceLoadingEventHandle onLoadingCallback, OnResourceLoadOverEventHandle onLoadOverCallback, bool singleCallback = true)
    {
        //唯一回调 把之前的钩子都卸掉
        if (singleCallback)
        {
            // Dropping the earlier subscribers leaves only this call's two callbacks attached.
            OnResourceLoading = null;
            OnResourceLoadOver = null;
        }

        OnResourceLoading += onLoadingCallback;
        OnResourceLoadOver += onLoadOverCallback;

        //检查拥有后需要加载条数
        CheckNeedLoadItem();

        // Creation starts on the next UTools update, not inside this call.
        startLoad = true;
    }

    /// <summary>
    /// 释放所有池中对象 甄别缓存还在此后实例化 必须确定停止游戏后调用 否则会报预制被回收的错误
    /// </summary>
    public static void ReleaseAll()
    {
        // Keys are copied first because ReleaseGroup and Release modify the dictionaries while
        // they are being walked.
        List<string> keys = new List<string>(objPool.Keys);

        for (int j = 0; j < keys.Count; j++)
        {
            ReleaseGroup(keys[j]);
        }

        keys.Clear();
        keys = null;
    }

    /// <summary>
    /// 释放组中所有对象
    /// </summary>
    public static void ReleaseGroup(string groupName)
    {
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];

            List<string> keys = new List<string>(tmpGroupList.Keys);
            for (int j = 0; j < keys.Count; j++)
            {
                Release(groupName, keys[j]);
            }

            keys.Clear();
            keys = null;
        }
    }

    /// <summary>
    /// 释放预存池对象
    /// </summary>
    /// <param name="groupName">组名称</param>
    /// <param name="key">键名称</param>
    /// <param name="count">需要释放的个数</param>
    public static void Release(string groupName, string key, int count = 0)
    {
        tmpPoolList = null;
        stringBuilder.Clear();
        stringBuilder.AppendFormat("{0}_{1}", groupName, key);

        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.TryGetValue(key, out tmpPoolList) && tmpPoolList.Count > 0)
            {
                //不指定数量，释放所有池中该对象
                if (count == 0 || count > tmpPoolList.Count)
                {
                    // A count of 0 or above the pooled number releases every pooled object; e.g. 3
                    // of 5 destroys the first three. Objects currently handed out are not in these
                    // lists and are left alone.
                    count = tmpPoolList.Count;
                }

                for (int j = 0; j < count; j++)
                {
                    if (spawnedList.Contains(tmpPoolList[0]))
                    {
                        spawnedList.Remove(tmpPoolList[0]);
                    }

                    GameObject.Destroy(tmpPoolList[0]);
                    tmpPoolList.RemoveAt(0);
                }

                //这个GameObject被手动释放完了 要移除此索引
                if (tmpPoolList.Count == 0)
                {
                    // An emptied key is removed, so a later Spawn for it goes to dynamic creation.
                    tmpGroupList.Remove(key);
                }
                objPool[groupName] = tmpGroupList;
            }
        }
        else
        {
            Debug.Log("缓存池中没有组 " + groupName);
        }
    }

    /// <summary>
    /// 强制回收
    /// </summary>
    /// <param name="obj"></param>
    public static void ReSpawn(GameObject obj)
    {
        // Empty group and key make ReSpawn parse both from the object's tagged name.
        ReSpawn(obj, string.Empty, string.Empty);
    }

    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="obj">被回收的对象</param>
    /// <param name="groupName">组名称 如果是实例化的对象 可以为空</param>
    /// <param name="key">必须为空 必须从实例化后的名称中截取</param>
    public static void ReSpawn(GameObject obj, string groupName, string key)
    {
        if (obj == null)
        {
            Debug.LogError("回收对象为空！！！");
            return;
        }

        stringBuilder.Clear();
        stringBuilder.AppendFormat("{0}_{1}", groupName, key);

        // Worked example: "Blade(Clone) TAG:Effect_BladeWind" keeps "Effect_BladeWind" after the
        // last ':', giving group "Effect" and key "BladeWind".
        if (key.Length == 0)
        {
            key = obj.name;

            if (key.LastIndexOf(":") < 0)
            {
                Debug.LogError("回收对象Name被修改后无法解析groupName与key，请手动传递！");
                return;
            }

            key = key.Replace("(Clone)", string.Empty);

            key = key.Substring(key.LastIndexOf(":") + 1);

            // The group ends at the first '_' after the last ':', so a group name containing '_'
            // is cut there, while the key may contain '_'; removing "(Clone)" keeps the key clean
            // if a tagged object was cloned again.
            groupName = key.Substring(0, key.IndexOf('_'));
            key = key.Substring(key.IndexOf('_') + 1);

            stringBuilder.Clear();
            stringBuilder.Append(key);
        }

        // Returned objects are parented under Trans and deactivated before filing.
        obj.transform.parent = Trans;
        obj.SetActive(false);

        // Missing groups and keys are created here, so an object can be returned under a group and
        // key that was never declared.
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.ContainsKey(key))
            {
                tmpGroupList[key].Add(obj);
            }
            else
            {
                tmpGroupList.Add(key, new List<GameObject>() { obj });
            }
            objPool[groupName] = tmpGroupList;
        }
        else
        {
            Dictionary<string, List<GameObject>> newGroup = new Dictionary<string, List<GameObject>>();
            newGroup.Add(key, new List<GameObject>() { obj });
            objPool.Add(groupName, newGroup);
        }

        if (spawnedList.Contains(obj))
        {
            spawnedList.Remove(obj);
        }
    }

    /// <summary>
    /// 取出对象
    /// </summary>
    /// <param name="groupName">组名称</param>
    /// <param name="key">键名称</param>
    /// <returns>如果没有则返回null</returns>
    public static GameObject Spawn(string groupName, string key)
    {
        stringBuilder.Clear();
        stringBuilder.AppendFormat("{0}_{1}", groupName, key);

        GameObject go = null;
        // Takes the oldest pooled object at index 0.
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.TryGetValue(key, out tmpPoolList) && tmpPoolList.Count > 0)
            {
                go = tmpPoolList[0];
                tmpPoolList.RemoveAt(0);
                tmpGroupList[key] = tmpPoolList;
                objPool[groupName] = tmpGroupList;
            }
            else
            {
                // An empty or missing key list goes to dynamic creation instead of returning null
                // directly.
                Debug.Log("池中预存对象不足：" + stringBuilder.ToString());
                //需求数量大于生成数量是 判定为池中对象不足
                //执行动态生成流程 如果未在声明列表找到该GameObject预制 直接返回null
                return CheckDynamicInstantiate(groupName, key);
            }

        }
        else
        {
            stringBuilder.Clear();
            stringBuilder.AppendFormat("组 {0} 中没有键名为 {1} 的缓存对象！", groupName, key);
            Debug.Log(stringBuilder.ToString());

            //轻量对象池业务可能会延时加载 暂时不判定该组是否存在 直接执行生成
            return CheckDynamicInstantiate(groupName, key);
        }

        // Objects from the dynamic path are activated and recorded by the inner Spawn call, which
        // is why those branches return before this step.
        if (null != go)
        {
            go.SetActive(true);
            spawnedList.Add(go);
        }

        return go;
    }

    /// <summary>
    /// 判定当前对象是否存在激活结构
    /// </summary>
    /// <param name="groupName"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    static bool CanSpawn(string groupName, string key)
    {
        if (objPool.ContainsKey(groupName))
        {
            tmpGroupList = objPool[groupName];
            if (tmpGroupList.TryGetValue(key, out tmpPoolList) && tmpPoolList.Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 判定当前对象池是否可以动态生成对象
    /// </summary>
    /// <returns></returns>
    static GameObject CheckDynamicInstantiate(string groupName, string key)
    {
        // From Spawn the pool is already empty, so this branch matters for calls from
        // DynamicSpawn, where a pooled object may still be waiting.
        if (CanSpawn(groupName, key))
        {
            return Spawn(groupName, key);
        }
        else
        {
            GameObject outGO = null;
            //判定资源池声明信息是否允许动态生成
            UResourceItem item = GetPoolItemByType(groupName, key);

            //池中未声明该对象
            if (item == null)
            {
                stringBuilder.Clear();
                stringBuilder.AppendFormat("列表中找不到该条数据:{0}_{1}", groupName, key);
                Debug.Log(stringBuilder.ToString());
                return null;
            }


            //获取动态生成对象执行是否成功
            if (item.dynamicInstantiate)
            {
                // One object is made per call: Instantiate files it in the pool and the second
                // Spawn takes it back out, e.g. an empty BladeWind pool still yields a fresh
                // effect. A false result leaves outGO null.
                if (Instantiate(item))
                {
                    //执行动态生成并再次尝试取出
                    outGO = Spawn(groupName, key);
                }
            }
            else //池中声明该对象不允许动态生成 选择性返回该错误
            {
                stringBuilder.Clear();
                stringBuilder.AppendFormat("池中预存对象不足且不准动态生成：{0}_{1}", groupName, key);
                Debug.Log(stringBuilder.ToString());
                return null;
            }

            return outGO;
        }
    }


    public static GameObject DynamicSpawn(UResourceItem itemData)
    {
        // The item is registered only when no declaration exists for its group and key; an
        // existing declaration wins, including its dynamicInstantiate flag.
        UResourceItem item = GetPoolItemByType(itemData.groupName, itemData.key);

        //池中未声明该对象
        if (item == null)
        {
            AddPoolItem(itemData);
        }

        return CheckDynamicInstantiate(itemData.groupName, itemData.key);
    }

    #endregion
}
