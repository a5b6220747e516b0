/*
 * Shows a revival prompt and pauses the game on entry when in a battle scene. The no and close
 * buttons kill the player; the ok button asks AdvertTool to play an advertisement, and the result
 * arrives by name through IsCanWatch and IsWatchOver, which revive or kill the player and then pop
 * the panel. The test button fakes both messages, the second after a countdown in Update. The four
 * lifecycle overrides toggle the CanvasGroup's visibility and input blocking.
 */
using DebugTool;
using UnityEngine;
using UnityEngine.UI;

public class RelivePanel : BasePanel
{
    public Button closeBtn = null;
    public Button noBtn = null;
    public Button okBtn = null;
    public Button watchOverBtn;

    CanvasGroup canvasGroup = null;
    /// <summary>
    /// Each accessor reads GameFacade on every call, so nothing is cached.
    /// </summary>
    private ScenesManager scenesMng
    {
        get { return GameFacade.Instance.scenesMng; }
    }
    private BattleSystem battleSystem
    {
        get { return GameFacade.Instance.gameMng.battleSystem; }
    }
    private StoreSystem storeSystem
    {
        get { return GameFacade.Instance.gameMng.storeSystem; }
    }
    private Player player
    {
        get { return GameFacade.Instance.characterMng.GetPlayer() as Player; }
    }
    private void Awake()
    {
        Init();
    }
    /// <summary>
    /// Moving to the last sibling index draws the panel above its siblings; with five children it
    /// moves to index 4.
    /// </summary>
    private void SetChildIndex()
    {
        int index = this.transform.parent.childCount;
        this.transform.SetSiblingIndex(index - 1);
    }
    private void Init()
    {
        // closeBtn is optional, but noBtn, okBtn and watchOverBtn must be assigned or AddListener
        // throws.
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(OnCloseBtn);
        }
        noBtn.onClick.AddListener(OnCloseBtn);
        canvasGroup = GetComponent<CanvasGroup>();
        okBtn.onClick.AddListener(OnOkBtn);
        watchOverBtn.onClick.AddListener(WatchOverTest);
    }
    void WatchOverTest()
    {
        GameObject advert = GameObject.Find("AdvertTool(Instance)");
        isOk = true;      
        advert.SendMessage("IsCanWatch", "true");
    }
    /// <summary>
    /// htimer grows by a fixed mDtime per frame, not elapsed time, so reaching timer takes about 3
    /// / 0.02 = 150 frames at any frame rate.
    /// </summary>
    float htimer =0f;   
    private float timer = 3f;
    bool isOk = false;
    private float mDtime = 0.02f;
    private void Update()
    {      
        if(isOk == true)
        {
            htimer += mDtime;
            if (htimer >= timer)
            {
                GameObject advert = GameObject.Find("AdvertTool(Instance)");
                advert.SendMessage("IsWatchOver", "true");
                htimer = 0f;
                isOk = false;
            }           
        }
    }
    public override void OnEnter()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
        SetChildIndex();
        if (scenesMng.sceneType == SceneType.BattleScene)
        {
           GameFacade.Instance.PauseGame();
        }
        this.gameObject.SetActive(true);
    }

    public override void OnPause()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = false;
        }
    }

    public override void OnResume()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
    }

    public override void OnExit()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 0;
        }
        // Runs on every exit, whichever button closed the panel.
        player.isPushRelivePanel = false;
        Debuger.LogWarning("我执行了。。。。。。。。。。？？？？？？？？");
        GameFacade.Instance.ResumeGame();
        this.gameObject.SetActive(false);
    }

    private void OnCloseBtn()
    {
        GameFacade.Instance.ResumeGame();
        uiMng.PopPanel();
        // Declining uses up a revival, as any advertisement result does in IsWatchOver.
        player.reliveIndex += 1;
        player.Die();
    }
    public void OnOkBtn()
    {
        AdvertTool.Instance.WatchAdvert();
    }
    /// <summary>
    /// True does nothing and leaves the panel open for IsWatchOver; false resumes, closes and kills
    /// the player.
    /// </summary>
    public void IsCanWatch(bool boo= true)
    {
        if(boo == true)
        {
        }else
        {
            GameFacade.Instance.ResumeGame();
            uiMng.PopPanel();
            player.Die();
            MessageTool.ShowMessage("无法观看广告", ColorType.White, 0.5f, 1.0f);
        }
    }
    public void IsWatchOver(bool isOver)
    {
        if(isOver == true)
        {
            // Restores Hp and all four ammunition capacities to their configured values, then
            // fills the battle panel's player bar.
            player.CurrAttr.Hp = player.ConfigAttr.Hp;
            player.CurBigBCap = player.ConfBigBCap;
            player.CurBigSCap = player.ConfBigSCap;
            player.CurBombBCap = player.ConfBombBCap;
            player.CurBombSCap = player.ConfBombSCap;
            uiMng.GetPanel<BattlePanel>(PanelType.BattlePanel).SetPlayerFillImg(1);
            GameFacade.Instance.ResumeGame();
            uiMng.PopPanel();
            MessageTool.ShowMessage("复活成功", ColorType.White, 0.5f, 1.0f);
        }else
        {
            GameFacade.Instance.ResumeGame();
            uiMng.PopPanel();
            player.Die();
            MessageTool.ShowMessage("广告没有观看完成", ColorType.White, 0.5f, 1.0f);
        }
        player.reliveIndex += 1;
    }
}
