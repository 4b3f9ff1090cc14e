// Stand-in for EZ GUI's tweens: AnimatePosition and AnimateScale move an object's localPosition or
// localScale to a target over a duration after a delay, advancing with Time.deltaTime; EZAnimator
// runs and stops them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class EZAnimation
{
    public enum EASING_TYPE { Linear, Spring }
    public enum ANIM_MODE { To }
    public delegate void CompletionDelegate(EZAnimation anim);
    public delegate float Interpolator(float time, float start, float delta, float duration);

    public static Interpolator GetInterpolator(EASING_TYPE type)
    {
        if (type == EASING_TYPE.Spring)
        {
            // eases out past the target and settles back on it
            return (time, start, delta, duration) =>
            {
                float t = time / duration - 1f;
                return delta * (t * t * (2.70158f * t + 1.70158f) + 1f) + start;
            };
        }
        return (time, start, delta, duration) => delta * time / duration + start;
    }

    internal GameObject target;
    internal bool stopped;
    protected Vector3 from, to;
    Interpolator interpolator;
    float duration, delay, elapsed;
    bool begun;
    CompletionDelegate startDelegate, endDelegate;

    protected abstract Vector3 Value { get; set; }

    protected static T Do<T>(T anim, GameObject sub, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel) where T : EZAnimation
    {
        anim.target = sub;
        anim.to = dest;
        anim.interpolator = interp;
        anim.duration = dur;
        anim.delay = delay;
        anim.startDelegate = startDel;
        anim.endDelegate = endDel;
        EZAnimator.instance.running.Add(anim);
        return anim;
    }

    // Returns true when the tween has ended.
    internal bool Step(float deltaTime)
    {
        if (!target) return true;
        elapsed += deltaTime;
        if (!begun)
        {
            if (elapsed < delay) return false;
            begun = true;
            from = Value;
            if (startDelegate != null) startDelegate(this);
        }
        float time = elapsed - delay;
        if (time >= duration)
        {
            Value = to;
            return true;
        }
        Value = from + (to - from) * interpolator(time, 0f, 1f, duration);
        return false;
    }

    internal void End()
    {
        Value = to;
    }

    internal void Complete()
    {
        if (endDelegate != null) endDelegate(this);
    }
}

public class AnimatePosition : EZAnimation
{
    protected override Vector3 Value { get { return target.transform.localPosition; } set { target.transform.localPosition = value; } }

    public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
    {
        return Do(new AnimatePosition(), sub, dest, interp, dur, delay, startDel, endDel);
    }
}

public class AnimateScale : EZAnimation
{
    protected override Vector3 Value { get { return target.transform.localScale; } set { target.transform.localScale = value; } }

    public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate endDel)
    {
        return Do(new AnimateScale(), sub, dest, interp, dur, delay, startDel, endDel);
    }
}

public class EZAnimator
{
    public static EZAnimator instance { get; } = new EZAnimator();
    internal readonly List<EZAnimation> running = new List<EZAnimation>();

    // Stops the object's tweens; with end true they jump to their end first.
    public void Stop(GameObject sub, bool end)
    {
        foreach (var anim in running.Where(a => a.target == sub).ToList())
        {
            if (end) anim.End();
            anim.stopped = true;
            running.Remove(anim);
        }
    }

    internal void Tick()
    {
        foreach (var anim in running.ToList())
        {
            if (anim.stopped || !anim.Step(Time.deltaTime)) continue;
            running.Remove(anim);
            anim.Complete();
        }
    }

    internal void Clear() { running.Clear(); }
}
