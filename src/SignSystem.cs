/*
 * Runs a seven-day sign-in cycle. IsSignedToday compares the stored date string with today's,
 * SignClick advances the count and saves the date, and SignAwardPlayer grants that day's reward
 * from SignData's table. A count of 7 is cleared before the next day's sign-in, so the cycle
 * restarts at day 1.
 */
using System;
using System.Collections.Generic;
using DebugTool;
using UnityEngine;

public class SignSystem : ISystem {
    SignData signData => UnityInstanceBase<GameFacade>.Instance.dataMng.signData;
    UIManager uiMng => UnityInstanceBase<GameFacade>.Instance.uiMng;

    /// <summary>
    /// If the last cycle ended on day 7 and today is not yet signed, the count is cleared at
    /// start-up as well as in SignClick.
    /// </summary>
    public override void OnInit() {
        bool isSignedToday = IsSignedToday();
        if (isSignedToday == false) {
            if (GetSignCount() == 7) {
                ClearSignCount();
            }
        }
    }
    public override void OnUpdate() {
        base.OnUpdate();
    }
    public override void OnRelease() {
        base.OnRelease();
    }
    //每日签到
    public bool SignClick() {
        bool isSignedToday = IsSignedToday();
        if (isSignedToday == true) {
            MessageTool.ShowMessage("今天已经签到过了", ColorType.White, 0.5f, 1f);
            return false;
        } else {
            //过了零点时第七天已签,重新开始
            if (GetSignCount() == 7) {
                ClearSignCount();
            }
            // Example: a stored count of 3 becomes 4, so day 4 is saved and reward entry 3 is
            // granted.
            int signCount = GetSignCount();
            signCount += 1;
            SetSignData(signCount);
            MessageTool.ShowMessage("第" + signCount + "天签到成功", ColorType.White, 0.5f, 1f);
            SignAwardPlayer(signCount);
            return true;
        }
    }
    //签到奖励玩家
    private void SignAwardPlayer( int signIndex) {
        List<Dictionary<CapitalType, int>> signConfig = signData.GetSignConfig();
        // Day n maps to list index n−1, so the config needs at least seven entries; otherwise a
        // count of 7 throws ArgumentOutOfRangeException.
        Dictionary<CapitalType, int> signAward = signConfig[signIndex - 1];
        foreach (var item in signAward) {
            CapitalType capitalType = item.Key;
            int count = item.Value;
            switch (capitalType) {
                // Gold and Diamond each add the amount, show a message and push a RewardPanel with
                // that capital type's icon.
                case CapitalType.Gold:
                    PrefsTool.SetPlayerCapital(true,capitalType, count);
                    MessageTool.ShowMessage("奖励金币X" + count, ColorType.Pink, 1.2f, 1.2f);
                    (uiMng.PushPanel(PanelType.RewardPanel) as RewardPanel)
                        .SetShowMsg(Resources.Load<Sprite>("Icon/CapitalIcon/"    +   capitalType), count.ToString());
                    break;
                case CapitalType.Diamond:
                    PrefsTool.SetPlayerCapital(true, capitalType, count);
                    MessageTool.ShowMessage("奖励钻石X" + count, ColorType.Pink, 1.2f, 1.2f);
                    (uiMng.PushPanel(PanelType.RewardPanel) as RewardPanel)
                        .SetShowMsg(Resources.Load<Sprite>("Icon/CapitalIcon/" + capitalType), count.ToString());
                    break;
                // Coupon and Start types only log a warning and grant nothing.
                case CapitalType.Coupon:
                    Debuger.LogWarning("没有"+capitalType+"奖励");
                    break;
                case CapitalType.Start:
                    Debuger.LogWarning("没有" + capitalType + "奖励");
                    break;
                case CapitalType.Exp:
                    PrefsTool.SetPlayerExp(count);
                    MessageTool.ShowMessage("奖励经验X" + count, ColorType.Pink, 1.2f, 1.2f);
                    (uiMng.PushPanel(PanelType.RewardPanel) as RewardPanel)
                        .SetShowMsg(Resources.Load<Sprite>("Icon/CapitalIcon/" + capitalType), count.ToString());
                    break;
            }
        }
    }
    //获取签到次数
    private int GetSignCount() {
        return signData.GetSignCount();
    }
    //清除签到次数
    private void ClearSignCount() {
        signData.SignClear();
    }
    //设置签到数据
    private void SetSignData(int signCount) {
        // The count is written before the date; IsSignedToday looks only at the date.
        signData.SetSignCount(signCount);
        signData.SetSignData();
    }
    //获取签到数据
    private bool IsSignedToday() {
        string signDate = signData.GetSignData();
        // Any difference in the date string counts as not signed, including a date written in
        // another culture's format. Signing at 23:59 and again at 00:01 counts as two days.
        if (DateTime.Now.Date.ToString() != signDate|| signDate== "NullData") {
            return false;
        } else {
            return true;
        }
    }
}
