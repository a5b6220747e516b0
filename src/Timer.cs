/*
 * Adds up fixed-step time toward waitTime and runs its action once the total reaches it. A
 * repeating timer carries the extra time into its next cycle, and a one-shot timer sets End so its
 * owner can discard it.
 */
using System;

public class Timer {
    /// <summary>
    /// 定时
    /// </summary>
    /// <param name="waitTime">等待时间</param>
    /// <param name="repeat">是否重复</param>
    public Timer(float waitTime, Action action, bool repeat) {
        this.waitTime = waitTime;
        this.action = action;
        this.repeat = repeat;
    }

    private float waitTime;
    /// <summary>
    /// Time added up since the last firing.
    /// </summary>
    private float helpWaitTime;
    private bool repeat;
    private Action action;
    private bool end;

    public Action Action {
        get { return action; }
    }

    public bool End {
        get { return end; }
    }

    public void FixedUpdate(float fdt) {
        helpWaitTime += fdt;
        if (helpWaitTime >= waitTime) {
            if (repeat) {
                // Subtracting instead of zeroing keeps the overshoot. For example, with waitTime 1
                // and steps of 0.3, the timer fires at 1.2 and restarts from 0.2, so the period
                // does not drift. It fires at most once per call, even if several periods have
                // passed.
                helpWaitTime = helpWaitTime - waitTime;
                action.Invoke();
            } else {
                // Nothing here stops it from firing again if FixedUpdate keeps being called, so
                // the owner must stop calling it once End is true.
                end = true;
                action.Invoke();
            }
        }
    }
}
