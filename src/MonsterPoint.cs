/*
 * Spawns its monster prefab at this point's position.
 */
using UnityEngine;


public class MonsterPoint : MonoBehaviour
{

	public GameObject monster;

	public GameObject CreateMonster ()
	{
		return monster.Spawn (transform.position);
	}
}
