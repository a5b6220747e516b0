/*
 * Reward popup. CastPanel pushes it and then calls SetShowMsg with an icon and an amount. Each
 * time it enters, it plays the reward sound and moves itself to the last sibling so it draws above
 * the other panels. Both the close and exit buttons pop it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardPanel : BasePanel
{
    public Button closeBtn;
    public Button exitBtn;
    public Image iconImg;
    public Text countTxt;
    private CanvasGroup canvasGroup;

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

        // exitBtn is required and closeBtn is optional; both call the same pop handler.
        exitBtn.onClick.AddListener(OnCloseBtn);
        canvasGroup = GetComponent<CanvasGroup>();
    }

    private void Start()
    {
        // Start reorders once, when the panel is first created; OnEnter repeats the reorder for
        // each later push.
        SetChildIndex();
    }

    private void SetChildIndex()
    {
        int childCount = transform.parent.childCount;
        transform.SetSiblingIndex(childCount-1);
    }

    #region 切换状态回调

    public override void OnEnter()
    {
        if (canvasGroup!=null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }

        audioMng.PlayAudioEffect(MusicType.GetReward);
        SetChildIndex();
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

    /// <summary>
    /// msg defaults to "Null" when no text is given.
    /// </summary>
    public void SetShowMsg(Sprite sprite,string msg="Null")
    {
        iconImg.sprite = sprite;
        countTxt.text = msg;
    }
    
    private void OnCloseBtn()
    {
        //把自己UI窗口关闭掉就可以
        uiMng.PopPanel();
    }
}
