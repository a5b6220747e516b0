/*
 * Base behaviour for thrown balls, where MCha is the thrower and must be set before an attack or
 * effect. Atk runs BeforeAtk, tags the thrower with this ball's type, calls AtkOk on the targets,
 * then runs AfterAtk, which by default releases the ball. Release strips the Rigidbody and this
 * component, destroys any CurveTool child and hands the object back to the pool. From two seconds
 * after Awake, CheckPos runs every checkTime seconds and releases a ball that has stopped moving.
 */
using UnityEngine;

public class ISnowBall : MonoBehaviour
{
    public ICharacter MCha;
    public EquipType Mtype;
    Vector3 checkPos;
    float checkTime = 0.2f; 
    Player player { get { return UnityInstanceBase<GameFacade>.Instance.characterMng.GetPlayer() as Player; } }

    protected virtual void Awake()
    {
        InvokeRepeating("CheckPos", 2f, checkTime);
    }

    public virtual void Atk(params ICharacter[] otherChas)
    {
        BeforeAtk();
        // This is set before AtkOk so that call sees this ball's type.
        MCha.AttackerBallType = this.Mtype;
        MCha.AtkOk(otherChas);
        AfterAtk();
    }

    protected virtual void BeforeAtk()
    {
   
    }
    protected virtual void AfterAtk()
    {
        OnRelease();
    }

    protected virtual void OnRelease()
    {
        RemoveComponent<Rigidbody>();
        // GetComponent<ISnowBall> also finds derived types, so this removes a BombBall or RoleBall
        // component too.
        RemoveComponent<ISnowBall>();
        CurveTool line = transform.GetComponentInChildren<CurveTool>();
        if (line != null)  Destroy(line.gameObject);
        UnityInstanceBase<PoolTool>.Instance.UnSpawn(
          this.gameObject);//回收
    }
    public virtual void RemoveComponent<T>() where T : UnityEngine.Object
    {
        T item = this.GetComponent<T>();
        if (item != null)
        {
            Destroy(item);
        }
    }
    protected virtual void PlayEffect()
    {
        GameObject obj = null;
        // Non-player throwers use an effect named by their role ID, while the player's effect
        // follows the equipped item.
        if (MCha.RoleModel.RoleType!=RoleType.Player)
        {
            obj = UnityInstanceBase<PoolTool>.Instance.Spawn("Prefabs/Effect/SnowBallEff/",
              "EnemyBallEff" + MCha.RoleModel.ID);
        }
        else {
            obj = UnityInstanceBase<PoolTool>.Instance.Spawn("Prefabs/Effect/SnowBallEff/",
         "SnowBallEff" + player.currEquip.EpuipId);
        }
        if (obj == null) return;
        ParticleSystem ps = obj.GetComponentInChildren<ParticleSystem>();
        if (ps != null)
        {
            obj.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z-1);
            ps.Play();
            // The effect object goes back to the pool three seconds later.
            UnityInstanceBase<TimerTool>.Instance.Invoke(3, ()=>
            {
                UnityInstanceBase<PoolTool>.Instance.UnSpawn(obj);
            },false);
        }
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        
    }

    protected virtual void CheckPos() {
        // Example: positions 0.05 apart on consecutive checks count as stalled and release the
        // ball; the first check compares against the default zero vector.
        if (Vector3.Distance(checkPos, transform.position) <= 0.1f)
        {
            OnRelease();
        }
        else {
            checkPos = transform.position;
        }
    }
}
