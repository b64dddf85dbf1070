using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Xunit;

namespace DotBBS.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/) with a fresh database at the port of the config's SqlConnString,
    /// and plays the web host's part: an application path, and an HttpContext with a session for each test.
    /// </summary>
    public class StandIn : IDisposable
    {
        private readonly Process server;

        public StandIn()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "DotBBS.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            // the application's root is the test folder, whose Web.config the library reads
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".hostingVirtualPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            Request();
            string conn = ConfigurationManager.ConnectionStrings["SqlConnString"].ConnectionString;
            int port = int.Parse(Regex.Match(conn, @"127\.0\.0\.1,(\d+)").Groups[1].Value);
            using (TcpClient probe = new TcpClient())
            {
                try { probe.Connect("127.0.0.1", port); throw new InvalidOperationException("port " + port + " is taken"); }
                catch (SocketException) { }
            }
            server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --schema \"{2}\"",
                Path.Combine(root, "stubs/SqlServerStandIn/bin/Debug/net48/SqlServerStandIn.exe"), port, Path.Combine(root, "DotBBS.Data/DotBBS.sql")))
            { UseShellExecute = false, RedirectStandardOutput = true });
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null && !line.StartsWith("listening")) { }
            if (line == null)
            {
                throw new InvalidOperationException("the stand-in did not start");
            }
        }

        /// <summary>
        /// A new request for the page at path, with an empty session, as HttpContext.Current.
        /// </summary>
        public static HttpContext Request(string path = "/Default.aspx")
        {
            HttpContext ctx = new HttpContext(new HttpRequest("", "http://localhost" + path, ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(ctx, new HttpSessionStateContainer(Guid.NewGuid().ToString("N"),
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = ctx;
            return ctx;
        }

        public void Dispose()
        {
            if (!server.HasExited)
            {
                server.Kill();
            }
            server.WaitForExit();
        }
    }

    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<StandIn> { }
}
