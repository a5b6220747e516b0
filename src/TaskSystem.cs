using System;
using DebugTool;
using UnityEngine;

public class TaskSystem : ISystem {
    TaskData taskData => UnityInstanceBase<GameFacade>.Instance.dataMng.taskData;
    PlayerData playerData => UnityInstanceBase<GameFacade>.Instance.dataMng.playerData;
    CapitalData capitalData => UnityInstanceBase<GameFacade>.Instance.dataMng.capitalData;
    GradeSystem gradeSystem => UnityInstanceBase<GameFacade>.Instance.gameMng.gradeSystem;

    int taskCount=12;
    int taskNum = 3;

    public override void OnInit() {
        base.OnInit();
    }
    public override void OnUpdate() {
        base.OnUpdate();
    }
    public void CheckClear() {
        string taskDate = taskData.GetTaskDate();
        DateTime time =DateTime.Now;
        if (taskDate == "NullData" || time.Date.ToString() != taskDate) {
            Debuger.Log("没有展示过每日任务||或者到第二天了，清除所有任务数据");
            taskData.TaskClear();
            int[] randomTaskIds = UnityInstanceBase<RandomTool>.Instance.GetRandomSequence(taskCount, taskNum);
            taskData.SetTaskDate(time.Date.ToString());
            taskData.SetTaskIds("" + randomTaskIds[0] + "|" + randomTaskIds[1] + "|" + randomTaskIds[2]);
        }
    }
    private string GetTaskDate(int userId = 1001) {
       return taskData.GetTaskDate(userId);
    }
    private void SetTaskDate(string taskDate, int userId = 1001) {
       taskData.SetTaskDate(taskDate, userId);
    }
    public void SetTaskMsg(int taskId, bool isOver, int count=0, int userId = 1001) {
        taskData.SetTaskMsg(taskId, isOver,count, userId);
    }
    private void TaskClear(int userId = 1001) {
        taskData.TaskClear(userId);
    }
    public void TaskCast(Player _player) {
        CheckClear();
        int[] TaskIds = taskData.GetTaskIds();
        var taskConfig =taskData.GetTaskConfig();
        var taskDataMap = taskData.GetAllTaskData();
        if (TaskIds==null) {
            Debuger.LogWarning("我是空的---TaskIds");
        } else {
            Debuger.LogWarning("TaskId:" + TaskIds);
        }
        foreach (var taskId in TaskIds) {
            TaskModel taskModel = taskConfig[taskId];
            switch (taskModel.TaskType) {
                case TaskType.None:

                    break;
                case TaskType.Kill:
                    RoleType lockRole = taskModel.RoleType;
                    EquipType lockEquip = (EquipType)taskModel.LockEquip;
                    int completeCount = taskDataMap[taskId][1];
                    if (lockEquip == EquipType.Role) {
                        int killedNum1 = 0;
                        var killedDicT = _player.MkilledDic;

                        if (killedDicT.ContainsKey(lockRole)) {
                            foreach (var item in killedDicT[lockRole].Keys) {
                                killedNum1 += killedDicT[lockRole][item];
                            }
                            completeCount += killedNum1;
                            if (taskConfig[taskId].LockCount <= completeCount) {
                                SetTaskMsg(taskId, true, completeCount);
                                TaskAwardPlayer(taskId);
                            } else {
                                SetTaskMsg(taskId, false,  completeCount);
                            }
                        }
                    } else {
                        var killedDicT = _player.MkilledDic;
                        if (killedDicT.ContainsKey(lockRole)) {
                            int killedNum1 = 0;
                            if (killedDicT[lockRole].ContainsKey(lockEquip)) {
                                killedNum1 = killedDicT[lockRole][lockEquip];
                            }
                            completeCount += killedNum1;
                            if (taskConfig[taskId].LockCount <= completeCount) {
                                SetTaskMsg(taskId, true, completeCount);
                                TaskAwardPlayer(taskId);
                            } else {
                                SetTaskMsg(taskId, false, completeCount);
                            }
                        }
                    }
                    break;
                case TaskType.Stage:
                    SetTaskMsg(taskId, true,1);
                    TaskAwardPlayer(taskId);
                    break;
                case TaskType.EndLess:
                    SetTaskMsg(taskId, true,1);
                    TaskAwardPlayer(taskId);
                    break;
                case TaskType.Login:
                    break;
            }
        }
    }
    private void TaskAwardPlayer(int taskId) {
        //查询奖励是否被领取
        bool isAward = taskData.GetTaskAwardId(taskId) == "1" ? true : false;
        if (isAward) {
            return;
        }
        TaskModel taskMsg = taskData.GetTaskConfig(taskId);
        string[] aard=taskMsg.AwardGroup.Split('|');
        foreach (var item in aard) {
            string[]  itemArry= item.Split('-');
            CapitalType capitalType = (CapitalType)int.Parse(itemArry[0]);
            int num = int.Parse(itemArry[1]);
            if (capitalType!= CapitalType.Exp) {
                capitalData.SetPlayerCapital(true, capitalType, num);
            } else {
                gradeSystem.CalculateGrade(num);
            }
        }
        taskData.SetTaskAwardId(taskId,true);
    }
}
