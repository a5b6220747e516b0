/*
 * Shows the result at the end of a battle. On enter the panel slides in from above and picks a win
 * or lose banner. It then checks the player's survival time, remaining Hp and kill count against
 * the current stage's limits, and on a win it lights one marker and one star for each limit met.
 * After the slide plus 0.2 seconds, a timer attaches the button handlers, records the stage
 * result, may push a reward panel, reports to the task system and pauses the game. Both buttons
 * resume the game before loading the next scene, so they undo that pause.
 */
using System;
using DebugTool;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CastPanel : BasePanel
{
    public Button MainBtn;
    public Button ContinueBtn;
    private Player _player;

    /// <summary>
    /// Slide duration in seconds. ShowInit waits this long plus 0.2 seconds before adding the
    /// button listeners, so clicks do nothing until the slide has ended.
    /// </summary>
    private float doTweenTime=1f;

    public CastPanel()
    {
        
    }

    public override void OnEnter()
    {
        // Starting 2600 units above the resting spot and tweening local Y back to 0 makes the
        // panel drop in over doTweenTime.
        transform.localPosition=new Vector3(0,2600);
        transform.DOLocalMoveY(0, doTweenTime);
        ShowInit();
    }

    #region 数据操作

    /// <summary>
    /// These data and system accessors go through GameFacade on every read instead of keeping a
    /// reference.
    /// </summary>
    private StageData stageData
    {
        get
        {
            return GameFacade.Instance.dataMng.stageData;
        }
    }

    private TaskData taskData
    {
        get
        {
            return GameFacade.Instance.dataMng.taskData;
        }
    }
    #endregion
    
    #region 系统操作
    //任务系统
    private TaskSystem taskSystem
    {
        get { return GameFacade.Instance.gameMng.taskSystem; }
    }

    //关卡系统
    private StageSystem stageSystem
    {
        get
        {
            return GameFacade.Instance.gameMng.stageSystem;
        }
    }

    //角色系统
    private CharacterManager chaMng
    {
        get { return GameFacade.Instance.characterMng; }
    }

    //战斗系统
    private BattleSystem battleSystem
    {
        get
        {
            return GameFacade.Instance.gameMng.battleSystem;
        }
    }
    #endregion
    
    #region 切换回调
    public override void OnPause()
    {
        
    }

    public override void OnResume()
    {
        
    }

    public override void OnExit()
    {
        
    }

    #endregion
    
    private void ShowInit()
    {
        //赢的话
        bool isWin = battleSystem.IsWin;
        if (isWin)
        {
            transform.Find("Root/StartBack").GetComponent<Image>().sprite =Resources.Load<Sprite>("Icon/CastIcon/Win");
        }
        else
        {
            transform.Find("Root/StartBack").GetComponent<Image>().sprite =Resources.Load<Sprite>("Icon/CastIcon/Lose");
        }
        // The stage is the one whose id is in MediaTool.Instance.ID, and its three limits decide
        // which conditions passed.
        StageModel stageModel = stageData.GetStageMsg(MediaTool.Instance.ID);
        int lockTime = stageModel.LockTime;
        int lockHp = stageModel.LockHp;
        int lockCount = stageModel.LockCount;
        // Each flag is set on its own. Time passes when survival time is at most LockTime, Hp
        // passes when current Hp is at least LockHp, and kills pass when the kill count is at
        // least LockCount. For example, LockTime 60 with liveTime 45 passes.
        bool timeBool = false;
        bool hpBool = false;
        bool countBool = false;
        _player = chaMng.GetPlayer() as Player;
        //关闭UI限定
        if (_player.liveTime<= lockTime)
        {
            DebugTool.Debuger.LogWarning("显示时间限定通过");
            timeBool = true;
        }
        if (_player.CurrAttr.Hp>= lockHp)
        {
            DebugTool.Debuger.LogWarning("显示血量限定通过");
            hpBool = true;
        }
        int killCount = _player.MkillCount;
        if (killCount>=lockCount)
        {
            DebugTool.Debuger.LogWarning("显示击杀数限定通过");
            countBool = true;
        }

        // Stars are lit in order by how many limits passed, not by which ones. Any two passed
        // limits light Start01 and Start02.
        int count = 0;
        if (isWin)
        {
            if (timeBool)
            {
                transform.Find("ShowData/ShowPassUI/TimeTxt/UpRight").gameObject.SetActive(true);
                count++;
            }

            if (hpBool)
            {
                transform.Find("ShowData/ShowPassUI/HpTxt/MidRight").gameObject.SetActive(true);
                count++;
            }

            if (countBool)
            {
                transform.Find("ShowData/ShowPassUI/KilledTxt/DownRight").gameObject.SetActive(true);
                count++;
            }

            for (int i = 1; i <= count; i++)
            {
                transform.Find("Root/StartBack/Start0"+i).gameObject.SetActive(true);
            }   
        }

        // The delay is doTweenTime + 0.2, which is 1.2 seconds with the default slide time.
        TimerTool.Instance.Invoke(doTweenTime+0.2f, () =>
        {
            MainBtn.onClick.AddListener(MainBtnClick);
            ContinueBtn.onClick.AddListener(ContinueBtnClick);
            if (isWin)
            {
                int stageCount = stageData.GetPassStageCount();
                // This check runs before SetStagePassMsg records the stage, so it compares against
                // the pass count from before this win. With 3 stages passed, stage 4 qualifies for
                // the reward panel and stage 2 does not.
                if (stageCount<MediaTool.Instance.ID)
                {
                    DebugTool.Debuger.Log("我执行显示通关了------");
                    PushRewardPanel(MediaTool.Instance.ID);
                }
                
                // The flags are passed in time, kill, Hp order, not in the order they were
                // computed.
                stageSystem.SetStagePassMsg(MediaTool.Instance.ID,timeBool,countBool,hpBool,1001);
            }

            taskSystem.TaskCast(_player);
            
            // Pausing comes last, after the data updates. MainBtnClick and ContinueBtnClick resume
            // the game.
            GameFacade.Instance.PauseGame();
        });
    }

    private void PushRewardPanel(int stageId)
    {
        // When GetStageAwardId returns "1" for this stage and key 1001, the method returns without
        // pushing a panel.
        bool isGetReward = stageData.GetStageAwardId(stageId, 1001) == "1";
        if (isGetReward)
        {
            return;
        }
        StageModel stageModel = stageData.GetStageMsg(stageId);
        string awardGroup = stageModel.AwardGroup;
        // AwardGroup is read as type-count pairs joined by '|', such as "2-100|3-5". int.Parse
        // throws if a part is not a number, and the break after the first pair means only "2-100"
        // is shown.
        string[] groups = awardGroup.Split('|');
        foreach (var item in groups)
        {
            string[] kvs = item.Split('-');
            CapitalType type = (CapitalType)int.Parse(kvs[0]);
            int count = int.Parse(kvs[1]);
            // The sprite is looked up by the CapitalType member's name under Icon/CapitalIcon.
            Sprite sprite = Resources.Load<Sprite>("Icon/CapitalIcon/" + type);
            RewardPanel panel = uiMng.PushPanel(PanelType.RewardPanel) as RewardPanel;
            panel.SetShowMsg(sprite,count.ToString());
            break;
        }
    }

    private void MainBtnClick()
    {
        GameFacade.Instance.ResumeGame();
        GameFacade.Instance.LoadingScene(SceneType.MainScene, 2.6f);
    }

    private void ContinueBtnClick()
    {
        GameFacade.Instance.ResumeGame();
        // IsWin is read again at click time rather than reusing the value captured in ShowInit.
        if (battleSystem.IsWin)
        {
            
            int id = MediaTool.Instance.ID;
            // Stage ids up to 23 advance: 23 becomes 24 and the battle scene reloads. At 24 or
            // above the player goes to the main scene with a message and the reward sound instead.
            if (id<24)
            {
                MediaTool.Instance.ID += 1;
                GameFacade.Instance.LoadingScene(SceneType.BattleScene,2.6f);
            }
            else
            {
                GameFacade.Instance.LoadingScene(SceneType.MainScene,2.6f);
                MessageTool.ShowMessage("恭喜你，您已经通关了",ColorType.White,.5f);
                audioMng.PlayAudioEffect(MusicType.GetReward);
            }
        }
        else
        {
            // A loss reloads the battle with MediaTool.Instance.ID unchanged, so the same stage is
            // played again.
            GameFacade.Instance.LoadingScene(SceneType.BattleScene,2.6f);
        }
    }
}
