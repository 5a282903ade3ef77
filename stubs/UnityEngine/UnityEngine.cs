// Stand-in for the Unity engine: only what the scripts and the example call, with no physics,
// rendering or positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    /// <summary>
    /// Unlike Unity, the copy ignores position and rotation, keeps the name without "(Clone)", and
    /// gets new default components instead of copies of the original's field values.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
        new GameObject(original.name, original.components.Select(c => c.GetType()).ToArray());

    /// <summary>
    /// Removes the object at once, while Unity destroys it only after the current frame's updates.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.scene.Remove(obj);
}

public class GameObject : Object
{
    public string name;
    public bool activeSelf { get; private set; } = true;
    internal readonly List<Component> components = new();

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        foreach (Type type in components)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            this.components.Add(component);
        }
        Engine.scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// A method no component defines is skipped silently, whereas Unity by default logs an error
    /// for a message with no receiver.
    /// </summary>
    public void SendMessage(string methodName, object value) => components.ForEach(c => Engine.Call(c, methodName, value));
}

public class Component : Object
{
    public GameObject gameObject;
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class Collider2D : Component { }

public class Rigidbody2D : Component { }

public class AudioSource : Component
{
    public void Play() => Console.WriteLine("Played " + gameObject.name);
}

public class SerializeField : Attribute { }

public record struct Vector3(float x, float y, float z);

public struct Quaternion
{
    public static Quaternion identity;
}

public record WaitForSeconds(float seconds);

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Time
{
    public static float timeScale = 1;
}

public static class Application
{
    public static event Action quitting;

    /// <summary>
    /// Only raises quitting; nothing ends unless a handler does, while Unity's player shuts itself
    /// down.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

// Posts at once; a failure is logged and kept in error.
public class WWW
{
    public string text;
    public string error;

    public WWW(string url, byte[] postData)
    {
        try
        {
            HttpResponseMessage response = new HttpClient().PostAsync(url, new ByteArrayContent(postData)).Result;
            text = response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
        }
        catch (Exception e)
        {
            error = e.GetBaseException().Message;
            Debug.Log("WWW error: " + error);
        }
    }
}

// Kept in ./playerprefs, a file a key, so that they last from one run to the next.
public static class PlayerPrefs
{
    public static string GetString(string key) => File.Exists("playerprefs/" + key) ? File.ReadAllText("playerprefs/" + key) : "";

    public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;

    public static void SetString(string key, string value)
    {
        Directory.CreateDirectory("playerprefs");
        File.WriteAllText("playerprefs/" + key, value);
    }

    public static void SetInt(string key, int value) => SetString(key, value.ToString());
}

// The engine's loop, which the host drives.
public static class Engine
{
    public static readonly List<GameObject> scene = new();
    public static Action buildScene;
    static readonly List<(IEnumerator routine, double due)> coroutines = new();
    static double time;

    internal static void Load()
    {
        scene.Clear();
        coroutines.Clear();
        buildScene();
    }

    public static void Frame(float deltaTime)
    {
        time += deltaTime * Time.timeScale;
        var scripts = scene.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        foreach (MonoBehaviour script in scripts.Where(s => !s.started))
        {
            script.started = true;
            Call(script, "Start");
        }
        scripts.ForEach(script => Call(script, "Update"));
        foreach (var coroutine in coroutines.Where(c => c.due <= time).ToList())
        {
            coroutines.Remove(coroutine);
            Resume(coroutine.routine);
        }
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            coroutines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    internal static void Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
}
