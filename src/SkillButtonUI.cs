/*
 * Runs one skill button through its active and cooldown phases. Start looks up the SkillInfo for
 * index and computes the level-scaled duration and cooldown once. A click sets _isSkill and asks
 * SkillManager to release the skill. Update then drains durationImage over the duration and, after
 * that, coolDownImage over the cooldown, keeping the button disabled until both finish and
 * everything resets. With a 3 s duration and a 5 s cooldown, the button is usable again about 8 s
 * after the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillButtonUI : MonoBehaviour
{
    //技能按钮
    public int index;
    //冷却中
    SkillInfo currentSkillInfo;
    bool _isCoolDown;
    //技能执行中
    bool _isSkill;
    //持续中
    bool _isDuration;

    //冷却时间
    float coolingTime;
    float TempCoolingTime;

    public Image coolDownImage;
    public Image durationImage;
    public Button skillButton;
    public GameObject buttonEffect;


    //累积处理
    float CDTime;//读表，记录CD基础时间，单位：第一帧
    float currentCDTime;
    float durationTime;//读表，记录持续基础时间，单位：第一帧
    float currentDurationTime;
    void Start()
    {
        // The SkillInfo must be set before Init, because the time getters read it.
        currentSkillInfo = SkillInfoManager.instance.GetSkillInfoByID(index);
        buttonEffect.SetActive(true);
        Init();
    }

    void Init()
    {
        // Times are read only here, so level changes made later are not reflected on this button.
        CDTime = GetCDTime();
        skillButton.enabled = true;
        currentCDTime = CDTime;
        coolDownImage.fillAmount = 1;
        durationTime = GetDurationTime();
        currentDurationTime = durationTime;
        durationImage.fillAmount = 1;
    }

    void Update()
    {
        if (_isSkill)
        {
            //按钮特效
            if (buttonEffect.activeSelf) { buttonEffect.SetActive(false); }
            //技能持续
            if (!_isDuration)
            {
                _isDuration = true;
                durationImage.fillAmount = 1;
            }
            if (_isDuration)
            {
                currentDurationTime -= Time.deltaTime;
                // The fill runs from 1 down to 0 as the remaining time drains.
                durationImage.fillAmount = currentDurationTime / durationTime;//first version

                if (currentDurationTime <= 0)
                {
                    _isDuration = false;
                    if (!_isCoolDown)
                    {
                        _isCoolDown = true;
                        coolDownImage.fillAmount = 1;
                    }


                }
            }
            //技能cd
            if (skillButton.enabled)
            {
                // Disabling the button blocks new clicks until the cooldown resets it.
                skillButton.enabled = false;
            }
            if (_isCoolDown)
            {
                currentCDTime -= Time.deltaTime;
                coolDownImage.fillAmount = currentCDTime / CDTime;//first version

                // Resets every timer and fill so the next click starts a full cycle.
                if (currentCDTime <= 0)
                {
                    _isCoolDown = false;
                    _isSkill = false;
                    currentCDTime = CDTime;
                    coolDownImage.fillAmount = 1;
                    skillButton.enabled = true;

                    durationImage.fillAmount = 1;
                    buttonEffect.SetActive(true);
                    currentDurationTime = durationTime;
                }
            }
        }
    }

    #region 按钮
    public void OnSkillClick()
    {
        _isSkill = true;
        SkillManager.instance.ReleaseSkill(index);

    }
    #endregion

    float GetCDTime()
    {
        return SkillInfoManager.instance.CalculateSkillValueByCurrentLevel(currentSkillInfo.skillCD, currentSkillInfo.CurrentLevel, currentSkillInfo.baseCD);
    }

    float GetDurationTime()
    {
        return SkillInfoManager.instance.CalculateSkillValueByCurrentLevel(currentSkillInfo.skillDuration, currentSkillInfo.CurrentLevel, currentSkillInfo.baseDuration);
    }

}
