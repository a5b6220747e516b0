/*
 * Gives access to the equipment and pay-card configuration from XmlTool, and to the unlocked
 * pay-card ids stored through PrefsTool (under user 1001 by default). GetReadyPayCardIds parses
 * the stored '|'-separated id string into an int array. The other methods pass their calls
 * straight through.
 */
using DebugTool;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店数据
/// </summary>
public class StoreData : IData
{
    public StoreData() : base()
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
    /// 获取装备配置
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, EquipModel> GetEquipConfig()
    {
        return XmlTool.Instance.equipConfig;
    }

    /// <summary>
    /// 获取已解锁卡组
    /// </summary>
    /// <returns></returns>
    public int[] GetReadyPayCardIds()
    {
        string payCardIds = PrefsTool.GetPayCardIds(1001);
        // "NullPayCard" marks that no card is unlocked. In that case the method logs a warning and
        // returns null, so callers must handle null.
        if (payCardIds != "NullPayCard")
        {
            // For example, "2|5" gives [2, 5]. Every part must be an integer, or int.Parse throws.
            string[] strIds = PrefsTool.GetPayCardIds(1001).Split('|');
            int length = strIds.Length;
            int[] ids = new int[length];
            for (int i = 0; i < length; i++)
            {
                ids[i] = int.Parse(strIds[i]);
            }
            return ids;
        }
        else
        {
            Debuger.LogWarning("说明猪脚没有Card");
            return null;
        }
    }

    /// <summary>
    /// 获取购卡配置
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, PayCardModel> GetPayCardConfig()
    {
        Dictionary<int, PayCardModel> dic = XmlTool.Instance.payCardConfig;
        return dic;
    }

    /// <summary>
    /// 获取单张购卡配置
    /// </summary>
    /// <param name="payCardId"></param>
    /// <returns></returns>
    public PayCardModel GetPayCardConfig(int payCardId)
    {
        Dictionary<int, PayCardModel> dic = XmlTool.Instance.payCardConfig;
        // A payCardId that is not in the config throws KeyNotFoundException.
        return dic[payCardId];
    }

    /// <summary>
    /// 解锁卡牌位数清零
    /// </summary>
    /// <param name="userId"></param>
    public void PayCardClear(int userId = 1001)
    {
        PrefsTool.PayCardClear(userId);
    }

    /// <summary>
    /// 设置已解锁卡牌Id
    /// </summary>
    /// <param name="payCardId"></param>
    /// <param name="userId"></param>
    public void SetPayCardIds(int payCardId, int userId = 1001)
    {
        PrefsTool.SetPayCardIds(payCardId, userId);
    }

    /// <summary>
    /// 获取已解锁卡牌Id
    /// </summary>
    /// <param name="userId"></param>
    /// <returns></returns>
    public string GetPayCardIds(int userId = 1001)
    {
        return PrefsTool.GetPayCardIds(userId);
    }
}
