/*
 * Offers one static call per analytics event. Each call builds the packet through PacketManager
 * right away and hands the string to WebConnection.SendPacket, so every timestamp is taken when
 * the call is made.
 */
using UnityEngine;
namespace DaldaTra
{
    public class SendManager
    {
        /// <summary>
        /// forceClose selects the forced exit code in the active-history body.
        /// </summary>
        public static  void SendActiveHistoryData(bool forceClose)
        {
            WebConnection.SendPacket(PacketManager.GetActiveHistoryPacket(forceClose));
        }
        public static  void SendPlayerData()
        {
            WebConnection.SendPacket(PacketManager.GetPlayerPacket());
        }
        /// <summary>
        /// Throws from JoinFields if infos pushes the total past MAX_PARAMETER.
        /// </summary>
        public static  void SendPurchaseData(string productID,string token, CustomEventInfo[] infos = null)
        {
            WebConnection.SendPacket(PacketManager.GetPurchasePacket(productID,token,infos));
        }
        public static void SendStartLevelData(string levelName, CustomEventInfo[] infos = null)
        {
            WebConnection.SendPacket(PacketManager.GetLevelStartPacket(levelName,infos));
        }
        public static void SendEndLevelData(string levelName,double score,bool success, CustomEventInfo[] infos = null)
        {
            WebConnection.SendPacket(PacketManager.GetLevelEndPacket(levelName,score,success,infos));
        }
        public static void SendContentViewData(string contentType,string result, CustomEventInfo[] infos = null)
        {
            WebConnection.SendPacket(PacketManager.GetContentViewPacket(contentType,result,infos));
        }
        public static void SendSharedData(string method, string sharedName, CustomEventInfo[] infos = null)
        {
            WebConnection.SendPacket(PacketManager.GetSharedPacket(method,sharedName,infos));
        }
        public static void SendRatedData(string ratedName, int rate, CustomEventInfo[] infos = null)
        {
            WebConnection.SendPacket(PacketManager.GetRatedPacket(ratedName,rate,infos));
        }
        /// <summary>
        /// infos must be non-null, because CustomString passes it straight to JoinFields.
        /// </summary>
        public static void SendCustomEventData(string eventName,CustomEventInfo[] infos)
        {
            WebConnection.SendPacket(PacketManager.GetCustomEventPacket(eventName,infos));
        }
        
        
    }
    
}
