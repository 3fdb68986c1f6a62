/*
 * Holds a static reference to itself, set in Awake, for other scripts.
 */
using UnityEngine;

public class SkillControl : MonoBehaviour {

    public static SkillControl instance;

    void Awake()
    {
        instance = this;
    }

    public void WindSkill()
    {

    }
}
