/*
 * The enemy death state. On entry it flags the character as dead and plays the death animation
 * once. After the clip's length has passed it calls the character's Die.
 */
using DebugTool;
using UnityEngine;

public class Die : FSMState
{
	Transform playerTran;
	private float animTime;
	private bool isDie;

	public Die(FSMSystem fsm) : base(fsm)
	{
		stateID = StateID.Die;
		playerTran = GameObject.FindWithTag("Player").transform;

	}

	public override void Act(ICharacter cha = null)
	{
		
	}

	public override void DoAfterLeaving()
	{
		base.DoAfterLeaving();
	}

	public override void DoBeforeEntering()
	{
		fsm._character.PlayAnim("Die", false);
        animTime = fsm._character.GetAnimLenth("Die");
        fsm._character.IsDie = true;

    }

	public override void Reason(ICharacter cha = null)
	{
        animTime -= Time.deltaTime;
        if (animTime > 0)
        {
            return;
        }

        // isDie keeps later ticks from calling Die again once the timer has run out.
        if (animTime <= 0 && !isDie)
        {
            
            cha.Die();
            isDie = true;
        }
	}
}
