/*
 * Runs delayed and repeating callbacks on the physics step. Invoke queues a Timer, and each
 * FixedUpdate advances every live timer by Time.fixedDeltaTime and drops the ones that have
 * finished. DontDestroyOnLoad keeps the component, and its queued timers, alive across scene
 * loads. Remove drops timers by their callback and Clear drops all of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimerTool : UnityInstanceBase<TimerTool> {
    private List<Timer> _timers = new List<Timer>();


    protected override void Awake() {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }



    /// <summary>
    /// 延时调用
    /// </summary>
    /// <param name="waitTime">延时时间</param>
    /// <param name="action">触发的方法</param>
    /// <param name="repeat">是否循环</param>
    public void Invoke(float waitTime, Action action, bool repeat = false) {
        _timers.Add(new Timer(waitTime, action, repeat));
    }

    private void FixedUpdate() {
        var fdt = Time.fixedDeltaTime;
        for (int i = 0; i < _timers.Count; i++) {
            
            var timer = _timers[i];
            if (timer.End) {
                // A one-shot timer that fired on a step is removed on the next step, not on the
                // step it fired. The next timer then moves into slot i, so i steps back.
                _timers.Remove(timer);
                i--;
            } else {
                timer.FixedUpdate(fdt);
            }
        }
    }

    /// <summary>
    /// 移除
    /// </summary>
    public void Remove(Action action) {
        for (var i = _timers.Count - 1; i >= 0; i--) {
            // Compares each timer's action with the given action using delegate equality.
            if (_timers[i].Action == action) {
                _timers.Remove(_timers[i]);
            }
        }
    }

    /// <summary>
    /// 清除所有timer
    /// </summary>
    public void Clear() {
        _timers.Clear();
    }
}
