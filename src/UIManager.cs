/*
 * Registers itself on Awake as the static instance so other scripts can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    public static UIManager instance;

    private void Awake()
    {
        instance = this;
    }

    #region 功能提示
    public void ShowAlertTip(string _text)
    {
    }
    #endregion
}
