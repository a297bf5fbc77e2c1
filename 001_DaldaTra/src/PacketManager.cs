/*
 * Builds each analytics packet as a JSON string sent to the device-side queue. The packet is the
 * product name, a shared header, and one event body. Get*Packet methods call headerString plus one
 * *String body method and pass the three strings to JoinPacket. JoinPacket wraps them and turns
 * every '#' into a quote. Every key and value goes through JoinFields, which escapes text and caps
 * extra parameters.
 */
using System;
using UnityEngine;
namespace DaldaTra
{
    public enum MarketType
    {
        CafeBazaar,IranApps,Myket,Avalmarket,PlayStore,Custom
    }


    public class PacketManager : MonoBehaviour
    {


        /// <summary>
        /// Each constant becomes the header's jsontype. Level start, level end, content view,
        /// shared and rated all use SENDDATA_TYPE_EVENT, so the receiver tells them apart only by
        /// jsonname.
        /// </summary>
        public const string SENDDATA_TYPE_ACTIVEHISTORY ="00001";
        public const string SENDDATA_TYPE_INTRODUCTION  ="00002";
        public const string SENDDATA_TYPE_PURCHASEDATA  ="00004";

        public const string SENDDATA_TYPE_STATUS  ="00006";
        public const string SENDDATA_TYPE_EVENT  ="00007";
        public const string SENDDATA_TYPE_CUSTOMEVENT  ="00008";

        /// <summary>
        /// Each constant is sent as the header's jsonname. The matching *String method writes the
        /// same literal again as the body key.
        /// </summary>
        public const string SENDDATA_JNAME_ACTIVEHISTORY ="active_history";
        public const string SENDDATA_JNAME_PLAYER ="player";
        public const string SENDDATA_JNAME_payment ="payment";
        public const string SENDDATA_JNAME_LEVELSTART ="levelstart";
        public const string SENDDATA_JNAME_LEVELEND ="levelend";
        public const string SENDDATA_JNAME_CONTENTVIEW ="contentview";
        public const string SENDDATA_JNAME_SHARED ="shared";
        public const string SENDDATA_JNAME_RATED ="rated";


        //active_history
        public const string EXITCODE_NORMAL = "920";
        /// <summary>
        /// GetActiveHistoryPacket sends EXITCODE_FORCE when its force flag is true and
        /// EXITCODE_NORMAL otherwise.
        /// </summary>
        public const string EXITCODE_FORCE = "900";


        public const string SERVER_URL = "https://senddata.collector.example/Service/index.php/Ggi";
        
        public const string DATA_KEY = "Data";
        /// <summary>
        /// JoinFields throws when fixed fields plus caller extras go over this count.
        /// </summary>
        public const int MAX_PARAMETER = 10;


        public static string introductionString
        {
            // os is the integer from PacketsIdentity.GetOS, sent as text, so it is "0" when that
            // lookup failed.
            get
            {
                // The leading comma and #player# key rely on the header having just been emitted;
                // this string is only valid as the third JoinPacket argument.
                return ",#player#:[" + JoinFields(new CustomEventInfo[]
                {
                	new CustomEventInfo() {key="os", value = PacketsIdentity.os.ToString()},
				    new CustomEventInfo() {key="model", value = PacketsIdentity.mobilemodel},
				    new CustomEventInfo() {key="screen", value = PacketsIdentity.screenSize},
				    new CustomEventInfo() {key="market", value = PacketsIdentity.marketTarget}
                }) + "}]";
            }
        }
     
        /// <summary>
        /// Returns the piece that follows the product name. The leading "#:" closes the
        /// product-name key, and identify holds the fixed fields. date is read from
        /// PacketsIdentity.time at call time, so it records when the packet was built, not when it
        /// was queued or delivered.
        /// </summary>
        public static string headerString(string jtype,string jname)
        {
            return "#:{#identify#:" + JoinFields(new CustomEventInfo[]
            {
                new CustomEventInfo() {key = "secretkey", value = PacketsIdentity.secretKey},
                new CustomEventInfo() {key = "game_version", value = PacketsIdentity.gameVersion},
                new CustomEventInfo() {key = "android_id", value = PacketsIdentity.androidId},
                new CustomEventInfo() {key = "jsontype", value = jtype},
                new CustomEventInfo() {key = "date", value =PacketsIdentity.time},
                new CustomEventInfo() {key = "location", value = PacketsIdentity.location},
                new CustomEventInfo() {key = "ip", value = PacketsIdentity.ip},
                new CustomEventInfo() {key = "jsonname", value = jname},
                new CustomEventInfo() {key = "SDKPlatform", value = "2"}
            }) + "}";
        }
        
        /// <summary>
        /// enter_date is the startTime captured by PacketsIdentity.Init and exit_date is the
        /// current time. If Init never ran, startTime is null and EscapeJson turns it into an empty
        /// value.
        /// </summary>
        public static string activeHistoryString(string ecode)
        {
            return ",#active_history#:[" + JoinFields(new CustomEventInfo[]
            {
                new CustomEventInfo() {key = "enter_date", value = PacketsIdentity.startTime},
                new CustomEventInfo() {key = "exit_date", value = PacketsIdentity.time},
                new CustomEventInfo() {key = "exit_code", value =  ecode},
            }) + "}]";
        }
       
        /// <summary>
        /// sku and token count toward MAX_PARAMETER. With them, customInfo can hold at most 8
        /// entries; 9 would make the total 11 and throw.
        /// </summary>
        public static string PaymentString(string sku,string token, CustomEventInfo[] customInfo = null)
        {
             return ",#payment#:[" + JoinFields(new CustomEventInfo[]
            {
                new CustomEventInfo() {key = "sku", value = sku},
                new CustomEventInfo() {key = "token", value = token},
            },customInfo) + "}]";
        }
        /// <summary>
        /// Only levelname is fixed, so up to 9 custom entries fit under MAX_PARAMETER.
        /// </summary>
        public static string LevelStartString(string levelName, CustomEventInfo[] customInfo = null)
        {
             return ",#levelstart#:[" + JoinFields(new CustomEventInfo[]
            {
                new CustomEventInfo() {key = "levelname", value = levelName},
            },customInfo) + "}]";
        }
        /// <summary>
        /// score uses double.ToString under the current culture, so 12.5 may be sent as "12,5".
        /// success is bool.ToString, giving "True" or "False".
        /// </summary>
        public static string LevelEndString(string levelName,double score,bool sucsess,CustomEventInfo[] customInfo = null)
        {
             return ",#levelend#:[" + JoinFields(new CustomEventInfo[]
            {
                new CustomEventInfo() {key = "levelname", value = levelName},
                new CustomEventInfo() {key = "score", value = score.ToString()},
                new CustomEventInfo() {key = "success", value =sucsess.ToString()},
            },customInfo) + "}]";
        }
        public static string ContentViewString(string contentType,string result,CustomEventInfo[] customInfo = null)
        {
             return ",#contentview#:[" + JoinFields(new CustomEventInfo[]
            {
                new CustomEventInfo() {key = "contenttype", value = contentType},
                new CustomEventInfo() {key = "result", value = result},
            },customInfo) + "}]";
        }
        public static string SharedString(string method, string sharedName,CustomEventInfo[] customInfo = null)
        {
             return ",#shared#:[" + JoinFields(new CustomEventInfo[]
            {
                new CustomEventInfo() {key = "method", value = method},
                new CustomEventInfo() {key = "shareName", value = sharedName},
            },customInfo) + "}]";
        }
        /// <summary>
        /// rate is sent as decimal text, for example 4 becomes "4".
        /// </summary>
        public static string RatedString(string ratedName, int rate, CustomEventInfo[] customInfo = null)
        {
             return ",#rated#:[" + JoinFields(new CustomEventInfo[]
            {
                new CustomEventInfo() {key = "rateName", value = ratedName},
                new CustomEventInfo() {key = "rate", value = rate.ToString()},
            },customInfo) + "}]";
        }
        /// <summary>
        /// parametes is passed as JoinFields' first argument with no second array, so the
        /// MAX_PARAMETER check is skipped here and any number of entries goes through.
        /// </summary>
        public static string CustomString(CustomEventInfo[] parametes,string eventName)
        {
             // The event name is escaped because it becomes a JSON key; in the header it is passed
             // unescaped as a value and escaped there by JoinFields.
             return ",#"+EscapeJson(eventName)+"#:[" + JoinFields(parametes) + "}]";
        }

        public static string GetActiveHistoryPacket(bool force)
        {
            return JoinPacket(
                PacketsIdentity.productName,headerString(SENDDATA_TYPE_ACTIVEHISTORY,SENDDATA_JNAME_ACTIVEHISTORY),activeHistoryString(force ? EXITCODE_FORCE : EXITCODE_NORMAL)
            );
        }
        public static string GetPlayerPacket()
        {
            return JoinPacket(
                PacketsIdentity.productName,headerString(SENDDATA_TYPE_INTRODUCTION,SENDDATA_JNAME_PLAYER),introductionString
            );
        }
        public static string GetPurchasePacket(string sku,string token,CustomEventInfo[] infos = null)
        {
            return JoinPacket(
                PacketsIdentity.productName,headerString(SENDDATA_TYPE_PURCHASEDATA,SENDDATA_JNAME_payment),PaymentString(sku,token,infos)
            );
        }
        public static string GetLevelStartPacket(string levelName, CustomEventInfo[] infos = null)
        {
            
            return JoinPacket(
                PacketsIdentity.productName,headerString(SENDDATA_TYPE_EVENT,SENDDATA_JNAME_LEVELSTART),LevelStartString(levelName,infos)
            );
        }
        public static string GetLevelEndPacket(string levelName,double score,bool success, CustomEventInfo[] infos = null)
        {
            return JoinPacket(
                PacketsIdentity.productName,headerString(SENDDATA_TYPE_EVENT,SENDDATA_JNAME_LEVELEND),LevelEndString(levelName,score,success,infos)
            );
        }
        public static string GetContentViewPacket(string contentType,string result, CustomEventInfo[] infos = null)
        {
            return JoinPacket(
                PacketsIdentity.productName,headerString(SENDDATA_TYPE_EVENT,SENDDATA_JNAME_CONTENTVIEW),ContentViewString(contentType,result,infos)
            );
        }
        public static string GetSharedPacket(string method, string sharedName, CustomEventInfo[] infos = null)
        {
            return JoinPacket(
                PacketsIdentity.productName,headerString(SENDDATA_TYPE_EVENT,SENDDATA_JNAME_SHARED),SharedString(method,sharedName,infos)
            );
        }
        public static string GetRatedPacket(string ratedName, int rate, CustomEventInfo[] infos = null)
        {
            return JoinPacket(
                PacketsIdentity.productName,headerString(SENDDATA_TYPE_EVENT,SENDDATA_JNAME_RATED),RatedString(ratedName,rate,infos)
            );
        }
        /// <summary>
        /// infos must not be null; CustomString passes it as parm, which JoinFields reads
        /// directly.
        /// </summary>
        public static string GetCustomEventPacket(string eventName,CustomEventInfo[] infos)
        {
            // eventName appears twice: escaped as a value in the header's jsonname, and as the
            // body key through CustomString.
            return JoinPacket(
                PacketsIdentity.productName,headerString(SENDDATA_TYPE_CUSTOMEVENT,eventName),CustomString(infos,eventName)
            );
        }










        #region StaticUtils
        
        /// <summary>
        /// Builds "{" followed by "key":"value", pairs from parm, then from info. The trailing
        /// comma is removed, and the closing brace is left to the caller. For example, one pair a/b
        /// gives {"a":"b". A null parm throws on Length. Null keys or values become empty strings.
        /// </summary>
        public static string JoinFields(CustomEventInfo[] parm,CustomEventInfo[] info = null)
        {
            string body = "{";
            for (int i = 0; i < parm.Length; i++)
            {
                string part =  '"' + EscapeJson(parm[i].key) + '"' + ':' + '"' + EscapeJson(parm[i].value) + '"' + ',';
                body += part;
            }
            if(info != null)
            {
                // The cap applies only when info is supplied. For example, 3 fixed fields plus 8
                // extras gives 11 and throws before anything is appended.
                int totalLength = parm.Length + info.Length;
                if(totalLength > MAX_PARAMETER)
                throw new Exception("Sry Youre Parametes Largere Than Max Paramentes ("+MAX_PARAMETER+") Youre Parameters now is : ="+totalLength);

                for (int i = 0; i < info.Length; i++)
                {
                    string part =  '"' + EscapeJson(info[i].key) + '"' + ':' + '"' + EscapeJson(info[i].value) + '"' + ',';
                    body += part;
                }
            }
            // With no fields at all, the body stays "{", and the caller's "}]" turns it into [{}].
            body = body.TrimEnd(',');
            return body;
        }

        /// <summary>
        /// Concatenates the parts inside "{#" and "}}". For example, product "p", header and a
        /// player body give {"p":{"identify":{...},"player":[{...}]}} once '#' is replaced. Product
        /// name, header and body must be passed in that order.
        /// </summary>
        public static string JoinPacket(params string[] parames)
        {
            string packet = "{#";
           for (int i = 0; i < parames.Length; i++)
            {
                packet += parames[i];
            }
            packet += "}}";
            // Every literal '#' becomes a quote. Data must therefore never contain a raw '#',
            // which is why EscapeJson encodes it.
            return packet.Replace('#', '"');
        }

        private static string EscapeJson(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            var sb = new System.Text.StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    // Without this, a '#' in user text would be turned into a quote by
                    // JoinPacket's Replace and would break the JSON.
                    case '#': sb.Append("\\u0023"); break;
                    default:
                        if (c < 0x20)
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        #endregion
    }
    [Serializable]
    public class CustomEventInfo
    {
        /// <summary>
        /// Both key and value are escaped by JoinFields when written. A null in either is sent as
        /// an empty string.
        /// </summary>
        public string key;
        public string value;
    }
}
