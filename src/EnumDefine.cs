/// <summary>
/// Declares the shared enums for resource callback timing, ad positions and button actions, page
/// IDs, item display mode, damage and skill kinds, and game, enemy and AI states; members without
/// an explicit value count up from the previous one.
/// </summary>
public enum UResourceCallbackType
{
    每帧结束回调,/*将所有加载的资源放入队列，每帧结束回调*/
    每次加载回调//加载一次调用一次回调
}
//广告位置
public enum LTAdPos
{
    主界面 = 1,
}
public enum LTADButtonType
{
    按钮跳转=0,
    按钮打开界面跳转=1,
}
public enum PageID 
{
    NONE = 0,
    /// <summary>
    /// The 视频 pages use negative IDs and the 插屏 pages positive ones, with NONE at zero.
    /// </summary>
    结算界面_视频 = -1,
    主界面_视频 = -2,
    升级_视频 = -3,
    购买_视频 = -4,

    主界面_插屏 = 1,
    结算界面_插屏 = 2,
    
}
public enum ItemPrefabShowType
{
    Prefab,
    Path,
}
//攻击类型
public enum DamageType
{
    AttackDamage = 0,
    FireDamage,
    IceDamage,
    BombDamage,
    DartDamage
}
//技能类型
public enum SkillType
{
    NonHurtable = 0,
    SuperDamage = 1,
    /// <summary>
    /// No member has the value 2, so casting 2 to SkillType gives an unnamed value.
    /// </summary>
    Clone = 3,
    Wind = 4
}
public enum Game_State
{
    Game_Run,
    Game_Pause,
    Game_Over,
    Game_Over_CG,
    Game_Open_CG,
    Game_Start,

}
//敌人类型
public enum EnemyType
{
    NormalEnemy,
    SpecialKillEnemy,
}
public enum EnemyState
{
    None,
    Idle,
    Move,
    Hut,
    Dead,
    Birth,
}
public enum AIState
{
    AI_Idle=0,
    AI_Walk=1,
    AI_Patrol=2,
}
public enum AI_State
{
    None,
    Idle,
    Move,
    Hurt,
    Dead,
}
