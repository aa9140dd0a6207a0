using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts from a reset engine, with its own empty save folder.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable(Application.DataPathSetting, dataPath);
        EngineLoop.Reset();
        // IAPManager keeps its store controller in statics, as a process would across scenes.
        SetStatic(typeof(IAPManager), "m_StoreController", null);
        SetStatic(typeof(IAPManager), "m_StoreExtensionProvider", null);
        // EventManager's events are static: the subscribers of an earlier test's scene go with it.
        foreach (string e in new[] { "UpdateStatsDelegate", "UpdateGoldDelegate", "UpdateSPDelegate" }) SetStatic(typeof(EventManager), e, null);
    }

    public virtual void Dispose()
    {
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    protected static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    protected static T Get<T>(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// The program's boot (start/): the save is read or created, the managers wake and 01_MainMenu
    /// is the active scene. Objects made before it are gone with the boot scene.
    protected static void Boot()
    {
        BootScene.Build();
        EngineLoop.Run(2f);
    }

    /// A scene object with the given component, as a scene would hold it.
    protected static T Make<T>(string name = null) where T : Component
    {
        return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
    }

    protected static void NoExceptions()
    {
        Assert.Empty(EngineLoop.exceptions);
    }
}
