// Stands in for the game's online services: the game server that GameCenter talks to, the version
// service that GetVersion asks, the social pages that ShopController checks, and the analytics
// collector that the HttpManager stand-in posts to. Everything is kept in memory.
//
// Start API (host and tests):
//   var server = new GameServer.Server(port);   // or new Server(): port from GAME_SERVER_PORT, default 5080
//   server.Start();  ...  server.Stop();         // listens on http://127.0.0.1:<Port>/
//   server.Port, server.Packets (analytics bodies posted to /collect, in order), server.Ban(player)
//
// Protocol (GET, query parameters, JSON replies with "Result" as a GameCenterCallBack name):
//   api/Register?Player=&Detail=        api/GetDetail?Player=        api/SetDetail?Player=&Detail=
//   api/GetScore?Player=&Chapter=        api/SetScore?Player=&Chapter=&Score=
//   api/LeaderBoard?Player=&Chapter=&Top=&Around=&Min=&Max=   api/KingLeaderBoard?Player=&Chapter=&Top=
//   api/ChekVersion?GameName=  -> {"version","forceUpdate"} from SERVER_VERSION / SERVER_FORCE_UPDATE
//   POST collect (records the body), GET collect (lists the bodies); any other GET: a small page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Server
    {
        class Player
        {
            public string Id;
            public string Detail;
            public bool Banned;
            public Dictionary<string, int> Scores = new Dictionary<string, int>();
        }

        class Entry
        {
            public string Detail;
            public int Rank;
            public int Score;
        }

        readonly List<Player> _players = new List<Player>();
        readonly List<string> _packets = new List<string>();
        HttpListener _listener;

        public int Port { get; private set; }

        public Server() : this(SettingsPort())
        {
        }

        public Server(int port)
        {
            Port = port;
        }

        public static int SettingsPort()
        {
            string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            return string.IsNullOrEmpty(port) ? 5080 : int.Parse(port);
        }

        public IReadOnlyList<string> Packets
        {
            get { lock (_players) return _packets.ToArray(); }
        }

        public void Ban(string player)
        {
            lock (_players)
            {
                Player found = Find(player);
                if (found != null)
                    found.Banned = true;
            }
        }

        public void Start()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Port));
            _listener.Start();
            HttpListener listener = _listener;
            Task.Run(() => Listen(listener));
        }

        public void Stop()
        {
            if (_listener == null)
                return;
            _listener.Close();
            _listener = null;
        }

        async Task Listen(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer: " + e.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.Trim('/');
            string reply;
            string type = "application/json";
            lock (_players)
            {
                if (path == "collect")
                {
                    if (request.HttpMethod == "POST")
                    {
                        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                            _packets.Add(reader.ReadToEnd());
                        reply = "OK";
                        type = "text/plain";
                    }
                    else
                        reply = JsonConvert.SerializeObject(_packets);
                }
                else if (path.StartsWith("api/"))
                    reply = Api(path.Substring(4), request.QueryString.Get);
                else
                {
                    reply = "<html><body><h1>" + WebUtility.HtmlEncode(path) + "</h1><p>Thanks for following us.</p></body></html>";
                    type = "text/html";
                }
            }
            if (reply == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] body = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = type + "; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        string Api(string name, Func<string, string> query)
        {
            if (name == "ChekVersion")
            {
                return JsonConvert.SerializeObject(new
                {
                    version = Environment.GetEnvironmentVariable("SERVER_VERSION") ?? "1.0",
                    forceUpdate = Environment.GetEnvironmentVariable("SERVER_FORCE_UPDATE") == "true"
                });
            }
            string id = query("Player");
            string chapter = query("Chapter");
            if (string.IsNullOrEmpty(id))
                return Result("AccessDenied");
            Player player = Find(id);
            if (player != null && player.Banned)
                return Result("UserBaneded");
            switch (name)
            {
                case "Register":
                    if (player != null)
                        return Result("ValueExist");
                    _players.Add(new Player { Id = id, Detail = query("Detail") ?? string.Empty });
                    return Result("Sucessful");
                // A player the client believes registered but the server does not know conflicts
                // with the client's registration: the client registers again.
                case "GetDetail":
                    return player == null ? Result("ValueExist") : Result("Sucessful", new { Detail = player.Detail });
                case "SetDetail":
                    if (player == null)
                        return Result("ValueExist");
                    player.Detail = query("Detail") ?? string.Empty;
                    return Result("Sucessful");
                case "GetScore":
                    if (player == null || string.IsNullOrEmpty(chapter))
                        return Result("AccessDenied");
                    int score;
                    player.Scores.TryGetValue(chapter, out score);
                    return Result("Sucessful", new { Score = score });
                case "SetScore":
                    if (player == null || string.IsNullOrEmpty(chapter) || !int.TryParse(query("Score"), out score) || score < 0)
                        return Result("AccessDenied");
                    player.Scores[chapter] = score;
                    return Result("Sucessful");
                case "LeaderBoard":
                    return Board(player, chapter, Number(query("Top")), Number(query("Around")), Number(query("Min")), Number(query("Max")));
                case "KingLeaderBoard":
                    return Board(player, chapter, Number(query("Top")), 0, 1, int.MaxValue);
            }
            return null;
        }

        // Players with a score in [min, max] for the chapter, best first; ranks count every player
        // of the chapter with a higher score. TopPalyer: the first `top` of the band; DownPlayer: up
        // to `around` players just above the asking player (the game shows them as winners),
        // UpPlayer: up to `around` just below (shown as losers); both in rank order.
        string Board(Player player, string chapter, int top, int around, int min, int max)
        {
            if (string.IsNullOrEmpty(chapter))
                return Result("AccessDenied");
            var all = _players.Where(p => p.Scores.ContainsKey(chapter) && !p.Banned).ToList();
            var band = all.Where(p => p.Scores[chapter] >= min && p.Scores[chapter] <= max)
                .OrderByDescending(p => p.Scores[chapter]).ToList();
            Func<Player, Entry> entry = p => new Entry
            {
                Detail = p.Detail,
                Score = p.Scores[chapter],
                Rank = 1 + all.Count(o => o.Scores[chapter] > p.Scores[chapter])
            };
            int at = band.IndexOf(player);
            int from = Math.Max(top, at - around);
            return Result("Sucessful", new
            {
                Player = at < 0 ? null : entry(player),
                TopPalyer = band.Take(top).Select(entry).ToArray(),
                DownPlayer = at < 0 ? new Entry[0] : band.Skip(from).Take(Math.Max(0, at - from)).Select(entry).ToArray(),
                UpPlayer = at < 0 ? new Entry[0] : band.Skip(Math.Max(top, at + 1)).Take(around).Select(entry).ToArray()
            });
        }

        Player Find(string id)
        {
            return _players.FirstOrDefault(p => p.Id == id);
        }

        static int Number(string text)
        {
            int value;
            return int.TryParse(text, out value) ? value : 0;
        }

        static string Result(string result, object values = null)
        {
            JObject reply = values == null ? new JObject() : JObject.FromObject(values);
            reply["Result"] = result;
            return reply.ToString(Formatting.None);
        }
    }
}
