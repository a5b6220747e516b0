/*
 * Records a stage's pass conditions and grants its one-time award. SetStagePassMsg saves three 1/0
 * flags through StageData. StageAwardPlayer then adds the AwardGroup currencies and marks the
 * award as taken.
 */
using System;
using DebugTool;
using UnityEngine;
using UnityEngine.SceneManagement;


public class StageSystem : ISystem {

	StageData stageData => UnityInstanceBase<GameFacade>.Instance.dataMng.stageData;
	CapitalData capitalData => UnityInstanceBase<GameFacade>.Instance.dataMng.capitalData;
	PlayerData playerData => UnityInstanceBase<GameFacade>.Instance.dataMng.playerData;
    GradeSystem gradeSystem => UnityInstanceBase<GameFacade>.Instance.gameMng.gradeSystem;

    public override void OnInit() {
		base.OnInit();
	}

	public override void OnUpdate() {
		base.OnUpdate();
	}
    //设置关卡通关数据
    public void SetStagePassMsg(int stageNum,bool timeBool,bool countBool,bool hpBool,int userId=1001) {
        int timePass = timeBool ? 1 : 0;
        int hpPass = hpBool ? 1 : 0;
        int killCountPass = countBool ? 1 : 0;
        stageData.SetStagePassMsg(stageNum, timePass, killCountPass, hpPass);
        // The award is looked up with the id held in MediaTool's ID.
        StageAwardPlayer(ClassInstanceBase<MediaTool>.Instance.ID);       
    }
    //奖励玩家
    private void StageAwardPlayer( int stageId) {
        //查询奖励是否被领取
        bool isAward = stageData.GetStageAwardId(stageId) == "1";
        if (isAward) {
            return;
        }
        StageModel stageModel = this.stageData.GetStageMsg(stageId);
        // AwardGroup holds "type-amount" pairs joined by '|', for example "1-200|5-30".
        string[] awards=stageModel.AwardGroup.Split('|');
        foreach (var item in awards) {
            string[]  itemArry= item.Split('-');
            CapitalType capitalType = (CapitalType)int.Parse(itemArry[0]);
            int count = int.Parse(itemArry[1]);
            // Exp entries are passed over here; every other type is added through CapitalData.
            if (capitalType!= CapitalType.Exp) {
                capitalData.SetPlayerCapital(true, capitalType, count);
            }
        }
        // Marked only after the loop, so a parse error part-way through leaves earlier amounts
        // added and the award still open.
        this.stageData.SetStageAwardId(stageId,true);
    }
}
