// Replaces NGUI's UITweener and TweenPosition/TweenScale/TweenRotation/TweenAlpha: while enabled (and its
// object active), a tween waits `delay`, then moves its target from `from` to `to` over `duration` in
// scaled time, disables itself and runs onFinished once. Reverse play runs from `to` back to `from`.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    // 0 at from, 1 at to; the direction is +1 forward, -1 reverse.
    protected float mFactor = 0f;
    protected float mDirection = 1f;
    // False until the first frame of a play, which starts the delay; mWait is the delay left.
    protected bool mStarted = false;
    protected float mWait = 0f;

    protected void Update()
    {
        float dt = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mWait = delay;
        }
        if (mWait > 0f)
        {
            mWait -= dt;
            if (mWait > 0f) return;
            dt = -mWait;
            mWait = 0f;
        }

        mFactor += duration > 0f ? mDirection * dt / duration : mDirection;
        bool done = mDirection > 0f ? mFactor >= 0.99999f : mFactor <= 0.00001f;
        if (!done)
        {
            Sample(mFactor);
            return;
        }
        mFactor = mDirection > 0f ? 1f : 0f;
        Sample(mFactor);
        // Disabled before the callbacks, so that one of them may play this tween again.
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>Puts the target where it is at factor f (0 = from, 1 = to).</summary>
    protected abstract void Sample(float f);

    /// <summary>Replaces the finish handlers with this one.</summary>
    public void SetOnFinished(EventDelegate.Callback del)
    {
        SetOnFinished(new EventDelegate(del));
    }

    public void SetOnFinished(EventDelegate del)
    {
        onFinished = new List<EventDelegate> { del };
    }

    public void Play()
    {
        Play(true);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>
    /// Plays from where the tween stands towards to (forward) or from (reverse). A stopped tween is
    /// enabled and waits its delay again; a running one just turns around.
    /// </summary>
    void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            mStarted = false;
            enabled = true;
        }
    }

    /// <summary>
    /// Back to the start of the current direction (from when forward, to when reversed), sampled
    /// there; the delay applies again on the next play.
    /// </summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection > 0f ? 0f : 1f;
        Sample(mFactor);
    }

    protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
    {
        return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localPosition = Lerp(from, to, f);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = new Vector3(1f, 1f, 1f);
    public Vector3 to = new Vector3(1f, 1f, 1f);

    protected override void Sample(float f)
    {
        transform.localScale = Lerp(from, to, f);
    }
}

/// <summary>Turns through the euler angles between from and to, so -3600 makes ten turns.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f)
    {
        transform.localRotation = Quaternion.Euler(Lerp(from, to, f));
    }
}

/// <summary>Fades the alpha of the widget on its object (none: nothing to fade).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float f)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = from + (to - from) * f;
    }
}
