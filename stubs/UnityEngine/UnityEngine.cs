// Stand-in for the Unity engine (UnityEngine), which is not rebuilt here: only the members that
// the plug-in and the other stand-ins call, with the engine's calls of Awake and OnDestroy.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    private static int _nextId;
    private readonly int _id = ++_nextId;
    private bool _destroyed;

    public virtual string name { get; set; }

    public int GetInstanceID() => _id;

    public static implicit operator bool(Object obj) => obj is { _destroyed: false };

    /// <summary>
    /// Unity destroys at the end of the frame and removes the component from its object; this stub
    /// runs OnDestroy at once and keeps the component listed.
    /// </summary>
    public static void Destroy(Object obj)
    {
        obj._destroyed = true;
        obj.SendMessage("OnDestroy");
    }

    internal void SendMessage(string method) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public override string name => gameObject.name;

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
}

public class GameObject : Object
{
    private readonly List<Component> _components = new();

    public GameObject(string name)
    {
        this.name = name;
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        _components.Add(component);
        component.SendMessage("Awake");
        return component;
    }

    public T GetComponent<T>() where T : Component => _components.OfType<T>().FirstOrDefault();
}

public static class Time
{
    private static readonly Stopwatch Clock = Stopwatch.StartNew();

    public static float time => (float)Clock.Elapsed.TotalSeconds;
}
