/*
 * Drives the stage-select screen. On Start it reads pass data from StageData, unlocks and labels
 * the passed stages plus the next one, locks the rest, then selects the current stage and pages
 * the view to it. Stages 1 to 24 map to page/cell pairs of eight per page through
 * CalculateStageNum, which GetStageCell and every label share. OnStageBtn stores the chosen id in
 * MediaTool for BattleClick and fills the right-hand detail area. The page position lives in
 * pageIndex, which is shared with the MyDrag component that Init attaches.
 */
using DebugTool;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡界面逻辑
/// </summary>
public class StagePanel : BasePanel
{
    private StageData stageData
    {
        get { return UnityInstanceBase<GameFacade>.Instance.dataMng.stageData; }
    }

    //关闭按钮
    public Button closeBtn; 
    //出战按钮
    public Button battleBtn;
    //选中关卡显示的
    public Text rightTitleTxt;
    public Transform RightCell01;
    public Transform RightCell02;
    public Transform RightCell03;
    public Transform AwardContent;
    public Transform DragContent;
    
    //通关得到资金显示
    public GameObject StageAward;

    //分页功能
    public Button rightBtn;
    public Button leftBtn;
    public Text pageTxt;
    //按压背景
    private Transform pressImg; 

    private CanvasGroup canvasGroup;

    //套一个字典记录所有的通关数据
    private Dictionary<int, int[,]> stageMsgDic;
    //总的关卡数
    private const int stageCount = 24; 
    //总的分页数
    private const int pageCount = 3;
    //当先显示的页数
    public int pageIndex = 1;

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(OnCloseBtn);
        }

        battleBtn.onClick.AddListener(BattleClick);
        pressImg = transform.Find("Root/PressImg");

        rightBtn.onClick.AddListener(RightBtnClick);
        leftBtn.onClick.AddListener(LeftBtnClick);

        //添加拖拽脚本
        DragContent.parent.gameObject.AddComponent<MyDrag>().Content = DragContent;
    }

    // Start is called before the first frame update
    void Start()
    {
        //显示cell信息
        ShowStageItem();
    }

    //显示通关信息
    //1.要有已经通关状态
    //2.显示已经通关的星星
    //3.没有通关的显示锁的图片
    private void ShowStageItem()
    {
        //在这里记录了所有通关信息的字典
        stageMsgDic = stageData.GetAllStagePassMsg();

        //得到Count信息
        int passCount = stageData.GetPassStageCount();
        Debuger.LogWarning("通关的Count为--------：" + passCount);
        // The unlocked count is passed stages plus one, so the next stage is playable, capped at
        // stageCount. For example, 5 passed unlocks up to 1-6, and 24 passed stays at 24.
        passCount++;
        if (passCount > stageCount)
        {
            passCount = stageCount;
        }

        //通过的关卡
        //1遍历所有关卡
        for (int i = 1; i <= passCount; i++)
        {
            //显示解锁后cell的区分
            GetStageCell(i).Find("ItemLockBack").gameObject.SetActive(false);

            //显示字体的区分
            string stageStr = CalculateStageNum(i)[0] + "-" + CalculateStageNum(i)[1];
            GetStageCell(i).Find("ItemNum").GetComponent<Text>().text = stageStr;

            //点击事件
            GetStageCell(i).GetComponent<Button>().onClick.AddListener(() => OnStageBtn(stageStr));

            //显示星星的区分
            //首先取出通关的星星的数字
            int starCount = 0;
            starCount += stageMsgDic[i][0, 0];
            starCount += stageMsgDic[i][0, 1];
            starCount += stageMsgDic[i][0, 2];

            // Stars ItemStar01 up to ItemStar0N are turned on by count, so 2 stars enable
            // ItemStar01 and ItemStar02.
            for (int j = 1; j <= starCount; j++)
            {
                GetStageCell(i).Find("Start/ItemStar0" + j).gameObject.SetActive(true);
            }
        }

        //没有通关的
        //2遍历没有通关的关卡
        for (int i = stageCount; i > passCount; i--)
        {
            //显示字体的区分
            string stageStr = CalculateStageNum(i)[0] + "-" + CalculateStageNum(i)[1];
            GetStageCell(i).Find("ItemNum").GetComponent<Text>().text = CalculateStageNum(i)[0] + "-" + CalculateStageNum(i)[1];

            //显示锁上后cell的效果
            GetStageCell(i).Find("ItemLockBack").gameObject.SetActive(true);     

            //按钮禁用交互
            GetStageCell(i).GetComponent<Button>().enabled = false;
        }

        //刚进界面的时候 要播放出战详情动画，点击当前关卡
        UnityInstanceBase<TimerTool>.Instance.Invoke(0.05f, () => {
            //此处要判断下之前是否全部通关
            if (passCount >= stageCount)
            {
                passCount = stageCount;
            }
            // After a 0.05 s delay, selects the newest unlocked stage. For example, 5 passed
            // selects 1-6 and fills its details.
            OnStageBtn(CalculateStageNum(passCount)[0] + "-" + CalculateStageNum(passCount)[1]);
        }, false);

        //计算当前显示页面
        for (int i = 0; i < CalculateStageNum(passCount)[0] - 1; i++)
        {
            Debug.LogError("我执行了");
            // Pages right once for each page before the current stage's page, spaced 0.4 s apart.
            // RightBtnClick offsets from the current localPosition, so each 0.3 s tween ends
            // before the next call reads the position. Stage 10 is on page 2, which gives a single
            // call at 0 s.
            UnityInstanceBase<TimerTool>.Instance.Invoke(0.4f * i, () => { 
                RightBtnClick();
            }, false);
        }
    }

    /// <summary>
    /// Shows the panel and re-enables input. OnPause only blocks raycasts, and OnExit also sets
    /// alpha to 0.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
    }

    public override void OnPause()
    {
        base.OnPause();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = false;
        }
    }

    public override void OnResume()
    {
        base.OnResume();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
    }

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
    /// 根据传进来的realNum查找关卡StageCell
    /// </summary>
    public Transform GetStageCell(int realNum)
    {
        int[] stageNum = CalculateStageNum(realNum);
        // The path follows the page/cell pair; stage 19 resolves to ShowCellBox3/StageCell3. Find
        // returns null when that child is missing.
        Transform trans = transform.Find("Root/Back/LeftBack/ViewPort/Content/ShowCellBox" + stageNum[0] + "/StageCell" + stageNum[1]);
        return trans;
    }

    /// <summary>
    /// 计算关卡 得到 角标
    /// </summary>
    private int[] CalculateStageNum(int realNum)
    {
        //最后返回的数组
        int pageNum = 0;
        int cellNum = 0;

        // Splits a stage number into page and cell, eight per page, with a remainder of 0 mapped
        // to cell 8. For example, 16 gives [2, 8] and 17 gives [3, 1]. Numbers outside 1 to
        // stageCount match no branch and yield [0, 0].
        if (realNum <= 8)
        {
            pageNum = 1;
            cellNum = realNum % 8;

            //判断关键处能整除8的时候 但是界面是处于下一页的 即上一页的8号
            if (cellNum == 0)
            {
                cellNum = 8;
            }
        }
        else if (8 < realNum && realNum <= 16)
        {
            pageNum = 2;
            cellNum = realNum % 8;

            if (cellNum == 0)
            {
                cellNum = 8;
            }
        }
        else if (16 < realNum && realNum <= stageCount)
        {
            pageNum = 3;
            cellNum = realNum % 8;

            if (cellNum == 0)
            {
                cellNum = 8;
            }
        }

        int[] result = new int[2];
        result[0] = pageNum;
        result[1] = cellNum;

        return result;
    }


    /// <summary>
    /// 关卡点击事件
    /// </summary>
    public void OnStageBtn(string stageStr)
    {
        //1.拆分字符串,将角标1-1 转化为 关卡数
        string[] strArr = stageStr.Split('-');

        // Turns the label back into a stage id, the inverse of CalculateStageNum: 2-3 gives
        // (2-1)*8+3 = 11.
        int first = int.Parse(strArr[0]);
        int second = int.Parse(strArr[1]);

        //这个id和关卡表对应
        int id = (first - 1) * 8 + second;

        // The id and the Stage battle type go into the shared MediaTool instance, and BattleClick
        // reads the id back from there.
        ClassInstanceBase<MediaTool>.Instance.ID = id;
        ClassInstanceBase<MediaTool>.Instance.battleType = BattleType.Stage;

        //1.#1关卡图标上面，框选一个稍微更大的方形框，于关卡图标外侧，始终处于闪动的放大缩小状态
        Transform parentTrans = transform.Find("Root/Back/LeftBack/ViewPort/Content/ShowCellBox" + first + "/StageCell" + second);
        //设置父物体显示的控件
        pressImg.SetParent(parentTrans);
        // PressImg is moved into the chosen cell as its first child, so it draws behind the cell's
        // other children, and is reset to the cell's origin at unit scale.
        pressImg.SetSiblingIndex(0);
        pressImg.localPosition = Vector3.zero;
        pressImg.localScale = Vector3.one;

        //取出指定的关卡信息
        StageModel stageModel = stageData.GetStageMsg(id);  
        //定义了在字典当中取出来的东西
        int tempStar01 = stageMsgDic[id][0, 0];
        int tempStar02 = stageMsgDic[id][0, 1];
        int tempStar03 = stageMsgDic[id][0, 2];

        //当前选中的关卡 name
        rightTitleTxt.text = stageStr + " " + stageModel.Name;

        //完成任务
        //得到通关限制时间 : stage表对应数据库上的开锁时间
        RightCell01.Find("Txt").GetComponent<Text>().text = "在" + stageModel.LockTime + "s内通关";
        //完成任务的进度 
        RightCell01.Find("IsOverImg").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/StageIcon/" + tempStar01);        //1 :完成 0：未完成     

        RightCell02.Find("Txt").GetComponent<Text>().text = "通关血量保持" + stageModel.LockHp + "以上";
        // Each task value names a sprite under Icon/StageIcon. The hp row shows column 2 of the
        // pass data and the kill row shows column 1.
        RightCell02.Find("IsOverImg").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/StageIcon/" + tempStar03);

        RightCell03.Find("Txt").GetComponent<Text>().text = "击杀" + stageModel.LockCount + "个怪物";
        RightCell03.Find("IsOverImg").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/StageIcon/" + tempStar02);

        //---清除 整个父物体下 的子物体
        int childCount = AwardContent.childCount;
        // Clears the previous stage's award icons before rebuilding, so they do not pile up across
        // selections.
        for(int i = 0; i < childCount; i++)
        {
            Destroy(AwardContent.GetChild(i).gameObject);
        }
        //按|分开每组奖励，每组格式为 类型-数量
        string[] stageAwards = stageModel.AwardGroup.Split('|');
        // AwardGroup holds type-count pairs joined by |; for example, "1-100|2-5" makes two
        // entries. The type number is cast to CapitalType, whose name picks the icon under
        // Icon/CapitalIcon.
        foreach (var award in stageAwards)
        {
            string[] groupAward = award.Split('-');
            CapitalType type = (CapitalType)int.Parse(groupAward[0]);
            int capitalCount = int.Parse(groupAward[1]);
            //创建得到资金的Award
            GameObject group = Instantiate<GameObject>(StageAward, AwardContent);
            group.transform.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Icon/CapitalIcon/" + type);
            group.transform.Find("Count").GetComponent<Text>().text = "X" + capitalCount;
            group.SetActive(true);
        }
    }


    private void BattleClick()
    {
        Debuger.LogWarning("进入第" + ClassInstanceBase<MediaTool>.Instance.ID + "了");
        // Loads the battle scene with 2.6 as the second argument. The stage played is the id
        // OnStageBtn last stored in MediaTool.
        UnityInstanceBase<GameFacade>.Instance.LoadingScene(SceneType.BattleScene, 2.6f);
    }

    private void OnCloseBtn()
    {
        uiMng.PopPanel();
    }

    /// <summary>
    /// 点击右侧按钮的返回
    /// </summary>
    private void RightBtnClick()
    {
        // Moves one page right by taking 440 off the current local x, and does nothing on the last
        // page. The clamp after the increment keeps pageIndex at or below 3.
        if (pageIndex >= pageCount)
        {
            return;
        }
        Vector3 pos = DragContent.localPosition;
        //设置偏移量 一页的间距 440
        pos.x -= 440;

        DragContent.DOLocalMoveX(pos.x, 0.3f); 

        pageIndex++;
        if(pageIndex > pageCount)
        {
            pageIndex = pageCount;
        }
        //设置分页信息  page/? 
        pageTxt.text = pageIndex + "/" + pageCount;
    }

    private void LeftBtnClick()
    {
        // Mirrors RightBtnClick: adds 440 to x and lowers pageIndex, and does nothing on page 1.
        if (pageIndex <= 1)
        {
            return;
        }
        Vector3 pos = DragContent.localPosition;
        //设置偏移量 一页的间距 440
        pos.x += 440;

        DragContent.DOLocalMoveX(pos.x, 0.3f);

        pageIndex--;
        if (pageIndex < 1)
        {
            pageIndex = 1;
        }
        //设置分页信息  page/? 
        pageTxt.text = pageIndex + "/" + pageCount;
    }
}
