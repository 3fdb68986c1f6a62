using UnityEngine;
using System;



/// <summary>
/// IOS广告播放类
/// </summary>
public class IOSADManager  
{

	/// <summary>
	/// Only one pending reward is held, so a new ShowVideo call replaces any earlier one.
	/// </summary>
	static Action m_onSuccessCallBack;

	/// <summary>
	/// 播放视频接口
	/// </summary>
	/// <param name="_pageID">Page id.</param>
	/// <param name="callBack">Call back.</param>

    public static void ShowVideo(PageID _pageID, Action callBack = null)
    {
        m_onSuccessCallBack = callBack;
        // The Windows editor skips the SDK and reports success at once. Platforms other than iOS
        // and Android do nothing.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (m_onSuccessCallBack != null)
            {
                ShowTips("播放成功");
                m_onSuccessCallBack();
                m_onSuccessCallBack = null;
            }
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer|| Application.platform == RuntimePlatform.Android)
        {
            GMGSDK.ShowAdAndVideo((int)_pageID, Play);
        }
    }

	/// <summary>
	/// 外部 IOS 播放回调
	/// </summary>
	/// <param name="_isTrue">If set to <c>true</c> is true.</param>
	/// <param name="_pushType">Push type.</param>
	/// <param name="_resultCode">Result code.</param>
	/// <param name="_tempInt">Temp int.</param>
	private static void Play(bool _isTrue, PushType _pushType, AdPlayResultCode _resultCode, int _tempInt)
	{
		switch (_resultCode)
		{
		case AdPlayResultCode.Success:
			{
				// Cleared after the call so one success grants the reward only once. Other result
				// codes leave the callback stored.
				if (m_onSuccessCallBack != null)
				{
					ShowTips("播放成功");
					m_onSuccessCallBack();
					m_onSuccessCallBack = null;
				}
			}
			break;
		case AdPlayResultCode.EverydayMaxNumLimit:
			ShowTips("今天的视频视频已经看完");
			break;
		case AdPlayResultCode.AdNotCompleted:
			ShowTips("视频未看完");
			break;
		default:
			{
				ShowTips("视频播放失败");
			}
			break;
		}
	}

    /// <summary>
    /// Only logs to the console; nothing is shown to the player.
    /// </summary>
    public static void ShowTips(string _tips)
    {
        Debug.LogError(_tips);
    }
}
