using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 补给数据
/// </summary>
public class SupplyData : IData
{
    public SupplyData() : base()
    {
    }

    /// <summary>
    /// 获取补给配置
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, SupplyModel> GetSupplyConfig()
    {
        return XmlTool.Instance.supplyConfig;
    }

    /// <summary>
    /// 获取单个补给配置
    /// </summary>
    /// <param name="supplyId"></param>
    /// <returns></returns>
    public SupplyModel GetSupplyConfig(int supplyId)
    {
        return XmlTool.Instance.supplyConfig[supplyId];
    }
}
