/*
 * Rotation state of the FSM. On entry it stops the NavMeshAgent, plays Idle and starts a
 * two-second DOTween LookAt toward the player. The tween's completion sets isRoteOver, and Reason
 * then requests Atk, while _BeHurt requests BeHurt. Leaving kills any running tween, so an
 * interrupted turn starts over on the next entry.
 */
using UnityEngine;
using DG.Tweening;
using DebugTool;

public class Rote : FSMState
{
    private bool isRoteOver;
    private Transform playerTran;

    private float roteTime = 2f;
    private Tween tween;

    public Rote(FSMSystem fsm) : base(fsm)
    {
        stateID = StateID.Rote;
        playerTran = GameObject.FindWithTag("Player").transform;
    }

    public override void DoAfterLeaving()
    {
        isRoteOver = false;
        if (null != tween)
        {
            tween.Kill();
            tween = null;
        }
    }

    public override void DoBeforeEntering()
    {
        fsm._character.PlayAnim("Idle", true);
        isRoteOver = false;
        // Disabled so the agent doesn't steer or rotate the transform while the tween runs.
        fsm._character.navAgent.enabled = false;
        if (null != tween)
        {
            return;
        }
        // The player's position is read once here, so movement during the two seconds isn't
        // followed.
        tween = fsm._character.transform.DOLookAt(playerTran.position, roteTime, AxisConstraint.None).OnComplete(() =>
          {
              isRoteOver = true;
              tween = null;
          });
    }

    public override void Act(ICharacter cha = null)
    {
    
    }

    public override void Reason(ICharacter cha = null)
    {
        if (isRoteOver)
        {
            fsm.PerformTransition(Transition.Atk);
        }

        if (cha._BeHurt)
        {
            Debuger.LogWarning("我转到Behurt状态了。。。。。。。。。。。。。。。。。。。。。。");
            fsm.PerformTransition(Transition.BeHurt);
        }
    }
}
