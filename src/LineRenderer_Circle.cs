using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LineRenderer_Circle : MonoBehaviour
{
    /// <summary>
    /// 圆滑度         反正就是平滑  每360份 可分割成 segments 份     一共分割段数为segments份  用来绘画的     
    /// </summary>
    public int segments;

    /// <summary>
    /// 半径
    /// </summary>
    public float radius;

    private LineRenderer line;

    private void Start()
    {
        line = gameObject.GetComponent<LineRenderer>();//上面的属性返回一个line附加在gameobject 里面；
        line.SetVertexCount(segments + 1);//告诉他有多少个点可以绘制
        line.useWorldSpace = false;//是否设置为基于世界的坐标打印
    }

    private void Update()
    {
        CreatePoints();
    }

    //绘制师调用这个方法  来确定每个点在什么位置
    private void CreatePoints()
    {
        //角度 X轴 Z轴 Y轴
        float x;
        float y = 3.6f;
        float z;

        //这样设置是为了取正 然后绘制线
        float angle = 20f;

        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * radius;
            z = Mathf.Cos(Mathf.Deg2Rad * angle) * radius;

            line.SetPosition(i, new Vector3(x, y, z));

            angle += (360f / segments);   //给这个点一个绘制的位置
        }
    }

}
