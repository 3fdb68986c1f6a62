/*
 * Persistent scene object that raises the static UpdateList event from its Update each frame,
 * which is how static code such as UResourceManager gets per-frame calls. It also provides a child
 * transform per type, created on demand, for grouping objects.
 */
using UnityEngine;

/// <summary>
/// 管理可以在Object上拓展的工具方法
/// </summary>
public class UTools : MonoBehaviour
{
    private static Transform trans;

    public static event OnManagerUpdate UpdateList;

    void Awake()
    {
        // Keeping the object across scene loads keeps UpdateList listeners running.
        trans = gameObject.transform;
        GameObject.DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// 自生成GameObject 依托于System的方法当做分组使用
    /// </summary>
    /// <typeparam name="T">需要拓展功能的类型</typeparam>
    /// <returns></returns>
    public static Transform CreateTransform<T>()
    {
        // Reuses a child named after T if one exists, e.g. "UResourceManager", and creates it
        // otherwise.
        CheckTransform();
        string key = typeof(T).Name;
        Transform t = trans.Find(key);
        if (t == null)
        {
            t = new GameObject(key).transform;
            t.parent = trans;
        }
        return t;
    }

    static void CheckTransform()
    {
        GameObject go = null;

        UTools t = FindObjectOfType<UTools>();

        if (t == null)
        {
            go = new GameObject("UToolsManager");
            t = go.AddComponent<UTools>();
        }
        else
        {
            go = t.gameObject;
        }
        trans = go.transform;
    }

    void Initialize()
    {
    }

    /// <summary>
    /// Every active UTools raises the event, so with two instances each listener runs twice per
    /// frame.
    /// </summary>
    void Update()
    {
        if (UpdateList != null)
        {
            UpdateList();
        }
    }
}
