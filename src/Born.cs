/*
 * The enemy spawn state. It plays the born animation until the character's collider reports an
 * object tagged Plane, then switches to moving. A fall below y -15 teleports the character to a
 * random safe point. For the Cherry role, the first entry also schedules a spell transition 10 s
 * later.
 */
using System;
using DebugTool;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;


public class Born : FSMState
{
    private bool isInit;
    Transform playerTran;
    private float spellTime = 10;
    

    public Born(FSMSystem fsm) : base(fsm)
    {
        
        stateID = StateID.Born;
        playerTran = GameObject.FindWithTag("Player").transform;

    }

    public override void Act(ICharacter cha = null)
    {
        //可能会掉进陷阱 或者落在冰坑里。 
        if (cha.transform.position.y <= -15)
        {
            // Integer Random.Range excludes 11, so the index runs from 1 to 10 and is appended
            // directly after "Pos0".
            Transform _trans = GameObject.Find("Plane/SafePos/Pos0"+ UnityEngine.Random.Range(1,11)).transform;

            cha.transform.position = _trans.position;

        }

    }

    public override void Reason(ICharacter cha = null)
    {
        if (cha.coll == null)
        {
            return;
        }
        if (cha.coll.CompareTag("Plane")) //当碰到plane,转为移动状态
        {
            fsm.PerformTransition(Transition.Move);
        }
        
		if (cha._BeHurt)
		{
			Debuger.LogWarning("我转到Behurt状态了。。。。。。。。。。。。。。。。。。。。。。");
			fsm.PerformTransition(Transition.BeHurt);
		}
	}

    public override void DoBeforeEntering()
    {
        fsm._character.PlayAnim("Born", true);
        // isInit limits the spell timer to the first entry of this state object, even if Born is
        // entered again.
        if (!isInit)
        {
            if (fsm._character.RoleModel.RoleType == RoleType.Cherry)
            {
                UnityInstanceBase<TimerTool>.Instance.Invoke(spellTime, () =>
                {
                    Debuger.LogError("我执行召唤了。。。。。");
                    fsm.PerformTransition(Transition.Spell);
                });
                
            }
            isInit = true;
        }
    }
	public override void DoAfterLeaving()
	{
		fsm._character.RemoveComponent<Rigidbody>();
	}


}
