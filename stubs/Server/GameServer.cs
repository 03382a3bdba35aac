// Stand-in for the game's servers, on 127.0.0.1: the config server (GameConfig.serverUrl), which
// serves the config and localization files from a folder, and the cloud save server
// (CloudSave_Config.URLtoServer, at CloudSaveUrl), which answers the actions that ServerWWW and the
// cloud save's own object post, RESULT first, and keeps its accounts: each one's password, save and
// settings, by the form's Mail field that names the user, in the folder's cloudsave.json (a list of
// [mail, field, value]), read again when it starts. The Mail and Password fields come
// AES-encrypted with the key and IV that the game shares with it; the Password field with its own
// IV before it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace Server
{
    public class GameServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string folder, file;
        readonly Thread thread;
        readonly byte[] aesKey, aesIV;

        /// Starts serving the folder's files at Url on a free port of this machine; the cloud save
        /// server decrypts with the shared key and IV.
        public GameServer(string folder, string aesKey, string aesIV)
        {
            this.folder = Path.GetFullPath(folder);
            this.aesKey = Encoding.UTF8.GetBytes(aesKey);
            this.aesIV = Encoding.UTF8.GetBytes(aesIV);
            file = Path.Combine(this.folder, "cloudsave.json");
            if (File.Exists(file))
                foreach (string[] h in JsonSerializer.Deserialize<string[][]>(File.ReadAllText(file))) held[(h[0], h[1])] = h[2];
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
        readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        int posts;

        /// The requests posted to the cloud save server so far.
        public int Posts { get { return posts; } }

        /// What a user (the Mail field as posted) last set of a field, e.g. "Newsletter"; null if nothing.
        public string Held(string mail, string field)
        {
            lock (held) return held.GetValueOrDefault((mail, field));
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
            form.TryGetValue("Mail", out string mail);
            string answer;
            lock (held)
            {
                answer = Act(action, mail, form);
                File.WriteAllText(file, JsonSerializer.Serialize(held.Select(h => new[] { h.Key.Item1, h.Key.Item2, h.Value })));
            }
            if (answer == null) Reply(c, 400, "error: no action " + action);
            else Reply(c, 200, answer);
        }

        /// The reply to an action of the cloud save server: a RESULT tag, OK or what went wrong,
        /// and the tags that the action gives; null for an action it doesn't know.
        string Act(string action, string mail, Dictionary<string, string> form)
        {
            string password = held.GetValueOrDefault((mail, "Password"));
            switch (action)
            {
                case "Register":
                    if (password != null) return "<RESULT>MailUsed</RESULT>";
                    held[(mail, "Password")] = Decrypt(form["Password"], true);
                    return "<RESULT>OK</RESULT>";
                case "Login":
                    if (password == null) return "<RESULT>UnknownMail</RESULT>";
                    if (password != Decrypt(form["Password"], true)) return "<RESULT>WrongPassword</RESULT>";
                    string sid = Guid.NewGuid().ToString("N");
                    sessions[sid] = mail;
                    return "<RESULT>OK</RESULT><SID>" + sid + "</SID><NAME>" + Decrypt(mail, false).Split('@')[0] +
                        "</NAME><NEWSLETTER>" + (held.GetValueOrDefault((mail, "Newsletter")) ?? "0") + "</NEWSLETTER>";
                case "SetNewsletter":
                    held[(mail, "Newsletter")] = form["Newsletter"];
                    return "<RESULT>OK</RESULT>";
                case "GetSave":
                case "SetSave":
                    if (!sessions.TryGetValue(form["SID"], out string user)) return "<RESULT>NotLoggedIn</RESULT>";
                    string save = "Save " + form["SaveName"];
                    if (action == "SetSave") held[(user, save)] = form["Save"];
                    return "<RESULT>OK</RESULT><SAVE>" + held.GetValueOrDefault((user, save)) + "</SAVE>";
            }
            return null;
        }

        string Decrypt(string text, bool ivBefore)
        {
            byte[] data = Convert.FromBase64String(text);
            using Aes aes = Aes.Create();
            aes.Key = aesKey;
            aes.IV = ivBefore ? data[..16] : aesIV;
            int start = ivBefore ? 16 : 0;
            return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, start, data.Length - start));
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
