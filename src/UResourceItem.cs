/*
 * Describes one resource entry for a pool or loader. groupName and key identify it, an assigned
 * prefab or a Resources path supplies the object, count sets how many to create up front, and
 * dynamicInstantiate sets whether more may be created later.
 */
using UnityEngine;

[System.Serializable]
public class UResourceItem
{
    /// <summary>
    /// Each field carries an EditorName label with its save/load button switched off.
    /// </summary>
    [EditorName("组名", false)]
    /// <summary>
    /// 组名
    /// </summary>
    public string groupName;

    [EditorName("键名", false)]
    /// <summary>
    /// 键名
    /// </summary>
    public string key;

    [EditorName("预制体", false)]
    /// <summary>
    /// 从编辑器赋值的条目
    /// 当prefab 为null时，从prefabPath加载；反之，直接实例化
    /// </summary>
    public GameObject prefab;

    [EditorName("Resources路径", false)]
    /// <summary>
    /// 资源路径
    /// </summary>
    public string prefabPath;

    [EditorName("初始生成数量", false)]
    /// <summary>
    /// 初始生成数量
    /// </summary>
    public int count = 1;

    [EditorName("数量不足时动态生成", false)]
    /// <summary>
    /// 如果该项目位于pool中，则从pool数量不足时且此项为true时将创建新的实例，否则返回空
    /// </summary>
    public bool dynamicInstantiate = false;

    /// <summary>
    /// No constructor sets this counter, so every new entry starts at 0; HideInInspector keeps it
    /// out of the editor.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// 加载过的数量
    /// </summary>
    public int loadedCount = 0;

    public UResourceItem(string groupName, string key, GameObject prefab, 
                         string prefabPath, int count = 1, bool dynamicInstantiate = false)
    {
        this.groupName = groupName;
        this.key = key;
        this.prefab = prefab;
        this.prefabPath = prefabPath;
        this.count = count;
        this.dynamicInstantiate = dynamicInstantiate;
    }

    /// <summary>
    /// Prefab-only form: the path is set to an empty string rather than left null.
    /// </summary>
    public UResourceItem(string groupName, string key, GameObject prefab, int count = 1, bool dynamicInstantiate = false)
    {
        this.groupName = groupName;
        this.key = key;
        this.prefab = prefab;
        this.prefabPath = string.Empty;
        this.count = count;
        this.dynamicInstantiate = dynamicInstantiate;
    }

    /// <summary>
    /// Path-only form: prefab is null, so the object is loaded from prefabPath.
    /// </summary>
    public UResourceItem(string groupName, string key, string prefabPath, int count = 1, bool dynamicInstantiate = false)
    {
        this.groupName = groupName;
        this.key = key;
        this.prefab = null;
        this.prefabPath = prefabPath;
        this.count = count;
        this.dynamicInstantiate = dynamicInstantiate;
    }
}
