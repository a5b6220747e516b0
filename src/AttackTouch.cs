/*
 * Turns a ScrollRect into an attack stick. Dragging pushes the content further along its offset,
 * clamps it to a circle whose radius is half the TouchBack width, and stores the offset.
 * ReturnValue gives that offset while a drag is in progress and zero otherwise. The static
 * Instance is set in Awake, so the last stick to awake is the one reached through it. The nested
 * AtkIconClick reads isDrag and returns early during a drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// 玩家攻击摇杆控制
/// </summary>
public class AttackTouch : ScrollRect
{

    private static AttackTouch instance;
    private float radius;
    private float deltaX;
    private float deltaY;

    public bool isDrag;

    public class AtkIconClick : MonoBehaviour, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            if (AttackTouch.Instance.isDrag)
            {
                return;
            }
        }
    }

    public Transform atkIcon;

    private Transform touchBack;
    private Player player;
    private float speed = 1;

    public static AttackTouch Instance{
        get{
            return instance;
        }
    }
    protected override void Awake()
    {
        instance = this;
        base.Awake();
        Init();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        touchBack = transform.Find("TouchBack");
        RectTransform rect = touchBack as RectTransform;
        // Radius is half the TouchBack width, e.g. a width of 200 gives 100.
        radius = rect.sizeDelta.x / 2;
    }
    /// <summary>
    /// 开始拖动
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        isDrag = true;
        
    }
    /// <summary>
    /// 拖动
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnDrag(PointerEventData eventData)
    {
        
        base.OnDrag(eventData);
        // Moves the content further along the direction of its offset, by its offset length times
        // speed, and then pulls it back to the radius. For example, an offset of (120, 0) with
        // radius 100 ends at (100, 0).
        content.Translate(content.localPosition.magnitude * speed * content.localPosition.normalized);
        if (radius<content.localPosition.magnitude)
        {
            content.localPosition = content.localPosition.normalized * radius;
        }
        // Stored in local units up to the radius, not normalized.
        deltaX = content.localPosition.x;
        deltaY = content.localPosition.y;
        
    }
    /// <summary>
    /// 松开
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        isDrag = false;
    }
    /// <summary>
    /// 返回一个坐标
    /// </summary>
    /// <returns></returns>
    public Vector2 ReturnValue()
    {
        if (isDrag)
        {
            return new Vector2(deltaX, deltaY);
        }
        return Vector3.zero;
    }
}
