// Stand-in for the program's application server (SyroNix): the console entry point.
// Usage: mono SyroNixServer.exe <port> [workFolder]
// Listens on http://127.0.0.1:<port>/ ; POST = SOAP 1.1 calls of the proxy PelneNo.Services.SyroNix,
// GET  .../temp/dicts/<user>/<code>_view.zip = the dictionary files PrepareDictionary wrote.
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace SyroNixServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: SyroNixServer.exe <port> [workFolder]");
                return 2;
            }
            var server = Server.Start(port, args.Length > 1 ? args[1] : null);
            Console.WriteLine("SyroNix stand-in listening on {0}, data in {1}", server.Prefix, server.Store.Folder);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            // Ends on a "quit" line on stdin, on Ctrl+C, or when the process is killed; a closed stdin
            // (started with no console) leaves it running.
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    if (line.Trim() == "quit")
                        stop.Set();
            }) { IsBackground = true }.Start();
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }

    /// <summary>The HttpListener loop; a test fixture uses Server.Start(port, folder) and Stop().</summary>
    public sealed class Server
    {
        private HttpListener m_listener;
        public string Prefix { get; private set; }
        public Store Store { get; private set; }
        public Dispatcher Dispatcher { get; private set; }

        /// <summary>Copies data/ to workFolder (a new temp folder when null) and starts listening.</summary>
        public static Server Start(int port, string workFolder)
        {
            string dataDir = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data");
            var store = Store.Create(dataDir, workFolder ?? Path.Combine(Path.GetTempPath(), "syronix-" + Guid.NewGuid().ToString("N")));
            var server = new Server { Store = store, Dispatcher = new Dispatcher(store), Prefix = string.Format("http://127.0.0.1:{0}/", port) };
            server.m_listener = new HttpListener();
            server.m_listener.Prefixes.Add(server.Prefix);
            server.m_listener.Start();
            new Thread(server.Loop) { IsBackground = true, Name = "SyroNix" }.Start();
            return server;
        }

        public void Stop()
        {
            try { m_listener.Stop(); m_listener.Close(); } catch (ObjectDisposedException) { }
        }

        private void Loop()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = m_listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            try
            {
                if (ctx.Request.HttpMethod == "GET")
                    ServeFile(ctx);
                else
                    Dispatcher.Handle(ctx.Request, ctx.Response);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try { ctx.Response.StatusCode = 500; } catch (InvalidOperationException) { }
            }
            finally
            {
                try { ctx.Response.Close(); } catch (Exception) { }
            }
        }

        /// <summary>GET .../temp/dicts/&lt;user&gt;/&lt;file&gt;: a file the server wrote for that user.</summary>
        private void ServeFile(HttpListenerContext ctx)
        {
            string[] parts = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
            int i = Array.IndexOf(parts, "temp");
            string path = null;
            if (i >= 0 && parts.Length == i + 4 && parts[i + 1] == "dicts" && parts[i + 3].IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
                path = Path.Combine(Store.TempDictFolder(Uri.UnescapeDataString(parts[i + 2])), parts[i + 3]);
            if (path == null || !File.Exists(path))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            byte[] bytes = File.ReadAllBytes(path);
            ctx.Response.ContentType = "application/zip";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
