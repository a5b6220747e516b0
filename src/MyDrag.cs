/*
 * Snaps a three-page horizontal content to the nearest page when a drag ends. It also keeps the
 * StagePanel's pageIndex and page label in step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class MyDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform Content;

    private StagePanel stagePanel
    {
        get { return UnityInstanceBase<GameFacade>.Instance.uiMng.GetPanel<StagePanel>(PanelType.StagePanel); }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // The pages rest at x = 440, 0 and -440, and the ±220 midpoints split them. For example, a
        // release at x = -300 snaps to -440 and shows 3/3, while exactly -220 falls into the
        // middle branch.
        if (Content.localPosition.x < -220)
        {
            Content.DOLocalMoveX(-440, 0.2f);
            stagePanel.pageIndex = 3;
            stagePanel.pageTxt.text = "3/3";
        }
        else if (Content.localPosition.x > 220)
        {
            Content.DOLocalMoveX(440, 0.2f);
            stagePanel.pageIndex = 1;
            stagePanel.pageTxt.text = "1/3";
        }
        else if (Content.localPosition.x >= -220 && Content.localPosition.x <= 220)
        {
            Content.DOLocalMoveX(0, 0.2f);
            stagePanel.pageIndex = 2;
            stagePanel.pageTxt.text = "2/3";
        }

    }
}
