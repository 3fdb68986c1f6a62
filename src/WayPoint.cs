/*
 * Gives a patrol point's current world position as a read-only property.
 */
using UnityEngine;

/// <summary>
/// 巡逻路径点
/// </summary>
public class WayPoint : MonoBehaviour
{
	public Vector3 autoWayPoint
	{
		get { return transform.position; }
	}
}
