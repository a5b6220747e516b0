/*
 * Coordinates rewarded ads with the running Android activity. WatchAdvert asks the activity to
 * play an ad, and the activity reports back through IsCanWatch and IsWatchOver as text flags. Each
 * flag is parsed and routed by the current scene type: in battle it goes to the relive panel, and
 * in the main scene to the daily diamond reward. watchIndex and hTimer form a cooldown: a granted
 * watch raises watchIndex, further requests are refused, and Update clears it once timer seconds
 * have passed.
 */
using DebugTool;
using System;
using UnityEngine;

public class AdvertTool : UnityInstanceBase<AdvertTool>
{
    /// <summary>
    /// Seconds gathered since the cooldown began; this only advances while watchIndex is nonzero.
    /// </summary>
    private float hTimer;
    private int watchIndex;
    /// <summary>
    /// Cooldown length in seconds: with 90, a watch granted now blocks new ones until about 90
    /// seconds of frame time have passed.
    /// </summary>
    private float timer = 90;
    /// <summary>
    /// Diamonds granted by the daily main-scene reward.
    /// </summary>
    private int diamond = 100;
    ScenesManager scenesMng { get { return UnityInstanceBase<GameFacade>.Instance.scenesMng; } }
    UIManager uiMng { get { return UnityInstanceBase<GameFacade>.Instance.uiMng; } }
    CapitalData capitalData { get { return UnityInstanceBase<GameFacade>.Instance.dataMng.capitalData; } }

    protected override void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        base.Awake();
    }

    private void Update()
    {
        // Timing is skipped while no watch is pending, so the cooldown starts counting only after
        // a watch is granted.
        if (watchIndex == 0) return;
        //计时广告可看次数和时间
        hTimer += Time.deltaTime;
        if (hTimer >= timer)
        {
            this.hTimer = 0;
            this.watchIndex = 0;
        }
    }

    void BattleIsCanWatch(bool boo)
    {
        RelivePanel panel = uiMng.GetPanel<RelivePanel>(PanelType.RelivePanel);
        panel.IsCanWatch(boo);
    }

    void MainIsCanWatch(bool boo)
    {
        if (boo)
        {
        }
        else {
            MessageTool.ShowMessage("当前无法领取", ColorType.White, 0.5f, 1f);
        }
    }

    void BattleAdvertOver(bool boo)
    {
        if (!boo) return;
        RelivePanel panel = uiMng.GetPanel<RelivePanel>(PanelType.RelivePanel);
        panel.IsWatchOver(boo);
    }

    void MainAdvertOver(bool boo)
    {
        if (!boo) return;

        //每日第一次进入游戏给钻石
        DateTime dt = DateTime.Now;
        // The stored date sits under key 1001, and the text "Null" is treated as nothing stored,
        // so the first watch ever always pays.
        string date = PrefsTool.GetAdvertData(1001);
        if (date == "Null")
        {
            PrefsTool.SetAdvertData(dt.Date.ToString(), 1001);
            AdvertGold();
        }
        else
        {
            // The local date text is compared, so a second watch on the same day stores nothing
            // and gives nothing, while the first watch after midnight pays again.
            if (dt.Date.ToString() != date)
            {
                PrefsTool.SetAdvertData(dt.Date.ToString(), 1001);
                AdvertGold();
            }
        }
    }
    void AdvertGold()
    {
        //加钻石
        capitalData.SetPlayerCapital(true, CapitalType.Diamond, diamond,1001);

        //更新钻石
        uiMng.GetPanel<MainPanel>(PanelType.MainPanel).ShowData();

        //打开奖励面板
        Sprite spr = Resources.Load<Sprite>("Icon/CapitalIcon/Diamond");
        (uiMng.PushPanel(PanelType.RewardPanel) as RewardPanel).SetShowMsg(spr,
           diamond.ToString());
    }

    void ScenesIsCanWatch(bool boo)
    {
        if (boo)
        {  
            // Starting a watch arms the cooldown that Update clears.
            watchIndex++;
        }
        else {
            // Refusals go to the handler for the active scene, and other scene types get no
            // feedback.
            switch (scenesMng.sceneType)
            {
                case SceneType.MainScene:
                    MainIsCanWatch(false);
                    break;
                case SceneType.BattleScene:
                    BattleIsCanWatch(false);
                    break;
            }
        }
    }

    void ScenesIsWatchOver(bool boo)
    {
        if (boo)
        {
            // Only a finished watch resumes the game, and this happens before the scene handler
            // runs.
            UnityInstanceBase<GameFacade>.Instance.ResumeGame();
            switch (scenesMng.sceneType)
            {
                case SceneType.MainScene:
                    MainAdvertOver(true);
                    break;
                case SceneType.BattleScene:
                    BattleAdvertOver(true);
                    break;
            }
        }
        else {
            // Both handlers return at once on false, so this branch does nothing beyond the
            // dispatch.
            switch (scenesMng.sceneType)
            {
                case SceneType.MainScene:
                    MainAdvertOver(false);
                    break;
                case SceneType.BattleScene:
                    BattleAdvertOver(false);
                    break;
            }
        }
    }

    /// <summary>
    /// 观看广告唤起原生
    /// </summary>
    public void WatchAdvert()
    {
        // Reaches the running Android activity through UnityPlayer.currentActivity and invokes its
        // static WacthAD method, so that name must match the native side exactly.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
        obj.CallStatic("WacthAD");
    }

    /// <summary>
    /// 在这里判断是否可以看广告
    /// </summary>
    public bool IsCanWatch(string boo= "true")
    {
        Debuger.LogError("是否可以观看回调*-----------");
        // bool.Parse accepts "true" or "false" in any letter case and throws on any other text.
        bool Isok = bool.Parse(boo);
        // While the cooldown is active, the native answer is ignored and a refusal is routed
        // instead, though the parsed flag is still returned.
        if (watchIndex == 0)
        {
            ScenesIsCanWatch(Isok);
        }
        else {
            ScenesIsCanWatch(false);
        }
        return Isok;
    }

    public bool IsWatchOver(string boo= "true")
    {
        //看完后再这里给奖励
        bool isok = bool.Parse(boo);
        ScenesIsWatchOver(isok);     
        Debuger.LogError("是否观看结束回调*-----------");
        return isok;
    }
}
