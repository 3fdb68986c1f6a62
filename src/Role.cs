using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// 角色基本属性
/// </summary>
public class Role
{
    /// <summary>
    /// 角色ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 角色名称
    /// </summary>
    public string Name;

    /// <summary>
    /// 角色描述
    /// </summary>
    public string Desc;

    /// <summary>
    /// 最大旋转速度
    /// </summary>
    public float MaxSpinSpeed;

    /// <summary>
    /// 移动速度
    /// </summary>
    public float MoveSpeed;

    /// <summary>
    /// 阻力系数
    /// </summary>
    public float Resistance;

    /// <summary>
    /// 金币奖励倍率
    /// </summary>
    public int GoldBonusRate;

    /// <summary>
    /// 攻击力
    /// </summary>
    public float AttackValue;

    /// <summary>
    /// 伤害半径
    /// </summary>
    public float DamageRadius;

    /// <summary>
    /// 攻击间隔
    /// </summary>
    public float AttackInterval;

    /// <summary>
    /// Parameterless constructor kept for XML deserialization, which needs it to create instances.
    /// </summary>
    public Role()
    { }

    /// <summary>
    /// Argument order matches field order; note goldBonusRate is an int while the other stats are
    /// floats.
    /// </summary>
    public Role(int _id, string _name, string _desc, float _maxSpin, float _moveSpeed, float _resistance, int _goldBonusRate, 
                float _attack, float _damageRadius, float _attackInterval)
    {
        ID = _id;
        Name = _name;
        Desc = _desc;
        MaxSpinSpeed = _maxSpin;
        MoveSpeed = _moveSpeed;
        Resistance = _resistance;
        GoldBonusRate = _goldBonusRate;
        AttackValue = _attack;
        DamageRadius = _damageRadius;
        AttackInterval = _attackInterval;
    }
}
