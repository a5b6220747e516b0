/*
 * UI card for one equipment item. Start fills the name, icons, price and stat bars from
 * equipModel. The buy button checks funds through StoreSystem and opens a TipsPanel that offers
 * either a confirmation or a refusal.
 */
using DebugTool;
using UnityEngine;
using UnityEngine.UI;

public class StoreCard : MonoBehaviour {
    public StorePanel storePanel;
    public EquipModel equipModel;
    UIManager uiMng => UnityInstanceBase<GameFacade>.Instance.uiMng;
    StoreSystem storeSystem=> UnityInstanceBase<GameFacade>.Instance.gameMng.storeSystem;

    void Start() {
        InitMsg();
    }
    //初始化数量
    void InitMsg() {
        transform.Find("AllTxt/Name").GetComponent<Text>().text = equipModel.Name;
        // Price is "type|amount"; for example, "2|300" picks the icon for (CapitalType)2 and shows
        // "300".
        string[] priceMsg = equipModel.Price.Split('|');
        CapitalType capitalType =(CapitalType)int.Parse(priceMsg[0]);
        string price = priceMsg[1];
        transform.Find("IconBack/ShowIcon").GetComponent<Image>().sprite =
            Resources.Load<Sprite>("Icon/EquipIcon/" + equipModel.ID);
        transform.Find("AllTxt/CapitalType/Icon").GetComponent<Image>().sprite =
            Resources.Load<Sprite>("Icon/CapitalIcon/" + capitalType);
        transform.Find("AllTxt/CapitalType/Price").GetComponent<Text>().text = price;
        // Bars are scaled against fixed maxima: attack and defence over 200, attack timer over 5.
        // For example, PhyAtk 50 fills a quarter.
        transform.Find("AllTxt/Atk/PBack/Fill").GetComponent<Image>().fillAmount = equipModel.PhyAtk / 200f;
        transform.Find("AllTxt/AtkDef/PBack/Fill").GetComponent<Image>().fillAmount = equipModel.PhyDef / 200f;
        transform.Find("AllTxt/AtkTimer/PBack/Fill").GetComponent<Image>().fillAmount = equipModel.AtkTimer / 5f;
        transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(delegate { BuyBtnClick(equipModel.ID); });
    }
    //购买点击
    private void BuyBtnClick(int equipId) {
        // Records this card on MediaTool before the tips panel is pushed, whichever branch
        // follows.
        ClassInstanceBase<MediaTool>.Instance.StoreCard = this;
        bool isFull = storeSystem.CheckMoneyIsFull(equipId);
        // Enough funds opens a confirmation tagged ActionType.OkBuy; otherwise a notice tagged
        // ActionType.NoBuy opens.
        if (isFull) {
            TipsPanel tipsPanel = (uiMng.PushPanel(PanelType.TipsPanel) as TipsPanel);
            tipsPanel.SetShowTxt("确认要购买"+ equipModel.Name + "?", ActionType.OkBuy);
        } else {
            TipsPanel tipsPanel = (uiMng.PushPanel(PanelType.TipsPanel) as TipsPanel);
            tipsPanel.SetShowTxt("您的钻石不足！", ActionType.NoBuy);
        }
    }


}
