/*
 * Drives the first-person player. It attaches the main camera to itself, counts the battle's
 * enemies, and each frame ends the attack cooldown and checks for a win. Two weapons, Big and
 * Bomb, each keep a clip count (the S fields) and a reserve count (the B fields), parsed from the
 * equipment's Capacity string in SetPlayerEquip. Atk spends one clip round through UseECap,
 * launches a pooled snowball either straight or through CurveTool, and starts a cooldown that
 * OnUpdate ends; an empty clip triggers a timed reload that moves rounds from reserve to clip.
 * BeHurt removes defence-scaled health and then either opens the relive panel or calls Die, which
 * reports a loss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DebugTool;
public class Player : ICharacter
{
    /// <summary>
    /// Cleared after each fired shot and set again by OnUpdate once helpAtkTimer reaches atkTimer;
    /// Atk fires nothing while it is false.
    /// </summary>
    private bool isCanAtk=true;

    private Transform _player;
    private Transform _camera;

    /// <summary>
    /// Read once in OnInit, so the screen-centre rays use the screen size from that moment.
    /// </summary>
    private float screenX;
    private float screenY;

    private float speedX = 0.5f;
    private float speedY = 0.3f;
    public EquipModel currEquip;

    /// <summary>
    /// Cooldown length, copied from the current weapon on every Atk call; helpAtkTimer counts up
    /// toward it while isFrie is true.
    /// </summary>
    private float atkTimer;
    private float helpAtkTimer;
    private bool isFrie;


    /// <summary>
    /// These properties look up the shared managers on every access rather than caching them.
    /// </summary>
    private AudioManager audioMng{ get { return GameFacade.Instance.audioMng; } }
    private UIManager uiMng { get { return GameFacade.Instance.uiMng; } }
    private BattleSystem battleSystem { get { return GameFacade.Instance.gameMng.battleSystem; } }
    private CharacterManager chaMng { get { return GameFacade.Instance.characterMng; } } 
    private List<EquipModel> equipModels = new List<EquipModel>();

    private GameObject bigSnowBall;
    private GameObject bombSnowBall;

    /// <summary>
    /// lineSpeed is the velocity change given to a Big ball; curveSpeed is handed to CurveTool for
    /// Bomb shots.
    /// </summary>
    private float lineSpeed = 100;
    private float curveSpeed = 50;

    public int AllRoleCount
    {
        get { return allRoleCount; }
        set { allRoleCount = value; }
    }
    /// <summary>
    /// Total enemies in the battle, summed in OnInit; once MkillCount reaches it outside endless
    /// mode, the player wins.
    /// </summary>
    private int allRoleCount;

    /// <summary>
    /// 猪脚的击杀个数
    /// </summary>
    public int MkillCount;
    /// <summary>
    /// Stops BattleOver(true) from being called again on later frames.
    /// </summary>
    private bool isWin;

    public float liveTime;//猪脚活着的时间

    public int ConfBigBCap;//大炮弹药库弹夹配置
    public int ConfBigSCap;
    public int ConfBombBCap;//魔术炸弹弹药库弹夹配置
    public int ConfBombSCap;

   /// <summary>
   /// Current counts start equal to the config values; firing lowers the clip and reloading moves
   /// rounds from reserve to clip.
   /// </summary>
   public int CurBigBCap;//大炮弹药库弹夹当前数值
    public int CurBigSCap;
    public int CurBombBCap;//魔术炸弹弹药库弹夹当前数值
    public int CurBombSCap;

    /// <summary>
    /// Looked up under the main camera on every access; the recoil tweens move these local
    /// positions.
    /// </summary>
    public Transform bigEquipTran { get { return Camera.main.transform.Find("BigPos/Pos"); } }
    public Transform bombEquipTran { get { return Camera.main.transform.Find("BombPos/Pos"); } }

    private EquipModel bigEquip;
    private EquipModel bombEquip;

    /// <summary>
    /// While true, Atk returns before firing; only HardReload called with isCanAtk false sets it.
    /// </summary>
    private bool reloading;
    private const float reloadTime=1f;

    public int reliveIndex;
    public bool isPushRelivePanel;

    public override void OnInit()
    {
        // The player is moved to the camera's position before the camera is parented to it, so the
        // camera keeps its place and afterwards follows the player.
        _player = this.transform;
        screenX = Screen.width;
        screenY = Screen.height;
        _camera = GameObject.Find("MainCamera").transform;
        _player.position = _camera.position;
        _camera.SetParent(_player);
        this.InitAttr();
        //-------所有角色个数
        foreach (var item in chaMng.GetAllBattleCurTCha())
        {
            // Adds every per-type count, e.g. counts of 3 and 5 give 8 enemies to defeat.
            this.allRoleCount += item.Value;
        }
        // OnUpdate skips the cooldown and win checks until this is set.
        this.isInit = true;
    }

    public override void OnUpdate()
    {
        // Runs ahead of the isInit check, so time is counted even before initialisation.
        liveTime += Time.deltaTime;
        if (!isInit)
            return;
        //----------------上枪帮帮情节
        if (isFrie)
        {
            helpAtkTimer += Time.deltaTime;
            // Example: an AtkTimer of 0.5 means about half a second of frames after a shot before
            // isCanAtk is true again.
            if (helpAtkTimer >= atkTimer)
            {
                helpAtkTimer = 0;
                isCanAtk = true;
                isFrie = false;
            }
        }
  //----------------检查击杀个数

      if(ClassInstanceBase<MediaTool>.Instance.battleType==BattleType.EndLess)
          return;
        // In endless mode the method has already returned, so this check never runs there;
        // disabling the collider on a win stops further hits.
        if (MkillCount>=AllRoleCount&&!isWin)
        {
            GetComponent<SphereCollider>().enabled = false;
            battleSystem.BattleOver(true);
            isWin = true;
        }
    }

    public override void OnRelease()
    {
        
    }

    public override void Born()
    {
        
    }

    public override void Idle()
    {
        
    }

    /// <summary>
    /// 主角移动;走直线
    /// </summary>
    public override void Move()
    {
        base.Move();
    }

    /// <summary>
    /// 主角旋转
    /// </summary>
    public override void Rote()
    {
        base.Rote();
    }

    /// <summary>
    /// 设置角色的武器
    /// </summary>
    public void SetPlayerEquip(EquipModel equipModel)
    {
        // Every piece of equipment goes into equipModels whatever its type; only Big and Bomb also
        // set ammo.
        equipModels.Add(equipModel);
        switch (equipModel.EquipType)
        {
            case EquipType.Big:
                bigEquip = equipModel;
                // Capacity is read as "clip|reserve": "10|30" gives a clip of 10 and a reserve of
                // 30, both starting full. A missing '|' or a non-number makes the parsing throw.
                string[] strs=bigEquip.Capacity.Split('|');
                ConfBigBCap = int.Parse(strs[1]);
               ConfBigSCap = int.Parse(strs[0]);
                CurBigBCap = ConfBigBCap;
                CurBigSCap = ConfBigSCap;
                break;
            case EquipType.Bomb:
                bombEquip = equipModel;
                string[] strs2 = bombEquip.Capacity.Split('|');
                ConfBombBCap = int.Parse(strs2[1]);
                ConfBombSCap= int.Parse(strs2[0]);
                CurBombBCap = ConfBombBCap;
                CurBombSCap = ConfBombSCap;
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Spends one clip round and returns true; with an empty clip it plays the error sound, shows a
    /// message and returns false, leaving the counts unchanged.
    /// </summary>
    bool UseECap(EquipType equipType)
    {
        switch (equipType)
        {
            case EquipType.Big:
                if (CurBigSCap > 0)
                {
                    CurBigSCap--;
                    return true;
                }
                else
                {
                    this.audioMng.PlayAudioEffect(MusicType.WeaponError);
                    MessageTool.ShowMessage("弹夹已空", ColorType.White, 0.5f, 1);
                    return false;
                }
            case EquipType.Bomb:
                if (CurBombSCap > 0)
                {
                    CurBombSCap--;
                    return true;
                }
                else
                {
                    this.audioMng.PlayAudioEffect(MusicType.WeaponError);
                    MessageTool.ShowMessage("弹夹已空", ColorType.White, 0.5f, 1);
                    return false;
                }
            default:
                Debuger.LogError("没有指定武器，不可以走这里");
                return false;
        }
    }

    /// <summary>
    /// 手动装弹
    /// </summary>
    public void HardReload(EquipType equipType,bool isCanAtk=true)
    {
        // When called with isCanAtk false (the auto-reload from Atk), firing is blocked until the
        // timer callback runs; a manual call with the default true leaves firing allowed during
        // the wait.
        reloading = !isCanAtk;//上子弹时不可以开枪
        MessageTool.ShowMessage("上子弹中...", ColorType.Green, 1f, 2);
        // The ammo transfer happens only after reloadTime, one second, through the timer tool's
        // callback.
        UnityInstanceBase<TimerTool>.Instance.Invoke(reloadTime,()=> {

            ReLoadECap(equipType);
            reloading = false;//停止上子弹
        });
    }
    /// <summary>
    /// 装弹
    /// </summary>
    private void ReLoadECap(EquipType equipType)
    {
        // Fills the clip up to its configured size from the reserve; an empty reserve or a full
        // clip only shows a message.
        switch (equipType)
        {
            case EquipType.Big:
                if (CurBigBCap <= 0)
                {
                    MessageTool.ShowMessage("弹药库已经空了", ColorType.White, 0.5f, 1);
                    return;
                }
                // Example: clip size 10, clip 3, reserve 5. The need of 7 exceeds the reserve, so
                // the clip becomes 8 and the reserve 0; with a reserve of 20, the clip becomes 10
                // and the reserve 13.
                int needBullet = ConfBigSCap - CurBigSCap;
                if (needBullet<=0)
                {
                    MessageTool.ShowMessage("弹夹已满", ColorType.White, 0.5f, 1);
                    return;
                }
                if (needBullet<= CurBigBCap)
                {
                    CurBigBCap -= needBullet;
                    CurBigSCap += needBullet;
                }
                else
                {
                    CurBigSCap += CurBigBCap;
                    CurBigBCap = 0;
                }
                break;
            case EquipType.Bomb:
                if (CurBombBCap <= 0)
                {
                    MessageTool.ShowMessage("弹药库已经空了", ColorType.White, 0.5f, 1);
                    return;
                }
                // Same rule as the Big case, applied to the Bomb counts.
                int needBullet2 = ConfBombSCap - CurBombSCap;
                if (needBullet2 <= 0)
                {
                    MessageTool.ShowMessage("弹夹已满", ColorType.White, 0.5f, 1);
                    return;
                }
                if (needBullet2 <= CurBombBCap)
                {
                    CurBombBCap -= needBullet2;
                    CurBombSCap += needBullet2;
                }
                else
                {
                    CurBombSCap += CurBombBCap;
                    CurBombBCap = 0;
                }
                break;
            default:
                break;
        }
    }

    public override void Atk()
    {
        if (IsDie)
            return;
        // Set on every call, even while the cooldown runs or a reload blocks the shot, and the
        // cooldown length is refreshed from currEquip each time.
        isFrie = true;
        atkTimer = currEquip.AtkTimer;

        // Attack power is copied from the current weapon, so hits use its PhyAtk.
        CurrAttr.PhyAtk = currEquip.PhyAtk;
        if (isCanAtk)
        {
            if (reloading)
            {
                return;
            }
            GameObject ball = null;
            GameObject equipObj = null;
            switch (currEquip.EquipType)
            {
                case EquipType.Big:
                    // An empty clip starts an automatic reload that blocks firing, and the method
                    // returns before isCanAtk is cleared, so no cooldown begins.
                    if (!UseECap(EquipType.Big))
                    {
                        MessageTool.ShowMessage("自动装弹...", ColorType.White, 0.5f,1f);
                        HardReload(currEquip.EquipType, false);
                        return;
                    }
                    //后坐力
                    bigEquipTran.DOLocalMoveZ(-0.5f, 0.2f).OnComplete(() => {
                        bigEquipTran.DOLocalMoveZ(0, 0.2f);
                    });

                    this.audioMng.PlayAudioEffect(MusicType.BigEquip);
                    // The pooled prefab name is the base name followed by EpuipId.
                    bigSnowBall = UnityInstanceBase<PoolTool>.Instance.Spawn("Prefabs/SnowBall/", "SnowBall" + currEquip.EpuipId);
                    ball = bigSnowBall;
                    equipObj = battleSystem.GetCreateEquipObj(currEquip.EquipType);
                    // Each spawned ball gets a new Rigidbody and BigBall; gravity is off, so it
                    // flies in a straight line.
                    Rigidbody ballRigidbody = ball.AddComponent<Rigidbody>();
                    BigBall bigBall= ball.AddComponent<BigBall>();
                    bigBall.MCha = this;
                    bigBall.Mtype = EquipType.Big;
                    ballRigidbody.useGravity = false;
                    ball.transform.position = equipObj.transform.Find("Model/FriePos").position;

                    // The direction comes from a ray through the screen centre, so the ball
                    // travels where the crosshair points, at lineSpeed.
                    Vector3 dir = RayValue().normalized;
                    ballRigidbody.AddForce(dir * lineSpeed, ForceMode.VelocityChange);
                    break;
                case EquipType.Bomb:
                    if (!UseECap(EquipType.Bomb))
                    {
                        MessageTool.ShowMessage("自动装弹...",ColorType.White, 0.5f,1f);
                        HardReload(currEquip.EquipType, false);
                        return;
                    }
                    //后坐力

                    bombEquipTran.DOLocalMoveZ(-0.1f, 0.5f).OnComplete(() =>
                    {
                        bombEquipTran.DOLocalMoveZ(0, 0.5f);
                    });
                    bombEquipTran.DOLocalMoveY(-0.1f, 0.5f).OnComplete(() =>
                    {
                        bombEquipTran.DOLocalMoveY(0, 0.5f);
                    });
                    this.audioMng.PlayAudioEffect(MusicType.BigEquip);
                    bombSnowBall = UnityInstanceBase<PoolTool>.Instance.Spawn("Prefabs/SnowBall/", "SnowBall" + currEquip.EpuipId);
                    ball = bombSnowBall;
                    equipObj = battleSystem.GetCreateEquipObj(currEquip.EquipType);
                    Rigidbody ballRigidbody2 = ball.AddComponent<Rigidbody>();
                    BombBall bombBall = ball.AddComponent<BombBall>();
                    bombBall.MCha = this;
                    bombBall.Mtype = EquipType.Bomb;
                    ballRigidbody2.useGravity = false;
                    ball.transform.position = equipObj.transform.Find("Model/FriePos").position;


                    // Bomb balls get no force; CurveTool receives the ball, the raycast hit point
                    // and curveSpeed.
                    CurveTool.Instance.AtkFrie(ball.transform, HitValue(), curveSpeed);
                    break;
                default:
                    break;
            }
            // Reached only after a ball is fired or for an unlisted weapon type; this starts the
            // cooldown that OnUpdate ends.
            this.isCanAtk = false;
        }
        else
        {
            Debuger.Log("攻击冷却间隔还没到;不可以攻击");
        }
       
    }

    public override void AtkOk(ICharacter[] otherChas=null)

    {
        base.AtkOk(otherChas);
}


    /// <summary>
    /// 主角受击时刷新玩家状态面板;UI
    /// </summary>
    /// <param name="atkValue"></param>
    public override void BeHurt(float atkValue)
    {
        this.audioMng.PlayAudioEffect(MusicType.PlayerBurt);
        uiMng.GetPanel<BattlePanel>(PanelType.BattlePanel).SetBeHurtEffect();
        float hp = CurrAttr.Hp;
        float confighp = this.ConfigAttr.Hp;
        // Defence shrinks the damage: attack 20 against PhyDef 20 removes 20 * 20/40 = 10 Hp,
        // while PhyDef 0 takes the full 20.
        hp -= atkValue * (atkValue / (atkValue + CurrAttr.PhyDef));
        CurrAttr.Hp = hp;
        // Health fraction for the UI bar, e.g. 40 of 100 gives 0.4; it can drop below zero.
        float fill=hp / confighp;
        uiMng.GetPanel<BattlePanel>(PanelType.BattlePanel).SetPlayerFillImg(fill);
        // Acts only on a lethal hit while alive and while the relive panel has not been pushed:
        // reliveIndex 0 opens the relive panel, and any other value calls Die.
        if (CurrAttr.Hp <= 0&&!this.IsDie&&!isPushRelivePanel)
        {
            if (reliveIndex == 0)
                uiMng.PushPanel(PanelType.RelivePanel);
            else
                this.Die();
        }
    }
    //射线检测

    private Vector3 HitValue()
    {
        Vector3 v;
        // Casts from the screen centre up to 300 units; with no hit the method returns the point
        // 300 units along the ray.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenX/2, screenY/2));//屏幕射线到地面的射线
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 300))
        {
            v = hit.point;//实际的三维坐标
        }
        else
        {
            v = ray.GetPoint(300);
        }
        return v;
    }
    /// <summary>
    /// Uses only the direction of the centre ray and makes no physics cast.
    /// </summary>
    private Vector3 RayValue()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(screenX / 2, screenY / 2));//屏幕射线到地面的射线
        return ray.direction;
    }
    /// <summary>
    /// 猪脚死了
    /// </summary>
    public override void Die()
    {
        // The loss is reported after the Die animation's length, but the collider is disabled and
        // IsDie is set at once, so no further hits or shots happen.
        float time=this.GetAnimLenth("Die");
        UnityInstanceBase<TimerTool>.Instance.Invoke(time, () => {
            battleSystem.BattleOver(false);
        });
        Debuger.LogWarning("猪脚死了;游戏失败。。。。。。。。。。。");
        GetComponent<SphereCollider>().enabled = false;
        IsDie = true;
    }
}
