/*
 * A panel that only closes itself: the optional close button pops the top of the UI stack. A
 * CanvasGroup on the same object blocks input and shows or hides the panel as it is entered,
 * paused, resumed or exited. When paused, the panel stays visible but takes no input.
 */
using DebugTool;
using UnityEngine;
using UnityEngine.UI;

public class BuyPanel : BasePanel
{
    public Button closeBtn;
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// 初始化界面UI
    /// </summary>
    private void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(OnCloseBtn);
        }
        // May be null, in which case the lifecycle overrides only call the base implementations.
        canvasGroup = GetComponent<CanvasGroup>();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
    }

    public override void OnPause()
    {
        base.OnPause();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = false;
        }
    }

    public override void OnResume()
    {
        base.OnResume();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 0;
        }
    }

    /// <summary>
    /// 弹出面板
    /// </summary>
    private void OnCloseBtn()
    {
        uiMng.PopPanel();
    }
}
