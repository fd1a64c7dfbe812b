// Replaces NGUI's widgets (UIWidget, UILabel, UISprite, UITexture) and bars (UIProgressBar, UISlider):
// components that hold what they would draw (text, sprite name, color, alpha, gradient, texture, value);
// nothing is drawn. State is in protected fields, which the engine's Instantiate copies.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    protected Color mColor = new Color(1f, 1f, 1f, 1f);

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    /// <summary>The alpha of color.</summary>
    public float alpha
    {
        get { return mColor.a; }
        set { mColor = new Color(mColor.r, mColor.g, mColor.b, value); }
    }

    /// <summary>Sizes the widget to its art; there is no art, so nothing changes.</summary>
    public virtual void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    protected string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }
}

public class UISprite : UIWidget
{
    protected string mSpriteName;
    protected bool mApplyGradient = false;
    protected Color mGradientTop = new Color(1f, 1f, 1f, 1f);
    protected Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public bool applyGradient
    {
        get { return mApplyGradient; }
        set { mApplyGradient = value; }
    }

    public Color gradientTop
    {
        get { return mGradientTop; }
        set { mGradientTop = value; }
    }

    public Color gradientBottom
    {
        get { return mGradientBottom; }
        set { mGradientBottom = value; }
    }
}

public class UITexture : UIWidget
{
    protected Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

public class UIProgressBar : MonoBehaviour
{
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected float mValue = 1f;
    protected bool mStarted = false;

    /// <summary>
    /// Clamped to 0..1. With more than one step the value reads as the nearest step: with
    /// numberOfSteps 5, 0.3 reads as 0.25.
    /// </summary>
    public float value
    {
        get
        {
            if (numberOfSteps > 1) return (float)Math.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            // A change of the value (as read) is told to onChange, as a moved bar is, once the
            // bar has started.
            float before = this.value;
            mValue = value < 0f ? 0f : (value > 1f ? 1f : value);
            if (mStarted && this.value != before)
            {
                EventDelegate.Execute(onChange);
            }
        }
    }

    /// <summary>As NGUI's, a bar tells onChange once when it starts (its popup's first open).</summary>
    protected void Start()
    {
        mStarted = true;
        EventDelegate.Execute(onChange);
    }

    /// <summary>Redraws the bar for its value; there is nothing to redraw.</summary>
    public virtual void ForceUpdate()
    {
    }
}

public class UISlider : UIProgressBar
{
}
