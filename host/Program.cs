// The start: Unity's part (settings, the game server stand-in, the scenes, the frame loop), then typed commands.
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            int port = GameServer.Server.SettingsPort();
            // The settings that name the server stand-in default to its port on this machine.
            Default("GAME_HOSTS", Hosts("127.0.0.1:" + port));
            Default("ANALYTICS_URL", "http://127.0.0.1:" + port + "/collect");
            // GAME_SERVER_START=0: the stand-in runs on its own (dotnet run --project stubs/GameServer).
            if (Environment.GetEnvironmentVariable("GAME_SERVER_START") != "0")
            {
                try
                {
                    new GameServer.Server(port).Start();
                }
                catch (Exception e)
                {
                    Console.WriteLine("game server stand-in not started on port " + port + ": " + e.Message);
                }
            }

            Scenes.RegisterAll();
            Scenes.Load("Main_Menu");

            bool echo = Console.IsInputRedirected;
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (echo) Console.WriteLine("> " + line);
                Commands.Execute(line, Console.Out);
            }
            if (!EngineLoop.QuitRequested) Application.Quit();
            // Unity destroys every object when it quits (OnDisable, OnDestroy), then the prefs are saved.
            EngineLoop.Reset();
        }

        static void Default(string setting, string value)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(setting)))
            {
                Environment.SetEnvironmentVariable(setting, value);
            }
        }

        /// <summary>GAME_HOSTS mapping the game server, the version service and the social page hosts that the code names to address.</summary>
        public static string Hosts(string address)
        {
            return string.Join(",", Array.ConvertAll(new[] { "www.game-server.example", "www.version-service.example", "www.facebook.com", "www.instagram.com", "t.me" },
                host => host + "=" + address));
        }
    }
}
