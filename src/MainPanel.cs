/*
 * Main menu panel. Awake binds each button: most push another panel through uiMng, while the rest
 * start endless mode, play an advert, toggle the settings object or clear saved prefs. Update
 * opens the quit dialog on Escape, guarded by quitIndex, which QuitPanel resets when the dialog is
 * declined. On enter and resume the panel becomes visible and clickable again and refreshes the
 * diamond count, so amounts changed in pushed panels show on return.
 */
using DebugTool;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : BasePanel
{
    public Button closeBtn;
    private CanvasGroup canvasGroup;
    public Button bagBtn;
    public Button storeBtn;
    public Button advertBtn;
    public Button taskBtn;
    public Button stageBtn;
    public Button endLessBtn;
    public Button signBtn;
    public Button settingBtn;
    public Button playerBtn;
    public Button watchOverBtn;
    public Text nameTxt;
    public Text levelTxt;
    public Text goldTxt;
    public Text diamondTxt;
    public Text couponTxt;
    public Text realGoldTxt;
    public GameObject setting;
    public GameObject[] setBtns;
    public Button clearBtn;
    /// <summary>
    /// A value of 0 means the quit dialog may open. Update sets it to 1, and QuitPanel.NoBtnClick
    /// sets it back to 0.
    /// </summary>
    public int quitIndex=0;
    /// <summary>
    /// True when the next settings click will show the settings object.
    /// </summary>
    private bool isShowSetBtn = true;

    //玩家数据操作
    private PlayerData playerData
    {
        get { return GameFacade.Instance.dataMng.playerData; }
    }

    private CapitalData capitalData
    {
        get
        {
            return GameFacade.Instance.dataMng.capitalData;
        }
    }
    
    private void Update()
    {
        // Without the quitIndex check, every Escape press would push another QuitPanel.
        if (Input.GetKeyDown(KeyCode.Escape) && quitIndex == 0)
        {
            uiMng.PushPanel(PanelType.QuitPanel);
            quitIndex += 1;
        }
    }

    private void Awake()
    {
        Init();
    }

    private void Start()
    {
        // Runs in Start, after this panel's Awake setup has bound the buttons.
        PayCardTool.Instance.MainLoadingOK();
    }

    private void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(OnCloseBtn);
        }
        canvasGroup = GetComponent<CanvasGroup>();
        bagBtn.onClick.AddListener(() =>
        {
            OnBtnClick(PanelType.BagPanel);
        });
        storeBtn.onClick.AddListener(() =>
        {
            OnBtnClick(PanelType.StorePanel);
        });
        advertBtn.onClick.AddListener(AdvertClick);
        taskBtn.onClick.AddListener(() =>
        {
            OnBtnClick(PanelType.TaskPanel);
        });
        stageBtn.onClick.AddListener(() =>
        {
            OnBtnClick(PanelType.StagePanel);
        });
        signBtn.onClick.AddListener(() =>
        {
            OnBtnClick(PanelType.SignPanel);
        });
        settingBtn.onClick.AddListener(SettingBtnClick);
        watchOverBtn.onClick.AddListener(WatchOverClick);
        endLessBtn.onClick.AddListener(EndLessClick);
        clearBtn.onClick.AddListener(OnClearClick);
        
        audioMng.PlayBGAudio(MusicType.Bgm02);
    }

    private void WatchOverClick()
    {
        // The target is found by the exact object name AdvertTool(Instance). IsCanWatch is sent at
        // once, and IsWatchOver follows three seconds later through TimerTool.
        GameObject sendObj=GameObject.Find("AdvertTool(Instance)");
        sendObj.SendMessage("IsCanWatch","true");
        TimerTool.Instance.Invoke(3, () =>
        {
            sendObj.SendMessage("IsWatchOver","true");
        });
    }
    
    private void AdvertClick()
    {
        AdvertTool.Instance.WatchAdvert();
    }

    private void OnClearClick()
    {
        // Deletes every PlayerPrefs key, not just the ones this panel uses.
        PlayerPrefs.DeleteAll();
    }

    private void SettingBtnClick()
    {
        // The flag is applied before it flips, so clicks alternate show, hide, show.
        setting.SetActive(isShowSetBtn);
        isShowSetBtn = !isShowSetBtn;
    }

    /// <summary>
    /// 设置设置面板的音乐和音效
    /// </summary>
    public void SetOneClick(int btnIndex)
    {
        // Indexes 1 to 4 turn sound off, sound on, BGM off and BGM on. Each swaps the visible
        // button of its pair: setBtns[0] and [1] for sound, [2] and [3] for BGM. Other values do
        // nothing, and setBtns needs at least four entries.
        switch (btnIndex)
        {
            case 1:
                setBtns[0].SetActive(false);
                setBtns[1].SetActive(true);
                audioMng.SetSound(false);
                break;
            case 2:
                setBtns[1].SetActive(false);
                setBtns[0].SetActive(true);
                audioMng.SetSound(true);
                break;
            case 3:
                setBtns[2].SetActive(false);
                setBtns[3].SetActive(true);
                audioMng.SetBGM(false);
                break;
            case 4:
                setBtns[3].SetActive(false);
                setBtns[2].SetActive(true);
                audioMng.SetBGM(true);
                break;
        }
    }
    
    public void ShowData()
    {
        // Only realGoldTxt is written, with the Diamond capital amount; the other text fields are
        // not set here.
        realGoldTxt.text = capitalData.GetPlayerCapital(CapitalType.Diamond).ToString();

    }

    #region 切换状态回调

    public override void OnEnter()
    {
        if (canvasGroup!=null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }

        ShowData();
    }
    public override void OnPause()
    {
        if (canvasGroup!=null)
        {
            canvasGroup.blocksRaycasts = false;
        }
    }
    public override void OnResume()
    {
        if (canvasGroup!=null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
        ShowData();
    }
    public override void OnExit()
    {
        if (canvasGroup!=null)
        {
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 0;
        }
    }

    #endregion

    private void OnBtnClick(PanelType panelType)
    {
        uiMng.PushPanel(panelType);
    }

    private void EndLessClick()
    {
        DebugTool.Debuger.LogError("进入无尽模式");
        // Stage id 0 and the EndLess battle type are set before the scene load starts.
        MediaTool.Instance.ID = 0;
        MediaTool.Instance.battleType = BattleType.EndLess;
        GameFacade.Instance.LoadingScene(SceneType.BattleScene,2.6f);
    }

    private void OnCloseBtn()
    {
        //把自己UI窗口关闭掉就可以
        uiMng.PopPanel();
    }
}
