/*
 * Spell state of the FSM. It plays the Spell animation, and each time its length elapses in Act it
 * spawns three role-1009 clones around the caster if splits remain. Each clone updates the battle
 * and player counts, and the BattlePanel icons are refreshed afterwards. Because splitIndex starts
 * at 1 and never resets, one state object casts once, and Reason then requests Move.
 */
using UnityEngine;
using DebugTool;

public class Spell : FSMState
{
    private Transform playerTran;

    /// <summary>
    /// Not reset in DoBeforeEntering, so re-entering this state never splits again.
    /// </summary>
    int splitIndex = 1;
    int splitCount = 3;
    private float spellTime;
    private float hspellTime;
    private CharacterSystem chaSystem { get { return UnityInstanceBase<GameFacade>.Instance.gameMng.characterSystem; } }
    private UIManager uiMng { get { return UnityInstanceBase<GameFacade>.Instance.uiMng; } }
    private CharacterManager ChaMng { get { return UnityInstanceBase<GameFacade>.Instance.characterMng; } }
    public Spell(FSMSystem fsm) : base(fsm)
    {
        stateID = StateID.Spell;

        playerTran = GameObject.Find("Plane/PlayerPos").transform;
    }

    public override void Act(ICharacter cha = null)
    {
        hspellTime += Time.deltaTime;
        if (hspellTime >= spellTime)
        {
            Debuger.LogError("执行克隆小樱桃");
            if (splitIndex > 0)
            {
                // Each clone adds one SplitCherry to the battle count and one to the player's
                // AllRoleCount. It is placed within ±5 units of the caster on every axis,
                // including height.
                for (int i = 0; i < splitCount; i++)
                {
                    GameObject obj = chaSystem.CreateRole(1009);
                    ChaMng.AddBattleCurTCha(RoleType.SplitCherry, 1);
                    (ChaMng.GetPlayer() as Player).AllRoleCount++;

                    float randX = Random.Range(-5f, 5f);
                    float randY = Random.Range(-5f, 5f);
                    float randZ = Random.Range(-5f, 5f);
                    var rolePos = cha.transform.position;
                    obj.transform.position = new Vector3(rolePos.x + randX, rolePos.y + randY, rolePos.z + randZ);
                }
                splitIndex--;

                // GetPanel must return an open BattlePanel here; a null result throws.
                uiMng.GetPanel<BattlePanel>(PanelType.BattlePanel).ShowRoleIcon();
                
            }
            // The timer restarts even when no split is left, so each later cycle only logs.
            hspellTime = 0f;
        }

        Debuger.Log("施法状态中。。。");
    }

    public override void DoBeforeEntering()
    {
        fsm._character.PlayAnim("Spell", true);
        spellTime = fsm._character.GetAnimLenth("Spell");
        hspellTime = 0f;
    }

    public override void DoAfterLeaving()
    {
        
    }

    public override void Reason(ICharacter cha = null)
    {
        // Once the single burst is spent, Move is requested, and BeHurt is checked after it.
        if (splitIndex <= 0)
        {
            fsm.PerformTransition(Transition.Move);
        }

        if (cha._BeHurt)
        {
            fsm.PerformTransition(Transition.BeHurt);
        }
    }
}
