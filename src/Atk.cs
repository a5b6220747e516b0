/*
 * The enemy attack state. On entry it picks a random number of throws between 1 and the role's
 * AtkTimer. Each throw spawns a pooled snowball at the hand, or at a fixed offset when there is no
 * hand, aims it at a jittered point around the player and launches it along a curve. Throws are
 * spaced one attack-animation length apart after an initial 0.4 s. When the throws run out the
 * state moves on, and a hit sends it to the hurt state.
 */
using System;
using UnityEngine;
using DebugTool;
using Random = UnityEngine.Random;

public class Atk : FSMState
{
    Transform playerTran;
    private int atkCount;
    private float atkTime;
    private float helpAtkTime;
    private const float animAtkTime = 0.4f;
    private int atkIndex;
    private float rX = 5;
    private float rY = 5;
    private float rZ = 3;

    public Atk(FSMSystem fsm) : base(fsm)
    {
        stateID = StateID.Atk;
        playerTran = GameObject.FindWithTag("Player").transform;

    }


    public override void DoBeforeEntering()
    {
        int maxAtkTimer = fsm._character.RoleModel.AtkTimer;
        // Integer Random.Range excludes its upper bound, hence the +1; e.g. AtkTimer 3 gives 1 to
        // 3 throws.
        atkCount = Random.Range(1, maxAtkTimer + 1);
        fsm._character.PlayAnim("Atk", true);
        atkTime = fsm._character.GetAnimLenth("Atk");
    }

    public override void DoAfterLeaving()
    {
        atkCount = fsm._character.RoleModel.AtkTimer;
        helpAtkTime = 0;
        atkIndex = 0;

    }

    public override void Act(ICharacter cha = null)
    {
        helpAtkTime += Time.deltaTime;
        // Throw n fires at n animation lengths plus 0.4 s; with a 1.2 s clip the throws come at
        // 0.4, 1.6 and 2.8 s after entry.
        if (helpAtkTime >= atkTime * atkIndex + animAtkTime)
        {
            
            //创建炮弹并且加速度
            Debuger.LogError("发射一个雪球");
            GameObject ball = PoolTool.Instance.Spawn("Prefabs/SnowBall/", "EnemyBall" + cha.RoleModel.ID);
            RoleBall snowBall = ball.AddComponent<RoleBall>();
            snowBall.MCha = cha;
            snowBall.Mtype = EquipType.Role;
            ball.AddComponent<Rigidbody>().useGravity = false;
			Vector3 pos;
			Hand hand = cha.transform.GetComponentInChildren<Hand>();
			if (hand != null)
			{
				pos = hand.transform.position;
			}
			else
			{
				pos = new Vector3(cha.transform.position.x - 2, cha.transform.position.y+2, cha.transform.position.z);
			}
            ball.transform.position = pos;
            //用于偏移子弹位置的 需要让子弹的最终位置有一定的随机值。
            float randomX = Random.Range(-rX, rX);
            float randomY = Random.Range(-rY, rY);
            // With rZ 3 the z offset lies between -6 and -3, so balls always aim at a lower z than
            // the player, while x and y scatter within 5 either way.
            float randomZ = Random.Range(-2 * rZ, -rZ);

            Vector3 endPos = new Vector3(playerTran.position.x + randomX, playerTran.position.y + randomY, playerTran.position.z + randomZ);
			float v = Random.Range(15f,36f);
            CurveTool.Instance.AtkFrie(ball.transform,endPos,v); 
            
            atkCount--;
            atkIndex++;
        }
    }

    public override void Reason(ICharacter cha = null)
    {
        if (atkCount <= 0)
        {
            fsm.PerformTransition(Transition.Move);
        }
        
		// This check comes after the move check, so when both hold in one tick the hurt transition
		// is requested last.
		if (cha._BeHurt)
		{
			Debuger.LogWarning("我转到Behurt状态了。。。。。。。。。。。。。。。。。。。。。。");
			fsm.PerformTransition(Transition.BeHurt);
		}

	}
}
