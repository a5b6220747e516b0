/*
 * Runs one battle. StartBattle spawns enemies in timed waves from stage config, either once
 * through or as a repeating endless loop. It also mounts dressed equipment on the camera and
 * player and schedules supply boxes. Every delay goes through TimerTool.Invoke, and stageRoleList,
 * waveIndex and endLessRepeat are shared between the wave methods. BattleOver records the result
 * and opens CastPanel. Clear removes characters first, then role data, then pools and timers.
 */
using System.Collections.Generic;
using DebugTool;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleSystem : ISystem
{
    AudioManager audioMng { get { return UnityInstanceBase<GameFacade>.Instance.audioMng; } }
    RoleData roleData { get { return UnityInstanceBase<GameFacade>.Instance.dataMng.roleData; } }
    SupplyData supplyData { get { return UnityInstanceBase<GameFacade>.Instance.dataMng.supplyData; } }
    CharacterSystem characterSystem { get { return gameMng.characterSystem; } }
    CharacterManager characterMng { get { return UnityInstanceBase<GameFacade>.Instance.characterMng; } }
    StageData stageData { get { return UnityInstanceBase<GameFacade>.Instance.dataMng.stageData; } }
    BagData bagData { get { return UnityInstanceBase<GameFacade>.Instance.dataMng.bagData; } }
    UIManager uiMng { get { return UnityInstanceBase<GameFacade>.Instance.uiMng; } }
    /// <summary>
    /// Written by BattleOver so that the result can be read later.
    /// </summary>
    public bool IsWin;

    /// <summary>
    /// One dictionary per wave, mapping role id to spawn count. The list is reversed after loading
    /// because the wave methods count their index down.
    /// </summary>
    private List<Dictionary<int, int>> stageRoleList;


    /// <summary>
    /// waveTime is the seconds between waves, and cloneTime is the spacing between single spawns
    /// inside a wave.
    /// </summary>
    private float waveTime = 16f;
    private float cloneTime = 5f;

    /// <summary>
    /// BoxBornTime is the interval of the repeating supply timer, BoxIndex is the number of rounds
    /// left, and oneTime is the delay before a box appears.
    /// </summary>
    private float BoxBornTime = 30;
    private float oneTime = 3;
    private float BoxIndex = 3f;
    private int waveIndex = 1;

    private int helpCount;
    //存放关卡装备组等等
    Dictionary<EquipType, EquipModel> CreateEquipDic;
    Dictionary<EquipType, GameObject> CreateEquipObjDic;

    /// <summary>
    /// While the battle holds this many characters or more, the endless loop skips starting another
    /// wave.
    /// </summary>
    private int endLessMaxCount = 60;
    //无尽模式循环克隆的重复计时
    private System.Action endLessRepeat;

    public BattleSystem()
    {
    }

    public override void OnInit()
    {
        base.OnInit();

    }

    public override void OnUpdate()
    {
        
    }



    public override void OnRelease()
    {
        base.OnRelease();
    }

    /// <summary>
    /// Endless mode ignores stageId and always reads group 0.
    /// </summary>
    public void StartBattle(int stageId = 0, BattleType battleType = BattleType.Stage)
    {
        switch (battleType)

        {

            case BattleType.Stage:
                //创建配置的敌人
                CreateStageRole(stageId);
                break;

            case BattleType.EndLess:
                CreateEndLessRole(0);
                break;
        }

        //创建装备
        CreateEquip();

        //创建补给箱
        CreateSupplyBox();

    }

    /// <summary>
    /// The timer is registered with the repeat flag, so the callback fires every 30 seconds until
    /// BoxIndex drops from 3 to 0.
    /// </summary>
    private void CreateSupplyBox()
    {
        var supplyDic = supplyData.GetSupplyConfig();
        BoxIndex = 3f;
        UnityInstanceBase<TimerTool>.Instance.Invoke(BoxBornTime, () =>
         {
             if (BoxIndex <= 0)
             {
                 return;
             }
             //随机 展示类型
             int ranIndex = Random.Range(0, 2);
             int index = 1;
             if (null == supplyDic) return;
             foreach (var item in supplyDic)
             {
                 if (ranIndex == 2)
                 {
                     break;
                 }
                 if (ranIndex == 1)
                 {
                     ranIndex++;
                 }

                 if (ranIndex == 0)
                 {
                     ranIndex = 1;
                     continue;
                 }

                 UnityInstanceBase<TimerTool>.Instance.Invoke(oneTime * index, () =>
                 {
                     GameObject boxObj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/SupplyBox/SupplyBox" + item.Key));
                     boxObj.AddComponent<SupplyBox>().supplyModel = item.Value;
                 });
                 index++;
             }
             BoxIndex--;
         }, true);
    }
    
    
    
    private void CreateEquip()
    {
        int[] dressEquips = bagData.GetDressEquipIds();
        var equipConfig = bagData.GetEquipConfig();
        if (null == dressEquips) return;

        // The reset comes after the null check, so with nothing dressed the previous battle's
        // dictionaries are left in place.
        CreateEquipDic = null;
        CreateEquipObjDic = null;

        foreach (var id in dressEquips)
        {
            CreateEquip(equipConfig[id]);
        }
    }

    /// <summary>
    /// May return null before any equipment has been created.
    /// </summary>
    public Dictionary<EquipType, EquipModel> GetCreateEquip()
    {
        return CreateEquipDic;
    }
    public GameObject GetCreateEquipObj(EquipType equipType)
    {
        // Throws KeyNotFoundException for a type that was not created this battle.
        return CreateEquipObjDic[equipType];
    }


    /// <summary>
    /// Only Big and Bomb items get a model and reach the player; other types return after the
    /// dictionaries are ensured. The prefab path joins the type name and EpuipId, and the parent is
    /// the main camera's "&lt;type&gt;Pos/Pos" child. Two dressed items of one type make Add throw.
    /// </summary>
    private void CreateEquip(EquipModel equipModel)
    {
        if (null == CreateEquipDic)
        {
            CreateEquipDic = new Dictionary<EquipType, EquipModel>();
        }
        if (null == CreateEquipObjDic)
        {
            CreateEquipObjDic = new Dictionary<EquipType, GameObject>();
        }
        if (equipModel.EquipType != EquipType.Big && equipModel.EquipType != EquipType.Bomb) return;
        GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Equip/"+equipModel.EquipType+ equipModel.EpuipId),
            Camera.main.transform.Find(equipModel.EquipType+"Pos/Pos"));
        CreateEquipObjDic.Add(equipModel.EquipType, obj);
        // Zeroing the local transform seats the model exactly on its camera anchor.
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;

        CreateEquipDic.Add(equipModel.EquipType, equipModel);
        Player player = characterMng.GetPlayer() as Player;
        player.SetPlayerEquip(equipModel);
    }

    //创建关卡敌人组
    private void CreateStageRole(int stageId)
    {
        characterSystem.CreateRole(1001);
        waveIndex = 1;
        stageRoleList = stageData.GetStageRoleGroup(stageId);
        // StageWave indexes from Count-1 down to 0, so reversing makes the config's first group
        // spawn first. For example, [g0,g1,g2] becomes [g2,g1,g0], and index 2 is g0.
        stageRoleList.Reverse();
        StageWave(stageRoleList.Count);

    }





    /// <summary>
    /// Decrements, spawns that wave, then calls itself after waveTime. Three waves start at 0, 16
    /// and 32 s, and the call at 48 s only logs completion.
    /// </summary>
    void StageWave(int waveCount)
    {
        waveCount--;
        if (waveCount < 0)
        {
            Debuger.LogWarning("所有波克隆结束");
            return;
        }
        RoleClone(waveCount);
        UnityInstanceBase<TimerTool>.Instance.Invoke(waveTime, () =>
        {
            Debuger.LogWarning("我执行了？？？？？？？？？？？？？？？？？");
            StageWave(waveCount);
        });
    }
    /// <summary>
    /// Makes sure BattlePanel exists, pushing it if GetPanel returns null, before showing the wave
    /// number. Each spawn is delayed by cloneTime*i plus cloneTime times the units already
    /// scheduled. For {A:2, B:1}, A spawns at 5 and 10 s and B at 15 s.
    /// </summary>
    void RoleClone(int waveCount)
    {
        if (waveCount < 0)
            return;
        Debuger.LogWarning("---------------------第" + waveIndex + "波 +++开始-----------------------");
        BattlePanel panel = uiMng.GetPanel<BattlePanel>(PanelType.BattlePanel);
        if(panel != null)
        {
            panel.SetWaveTxt(waveIndex);
        }
        else
        {
            uiMng.PushPanel(PanelType.BattlePanel);
            uiMng.GetPanel<BattlePanel>(PanelType.BattlePanel).SetWaveTxt(waveIndex);
        }
        
        Dictionary<int, int> stagerole = stageRoleList[waveCount];
        int everyIndex = 0;
        foreach (var role in stagerole)
        {
            for (int i = 1; i <= role.Value; i++)
            {
                float cloneDelay = cloneTime * i;
                UnityInstanceBase<TimerTool>.Instance.Invoke(cloneDelay + everyIndex * cloneTime, () =>
                {
                    helpCount++;
                    characterSystem.CreateRole(role.Key);
                });
            }
            everyIndex += role.Value;
        }
        waveIndex++;
    }


    //创建无尽敌人
    private void CreateEndLessRole(int stageId = 0)
    {
        characterSystem.CreateRole(1001);
        waveIndex = 1;
        var config = stageData.GetStageRoleDic(0);
        stageRoleList = stageData.GetStageRoleGroup(stageId);
        stageRoleList.Reverse();
        EndlessWave(stageRoleList.Count, stageRoleList.Count);
    }
    /// <summary>
    /// Works like StageWave, but when the waves run out it registers endLessRepeat as a repeating
    /// timer every waveTime instead of stopping.
    /// </summary>
    void EndlessWave(int length, int waveCount)
    {
        waveCount--;
        if (waveCount == -1)
        {
            endLessRepeat = () =>
            {

                CancleEndlessWave(length, waveCount);
            };
            UnityInstanceBase<TimerTool>.Instance.Invoke(waveTime, endLessRepeat, true);


            Debuger.LogWarning("-------------****【无尽模式，所有波克隆结束，接着循环克隆 看数量】****-------------------");
            return;
            
        }
        RoleClone(waveCount);
        UnityInstanceBase<TimerTool>.Instance.Invoke(waveTime, () =>
        {
            EndlessWave(length, waveCount);
        });
    }

    /// <summary>
    /// Called on every repeat tick. Outside the battle scene it cancels itself. At or above
    /// endLessMaxCount it skips this tick while the timer keeps firing. Otherwise it removes the
    /// repeat and replays all waves, and the new chain registers a fresh repeat when it ends.
    /// </summary>
    void CancleEndlessWave(int length, int waveCount)
    {
        int sceneIndex = SceneManager.GetActiveScene().buildIndex;
        if (sceneIndex != (int)SceneType.BattleScene)
        {
            UnityInstanceBase<TimerTool>.Instance.Remove(endLessRepeat);
            return;
        }
        int curCountNow = characterMng.GetAllBattleCha().Count;
        if (curCountNow >= endLessMaxCount)
        {
            Debuger.LogWarning("-------------****【无尽模式 数量NO不可以克隆】****-------------------");
            return;
        }

        Debuger.LogWarning("-------------****【无尽模式 循环克隆 数量OK可以克隆】****-------------------");
        //重新开始的波次链结束时会再加一个重复计时
        UnityInstanceBase<TimerTool>.Instance.Remove(endLessRepeat);
        // Restarts from the top index so the first group plays again. For example, length 3 gives
        // index 2.
        waveCount = length - 1;
        RoleClone(waveCount);
        UnityInstanceBase<TimerTool>.Instance.Invoke(waveTime, () =>
        {
            EndlessWave(length, waveCount);
        });
    }

    public void ShowRoleTIcon()
    {
        // GetPanel must return the open BattlePanel here; a null result throws.
        uiMng.GetPanel<BattlePanel>(PanelType.BattlePanel).ShowRoleIcon();
    }

    public void BattleOver(bool isWin)
    {
        // Both outcomes open CastPanel; they differ only in the sound and the log line.
        IsWin = isWin;
        if (isWin)
        {
            Debuger.LogWarning("-------------------游戏胜利-------------------");

            audioMng.PlayAudioEffect(MusicType.StageWin);
            uiMng.PushPanel(PanelType.CastPanel);
        }
        else
        {
            Debuger.LogWarning("-------------------游戏失败-------------------");

            audioMng.PlayAudioEffect(MusicType.StageLose);
            uiMng.PushPanel(PanelType.CastPanel);
        }
    }

    public void Clear()
    {
        //先执行
        characterMng.ClearCha();
        //后执行
        characterSystem.ClearAllRole();

        UnityInstanceBase<PoolTool>.Instance.Clear();
        UnityInstanceBase<TimerTool>.Instance.Clear();
    }
}
