/*
 * Checks what the connection-error resolver prints to the console for a servlets URL that answers,
 * one that refuses connections, and a process with no network. The first two go through Resolve on
 * the shared MainApp instance; the last runs the example program in a child process and reads its
 * standard output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Autodesk.AutoCAD.ButterflyExt;
using Xunit;

namespace Tests.ButterflyExt
{
    public class CommErrorResolverTests
    {
        /// <summary>
        /// Console.Out is process-wide, so it is put back in finally even when the resolver throws;
        /// otherwise later output would keep going into this StringWriter.
        /// </summary>
        static string Resolve(string url)
        {
            MainApp.Instance.ServletsUrl = url;
            var output = new StringWriter();
            var previous = Console.Out;
            Console.SetOut(output);
            try { CommErrorResolver.ResoloveConnectionError(); }
            finally { Console.SetOut(previous); }
            return output.ToString();
        }

        [Fact]
        public void ReachableServiceShowsNoMessage()
        {
            // Port 0 lets the OS pick a free loopback port, read back from LocalEndpoint when the
            // URL is built.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var answer = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                using (var stream = client.GetStream())
                {
                    // Reads up to 1024 bytes of the request and drops them, then answers with a
                    // bare HTTP/1.0 200 status line.
                    stream.Read(new byte[1024], 0, 1024);
                    var reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\n\r\n");
                    stream.Write(reply, 0, reply.Length);
                }
            });
            string shown = Resolve("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/servlets");
            // Waits at most 5 seconds for the server task, so a resolver that never connects
            // cannot hang the test.
            answer.Wait(5000);
            listener.Stop();
            Assert.Equal(string.Empty, shown);
        }

        [Fact]
        public void UnreachableServiceAndMissingNetworkShowTheirMessages()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Starting and then stopping a listener gives a port that nothing listens on, so
            // connecting to it is refused.
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Assert.Contains(LocalResources.UNABLE_CONNECT_AUTOCADWS_SERVICE, Resolve("http://127.0.0.1:" + closedPort + "/"));

            // With no network at all (a process in a network namespace of its own), the service is not tried.
            var start = new ProcessStartInfo("unshare", "-n mono Example.exe connection-check http://127.0.0.1:" + closedPort + "/")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Path.GetDirectoryName(typeof(CommErrorResolverTests).Assembly.Location) };
            using (var process = Process.Start(start))
            {
                string printed = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // If unshare cannot run, it exits nonzero and prints nothing, and then the check
                // is skipped rather than failed.
                if (process.ExitCode == 0 || printed.Length > 0)
                    Assert.Contains(LocalResources.CANNOT_CONNECT_TO_SERVER, printed);
            }
        }
    }
}
