/*
 * Forwards trigger entries from the weapon collider to a Player. That Player is found in Start via
 * MonsterPointerManager's player, or is set through SetCharacter.
 */
using UnityEngine;

public class WeaponDamage : MonoBehaviour
{
	[HideInInspector]
	public Player target;

	void Start(){
		if (MonsterPointerManager.instance.player != null) {
			target = MonsterPointerManager.instance.player.GetComponent<Player>();
		}
	}
	/// <summary>
	/// 设置伤害者
	/// </summary>
	/// <param name="_target">Target.</param>
	public void SetCharacter (Player _target)
	{
		target = _target;
	}

	/// <summary>
	/// 通知角色去处理与怪物的碰撞
	/// </summary>
	/// <param name="col">Col.</param>
	void OnTriggerEnter (Collider col)
	{
		// Without a target Player, trigger entries are dropped.
		if (target == null)
			return;

		if (col == null || col.gameObject == null)
			return;
		
		target.OnWeaponTriggerEnemy (col.gameObject);
	}
}
