using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Starts the game as the player does, on a fresh data folder, with every static of the game's
/// scripts and of the plugins back at its first value. LocalSaveService is left out: its static
/// constructor reads the save file, so only its own test starts it.
/// </summary>
static class Game
{
    public static readonly Assembly Scripts = typeof(GameManager).Assembly;
    static readonly Dictionary<FieldInfo, object> initial = Snapshot();

    static Dictionary<FieldInfo, object> Snapshot()
    {
        var values = new Dictionary<FieldInfo, object>();
        foreach (Type t in Scripts.GetTypes().Concat(typeof(UICamera).Assembly.GetTypes()))
        {
            if (t.IsGenericTypeDefinition || t == typeof(LocalSaveService)) continue;
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) values[f] = f.GetValue(null);
        }
        return values;
    }

    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "racegame-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dir);
        Host.Reset();
        foreach (var entry in initial)
        {
            object v = entry.Value;
            if (v is IList && !(v is Array)) v = Activator.CreateInstance(v.GetType(), v);
            entry.Key.SetValue(null, v);
        }
        return dir;
    }

    /// <summary>Boots the game and runs the given seconds.</summary>
    public static void Start(float seconds = 0.1f)
    {
        Fresh();
        Host.Boot(Scripts);
        Host.Run(seconds);
    }
}
