// Stand-in for the game's servers, on 127.0.0.1: the config server (GameConfig.serverUrl), which
// serves the config and localization files from a folder, and the cloud save server
// (CloudSave_Config.URLtoServer), which answers the actions that ServerWWW posts.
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
            Reply(c, 404, "Not Found");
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
