/*
 * Drives one row of the character selection list for a single PlayerInfo. Init sets the icon and
 * calls Refresh, which shows the price and unlock button only while the character is locked and
 * the equip button once it is unlocked. UnlockClick spends coins through CoinManager, or opens the
 * video purchase page when coins are short. EquipClick marks the character equipped, stores its
 * PlayerID in UserDefine.UserID, rebuilds the player and asks ChoosePlayerItemControl to unequip
 * the other rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoosePlayerItem : MonoBehaviour {

    public Image iconImage;
    public Text nameText;
    public Text descText;
    public Text priceText;

    public GameObject equipButton;
    public GameObject equipText;
    public GameObject unequipText;
    public GameObject unlockButton;

    private PlayerInfo playerInfo;

    public void Init(PlayerInfo _playerInfo)
    {
        Debug.Log(_playerInfo.PlayerIconName);
        playerInfo = _playerInfo;

        ImageUtil.SetSprite(iconImage, playerInfo.PlayerIconName);

        Refresh();
    }

    public void Refresh()
    {
        nameText.text = playerInfo.PlayerName;
        descText.text = playerInfo.Desc;
        priceText.text = playerInfo.Price.ToString();

        priceText.gameObject.SetActive(!playerInfo.IsUnlock);

        unlockButton.SetActive(!playerInfo.IsUnlock);
        equipButton.SetActive(playerInfo.IsUnlock);
        equipText.SetActive(playerInfo.IsEquiped);
        unequipText.SetActive(!playerInfo.IsEquiped);
    }

    public void UnlockClick()
    {
        // Equal coins are enough, e.g. 100 coins unlock a 100-price character and leave 0.
        if (CoinManager.instance.GetCurrentCoin() >= playerInfo.Price)
        {
            CoinManager.instance.ReduceCurrentCoin(playerInfo.Price);
            GameController.instance.CoinShow();
            playerInfo.IsUnlock = true;
        }
        else
        {
            Debug.Log("金币不足");
            //已修改購買界面，現在有視頻購物的按鈕
            GameRunPanel.instance.ShowVideo(PageID.购买_视频);
        }

        Refresh();
    }

    public void EquipClick()
    {
        // An already-equipped row returns at once, so the player is not rebuilt again.
        if (playerInfo.IsEquiped) return;

        playerInfo.IsEquiped = true;

        Refresh();

        UserDefine.UserID = playerInfo.PlayerID;

        GameController.instance.InitPlayer();

        ChoosePlayerItemControl.instance.RefreshEquipButton(playerInfo.PlayerID);
    }

    public void UnEquip()
    {
        playerInfo.IsEquiped = false;

        Refresh();
    }
}
