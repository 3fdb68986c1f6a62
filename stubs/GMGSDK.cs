// Stand-in for the GMGSDK ad and game-promotion SDK: the real native SDK cannot run here, so ads end
// at once with GMGSDK.resultCode, promotions come from the GMGSDK_PROMOTIONS environment variable
// ("id|title|iconUrl;..."), and impressions and clicks are recorded in GMGSDK.records.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CommLib
{
    public class SDKCallbackImpl
    {
    }
}

public enum PushType
{
    Video,
    Interstitial
}

public enum AdPlayResultCode
{
    Success,
    AdNotCompleted,
    EverydayMaxNumLimit,
    Failed
}

public class GameShowData
{
    public int id;
    public string title;
    public string icon;
    public string img;
    public Action<int> clickEvt;
}

public static class GMGSDK
{
    public static AdPlayResultCode resultCode = AdPlayResultCode.Success;
    public static List<string> records = new List<string>();
    internal static CommLib.SDKCallbackImpl sdkCallback;

    public static void Init(CommLib.SDKCallbackImpl callback)
    {
        sdkCallback = callback;
    }

    public static void ShowAdAndVideo(int pageId, Action<bool, PushType, AdPlayResultCode, int> callback)
    {
        AdPlayResultCode code = resultCode;
        if (callback != null)
        {
            callback(code == AdPlayResultCode.Success, pageId < 0 ? PushType.Video : PushType.Interstitial, code, pageId);
        }
    }

    // Entries with a missing field or a non-numeric id are skipped.
    public static void GetGamePromotionData(bool isRefresh, int pos, Action<List<GameShowData>> callback)
    {
        List<GameShowData> list = new List<GameShowData>();
        string env = Environment.GetEnvironmentVariable("GMGSDK_PROMOTIONS");
        foreach (string entry in (env ?? string.Empty).Split(';'))
        {
            string[] parts = entry.Split('|');
            int id;
            if (parts.Length != 3 || !int.TryParse(parts[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                continue;
            }
            string url = parts[2].Trim();
            list.Add(new GameShowData
            {
                id = id,
                title = parts[1].Trim(),
                icon = url,
                img = url,
                clickEvt = clickPos => Record(Line("click", clickPos, id))
            });
        }
        if (callback != null)
        {
            callback(list);
        }
    }

    public static void SendGamePromotionLog(int pos, int id)
    {
        Record(Line("impression", pos, id));
    }

    static string Line(string kind, int pos, int id)
    {
        return string.Format(CultureInfo.InvariantCulture, "{0} pos={1} id={2}", kind, pos, id);
    }

    static void Record(string line)
    {
        records.Add(line);
        Console.WriteLine("[GMGSDK] " + line);
    }
}
