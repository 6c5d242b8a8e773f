// Replaces the tweening library the scripts call through `iTween`: each call adds an iTween
// component to the target, which waits `delay` seconds, then changes scale, position or colour
// over `time` seconds (1 s unless given) of scaled time, sends `oncomplete` and removes itself.
// Written from what the scripts call.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // Passed by the scripts only as a key of Hash, where it has no effect.
    public enum EaseType
    {
        easeInOutBounce,
    }

    public enum LoopType
    {
        pingPong,
    }

    // What this component does: "scaleto", "scaleby", "moveby", "color" or "punchscale".
    public string type;
    public float time = 1f;
    public float delay;

    Hashtable args;
    string onComplete;
    object onCompleteParams;
    GameObject onCompleteTarget;

    float clock;
    bool begun;
    bool finished;

    // Scale tweens: start and end scale. Move and punch: the amount.
    Vector3 start;
    Vector3 end;
    Vector3 amount;
    float moved;

    // Colour tweens: the renderers and widgets touched, with their start and end colours
    // (renderers first, then widgets).
    Renderer[] renderers;
    UIWidget[] widgets;
    Color[] colorFrom;
    Color[] colorTo;
    bool colorsFixed;

    // Pairs of key and value, as passed.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        if (args.Length % 2 != 0)
            Debug.Log("iTween.Hash: odd number of arguments, the last one is ignored");
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    // Scale to "scale" (a Vector3) or to the given "x", "y", "z".
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scaleto");
    }

    // Multiply the scale by "amount" (a Vector3) or by the given "x", "y", "z".
    public static void ScaleBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "scaleby");
    }

    // Move by "amount" (a Vector3) or by the given "x", "y", "z", along the object's own axes.
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, "moveby");
    }

    // Change the colour to "color", or change only the given "r", "g", "b", "a".
    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "color");
    }

    // Set the colour to "color" (or the given "r", "g", "b", "a") at once, then go back to the
    // colour it had.
    public static void ColorFrom(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, "color");
        if (tween == null)
            return;
        tween.CollectColorTargets();
        int count = tween.colorTo.Length;
        for (int i = 0; i < count; i++)
        {
            tween.colorFrom[i] = tween.TargetColor(tween.colorTo[i]);
            tween.SetColor(i, tween.colorFrom[i]);
        }
        tween.colorsFixed = true;
    }

    // Shake the scale by "amount" (or "x", "y", "z"), ending at the scale it had.
    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, args, "punchscale");
    }

    static iTween Launch(GameObject target, Hashtable args, string kind)
    {
        if (target == null)
            return null;
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(kind, args);
        return tween;
    }

    void Setup(string kind, Hashtable source)
    {
        type = kind;
        // Keys are matched without regard to case; keys that are not strings are kept out.
        args = new Hashtable();
        if (source != null)
        {
            foreach (DictionaryEntry entry in source)
            {
                string key = entry.Key as string;
                if (key != null)
                    args[key.ToLowerInvariant()] = entry.Value;
            }
        }
        time = Number("time", 1f);
        delay = Number("delay", 0f);
        onComplete = args["oncomplete"] as string;
        onCompleteParams = args["oncompleteparams"];
        onCompleteTarget = args["oncompletetarget"] as GameObject;
    }

    void Update()
    {
        if (finished)
            return;
        clock += Time.deltaTime;
        if (clock < delay)
            return;
        if (!begun)
        {
            begun = true;
            BeginTween();
        }

        float run = clock - delay;
        if (time <= 0f || run >= time)
        {
            Apply(1f);
            Finish();
            return;
        }
        Apply(run / time);
    }

    // Start values are taken when the delay is over.
    void BeginTween()
    {
        Transform t = transform;
        switch (type)
        {
            case "scaleto":
                start = t.localScale;
                end = Axes(VectorValue("scale", start));
                break;
            case "scaleby":
                start = t.localScale;
                amount = Axes(VectorValue("amount", Vector3.one));
                end = Vector3.Scale(start, amount);
                break;
            case "moveby":
                amount = Axes(VectorValue("amount", Vector3.zero));
                moved = 0f;
                break;
            case "punchscale":
                start = t.localScale;
                amount = Axes(VectorValue("amount", Vector3.zero));
                break;
            case "color":
                if (!colorsFixed)
                {
                    CollectColorTargets();
                    for (int i = 0; i < colorFrom.Length; i++)
                        colorTo[i] = TargetColor(colorFrom[i]);
                }
                break;
        }
    }

    void Apply(float e)
    {
        switch (type)
        {
            case "scaleto":
            case "scaleby":
                transform.localScale = start + (end - start) * e;
                break;
            case "moveby":
                transform.Translate(amount * (e - moved));
                moved = e;
                break;
            case "punchscale":
                transform.localScale = start + amount * Punch(e);
                break;
            case "color":
                for (int i = 0; i < colorFrom.Length; i++)
                    SetColor(i, Mix(colorFrom[i], colorTo[i], e));
                break;
        }
    }

    void Finish()
    {
        finished = true;
        if (!string.IsNullOrEmpty(onComplete))
        {
            GameObject receiver = onCompleteTarget != null ? onCompleteTarget : gameObject;
            if (receiver != null)
                receiver.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
        }
        Destroy(this);
    }

    // The renderers and widgets of the object, and of its children unless "includechildren" is
    // false; their current colours become the start colours.
    void CollectColorTargets()
    {
        bool children = !(args["includechildren"] is bool) || (bool)args["includechildren"];
        if (children)
        {
            renderers = gameObject.GetComponentsInChildren<Renderer>();
            widgets = gameObject.GetComponentsInChildren<UIWidget>();
        }
        else
        {
            Renderer r = gameObject.GetComponent<Renderer>();
            UIWidget w = gameObject.GetComponent<UIWidget>();
            renderers = r != null ? new Renderer[] { r } : new Renderer[0];
            widgets = w != null ? new UIWidget[] { w } : new UIWidget[0];
        }
        int count = renderers.Length + widgets.Length;
        colorFrom = new Color[count];
        colorTo = new Color[count];
        for (int i = 0; i < count; i++)
        {
            colorFrom[i] = GetColor(i);
            colorTo[i] = colorFrom[i];
        }
    }

    Color GetColor(int i)
    {
        if (i < renderers.Length)
            return renderers[i] != null ? renderers[i].material.color : Color.white;
        UIWidget w = widgets[i - renderers.Length];
        return w != null ? w.color : Color.white;
    }

    void SetColor(int i, Color c)
    {
        if (i < renderers.Length)
        {
            if (renderers[i] != null)
                renderers[i].material.color = c;
            return;
        }
        UIWidget w = widgets[i - renderers.Length];
        if (w != null)
            w.color = c;
    }

    // "color" replaces the whole colour; "r", "g", "b", "a" replace single channels.
    Color TargetColor(Color current)
    {
        Color c = args["color"] is Color ? (Color)args["color"] : current;
        c.r = Number("r", c.r);
        c.g = Number("g", c.g);
        c.b = Number("b", c.b);
        c.a = Number("a", c.a);
        return c;
    }

    // "x", "y", "z" replace single parts of the vector.
    Vector3 Axes(Vector3 v)
    {
        return new Vector3(Number("x", v.x), Number("y", v.y), Number("z", v.z));
    }

    Vector3 VectorValue(string key, Vector3 fallback)
    {
        object v = args[key];
        return v is Vector3 ? (Vector3)v : fallback;
    }

    float Number(string key, float fallback)
    {
        object v = args[key];
        if (v == null)
            return fallback;
        try
        {
            return Convert.ToSingle(v, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
            return fallback;
        }
    }

    static Color Mix(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    // A shake that dies away: 0 at the start and at the end.
    static float Punch(float t)
    {
        if (t <= 0f || t >= 1f)
            return 0f;
        return (float)(Math.Sin(t * Math.PI * 6.0) * (1.0 - t));
    }
}
