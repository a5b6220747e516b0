/*
 * Lists tasks each time the panel is entered. TaskSystem.CheckClear runs first, then every id from
 * TaskData becomes a cloned TaskCard with its name, description, progress and award icons.
 * Progress comes from a per-task pair in which a nonzero first value marks the task as passed. The
 * lifecycle hooks toggle the CanvasGroup: OnPause only blocks raycasts, and OnExit also sets alpha
 * to 0.
 */
using DebugTool;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskPanel : BasePanel
{
    //关闭按钮
    public Button closeBtn;   

    private CanvasGroup canvasGroup;

    void Awake()
    {
        Init();
    }

    private TaskData taskData
    {
        get { return UnityInstanceBase<GameFacade>.Instance.dataMng.taskData;}
    }

    private TaskSystem taskSystem
    {
        get { return UnityInstanceBase<GameFacade>.Instance.gameMng.taskSystem; }
    }

    private void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(OnCloseBtn);
        }

        //获取CanvasGroup，方便控制disable 和 enable
        canvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Invoked when enter current panel;
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();

        //方便控制disable 和 enable
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }

        //打开到这个界面时 直接调用初始化任务卡片方法
        ShowTaskCard();
    }

    /// <summary>
    /// Invoked when this panel is background covered;
    /// </summary>
    public override void OnPause()
    {
        base.OnPause();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = false;
        }
    }

    /// <summary>
    /// Invoked when resume to current;
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
    }

    /// <summary>
    /// Invoked when exit current panel;
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 0;
        }
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    private void OnCloseBtn()
    {
        uiMng.PopPanel();
    }

    private void ShowTaskCard()
    {
        //找到taskPanel的父物体
        Transform parentTrans = transform.Find("Root/TaskBack/View/Content");

        //将之前有的数据清空
        for (int i = 0; i < parentTrans.childCount; i++)
        {
            // Old cards are removed with deferred Destroy, so the indices stay valid for the whole
            // loop.
            GameObject child = parentTrans.GetChild(i).gameObject;
            Destroy(child);
        }

        //使用Card和Award控件 克隆样式
        Transform card = transform.Find("Root/TaskBack/View/TaskCard");
        // TaskCard and its TaskAward child serve as templates. TaskAward is a direct child of
        // TaskCard, so each card clone also carries a copy of it.
        Transform taskAward = card.Find("TaskAward");

        //运行检查任务装备的脚本
        taskSystem.CheckClear();
        //得到ids
        int[] taskIds = taskData.GetTaskIds();        

        // A null id array returns early, which leaves the list empty because the old cards were
        // already cleared.
        if (taskIds == null)
        {
            Debuger.LogWarning("我是空的---TaskIds");
            return;
        }
        else
        {
            Debuger.LogWarning("taskIds.Length" + taskIds.Length);
        }

        //得到任务数据
        Dictionary<int, TaskModel> taskCfg = taskData.GetTaskConfig();       
        Dictionary<int, int[]> allTaskData = taskData.GetAllTaskData();

        foreach (int item in taskIds)
        {
            Debuger.LogWarning("item" + item);
            if(item == 1)
            {
                Debuger.LogWarning("aaa" + taskCfg[item].Name);
            }
            // Each id must be a key in both the config and the progress dictionaries. allTaskData
            // holds the passed flag at index 0 and the current count at index 1.
            TaskModel taskModel = taskCfg[item];           
            bool isPass = allTaskData[item][0] != 0;
            // A passed task gets a full bar and the IsPass mark. Otherwise the fill is the count
            // over LockCount as a float, so 3 of 10 gives 0.3.
            int currentCount = allTaskData[item][1];
            if(item == 1)
            {
                Debuger.LogWarning("bbb" + currentCount);
            }
            

            //克隆
            Transform clone = Instantiate<Transform>(card);

            //赋值
            //NameBack下第一个child
            clone.Find("NameBack/NameTxt").GetComponent<Text>().text = taskModel.Name;
            clone.Find("DecTxt").GetComponent<Text>().text = taskModel.Dec;

            //是否完成
            if (isPass)
            {
                //应该是进度条满
                clone.Find("Progress/Back/Fill").GetComponent<Image>().fillAmount = 1;
                clone.Find("IsPass").gameObject.SetActive(true);
            }
            else
            {
                //显示进度条
                clone.Find("Progress/Back/Fill").GetComponent<Image>().fillAmount = (float)currentCount / taskModel.LockCount;
            }

            //显示Group中的award
            string[] awards = taskModel.AwardGroup.Split('|');
            //遍历
            foreach (string awardStr in awards)
            {
                // AwardGroup is parsed as type-count pairs joined by |. The CapitalType name picks
                // the icon and also names the award clone.
                string[] awardMsg = awardStr.Split('-');
                CapitalType type = (CapitalType)int.Parse(awardMsg[0]);
                int count = int.Parse(awardMsg[1]);
                //克隆
                Transform awardClone = Instantiate<Transform>(taskAward);
                //赋值
                //Icon
                awardClone.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/CapitalIcon/" + type);
                awardClone.Find("Count").GetComponent<Text>().text = "X" + count;
                // Each award is parented to the card clone's own Content child, not the
                // template's, so the awards stay with their card.
                awardClone.SetParent(clone.Find("Content"));
                awardClone.gameObject.SetActive(true);

                //获取细节
                awardClone.name = type.ToString();
            }

            //设置关系
            clone.SetParent(parentTrans);
            // The card is placed under the list after its awards are filled. Its scale is reset to
            // one after SetParent, and it is named Card followed by the task ID.
            clone.localScale = Vector3.one;
            clone.gameObject.SetActive(true);

            //获取细节
            clone.name = "Card" + taskModel.ID;
        }
    }
}
