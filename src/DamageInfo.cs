/*
 * Bundles one hit's amount, type and the object that dealt it into a value passed by copy.
 */
using UnityEngine;

public struct DamageInfo 
{
    public float damage;
    public DamageType damageType;
    public GameObject attacker;

    public DamageInfo(float _damage, DamageType _damageType, GameObject _attacker)
    {
        damage = _damage;
        damageType = _damageType;
        attacker = _attacker;
    }
}
