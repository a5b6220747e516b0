/*
 * Shared enumerations for the game: fighter state and transition IDs, plus animation, rule,
 * ammunition, item, direction, role and equipment kinds. StateID and Transition have matching
 * names and values from 1 to 10, so ICharacter wires each Transition to the StateID of the same
 * name when it builds a fighter's state machine. RoleType and EquipType key the nested kill tally
 * a fighter keeps, and MusicType picks the hit and death sounds.
 */
using System;

/// <summary>
/// Starts at 1 and matches Transition member for member. Fighters begin in Born, and Die is the one
/// state built without outgoing transitions.
/// </summary>
public enum StateID
{
    Init = 1,
    Born = 2,
    Idle = 3,
    Move = 4,
    Rote = 5,
    Atk = 6,
    BeHurt = 7,
    Spell = 8,
    Die = 9,
    Fill = 10
}
public enum Transition
{
    /// <summary>
    /// Zero is kept for a transition that leads nowhere. Every real transition shares its value
    /// with the StateID of the same name, e.g. Transition.Atk and StateID.Atk are both 6.
    /// </summary>
    NullTransition = 0,
    Init = 1,
    Born = 2,
    Idle = 3,
    Move = 4,
    Rote = 5,
    Atk = 6,
    BeHurt = 7,
    Spell = 8,
    Die = 9,
    Fill = 10
}
public enum FlowStateID
{
    DefaultState,
    StartState,
    LookState,
    PickState,
    EntrenchState,
    AttackState,
    OccupyState,
    ReturnState
}
/// <summary>
/// 玩家的动画
/// </summary>
public enum PlayerAnim
{
    Idle,
    Hurt,
    Run,
    Slow,
    Die,
    Fix,
    Stop,
    GranadeThrow,
    Reload,
    SwitchWeapon,
    /// <summary>
    /// 横向走动时间差值
    /// </summary>
    PosX,
    /// <summary>
    /// 纵向走动时间插值
    /// </summary>
    PosY

}
/// <summary>
/// 地图相关碰撞检测类型
/// </summary>
public enum MapColliderType
{
    Wall,
    Grass
}
/// <summary>
/// 胜利类型
/// </summary>
public enum WinType
{
    /// <summary>
    /// 淘汰
    /// </summary>
    WinByKill,
    /// <summary>
    /// 杀死其他玩家超过5人
    /// </summary>
    WinByMoreKill,
    /// <summary>
    /// 杀死其他玩家最多
    /// </summary>
    WinByMostKilled,
    /// <summary>
    /// 闯圈闯的久
    /// </summary>
    WinByMostInArea
}
/// <summary>
/// 胜利排序的方式
/// </summary>
public enum RankWayType
{
    /// <summary>
    /// 击杀
    /// </summary>
    Kill,
    /// <summary>
    /// 排名
    /// </summary>
    Rank,
    /// <summary>
    /// 伤害
    /// </summary>
    Attack,
    /// <summary>
    /// 活着的时间
    /// </summary>
    Life
}
/// <summary>
/// 打包的类型
/// </summary>
public enum PackType
{
    PC,
    Android
}
/// <summary>
/// 锁敌类型
/// </summary>
public enum AimType
{
    /// <summary>
    /// 肩射
    /// </summary>
    PosAim,
    /// <summary>
    /// 锁敌
    /// </summary>
    TargetAim
}
/// <summary>
/// 游戏模式
/// </summary>
public enum GameType
{
    Solo,
    Double,
    TeamOfFour,
    TeamOfEight
}
/// <summary>
/// 规则模式
/// </summary>
public enum RuleType
{
    Normal,
    NoCross,
    Churchyard
}
/// <summary>
/// 枪击的特效类型
/// </summary>
public enum FlyBallType
{
    Normal,
    Lighting,
}
/// <summary>
/// 配置文件的类型
/// </summary>
public enum ConfigType
{
    Piece,
    Role,
    Equip,
    Shop,
}
/// <summary>
/// 弹药类型
/// </summary>
public enum BulletType
{
    /// <summary>
    /// 散弹
    /// </summary>
    ScatterShot,
    /// <summary>
    /// 闪光弹
    /// </summary>
    FlashShot,
    /// <summary>
    /// 重弹
    /// </summary>
    blockbuster,
    /// <summary>
    /// 冰冻弹
    /// </summary>
    CryogenShot,
    /// <summary>
    /// 普通子弹
    /// </summary>
    Bullet,
    /// <summary>
    /// 穿透子弹
    /// </summary>
    PierceBullet,
}
/// <summary>
/// 子弹的开火类型
/// </summary>
public enum FireType
{
    /// <summary>
    /// 正常
    /// </summary>
    Normal,
    /// <summary>
    /// 手雷
    /// </summary>
    Grenade,
    /// <summary>
    /// 手雷技能
    /// </summary>
    GrenadeSkill,
    /// <summary>
    /// 火
    /// </summary>
    FlyBallFire,
    /// <summary>
    /// 雷
    /// </summary>
    Lighting,
}
/// <summary>
/// 开火部位
/// </summary>
public enum FirePosType
{
    Head,
    PosHead,
    PosLeftFoot,
    PosRightFoot,
    Bottom
}
/// <summary>
/// 音乐类型
/// </summary>
public enum MusicType
{
    /// <summary>
    /// BeHurt and Die are the kinds a fighter plays when it is hit and when it dies, passed
    /// together with its RoleType.
    /// </summary>
    Bg,
    Fire,
    BeHurt,
    Die,
    GetEquip,
    Eat,
    Bgm01, //战斗背景音乐
    Bgm02, //主界面背景音乐
    StageWin, //关卡胜利
    StageLose, //关卡失败
    GetReward, //获得奖励
    WeaponError, //弹夹已空
    BigEquip, //大雪球发射
    PlayerBurt //猪脚受伤
}
/// <summary>
/// 物品类型
/// </summary>
public enum PropType
{
    Coupon,
    EggComMon,
    EggRare,
    EggEpic,
    EggRandom,
    EggLegend,
    PieceRandom,
    PieceSecond,
    PieceRare,
    PieceEpic,
    PieceLegend,
    Uncommon,

    Karabine,    //卡宾枪 
    Shotgun,    //霰弹枪
    M249,       //搜索枪
    Sniper,     //狙击枪
    RocketLaunch,    //火箭发射器
    SniperElite,     //超级狙击枪
}
/// <summary>
/// 方向
/// </summary>
public enum DirType
{
    Up,
    Down,
    Left,
    Right,
    Front,
    Back,
    Mix,
}
/// <summary>
/// 玩家角色类型
/// </summary>
public enum RoleType
{
    /// <summary>
    /// Null is the default value 0. A victim's RoleType is the outer key of its attacker's kill
    /// tally, and Banana and SplitCherry get their own spawn height handling.
    /// </summary>
    Null,//无
    Watermelon,//西瓜
    Grape, //葡萄
    Hami, //哈密瓜
    Banana, //香蕉
    Pear, //梨
    Kiwi, //猕猴桃
    Durian, //榴莲
    SplitCherry, //樱桃
    MagCherry, //大樱桃
    ZbtHamburg, //黑森堡
    ZCombo, //双人组
    Player, //猪脚
    Tomato, //番茄
    Cherry, //樱桃 (会召唤小樱桃)
}
/// <summary>
/// Inner key of a fighter's kill tally: the attacker's current ball type is stored on each victim
/// it hits and counted once per kill.
/// </summary>
public enum EquipType
{
    Normal,
    Freeze,
    Electric,
    None, //无
    Small, //小雪球
    /// <summary>
    /// 敌人的雪球; 任务里表示任意雪球
    /// </summary>
    Role,
    Big, //大雪球武器
    Bomb //炸弹武器
}
/// <summary>
/// 场景类型, 与场景的编号一致
/// </summary>
public enum SceneType
{
    InitScene,
    LoginScene,
    MainScene,
    BattleScene
}
/// <summary>
/// 战斗类型
/// </summary>
public enum BattleType
{
    /// <summary>
    /// 关卡
    /// </summary>
    Stage,
    /// <summary>
    /// 无尽模式
    /// </summary>
    EndLess,
    /// <summary>
    /// 淘汰关卡
    /// </summary>
    EliminateStage
}
/// <summary>
/// 面板类型, 名字就是Prefabs/Panel下预制体的名字
/// </summary>
public enum PanelType
{
    LoginPanel,
    MainPanel,
    BattlePanel,
    BagPanel,
    StorePanel,
    BuyPanel,
    TaskPanel,
    StagePanel,
    SignPanel,
    QuitPanel,
    TipsPanel,
    RewardPanel,
    RelivePanel,
    CastPanel
}
/// <summary>
/// 货币类型, 配置表里用数字表示
/// </summary>
public enum CapitalType
{
    Gold, //金币
    Diamond, //钻石
    Coupon, //券
    Start, //星星
    Exp //经验
}
/// <summary>
/// 任务类型
/// </summary>
public enum TaskType
{
    None,
    Kill, //击杀
    Stage, //通关
    EndLess, //无尽模式
    Login //登录
}
/// <summary>
/// 补给箱类型
/// </summary>
public enum SupplyType
{
    Ball, //弹药
    Hp, //血量
    Def, //防御
    Atk //攻击
}
/// <summary>
/// 支付卡片类型
/// </summary>
public enum PayCardType
{
    CoinCard, //钻石卡
    GiftCard //礼包
}
/// <summary>
/// 提示面板确定按钮的行为
/// </summary>
public enum ActionType
{
    None,
    ExitBattle, //离开战斗
    OkBuy, //确认购买
    NoBuy //不购买
}
/// <summary>
/// 提示文字的颜色
/// </summary>
public enum ColorType
{
    White,
    Pink,
    Green
}
