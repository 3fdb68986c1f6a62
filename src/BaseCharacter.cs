/*
 * A base character whose ApplyDamage is an empty overridable hook.
 */
using UnityEngine;

//单位基础信息
public class BaseCharacter : MonoBehaviour
{

	public virtual void ApplyDamage (DamageInfo _damageInfo)
	{
	}

}
