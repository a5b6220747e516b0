/*
 * Stores the sign-in count and last sign-in date through PrefsTool. It also builds the per-day
 * reward table from XmlTool's signConfig for SignSystem.
 */
using System;
using System.Collections.Generic;


public class SignData : IData {
    public SignData() {
        
    }
    public override void OnInit() {

    }
    public override void OnRelease() {

    }
    public override void OnUpdate() {

    }
    public int GetSignCount(int userId = 1001) {
        return PrefsTool.GetSignCount(userId);
    }
    public void SetSignCount(int signCount, int userId = 1001) {
        PrefsTool.SetSignCount( signCount, userId);
    }
    public string GetSignData(int userId = 1001) {
        return PrefsTool.GetSignData(userId);
    }
    public void SetSignData(int userId = 1001) {
        PrefsTool.SetSignData(userId);
    }
    public void SignClear(int userId = 1001) {
        PrefsTool.SignClear(userId);
    }

    //获取配置
    public List<Dictionary<CapitalType,int>> GetSignConfig() {
         Dictionary<int, SignModel> signConfig= ClassInstanceBase<XmlTool>.Instance.signConfig;
        List<Dictionary<CapitalType, int>> signAwards = new List<Dictionary<CapitalType, int>>();
        signAwards.Clear();
        foreach (var item in signConfig) {
            string[] award = item.Value.Award.Split('|');
            int count = award.Length;
            Dictionary<CapitalType, int> itemAward = new Dictionary<CapitalType, int>();
            foreach (var awardStr in award) {
                // A pair without '-' throws IndexOutOfRangeException on awardPair[1].
                string[] awardPair = awardStr.Split('-');
                CapitalType capitalType = (CapitalType) int.Parse(awardPair[0]);
                int capitalCount = int.Parse( awardPair[1]);
                // If a type repeats within one day, its first amount is kept.
                if (!itemAward.ContainsKey(capitalType)) {
                    itemAward.Add(capitalType, capitalCount);
                }
            }
            // Adds one dictionary per config entry in enumeration order; SignSystem reads index
            // day−1 for a given day.
            signAwards.Add(itemAward);
        }
       return signAwards;
    }
}
