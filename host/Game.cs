// The console host's game: starts the scripts at the splash, turns typed commands into frames,
// taps, touches and contacts, and reports what the scripts did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Game
{
    /// <summary>
    /// Maps each reassignable static field of the script assemblies to its value at the first
    /// capture. A collection that was empty then is stored as a factory that makes a new one
    /// instead.
    /// </summary>
    static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();
    /// <summary>
    /// Touches that are down, keyed by finger id. Step turns each Began or Moved touch into
    /// Stationary after one frame and removes Ended ones.
    /// </summary>
    readonly Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    // A fresh player: empty world, script statics as at launch, the scenes registered.
    public Game(IDictionary<string, string> saved = null)
    {
        // The first Game only records the statics. Each later Game writes them back, so scripts
        // don't start with values a previous run left behind.
        RestoreStatics();
        Engine.Reset();
        Build.prefabs.Clear();
        Resources.assets.Clear();
        PlayerPrefs.values.Clear();
        // The prefs are cleared first, so after this only the saved pairs exist; with null the
        // prefs stay empty.
        if (saved != null) foreach (var p in saved) PlayerPrefs.values[p.Key] = p.Value;
        Scenes.Register();
    }

    /// <summary>
    /// The field query is lazy and is only enumerated on the first call. Open generic types are
    /// skipped because their statics can't be read without type arguments, and const and readonly
    /// fields are skipped, leaving only fields a script could reassign.
    /// </summary>
    static void RestoreStatics()
    {
        const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        var assemblies = new[] { typeof(MenuMgr).Assembly, typeof(EncryptedPlayerPrefs).Assembly };
        var fields = assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(flags)).Where(f => !f.IsLiteral && !f.IsInitOnly);
        // A collection that starts empty (a cache the scripts fill) is made anew, as at launch.
        if (initialStatics.Count == 0)
            foreach (FieldInfo f in fields)
                initialStatics[f] = f.GetValue(null) is System.Collections.ICollection c && c.Count == 0 ? (Func<object>)(() => Activator.CreateInstance(c.GetType())) : f.GetValue(null);
        else foreach (var p in initialStatics) p.Key.SetValue(null, p.Value is Func<object> make ? make() : p.Value);
    }

    /// <summary>
    /// The level is loaded at once and one frame is run, so whatever the scene logs on its first
    /// frame comes back with the start.
    /// </summary>
    public string Start(string level = "0_splashScene")
    {
        Engine.LoadNow(level);
        Engine.Frame();
        return Flush();
    }

    // Runs one command and returns what happened, a line an event.
    public string Run(string line)
    {
        // The line is split on spaces only, with runs collapsed, so "tap   Play" gives ["tap",
        // "Play"]. Tabs stay inside words.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        // The level before the command is kept so that a command which changes the level can be
        // followed by an extra frame.
        string level = Application.loadedLevelName;
        try
        {
            switch (w[0])
            {
                case "wait": Wait(float.Parse(w[1], inv)); break;
                // The words after the message are joined back into one object name, so "tap
                // OnClick UI Root" sends OnClick to "UI Root".
                case "tap": Tap(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
                case "touch": Finger(int.Parse(w[1]), TouchPhase.Began, w); break;
                case "drag": Finger(int.Parse(w[1]), TouchPhase.Moved, w); break;
                case "release": Finger(int.Parse(w[1]), TouchPhase.Ended, w); break;
                // The key name is parsed without regard to case. An unknown name throws
                // ArgumentException, which is reported below as "cannot …".
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(w[1], true)); Step(); break;
                case "hit": Contact(w[1], w[2], "OnCollisionEnter"); break;
                case "enter": Contact(w[1], w[2], "OnTriggerEnter"); break;
                case "exit": Contact(w[1], w[2], "OnTriggerExit"); break;
                case "add": AddPrefab(w); break;
                case "show": Engine.Log(Show(w.Length > 1 ? string.Join(" ", w.Skip(1)) : null)); break;
                case "prefs": Engine.Log(string.Join("\n", PlayerPrefs.values.Select(p => $"{p.Key} = {p.Value}"))); break;
                case "quit": Engine.quit = true; break;
                default: Engine.Log($"unknown command {w[0]}: wait S, tap MESSAGE [OBJECT], touch N X Y, drag N X Y, release N, key NAME, hit A B, enter A B, exit A B, add PREFAB X Y Z, show [OBJECT], prefs, quit"); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException)
        {
            // Only these exception types are turned into a log line; any other propagates to the
            // caller. A missing word, as in a bare "wait", lands here as IndexOutOfRangeException.
            Engine.Log($"cannot {line}: {e.Message}");
        }
        // A press that loads a level shows it after its first frame, as a player sees it.
        if (w[0] != "wait" && Application.loadedLevelName != level && !Engine.quit) Step();
        return Flush();
    }

    public void Wait(float seconds)
    {
        // The time is rounded to whole frames, with at least one. With frameTime 0.02, 0.5 s gives
        // 25 frames, and 0.001 s rounds to 0 and is raised to 1. The loop stops early once quit is
        // set.
        int frames = Math.Max(1, (int)Math.Round(seconds / Engine.frameTime));
        for (int i = 0; i < frames && !Engine.quit; i++) Step();
    }

    void Step()
    {
        // Touches are handed over in finger order before the frame, so scripts see them during
        // that frame.
        Engine.SetTouches(fingers.Values.OrderBy(t => t.fingerId));
        Engine.Frame();
        foreach (int id in fingers.Keys.ToList())
        {
            Touch t = fingers[id];
            if (t.phase == TouchPhase.Ended) fingers.Remove(id);
            else { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; fingers[id] = t; }
        }
    }

    void Finger(int id, TouchPhase phase, string[] w)
    {
        // A finger that isn't down starts as a default Touch at position zero. So "drag 2 30 40"
        // on a new finger gives a delta of (30, 40). After "touch 1 100 200", "drag 1 130 180"
        // gives (30, -20).
        fingers.TryGetValue(id, out Touch t);
        t.fingerId = id;
        if (phase != TouchPhase.Ended)
        {
            var p = new Vector2(float.Parse(w[2], inv), float.Parse(w[3], inv));
            t.deltaPosition = phase == TouchPhase.Moved ? p - t.position : Vector2.zero;
            t.position = p;
        }
        else if (!fingers.ContainsKey(id)) throw new ArgumentException($"finger {id} is not down");
        t.phase = phase;
        fingers[id] = t;
        Step();
    }

    public static GameObject Named(string name)
    {
        // A leading # selects by tag, so "#Player" finds the object tagged Player. A null result
        // becomes ArgumentException, which the command reports.
        GameObject go = name.StartsWith("#") ? GameObject.FindWithTag(name.Substring(1)) : GameObject.Find(name);
        return go ?? throw new ArgumentException($"no active object {name}");
    }

    // A button press: the message goes to the named object, or to every active object that has it.
    // A scene's button is an object named after its message: while all of them are hidden or lie off
    // the screen (on a panel parked outside it), it can't be pressed.
    void Tap(string message, string target)
    {
        // With an explicit target, the hidden-button check is skipped and only that object gets
        // the message.
        if (target != null) Named(target).SendMessage(message, SendMessageOptions.RequireReceiver);
        else if (Engine.objects.Any(g => g.name == message) && !Engine.objects.Any(g => g.name == message && Pressable(g)))
            Engine.Log($"the {message} button is hidden");
        else
        {
            // Receivers are collected into a list before any message is sent. Objects that
            // handlers show or create during this tap are not sent the message.
            var receivers = Engine.objects.Where(g => g.activeInHierarchy && g.GetComponents<Component>().Any(c => Engine.Handles(c, message))).ToList();
            if (receivers.Count == 0) Engine.Log($"nothing here answers {message}");
            foreach (GameObject go in receivers) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
        Step();
    }

    // Shown, and within the screen: the UI's origin is the screen's centre.
    static bool Pressable(GameObject g) =>
        g.activeInHierarchy && Math.Abs(g.transform.position.x) <= Screen.width / 2f && Math.Abs(g.transform.position.y) <= Screen.height / 2f;

    /// <summary>
    /// Both names are resolved first, so a missing object throws before either side is notified.
    /// Collisions pass each side a Collision with the other; triggers pass each side the other's
    /// collider, notifying b first.
    /// </summary>
    void Contact(string a, string b, string message)
    {
        GameObject ga = Named(a), gb = Named(b);
        if (message == "OnCollisionEnter")
        {
            Engine.Notify(ga, message, new Collision(gb));
            Engine.Notify(gb, message, new Collision(ga));
        }
        else
        {
            Engine.Notify(gb, message, ColliderOf(ga));
            Engine.Notify(ga, message, ColliderOf(gb));
        }
        Step();
    }

    /// <summary>
    /// An object without a collider is given a plain Collider, and it keeps that collider
    /// afterwards.
    /// </summary>
    static Collider ColliderOf(GameObject go) => go.GetComponent<Collider>() ?? go.AddComponent<Collider>();

    void AddPrefab(string[] w)
    {
        // The prefabs are the Resources folder "Prefabs", which RSC caches by name and copies from.
        foreach (var p in Build.prefabs) Resources.assets["Prefabs/" + p.Key] = p.Value;
        // Every prefab built so far is copied into Resources under "Prefabs/" before the load.
        // With fewer than five words the copy goes to the origin; "add KingEnemy 0 0 45" puts it
        // at z 45.
        RSC.Load("Prefabs");
        var pos = w.Length >= 5 ? new Vector3(float.Parse(w[2], inv), float.Parse(w[3], inv), float.Parse(w[4], inv)) : Vector3.zero;
        GameObject go;
        try { go = RSC.Instance(w[1], w[1] + "(Clone)", pos.x, pos.y, pos.z); }
        catch (KeyNotFoundException) { throw new ArgumentException($"no prefab {w[1]}; known: {string.Join(", ", Build.prefabs.Keys.OrderBy(k => k))}"); }
        Engine.Log($"added {go.name} at {pos}");
        Step();
    }

    /// <summary>
    /// Name fragments matched against lowercased field names, so "enemyHp" matches "hp". They only
    /// filter the view of all objects; a named object shows all its int, float and bool fields.
    /// </summary>
    static readonly string[] counters = { "hp", "count", "kill", "bullet", "butter", "time", "wave", "stage", "number", "score" };

    public static string Show(string name)
    {
        var sb = new StringBuilder();
        // Without a name, every active object is listed; with one, only that object, or an error
        // if it isn't found.
        IEnumerable<GameObject> list = name == null ? Engine.objects.Where(g => g.activeInHierarchy) : new[] { Named(name) };
        foreach (GameObject go in list.ToList())
        {
            var parts = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
            {
                // Each component matches only its first branch. Fill and alpha are printed only
                // when they are below 1.
                if (c is UILabel l) parts.Add($"label \"{l.text}\"" + (l.alpha < 1 ? $" alpha {l.alpha:F2}" : ""));
                else if (c is UISprite s) parts.Add($"sprite {s.spriteName}" + (s.fillAmount < 1 ? $" fill {s.fillAmount:F2}" : "") + (s.alpha < 1 ? $" alpha {s.alpha:F2}" : ""));
                else if (c is AudioSource a && a.clip != null) parts.Add($"audio {a.clip.name}" + (!a.enabled ? " off" : a.isPlaying ? " playing" : ""));
                else if (c is Renderer r && r.material.mainTexture != null) parts.Add($"texture {r.material.mainTexture.name}");
                else if (c is MeshFilter m && m.mesh != null) parts.Add($"mesh of {m.mesh.vertices.Length} vertices facing {(m.mesh.normals.Length > 0 ? m.mesh.normals[0] : Vector3.zero)}");
                else if (c is MonoBehaviour && c.GetType().Assembly == typeof(MenuMgr).Assembly)
                {
                    var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => f.DeclaringType.Assembly == c.GetType().Assembly && (f.FieldType == typeof(int) || f.FieldType == typeof(float) || f.FieldType == typeof(bool)) &&
                                    (name != null || counters.Any(k => f.Name.ToLowerInvariant().Contains(k))));
                    string values = string.Join(", ", fields.Select(f => $"{f.Name}={Format(f.GetValue(c))}"));
                    parts.Add(c.GetType().Name + (values.Length > 0 ? $" ({values})" : ""));
                }
            }
            // In the view of all objects, a parent with nothing to show is left out, while a bare
            // object with no children still gets a line.
            if (parts.Count == 0 && name == null && go.transform.childCount > 0) continue;
            // Facing is printed only when forward differs from +z, compared with Vector3's
            // equality.
            string turned = go.transform.forward == Vector3.forward ? "" : $" facing {go.transform.forward}";
            sb.AppendLine($"{Path(go)} at {go.transform.position}{turned}{(parts.Count > 0 ? ": " + string.Join("; ", parts) : "")}");
        }
        if (name == null && RenderSettings.fog) sb.AppendLine($"fog {RenderSettings.fogMode}, density {Format(RenderSettings.fogDensity)}");
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// Floats get at most two decimals in invariant form: 0.5 becomes "0.5" and 1.234 becomes
    /// "1.23".
    /// </summary>
    static string Format(object v) => v is float f ? f.ToString("0.##", inv) : v.ToString();

    /// <summary>
    /// Builds the path by recursing up the parents, giving names such as "UI Root/MessagePopup".
    /// </summary>
    static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

    // The log since the last command; a line repeated every frame is shown once with its count.
    // GUI boxes drawn every frame are shown again only when they change.
    HashSet<string> lastBoxes = new HashSet<string>();

    string Flush()
    {
        // Counts each distinct line and keeps the order in which lines first appeared. A log of a,
        // a, b, a gives "a (x3)" then "b".
        var counts = new Dictionary<string, int>();
        var order = new List<string>();
        foreach (string l in Engine.log)
        {
            if (!counts.ContainsKey(l)) { counts[l] = 0; order.Add(l); }
            counts[l]++;
        }
        Engine.log.Clear();
        // Every box line of this batch is remembered, shown or not. A box drawn in every batch
        // therefore stays hidden, and it is shown again only after a batch without it.
        var boxes = order.Where(l => l.StartsWith("box: ")).ToHashSet();
        order.RemoveAll(l => lastBoxes.Contains(l));
        lastBoxes = boxes;
        return string.Join("\n", order.Select(l => counts[l] > 1 ? $"{l} (x{counts[l]})" : l));
    }
}
