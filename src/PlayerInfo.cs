/*
 * Loads player character records at Awake and, when one is fetched by list position, rebuilds
 * three shared caches from five of its properties: the property objects in a fixed order, and each
 * property's growth and coin-cost text split on commas, keyed by property name. The caches
 * therefore describe only the player fetched last, and the members that read them do not check
 * which one that was. Per-player state that changes in play, such as unlock, equip and property
 * levels, is kept not in the loaded records but in PlayerPrefs, under keys built from the player's
 * ID, name and property names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;


public class PlayerInfoManager:MonoBehaviour
{
    public static PlayerInfoManager instance;
    /// <summary>
    /// 配置数据的名字
    /// </summary>
    private static string configName = "PlayerInfoConfig";

    private List<PlayerInfo> infoList = new List<PlayerInfo>();

    /// <summary>
    /// Filled in the order Attack, SpinSpeed, Restance, DamageRadius, CritRatio; MoveSpeed and
    /// AttackInterval are not included.
    /// </summary>
    private List<PlayerPropertity> propList = new List<PlayerPropertity>();//所有属性

    /// <summary>
    /// Keyed by propertyName, so the five cached properties of one player must have different
    /// names, as Dictionary.Add throws on a repeat.
    /// </summary>
    private Dictionary<string, string[]> propertyUpInfo = new Dictionary<string, string[]>();//属性成长     

    private Dictionary<string, string[]> propertyNeedCoin = new Dictionary<string, string[]>();//属性升级所需金币
    private void Awake()
    {
        instance = this;
        LoadConfig();

    }
    private void CreateConfig()
    {
        List<PlayerInfo> tempPlayerInfoList = new List<PlayerInfo>();
        PlayerPropertity tempProper = new PlayerPropertity();
        tempProper.baseNeedCoin = 10;
        tempProper.baseValue = 10;
        tempProper.needCoinGrow = "10,0.5,20,0.8";
        tempProper.ProGrow = "10,0.8,20,1.2";
        tempProper.propertyName = "攻击";
        // Writes an empty player list as PlayerInfoConfig.xml under Resources/data in the
        // project's data path.
        FileUtil.writeConfigToPath(Application.dataPath + "/Resources/data/" + configName + ".xml", tempPlayerInfoList, false);
    }
    /// <summary>
    /// 解析数据
    /// </summary>
    private void LoadConfig()
    {
        FileUtil.loadConfig<List<PlayerInfo>>(configName, ref infoList, null, false);
    }

    /// <summary>
    /// 获取角色信息
    /// </summary>
    /// <returns></returns>
    public List<PlayerInfo> GetPlayerInfoList()
    {
        // Returns the stored list itself, so changes by callers reach the loaded data; an empty
        // list reads as null.
        if (infoList != null && infoList.Count > 0)
        {
            return infoList;
        }
        return null;
    }
    /// <summary>
    /// 通过code获取playerinfo
    /// </summary>
    /// <param name="_id"></param>
    public PlayerInfo GetPlayerInfoByID(int _id)
    {
        if (infoList != null && infoList.Count > 0)
        {
            for (int i = 0; i < infoList.Count; i++)
            {
                // _id is compared with the list position, not PlayerID: _id 0 picks the first
                // record.
                if (_id == i)
                {
                    // The three caches fill only while empty, so they are emptied first and then
                    // hold the properties of the player fetched last.
                    propList.Clear();
                    propertyUpInfo.Clear();
                    propertyNeedCoin.Clear();
                    AddPlayerPropertyList(infoList[i]);
                    AddPropertyUpInfo(infoList[i]);
                    AddPropertyNeedCoinInfo(infoList[i]);
                    return infoList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 添加属性到列表中
    /// </summary>
    /// <param name="_playerInfo"></param>
    public void AddPlayerPropertyList(PlayerInfo _playerInfo)
    {
        if (_playerInfo != null)
        {
            // Adds only to an empty list, which GetPlayerInfoByID ensures by clearing first; a
            // second call without clearing leaves the earlier player's properties in place.
            if (propList.Count <= 0)
            {
                propList.Add(_playerInfo.Attack);
                propList.Add(_playerInfo.SpinSpeed);
                propList.Add(_playerInfo.Restance);
                propList.Add(_playerInfo.DamageRadius);
                propList.Add(_playerInfo.CritRatio);
            }
        }
    }

    /// <summary>
    /// 获取属性列表
    /// </summary>
    /// <param name="_player"></param>
    /// <returns></returns>
    public List<PlayerPropertity> GetPlayerPropertyList(PlayerInfo _player)
    {
        // _player is only checked for null. The shared list holds the player fetched last by
        // GetPlayerInfoByID, whichever player is passed.
        if (_player != null && propList != null && propList.Count > 0)
        {
            return propList;
        }
        return null;
    }

    /// <summary>
    /// 属性增长方式
    /// </summary>
    /// <param name="_playerInfo"></param>
    private void AddPropertyUpInfo(PlayerInfo _playerInfo)
    {
        // Each of the five properties must be non-null here, since its propertyName and ProGrow
        // are read directly.
        if (propertyUpInfo != null && propertyUpInfo.Count <= 0)
        {
            propertyUpInfo.Add(_playerInfo.Attack.propertyName, AnaliseText(_playerInfo.Attack.ProGrow));
            propertyUpInfo.Add(_playerInfo.SpinSpeed.propertyName, AnaliseText(_playerInfo.SpinSpeed.ProGrow));
            propertyUpInfo.Add(_playerInfo.CritRatio.propertyName, AnaliseText(_playerInfo.CritRatio.ProGrow));
            propertyUpInfo.Add(_playerInfo.DamageRadius.propertyName, AnaliseText(_playerInfo.DamageRadius.ProGrow));
            propertyUpInfo.Add(_playerInfo.Restance.propertyName, AnaliseText(_playerInfo.Restance.ProGrow));
        }
    }

    /// <summary>
    /// 获取属性成长的方式
    /// </summary>
    /// <param name="_propertyName"></param>
    /// <returns></returns>
    private string[] GetPropertyUpInfo(string _propertyName)
    {
        // Returns null when the dictionary is empty, as the loop body never runs, or when the name
        // is absent.
        foreach (var item in propertyUpInfo)
        {
            if (propertyUpInfo.ContainsKey(_propertyName))
            {
                return propertyUpInfo[_propertyName];
            }
        }
        return null;
    }
    /// <summary>
    /// 获取当前的数值
    /// </summary>
    /// <param name="_text"></param>
    /// <param name="_level"></param>
    /// <param name="_baseValue"></param>
    /// <returns></returns>
    public float GetPropertyValueByCurrentLevel(string _text, int _level, float _baseValue)
    {
        return Extension.CalculateValueGrowByCurrentLevel(_text, _level, _baseValue);
    }

    /// <summary>
    /// 属性所需升级
    /// </summary>
    /// <param name="_playerInfo"></param>
    private void AddPropertyNeedCoinInfo(PlayerInfo _playerInfo)
    {
        // Reads needCoinGrow from the same five properties that AddPropertyUpInfo reads ProGrow
        // from, and needs the same unique names.
        if (propertyNeedCoin != null && propertyNeedCoin.Count <= 0)
        {
            propertyNeedCoin.Add(_playerInfo.Attack.propertyName, AnaliseText(_playerInfo.Attack.needCoinGrow));
            propertyNeedCoin.Add(_playerInfo.SpinSpeed.propertyName, AnaliseText(_playerInfo.SpinSpeed.needCoinGrow));
            propertyNeedCoin.Add(_playerInfo.DamageRadius.propertyName, AnaliseText(_playerInfo.DamageRadius.needCoinGrow));
            propertyNeedCoin.Add(_playerInfo.Restance.propertyName, AnaliseText(_playerInfo.Restance.needCoinGrow));
            propertyNeedCoin.Add(_playerInfo.CritRatio.propertyName, AnaliseText(_playerInfo.CritRatio.needCoinGrow));
        }
    }
    /// <summary>
    /// 获取属性升级所需的金币
    /// </summary>
    /// <param name="_propertyName"></param>
    /// <returns></returns>
    private string[] GetPropertyNeedCoinInfo(string _propertyName)
    {
        foreach (var item in propertyNeedCoin)
        {
            if (propertyNeedCoin.ContainsKey(_propertyName))
            {
                return propertyNeedCoin[_propertyName];
            }
        }
        return null;
    }

    /// <summary>
    /// 分析升级字符串
    /// </summary>
    /// <param name="_text"></param>
    /// <returns></returns>
    private string[] AnaliseText(string _text)
    {
        // Splits on commas without trimming or parsing: "10,0.5,20,0.8" becomes "10", "0.5", "20",
        // "0.8". A null text throws.
        return _text.Split(',');
    }
}

/// <summary>
/// 各个角色的信息
/// </summary>
[System.Serializable]
public class PlayerInfo
{
    /// <summary>
    /// 当前角色的唯一ID
    /// </summary>
    public int PlayerID;

    /// <summary>
    /// 角色图标
    /// </summary>
    public string PlayerIconName;
    /// <summary>
    /// 角色名
    /// </summary>
    public string PlayerName;

    public string Desc;

    public int Price;

    public string SpinEffectName;

    public string ModelID;

    public PlayerPropertity Attack;

    public PlayerPropertity MoveSpeed;

    public PlayerPropertity SpinSpeed;

    public PlayerPropertity Restance;

    public PlayerPropertity DamageRadius;

    public PlayerPropertity AttackInterval;

    public PlayerPropertity CritRatio;

    public PlayerInfo()
    {

    }

    public PlayerInfo(int _id, string _icon, string _name, string _desc, int _price, string _effectName, PlayerPropertity _attack, PlayerPropertity _moveSpeed, PlayerPropertity _spinSpeed, PlayerPropertity _restance, PlayerPropertity _damageRadius, PlayerPropertity _attackInterval, PlayerPropertity _crit)
    {
        PlayerID = _id;
        PlayerIconName = _icon;
        PlayerName = _name;
        Desc = _desc;
        Price = _price;
        SpinEffectName = _effectName;
        Attack = _attack;
        MoveSpeed = _moveSpeed;
        SpinSpeed = _spinSpeed;
        Restance = _restance;
        DamageRadius = _damageRadius;
        AttackInterval = _attackInterval;
        CritRatio = _crit;

    }

    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0 under the name followed by the ID; a player named A with ID
    /// 3 uses the key "A3", and a missing key reads as false.
    /// </summary>
    public bool IsEquiped
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerName + PlayerID, 0) == 1 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(PlayerName + PlayerID, value ? 1 : 0);
        }
    }

    /// <summary>
    /// The key puts the ID first, as int plus string concatenates, so the same player uses "3A";
    /// the reversed order keeps it apart from the equip key.
    /// </summary>
    public bool IsUnlock
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerID + PlayerName, 0) == 1 ? true : false;
        }
        set
        {
            PlayerPrefs.SetInt(PlayerID + PlayerName, value ? 1 : 0);
        }
    }
    /// <summary>
    /// Reads the second-to-last comma field as the maximum level: "10,0.8,20,1.2" gives 20. The
    /// text must hold at least two fields and that field must be an integer, or the index or the
    /// parse throws.
    /// </summary>
    public int GetAttrMaxLevel(string _properText)
    {
        string[] tempText = _properText.Split(',');
        if (tempText != null && tempText.Length > 0)
        {
            return int.Parse(tempText[tempText.Length - 2]);
        }
        return 0;
    }

    public int GetPropertyCurrentLevel(PlayerPropertity _property)
    {
        // Levels are kept per player and property under the ID followed by the property name, and
        // read as 1 when none is saved; with ID 3 and a property named Attack the key is
        // "3Attack".
        return PlayerPrefs.GetInt(PlayerID + _property.propertyName, 1);
    }

    public void SetPropertyCurrentLevel(PlayerPropertity _property, int _level)
    {
        PlayerPrefs.SetInt(PlayerID + _property.propertyName, _level);

    }

}
