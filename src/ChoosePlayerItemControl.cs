/*
 * Builds the character selection list in Start by creating one ChoosePlayerItem prefab instance
 * per PlayerInfo from PlayerInfoManager, parented under this object. It keeps the item components
 * in creation order so that RefreshEquipButton can unequip every row except one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChoosePlayerItemControl : MonoBehaviour {

    public static ChoosePlayerItemControl instance;

    private List<PlayerInfo> playerInfoList = new List<PlayerInfo>();

    private string prefabPath= "Prefabs/UIPrefabs/PlayerChooseItem";

    private List<ChoosePlayerItem> itemList = new List<ChoosePlayerItem>();
	// Use this for initialization

    void Awake()
    {
        instance = this;
    }
	void Start () {
        Init();
	}

    private void Init()
    {

        playerInfoList = PlayerInfoManager.instance.GetPlayerInfoList();

        GameObject go=null;
        ChoosePlayerItem _itemControl=null;
        if (playerInfoList != null && playerInfoList.Count > 0)
        {
            for (int i = 0; i < playerInfoList.Count; i++)
            {
                go = Instantiate(Resources.Load(prefabPath)) as GameObject;
                

                if (go != null)
                {
                    go.transform.parent = this.transform;
                    go.transform.localScale=Vector3.one;
                    // Each row gets x and z of zero and this list object's own local y.
                    go.transform.localPosition = new Vector3(0, this.transform.localPosition.y, 0);
                    _itemControl = go.GetComponent<ChoosePlayerItem>();
                    _itemControl.Init(playerInfoList[i]);
                    itemList.Add(_itemControl);
                }
            }
        }
    }

    /// <summary>
    /// The argument is compared with each row's list position, and ChoosePlayerItem passes its
    /// PlayerID, so the row kept is the one whose position equals that ID; e.g. ID 2 keeps the
    /// third row and unequips the rest.
    /// </summary>
    public void RefreshEquipButton(int _index)
    {
        if(itemList!=null && itemList.Count>0)
        {
            for (int i = 0; i < itemList.Count;i++)
            {
                if (i != _index)
                {
                    itemList[i].UnEquip();
                }
            }
        }
    }
}
