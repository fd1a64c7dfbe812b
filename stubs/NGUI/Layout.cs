// Replaces NGUI's UIGrid, UIScrollView and SpringPanel: the grid lays its children out in a column,
// the scroll view goes back to where it started, the spring moves its panel to a target over a few frames.
using System;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    const float cellHeight = 100f;

    /// <summary>Places the children in order, one a row, downward from the grid's origin.</summary>
    public virtual void Reposition()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = new Vector3(0f, -i * cellHeight, 0f);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    Vector3 mStart;

    void Awake()
    {
        mStart = transform.localPosition;
    }

    /// <summary>Scrolls back to the top: the view returns to its position when it woke.</summary>
    public void ResetPosition()
    {
        transform.localPosition = mStart;
    }
}

/// <summary>
/// While enabled, moves the panel a share of the way to target each frame (more with a higher
/// strength), then lands on target and disables itself.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    void Update()
    {
        Vector3 p = transform.localPosition;
        float t = 1f - (float)Math.Exp(-strength * Time.deltaTime);
        p = new Vector3(p.x + (target.x - p.x) * t, p.y + (target.y - p.y) * t, p.z + (target.z - p.z) * t);
        float dx = target.x - p.x, dy = target.y - p.y, dz = target.z - p.z;
        if (dx * dx + dy * dy + dz * dz < 0.01f)
        {
            p = target;
            enabled = false;
        }
        transform.localPosition = p;
    }
}
