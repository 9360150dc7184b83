// Stand-in for Unity's web request (UnityEngine.WWW): a real HTTP GET, finished within the frame that asks for it
// (the host plays frames faster than real time); written for this project.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        bool done;
        string err, body = string.Empty;

        public WWW(string url)
        {
            var uri = new UriBuilder(url);
            // Unlike Unity, a UNITY_HOSTS entry name=host:port whose name matches the URL host,
            // ignoring case, sends the request to that host and port instead.
            foreach (string entry in (Environment.GetEnvironmentVariable("UNITY_HOSTS") ?? "").Split(','))
            {
                string[] kv = entry.Trim().Split('=', ':');
                if (kv.Length == 3 && string.Equals(kv[0], uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    uri.Host = kv[1];
                    uri.Port = int.Parse(kv[2]);
                }
            }
            Task.Run(() => Get(uri.Uri)).Wait();
        }

        public bool isDone => done;
        public string error => done ? err : null;
        public string text => done ? body : string.Empty;

        async Task Get(Uri uri)
        {
            try
            {
                using (HttpResponseMessage r = await client.GetAsync(uri))
                {
                    body = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                err = (e.InnerException ?? e).Message;
            }
            done = true;
        }
    }
}
