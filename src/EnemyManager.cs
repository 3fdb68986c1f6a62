/*
 * Holds enemy stat records loaded at Awake in one list and serves them through the static
 * instance, which each Awake overwrites with the newest manager. Lookups go by list position. Drop
 * coins are rolled from a "min,max" text held in each record's CoinNum.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance;
    /// <summary>
    /// 配置数据的名字
    /// </summary>
    private static string enemyConfigName = "EnemyConfig";
    /// <summary>
    /// 存储数据
    /// </summary>
    List<EnemyInfo> enemyList = new List<EnemyInfo>();
    private void Awake()
    {
        instance = this;
        LoadConfig();
    }
    /// <summary>
    /// 加载配置文件
    /// </summary>
    private void LoadConfig()
    {
        // Fills enemyList through FileUtil.loadConfig under the name EnemyConfig; after that, the
        // list is only read in this class.
        FileUtil.loadConfig<List<EnemyInfo>>(enemyConfigName, ref enemyList, null, false);
    }
    /// <summary>
    /// 创建配置文件
    /// </summary>
    private void CreateConfig()
    {
        List<EnemyInfo> tempEnemyList = new List<EnemyInfo>();
        // Builds the path from Application.dataPath plus Resources/data/EnemyConfig.xml and writes
        // an empty list there.
        FileUtil.writeConfigToPath(Application.dataPath + "/Resources/data/" + enemyConfigName + ".xml", tempEnemyList, false);
    }
    /// <summary>
    /// 按照ID来查找信息
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public EnemyInfo GetEnemyInfoByID(int _id)
    {
        if (enemyList != null && enemyList.Count > 0)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                // Matches _id against the list position, so _id 2 returns the third entry whatever
                // its ID field holds; a negative or too-large _id falls through to null.
                if (i == _id)
                {
                    return enemyList[i];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 获取敌人的列表
    /// </summary>
    /// <returns></returns>
    public List<EnemyInfo> GetEnemyList()
    {
        if (enemyList != null && enemyList.Count>0)
        {
            // Returns the stored list itself, so a caller who changes it changes the loaded data;
            // an empty list is reported as null.
            return enemyList;
        }
        return null;
    }

    public int GetEnemyDropCoin(string _text)
    {
        string[] _resArray = _text.Split(',');
        // Random.Range with ints excludes its upper bound, so 1 is added: "3,5" yields 3, 4 or 5.
        // The text needs at least two comma-separated integers, or the parse throws.
        int id = Random.Range(int.Parse(_resArray[0]),int.Parse(_resArray[1])+1);
        return id;
    }
}
/// <summary>
/// 敌人的信息
/// </summary>
public class EnemyInfo
{
    public int ID;

    public string Name;

    public string Desc;

    /// <summary>
    /// 吹飞的阻力
    /// </summary>
    public float Restance;//阻力

    public float HP;//血量

    /// <summary>
    /// 当前的移动速度
    /// </summary>
    public float MoveSpeed;
    /// <summary>
    /// 当前的旋转速度
    /// </summary>
    public float RotateSpeed;

    /// <summary>
    /// 死亡后掉落的金币
    /// </summary>
    public string CoinNum;
    public EnemyInfo()
    {
    }
    public EnemyInfo(int _id, string _name, string _desc, float _restance, float _hp, float _moveSpeed, float _rotateSpeed, string _coinNum)
    {
        ID = _id;
        Name = _name;
        Desc = _desc;
        Restance = _restance;
        HP = _hp;
        MoveSpeed = _moveSpeed;
        RotateSpeed = _rotateSpeed;
        CoinNum = _coinNum;
    }

}
