using UnityEngine;

/// <summary>
/// 回收节点
/// </summary>
public class RecycleObject : MonoBehaviour
{
}
