/*
 * Reads and writes task state through PrefsTool and reads task definitions through XmlTool. The
 * three current task ids are stored as one '|'-separated string, and each task's progress as
 * "isOver|count". Reward state and a task date are kept as separate records. ReadAllTaskData
 * rebuilds a map from task id to {isOver, count} on every call, covering ids 1 up to the number of
 * configured tasks.
 */
using DebugTool;
using System.Collections.Generic;

/// <summary>
/// 任务数据
/// </summary>
public class TaskData : IData
{
    private int taskCount = 0;

    public TaskData() : base()
    {
    }

    public override void OnInit()
    {
    }

    public override void OnRelease()
    {
    }

    public override void OnUpdate()
    {
    }

    /// <summary>
    /// 设置三个指定任务Id
    /// </summary>
    /// <param name="taskIds"></param>
    /// <param name="userId"></param>
    public void SetTaskIds(string taskIds, int userId = 1001)
    {
        PrefsTool.SetTaskIds(taskIds, userId);
    }

    /// <summary>
    /// 获取三个指定任务Id
    /// </summary>
    /// <param name="userId"></param>
    /// <returns></returns>
    public int[] GetTaskIds(int userId = 1001)
    {
        string[] strIds = PrefsTool.GetTaskIds(userId).Split('|');
        // With fewer than three parts, the method logs an error and returns {0, 0, 0}. Parts
        // beyond the third are ignored.
        if (strIds.Length < 3)
        {
            Debuger.LogError("任务库Id为空");
            return new int[3];
        }
        // For example, "4|9|12" gives [4, 9, 12].
        int id1 = int.Parse(strIds[0]);
        int id2 = int.Parse(strIds[1]);
        int id3 = int.Parse(strIds[2]);
        int[] ids = new int[3] { id1, id2, id3 };
        return ids;
    }

    /// <summary>
    /// 获取所有任务完成情况
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, int[]> GetAllTaskData()
    {
        return ReadAllTaskData();
    }

    /// <summary>
    /// 读取所有任务情况
    /// </summary>
    /// <returns></returns>
    private Dictionary<int, int[]> ReadAllTaskData()
    {
        // The task count is taken from the config on the first call and kept from then on.
        if (taskCount == 0)
        {
            taskCount = GetTaskConfig().Count;
        }
        // A new dictionary is built on each call, so callers can keep or change it without
        // affecting later reads.
        Dictionary<int, int[]> dic = new Dictionary<int, int[]>();
        // Task ids are read from 1 upward without gaps, so a configured id above the count is
        // never read.
        for (int i = 1; i <= taskCount; i++)
        {
            int[] recore = new int[2];
            // For example, "1|3" gives {1, 3}. A record without two integer parts makes the
            // indexing or int.Parse throw.
            string[] taskStates = GetTaskMsg(i).Split('|');
            int isOver = int.Parse(taskStates[0]);
            int count = int.Parse(taskStates[1]);
            recore[0] = isOver;
            recore[1] = count;
            if (!dic.ContainsKey(i))
            {
                dic.Add(i, recore);
            }
        }
        return dic;
    }

    /// <summary>
    /// 保存单条任务情况
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="count"></param>
    /// <param name="isOver"></param>
    /// <param name="userId"></param>
    public void SetTaskMsg(int taskId, bool isOver, int count = 0, int userId = 1001)
    {
        PrefsTool.SetTaskMsg(taskId, isOver, count, userId);
    }

    /// <summary>
    /// 读取单条任务情况
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    private string GetTaskMsg(int taskId, int userId = 1001)
    {
        return PrefsTool.GetTaskMsg(taskId, 1001);
    }

    /// <summary>
    /// 存储任务奖励完成情况
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="isAwardOver"></param>
    /// <param name="userId"></param>
    public void SetTaskAwardId(int taskId, bool isAwardOver, int userId = 1001)
    {
        PrefsTool.SetTaskAwardId(taskId, isAwardOver, 1001);
    }

    /// <summary>
    /// 获取任务奖励完成情况
    /// </summary>
    /// <param name="taskId"></param>
    /// <param name="userId"></param>
    /// <returns></returns>
    public string GetTaskAwardId(int taskId, int userId = 1001)
    {
        return PrefsTool.GetTaskAwardId(taskId, 1001);
    }

    /// <summary>
    /// 清除任务数据
    /// </summary>
    public void TaskClear(int userId = 1001)
    {
        PrefsTool.TaskClear(userId);
    }

    /// <summary>
    /// 获取任务配置
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, TaskModel> GetTaskConfig()
    {
        return XmlTool.Instance.taskConfig;
    }

    /// <summary>
    /// 获取单条任务配置
    /// </summary>
    /// <param name="taskId"></param>
    /// <returns></returns>
    public TaskModel GetTaskConfig(int taskId)
    {
        return XmlTool.Instance.taskConfig[taskId];
    }


    public string GetTaskDate(int userId = 1001)
    {
        return PrefsTool.GetTaskDate(userId);
    }


    public void SetTaskDate(string taskDate, int userId = 1001)
    {
        PrefsTool.SetTaskDate(taskDate, userId);
    }
}
