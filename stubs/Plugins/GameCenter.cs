// Stand-in for the phone's game-services and native-dialog plugins, which are not rebuilt here.
// No player can sign in, so `init` reports a failed sign-in; leaderboard, achievement and dialog
// requests are logged and go no further.
using System;
using System.Collections.Generic;
using UnityEngine;

// An event raised through the dispatcher: its name and what came with it.
public class CEvent
{
    public string name;
    public object data;

    public CEvent(string name, object data)
    {
        this.name = name;
        this.data = data;
    }
}

// Calls the handlers registered for an event name. A handler whose component has been destroyed
// is dropped instead of called.
public class EventDispatcher
{
    class Listener
    {
        public Delegate original;
        public Action<CEvent> call;
    }

    readonly Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();

    public void addEventListener(string name, Action handler)
    {
        if (handler != null)
            Add(name, handler, e => handler());
    }

    public void addEventListener(string name, Action<CEvent> handler)
    {
        if (handler != null)
            Add(name, handler, handler);
    }

    public void dispatch(string name)
    {
        dispatch(name, null);
    }

    public void dispatch(string name, object data)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(name, out list))
            return;
        CEvent e = new CEvent(name, data);
        foreach (Listener listener in list.ToArray())
        {
            UnityEngine.Object owner = listener.original.Target as UnityEngine.Object;
            if (listener.original.Target is UnityEngine.Object && owner == null)
            {
                list.Remove(listener);
                continue;
            }
            listener.call(e);
        }
    }

    void Add(string name, Delegate original, Action<CEvent> call)
    {
        List<Listener> list;
        if (!listeners.TryGetValue(name, out list))
        {
            list = new List<Listener>();
            listeners[name] = list;
        }
        list.Add(new Listener { original = original, call = call });
    }
}

public class AchievementTemplate
{
    public string id = "";
    public float progress;
}

public class LeaderBoardScoreData
{
    public string leaderBoardId = "";
    public int leaderBoardScore;
}

public class GameCenterPlayerTemplate
{
    public string playerId = "";
    public string displayName = "";
}

public static class GameCenterManager
{
    public const string GAME_CENTER_PLAYER_AUTHENTICATED = "game_center_player_authenticated";
    public const string GAME_CENTER_PLAYER_AUTHENTIFICATION_FAILED = "game_center_player_authentification_failed";
    public const string GAME_CENTER_ACHIEVEMENTS_LOADED = "game_center_achievements_loaded";
    public const string GAME_CENTER_ACHIEVEMENT_PROGRESS = "game_center_achievement_progress";
    public const string GAME_CENTER_ACHIEVEMENTS_RESET = "game_center_achievements_reset";
    public const string GAME_CENTER_LEADER_BOARD_SCORE_LOADED = "game_center_leader_board_score_loaded";

    static readonly EventDispatcher events = new EventDispatcher();
    static readonly List<AchievementTemplate> loaded = new List<AchievementTemplate>();

    public static EventDispatcher dispatcher
    {
        get { return events; }
    }

    // Nothing is loaded: no player is signed in.
    public static List<AchievementTemplate> achievements
    {
        get { return loaded; }
    }

    // Always null: no player is signed in.
    public static GameCenterPlayerTemplate player
    {
        get { return null; }
    }

    public static void init()
    {
        Debug.Log("game services: sign-in asked, no player can sign in here");
        events.dispatch(GAME_CENTER_PLAYER_AUTHENTIFICATION_FAILED);
    }

    public static void showLeaderBoard(string leaderBoardId)
    {
        Debug.Log("leaderboard " + leaderBoardId);
    }

    public static void submitAchievement(float percent, string achievementId)
    {
        Debug.Log("achievement " + achievementId + " " + percent.ToString(System.Globalization.CultureInfo.InvariantCulture) + "% (not sent: no player signed in)");
    }
}

// Native dialogs: a message box is written to the log instead of shown.
public class IOSNative
{
    static IOSNative shared;

    public static IOSNative instance
    {
        get
        {
            if (shared == null)
                shared = new IOSNative();
            return shared;
        }
    }

    public void Init()
    {
        Debug.Log("native dialogs: init");
    }

    public static void showMessage(string title, string message)
    {
        Debug.Log("dialog: " + title + ": " + message);
    }
}
