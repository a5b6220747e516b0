/*
 * Idle state of a character's FSM. On entry it reads the length of the Idle animation, and each
 * Reason tick adds frame time until that length has passed, then requests Move. A raised _BeHurt
 * flag requests BeHurt.
 */
using UnityEngine;
using DebugTool;

public class Idle : FSMState
{
    private Transform playerTran;
    private float animTime;
    private float hAnimTime;
    public Idle(FSMSystem fsm) : base(fsm)
    {
        stateID = StateID.Idle;

        playerTran = GameObject.FindWithTag("Player").transform;
    }

    public override void DoBeforeEntering()
    {
        hAnimTime = 0f;
        animTime = fsm._character.GetAnimLenth("Idle");
    }

    public override void Act(ICharacter cha = null)
    {
        Debuger.Log("发呆状态中。。。");
    }

    public override void Reason(ICharacter cha = null)
    {
        hAnimTime += Time.deltaTime;
        if (hAnimTime >= animTime)
        {
            fsm.PerformTransition(Transition.Move);
        }

        // Checked after the timer, so if both hold in one frame the BeHurt request is made last.
        if (fsm._character._BeHurt)
        {
            fsm.PerformTransition(Transition.BeHurt);
        }
    }

    public override void DoAfterLeaving()
    {
        base.DoAfterLeaving();
    }
}
