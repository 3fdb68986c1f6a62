/*
 * Loads the current user's role stats from RoleManager into protected fields when Start runs.
 */
using UnityEngine;

//玩家信息
public class BasePlayer : BaseCharacter
{

	protected float maxSpinSpeed;
	protected float moveSpeed;
	protected int goldBonusRate;
	protected float restance;
	protected float attackValue;
	protected float damageRadius;
	protected float damageMaxInterval;
	protected float damageCurrentInterval;

	#region 初始化
	public virtual void Start ()
	{
		//初始化角色信息
		InitRoleInfomation ();
	}
		
	private void InitRoleInfomation ()
	{
		Role role = RoleManager.instance.GetRoleByID (UserDefine.UserID);
		maxSpinSpeed = role.MaxSpinSpeed;
		moveSpeed = role.MoveSpeed;
		goldBonusRate = role.GoldBonusRate;
		attackValue = role.AttackValue;
		damageRadius = role.DamageRadius;
		damageMaxInterval = role.AttackInterval;
		// The attack cooldown starts at its full length, matching damageMaxInterval.
		damageCurrentInterval = damageMaxInterval;
		restance = role.Resistance;

	}
	#endregion
}
