/*
 * Keeps a static, name-keyed cache of GameObjects loaded from a Resources subfolder. Load fills
 * it, Get and Instance read it, and Remove drops entries, so Load must run before any key is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class RSC
{
    public RSC()
    {
    }

    public static void Load(string subfolder)
    {
        foreach (GameObject o in Resources.LoadAll(subfolder))
        {
            // Entries are keyed by asset name, so a later load with a matching name replaces the
            // earlier entry.
            _cache[o.name] = o;
        }
    }

    public static GameObject Get(string key)
    {
        return _cache[key];
    }

    public static GameObject Instance(string key, string name, float x, float y, float z)
    {
        GameObject go = (GameObject)GameObject.Instantiate(_cache[key], new Vector3(x, y, z), Quaternion.identity);
		go.name = name;

        return go;
    }

    public static void Remove(params string[] arg)
    {
        for (int i = 0; i < arg.Length; i++)
        {
            _cache.Remove(arg[i]);
        }
    }

    private static Dictionary<string, GameObject> _cache = new Dictionary<string, GameObject>();
}
