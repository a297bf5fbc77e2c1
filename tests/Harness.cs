// Starts the game as the host does, fresh for each test: its own prefs file and game server stand-in.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;

public static class Harness
{
    /// <summary>The game server stand-in of the current test, on a free loopback port.</summary>
    public static GameServer.Server Server { get; private set; }

    /// <summary>A fresh start: the last test's world goes (saving into its own prefs file), then new
    /// settings, statics and scenes; a scene given is loaded and started.</summary>
    public static void Start(string scene = "Main_Menu", [CallerFilePath] string here = "")
    {
        EngineLoop.Reset();
        if (Environment.GetEnvironmentVariable("GAME_RESOURCES") == null)
            Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(Path.GetDirectoryName(here), "..", "002_Com", "Resources"));
        Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")));
        Server?.Stop();
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server = new GameServer.Server(port);
        Server.Start();
        string address = "127.0.0.1:" + port;
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", port.ToString());
        Environment.SetEnvironmentVariable("ANALYTICS_URL", "http://" + address + "/collect");
        Environment.SetEnvironmentVariable("GAME_HOSTS", Program.Hosts(address));

        ResetStatics();
        // The same chunks and rewards every time, so that a test does not hang on luck.
        UnityEngine.Random.InitState(1);
        Scenes.RegisterAll();
        if (scene != null) Scenes.Load(scene);
    }

    /// <summary>The host quits and starts again on the same saved data; a scene given is loaded.</summary>
    public static void Restart(string scene = "Main_Menu")
    {
        string prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
        Start(null);
        File.Copy(prefs, Environment.GetEnvironmentVariable("GAME_PREFS"));
        if (scene != null) Scenes.Load(scene);
    }

    /// <summary>Runs a host command; returns what it and the game printed meanwhile.</summary>
    public static string Do(string command)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Commands.Execute(command, output);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    // What a new process starts afresh and the engine's Reset cannot reach: the game's plain statics.
    static void ResetStatics()
    {
        typeof(Configurables).GetField("staticInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Array.Clear(GameManager.Achiveindex);
        MainMenuController.is_Back_from_result_menu = false;
        MainMenuStatic.is_show_rate_menu = false;
        LeaderboardToggleAnim.CurrentToggle = -1;
        GameCenter.Boards.Clear();
        // The store's events start as one empty delegate each; drop the last run's subscribers.
        foreach (FieldInfo field in typeof(Soomla.Store.StoreEvents).GetFields(BindingFlags.Static | BindingFlags.Public))
        {
            if (field.GetValue(null) is Delegate handlers) field.SetValue(null, handlers.GetInvocationList()[0]);
        }
    }
}
