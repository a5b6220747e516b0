/*
 * Player info panel with a close button. Its lifecycle overrides call the base handlers and then
 * show, block or hide the panel through its CanvasGroup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPanel : BasePanel
{
    public Button closeBtn;
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        // The close button is optional and pops the current panel through uiMng.
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(OnCloseBtn);
        }
        canvasGroup = GetComponent<CanvasGroup>();
    }

    #region 切换状态回调

    public override void OnEnter()
    {
        base.OnEnter();
        if (canvasGroup!=null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1;
        }
    }
    /// <summary>
    /// Pausing leaves alpha as it is, so the panel stays visible under the new one but stops taking
    /// clicks.
    /// </summary>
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
}
