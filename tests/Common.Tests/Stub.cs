/*
 * Gets a free loopback port by binding a listener to port 0 and releasing it, finds the stubs
 * folder by walking up from the base directory, starts the named script under python3 with the
 * port as its argument, and returns once a TCP connect succeeds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Common.Tests
{
    /// <summary>
    /// Starts one of the stand-ins in stubs/ on a free port of 127.0.0.1 and stops it when disposed.
    /// </summary>
    public class Stub : IDisposable
    {
        public readonly int Port;
        private readonly Process process;

        public Stub(string script)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                // Trimming the slash makes GetDirectoryName go up one level instead of only
                // removing the trailing separator.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            process = Process.Start(new ProcessStartInfo("python3", Path.Combine(dir, "stubs", script) + " " + Port) { UseShellExecute = false });
            for (int i = 0; ; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", Port).Close();
                    return;
                }
                catch (SocketException) when (i < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            // Waiting for exit means the server is gone before the next test starts its own.
            process.Kill();
            process.WaitForExit();
        }
    }
}
