using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.PelneNo;
using Xunit;

namespace SmartBudget.Tests
{
    /// <summary>
    /// One client session for the whole run: APPDATA in a temp folder, the stand-in server on a free
    /// port of 127.0.0.1, and the user config (%APPDATA%\SBD\smartbudget.config) made from the shipped
    /// SmartBudget.exe.config with AppServer pointed at that server.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public SyroNixServer.Server Server { get; private set; }
        public string AppData { get; private set; }
        public string Url { get; private set; }

        public Session()
        {
            AppData = Path.Combine(Path.GetTempPath(), "sbtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(AppData, "SBD"));
            Environment.SetEnvironmentVariable("APPDATA", AppData);

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = SyroNixServer.Server.Start(port, Path.Combine(AppData, "server"));
            Url = string.Format("http://127.0.0.1:{0}/SyroNix.asmx", port);

            WriteUserConfig();
        }

        /// <summary>The user config as shipped (user ivanov), pointed at the server; then loaded.</summary>
        public void WriteUserConfig()
        {
            string config = File.ReadAllText(Path.Combine(Bin, "SmartBudget.exe.config"));
            config = Regex.Replace(config, @"http://127\.0\.0\.1:\d+/SyroNix\.asmx", Url);
            File.WriteAllText(UserConfig, config);
            SmartClientSettings.Load();
        }

        /// <summary>
        /// Background workers report back on the window thread, as under Application.Run; xunit's own
        /// synchronization context would run their completions on another thread.
        /// </summary>
        public static void UseWindowsFormsContext()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public static string Bin { get { return Path.GetDirectoryName(typeof(Session).Assembly.Location); } }

        public string UserConfig { get { return Path.Combine(AppData, "SBD", "smartbudget.config"); } }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("session")]
    public class SessionCollection : ICollectionFixture<Session> { }
}
