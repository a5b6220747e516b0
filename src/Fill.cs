/*
 * The enemy reload state. On entry it stops navigation and loops the fill animation for three clip
 * lengths, then transitions to Rote. A hit sends it to the hurt state, and leaving switches back
 * to the idle animation.
 */
using DebugTool;
using UnityEngine;


public class Fill : FSMState
{
	private float fillTime;
	private float helpFillTime;
	Transform playerTran;

	public Fill(FSMSystem fsm) : base(fsm)
	{
		stateID = StateID.Fill;
		playerTran = GameObject.FindWithTag("Player").transform;

	}

	public override void DoBeforeEntering()
	{
		fsm._character.PlayAnim("Fill", true);
		fillTime = fsm._character.GetAnimLenth("Fill");
		// E.g. a 0.8 s fill clip keeps the enemy reloading for 2.4 s.
		fillTime = fillTime * 3;
		helpFillTime = 0;
        fsm._character.navAgent.enabled = false;
    }

	public override void Act(ICharacter cha = null)
	{
		helpFillTime += Time.deltaTime;
	}

	public override void Reason(ICharacter cha = null)
	{
		if (helpFillTime >= fillTime)
		{
			fsm.PerformTransition(Transition.Rote);
		}
		if (cha._BeHurt)
		{
			Debuger.LogWarning("我转到Behurt状态了。。。。。。。。。。。。。。。。。。。。。。");
			fsm.PerformTransition(Transition.BeHurt);
		}
	}

	public override void DoAfterLeaving()
	{
		base.DoAfterLeaving();
		fsm._character.PlayAnim("Idle", true);
	}
}
