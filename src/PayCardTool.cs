/*
 * Bridges in-app purchases to the native Android activity. PayPort stores the card id and calls
 * the activity's Pay method. The result returns as one text string through IsPayOkCallBack, which
 * parses it and, on success, grants the card's rewards, refreshes an open store panel and confirms
 * the order to the activity with PayCompleted. payCardId and orderCode carry state between these
 * calls, while MainLoadingOK separately tells the activity once that loading is over.
 */
using DebugTool;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
///桥接文件
/// </summary>
public class PayCardTool : UnityInstanceBase<PayCardTool> {
    private int payCardId;
    private string orderCode;
    private int loadingIndex;
    UIManager uiMng { get { return UnityInstanceBase<GameFacade>.Instance.uiMng; } }
    BagData bagData { get { return UnityInstanceBase<GameFacade>.Instance.dataMng.bagData; } }
    CapitalData capitalData { get { return UnityInstanceBase<GameFacade>.Instance.dataMng.capitalData; } }
    StoreSystem storeSystem { get { return UnityInstanceBase<GameFacade>.Instance.gameMng.storeSystem; } }
    StoreData storeData { get { return UnityInstanceBase<GameFacade>.Instance.dataMng.storeData; } }

    protected override void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        base.Awake();
    }

    /// <summary>
    /// 唤起支付接口
    /// </summary>
    public void PayPort(int price,int payCardId)
    {
        this.payCardId = payCardId;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
        obj.CallStatic("Pay", payCardId, price);
    }

    public void MainLoadingOK()
    {
        // Only the first call notifies the native side; later calls just keep counting.
        if (loadingIndex == 0)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            obj.CallStatic("LoadingOVER");
        }
        loadingIndex++;
    }

    /// <summary>
    /// 判断支付成功回调
    /// </summary>
    public void IsPayOkCallBack(string data)
    {
        // The expected form is ok|cardId|orderCode, so "true|3|A1" means success for card 3 with
        // order A1. Fewer than three parts counts as failure, and a non-boolean or non-integer
        // part makes Parse throw.
        string[] arrData = data.Split('|');
        if (arrData != null && arrData.Length >= 3)
        {
            bool isOk = bool.Parse(arrData[0]);
            payCardId = int.Parse(arrData[1]);
            orderCode = arrData[2];
            IsPayOkCallBackAction(isOk);
        }
        else
        {
            IsPayOkCallBackAction(false);
        }
    }

    public void PayOKCallAndorid()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // orderCode is set only by a parsed callback, so without one nothing is reported.
        if (orderCode != null && orderCode != string.Empty)
        {
            obj.CallStatic("PayCompleted", orderCode);
        }
    }

    private int[] ParsePayCardEquips(string coin)
    {
        // Example: "12|15" yields [12, 15], while an empty or non-numeric part throws.
        string[] arrStr = coin.Split('|');
        int length = arrStr.Length;
        int[] resArr = new int[length];
        for (int i = 0; i < length; i++)
        {
            resArr[i] = int.Parse(arrStr[i]);
        }
        return resArr;
    }
    private void IsPayOkCallBackAction(bool boo)
    {
        if (boo)
        {
            //支付成功返回商店完成数据更新
            PayCardModel model = storeData.GetPayCardConfig(payCardId);
            // Card types other than these two grant nothing but still refresh the store and
            // confirm the order.
            switch (model.PayCardType)
            {
                //判断卡片类型
                case PayCardType.CoinCard:
                    Sprite spr1 = Resources.Load<Sprite>("Icon/CapitalIcon/Diamond");
                    capitalData.SetPlayerCapital(true, CapitalType.Diamond, model.Diamond, 1001);
                    (uiMng.PushPanel(PanelType.RewardPanel) as RewardPanel).
                        SetShowMsg(spr1, model.Diamond.ToString());
                    break;
                case PayCardType.GiftCard:
                    // Zero-diamond gifts skip the capital update and grant only equipment.
                    if (model.Diamond != 0)
                    {
                        capitalData.SetPlayerCapital(true, CapitalType.Diamond, model.Diamond, 1001);
                    }
                        // This call and the reward text both use payCardId as the callback last
                        // set it.
                        storeData.SetPayCardIds(payCardId, 1001);
                        int[] arrEquips = ParsePayCardEquips(model.Equips);
                        foreach (int i in arrEquips)
                        {
                            bagData.SetBagEquipIds(i);
                        }
                        Sprite spr2 = Resources.Load<Sprite>("Icon/StoreIcon/s_" + model.ID);
                        (uiMng.PushPanel(PanelType.RewardPanel) as RewardPanel).
                            SetShowMsg(spr2, storeData.GetPayCardConfig(payCardId).Dec);
                    break;
            }
            // The refresh runs only when a store panel is returned.
            StorePanel panel = uiMng.GetPanel<StorePanel>(PanelType.StorePanel);
            if (panel != null) {
                panel.ShowCardInit();
            }
            // The order is confirmed only after the rewards have been granted.
            PayOKCallAndorid();
        }
        else
        {
            MessageTool.ShowMessage("支付失败", ColorType.White, 0.5f, 1f);
        }
    }
}
