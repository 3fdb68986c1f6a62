/*
 * Serializable skill record read from the skill configuration list. Each numeric base field pairs
 * with a string growth specification for duration, value, cooldown or upgrade cost, and
 * SkillInfoManager turns the pair plus a level into a per-level number. The current level is not
 * kept in the object but in PlayerPrefs, so it persists between sessions and starts at 1.
 */
using UnityEngine;
using System;

[Serializable]
public class SkillInfo
{
    public int skillID;

    public string skillName;

    public string skillIconName;

    public string skillDesc;

    public float baseDuration;

    public string skillDuration;

    public SkillType skillType;

    public float skillBaseValue;

    public string skillValue;

    public float baseCD;

    //冷却时间
    public string skillCD;

    public float baseCoin;

    //升级消耗
    public string upgradeCoin;

    public int needMaxLevel;

    public SkillInfo()
    {

    }

    /// <summary>
    /// skill inital
    /// </summary>
    /// <param name="_skillid"></param>
    /// <param name="_skillName"></param>
    /// <param name="_iconName"></param>
    /// <param name="_skilldesc"></param>
    /// <param name="_skillDuration"></param>
    /// <param name="_skillType"></param>
    /// <param name="_skillValue"></param>
    /// <param name="_skillCD"></param>
    /// <param name="_needCoin"></param>
    /// <param name="_needMaxLevel"></param>
    public SkillInfo(int _skillid, string _skillName, string _iconName, string _skillDesc, string _skillDuration, SkillType _skillType, string _skillValue,
        string _skillCD, string _needCoin, int _needMaxLevel)
    {
        // The base numeric fields are not set by this constructor and stay 0.
        skillID = _skillid;
        skillName = _skillName;
        skillIconName = _iconName;
        skillDesc = _skillDesc;
        skillDuration = _skillDuration;
        skillType = _skillType;
        skillValue = _skillValue;
        skillCD = _skillCD;
        upgradeCoin = _needCoin;
        needMaxLevel = _needMaxLevel;
    }

    /// <summary>
    /// current skill lever
    /// </summary>
    public int CurrentLevel
    {
        set
        {
            // The key is skillID joined with skillName as text, e.g. ID 3 and name Wind give
            // "3Wind", so two skills whose joined text matches share one level.
            PlayerPrefs.SetInt(skillID + skillName, value);
        }
        get
        {
            return PlayerPrefs.GetInt(skillID + skillName, 1);
        }
    }

    /// <summary>
    /// skill max level
    /// </summary>
    /// <param name="_properText"></param>
    /// <returns></returns>
    public int GetMaxLevel(string _properText)
    {
        // Parses the second-to-last comma-separated field, e.g. "5,8,20,0" gives 20; text that is
        // not an integer there makes int.Parse throw.
        string[] _textArray = _properText.Split(',');

        if (_textArray != null && _textArray.Length > 0)
        {
            return int.Parse(_textArray[_textArray.Length - 2]);
        }

        return 0;
    }
}
