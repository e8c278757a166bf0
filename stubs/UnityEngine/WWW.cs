// Stand-in for the game engine's web requests (UnityEngine.WWW, WWWForm) and, behind them, the game
// server: http://ANY-HOST/PATH?QUERY (or https://) is answered with the file GAME_SERVER_DIR/PATH
// (host and query dropped, a trailing '/' dropped), for GET and POST alike. Each request is printed as
// the server's log: method, address and form fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        readonly byte[] bytes = new byte[0];
        readonly string url;
        static int requests;
        internal readonly int sequence = ++requests;
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(bytes, Path.GetFileName((url ?? "").Split('?')[0].TrimEnd('/'))); } }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Console.WriteLine("[server] " + (form == null ? "GET " : "POST ") + url
                + (form == null ? "" : string.Concat(form.fields.Select(f => " | " + f.Key + "=" + f.Value))));
            string root = Environment.GetEnvironmentVariable("GAME_SERVER_DIR");
            if (string.IsNullOrEmpty(root)) root = Path.Combine(Application.Metadata("CheckoutRoot"), "stubs", "server");
            Uri uri;
            if (!Directory.Exists(root) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                error = "Cannot connect to destination host";
                return;
            }
            string file = Path.Combine(root, Uri.UnescapeDataString(uri.AbsolutePath).Trim('/'));
            if (!File.Exists(file)) { error = "404 Not Found"; return; }
            bytes = File.ReadAllBytes(file);
        }
    }
}
