/*
 * Builds the upgrade list on Start: it looks up the player whose ID is stored in
 * UserDefine.UserID, gets that player's property list from PlayerInfoManager, and creates one
 * UpgradeItem row per property as a child of this object, each initialised with its property and
 * the player.
 */
using UnityEngine;
using System.Collections.Generic;

//挂载在升级物品
public class UpgradeItemControl : MonoBehaviour {
    public static UpgradeItemControl instance;
    private PlayerInfo player;
    private string upgradeItemPath = "Prefabs/UIPrefabs/UpgradeItem";
    private List<PlayerPropertity> property = new List<PlayerPropertity>();
    void Awake()
    {
        // Assigned in Awake, so the last instance to wake is the one held.
        instance = this;
    }
    // Use this for initialization
    void Start () {
        InitGame();
    }
    /// <summary>
    /// 初始化函数
    /// </summary>
    void InitGame()
    {
        player = PlayerInfoManager.instance.GetPlayerInfoByID(UserDefine.UserID);
        property = PlayerInfoManager.instance.GetPlayerPropertyList(player);
        GameObject item;
        for(int i=0;i<property.Count;i++)
        {
            item = GameObject.Instantiate(Resources.Load(upgradeItemPath)) as GameObject;
            item.transform.parent = transform;
            item.transform.localScale = Vector3.one;
            // Each row sits at x and z zero, with y copied from this object's own local y.
            item.transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
            UpgradeItem _item = item.GetComponent<UpgradeItem>();
            //初始化并传输参数
            _item.Init(property[i], player);
        }
    }
}
