// Replaces the screen-interface widget library the scripts were written against: sprites and
// labels that hold what a screen shows, a grid that places its children in cells, small tweens
// that move alpha, position or scale over time, and a helper to switch objects on and off.
// Written from what the scripts call; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

// Common part of a sprite and a label: a colour whose alpha is the widget's opacity.
public abstract class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UISprite : UIWidget
{
    public string spriteName = "";

    float fill = 1f;

    // Share of the sprite shown, kept between 0 and 1 (used for bars).
    public float fillAmount
    {
        get { return fill; }
        set { fill = Mathf.Clamp01(value); }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

// Lays the active children out in cells, in child order.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;

            int x;
            int y;
            if (maxPerLine <= 0)
            {
                x = arrangement == Arrangement.Horizontal ? index : 0;
                y = arrangement == Arrangement.Horizontal ? 0 : index;
            }
            else if (arrangement == Arrangement.Horizontal)
            {
                x = index % maxPerLine;
                y = index / maxPerLine;
            }
            else
            {
                x = index / maxPerLine;
                y = index % maxPerLine;
            }

            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0f);
            index++;
        }
    }
}

// Shared clock of the tweens below: runs from 0 to 1 over `duration` seconds, then switches itself
// off. A new Begin on the same object restarts it from the current value. Like NGUI's tweens, it
// ignores the time scale unless told otherwise, so a panel still slides in at timeScale 0.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float elapsed;
    public bool ignoreTimeScale = true;

    protected abstract void Sample(float factor);

    protected static T Prepare<T>(GameObject go, float duration) where T : UITweener, new()
    {
        T tween = go.GetComponent<T>();
        if (tween == null)
            tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.elapsed = 0f;
        return tween;
    }

    // Called by Begin once the from and to values are set.
    protected void Launch()
    {
        if (duration <= 0f)
        {
            Sample(1f);
            enabled = false;
        }
        else
        {
            enabled = true;
        }
    }

    protected void Step()
    {
        elapsed += ignoreTimeScale ? Engine.frameTime : Time.deltaTime;
        float factor = duration > 0f ? elapsed / duration : 1f;
        if (factor >= 1f)
        {
            elapsed = duration;
            Sample(1f);
            enabled = false;
        }
        else
        {
            Sample(factor);
        }
    }
}

// Fades every sprite and label on the object and its children.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    float current = 1f;

    // The alpha the tween last set (or the widgets' alpha when it has not run yet).
    public float value
    {
        get
        {
            List<UIWidget> widgets = Widgets(gameObject);
            return widgets.Count > 0 ? widgets[0].alpha : current;
        }
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        if (go == null)
            return null;
        TweenAlpha tween = Prepare<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        tween.Launch();
        return tween;
    }

    void Update()
    {
        Step();
    }

    protected override void Sample(float factor)
    {
        current = from + (to - from) * factor;
        foreach (UIWidget widget in Widgets(gameObject))
            widget.alpha = current;
    }

    // The object's own widgets first, then its children's, hidden children included.
    static List<UIWidget> Widgets(GameObject go)
    {
        List<UIWidget> list = new List<UIWidget>();
        Collect(go.transform, list);
        return list;
    }

    static void Collect(Transform t, List<UIWidget> list)
    {
        UISprite sprite = t.gameObject.GetComponent<UISprite>();
        if (sprite != null)
            list.Add(sprite);
        UILabel label = t.gameObject.GetComponent<UILabel>();
        if (label != null)
            list.Add(label);
        for (int i = 0; i < t.childCount; i++)
            Collect(t.GetChild(i), list);
    }
}

// Moves the object's local position.
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        if (go == null)
            return null;
        TweenPosition tween = Prepare<TweenPosition>(go, duration);
        tween.from = go.transform.localPosition;
        tween.to = pos;
        tween.Launch();
        return tween;
    }

    void Update()
    {
        Step();
    }

    protected override void Sample(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

// Changes the object's local scale.
public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localScale; }
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        if (go == null)
            return null;
        TweenScale tween = Prepare<TweenScale>(go, duration);
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.Launch();
        return tween;
    }

    void Update()
    {
        Step();
    }

    protected override void Sample(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}

public static class NGUITools
{
    // Switches the object, and so everything under it, on or off. A missing object is ignored.
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null)
            return;
        go.SetActive(state);
    }
}
