/*
 * A fighter's state machine. AddStates registers the states; the first one registered becomes
 * the current state and is entered at once, so the machine starts in it (fighters start in
 * Born). PerformTransition follows the current state's map: the old state is left, the new one
 * remembers the old one's ID in lastID and is entered. A transition the current state does not
 * have is ignored with a warning, e.g. any request made from Die. Update runs the current
 * state's Reason and then the Act of whichever state is current after it.
 */
using System.Collections.Generic;
using DebugTool;

public class FSMSystem
{
    /// <summary>
    /// 状态机所属的角色
    /// </summary>
    public ICharacter _character;
    private List<FSMState> states = new List<FSMState>();
    private FSMState currentState;

    /// <summary>
    /// 添加状态, 第一个状态是初始状态
    /// </summary>
    public void AddStates(params FSMState[] fsmStates)
    {
        foreach (FSMState state in fsmStates)
        {
            states.Add(state);
            if (currentState == null)
            {
                currentState = state;
                currentState.DoBeforeEntering();
            }
        }
    }

    /// <summary>
    /// 执行转换
    /// </summary>
    public void PerformTransition(Transition trans)
    {
        if (currentState == null)
        {
            return;
        }
        StateID id = currentState.GetOutputState(trans);
        FSMState nextState = states.Find(s => s.ID == id);
        if (nextState == null)
        {
            Debuger.LogWarning("FSMSystem: 状态" + currentState.ID + "没有转换条件" + trans);
            return;
        }
        FSMState lastState = currentState;
        lastState.DoAfterLeaving();
        nextState.lastID = lastState.ID;
        currentState = nextState;
        currentState.DoBeforeEntering();
    }

    /// <summary>
    /// 每帧更新当前状态
    /// </summary>
    public void Update(ICharacter cha)
    {
        if (currentState == null)
        {
            return;
        }
        currentState.Reason(cha);
        currentState.Act(cha);
    }
}
