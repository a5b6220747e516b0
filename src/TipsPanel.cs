/*
 * A confirmation dialog: a caller sets its message and an ActionType through SetShowTxt, and the
 * OK button then runs the matching action, while the close button resumes the game and pops the
 * panel. The BasePanel hooks switch its CanvasGroup so it shows and takes clicks only while it is
 * the active panel. Entering it in the battle scene pauses the game. On Start and on each enter it
 * moves itself to the last sibling.
 */
using UnityEngine;
using UnityEngine.UI;
using DebugTool;
public class TipsPanel : BasePanel
{
    private ActionType actionType;
    private ScenesManager scenesMng => GameFacade.Instance.scenesMng;
    public Button closeBtn;
    public Button okBtn;
    public Text ShowTxt;
    private BattleSystem battleSystem => GameFacade.Instance.gameMng.battleSystem;
    private StoreSystem storeSystem => GameFacade.Instance.gameMng.storeSystem;
    CanvasGroup canvasGroup;
    private void Awake()
    {
        Init();
    }
    private void Start()
    {
        SetChildIndex();
    }
    private void SetChildIndex()
    {
        // The last sibling draws above the others in a Unity UI parent; with four children it gets
        // index 3.
        int count = transform.parent.childCount;
        transform.SetSiblingIndex(count - 1);
    }
    /// <summary>
    /// Call this before OK is pressed, or actionType keeps its previous value (None on first use).
    /// </summary>
    public void SetShowTxt(string msg,ActionType actionType)
    {
        ShowTxt.text = msg;
        this.actionType = actionType;
    }
    private void Init()
    {
        if (closeBtn != null)
            closeBtn.onClick.AddListener(OnCloseBtn);
        canvasGroup = GetComponent<CanvasGroup>();
        okBtn.onClick.AddListener(OnOkBtn);
    }
    public override void OnEnter()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1f;
        }
        SetChildIndex();
        if (scenesMng.sceneType == SceneType.BattleScene)
        {
            GameFacade.Instance.PauseGame();
        }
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
            canvasGroup.alpha = 0f;
        }
    }
    private void OnCloseBtn()
    {
        GameFacade.Instance.ResumeGame();
        uiMng.PopPanel();
    }
    /// <summary>
    /// 确定按钮
    /// </summary>
    private void OnOkBtn()
    {
        switch (actionType)
        {
            case ActionType.None:
                break;
            case ActionType.ExitBattle:
                battleSystem.Clear();
                // Resuming before the load keeps the pause from OnEnter from carrying into the
                // main scene.
                GameFacade.Instance.ResumeGame();
                GameFacade.Instance.LoadingScene(SceneType.MainScene,2.6f);
                break;
            case ActionType.OkBuy:
                storeSystem.BuyClickAction(MediaTool.Instance.StoreCard.equipModel.ID);

                // Unity delays Destroy to the end of the frame, so StoreCard is still readable on
                // the next line.
                GameObject.Destroy(MediaTool.Instance.StoreCard.gameObject);
                Sprite sprite = Resources.Load<Sprite>("Icon/EquipIcon/" + MediaTool.Instance.StoreCard.equipModel.ID.ToString());
                if (sprite == null)
                {
                    Debuger.LogError("我是空的", null);
                }
                else
                {
                    Debuger.LogError("我不是空的", null);
                }
                RewardPanel panel = uiMng.PushPanel(PanelType.RewardPanel) as RewardPanel;

                // The reward panel shows the bought item's icon with a count of "1".
                panel.SetShowMsg(sprite, 1.ToString());
                break;
            case ActionType.NoBuy:
                // Unlike the close button, this pops the panel without calling ResumeGame.
                uiMng.PopPanel();
                break;

        }
    }
}
