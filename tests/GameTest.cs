using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh engine, its own persistent data folder and the example's scene.</summary>
public abstract class GameTest
{
    protected readonly List<string> logs = new List<string>();
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected Scene scene;
    protected Host host;

    protected GameTest(bool build = true)
    {
        Engine.Reset();
        Application.logMessageReceived += (text, stack, type) => logs.Add(type == LogType.Log ? text : type + ": " + text);
        if (!build) return;
        scene = Scene.Build(folder);
        host = new Host(scene);
        Engine.Step();
    }

    protected void Do(params string[] commands)
    {
        foreach (var command in commands) host.Do(command);
    }

    protected T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected string Text(string name) => Find<TMPro.TMP_Text>(name).text;

    /// <summary>A new object: a root starts inactive, so that its fields are set before it wakes.</summary>
    protected static GameObject Obj(string name, GameObject parent = null, bool ui = false)
    {
        var go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent.transform);
        if (ui) go.AddComponent<RectTransform>();
        return go;
    }
}
