/*
 * Handles a snowball's trigger hits. The other collider's tag decides what happens: an attack, an
 * effect, a release, or a release delayed by TimerTool. Releasing removes the Rigidbody and
 * ISnowBall components, destroys the object of any child CurveTool, and hands the object back to
 * PoolTool through UnSpawn.
 */
using DebugTool;
using UnityEngine;

public class BigBall : ISnowBall
{
    //防止碰撞检测2次执行
    private bool isEnter;
    protected override void AfterAtk()
    {
        base.AfterAtk();
    }

    protected override void PlayEffect()
    {
        base.PlayEffect();
    }

    protected override void OnTriggerEnter(Collider other)
    {
        //防止碰撞检测2次执行
        if (isEnter)
        {
            return;
        }

        //打到敌人
        if (other.CompareTag("Enemy"))
        {
            isEnter = true;
            //播放特效
            PlayEffect();

            //害怕此雪球跟其他子弹的伤害叠加 传入的是数组，所以需要创建一个数组
            Atk(new ICharacter[] { other.GetComponent<ICharacter>() });

            Debuger.LogWarning("我打到敌人了-------");        
        }
        else if (other.CompareTag("Plane"))
        {
            isEnter = true;
            PlayEffect();
            OnRelease();
        }
        else if (other.tag == "AirBox")
        {
            OnRelease();
        }
        else if(other.tag == "SupplyBxo")
        {
            isEnter = true;
            PlayEffect();
            // Release runs 0.1 s later through TimerTool, not at once as in the Plane branch.
            UnityInstanceBase<TimerTool>.Instance.Invoke(0.1f, () =>
            {
                OnRelease();
            }, false);
        }
    }
    //释放方法
    protected override void OnRelease()
    {
        if (gameObject == null)
        {
            return;
        }
        //删除父类添加的 一些组件 
        RemoveComponent<Rigidbody>();
        RemoveComponent<ISnowBall>();

        //找到子物体上的特效  轨迹特效
        CurveTool curveTool = this.transform.GetComponentInChildren<CurveTool>();
        if (curveTool != null)
        {
            Destroy(curveTool.gameObject);
        }
        UnityInstanceBase<PoolTool>.Instance.UnSpawn(gameObject);
    }
}
