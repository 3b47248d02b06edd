using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the game: an empty scene, a new save folder and the game's
/// static state cleared. Scenes are built as Unity loads them: objects first, then Awake.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "racing-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(saveFolder);
        Host.Reset(saveFolder);
        foreach (Type type in new[] { typeof(GameManager), typeof(User), typeof(Config) })
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Host.BeginScene();
    }

    public virtual void Dispose()
    {
        Host.Reset(null);
        try { Directory.Delete(saveFolder, true); } catch (IOException) { }
    }

    /// <summary>A new object holding the component, under the parent when one is given.</summary>
    protected static T Add<T>(string name, Component parent = null) where T : Component
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return typeof(T) == typeof(Transform) ? (T)(Component)g.transform : g.AddComponent<T>();
    }
}
