/*
 * Test helpers for the wizard test. Start runs the server entry point on a background thread, on a
 * port picked by FreePort. It then polls that port until it accepts a TCP connection and returns a
 * connection string for it. NewFolder gives each test its own empty temp directory.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CodeGenerator.Tests
{
    static class StandIn
    {
        /// <summary>
        /// Starts the SQL Server stand-in of stubs/ on a free port with the given script and returns
        /// a connection string for it.
        /// </summary>
        public static string Start(string script)
        {
            int port = FreePort();
            // IsBackground means this thread does not keep the test process alive once the test
            // ends.
            new Thread(() => SqlServerStandIn.Program.Main(new[] { port.ToString(), script })) { IsBackground = true }.Start();
            // Polls up to 100 times at 100 ms apart, about 10 seconds. If the port never opens,
            // the loop just ends and the connection string is still returned.
            for (int i = 0; i < 100; i++)
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            return "Data Source=127.0.0.1," + port + ";Initial Catalog=Shop;User ID=sa;Password=any";
        }

        public static int FreePort()
        {
            // Port 0 makes the OS pick an unused port, and stopping the listener releases it for
            // the caller to bind.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
