/*
 * Fills a promotion detail view. It fetches the first GMGSDK entry for its slot, downloads that
 * entry's img through TextureTool, and sets the background image and description when the texture
 * arrives.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTAdDetilUI : MonoBehaviour, IDownTexture {
    public static LTAdDetilUI instance;

    public RawImage imgBG;//图片
    public Text textDescribe;//文字说明
    private GameShowData m_GameShowData;
    private LTAdPos adPos;

    #region ceshi
    public string img = "http://images.example/test/icon.png";
    public string title = "测试的应用";
    #endregion

    private void Awake()
    {
        LTAdDetilUI.instance = this;
    }

    public static void Show(LTAdPos adPos, GameShowData _data)
    {
    }


    private void Refresh()
    {
        // The editor uses the test img and title instead of SDK data. On device, a null or empty
        // list changes nothing.
        GMGSDK.GetGamePromotionData(true, (int)this.adPos, delegate (List<GameShowData> datas)
        {
            if (Application.isEditor)
            {
                m_GameShowData = new GameShowData();
                m_GameShowData.img = img;
                m_GameShowData.title = title;
                this.StartDownImg();
            }
            else if (datas != null && datas.Count > 0)
            {
                this.m_GameShowData = datas[0];
                this.StartDownImg();
            }
        });
    }

    private void StartDownImg()
    {
        if (string.IsNullOrEmpty(this.m_GameShowData.img)) return;
        TextureTool.DownTexture(this.m_GameShowData.img, this);
    }

    public void OnClose()
    {
    }

    public void OnClickAdButton()
    {
        // Does nothing until an entry has loaded, or when the entry has no click handler.
        if (m_GameShowData != null && m_GameShowData.clickEvt != null)
        {
            m_GameShowData.clickEvt((int)adPos);
        }
    }

    public bool IsActive()
    {
        return base.isActiveAndEnabled;
    }

    public void TextureComplete(string url, Texture2D texture)
    {
        // A null texture leaves the view unchanged. Otherwise the title fills the description and
        // an impression is logged.
        if (texture == null) return;
        this.imgBG.texture = texture;
        if (this.textDescribe != null)
        {
            this.textDescribe.text = string.IsNullOrEmpty(this.m_GameShowData.title) ? string.Empty : this.m_GameShowData.title;
        }
        GMGSDK.SendGamePromotionLog((int)this.adPos, this.m_GameShowData.id);
    }
}
