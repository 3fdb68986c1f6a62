/*
 * Loads the role list from the "RoleConfig" configuration when the component awakes and serves it
 * through a static instance. PlayerPropertity is a separate serializable record of value, growth
 * and coin-cost data.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlayerPropertity
{
    public string iconName;
    public string propertyName;
    public float baseValue;
    public string ProGrow;
    public float baseNeedCoin;
    public string needCoinGrow;
    public int needMaxLevel;
}

public class RoleManager : MonoBehaviour
{
    public static RoleManager instance;

    private static string roleConfig = "RoleConfig";

    private List<Role> roleList = new List<Role>();

    void Awake()
    {
        // The instance is assigned before LoadRole, so other scripts see the list only after this
        // Awake has run.
        instance = this;
        LoadRole();
    }


    void LoadRole()
    {
        // The list is passed by ref so the loaded list can replace the empty one created by the
        // field initializer.
        FileUtil.loadConfig<List<Role>>(roleConfig, ref roleList, null, false);
    }

    /// <summary>
    /// 获取角色列表
    /// </summary>
    /// <returns></returns>
    public List<Role> GetRoleList()
    {
        // This is the manager's own list, so a caller's changes to it show up in every later
        // lookup.
        return roleList;
    }

    /// <summary>
    /// 根据角色ID获取角色
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public Role GetRoleByID(int _id)
    {
        if (roleList != null && roleList.Count > 0)
        {
            for (int i = 0; i < roleList.Count; i++)
            {
                // The loop index is compared with _id, so the role at position _id is returned:
                // _id 2 gives roleList[2], and an id below 0 or at or above Count returns null.
                if (i == _id)
                {
                    return roleList[i];
                }
            }
        }

        return null;
    }

}
