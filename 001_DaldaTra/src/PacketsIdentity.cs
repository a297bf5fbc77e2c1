/*
 * Holds the device and session identity fields read by PacketManager when it builds headers and
 * bodies. Init fills the values taken from the device and Unity: IP, Android ID, app id and
 * version, model, screen and start time. SetData supplies market, location and key, marks the
 * class initialized, and raises OnInitialized. Lookups that fail fall back to fixed placeholder
 * values instead of throwing.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Net;

namespace DaldaTra
{
    public class PacketsIdentity : MonoBehaviour
    {
           public static string sdkVersion = "1.0.7";
           public static string gameVersion = "1.0";
        public static string ip = "0.0.0.0";
        public static string playerName = "-";
        public static string emailAddress = "-";
        public static string phoneNumber = "-";
        public static string location = "0,0";
        public static string secretKey = "-";
        public static string productName;
        public static int os = 0;
        public static string androidId;
        /// <summary>
        /// Set once by Init and later sent as enter_date in active-history packets.
        /// </summary>
        public static string startTime;
        public static string exitCode;
        public static bool active = false;
        /// <summary>
        /// Only SetData sets this flag; Init reads it but never sets it.
        /// </summary>
        public static bool Initialized = false;
        public static string mobilemodel;
        public static string screenSize;
        public static int id;




        public static string marketTarget;
   

        /// <summary>
        /// Computed on every read, so two packets built at different moments carry different dates.
        /// </summary>
        public static string time
        {
            get
            {
                return GetTime(DateTime.Now);
            }
        }

        public static event DelegateIdentityOnInit OnInitialized;

        public delegate void DelegateIdentityOnInit();

        /// <summary>
        /// Because Initialized becomes true only in SetData, calling Init again before SetData
        /// repeats every lookup, including the network IP request.
        /// </summary>
        public static void Init()
        {
            if (Initialized)
                return;

            ip = GetIP();
            androidId = GetAndroidID();
            productName = Application.identifier;
            gameVersion = Application.version;
            mobilemodel = SystemInfo.deviceModel;
            screenSize = Screen.currentResolution.ToString();
            startTime = GetTime(DateTime.Now);
            os = GetOS();


        }
        /// <summary>
        /// Raises OnInitialized on every call, not only the first. Handlers attached after a call
        /// do not see the earlier events.
        /// </summary>
        public static void SetData(string target,string lc,string sk)
        {
            marketTarget = target;
            location = lc;
            secretKey = sk;

            Initialized = true;

            if(OnInitialized!=null)
                OnInitialized.Invoke();
        }




        /// <summary>
        /// Returns the Android SDK_INT level. Off Android, or if the Java call fails, it returns 0.
        /// </summary>
        private static int GetOS()
        {
            try
            {
                using (AndroidJavaClass versionClass = new AndroidJavaClass("android.os.Build$VERSION"))
                    return versionClass.GetStatic<int>("SDK_INT");

            }
            catch
            {
                return 0;
            }
            
        }

        private static string GetIP()
        {

            try
            {

                string ip = "";
                using (WebClient client = new WebClient())
                    ip = client.DownloadString("http://checkip.dyndns.org/");
                // If the page has no match, indexing [0] throws and the catch supplies the
                // fallback address.
                ip = new Regex(@"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}").Matches(ip)[0].ToString();
                return ip;
            }
            catch
            {
               return "0.0.0.1";
            }
        }

        /// <summary>
        /// Reads the secure android_id setting through the current Unity activity's content
        /// resolver. If any JNI step fails, for example off Android, it returns "0".
        /// </summary>
        public static string GetAndroidID()
        {
            try
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                using (AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver"))
                using (AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure"))
                {
                    string android_id = secure.CallStatic<string>("getString", contentResolver, "android_id");
                    return android_id;
                }
            }
            catch
            {
                return "0";
            }

        }

        /// <summary>
        /// Years after 2000 are formatted with the current culture's DateTime.ToString. Otherwise
        /// the components are read as a Persian-calendar date, converted to the Gregorian
        /// equivalent, and formatted the same way.
        /// </summary>
        public static string GetTime(System.DateTime time)
        {
            System.DateTime dt = time;
            if (dt.Year > 2000)
            {
                return dt.ToString();
            }
            else
            {
                System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();
                dt = pc.ToDateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond);
                return dt.ToString();
            }

        }

    }
}
