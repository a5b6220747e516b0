/*
 * Base of a fighter state. Each state knows its own StateID, the machine it belongs to, the
 * state the machine was in before it was entered (lastID) and a map from Transition to the
 * StateID that transition leads to. The machine calls DoBeforeEntering when the state becomes
 * current and DoAfterLeaving when it stops being current; while current, Reason decides on
 * transitions and Act does the state's work, once per tick each.
 */
using System.Collections.Generic;
using DebugTool;

public abstract class FSMState
{
    protected StateID stateID;
    /// <summary>
    /// 所属的状态机
    /// </summary>
    protected FSMSystem fsm;
    /// <summary>
    /// 进入这个状态之前的状态
    /// </summary>
    public StateID lastID;
    /// <summary>
    /// 转换条件 -> 目标状态
    /// </summary>
    protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

    public StateID ID
    {
        get { return stateID; }
    }

    public FSMState(FSMSystem fsm)
    {
        this.fsm = fsm;
    }

    /// <summary>
    /// 添加转换条件
    /// </summary>
    public void AddTransition(Transition trans, StateID id)
    {
        if (trans == Transition.NullTransition)
        {
            Debuger.LogError("FSMState: NullTransition不能添加");
            return;
        }
        if (map.ContainsKey(trans))
        {
            Debuger.LogError("FSMState: " + stateID + "已经有转换条件" + trans);
            return;
        }
        map.Add(trans, id);
    }

    /// <summary>
    /// 根据转换条件得到目标状态, 没有时返回0
    /// </summary>
    public StateID GetOutputState(Transition trans)
    {
        StateID id;
        if (map.TryGetValue(trans, out id))
        {
            return id;
        }
        return 0;
    }

    /// <summary>
    /// 进入状态之前
    /// </summary>
    public virtual void DoBeforeEntering()
    {
    }

    /// <summary>
    /// 离开状态之后
    /// </summary>
    public virtual void DoAfterLeaving()
    {
    }

    /// <summary>
    /// 判断是否要转换状态
    /// </summary>
    public abstract void Reason(ICharacter cha = null);

    /// <summary>
    /// 当前状态的行为
    /// </summary>
    public abstract void Act(ICharacter cha = null);
}
