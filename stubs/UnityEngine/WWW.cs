// Stands in for UnityEngine.WWW: an HTTP GET over HttpClient; GAME_HOSTS maps host names to 127.0.0.1 ports.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient Client = new HttpClient();

        readonly Task request;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url)
        {
            this.url = url;
            Uri target = Map(new Uri(url));
            if (target == null)
            {
                failure = "Cannot resolve destination host";
                request = Task.CompletedTask;
            }
            else
            {
                request = Fetch(target);
            }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public string error
        {
            get { return isDone ? failure : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? data : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public int bytesDownloaded
        {
            get { return bytes.Length; }
        }

        // Frames here run faster than real time, so a waiting coroutine gives the request up to a
        // frame's worth of real time each time it asks.
        public override bool keepWaiting
        {
            get { return !request.Wait(TimeSpan.FromSeconds(1 / 60.0)); }
        }

        async Task Fetch(Uri target)
        {
            try
            {
                using (HttpResponseMessage response = await Client.GetAsync(target).ConfigureAwait(false))
                {
                    data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        // Loopback goes straight; a host named in GAME_HOSTS ("name=127.0.0.1:port,...") goes to that
        // address over plain http; any other host has no network, so null.
        static Uri Map(Uri uri)
        {
            if (uri.IsLoopback)
            {
                return uri;
            }
            string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS") ?? "";
            foreach (string pair in hosts.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=', 2);
                if (parts.Length == 2 && string.Equals(parts[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    Uri address = new Uri("http://" + parts[1].Trim());
                    return new UriBuilder(uri) { Scheme = "http", Host = address.Host, Port = address.Port }.Uri;
                }
            }
            return null;
        }
    }
}
