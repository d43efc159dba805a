// Shared steps for the tests: a fresh engine and game, the example's scenes, and the player's input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static (FieldInfo field, object value)[] statics;

    // A fresh engine, the game's static state back to its start values, and the example's scenes.
    public static void Fresh()
    {
        StandIn.Reset();
        statics ??= typeof(ManagerUI).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();
        foreach ((FieldInfo field, object value) in statics) field.SetValue(null, value);
        Scenes.Register();
    }

    // The game as it starts on the phone: the splash, then the home screen with GamePlay1.
    public static void Boot()
    {
        Fresh();
        SceneManager.LoadScene(0);
        StandIn.Run(5);
    }

    // An active object by name.
    public static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static bool Active(string name) => GameObject.Find(name) != null;

    public static void Click(string name) => Get<Button>(name).onClick.Invoke();

    public static void Tap(float x, float y)
    {
        StandIn.Press(new Vector2(x, y));
        StandIn.Frame();
        StandIn.Release(new Vector2(x, y));
        StandIn.Frame();
    }

    public static void Swipe(float x1, float y1, float x2, float y2)
    {
        StandIn.Press(new Vector2(x1, y1));
        StandIn.Frame();
        StandIn.Move(new Vector2(x2, y2));
        StandIn.Frame();
        StandIn.Release(new Vector2(x2, y2));
        StandIn.Frame();
    }

    public static bool Logged(string part) => StandIn.Log.Any(l => l.Contains(part));
}
