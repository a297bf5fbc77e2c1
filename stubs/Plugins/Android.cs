// Stands in for the Java classes that the game reaches through AndroidJavaClass/AndroidJavaObject:
// the analytics SDK's queue com.norrira.dalrinixlib.HttpManager (posts each packet to the collector
// at ANALYTICS_URL), the device
// (android.os.Build$VERSION, Settings$Secure with the id from DEVICE_ID), Unity's player activity,
// Intent and Uri (starting an activity prints its data URI), and the game's own Android plugin that
// ArioLeaderBoardController loads (no Ario player signed in, so no number). Registered by Java name
// from InGame/Registration.cs before any game code runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace AndroidSide
{
    public static class Registration
    {
        public static void Register()
        {
            AndroidJavaObject.Register("com.norrira.dalrinixlib.HttpManager", typeof(HttpManager));
            AndroidJavaObject.Register("android.os.Build$VERSION", typeof(BuildVersion));
            AndroidJavaObject.Register("com.unity3d.player.UnityPlayer", typeof(UnityPlayer));
            AndroidJavaObject.Register("android.provider.Settings$Secure", typeof(SettingsSecure));
            AndroidJavaObject.Register("android.content.Intent", typeof(Intent));
            AndroidJavaObject.Register("android.net.Uri", typeof(Uri));
            AndroidJavaObject.Register("com.bridalia.grandamrunner", typeof(GamePlugin));
        }
    }

    public static class HttpManager
    {
        class Row
        {
            public int Id;
            public string Data;
            public bool Sent;
            public string Response = "";
        }

        static readonly List<Row> Rows = new List<Row>();
        static HttpClient _client;

        static string CollectorUrl
        {
            get
            {
                return Environment.GetEnvironmentVariable("ANALYTICS_URL");
            }
        }

        public static void init()
        {
            if (_client == null)
                _client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        }

        // Queues the row, then posts every row not yet sent, so rows kept while the collector was
        // away go out with the next one.
        public static void addRequest(int id, string data)
        {
            Rows.Add(new Row { Id = id, Data = data });
            foreach (Row row in Rows.Where(r => !r.Sent))
            {
                try
                {
                    HttpResponseMessage answer = _client.PostAsync(CollectorUrl, new StringContent(row.Data, Encoding.UTF8, "application/json")).Result;
                    row.Sent = answer.IsSuccessStatusCode;
                    row.Response = ((int)answer.StatusCode).ToString();
                }
                catch (Exception)
                {
                    row.Response = "";
                }
                Console.WriteLine("analytics " + Line(row) + " " + row.Data);
            }
        }

        public static string getRows()
        {
            return string.Join("$", Rows.Select(Line));
        }

        public static void deleteAllRequests()
        {
            Rows.Clear();
        }

        static string Line(Row row)
        {
            return row.Id + ":" + (row.Sent ? "1" : "0") + ":" + row.Response;
        }
    }

    public static class BuildVersion
    {
        // The Android API level of the device this stands in for (Android 9).
        public static int SDK_INT = 28;
    }

    public static class UnityPlayer
    {
        public static Activity currentActivity = new Activity();
    }

    public class Activity
    {
        readonly ContentResolver _contentResolver = new ContentResolver();

        public ContentResolver getContentResolver()
        {
            return _contentResolver;
        }

        public void startActivity(Intent intent)
        {
            Console.WriteLine("startActivity: " + intent.Action + " " + intent.Data + " (" + intent.Package + ")");
        }
    }

    public class ContentResolver
    {
    }

    public static class SettingsSecure
    {
        public static string getString(ContentResolver resolver, string name)
        {
            return name == "android_id" ? Environment.GetEnvironmentVariable("DEVICE_ID") ?? "0000000000000000" : null;
        }
    }

    public class Intent
    {
        public const string ACTION_EDIT = "android.intent.action.EDIT";

        public string Action;
        public Uri Data;
        public string Package;

        public Intent setAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent setData(Uri data)
        {
            Data = data;
            return this;
        }

        public Intent setPackage(string package)
        {
            Package = package;
            return this;
        }
    }

    public class Uri
    {
        readonly string _text;

        Uri(string text)
        {
            _text = text;
        }

        public static Uri parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return _text;
        }
    }

    public static class GamePlugin
    {
        // Answers by UnitySendMessage to the named object's components.
        public static void getNumber(string objectName, string methodName)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null)
                return;
            foreach (Component c in target.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == target))
                EngineLoop.Send(c, methodName, "");
        }
    }
}
