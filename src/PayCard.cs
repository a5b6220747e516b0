/*
 * Store card for a paid bundle. Start fills the icon, description and price from payCardModel. It
 * wires the buy button to PayCardTool.PayPort and the second button to a SendMessage call.
 */
using UnityEngine;
using UnityEngine.UI;
using DebugTool;

public class PayCard : MonoBehaviour {
    public StorePanel storePanel;
    public PayCardModel payCardModel;
    UIManager uiMng => UnityInstanceBase<GameFacade>.Instance.uiMng;
    StoreSystem storeSystem=> UnityInstanceBase<GameFacade>.Instance.gameMng.storeSystem;

    void Start() {
        InitMsg();
    }
    //初始化数量
    void InitMsg() {
        // payCardModel must be assigned before Start runs, because every lookup here reads it.
        transform.Find("PayBtn").GetComponent<Button>().onClick.AddListener(delegate { PayBtnClick(payCardModel.ID); });
        transform.Find("ShowIcon").GetComponent<Image>().sprite =
             Resources.Load<Sprite>("Icon/StoreIcon/s_" + payCardModel.ID);
        transform.Find("PayOverBtn").GetComponent<Button>().onClick.AddListener(PayOverClick);
        transform.Find("AllTxt/Dec").GetComponent<Text>().text = payCardModel.Dec;
        transform.Find("PriceTxt").GetComponent<Text>().text = payCardModel.Price.ToString();
    }
    //购买点击
    private void PayBtnClick(int payCardId) {
        Debuger.LogError("购买的礼包Id为" + payCardId);
        UnityInstanceBase<PayCardTool>.Instance.PayPort(payCardModel.Price, payCardId);
    }
    private void PayOverClick() {
        // Finds the PayCardTool object by its scene name and calls its IsPayOkCallBack method with
        // the string "true" through Unity's SendMessage.
        GameObject gameObject = GameObject.Find("PayCardTool(Instance)");
        gameObject.SendMessage("IsPayOkCallBack", "true");
    }
}
