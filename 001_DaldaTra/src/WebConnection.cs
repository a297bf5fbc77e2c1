/*
 * Hands packets to an Android Java HTTP queue class and reads back or clears its stored rows. Init
 * must run on Android before Send, GetRows or DeletRows can reach the Java class. Failures are
 * swallowed: Send and DeletRows report the message through OnEroor, while GetRows and Spliter
 * return null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DaldaTra
{
    public class WebConnection :MonoBehaviour
    {
        public  const string CLASS_NAME = "com.norrira.dalrinixlib.HttpManager";

        /// <summary>
        /// Stays null unless Init ran on Android. Every call through it then throws and lands in
        /// the catch blocks.
        /// </summary>
        static AndroidJavaClass httpManager;
       
        public static event Action<string> OnEroor;

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so ids fall in 0 to 99999. Nothing
        /// prevents two packets from getting the same id.
        /// </summary>
        public static int GetFreeID()
        {
            return UnityEngine.Random.Range(0, 100000);
        }
        public static void SendPacket(string data)
        {
            new WebPacketInfo(data).Send();
        }
       
        public static void Init()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                httpManager = new AndroidJavaClass(CLASS_NAME);
                httpManager.CallStatic("init");
            }
        }
        public static void Send(WebPacketInfo info)
        {
            try
            {
                // A failure, including Init never having run off Android (httpManager null), drops
                // the packet and is raised as OnEroor.
                httpManager.CallStatic("addRequest",info.id, info.data);
            }
            catch (Exception e)
            {
                if (OnEroor != null)
                    OnEroor.Invoke(e.Message);
            }
        }
        /// <summary>
        /// Any Java failure, or a parse failure inside Spliter, yields null rather than an empty
        /// array.
        /// </summary>
        public static DatabaseRowInfo[] GetRows()
        {
            try
            {
                string val = httpManager.CallStatic<string>("getRows");
                return Spliter(val);
            }
            catch
            {
                return null;
            }
        }
        public static void DeletRows()
        {
            try
            {
                httpManager.CallStatic("deleteAllRequests");
                
            }
            catch (Exception e)
            {
                if (OnEroor != null)
                    OnEroor.Invoke(e.Message);
            }
        }

        /// <summary>
        /// Expects rows separated by '$' and fields by ':' in id, sent, response order. An empty
        /// string yields an empty array. A null string throws on Split and returns null.
        /// </summary>
        public static DatabaseRowInfo[] Spliter(string text)
        {
            var result = new List<DatabaseRowInfo>();
            try
            {
                if (text != String.Empty)
                {
                    var packets = text.Split('$');
                    for (int i = 0; i < packets.Length; i++)
                    {
                        // A row with fewer than three fields throws on indexing, and the catch
                        // discards the whole batch by returning null.
                        var packetInfo = packets[i].Split(':');
                        result.Add(new DatabaseRowInfo()
                        {
                            id = packetInfo[0],
                            sent = packetInfo[1],
                            respunse = packetInfo[2],
                        });
                    }
                }

                return result.ToArray();
            }
            catch
            {
                return null;
            }
        }
    }


    [Serializable]
    public class WebPacketInfo
    {
        /// <summary>
        /// The id is drawn at construction, so the packet keeps the same id if Send is called on it
        /// again.
        /// </summary>
        public WebPacketInfo(string data)
        {
            id = WebConnection.GetFreeID();
            this.data = data;
        }

        public int id;
        public string data;

        public void Send()
        {
            WebConnection.Send(this);
        }
    }
    [Serializable]
    public class DatabaseRowInfo
    {
        public string id;
        public string sent;
        public string data;
        public string respunse;
    }
}
