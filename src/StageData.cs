/*
 * Serves stage progress and stage configuration. Pass records for stages 1 to stageCount are read
 * through PrefsTool as "time|count|hp" strings and cached in stagePassDic. Stage and role group
 * definitions come from XmlTool. GetStageRoleGroup turns a stage's role group ids into one
 * role-id-to-count map per wave, and GetStageRoleDic sums those waves into totals per RoleType
 * through roleData. Writes go straight to PrefsTool and do not reach the cache until the next
 * reload.
 */
using DebugTool;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡数据
/// </summary>
public class StageData : IData
{
    /// <summary>
    /// 关卡存储字典
    /// </summary>
    private Dictionary<int, int[,]> stagePassDic;

    /// <summary>
    /// 关卡总数
    /// </summary>
    private int stageCount = 24;

    private RoleData roleData { get { return GameFacade.Instance.dataMng.roleData; } }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        // 加载所有关卡信息
        LoadingAllStageMsg();
    }

    /// <summary>
    /// 加载记录所有关卡信息
    /// </summary>
    /// <param name="userId"></param>
    private void LoadingAllStageMsg(int userId = 1001)
    {
        // Stages are read with ids 1 to stageCount, so that value must match the number of stored
        // records.
        if (stagePassDic == null)
        {
            stagePassDic = new Dictionary<int, int[,]>();
        }
        // The same dictionary instance is cleared and refilled, so a reference handed out earlier
        // sees the reloaded values.
        stagePassDic.Clear();
        for (int i = 1; i <= stageCount; i++)
        {
            string passMsg = GetStagePassMsg(i, userId);
            // For example, "30|12|80" becomes {{30, 12, 80}}. Each record needs three integer
            // parts, or the indexing or int.Parse throws.
            string[] passSplit = passMsg.Split('|');//时间|怪物数量|血量
            int lockTime = int.Parse(passSplit[0]);
            int lockCount = int.Parse(passSplit[1]);
            int lockHp = int.Parse(passSplit[2]);
            if (!stagePassDic.ContainsKey(i))
            {
                stagePassDic.Add(i, new int[1, 3] { { lockTime, lockCount, lockHp } });
            }
        }
    }

    /// <summary>
    /// 获取全部关卡记录
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, int[,]> GetAllStagePassMsg()
    {
        // Reloads on every call, so the result reflects the latest stored records.
        LoadingAllStageMsg();
        return stagePassDic;
    }

    /// <summary>
    /// 获取单个关卡记录
    /// </summary>
    /// <param name="stageNum"></param>
    /// <returns></returns>
    public int[,] GetStagePassMsg(int stageNum)
    {
        // Loads only on the first call; later calls return the values from the last load.
        if (stagePassDic == null)
        {
            LoadingAllStageMsg();
        }
        // A stageNum outside 1 to stageCount throws KeyNotFoundException.
        return stagePassDic[stageNum];
    }

    /// <summary>
    /// 获取已通过关卡数
    /// </summary>
    /// <returns></returns>
    public int GetPassStageCount()
    {
        return PrefsTool.GetPassStageCount(1001);
    }

    /// <summary>
    /// 获取通关情况记录
    /// </summary>
    /// <param name="stageNum"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    private string GetStagePassMsg(int stageNum, int userId = 1001)
    {
        return PrefsTool.GetStagePassMsg(stageNum, userId);
    }

    /// <summary>
    /// 存储记录通关情况
    /// </summary>
    /// <param name="stageNum"></param>
    /// <param name="lockTime"></param>
    /// <param name="lockCount"></param>
    /// <param name="lockHp"></param>
    /// <param name="userId"></param>
    public void SetStagePassMsg(int stageNum, int lockTime, int lockCount, int lockHp, int userId = 1001)
    {
        PrefsTool.SetStagePassMsg(stageNum, lockTime, lockCount, lockHp, userId);
    }

    /// <summary>
    /// 存储关卡奖励完成情况
    /// </summary>
    /// <param name="stageId"></param>
    /// <param name="isAwardOver"></param>
    /// <param name="userId"></param>
    public void SetStageAwardId(int stageId, bool isAwardOver, int userId = 1001)
    {
        PrefsTool.SetStageAwardId(stageId, isAwardOver, 1001);
    }

    /// <summary>
    /// 获取关卡奖励完成情况
    /// </summary>
    /// <param name="stageId"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    public string GetStageAwardId(int stageId, int userId = 1001)
    {
        return PrefsTool.GetStageAwardId(stageId, 1001);
    }

    /// <summary>
    /// 清除关卡数据
    /// </summary>
    public void StageClear(int userId = 1001)
    {
        PrefsTool.StageClear(userId);
    }

    /// <summary>
    /// 获取单个关卡配置信息
    /// </summary>
    /// <param name="stageId"></param>
    /// <returns></returns>
    public StageModel GetStageMsg(int stageId)
    {
        return XmlTool.Instance.stageConfig[stageId];
    }

    /// <summary>
    /// 获取所有关卡配置信息
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, StageModel> GetAllStageMsg()
    {
        return XmlTool.Instance.stageConfig;
    }

    /// <summary>
    /// 获取关卡配置的波次
    /// </summary>
    /// <param name="stageId"></param>
    /// <returns></returns>
    public List<Dictionary<int, int>> GetStageRoleGroup(int stageId)
    {
        // Every stage and every group is parsed on each call, though only one stage's waves are
        // returned.
        Dictionary<int, List<int>> groupDic = new Dictionary<int, List<int>>();
        Dictionary<int, Dictionary<int, int>> stageDic = new Dictionary<int, Dictionary<int, int>>();
        List<Dictionary<int, int>> dicRes = new List<Dictionary<int, int>>();

        Dictionary<int, StageModel> stages = GetAllStageMsg();//获得所有关卡
        Dictionary<int, RoleGroupModel> groups = XmlTool.Instance.roleGroupConfig;
        // First pass: each stage's RoleGroup string, such as "3|5", becomes the list [3, 5].
        foreach (KeyValuePair<int, StageModel> item in stages)
        {
            string[] groupIds = item.Value.RoleGroup.Split('|');
            List<int> intList = new List<int>();
            foreach (string str in groupIds)
            {
                intList.Add(int.Parse(str));
            }
            groupDic.Add(item.Key, intList);
        }
        // Second pass: each group's Group string, such as "101-4|102-2", becomes {101: 4, 102: 2}.
        // If a role id repeats, its first count is kept.
        foreach (KeyValuePair<int, RoleGroupModel> item in groups)
        {
            string[] roleCounts = item.Value.Group.Split('|');
            Dictionary<int, int> roleDic = new Dictionary<int, int>();
            foreach (string str in roleCounts)
            {
                string[] roleCount = str.Split('-');
                int roleId = int.Parse(roleCount[0]);
                int count = int.Parse(roleCount[1]);
                if (!roleDic.ContainsKey(roleId))
                {
                    roleDic.Add(roleId, count);
                }
            }
            stageDic.Add(item.Key, roleDic);
        }
        // The stage's group order is kept, so wave i of the result is its i-th listed group. A
        // group id missing from the config throws.
        foreach (int item in groupDic[stageId])
        {
            dicRes.Add(stageDic[item]);
        }
        return dicRes;
    }

    /// <summary>
    /// 获取可战斗人员配置
    /// </summary>
    /// <param name="stageId"></param>
    /// <returns></returns>
    public Dictionary<RoleType, int> GetStageRoleDic(int stageId)
    {
        Dictionary<RoleType, int> needDic = new Dictionary<RoleType, int>();
        List<Dictionary<int, int>> needList = GetStageRoleGroup(stageId);

        foreach (var item in needList)
        {
            foreach (var need in item)
            {
                // Role ids are merged by their RoleType, so ids of the same type add up. For
                // example, waves {101: 4} and {101: 3, 102: 2}, with 101 and 102 of different
                // types, give totals of 7 and 2.
                RoleModel roleConfig = roleData.GetRoleConfig(need.Key);
                if (needDic.ContainsKey(roleConfig.RoleType))
                {
                    needDic[roleConfig.RoleType] += need.Value;
                }
                else
                {
                    needDic.Add(roleConfig.RoleType, need.Value);
                }
            }
        }

        return needDic;
    }
}
