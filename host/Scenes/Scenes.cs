// The scenes the scripts load by name: each builder makes a level's objects with their inspector
// fields set, as the level file would. Builders are found by their [Scene] name.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Build;

/// <summary>
/// Marks a builder method with the scene name it is registered under; only methods can carry it.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
    public readonly string name;
    public SceneAttribute(string name) { this.name = name; }
}

public static partial class Scenes
{
    /// <summary>
    /// Rebuilds the name-to-builder table from every static method of Scenes, in every partial
    /// declaration, that carries [Scene]; clearing first keeps a second call from leaving old
    /// entries.
    /// </summary>
    public static void Register()
    {
        Engine.scenes.Clear();
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            foreach (SceneAttribute a in m.GetCustomAttributes<SceneAttribute>())
                Engine.scenes[a.name] = () => m.Invoke(null, null);
        CommonPrefabs();
    }

    [Scene("0_splashScene")]
    static void Splash()
    {
        GameObject show = Obj("SlideShow");
        show.AddComponent<GUITexture>();
        Add<SlideShow>(show, ("slides", new[] { Picture("slide1", 480, 320), Picture("slide2", 480, 320), Picture("slide3", 480, 320) }), ("changeTime", 1.5f));
        Add<LoadingScene>(Obj("Loading"));
    }

    [Scene("0_startScene")]
    static void Start()
    {
        GameObject camera = Obj("Camera", tag: "MainCamera");
        // The start menu's music is the camera's own source playing menu_music on wake, not a
        // MainSound.
        Audio(camera, "menu_music").playOnAwake = true;
        GameObject ui = Obj("UI Root");
        GameObject black = Obj("BlackBG", ui);
        GameObject start = Obj("StartPopup", ui);
        GameObject setting = Obj("SettingPopup", ui);
        Obj("OnOffBgSound", Sprite("BGSound", setting, "soundon_pad").gameObject);
        Obj("OnOffEffectSound", Sprite("EffectSound", setting, "soundon_pad").gameObject);
        foreach (string b in new[] { "OnClickSlowBtn", "OnClickFastBtn" }) Obj(b, setting);
        Sprite("Sprite(Sensi_bar)", setting, "sensi_bar");
        GameObject quit = Obj("QuitText", ui, active: false);
        Label("Label", quit, "Press back again to quit");
        // The sensitivity bar is looked up by the name it was just built with under SettingPopup,
        // so that name must stay unique in this scene.
        Add<MenuMgr>(Obj("MenuMgr"), ("_startPopup", start), ("_settingPopup", setting), ("_blackBG", black),
            ("_removeBtn", Obj("RemoveAdBtn", ui)), ("sensitivityBar", GameObject.Find("Sprite(Sensi_bar)")),
            ("_fbLoginBtn", Obj("FbLoginBtn", ui)), ("_fbLogoutBtn", Obj("FbLogoutBtn", ui, active: false)));
        Add<QuitScript>(Obj("QuitMgr"), ("_quit", quit));
        Add<ScreenUIText>(Obj("ScreenUIText"));
        Add<GameCenterMgr>(Obj("GameCenterMgr"));
        Add<VungleUse>(Obj("VungleMgr"));
        Add<ADBanner>(Obj("ADBanner"));
        Add<iCloudGetData>(Obj("iCloud"));
        Add<NewBehaviourScript>(Obj("NewBehaviour"));
    }
}
