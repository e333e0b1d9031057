using Metro_Alert.Properties;
using Metro_Alert.Util;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Metro_Alert.Tests
{
    /// <summary>The stand-in messenger server, started once on a free loopback port.</summary>
    static class StandIn
    {
        public static readonly string Address = "http://127.0.0.1:" + FreePort();

        static StandIn()
        {
            new MessengerServer.MessengerServer(Address + "/").Start();
        }

        /// <summary>Points the client at the stand-in with nobody signed in, as the program starts.</summary>
        public static void Use()
        {
            Settings.Default["ApiAddress"] = Address;
            Settings.Default["WeldelioApiAddress"] = Address;
            MetroAlert.IsWeldelio = false;
            MetroAlert.UseProxy = false;
            MetroAlert.UserId = -1;
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Answers the one request that the call makes on a port of its own with "{}", and returns
        /// that request's first line.
        /// </summary>
        public static string RequestLineOf(int port, Action call)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            try
            {
                Task<TcpClient> accepted = listener.AcceptTcpClientAsync();
                call();
                Assert.True(accepted.Wait(10000), "no request came");
                using (TcpClient client = accepted.Result)
                {
                    StreamReader reader = new StreamReader(client.GetStream());
                    string line = reader.ReadLine();
                    while (reader.ReadLine() != "")
                    {
                    }
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\n{}");
                    client.GetStream().Write(reply, 0, reply.Length);
                    return line;
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>Starts a client call and returns what it hands its delegate.</summary>
        public static object Wait(Action<Action<object>> call)
        {
            TaskCompletionSource<object> done = new TaskCompletionSource<object>();
            call(value => done.TrySetResult(value));
            Assert.True(Ui.WaitFor(() => done.Task.IsCompleted), "the client called no delegate");
            return done.Task.Result;
        }
    }
}
