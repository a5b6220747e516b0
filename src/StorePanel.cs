/*
 * Builds the store screen each time it is entered. Equipment and pay-card templates are cloned
 * under two content roots from the StoreData config, skipping equipment already in the bag and pay
 * cards already unlocked. Each clone gets a StoreCard or PayCard component that points back to
 * this panel and its model. The toggle handlers resize the shared scroll content to the active
 * tab's root, and Init applies the equipment tab's size after 0.1 s.
 */
using DebugTool;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店界面逻辑
/// </summary>
public class StorePanel : BasePanel
{
    private StoreData storeData
    {
        get { return UnityInstanceBase<GameFacade>.Instance.dataMng.storeData; }
    }

    private StoreSystem storeSystem
    {
        get { return UnityInstanceBase<GameFacade>.Instance.gameMng.storeSystem; }
    }

    private BagData bagData
    {
        get { return UnityInstanceBase<GameFacade>.Instance.dataMng.bagData; }
    }

    //关闭按钮
    public Button closeBtn;

    private CanvasGroup canvasGroup;

    private Transform contents;
    //装备和其他内容父物体
    private Transform equipContent;     
    private Transform otherContent;    

    void Awake()
    {
        Init();
    }

    private void Init() 
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(OnCloseBtn);
        }

        canvasGroup = GetComponent<CanvasGroup>();

        contents = transform.Find("BackPanel/ShowCardView/Contents");
        equipContent = transform.Find("BackPanel/ShowCardView/Contents/EquipContent");
        otherContent = transform.Find("BackPanel/ShowCardView/Contents/OtherContent");

        //控件显示是反着的，需要一个延时，但这是个错误解决方式，只是解决
        UnityInstanceBase<TimerTool>.Instance.Invoke(0.1f, () => {
            EquipToggle(true);
        }, false);
    }

    /// <summary>
    /// Unlike the other lifecycle hooks, entering rebuilds all cards, so the stock reflects the bag
    /// and any unlocks each time the panel opens.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
        //调用展示卡片数据的方法
        ShowCardInit();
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

    private void OnBuyClick()
    {
        uiMng.PushPanel(PanelType.BuyPanel);
    }

    private void OnCloseBtn()
    {
        uiMng.PopPanel();
    }

    public void PayCardOk()
    {

    }

    /// <summary>
    /// 将Card拉取到界面上
    /// </summary>
    public void ShowCardInit()
    {
        //得到Card和PayCard
        Transform storeCard = transform.Find("BackPanel/ShowCardView/StoreCard");
        Transform payCard = transform.Find("BackPanel/ShowCardView/PayCard");

        //存储所有信息
        Dictionary<int, EquipModel> equipCfg = storeData.GetEquipConfig();
        Dictionary<int, PayCardModel> payCardCfg = storeData.GetPayCardConfig();

        //清除上一次残余数据
        for (int i = 0; i < equipContent.childCount; i++)
        {
            // Destroy is deferred until the end of the frame, so childCount stays fixed while the
            // loop walks every old child.
            Destroy(equipContent.GetChild(i).gameObject);
        }

        for(int i = 0; i < otherContent.childCount; i++)
        {
            Destroy(otherContent.GetChild(i).gameObject);
        }

        //得到已经解锁的数据 : 背包只放已解锁的 = 解锁了就会放到背包中
        int[] bagIds = bagData.GetBagEquipIds();
        // The bag ids are copied into a List for Contains lookups, and each equipment entry is
        // checked by its ID.
        List<int> ownedEquipIds = new List<int>(bagIds);

        //遍历，并且克隆card
        foreach(var item in equipCfg)
        {
            // Only Big and Bomb equipment is offered, and None, Small and Role entries are
            // skipped. Bomb entries with EpuipId 4001 are also left out.
            switch (item.Value.EquipType)
            {
                case EquipType.None:
                    break;
                case EquipType.Small:
                    break;
                case EquipType.Role:
                    break;
                //高科技类的装备
                case EquipType.Big:
                    //判断背包中是否已经有了此装备，有了就不放在店铺中
                    if (!ownedEquipIds.Contains(item.Value.ID))
                    {
                        helpEquipCardClone(storeCard, equipContent, item.Value);
                    }
                    break;
                case EquipType.Bomb:
                    //判断背包中是否已经有了此装备
                    if (!ownedEquipIds.Contains(item.Value.ID) && item.Value.EpuipId != 4001)
                    {
                        helpEquipCardClone(storeCard, equipContent, item.Value);
                    }
                    break;
            }
        }

        //获取已经通过任务解锁的体力的id数组
        int[] readyPayCardIds = storeData.GetReadyPayCardIds();
        ///这个集合用来存放已经解锁的 状态道具
        List<int> tempIdList = null;
        // A null id array means no pay card is unlocked, so every pay card is listed. Otherwise
        // only ids missing from the list are cloned.
        if (readyPayCardIds != null)
        {
            tempIdList = new List<int>(readyPayCardIds);
        }

        //体力包是没有类型的，所以从另一个字典当中取值
        foreach (var item in payCardCfg)
        {
            if (tempIdList == null)
            {
                helpPayCardClone(payCard, otherContent, item.Value);

            }
            else if (!tempIdList.Contains(item.Value.ID))
            {
                helpPayCardClone(payCard, otherContent, item.Value);
            }
        }
    }

    /// <summary>
    /// Clones the template and attaches a StoreCard holding this panel and the model. It then
    /// parents the clone under content, resets the scale to one after SetParent, activates it, and
    /// names it by the model's ID.
    /// </summary>
    private void helpEquipCardClone(Transform card, Transform content, EquipModel equipModel)
    {
        //克隆一份挂载脚本处理显示数据
        Transform clone = Instantiate<Transform>(card);
        StoreCard storeCard = clone.gameObject.AddComponent<StoreCard>();
        storeCard.storePanel = this;
        storeCard.equipModel = equipModel;

        //设置父物体
        clone.SetParent(content);
        //设置缩放，显示出来
        clone.localScale = Vector3.one;
        clone.gameObject.SetActive(true);

        //得到装备一些细节
        clone.name = equipModel.ID.ToString();
    }

    /// <summary>
    /// Same steps as helpEquipCardClone, using a PayCard component and a pay card model.
    /// </summary>
    private void helpPayCardClone(Transform card, Transform content, PayCardModel payCardModel)
    {
        //克隆一份挂载脚本处理显示数据
        Transform clone = Instantiate<Transform>(card);
        PayCard payCard = clone.gameObject.AddComponent<PayCard>();
        payCard.storePanel = this;
        payCard.payCardModel = payCardModel;

        //设置父物体
        clone.SetParent(content);
        //设置缩放，显示出来
        clone.localScale = Vector3.one;
        clone.gameObject.SetActive(true);

        //得到更多细节
        clone.name = payCardModel.ID.ToString();
    }

    public void EquipToggle(bool isOn)
    {
        // Copies the equipment root's size onto the shared Contents rect so the scroll range fits
        // that tab. A false value does nothing.
        if (isOn)
        {
            //改变Content的长度
            (contents as RectTransform).sizeDelta = (equipContent as RectTransform).sizeDelta;
        }
    }

    public void OtherToggle(bool isOn)
    {
        // The size is read inside the delayed callback, so it is the other root's size 0.1 s after
        // the toggle, not at the moment of the toggle.
        if (isOn) 
        {
            //延时调用，解决获取数据不准确的过程
            UnityInstanceBase<TimerTool>.Instance.Invoke(0.1f, () => {
                (contents as RectTransform).sizeDelta = (otherContent as RectTransform).sizeDelta;
            }, false);
        }
    }
}
