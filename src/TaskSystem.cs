/*
 * Runs a set of daily tasks drawn from a pool. CheckClear resets task data and draws new ids
 * through RandomTool when the stored date differs from today. TaskCast adds the player's kill
 * counts to stored progress, marks tasks complete and grants each task's award once. Awards go to
 * CapitalData, except experience, which goes through GradeSystem so level-ups are applied.
 */
using System;
using DebugTool;
using UnityEngine;

public class TaskSystem : ISystem {
    TaskData taskData => UnityInstanceBase<GameFacade>.Instance.dataMng.taskData;
    PlayerData playerData => UnityInstanceBase<GameFacade>.Instance.dataMng.playerData;
    CapitalData capitalData => UnityInstanceBase<GameFacade>.Instance.dataMng.capitalData;
    GradeSystem gradeSystem => UnityInstanceBase<GameFacade>.Instance.gameMng.gradeSystem;

    /// <summary>
    /// Ids are drawn from a pool of taskCount, and taskNum of them are kept per day.
    /// </summary>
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
        // Dates are compared as DateTime.Date.ToString() strings, so the first call on a new day
        // resets progress.
        if (taskDate == "NullData" || time.Date.ToString() != taskDate) {
            Debuger.Log("没有展示过每日任务||或者到第二天了，清除所有任务数据");
            taskData.TaskClear();
            int[] randomTaskIds = UnityInstanceBase<RandomTool>.Instance.GetRandomSequence(taskCount, taskNum);
            taskData.SetTaskDate(time.Date.ToString());
            // Only the first three drawn ids are stored, joined by '|', for example "2|9|5"; this
            // matches a taskNum of 3.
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
        // Runs CheckClear first so today's task ids exist before they are read.
        CheckClear();
        int[] taskIds = taskData.GetTaskIds();
        var taskConfig =taskData.GetTaskConfig();
        var taskDataMap = taskData.GetAllTaskData();
        if (taskIds==null) {
            Debuger.LogWarning("我是空的---TaskIds");
        } else {
            Debuger.LogWarning("TaskId:" + taskIds);
        }
        foreach (var taskId in taskIds) {
            TaskModel taskModel = taskConfig[taskId];
            switch (taskModel.TaskType) {
                case TaskType.None:

                    break;
                case TaskType.Kill:
                    RoleType lockRole = taskModel.RoleType;
                    EquipType lockEquip = (EquipType)taskModel.LockEquip;
                    // Progress saved before this call; index 1 of the stored entry holds the count
                    // that SetTaskMsg writes back.
                    int completeCount = taskDataMap[taskId][1];
                    // A lock equipment of Role sums kills of lockRole across all equipment types;
                    // otherwise only kills made with lockEquip count.
                    if (lockEquip == EquipType.Role) {
                        int killedNum = 0;
                        var killedDic = _player.MkilledDic;

                        // If the player killed none of lockRole, nothing is saved for this task.
                        if (killedDic.ContainsKey(lockRole)) {
                            foreach (var item in killedDic[lockRole].Keys) {
                                killedNum += killedDic[lockRole][item];
                            }
                            completeCount += killedNum;
                            // Example: 3 saved plus 4 kills this time makes 7. With LockCount 5
                            // the task is saved as complete and awarded; with LockCount 10 it is
                            // saved as 7 and still in progress.
                            if (taskConfig[taskId].LockCount <= completeCount) {
                                SetTaskMsg(taskId, true, completeCount);
                                TaskAwardPlayer(taskId);
                            } else {
                                SetTaskMsg(taskId, false,  completeCount);
                            }
                        }
                    } else {
                        var killedDic = _player.MkilledDic;
                        if (killedDic.ContainsKey(lockRole)) {
                            int killedNum = 0;
                            if (killedDic[lockRole].ContainsKey(lockEquip)) {
                                killedNum = killedDic[lockRole][lockEquip];
                            }
                            completeCount += killedNum;
                            if (taskConfig[taskId].LockCount <= completeCount) {
                                SetTaskMsg(taskId, true, completeCount);
                                TaskAwardPlayer(taskId);
                            } else {
                                SetTaskMsg(taskId, false, completeCount);
                            }
                        }
                    }
                    break;
                // Stage and EndLess tasks are completed with count 1 whenever TaskCast runs; Login
                // and None change nothing.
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
    /// <summary>
    /// Tasks already awarded return at once, so running TaskCast again over completed tasks does
    /// not grant anything twice.
    /// </summary>
    private void TaskAwardPlayer(int taskId) {
        //查询奖励是否被领取
        bool isAward = taskData.GetTaskAwardId(taskId) == "1";
        if (isAward) {
            return;
        }
        TaskModel taskMsg = taskData.GetTaskConfig(taskId);
        string[] awards=taskMsg.AwardGroup.Split('|');
        foreach (var item in awards) {
            string[]  itemArry= item.Split('-');
            CapitalType capitalType = (CapitalType)int.Parse(itemArry[0]);
            int count = int.Parse(itemArry[1]);
            if (capitalType!= CapitalType.Exp) {
                capitalData.SetPlayerCapital(true, capitalType, count);
            } else {
                // Experience goes through CalculateGrade so that it can raise the player's grade.
                gradeSystem.CalculateGrade(count);
            }
        }
        // Set only after every entry is granted, so a parse failure part-way through leaves the
        // award unmarked.
        taskData.SetTaskAwardId(taskId,true);
    }
}
