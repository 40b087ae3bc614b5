using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as the player does, on a fresh data folder, with every static of the game's
/// scripts and of the plugins back at its first value, and the game's server host pointed at the
/// game-server stand-in on this machine. LocalSaveService is left out of the reset: its static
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
        StartServer();
        return values;
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static void StartServer()
    {
        int port = FreePort();
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
        Environment.SetEnvironmentVariable("GAME_SERVER_DATA", Path.Combine(Path.GetTempPath(), "racegame-tests", "server-" + port + ".json"));
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "gameapi.example=127.0.0.1:" + port);
        new Thread(() => Assembly.Load("GameServer").EntryPoint.Invoke(null, null)) { IsBackground = true }.Start();
        for (int i = 0; i < 100 && !Reachable(port); i++) Thread.Sleep(50);
    }

    static bool Reachable(int port)
    {
        try { using (new TcpClient("127.0.0.1", port)) return true; }
        catch (SocketException) { return false; }
    }

    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "racegame-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dir);
        Reset();
        return dir;
    }

    static void Reset()
    {
        Host.Reset();
        foreach (var entry in initial)
        {
            object v = entry.Value;
            if (v is IList && !(v is Array)) v = Activator.CreateInstance(v.GetType(), v);
            entry.Key.SetValue(null, v);
        }
    }

    /// <summary>Starts the game again on the same saved data, as a new run of it.</summary>
    public static void Restart()
    {
        Reset();
        Host.Boot(Scripts);
        Host.Run(0.2f);
    }

    /// <summary>
    /// Boots the game on fresh data, after the given change to the saved player; unless it is the
    /// first start, the player is past the opening-track tutorial that a first start enters.
    /// </summary>
    public static void Start(Action<PlayerInfo> setup = null, bool firstStart = false)
    {
        Fresh();
        PlayerInfo player = LocalDataService.GetPlayerInfo();
        player.isFirstGame = firstStart;
        if (setup != null) setup(player);
        LocalDataService.UpdatePlayerInfo(player);
        Host.Boot(Scripts);
        Host.Run(0.2f);
    }

    /// <summary>Boots, taps the logo and takes the first-start gift.</summary>
    public static void Menu(Action<PlayerInfo> setup = null)
    {
        Start(setup);
        Click("LogoUIPanel/start");
        Click("MessageBox/ok");
        Wait(0.5f);
    }

    public static void Click(string path, string to = null)
    {
        GameObject go = Host.Find(path);
        Assert.True(go != null, "no active object " + path + " on the screen:\n" + Screen);
        Host.Click(go, to == null ? null : Host.Find(to));
    }

    public static void Wait(float seconds) { Host.Run(seconds); }

    public static string Screen { get { return string.Join("\n", Host.Screen()); } }

    public static bool Shown(string path) { return Host.Find(path) != null; }

    public static string Text(string path)
    {
        GameObject go = Host.Find(path);
        Assert.True(go != null, "no active object " + path + " on the screen:\n" + Screen);
        return go.GetComponent<UILabel>().text;
    }

    public static PlayerInfo Player { get { return LocalDataService.GetPlayerInfo(); } }
}
