/*
 * Levels the player up from gained experience. Each grade g needs g×100 exp to pass, the grade is
 * capped at 5, and results are stored through PlayerData.
 */
using DebugTool;

//等级系统
public class GradeSystem : ISystem {
    /// <summary>
    /// Read once at construction, unlike the property getters elsewhere, so GameFacade's dataMng
    /// must already exist when this system is built.
    /// </summary>
    PlayerData playerData= UnityInstanceBase<GameFacade>.Instance.dataMng.playerData;
    int maxGrade = 5;
    public override void OnInit() {
		base.OnInit();
	}

	public override void OnUpdate() {
		base.OnUpdate();
	}
	public override void OnRelease() {
		base.OnRelease();
	}
    //获取玩家的等级
    public int GetPlayerGrade() {
        return PrefsTool.GetPlayerGrade(1001);
    }
    //获取玩家的经验
    public int GetPlayerExp() {
        return PrefsTool.GetPlayerExp(1001);
    }
    //添加经验后计算升级
    public void CalculateGrade(int exp) {
        int grade = playerData.GetPlayerGrade();
        int playerExp = playerData.GetPlayerExp();
        int lastExp = grade * 100;
        if (playerExp+exp>= lastExp) {
            int newGrade = grade + 1;
            int remainder = playerExp + exp - lastExp;
            // At the cap, the full total is saved as exp rather than the remainder, and the grade
            // is pinned to 5.
            if (newGrade> maxGrade) {
                playerData.SetPlayerExp(playerExp + exp);
                playerData.SetPlayerGrade(maxGrade);
                Debuger.LogWarning("已经达到满级5级了,不需要升级了");
            } else {
                CalculateGrade(newGrade, remainder);
            }
        } else {
            playerData.SetPlayerExp(playerExp + exp);
            Debuger.Log("不可以升级了,直接叠加经验");
        }
    }
    /// <summary>
    /// Recursive step: subtracts grade×100 while exp covers it, then saves the final grade and the
    /// leftover exp and returns that grade.
    /// </summary>
    private int CalculateGrade(int grade,int exp) {
        int lastExp = grade * 100;
        if (exp >= lastExp) {
            int newGrade = grade + 1;
            int remainder = exp - lastExp;
            Debuger.LogWarning("可以升级,升到" + newGrade + "级了");
            if (newGrade>maxGrade) {
                playerData.SetPlayerExp(exp);
                playerData.SetPlayerGrade( maxGrade);
                Debuger.LogWarning("已经达到满级5级了,不需要升级了");
                return maxGrade;
            } else {
                return CalculateGrade(newGrade, remainder);
            }
        } else {
            playerData.SetPlayerExp(exp);
            playerData.SetPlayerGrade(grade);
            Debuger.LogWarning("可以升级,升到" + grade + "级了");
            return grade;
        }

    }
}
