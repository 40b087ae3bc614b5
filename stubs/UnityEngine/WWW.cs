// Stand-in for Unity's WWW: a real HTTP GET, made when the object is created. The setting
// UNITY_HOST_MAP ("host=address:port,...") sends a host that the game's code names to an address
// on this machine, so the game reaches the game-server stand-in.
using System;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url)
        {
            try
            {
                using (HttpResponseMessage r = client.GetAsync(Map(url)).GetAwaiter().GetResult())
                {
                    text = r.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                text = "";
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            isDone = true;
        }

        static string Map(string url)
        {
            UriBuilder b = new UriBuilder(url);
            string map = Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "";
            foreach (string entry in map.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = entry.Split('=');
                if (kv.Length != 2 || !kv[0].Trim().Equals(b.Host, StringComparison.OrdinalIgnoreCase)) continue;
                string[] hp = kv[1].Trim().Split(':');
                b.Host = hp[0];
                if (hp.Length > 1) b.Port = int.Parse(hp[1]);
            }
            return b.Uri.ToString();
        }
    }
}
