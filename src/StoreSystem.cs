/*
 * Prices and sells equipment. Both methods parse the item's "type|amount" price from StoreData's
 * config. CheckMoneyIsFull compares the price with the player's holding, and BuyClickAction
 * deducts it through CapitalData and puts the item in the bag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class StoreSystem : ISystem {

	CapitalData capitalData => UnityInstanceBase<GameFacade>.Instance.dataMng.capitalData;
	StoreData storeData => UnityInstanceBase<GameFacade>.Instance.dataMng.storeData;
	BagData bagData => UnityInstanceBase<GameFacade>.Instance.dataMng.bagData;


	public override void OnInit() {
		base.OnInit();
	}
    //检测钱是否足够购买装备
    public bool CheckMoneyIsFull(int equipId) {
        Dictionary<int, EquipModel> equips = storeData.GetEquipConfig();
        string[] price = equips[equipId].Price.Split('|');
        CapitalType capitalType = (CapitalType)int.Parse(price[0]);
        int priceNum = int.Parse(price[1]);
        int playerCapital = capitalData.GetPlayerCapital(capitalType);
        if (playerCapital >= priceNum) {
            return true;
        } else {
            return false;
        }
    }
    //装备点击购买
    public bool BuyClickAction(int equipId) {
        Dictionary<int, EquipModel> equips = storeData.GetEquipConfig();
        string[] price = equips[equipId].Price.Split('|');
        CapitalType capitalType = (CapitalType)int.Parse(price[0]);
        int priceNum = int.Parse(price[1]);
        //扣除货币
        bool isUp = capitalData.SetPlayerCapital(false, capitalType, priceNum);
        if (isUp) {
            bagData.SetBagEquipIds(equipId);
            return true;
        } else {
            // Only Gold and Diamond get a name; any other type leaves the message without one.
            string capitalName=String.Empty;
            switch (capitalType) {
                case CapitalType.Gold:
                    capitalName = "金币";
                    break;
                case CapitalType.Diamond:
                    capitalName = "钻石";
                    break;
            }
            MessageTool.ShowMessage("您的"+capitalName+"不足", ColorType.White, 0.5f,1f);
            return false;
        }
    }
    public void PayClick(int payCardId) {
        PayCardModel payCardModel = storeData.GetPayCardConfig(payCardId);
        int Price=payCardModel.Price;
    }
}
