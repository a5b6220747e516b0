/*
 * Shows the equipment the player owns as cards and relays card clicks to them. Each OnEnter clears
 * the old cards and reads the owned ids from bagData. It looks each id up in the equipment config
 * and clones a template card into the Big or Bomb container. Every clone gets a BagCard that is
 * subscribed to DressClickEvent, and EventAction then sends one click to all current cards.
 * BigToggle and BombToggle resize the shared Contents rect to the container being shown, and the
 * CanvasGroup follows the panel stack lifecycle.
 */
using DebugTool;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BagPanel : BasePanel
{
    public Button closeBtn;
    private CanvasGroup canvasGroup;

    private delegate void DressClick(EquipType equipType, int clickId);

    /// <summary>
    /// Holds one handler for each card built by the latest ShowEquipInit, and is reset before each
    /// rebuild.
    /// </summary>
    private event DressClick DressClickEvent;

    /// <summary>
    /// 事件结果
    /// </summary>
    /// <param name="equipType">装备类型</param>
    /// <param name="clickId">点击的装备Id</param>
    public void EventAction(EquipType equipType, int clickId)
    {
        // Every subscribed card receives the same type and id. With no cards, the null-conditional
        // call does nothing.
        DressClickEvent?.Invoke(equipType, clickId);
    }

    Transform contents;
    Transform bigContent;
    Transform bombContent;

    private BagData bagData
    {
        get { return GameFacade.Instance.dataMng.bagData; }
    }

    private BagSystem bagSystem
    {
        get { return GameFacade.Instance.gameMng.bagSystem; }
    }

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// 初始化界面UI
    /// </summary>
    private void Init()
    {
        // closeBtn is optional; without it the panel has no close handler.
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(OnCloseBtn);
        }
        canvasGroup = GetComponent<CanvasGroup>();
        contents = transform.Find("BackPanel/ShowCardView/Contents");
        bigContent = transform.Find("BackPanel/ShowCardView/Contents/BigContent");
        bombContent = transform.Find("BackPanel/ShowCardView/Contents/BombContent");
        // Sizes Contents to the Big container, so the first view fits big equipment.
        BigToggle(true);//默认切换大装备
    }

    public override void OnEnter()
    {
        base.OnEnter();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
        ShowEquipInit();
    }

    public override void OnPause()
    {
        base.OnPause();
        if (canvasGroup != null)
        {
            // Only input is cut here. Alpha stays at 1, so the panel stays visible beneath any
            // panel pushed over it.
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
    /// 弹出面板
    /// </summary>
    private void OnCloseBtn()
    {
        uiMng.PopPanel();
    }

    /// <summary>
    /// 展示装备的拖拽条初始化
    /// </summary>
    private void ShowEquipInit()
    {
        // Without this, destroyed cards from the previous entry would stay subscribed and still
        // receive clicks.
        DressClickEvent = null;//清空全部事件，准备第二次进入
        Transform equipCard = transform.Find("BackPanel/ShowCardView/EquipCard");
        Dictionary<int, EquipModel> equipConfig = bagData.GetEquipConfig();
        // Destroy is deferred to the end of the frame, so childCount stays fixed and the index
        // loop reaches every child.
        for (int i = 0; i < bigContent.childCount; i++)
        {
            GameObject.Destroy(bigContent.GetChild(i).gameObject);
        }
        for (int i = 0; i < bombContent.childCount; i++)
        {
            GameObject.Destroy(bombContent.GetChild(i).gameObject);
        }
        int[] ownEquipIds = bagData.GetBagEquipIds();

        if (ownEquipIds != null)
        {
            foreach (var id in ownEquipIds)
            {
                // Each owned id must be a key in the config, or the indexer throws
                // KeyNotFoundException.
                EquipModel equipModel = equipConfig[id];
                switch (equipModel.EquipType)
                {
                    // None, Small and Role equipment get no card in this panel.
                    case EquipType.None:
                        break;
                    case EquipType.Small:
                        break;
                    case EquipType.Role:
                        break;
                    case EquipType.Big:
                        helpClone(equipCard, bigContent, equipModel);
                        break;
                    case EquipType.Bomb:
                        helpClone(equipCard, bombContent, equipModel);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 帮助克隆预设卡牌
    /// </summary>
    /// <param name="card">预设卡牌</param>
    /// <param name="content">克隆卡牌的父类</param>
    /// <param name="equipModel">装备的数据模型</param>
    private void helpClone(Transform card, Transform content, EquipModel equipModel)
    {
        Transform cardClone = Instantiate(card);
        BagCard bagCard = cardClone.gameObject.AddComponent<BagCard>();
        bagCard.bagPanel = this;
        bagCard.equipModel = equipModel;
        DressClickEvent += bagCard.ClickEvent;
        // SetParent keeps the world scale by default, so the local scale is reset on the next
        // line.
        cardClone.SetParent(content);
        cardClone.localScale = Vector3.one;
        // The clone is activated explicitly, so it shows even when the template card is inactive.
        cardClone.gameObject.SetActive(true);
        // Each card is named by its equipment id; for example, ID 12 gives the name "12".
        cardClone.name = equipModel.ID.ToString();
    }

    /// <summary>
    /// 大装备Toggle
    /// </summary>
    /// <param name="isOn"></param>
    public void BigToggle(bool isOn)
    {
        // Turning a toggle off changes nothing. The size is set by whichever toggle turns on.
        if (isOn)
        {
            (contents as RectTransform).sizeDelta = (bigContent as RectTransform).sizeDelta;
        }
    }

    /// <summary>
    /// 爆炸装备Toggle
    /// </summary>
    /// <param name="isOn"></param>
    public void BombToggle(bool isOn)
    {
        if (isOn)
        {
            (contents as RectTransform).sizeDelta = (bombContent as RectTransform).sizeDelta;
        }
    }
}
