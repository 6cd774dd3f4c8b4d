// Stand-in for the vendor's servers (account API, file downloads, usage events) over HttpListener on
// 127.0.0.1. Each part maps its routes in its own partial file; state is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace StandInServer
{
    /// <summary>
    /// The server: a route table of (method, path prefix, handler) over one HttpListener.
    /// </summary>
    public partial class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<(string Method, string Prefix, Action<HttpListenerContext, string> Handler)> routes = new List<(string, string, Action<HttpListenerContext, string>)>();

        public int Port { get; }

        /// <summary>
        /// e.g. http://127.0.0.1:5080
        /// </summary>
        public string BaseUrl => "http://127.0.0.1:" + Port;

        private Server(int port)
        {
            Port = port;
            MapAccountApi();
            MapDownloads();
            // The program's usage events (GAHelper), posted as a form: printed, not kept.
            Map("POST", "collect", (context, rest) =>
            {
                var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                Console.WriteLine("Usage event: " + form["ec"] + " / " + form["ea"] + " / " + form["el"]);
                Reply(context, new byte[0], "text/plain");
            });
        }

        /// <summary>
        /// Hook for the model-download routes, written in their own partial file.
        /// </summary>
        partial void MapDownloads();

        /// <summary>
        /// Starts a server on the port (0 takes a free loopback port) and returns at once.
        /// </summary>
        public static Server Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var server = new Server(port);
            server.listener.Prefixes.Add(server.BaseUrl + "/");
            server.listener.Start();
            Task.Run(server.Listen);
            return server;
        }

        public void Stop()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }
        }

        public void Dispose()
        {
            Stop();
            listener.Close();
        }

        /// <summary>
        /// Routes requests whose path (without the leading slash and the query) starts with the
        /// prefix; the handler gets the rest of the path. The first match wins.
        /// </summary>
        public void Map(string method, string prefix, Action<HttpListenerContext, string> handler)
        {
            routes.Add((method, prefix, handler));
        }

        /// <summary>
        /// Writes the body and closes the response.
        /// </summary>
        public static void Reply(HttpListenerContext context, byte[] body, string contentType, int status = 200)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Writes {code, msg, data} as the account API answers.
        /// </summary>
        public static void ReplyJson(HttpListenerContext context, int code, object data, string msg = "")
        {
            var json = JsonSerializer.Serialize(new { code, msg, data });
            Reply(context, Encoding.UTF8.GetBytes(json), "application/json");
        }

        private async Task Listen()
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
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                foreach (var route in routes)
                {
                    if (route.Method == context.Request.HttpMethod && path.StartsWith(route.Prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        route.Handler(context, path.Substring(route.Prefix.Length));
                        return;
                    }
                }
                Reply(context, Encoding.UTF8.GetBytes("not found"), "text/plain", 404);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Request failed: " + ex.Message);
                try
                {
                    Reply(context, Encoding.UTF8.GetBytes(ex.Message), "text/plain", 500);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
