/*
 * Quit confirmation dialog that MainPanel pushes on Escape. Entering or resuming moves it to the
 * last sibling so it draws above the others. Ok quits the application. No resets
 * MainPanel.quitIndex so Escape can open the dialog again, then pops it.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitPanel : BasePanel
{
    public Button Ok;
    public Button No;
    private CanvasGroup canvasGroup;

    private void Awake()
    {
        // Both buttons are required; they are bound in Awake without null checks.
        Ok.onClick.AddListener(OkBtnClick);
        No.onClick.AddListener(NoBtnClick);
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

        // Setting the index to childCount - 1 makes this the last child, drawn on top of the
        // others under the same parent.
        int childCount = transform.parent.childCount;
        transform.SetSiblingIndex(childCount-1);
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
        int childCount = transform.parent.childCount;
        transform.SetSiblingIndex(childCount-1);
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

    private void OkBtnClick()
    {
        Application.Quit();
    }

    private void NoBtnClick()
    {
        MainPanel mainPanel =uiMng.GetPanel<MainPanel>(PanelType.MainPanel);
        mainPanel.quitIndex = 0;
        uiMng.PopPanel();
    }
}
