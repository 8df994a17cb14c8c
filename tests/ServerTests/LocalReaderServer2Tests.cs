using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RALLARIO.APSLANW;
using RALLARIO.LocalReader.Base;
using RALLARIO.LocalReader.Server;
using RALLARIO.LogFile;
using Xunit;

namespace ServerTests
{
    /// <summary>
    /// The server as the window program drives it. The tests share the server's one configuration
    /// file, so they do not run in parallel.
    /// </summary>
    [Collection("server configuration")]
    public class LocalReaderServer2Tests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port; the APSLANW reader is pointed at whatever
        /// port was chosen.
        /// </summary>
        private readonly TcpListener _reader = new TcpListener(IPAddress.Loopback, 0);
        private readonly LocalReaderServer2 _server = new LocalReaderServer2();
        private readonly List<string> _log = new List<string>();

        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own listener, server
        /// and log.
        /// </summary>
        public LocalReaderServer2Tests()
        {
            _reader.Start();
            _server.IPPort = FreePort();
            _server.OnLogItem += (sender, e) => { lock (_log) _log.Add(e.LogItem.ToString()); };
        }

        public void Dispose()
        {
            _server.Close();
            _reader.Stop();
        }

        /// <summary>
        /// Binds port 0 to learn a free port, then releases it so the server can bind that number
        /// itself.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void AddApslanReader()
        {
            // A new ProxFilter is disabled and leaves card numbers unchanged, as ProxFilterTests
            // shows.
            _server.Readers.Add(new APSLANW(IPAddress.Loopback, ((IPEndPoint)_reader.LocalEndpoint).Port, new ProxFilter()));
        }

        private Socket AcceptReaderLine()
        {
            // Poll takes microseconds: 5,000,000 is 5 s. A reader that never connects then fails
            // the assertion instead of blocking in AcceptSocket.
            Assert.True(_reader.Server.Poll(5000000, SelectMode.SelectRead), "the reader did not connect");
            return _reader.AcceptSocket();
        }

        private Socket ConnectClient(IPAddress from)
        {
            Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            // Binding the local end before connecting picks the source address, so a test can
            // connect from 127.0.0.2.
            client.Bind(new IPEndPoint(from, 0));
            client.Connect(IPAddress.Loopback, _server.IPPort);
            client.ReceiveTimeout = 5000;
            return client;
        }

        private static byte[] ReceiveBytes(Socket client)
        {
            byte[] buffer = new byte[1024];
            // Each reply is expected to arrive in a single Receive of at most 1024 bytes; the
            // buffer is trimmed to the count read.
            int read = client.Receive(buffer);
            Array.Resize(ref buffer, read);
            return buffer;
        }

        private static string Receive(Socket client)
        {
            return Encoding.ASCII.GetString(ReceiveBytes(client));
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Checks every 20 ms for up to 5 s, then asserts once more so a timeout fails on the
            // final state.
            DateTime deadline = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < deadline)
            {
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        [Fact]
        public void ConfigurationIsWrittenAndReadBack()
        {
            AddApslanReader();
            _server.Readers.Add(new UB2100SerialConnector.UB2100SerialConnector("COM7", new ProxFilter { Enabled = true, BitCount = 16 }));
            _server.AllowedClients.Add(IPAddress.Parse("127.0.0.2"));
            _server.ApplicationSetting.Suffix = "0D,0A";
            _server.ApplicationSetting.FitLength = 12;
            // This writes the server's one configuration file; the shared collection puts back the
            // earlier file after the tests.
            _server.WriteConfiguration();

            LocalReaderServer2 loaded = new LocalReaderServer2();
            loaded.ReadConfiguration();

            Assert.Equal(new[] { "APSLANW", "UB2100SerialConnector" }, loaded.Readers.Select(r => r.GetType().Name));
            Assert.Equal(_server.Readers[0].ConfigurationInfo, loaded.Readers[0].ConfigurationInfo);
            // BitCount 16 with FirstBit left at 0 reads back as bits 0-15.
            Assert.Equal("COMPort = COM7, Filter = bits 0-15", loaded.Readers[1].ConfigurationInfo);
            Assert.Equal(_server.IPPort, loaded.IPPort);
            Assert.Equal(new[] { IPAddress.Parse("127.0.0.2") }, loaded.AllowedClients);
            // The suffix "0D,0A" is stored as hex byte values and comes back as CR and LF.
            Assert.Equal(new[] { '\r', '\n' }, loaded.ApplicationSetting.SuffixChars);
            Assert.Equal(12, loaded.ApplicationSetting.FitLength);
        }

        [Fact]
        public void CardFromAReaderReachesTcpClientsAndDataRead()
        {
            AddApslanReader();
            CardEventArgs read = null;
            _server.DataRead += (sender, e) => read = e;
            _server.Open();
            Socket line = AcceptReaderLine();
            Socket client = ConnectClient(IPAddress.Loopback);
            WaitFor(() => _server.ConnectedClients.Count == 1);

            line.Send(Encoding.ASCII.GetBytes("1A2B\r\n"));

            // Clients receive 0x01, "0000", 0x02, the card's hex text and 0x03, and DataRead
            // carries the same card as the number 0x1A2B.
            Assert.Equal("\u00010000\u00021A2B\u0003", Receive(client));
            WaitFor(() => read != null);
            Assert.Equal(0x1A2BUL, read.CardId);
            client.Close();
            line.Close();
        }

        [Theory]
        [InlineData(false)]
        // A reset connection, as when the client's computer drops it
        [InlineData(true)]
        public void ClientThatLeavesIsReportedAndDropped(bool reset)
        {
            _server.Open();
            Socket client = ConnectClient(IPAddress.Loopback);
            WaitFor(() => _server.ConnectedClients.Count == 1);
            string name = client.LocalEndPoint.ToString();

            if (reset)
            {
                // Linger on with a zero timeout makes Close reset the connection instead of
                // closing it normally.
                client.LingerState = new LingerOption(true, 0);
            }
            client.Close();

            // The log names the client by this socket's local end point, which is the address and
            // port the server sees.
            WaitFor(() => { lock (_log) return _log.Any(l => l.Contains("Client " + name + " disconnected")); });
            Assert.Empty(_server.ConnectedClients);
        }

        [Fact]
        public void TcpServerOpenedAgainAfterCloseTakesClients()
        {
            LocalReaderTCPServer server = new LocalReaderTCPServer(_server.IPPort);
            server.Open();
            server.Close();
            server.Open();
            try
            {
                Socket client = ConnectClient(IPAddress.Loopback);
                WaitFor(() => server.ConnectedClients.Count == 1);
                client.Close();
            }
            finally
            {
                server.Close();
            }
        }

        [Fact]
        public void WithRemoteConnectionsOffOnlyLoopbackIsListenedOn()
        {
            _server.RemoteConnectionsEnabled = false;
            _server.Open();

            lock (_log)
            {
                Assert.Equal(new[] { "Listen on 127.0.0.1:" + _server.IPPort }, _log.Where(l => l.Contains("Listen on")).Select(l => l.Substring(l.IndexOf("Listen on"))));
            }
        }

        [Fact]
        public void ClientNotAllowedIsRejectedAndReported()
        {
            _server.RemoteConnectionsEnabled = true;
            _server.Open();

            Socket client = ConnectClient(IPAddress.Parse("127.0.0.2"));

            WaitFor(() => { lock (_log) return _log.Any(l => l.Contains("Client 127.0.0.2:" + ((IPEndPoint)client.LocalEndPoint).Port + " rejected.")); });
            Assert.Empty(_server.ConnectedClients);
            client.Close();
        }

        [Fact]
        public void KeyOperationsWithoutRem181ReaderGetTheFailureReply()
        {
            _server.Open();
            Socket client = ConnectClient(IPAddress.Loopback);
            WaitFor(() => _server.ConnectedClients.Count == 1);

            // ReleaseAPSKey ("05") of UID A1B2C3D4, sector 1 and its key, all as their bytes:
            // the reply has the UID zone's 16 bytes.
            client.Send(new byte[] { 0x02, 0xA1, 0xB2, 0xC3, 0xD4, 0x03, 0x30, 0x35, 0x01, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x04 });
            // The failure reply is 02, the UID's four bytes padded with zeros to 16, 03, the
            // command "05", FF and 04.
            Assert.Equal("02-A1-B2-C3-D4-00-00-00-00-00-00-00-00-00-00-00-00-03-30-35-FF-04", BitConverter.ToString(ReceiveBytes(client)));

            // Command "00" with the same UID and no sector or key gets a reply with no UID part:
            // 02 03, "00", then FF FF FF 04.
            client.Send(new byte[] { 0x02, 0xA1, 0xB2, 0xC3, 0xD4, 0x03, 0x30, 0x30, 0x04 });
            Assert.Equal("02-03-30-30-FF-FF-FF-04", BitConverter.ToString(ReceiveBytes(client)));
            client.Close();
        }

        [Fact]
        public void ReaderWhoseLineDropsIsReopened()
        {
            AddApslanReader();
            _server.Open();

            // Closing the first accepted line drops the reader's connection. The second accept
            // shows the server connected again, and the log shows it asked for a restart.
            AcceptReaderLine().Close();

            AcceptReaderLine().Close();
            lock (_log)
            {
                Assert.Contains(_log, l => l.Contains("Restart requested"));
            }
        }
    }
}
