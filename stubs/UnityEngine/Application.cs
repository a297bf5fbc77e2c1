// Stands in for UnityEngine.Application: an Android player whose URL opening and quitting are printed.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static RuntimePlatform platform
        {
            // Always Android in this stub, unlike Unity, which reports the platform it runs on.
            get { return RuntimePlatform.Android; }
        }

        public static string version
        {
            get { return Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0"; }
        }

        public static string identifier
        {
            get { return "com.example.game"; }
        }

        public static string unityVersion
        {
            get { return "5.6.0f3"; }
        }

        public static void OpenURL(string url)
        {
            // This stub only prints the URL, whereas Unity opens it.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            PlayerPrefs.Save();
            EngineLoop.QuitRequested = true;
        }
    }
}
