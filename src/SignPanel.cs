/*
 * Seven-day sign-in panel. Awake binds the buttons, marks the days already signed and builds each
 * day's reward icons from the sign config. The sign button asks the sign system to record a
 * sign-in and then refreshes the marks. Reward icons are built only once, in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignPanel : BasePanel
{
    public Button closeBtn;
    public Button signBtn;
    private CanvasGroup canvasGroup;

    //签到数据
    private SignData signData
    {
        get { return GameFacade.Instance.dataMng.signData; }
    }

    //签到系统
    private SignSystem signSystem
    {
        get { return GameFacade.Instance.gameMng.signSystem; }
    }


    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(OnCloseBtn);
        }
        canvasGroup = GetComponent<CanvasGroup>();
        signBtn.onClick.AddListener(SignClick);
        
        ShowSignIcon();
        ShowSignAwardInit();
    }

    #region 切换状态相应

    public override void OnEnter()
    {
        base.OnEnter();
        if (canvasGroup!=null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
    }
    public override void OnPause()
    {
        base.OnPause();
        if (canvasGroup!=null)
        {
            canvasGroup.blocksRaycasts = false;
        }
    }
    public override void OnResume()
    {
        base.OnResume();
        if (canvasGroup!=null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
    }
    public override void OnExit()
    {
        base.OnExit();
        if (canvasGroup!=null)
        {
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 0;
        }
    }

    #endregion

    private void OnCloseBtn()
    {
        //把自己UI窗口关闭掉就可以
        uiMng.PopPanel();
    }

    private void ShowSignAwardInit()
    {
        // The SignAward child is a template: it is cloned once per reward and itself left where it
        // is.
        Transform awardTemplate = transform.Find("Root/SignGroup/SignAward");
        var signAward = signData.GetSignConfig();
        int count = 1;
        // Each config entry is a dictionary for one day, in order. count maps the first entry to
        // Sign01, the second to Sign02, and so on, and each key in a day's dictionary adds one
        // icon to that day's AwardBox.
        foreach (var item in signAward)
        {
            foreach (var key in item.Keys)
            {
                CapitalType type = key;
                int capitalCount = item[key];
                Transform awardIcon = Instantiate(awardTemplate);
                awardIcon.transform.Find("Icon").GetComponent<Image>().sprite
                    =Resources.Load<Sprite>("Icon/CapitalIcon/"+type);
                awardIcon.transform.Find("Count").GetComponent<Text>().text = "X"+capitalCount.ToString();
                // Passing false keeps the clone's local position and scale instead of its world
                // position.
                awardIcon.SetParent(transform.Find("Root/SignGroup/Sign0"+count+"/AwardBox"), false);
            }
            count++;
        }
    }

    private void ShowSignIcon()
    {
        // The first loop marks days 1 to count as signed, and the second clears the rest from
        // Sign07 down. With count 3, Sign01 to Sign03 are marked and j = 0..3 clears Sign07, 06,
        // 05 and 04. With count 7 the second loop does not run.
        int count=signData.GetSignCount();
        for (int i = 1; i <= count ; i++)
        {
            transform.Find("Root/SignGroup/Sign0"+i+"/SignOver").gameObject.SetActive(true);
        }

        for (int j = 0; j < 7-count; j++)
        {
            transform.Find("Root/SignGroup/Sign0"+(7-j)+"/SignOver").gameObject.SetActive(false);
        }
    }

    public void SignClick()
    {
        // Goes through GameFacade directly, the same path as the signSystem property. Afterwards
        // only the signed marks are refreshed, not the reward icons.
        GameFacade.Instance.gameMng.signSystem.SignClick();
        ShowSignIcon();
    }
}
