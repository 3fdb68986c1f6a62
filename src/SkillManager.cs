/*
 * Dispatches skill releases by ID to per-skill handlers, using the skill list from
 * SkillInfoManager and the Player found through MonsterPointerManager in Start. Skill 1 spawns the
 * pooled BladeWind effect above the player and attaches a WindCutSkill that widens the damage
 * collider and raises attack for a level-scaled duration. Skill 3 runs as a coroutine that is
 * restarted rather than stacked. ReleaseSkill needs Start to have run first, since the handlers
 * index the list and use the player reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour
{

    public static SkillManager instance;

    private bool _isAttack;

    public bool isAttack
    {
        set
        {
            _isAttack = value;
        }
        get
        {
            return _isAttack;
        }
    }

    private Player playerConttrol;

    private void Awake()
    {
        instance = this;
    }

    private List<SkillInfo> skillList = new List<SkillInfo>();
    private Coroutine skill3Coroutine;

    // Use this for initialization
    void Start()
    {
        skillList = SkillInfoManager.instance.GetSkillInfoList();
        playerConttrol = MonsterPointerManager.instance.player.GetComponent<Player>();
    }

    //刷新
    public void Refresh()
    {

    }

    public void ReleaseSkill(int _skillID)
    {
        // IDs outside 0 to 3 match no case and release nothing.
        switch (_skillID)
        {
            case 0:
                ReleaseSkillID0();
                break;
            case 1:
                ReleaseSkillID1();
                break;
            case 2:
                ReleaseSkillID2();
                break;
            case 3:
                ReleaseSkillID3();
                break;
        }
    }

    private void ReleaseSkillID0()
    {
    }

    private void ReleaseSkillID1()
    {
        ReleaseWindSkill();
    }

    //释放风刃机制
    private void ReleaseWindSkill()
    {
        // The skill is taken by list position 1, so the configuration order has to match the skill
        // IDs.
        SkillInfo _sk = skillList[1];

        GameObject effect = UResourceManager.Spawn("Effect", "BladeWind");

        float _timeValue = SkillInfoManager.instance.CalculateSkillValueByCurrentLevel(_sk.skillDuration, _sk.CurrentLevel, _sk.baseDuration);

        effect.transform.parent = playerConttrol.transform;
        effect.transform.localScale = Vector3.one;
        // The effect sits 4 units above the player in the player's local space and follows it as a
        // child.
        effect.transform.localPosition = new Vector3(0, 2*2, 0);


        // Radius rate 2 doubles the damage collider's x scale and damage rate 3 triples attack,
        // e.g. attack 10 becomes 30 until the duration ends; each release adds another
        // WindCutSkill component.
        playerConttrol.gameObject.AddComponent<WindCutSkill>().Init(_timeValue, 2, 3, effect);
        MusicManager.instance.PlayGameSound("Skill", false, 0);
    }

    private void ReleaseSkillID2()
    {
        SkillInfo _sk = skillList[2];

        int _dashValue = (int)(SkillInfoManager.instance.CalculateSkillValueByCurrentLevel(_sk.skillValue, _sk.CurrentLevel, _sk.skillBaseValue) - _sk.skillBaseValue);
    }

    private void ReleaseSkillID3()
    {
        // The running Skill3 is stopped before a new one starts, so runs never overlap.
        if (skill3Coroutine != null)
            StopCoroutine(skill3Coroutine);
        skill3Coroutine = StartCoroutine(Skill3());
    }

    //剑气技能
    IEnumerator Skill3()
    {
        SkillInfo tempSkill = skillList[3];


        yield return new WaitForSeconds(5);
    }
}
