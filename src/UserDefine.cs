/*
 * Static accessors that read and write the user's ID, level and experience straight through
 * PlayerPrefs under fixed keys, with no cached copy, so each get reads PlayerPrefs again.
 */
using UnityEngine;
///<summary>
/// 用户数据储存类
///</summary>
public class UserDefine
{
    //储存在playerpref中的变量名称
    static string _UID = "_userID";
    static string userLevel = "_userLevel";
    static string userExp = "_userExp";
    //用户ID
    public static int UserID
    {
        get
        {
            // A missing key yields 0; the single-argument GetInt calls below also return 0 then.
            return PlayerPrefs.GetInt(_UID,0);
        }
        set
        {
            PlayerPrefs.SetInt(_UID, value);
        }
    }
    //用户等级
    public static int UserLevel
    {
        get
        {
            return PlayerPrefs.GetInt(userLevel);
        }
        set
        {
            PlayerPrefs.SetInt(userLevel, value);
        }
    }
    //用户经验
    public static int UserExp
    {
        get
        {
            return PlayerPrefs.GetInt(userExp);
        }
        set
        {
            PlayerPrefs.SetInt(userExp, value);
        }
    }
}
