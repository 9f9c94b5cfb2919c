/*
 * Starts a stub verification server as a mono process on a free loopback port and points the
 * process-wide default web proxy at it. Dispose restores the proxy and stops the process; xUnit
 * calls it after each test. The collection turns off parallel runs, so no other test in it sends
 * requests while the proxy is swapped. The test expects every online call to be refused and the
 * installation to stay in trial.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.OnlineVerify;
using Xunit;

namespace Tests.ServerCommonLibrary
{
    [CollectionDefinition("OnlineVerify", DisableParallelization = true)]
    public class OnlineVerifyCollection
    {
    }

    /// <summary>
    /// The online verification, reached as the web application reaches it (through its proxy
    /// setting), against the verification server's stand-in, which refuses. The proxy is the
    /// process's, so these run alone.
    /// </summary>
    [Collection("OnlineVerify")]
    public class OnlineVerifyTests : IDisposable
    {
        private readonly Process server;
        /// <summary>
        /// The previous proxy is captured when the field is set, before the constructor replaces
        /// it, so Dispose can put it back.
        /// </summary>
        private readonly IWebProxy proxy = WebRequest.DefaultWebProxy;

        public OnlineVerifyTests()
        {
            int port = FreePort();
            string exe = Path.Combine(RepoRoot(), "stubs", "OnlineVerify", "bin", "OnlineVerify.exe");
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port) { UseShellExecute = false, RedirectStandardOutput = true });
            // Polls up to 100 times, 100 ms apart, which is about ten seconds. If the stub never
            // listens, the test goes on anyway.
            for (int i = 0; i < 100 && !Listening(port); i++)
                Thread.Sleep(100);
            // The false argument keeps loopback requests going through the proxy too.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port, false);
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = proxy;
            // Kill is called only if the process is still running.
            if (!server.HasExited)
                server.Kill();
            server.Dispose();
        }

        [Fact]
        public void InstallationStaysUnregisteredAndInTrial()
        {
            IHashObject info = OnlineVerifier.GetRegisterInfo();
            Assert.Equal(OnlineVerifier.VerifyResult.NotFound, info["result"]);
            Assert.Equal(0, OnlineVerifier.RegFlag);
            Assert.True(SysDef.IsTrial);

            var registration = new HashObject();
            registration["company"] = "测试公司";
            // A refused new registration gives a return code of -1.
            Assert.Equal(-1, OnlineVerifier.NewRegister(registration)["retCode"]);
            string errMsg = "";
            Assert.False(OnlineVerifier.BindDogNo("D0001", "V0001", ref errMsg));
            Assert.NotEqual("", errMsg);
            Assert.False(OnlineVerifier.GetCertInfo());
            Assert.Equal("", OnlineVerifier.CertCode);
        }

        private static string RepoRoot([CallerFilePath] string source = "")
        {
            // CallerFilePath gives this source file's path at compile time, and two folders up
            // from it is the repository root.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port. The port is read and the listener
            // stopped, so the stub can bind to it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static bool Listening(int port)
        {
            try
            {
                using (var client = new TcpClient())
                {
                    // A successful connect means the stub accepts connections; a SocketException
                    // means it is not listening yet.
                    client.Connect(IPAddress.Loopback, port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
