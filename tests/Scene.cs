using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for the tests: a fresh world for each test (the engine's state is static), and the
/// objects a scene or prefab would hold.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Host.RegisterScene("Loading", () => Scene.Add<Loading>("Loading"));
    }
}

public static class Scene
{
    public static GameObject Obj(string name, Component parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Component parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    // A panel with a UITween of that name, hidden as a scene keeps it.
    public static UITween Tween(string tweenName, Component parent = null)
    {
        UITween tween = Add<UITween>(tweenName, parent);
        tween.tweenName = tweenName;
        tween.transform.localScale = Vector3.zero;
        return tween;
    }

    public static Text Text(string name, Component parent = null) { return Add<Text>(name, parent); }

    // The "Dialog" prefab that InfoWindowsCtrl.AddInfo instantiates.
    public static void DialogPrefab()
    {
        Host.RegisterPrefab("Dialog", () =>
        {
            InfoWindowsCtrl d = Add<InfoWindowsCtrl>("Dialog");
            d.info = Text("Info", d);
            d.ok = Obj("Ok", d); d.yes = Obj("Yes", d); d.no = Obj("No", d);
            d.BG = Obj("BG", d, false); d.NOAD_BG = Obj("NoAdBG", d, false);
            return d.gameObject;
        });
    }

    // Steps frames until the scene has loaded, through the Loading scene.
    public static void Until(Func<bool> done, int frames = 200)
    {
        for (int i = 0; i < frames && !done(); i++) Host.Step();
        Assert.True(done(), "condition not reached; scene " + Application.loadedLevelName);
    }

    public static void Steps(int frames) { for (int i = 0; i < frames; i++) Host.Step(); }
}
