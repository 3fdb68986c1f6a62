/*
 * Shows a promotion button fed by GMGSDK. For the 按钮跳转 type, OnEnable fetches promotion data and
 * downloads the icon through TextureTool. The button and its title appear only once the texture
 * arrives, and a click then runs the entry's clickEvt with the slot number. Other types only wire
 * their first child's click, which does nothing for them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class LTAdButton : MonoBehaviour, IDownTexture {
    public LTAdPos adPos;
    public LTADButtonType adType;

    private GameObject btnObj;
    private RawImage img;
    private GameShowData data;
    private Text txt;

    public string icon = "http://images.example/test/icon.png";
    public string title = "测试的应用";
    private void Awake()
    {
        // Types other than 按钮跳转 need only the click hookup and stay visible.
        if (adType != LTADButtonType.按钮跳转)
        {
            this.btnObj = this.transform.GetChild(0).gameObject;
            Button btn = btnObj.GetComponent<Button>();
            btn.onClick.AddListener(this.OnClick);

            base.gameObject.SetActive(true);
            return;
        }

        // With no child there is no button to show, so the object is turned off.
        if (this.transform.childCount == 0)
        {
            base.gameObject.SetActive(false);
            return;
        }
        this.btnObj = this.transform.GetChild(0).gameObject;
        Button btn1 = btnObj.GetComponent<Button>();
        btn1.onClick.AddListener(this.OnClick);

        this.img = btnObj.GetComponent<RawImage>();
        if (btnObj.transform.childCount > 0)
        {
            this.txt = btnObj.transform.GetChild(0).GetComponent<Text>();
        }
        // The button stays hidden until TextureComplete, so by the time it can be clicked, data
        // has been set.
        btnObj.SetActive(false);
    }

    private void OnClick()
    {
        switch (adType)
        {
            case LTADButtonType.按钮跳转:
                if (data.clickEvt != null)
                {
                    data.clickEvt((int)adPos);
                }
                break;
            case LTADButtonType.按钮打开界面跳转:
                break;
        }
    }

    private void OnEnable()
    {
        if (adType == LTADButtonType.按钮跳转)
        {
            this.btnObj.SetActive(false);
            GMGSDK.GetGamePromotionData(true, (int)this.adPos, delegate (List<GameShowData> datas)
            {
                // In the editor the SDK's list is ignored and the test icon and title are used. On
                // device, a null or empty list leaves the button hidden.
                if (Application.isEditor)
                {
                    data = new GameShowData();
                    data.icon = icon;
                    data.title = title;
                    this.StartDownImg();
                }
                else if (datas != null && datas.Count > 0)
                {
                    this.data = datas[0];
                    this.StartDownImg();
                }
            });
        }
    }

    private void StartDownImg()
    {
        if (string.IsNullOrEmpty(data.icon)) return;
        TextureTool.DownTexture(this.data.icon, this);
 
    }

    /// <summary>
    /// Lets TextureTool skip delivery to a disabled or inactive button.
    /// </summary>
    public bool IsActive()
    {
        return base.isActiveAndEnabled;
    }

    public void TextureComplete(string url, Texture2D texture)
    {
        // A failed download keeps the button hidden. On success, an impression log is sent for
        // this slot.
        if (texture == null) return;
        img.texture = texture;
        if (this.txt != null)
        {
            this.txt.text = string.IsNullOrEmpty(this.data.title) ? string.Empty : this.data.title;
        }
        btnObj.SetActive(true);
        GMGSDK.SendGamePromotionLog((int)this.adPos, this.data.id);
    }
}
