/*
 * The enemy hurt state. On entry it disables navigation and plays the hurt animation once. Each
 * tick it counts the clip's length down and requests Die whenever HP is at or below zero. When the
 * time runs out it clears the hurt flag and returns to the previous state.
 */
using System;
using DebugTool;
using UnityEngine;


public class BeHurt : FSMState
{
	Transform playerTran;

	private float animTime;


	public BeHurt(FSMSystem fsm) : base(fsm)
	{
		stateID = StateID.BeHurt;
		playerTran = GameObject.FindWithTag("Player").transform;
	}


	public override void Act(ICharacter cha = null)
	{
        
	}


	public override void DoBeforeEntering()
	{
		if (fsm._character.navAgent != null)
		{
			fsm._character.navAgent.enabled = false;
		}
		fsm._character.PlayAnim("BeHurt", false);
		animTime = fsm._character.GetAnimLenth("BeHurt");
	}

	public override void Reason(ICharacter cha = null)
	{
		animTime -= Time.deltaTime;
		if (cha.CurrAttr.Hp <= 0)
		{
			fsm.PerformTransition(Transition.Die);
		}

		if (animTime > 0)
		{
			return;
		}

		//再转回上一个状态。
		cha._BeHurt = false;

		// The previous state's id is parsed into a transition, so each StateID used here needs a
		// Transition member of the same name.
		fsm.PerformTransition((Transition)Enum.Parse(typeof(Transition), lastID.ToString()));
	}
}
