using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds scenes the way a Unity scene or prefab holds them: objects start inactive so every
/// serialized field is filled before Awake, then Go activates them in the order given.
/// </summary>
public static class World
{
    /// <summary>A new run in a fresh temporary folder (or the given one, to load what an earlier run saved).</summary>
    public static string New(string folder = null) { return Host.Reset(folder); }

    /// <summary>An inactive scene root, a child of parent, or a prefab (kept out of the scene) when prefab is set.</summary>
    public static GameObject Obj(string name, GameObject parent = null, string tag = null, Vector3 position = default, bool prefab = false)
    {
        GameObject go = prefab ? Host.Prefab(name) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        else if (!prefab) go.SetActive(false);
        if (tag != null) go.tag = tag;
        go.transform.position = position;
        return go;
    }

    /// <summary>Adds a component and fills its serialized fields from name/value pairs.</summary>
    public static T With<T>(this GameObject go, params object[] fields) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Host.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>An asset loaded with its serialized fields filled from name/value pairs.</summary>
    public static T Asset<T>(params object[] fields) where T : ScriptableObject { return Host.Asset<T>(fields); }

    /// <summary>Activates the scene objects in order: Awake and OnEnable run, Start on the next frame.</summary>
    public static void Go(params GameObject[] objects)
    {
        foreach (GameObject go in objects) go.SetActive(true);
    }

    public static string SaveFile(string name) { return Application.persistentDataPath + "/" + name; }
}
