/*
 * Move state of an enemy's FSM. A NavMeshAgent walks the character toward the player's position
 * marker. Inside attack radius it either switches to Fill or first walks to a random sideways
 * point, then switches to Fill on arrival. Once a second, Act checks whether the character is
 * stuck and teleports it to a safe point if needed. The first entry adds the agent and a shadow
 * object to the character.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using DebugTool;

public class Move : FSMState
{
    private Transform playerTran;
    private Vector3 moveRanTarget;
    private bool isRanTarget;

    private float moveTimer = 6;
    private float helpMTimer = 6;

    /// <summary>
    /// Allows the forward step in Act only once per entry.
    /// </summary>
    private bool isBack;
    /// <summary>
    /// Belongs to this state object, so the agent and shadow are created only once for it.
    /// </summary>
    private bool isFristInit;
    Vector3 fakePlayerPos;

    /// <summary>
    /// Position recorded at the last once-a-second check; used to detect a stuck character.
    /// </summary>
    Vector3 lastStepPos = Vector3.zero;
    /// <summary>
    /// Act skips its work until safeTime has accumulated, so checks run once per second.
    /// </summary>
    private float hSafeTime;
    private float safeTime = 1f;
    private bool isSafeSet;


    /// <summary>
    /// Time since entry or since the last forced reset; reaching resetTime while stuck forces a
    /// teleport.
    /// </summary>
    private float hresetTime;
    private float resetTime = 3f;

    private float radius = 1.5f;
    public Move(FSMSystem fsm) : base(fsm)
    {
        stateID = StateID.Move;

        playerTran = GameObject.Find("Plane/PlayerPos").transform;
    }
    public override void Reason(ICharacter cha = null)
    {
        // Once in attack radius, a coin flip picks Fill or a random sideways point up to 46 units
        // away on x. For example, x 10 with ranX -20 targets x -10 at the same y and z.
        if (!isRanTarget && Vector3.Distance(fsm._character.transform.position, playerTran.position) <= fsm._character.RoleModel.AtkRadius)
        {
            int ranTimer = Random.Range(0, 2);
            if (ranTimer == 0)
            {
                fsm.PerformTransition(Transition.Fill);
            }
            else
            {
                float ranX = Random.Range(-46f, 46f);
                Vector3 pos = cha.transform.position;
                moveRanTarget = new Vector3(pos.x + ranX, pos.y, pos.z);
                fsm._character.navAgent.SetDestination(moveRanTarget);
                isRanTarget = true;
            }
        }

        // Arriving within 1 unit of the random point ends the move.
        if(isRanTarget && Vector3.Distance(fsm._character.transform.position, moveRanTarget) <= 1f)
        {
            fsm.PerformTransition(Transition.Fill);
        }

        if (cha._BeHurt)
        {
            Debuger.LogWarning("我转到Behurt状态了。。。。。。。。。。。。。。。。。。。。。。");
            fsm.PerformTransition(Transition.BeHurt);
        }
    }

    /// <summary>
    /// Stuck means moving less than 0.2 units between two one-second checks.
    /// </summary>
    public override void Act(ICharacter cha = null)
    {
        hSafeTime += Time.deltaTime;
        hresetTime += Time.deltaTime;
        if (hSafeTime < safeTime)
            return;

        hSafeTime = 0;
        //方法一，判断是否卡住，获取两次之间的数据计算是否卡住
        if (Vector3.Distance(cha.transform.position, lastStepPos) < 0.2f)
        {
            if (cha.navAgent == null) return;
            Debuger.LogWarning("我执行了+++++卡住了++++++");

            // Random.Range(1, 11) picks 1–10 for the SafePos child name. The agent is disabled
            // while the transform is moved so it doesn't hold its old position.
            if (!cha.navAgent.isOnNavMesh)
            {
                Debuger.LogWarning("我执行了+++++不在 寻路网格Reset++++++");
                Debuger.LogError("我执行了重置位置重置寻路");
                Transform trans = GameObject.Find("Plane/SafePos/Pos0" + Random.Range(1, 11)).transform;
                fsm._character.navAgent.enabled = false;
                fsm._character.transform.position = trans.position;
                fsm._character.navAgent.enabled = true;
            }
            //如果3s后，仍然没到 则还是卡住了
            if (hresetTime >= resetTime)
            {
                Debuger.LogWarning("我执行了+++++3s真Reset++++++");
                Debuger.LogError("我执行了重置位置重置寻路");
                Transform trans = GameObject.Find("Plane/SafePos/Pos0" + Random.Range(1, 11)).transform;
                fsm._character.navAgent.enabled = false;
                fsm._character.transform.position = trans.position;
                fsm._character.navAgent.enabled = true;
                //转换状态寻路
                isRanTarget = true;
                hresetTime = 0f;
            }
            // Setting the target to the current position makes Reason's 1-unit check pass on its
            // next call, so a reset character goes to Fill.
            if (isRanTarget)
            {
                Debuger.LogWarning("我执行了+++++Random++++++");
                moveRanTarget = cha.transform.position;
            }
        }
        // Updated on every check, not only when stuck.
        lastStepPos = cha.transform.position;

        //第二点寻路目标
        fakePlayerPos = new Vector3(cha.transform.position.x, playerTran.position.y, playerTran.position.z);
        // Fires when the player's z exceeds the character's by more than 2. For example, player z
        // 10 and character z 5 sends it to z 10–20.
        if (!isBack)
        {
            if (fakePlayerPos.z - fsm._character.transform.position.z > 2)
            {
                Vector3 fakeTo = new Vector3(fsm._character.transform.position.x, fsm._character.transform.position.y, fsm._character.transform.position.z + Random.Range(5f, 15f));
                fsm._character.navAgent.SetDestination(fakeTo);
                isBack = true;
            }
        }
    }

    public override void DoAfterLeaving()
    {
        isRanTarget = false;
    }

    /// <summary>
    /// The first entry adds the agent, with the RoleModel speed, a 0.4 base offset and the
    /// avoidance radius. It also spawns a pooled shadow whose camera renders into a new 256×256
    /// texture shown by its RawImage. Every entry re-enables the agent, resets the flags and
    /// timers, and heads for the player only if outside attack radius.
    /// </summary>
    public override void DoBeforeEntering()
    {

        if (!isFristInit)
        {
            fsm._character.navAgent = fsm._character.gameObject.AddComponent<NavMeshAgent>();
            fsm._character.navAgent.speed = fsm._character.RoleModel.MoveSpeed;
            fsm._character.navAgent.baseOffset = 0.4f;
            //设置避让
            fsm._character.navAgent.radius = radius;
            //阴影
            GameObject shawdowObj = UnityInstanceBase<PoolTool>.Instance.Spawn("Prefabs/ShadowObj/", "ShadowObj");
            RenderTexture tr = new RenderTexture(256, 256, 0);
            Camera cameraFake = shawdowObj.transform.Find("ShadowCamera").GetComponent<Camera>();
            cameraFake.targetTexture = tr;
            RawImage fakeRaw = shawdowObj.transform.Find("Canvas/RawImage").GetComponent<RawImage>();
            fakeRaw.texture = tr;
            fsm._character.Shadow = shawdowObj;
            shawdowObj.transform.localPosition = fsm._character.transform.position;
            shawdowObj.transform.localScale = Vector3.one;
            shawdowObj.AddComponent<Shawdow>().followTran = fsm._character.transform;

            isFristInit = true;
        }

        fsm._character.navAgent.enabled = true;
        fsm._character.PlayAnim("Move", true);
        isBack = false;
        isRanTarget = false;
        if (Vector3.Distance(fsm._character.transform.position, playerTran.position) > fsm._character.RoleModel.AtkRadius)
        {
            fsm._character.navAgent.SetDestination(playerTran.position);
        }

        hSafeTime = 0f;
        hresetTime = 0f;
        // Seeding lastStepPos with the entry position keeps the first stuck check from comparing
        // against a stale point.
        lastStepPos = fsm._character.transform.position;

    }
}
