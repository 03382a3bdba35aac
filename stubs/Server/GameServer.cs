// Stand-in for the game's servers, on 127.0.0.1: the config server (GameConfig.serverUrl), which
// serves the config and localization files from a folder, and the cloud save server
// (CloudSave_Config.URLtoServer, at CloudSaveUrl), which answers the actions that ServerWWW posts
// and keeps what each user set, by the form's Mail field that names the user.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    public class GameServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string folder;
        readonly Thread thread;

        /// Starts serving the folder's files at Url on a free port of this machine.
        public GameServer(string folder)
        {
            this.folder = Path.GetFullPath(folder);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public string Url { get; }

        /// The cloud save server's address.
        public string CloudSaveUrl { get { return Url + "/cloudsave"; } }

        readonly Dictionary<(string, string), string> held = new Dictionary<(string, string), string>();
        int posts;

        /// The requests posted to the cloud save server so far.
        public int Posts { get { return posts; } }

        /// What a user (the Mail field as posted) last set of a field, e.g. "Newsletter"; null if nothing.
        public string Held(string mail, string field)
        {
            lock (held) return held.TryGetValue((mail, field), out string v) ? v : null;
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try
                {
                    c = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(c);
                }
                catch (Exception e)
                {
                    Reply(c, 500, e.Message);
                }
            }
        }

        void Answer(HttpListenerContext c)
        {
            if (c.Request.HttpMethod == "GET")
            {
                string path = Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/')));
                if (path.StartsWith(folder) && File.Exists(path)) Reply(c, 200, File.ReadAllText(path));
                else Reply(c, 404, "Not Found");
                return;
            }
            if (c.Request.Url.AbsolutePath != "/cloudsave")
            {
                Reply(c, 404, "Not Found");
                return;
            }
            Interlocked.Increment(ref posts);
            var form = new Dictionary<string, string>();
            foreach (string pair in new StreamReader(c.Request.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            form.TryGetValue("Action", out string action);
            if (action == "SetNewsletter" && form.TryGetValue("Mail", out string mail) && form.TryGetValue("Newsletter", out string agree))
            {
                lock (held) held[(mail, "Newsletter")] = agree;
                Reply(c, 200, "<RESULT>OK</RESULT>");
                return;
            }
            Reply(c, 400, "error: no action " + action);
        }

        static void Reply(HttpListenerContext c, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            c.Response.StatusCode = status;
            c.Response.ContentType = "text/plain; charset=utf-8";
            c.Response.ContentLength64 = bytes.Length;
            c.Response.OutputStream.Write(bytes, 0, bytes.Length);
            c.Response.Close();
        }

        public void Dispose()
        {
            listener.Stop();
            listener.Close();
        }
    }
}
