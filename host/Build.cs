// Helpers the scene builders use: objects under parents, components with their inspector fields,
// NGUI widgets, prefabs and blank placeholders for art and sound.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
    // Prefabs by name, for `add` and for the inspector fields that point at them.
    public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        foreach (var (field, value) in fields) Set(c, field, value);
        return c;
    }

    // Sets an inspector field, public or private, as the scene file would.
    public static void Set(object target, string field, object value)
    {
        MemberInfo m = Member(target, field);
        if (m is FieldInfo f) f.SetValue(target, Convert(value, f.FieldType));
        else ((PropertyInfo)m).SetValue(target, Convert(value, ((PropertyInfo)m).PropertyType));
    }

    public static object Get(object target, string field)
    {
        MemberInfo m = Member(target, field);
        return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
    }

    // The field (or else the property) of that name, in the target's class or a base class.
    static MemberInfo Member(object target, string field)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MemberInfo m = (MemberInfo)t.GetField(field, flags | BindingFlags.Static) ?? t.GetProperty(field, flags);
            if (m != null) return m;
        }
        throw new ArgumentException($"{target.GetType().Name} has no field {field}");
    }

    // Arrays of one kind given as object[] become arrays of the field's element type.
    static object Convert(object value, Type type)
    {
        if (value is Array a && type.IsArray && !type.IsInstanceOfType(value))
        {
            Type e = type.GetElementType();
            Array r = Array.CreateInstance(e, a.Length);
            for (int i = 0; i < a.Length; i++) r.SetValue(Element(a.GetValue(i), e), i);
            return r;
        }
        return Element(value, type);
    }

    static object Element(object v, Type type)
    {
        if (v is GameObject go && typeof(Component).IsAssignableFrom(type)) return type == typeof(Transform) ? go.transform : go.GetComponent(type);
        if (v is Component c && type == typeof(GameObject)) return c.gameObject;
        if (v != null && type.IsPrimitive && v.GetType() != type) return System.Convert.ChangeType(v, type);
        return v;
    }

    public static UISprite Sprite(string name, GameObject parent = null, string sprite = null, bool active = true)
    {
        var s = Obj(name, parent, active: active).AddComponent<UISprite>();
        s.spriteName = sprite ?? name;
        return s;
    }

    public static UILabel Label(string name, GameObject parent = null, string text = "", bool active = true)
    {
        var l = Obj(name, parent, active: active).AddComponent<UILabel>();
        l.text = text;
        return l;
    }

    // A blank placeholder for a sound.
    public static AudioClip Clip(string name) => new AudioClip { name = name };

    // A blank placeholder for a picture.
    public static Texture2D Picture(string name, int w = 64, int h = 64) => new Texture2D(w, h) { name = name };

    public static AudioSource Audio(GameObject go, string clip = null)
    {
        var a = go.AddComponent<AudioSource>();
        if (clip != null) a.clip = Clip(clip);
        return a;
    }

    public static Animation Anim(GameObject go, params string[] clips)
    {
        var a = go.AddComponent<Animation>();
        foreach (string c in clips) a.AddClip(c, 1);
        return a;
    }

    // Builds a prefab: objects made inside stay out of the scene until instantiated.
    public static GameObject Prefab(string name, Action<GameObject> make, string tag = null)
    {
        if (prefabs.TryGetValue(name, out GameObject known) && known) return known;
        bool was = Engine.makingPrefab;
        Engine.makingPrefab = true;
        try
        {
            var go = new GameObject(name);
            if (tag != null) go.tag = tag;
            make?.Invoke(go);
            prefabs[name] = go;
            return go;
        }
        finally { Engine.makingPrefab = was; }
    }
}
