/*
 * Turns a ScrollRect into a look pad. Each drag event rotates the tagged Player about its up axis
 * by half the horizontal pointer movement, and tilts its child MainCamera about the player's right
 * axis by 0.3 times the vertical movement with the sign reversed. The player and camera are found
 * on the first drag and cached. ReturnValue gives the content's direction as a unit vector and
 * ReturnPadValue gives the last pointer movement, both only while a drag is in progress. The
 * static Instance is set in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 玩家移动双指控制
/// </summary>
public class MoveTouch : ScrollRect
{

    private static MoveTouch instance;
    private float radius;
    private float deltaX;
    private float deltaY;
    private bool isDrag;
    private float speed = 1;
    private float speedX = 0.5f;
    private float speedY = 0.3f;

    //水平旋转的最大上限角度
    private float HorizontalAngle = 60f;
    //垂直x轴旋转的最大上限角度
    private float VerticalAngle = 45f;
    private float padX;
    private float padY;

    private Transform _player;
    private Transform _camera;

    public static MoveTouch Instance{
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

    private void Init()
    {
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
        // Looked up on the first drag and cached for later drags.
        if (_player==null)
        {
            _player = GameObject.FindWithTag("Player").transform;
            _camera = _player.Find("MainCamera").transform;
        }
        if (_player == null) {
            return;
        }
        base.OnDrag(eventData);

        content.Translate(content.localPosition.magnitude * speed * content.localPosition.normalized);

        // Pointer movement since the previous drag event, in screen pixels.
        padX = eventData.delta.x;
        padY = eventData.delta.y;

        // Unit direction of the content offset, e.g. (30, 40) gives (0.6, 0.8). A zero offset
        // gives (0, 0).
        deltaX = content.localPosition.normalized.x;
        deltaY = content.localPosition.normalized.y;

        //人物左右运动   
        Vector3 nowDir = Quaternion.Inverse(_player.rotation) * Vector3.forward;
        float nowZMove = Mathf.Atan2(nowDir.x,nowDir.z) * Mathf.Rad2Deg;
        // Yaw about the player's own up axis, e.g. 10 pixels to the right gives 5 degrees.
        _player.Rotate(Vector3.up * padX * speedX);
        Vector3 limitDir = Quaternion.Inverse(_camera.rotation) * Vector3.forward;
        float nowYMove = Mathf.Atan2(limitDir.x, limitDir.z) * Mathf.Rad2Deg;
        // Pitch about the player's right axis in world space with the sign reversed, e.g. 10
        // pixels up gives -3 degrees.
        _camera.Rotate(_player.right * padY * -speedY, Space.World);    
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
        return Vector2.zero;
    }
    /// <summary>
    /// 返回移动的差值
    /// </summary>
    /// <returns></returns>
    public Vector2 ReturnPadValue()
    {
        // padX and padY keep their last values after a drag ends, so the isDrag check is what
        // makes this return zero.
        if (isDrag)
        {
            return new Vector2(padX, padY);
        }
        return Vector2.zero;
    }
}
