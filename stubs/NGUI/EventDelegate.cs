// Replaces NGUI's EventDelegate and UIEventTrigger: a delegate holder that tweens and buttons run
// (oneShot ones are dropped from their list after they run) and a trigger that keeps its onClick list.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public bool oneShot = false;

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    /// <summary>
    /// Runs every delegate of the list in order. A callback may replace or clear the list, so a
    /// copy is walked; oneShot delegates are removed from the list once they have run.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            if (del.mCallback != null) del.mCallback();
            if (del.oneShot) list.Remove(del);
        }
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
}
