/*
 * Loads the skill list from the SkillInfoConfig configuration in Awake and serves it whole or by
 * position, plus a wrapper over the string growth-by-level extension. Loading in Awake fills the
 * list before other scripts read it in Start, as SkillManager does.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillInfoManager : MonoBehaviour
{

    public static SkillInfoManager instance;

    private List<SkillInfo> skillList = new List<SkillInfo>();

    private string configName = "SkillInfoConfig";

    private void Awake()
    {
        instance = this;
        LoadConfig();
    }

    private void LoadConfig()
    {
        FileUtil.loadConfig<List<SkillInfo>>(configName, ref skillList);
    }


    //generate skill data
    private void CreateConfig()
    {
        List<SkillInfo> allSkillList = new List<SkillInfo>();

        //write
        FileUtil.writeConfigToPath<List<SkillInfo>>(Application.dataPath + "/Resources/data/" + configName + ".xml", allSkillList);
    }

    public SkillInfo GetSkillInfoByID(int _id)
    {
        if (skillList != null && skillList.Count > 0)
        {
            for (int i = 0; i < skillList.Count; i++)
            {
                // Matches the list position, not skillID, so the result is the entry at index _id;
                // an out-of-range id gives null.
                if (_id == i)
                {

                    return skillList[i];
                }
            }
        }

        return null;
    }

    public List<SkillInfo> GetSkillInfoList()
    {
        // An empty or missing list gives null rather than an empty list, so callers must check
        // before indexing.
        if (skillList != null && skillList.Count > 0)
        {
            return skillList;
        }

        return null;
    }

    public float CalculateSkillValueByCurrentLevel(string _text, int _level, float _skillBaseValue)
    {

        return _text.CalculateValueGrowByCurrentLevel(_level, _skillBaseValue);
    }

}
