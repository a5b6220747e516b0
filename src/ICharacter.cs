/*
 * Base fighter component. On Start it places the fighter at a random spot, takes a pooled health
 * bar for the battle panel, copies stats from its RoleModel and builds a state machine in which
 * every state can switch to every other; after that, each Update moves the bar and ticks the
 * machine. Hits arrive through the attacker's AtkOk, which stamps each target with Attacker and
 * AttackerBallType before calling BeHurt, so that Die can add the kill to the attacker's
 * MkilledDic. Die then removes the fighter from the character manager, and OnRelease returns its
 * bar, shadow and object to the pool. Each fighter keeps two ChaAttr stat records: a fixed
 * configured copy and a current copy that damage lowers.
 */
using System.Collections.Generic;
using UnityEngine;
using DebugTool;

public class ICharacter : MonoBehaviour
{
    protected bool isInit;
    public int GlobalID;
    public StateID currStateId = StateID.Born;
    public RoleModel RoleModel;
    public ChaAttr ConfigAttr;
    public ChaAttr CurrAttr;
    public GameObject Slider;
    public GameObject Shadow;
    public Animation anim;
    public Collider coll;
    public UnityEngine.AI.NavMeshAgent navAgent;
    /// <summary>
    /// Last fighter to land a hit, set by that fighter's AtkOk right before BeHurt. Die credits the
    /// kill to it.
    /// </summary>
    public ICharacter Attacker;
    public EquipType AttackerBallType;
    /// <summary>
    /// Kills this fighter has made, keyed by victim RoleType and then by the ball type used,
    /// mapping to a count. For example, two Banana kills with Freeze give {Banana: {Freeze: 2}}.
    /// </summary>
    public Dictionary<RoleType, Dictionary<EquipType, int>> MkilledDic = new Dictionary<RoleType, Dictionary<EquipType, int>>();
    private bool _beHurt;
    private bool isDie;

    protected FSMSystem fsm;
    /// <summary>
    /// After a hit the bar hides once hSliderTime counts down from 3 to 0. sliderTime is the value
    /// it is reset to after hiding.
    /// </summary>
    private float sliderTime = 3;
    private float hSliderTime = 3;
    private bool isSlider;

    private CharacterManager chaMng
    {
        get
        {
            return GameFacade.Instance.characterMng;
        }
    }
    private BattleSystem battleSystem
    {
        get
        {
            return GameFacade.Instance.gameMng.battleSystem;
        }
    }
    private AudioManager audioMng
    {
        get
        {
            return GameFacade.Instance.audioMng;
        }
    }
    public bool _BeHurt
    {
        get { return _beHurt; }
        set
        {
            _beHurt = value;
        }
    }
    public bool IsDie
    {
        get { return isDie; }
        set
        {
            isDie = value;
        }
    }
    /// <summary>
    /// 初始化父类
    /// </summary>
    public virtual void OnInit()
    {
        anim = GetComponent<Animation>();
        // Random spawn with x in -90..90 and z in 60..96. Banana spawns at a height of 50..80,
        // SplitCherry keeps its current position, and all others sit at y -5.
        float randomX = UnityEngine.Random.Range(-90f, 90f);
        float randomZ = UnityEngine.Random.Range(60f, 96f);
        float randomHeight = UnityEngine.Random.Range(50f, 80f);
        if (RoleModel.RoleType == RoleType.Banana)
        {
            transform.position = new Vector3(randomX, randomHeight, randomZ);
        }
        else if (RoleModel.RoleType != RoleType.SplitCherry)
        {
            transform.position = new Vector3(randomX, -5f, randomZ);
        }
        
        // The bar comes from the pool, so it is reset here: reparented under the battle panel's
        // slider panel, filled to 1, given the fighter's name and hidden until the first hit.
        GameObject slider = PoolTool.Instance.Spawn("Prefabs/Slider/", "Slider");
        slider.transform.SetParent(GameObject.Find("Canvas/BattlePanel(Clone)/SliderPanel").transform);
        Slider = slider;
        Slider.transform.Find("Back/Fill").GetComponent<UnityEngine.UI.Image>().fillAmount = 1;
        Slider.transform.Find("Back/Txt").GetComponent<UnityEngine.UI.Text>().text = RoleModel.Name;
        Slider.SetActive(false);
        // A fresh Rigidbody with mass 1 and drag 1 is added on every init.
        gameObject.AddComponent<Rigidbody>().mass = 1;
        gameObject.GetComponent<Rigidbody>().drag = 1;
        // Stats must exist before the state machine is built. isInit is set last, so OnUpdate does
        // nothing until both are ready.
        InitAttr();
        InitFSM();
        isInit = true;
    }
    private CapitalData capitalData
    {
        get
        {
            return GameFacade.Instance.dataMng.capitalData;
        }
    }

    private PlayerData playerData
    {
        get
        {
            return GameFacade.Instance.dataMng.playerData;
        }
    }
    /// <summary>
    /// 预值属性
    /// </summary>
    protected virtual void InitAttr()
    {
        // ConfigAttr and CurrAttr are built as two separate objects from the same RoleModel
        // values. BeHurt lowers only CurrAttr.Hp and divides it by ConfigAttr.Hp to get the bar
        // fill.
        ConfigAttr = new ChaAttr("无称号", playerData.GetPlayerGrade(1001), capitalData.GetPlayerCapital(CapitalType.Gold), capitalData.GetPlayerCapital(CapitalType.Diamond), capitalData.GetPlayerCapital(CapitalType.Coupon), playerData.GetPlayerExp(1001)
            , RoleModel.ID, RoleModel.RoleType, RoleModel.Name, RoleModel.Hp, RoleModel.PhyAtk, RoleModel.MagicAtk, RoleModel.PhyDef, RoleModel.MagicDef, RoleModel.AtkTimer, RoleModel.AtkRadius, RoleModel.MoveSpeed, RoleModel.Dec);
        CurrAttr = new ChaAttr("无称号", playerData.GetPlayerGrade(1001), capitalData.GetPlayerCapital(CapitalType.Gold), capitalData.GetPlayerCapital(CapitalType.Diamond), capitalData.GetPlayerCapital(CapitalType.Coupon), playerData.GetPlayerExp(1001)
            , RoleModel.ID, RoleModel.RoleType, RoleModel.Name, RoleModel.Hp, RoleModel.PhyAtk, RoleModel.MagicAtk, RoleModel.PhyDef, RoleModel.MagicDef, RoleModel.AtkTimer, RoleModel.AtkRadius, RoleModel.MoveSpeed, RoleModel.Dec);
    }
    /// <summary>
    /// 初始化FSM状态机
    /// </summary>
    private void InitFSM()
    {
        fsm = new FSMSystem();
        // The machine keeps a back reference to this fighter, which RemoveComponent reads.
        fsm._character = this;
        FSMState born = new Born(fsm);
        AddAllTransition(born);
        FSMState move = new Move(fsm);
        AddAllTransition(move);
        FSMState rote = new Rote(fsm);
        AddAllTransition(rote);
        FSMState idle = new Idle(fsm);
        AddAllTransition(idle);
        FSMState atk = new Atk(fsm);
        AddAllTransition(atk);
        FSMState fill = new Fill(fsm);
        AddAllTransition(fill);
        FSMState beHurt = new BeHurt(fsm);
        AddAllTransition(beHurt);
        FSMState spell = new Spell(fsm);
        AddAllTransition(spell);
        // Die is added without AddAllTransition, so no transition leads out of it.
        FSMState die = new Die(fsm);
        fsm.AddStates(born, idle, move, rote, atk, fill, beHurt, spell, die);
    }
    /// <summary>
    /// 状态之间的关系
    /// </summary>
    /// <param name="fsmState"></param>
    private void AddAllTransition(FSMState fsmState)
    {
        // Gives the state a transition to every other state, skipping its own ID, so any state can
        // reach any other directly.
        if (fsmState.ID != StateID.Born) fsmState.AddTransition(Transition.Born, StateID.Born);
        if (fsmState.ID != StateID.Idle) fsmState.AddTransition(Transition.Idle, StateID.Idle);
        if (fsmState.ID != StateID.Move) fsmState.AddTransition(Transition.Move, StateID.Move);
        if (fsmState.ID != StateID.Rote) fsmState.AddTransition(Transition.Rote, StateID.Rote);
        if (fsmState.ID != StateID.BeHurt) fsmState.AddTransition(Transition.BeHurt, StateID.BeHurt);
        if (fsmState.ID != StateID.Atk) fsmState.AddTransition(Transition.Atk, StateID.Atk);
        if (fsmState.ID != StateID.Fill) fsmState.AddTransition(Transition.Fill, StateID.Fill);
        if (fsmState.ID != StateID.Die) fsmState.AddTransition(Transition.Die, StateID.Die);
        if (fsmState.ID != StateID.Spell) fsmState.AddTransition(Transition.Spell, StateID.Spell);
    }
    /// <summary>
    /// 血条跟随
    /// </summary>
    protected void SliderFollow()
    {
        // Anchors the bar 5.2 units above the fighter's pivot and converts that point to the
        // panel's screen coordinates.
        Vector3 worldPos = new Vector3(transform.position.x, transform.position.y + 5.2f, transform.position.z);
        Vector3 vector = VectorTool.WorldToScreen(worldPos);

        if (Slider == null) return;
        // Points far off-screen (beyond ±1000 in x or ±700 in y) return early, which also pauses
        // the hide countdown until the fighter is back in range.
        if (Mathf.Abs(vector.x) > 1000 || Mathf.Abs(vector.y) > 700)
        {
            return;
        }
        
        // Counts down from the 3 seconds that BeHurt sets. Each new hit restarts it, so the bar
        // stays up until 3 seconds pass without a hit.
        if (isSlider)
        {
            hSliderTime -= Time.deltaTime;
            if (hSliderTime <= 0)
            {
                Slider.SetActive(false);
                hSliderTime = sliderTime;
                isSlider = false;
            }
        }
        if (!Slider.gameObject.activeSelf) return;
        Slider.transform.localPosition = vector;
    }
    /// <summary>
    /// OnInit之后执行的update
    /// </summary>
    public virtual void OnUpdate()
    {
        // Nothing runs before OnInit has finished, since fsm is null until then.
        if (!isInit) return;
        SliderFollow();
        fsm.Update(this);
    }
    /// <summary>
    /// 释放资源
    /// </summary>
    public virtual void OnRelease()
    {
        PoolTool.Instance.UnSpawn(Slider);
        // Removes a UI Shadow component from the shadow object before the object goes back to the
        // pool.
        if (Shadow != null) {
            UnityEngine.UI.Shadow uiShadow = Shadow.GetComponent<UnityEngine.UI.Shadow>();
            if (uiShadow != null) {
                Destroy(uiShadow);
            }
        }
        PoolTool.Instance.UnSpawn(Shadow);

        // Destroying these components takes effect at the end of the frame, so the lines below
        // still run. The object itself is pooled, not destroyed.
        RemoveComponent<ICharacter>();
        RemoveComponent<UnityEngine.AI.NavMeshAgent>();
        PoolTool.Instance.UnSpawn(gameObject);
        if (chaMng != null)
        {
            chaMng.RemoveCha(GlobalID);
        }

    }
    /// <summary>
    /// 出生
    /// </summary>
    public virtual void Born()
    {

    }
    /// <summary>
    /// 静止
    /// </summary>
    public virtual void Idle()
    {

    }
    /// <summary>
    /// 走动
    /// </summary>
    public virtual void Move()
    {

    }
    /// <summary>
    /// 转向
    /// </summary>
    public virtual void Rote()
    {

    }
    /// <summary>
    /// 攻击
    /// </summary>
    public virtual void Atk()
    {

    }
    /// <summary>
    /// 被攻击
    /// </summary>
    public virtual void BeHurt(float atkValue)
    {
        audioMng.PlayAudioEffect(MusicType.BeHurt,RoleModel.RoleType);
        // Each hit shows the bar and restarts its 3 second hide countdown.
        isSlider = true;
        hSliderTime = 3;
        if (Slider!=null)
        {
            Slider.SetActive(true);
        }
        _BeHurt = true;

        float currHp = CurrAttr.Hp;
        float configHp = ConfigAttr.Hp;

        // Damage is atk squared over (atk plus PhyDef). For example, atk 100 against PhyDef 100
        // removes 50 Hp, while against PhyDef 0 it removes the full 100.
        currHp -= atkValue * (atkValue / (atkValue + CurrAttr.PhyDef));
        CurrAttr.Hp = currHp;

        // Fraction of configured Hp left, e.g. 50 of 200 gives 0.25. Image.fillAmount clamps the
        // value to 0..1, so a negative result shows an empty bar.
        float fill = currHp / configHp;

        if (Slider != null)
        {
            Slider.transform.Find("Back/Fill").GetComponent<UnityEngine.UI.Image>().fillAmount = fill;
        }
    }
    /// <summary>
    /// 攻击成功
    /// </summary>
    /// <param name="otherChas"></param>
    public virtual void AtkOk(ICharacter[] otherChas = null)
    {
        // Attacker and AttackerBallType are set on each target before its BeHurt, so a later Die
        // credits this fighter and its current ball type. Each target takes this fighter's
        // CurrAttr.PhyAtk as damage.
        if (otherChas != null) {
            foreach (ICharacter item in otherChas)
            {
                item.Attacker = this;
                item.AttackerBallType = AttackerBallType;
                item.BeHurt(CurrAttr.PhyAtk);
            }
        }
    }
    /// <summary>
    /// 释放技能
    /// </summary>
    public virtual void Spell()
    {

    }
    /// <summary>
    /// 死亡
    /// </summary>
    public virtual void Die()
    {
        audioMng.PlayAudioEffect(MusicType.Die, RoleModel.RoleType); 
        // Adds one to the attacker's count for this victim's RoleType and the recorded ball type,
        // creating the inner table on the first kill of that role. If the existing inner table is
        // null, nothing is recorded.
        if (Attacker.MkilledDic!=null) {
            if (!Attacker.MkilledDic.ContainsKey(CurrAttr.RoleType)) {
                Dictionary<EquipType, int> ballDic = new Dictionary<EquipType, int>();
                ballDic.Add(AttackerBallType, 1);
                Attacker.MkilledDic.Add(CurrAttr.RoleType, ballDic);
            }
            else {
                if (Attacker.MkilledDic[CurrAttr.RoleType] != null) {
                    Dictionary<EquipType, int> ballDic = Attacker.MkilledDic[CurrAttr.RoleType];
                    if (ballDic.ContainsKey(AttackerBallType)) {
                        ballDic[AttackerBallType]++;
                    }
                    else
                    {
                        ballDic.Add(AttackerBallType, 1);
                    }
                    Attacker.MkilledDic[CurrAttr.RoleType] = ballDic;
                }
            }
        }

        // Every death handled here adds one to the player's MkillCount, whichever fighter was the
        // attacker.
        Player player = chaMng.GetPlayer() as Player;
        player.MkillCount += 1;

        chaMng.RemoveCha(GlobalID);
        battleSystem.ShowRoleTIcon();
        OnRelease();
    }



    #region 内部方法实现

    #region MonoBehaviour
    protected virtual void Start()
    {
        OnInit();
    }

    protected virtual void Update()
    {
        OnUpdate();
    }
    protected virtual void OnDestroy()
    {
    }
    /// <summary>
    /// Keeps only the most recent trigger collider, overwriting the previous one.
    /// </summary>
    protected virtual void OnTriggerEnter(Collider coll)
    {
        this.coll = coll;
    }
    #endregion
    /// <summary>
    ///移除组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public void RemoveComponent<T>() where T : UnityEngine.Object
    {
        // Looks the component up through fsm._character, which InitFSM sets to this fighter, so
        // this needs OnInit to have run.
        T t = fsm._character.GetComponent<T>();
        if (t != null)
        {
            Destroy(t);
        }
    }
    /// <summary>
    /// 动画的播放
    /// </summary>
    /// <param name="animStr"></param>
    /// <param name="isloop"></param>
    public void PlayAnim(string animStr, bool isloop = true)
    {
        // A missing clip is ignored. Otherwise the method crossfades to the clip and sets the
        // Animation component's wrap mode to loop or to play once.
        if (anim.GetClip(animStr))
        {
            anim.CrossFade(animStr);
            if (isloop)
            {
                anim.wrapMode = WrapMode.Loop;
            }
            else
            {
                anim.wrapMode = WrapMode.Once;
            }
        }
    }
    /// <summary>
    /// 获动画长度
    /// </summary>
    /// <param name="animStr"></param>
    /// <returns></returns>
    public float GetAnimLenth(string animStr)
    {
        // Falls back to 1 second and logs a warning when there is no Animation component or no
        // clip with that name.
        if (anim != null && anim.GetClip(animStr))
        {
            return anim.GetClip(animStr).length;
        }
        else
        {
            Debuger.LogWarning("没有" + animStr + "动画");
            return 1;
        }
    }

    #endregion
}

/// <summary>
/// Plain stat record. The constructor copies its 18 arguments into fields by position, so callers
/// must pass them in the declared order.
/// </summary>
public class ChaAttr
{
    /// <summary>
    /// 称号
    /// </summary>
    public string Title;
    /// <summary>
    /// 级别
    /// </summary>
	public int Grade;
    /// <summary>
    /// 金币
    /// </summary>
	public int Gold;
    /// <summary>
    /// 钻石
    /// </summary>
	public int Diamond;
    /// <summary>
    /// 券
    /// </summary>
	public int Coupon;
    /// <summary>
    /// 经验
    /// </summary>
	public int Exp;
    /// <summary>
    /// 配制表ID
    /// </summary>
	public int ID;
    /// <summary>
    /// 英雄类型
    /// </summary>
	public RoleType RoleType;
    /// <summary>
    /// 姓名
    /// </summary>
	public string Name;
    /// <summary>
    /// 生命值
    /// </summary>
	public float Hp;
    /// <summary>
    /// 物理攻击
    /// </summary>
	public int PhyAtk;
    /// <summary>
    /// 魔法攻击
    /// </summary>
	public int MagicAtk;
    /// <summary>
    /// 物理防御
    /// </summary>
	public int PhyDef;
    /// <summary>
    /// 魔法防御
    /// </summary>
	public int MagicDef;
    /// <summary>
    /// 攻击的时间
    /// </summary>
	public int AtkTimer;
    /// <summary>
    /// 攻击的距离
    /// </summary>
	public int AtkRadius;
    /// <summary>
    /// 移动的速度
    /// </summary>
	public int MoveSpeed;
    /// <summary>
    /// 句子
    /// </summary>
	public string Dec;

    public ChaAttr(string Title,
int Grade,
int Gold,
int Diamond,
int Coupon,
int Exp,
int ID,
RoleType RoleType,
string Name,
float Hp,
int PhyAtk,
int MagicAtk,
int PhyDef,
int MagicDef,
int AtkTimer,
int AtkRadius,
int MoveSpeed,
string Dec)
    {
        this.Title = Title;
        this.Grade = Grade;
        this.Gold = Gold;
        this.Diamond = Diamond;
        this.Coupon = Coupon;
        this.Exp = Exp;
        this.ID = ID;
        this.RoleType = RoleType;
        this.Name = Name;
        this.Hp = Hp;
        this.PhyAtk = PhyAtk;
        this.MagicAtk = MagicAtk;
        this.PhyDef = PhyDef;
        this.MagicDef = MagicDef;
        this.AtkTimer = AtkTimer;
        this.AtkRadius = AtkRadius;
        this.MoveSpeed = MoveSpeed;
        this.Dec = Dec;
    }
}
