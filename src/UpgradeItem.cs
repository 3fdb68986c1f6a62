/*
 * A list row that shows one player property's name, level, current and next values and upgrade
 * cost, and on click spends coins to raise that level. Init must run first to store the property
 * and player. OnClick runs UpgradeProperty, which reads the level from PlayerInfo, checks and
 * deducts coins through CoinManager, writes the new level back, refreshes the coin display and
 * redraws the row. Displayed values and costs both come from
 * PlayerInfoManager.GetPropertyValueByCurrentLevel, fed with the property's growth and base
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

//用来显示升级列表项
public class UpgradeItem : MonoBehaviour {
    /// <summary>
    /// Set only by Init; the other methods dereference these fields and need Init to have run.
    /// </summary>
    private PlayerPropertity property;	//升级列表项对应的升级属性
    private PlayerInfo playerInfo;      //玩家信息
    public Image iconImage;	//升级属性标识
    public Text currrentValue;	//当前属性数值
    public Text nextValue;	    //升级后属性数值
    public Text coinNum;	//升级需要金币数
    public Text name;   //升级属性名称
    public Text currentLevel;   //当前属性等级
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_property"></param>
    public void Init(PlayerPropertity _property, PlayerInfo _playerInfo)
    {
        Debug.Log(_property.iconName + ", " + _property.propertyName);
        this.property = _property;
        this.playerInfo = _playerInfo;
        ImageUtil.SetSprite(iconImage, _property.iconName);
        ShowProperty();
    }

    public void OnClick()
    {
        UpgradeProperty();
    }
    /// <summary>
    /// 升级属性函数
    /// </summary>
    void UpgradeProperty()
    {
        int level = playerInfo.GetPropertyCurrentLevel(property);
        // A value of 1 caps the level at GetAttrMaxLevel for the property's growth entry; any
        // other value leaves the level uncapped in this method.
        if (property.needMaxLevel == 1)
        {
            //需要升级属性
            if (level < playerInfo.GetAttrMaxLevel(property.ProGrow))
            {
                // The price is that of the level being bought, level + 1, not the current one.
                if (CoinManager.instance.GetCurrentCoin() >= GetCurrentPropertyNeedCoin(playerInfo.GetPropertyCurrentLevel(property) + 1))
                {
                    CoinManager.instance.ReduceCurrentCoin(GetCurrentPropertyNeedCoin(playerInfo.GetPropertyCurrentLevel(property) + 1));
                    level++;
                    playerInfo.SetPropertyCurrentLevel(property, level);
                }
                else
                {   
                    Debug.Log("金币不足");
                }
            }
            else
            {
                // At or above the cap the level is written back as the cap, with no coin charge.
                playerInfo.SetPropertyCurrentLevel(property, playerInfo.GetAttrMaxLevel(property.ProGrow));
            }
        }
        else
        {
            // Uncapped properties can always be raised while coins last.
            if (CoinManager.instance.GetCurrentCoin() >= GetCurrentPropertyNeedCoin(playerInfo.GetPropertyCurrentLevel(property) + 1))
            {
                CoinManager.instance.ReduceCurrentCoin(GetCurrentPropertyNeedCoin(playerInfo.GetPropertyCurrentLevel(property) + 1));
                level++;
                playerInfo.SetPropertyCurrentLevel(property, level);
            }
            else
            {
                Debug.Log("金币不足");
                // Only the uncapped branch offers the upgrade video on a coin shortage; the capped
                // branch just logs.
                GameRunPanel.instance.ShowVideo(PageID.升级_视频);
            }
        }
        // Runs after every click, whether or not a purchase happened.
        GameController.instance.CoinShow();
        ShowProperty();
    }
    /// <summary>
    /// 显示升级属性界面
    /// </summary>
    void ShowProperty()
    {
        //显示属性升级后数值
        {
            name.text = property.propertyName;
            currentLevel.text = "Level:" + playerInfo.GetPropertyCurrentLevel(property).ToString();
            currrentValue.text = GetPropertyValue(playerInfo.GetPropertyCurrentLevel(property));
            // Properties with 0 always show a next value and price; capped ones show them only
            // below the cap, else both texts read full level.
            if (property.needMaxLevel == 0)
            {
                nextValue.text = GetPropertyValue(playerInfo.GetPropertyCurrentLevel(property) + 1);
                coinNum.text = GetCurrentPropertyNeedCoin(playerInfo.GetPropertyCurrentLevel(property) + 1).ToString();
            }
            else if (playerInfo.GetPropertyCurrentLevel(property) < playerInfo.GetAttrMaxLevel(property.ProGrow))
            {

                nextValue.text = GetPropertyValue(playerInfo.GetPropertyCurrentLevel(property) + 1);
                coinNum.text = GetCurrentPropertyNeedCoin(playerInfo.GetPropertyCurrentLevel(property) + 1).ToString();
            }
            else
            {
                nextValue.text = "Full\u3000Level";
                coinNum.text = "Full Level";
            }
        }
    }

    /// <summary>
    /// 获取属性数值
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    string GetPropertyValue(int _level)
    {
        // The level here may be current or current + 1, as the callers in ShowProperty pass.
        float value = PlayerInfoManager.instance.GetPropertyValueByCurrentLevel(property.ProGrow, _level, property.baseValue);
        string str = string.Empty;
        //攻击速度和冷却减少需要对属性进行处理
        if (property == playerInfo.AttackInterval || property == playerInfo.Restance)
        {
            // For these two properties a smaller raw value shows as a larger number, e.g. 0.5
            // becomes 1 / 0.5 = 2 and displays as "20.00".
            value = 1 / value;
            str = string.Format("{0:0.00}", value * 10);
            return str;
        }
        // Other properties show ten times the raw value to one decimal, e.g. 1.25 displays as
        // "12.5".
        str =string.Format("{0:0.0}", value*10);
        return str;
    }
    /// <summary>
    /// 获取当前升级需要花费金币数量
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    int GetCurrentPropertyNeedCoin(int _level)
    {
        // The int cast drops the fraction, so a computed 149.9 costs 149 coins.
        int value = (int)PlayerInfoManager.instance.GetPropertyValueByCurrentLevel(property.needCoinGrow, _level, property.baseNeedCoin);
        return value;
    }
}
