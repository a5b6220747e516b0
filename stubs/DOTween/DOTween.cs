// Stand-in for DOTween (not DOTween's code): the shortcut tweens the game calls (DOScale, DOLocalMoveX/Y/Z,
// DOFade on Text and Image, DOLookAt), Tween.OnComplete and Kill. Tweens run on Engine.Tick in scaled time with
// DOTween's default ease (OutQuad), capture their start value on their first update, end exactly on the
// target and then call OnComplete. A tween whose target was destroyed stops silently; Engine.Reset clears all.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal bool started;
        internal Action begin;
        internal Action<float> apply;   // eased progress; 1 sets the end value exactly
        TweenCallback onComplete;

        /// <summary>Sets the callback run once the tween reaches its end.</summary>
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Stops the tween where it is, without its OnComplete.</summary>
        public void Kill() => TweenRunner.Remove(this);

        // Advances by dt; true when the tween is finished (or its target is gone) and must leave the list.
        internal bool Advance(float dt)
        {
            if (target == null) return true;
            if (!started) { started = true; begin?.Invoke(); }
            elapsed += dt;
            if (elapsed < duration - 1e-5f)   // slack for float sums: 0.1 s is 5 steps of 0.02 s
            {
                float t = elapsed / duration;
                apply(t * (2 - t));   // Ease.OutQuad
                return false;
            }
            apply(1);
            return true;
        }

        internal void Complete() => onComplete?.Invoke();
    }

    static class TweenRunner
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenRunner()
        {
            Engine.Tick += Update;
            Engine.ResetHook += tweens.Clear;
        }

        internal static Tween Add(Tween t) { tweens.Add(t); return t; }

        internal static void Remove(Tween t) => tweens.Remove(t);

        // Tweens made during this update (e.g. in OnComplete) start on the next one.
        static void Update(float dt)
        {
            ExceptionDispatchInfo error = null;
            foreach (Tween t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                try
                {
                    bool alive = t.target != null;
                    if (!t.Advance(dt)) continue;
                    tweens.Remove(t);
                    if (alive) t.Complete();
                }
                catch (Exception e)
                {
                    tweens.Remove(t);
                    error ??= ExceptionDispatchInfo.Capture(e);
                }
            }
            error?.Throw();   // the frame loop logs it, after every tween had its step
        }

        // A tween of one value from its value at the first update to end.
        internal static Tween To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration,
            Func<T, T, float, T> lerp)
        {
            T start = default;
            return Add(new Tween
            {
                target = target, duration = duration,
                begin = () => start = get(),
                apply = p => set(p >= 1 ? end : lerp(start, end, p)),
            });
        }

        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;

        internal static Tween LocalMoveAxis(Transform target, int axis, float end, float duration) =>
            To(target, () => target.localPosition[axis], v => { Vector3 p = target.localPosition; p[axis] = v; target.localPosition = p; },
                end, duration, Lerp);

        internal static Tween Fade(Component target, Func<Color> get, Action<Color> set, float end, float duration) =>
            To(target, () => get().a, a => { Color c = get(); c.a = a; set(c); }, end, duration, Lerp);
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            TweenRunner.To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration) => TweenRunner.LocalMoveAxis(target, 0, endValue, duration);
        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) => TweenRunner.LocalMoveAxis(target, 1, endValue, duration);
        public static Tween DOLocalMoveZ(this Transform target, float endValue, float duration) => TweenRunner.LocalMoveAxis(target, 2, endValue, duration);

        /// <summary>Turns the transform to look at towards, from where it stands when the tween starts. A constraint
        /// turns about that axis only: the other Euler angles keep their starting values.</summary>
        public static Tween DOLookAt(this Transform target, Vector3 towards, float duration,
            AxisConstraint axisConstraint = AxisConstraint.None, Vector3? up = null)
        {
            Quaternion start = default, end = default;
            return TweenRunner.Add(new Tween
            {
                target = target, duration = duration,
                begin = () =>
                {
                    start = target.rotation;
                    end = Quaternion.LookRotation(towards - target.position, up ?? Vector3.up);
                    if (axisConstraint != AxisConstraint.None)
                    {
                        Vector3 s = start.eulerAngles, e = end.eulerAngles;
                        end = Quaternion.Euler(axisConstraint == AxisConstraint.X ? e.x : s.x,
                            axisConstraint == AxisConstraint.Y ? e.y : s.y, axisConstraint == AxisConstraint.Z ? e.z : s.z);
                    }
                },
                apply = p => target.rotation = p >= 1 ? end : Quaternion.SlerpUnclamped(start, end, p),
            });
        }
    }

    public static class DOTweenModuleUI
    {
        /// <summary>Fades the Text's colour alpha to endValue.</summary>
        public static Tween DOFade(this Text target, float endValue, float duration) =>
            TweenRunner.Fade(target, () => target.color, c => target.color = c, endValue, duration);

        /// <summary>Fades the Image's colour alpha to endValue.</summary>
        public static Tween DOFade(this Image target, float endValue, float duration) =>
            TweenRunner.Fade(target, () => target.color, c => target.color = c, endValue, duration);
    }
}
