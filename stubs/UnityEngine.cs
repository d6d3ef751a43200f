// Stands in for the Unity engine: only the members the scripts in src/ call, doing the engine's work
// they rely on. The host calls Engine.Load and Engine.Frame; physics and rendering aren't rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
#pragma warning disable CS0660, CS0661 // == is the engine's null check; Equals stays by reference

namespace UnityEngine;

/// <summary>
/// The host's side: the live scripts, their coroutines, the frame call and scene loading.
/// </summary>
public static class Engine
{
    internal static List<MonoBehaviour> live = new List<MonoBehaviour>();
    internal static List<IEnumerator> routines = new List<IEnumerator>();
    internal static string nextScene;
    internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>Creates a scene's objects by name, as its scene file would; set by the host.</summary>
    public static Action<string> build;

    /// <summary>Destroys the current scene's objects and builds the named one.</summary>
    public static void Load(string scene)
    {
        foreach (var o in live)
        {
            o.destroyed = true;
        }
        live.Clear();
        routines.Clear();
        Application.loadedLevelName = scene;
        build(scene);
    }

    /// <summary>
    /// One frame of dt seconds: each script's Start before its first Update, then Update, then
    /// the coroutines. Then the frame's button events end and a requested scene load happens.
    /// </summary>
    public static void Frame(float dt)
    {
        Time.deltaTime = Time.unscaledDeltaTime = dt;
        foreach (var o in live.ToArray())
        {
            if (!o.started)
            {
                o.started = true;
                Call(o, "Start");
            }
            Call(o, "Update");
        }
        foreach (var r in routines.ToArray())
        {
            if (!(r.Current is WaitForSeconds w && (w.seconds -= dt) > 0) && !r.MoveNext())
            {
                routines.Remove(r);
            }
        }
        Input.buttonDown = Input.buttonUp = false;
        if (nextScene != null)
        {
            var scene = nextScene;
            nextScene = null;
            Load(scene);
        }
    }

    static void Call(MonoBehaviour o, string method) => o.GetType().GetMethod(method, Any)?.Invoke(o, null);
}

public class MonoBehaviour
{
    internal bool started, destroyed;

    public MonoBehaviour() => Engine.live.Add(this);

    public static T FindObjectOfType<T>() where T : MonoBehaviour => Engine.live.OfType<T>().FirstOrDefault();

    /// <summary>Runs the named method up to its first yield; the frames run the rest.</summary>
    public void StartCoroutine(string methodName)
    {
        var routine = (IEnumerator)GetType().GetMethod(methodName, Engine.Any).Invoke(this, null);
        if (routine.MoveNext())
        {
            Engine.routines.Add(routine);
        }
    }

    // A destroyed object equals null, as in the engine.
    static bool Gone(MonoBehaviour o) => o is null || o.destroyed;
    public static bool operator ==(MonoBehaviour a, MonoBehaviour b) => ReferenceEquals(a, b) || Gone(a) && Gone(b);
    public static bool operator !=(MonoBehaviour a, MonoBehaviour b) => !(a == b);
}

public class GameObject
{
    public bool activeSelf = true;
    public void SetActive(bool value) => activeSelf = value;
}

public class Sprite
{
    public string name;
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

/// <summary>Physics isn't rebuilt: a force only adds to the velocity.</summary>
public class Rigidbody2D
{
    public Vector2 velocity;
    public void AddForce(Vector2 force) => velocity = new Vector2(velocity.x + force.x, velocity.y + force.y);
}

/// <summary>Kept in a file in the working folder, so saves last between runs.</summary>
public static class PlayerPrefs
{
    const string path = "prefs.txt";
    static Dictionary<string, int> prefs;
    static Dictionary<string, int> Prefs => prefs ??= File.Exists(path)
        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new Dictionary<string, int>();
    public static bool HasKey(string key) => Prefs.ContainsKey(key);
    public static int GetInt(string key) => Prefs.GetValueOrDefault(key);
    public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
    public static void DeleteAll() { Prefs.Clear(); Save(); }
    static void Save() => File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value));
}

/// <summary>Set by the host for each frame.</summary>
public static class Input
{
    public static bool buttonDown, buttonUp;
    public static Vector2 mousePosition;
    public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
    public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;
}

public static class Time
{
    public static float deltaTime, unscaledDeltaTime;
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
    public static float Sign(float f) => f >= 0 ? 1 : -1;
}

public static class Application
{
    public static string loadedLevelName;
}

public static class Screen
{
    public static int width, height;
}
