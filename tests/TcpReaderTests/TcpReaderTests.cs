/*
 * Tests the three TCP card-reader connectors: the access reader, the APSLAN in Wiegand mode and
 * the system reader. Make builds any of them with the same prox filter and a port chosen by the
 * test. Each test starts a loopback listener on a free port, points the reader at it and opens the
 * reader, which connects as a client. The test then feeds raw text through the accepted socket, or
 * closes it, and watches the reader's events. The connectors are also checked for their
 * ConfigurationInfo text when built with no filter.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RALLARIO.LocalReader.Base;
using Xunit;

namespace TcpReaderTests
{
    /// <summary>
    /// A loopback TcpListener plays the reader (or the APS server) each connector connects to.
    /// </summary>
    public class TcpReaderTests
    {
        /// <summary>
        /// Any kind other than "access" or "apslan" falls through to the system reader.
        /// </summary>
        private static ILocalReader Make(string kind, int port)
        {
            // Keeps bits 4-19: 0x12345678 gives 0x4567.
            ProxFilter filter = new ProxFilter { Enabled = true, FirstBit = 4, BitCount = 16 };
            switch (kind)
            {
                case "access":
                    return new IDReaderTCPConnector.IDReaderTCPConnector(IPAddress.Loopback, port, filter);
                case "apslan":
                    return new RALLARIO.APSLANW.APSLANW(IPAddress.Loopback, port, filter);
                default:
                    // The system case of ReaderDataBecomesFilteredCard sends lines for 3,8 and 4,9
                    // before 3,9, so with SystemId 3 and ModuleId 9 only the last line matches
                    // both ids.
                    return new SystemReaderTCPConnector.SystemReaderTCPConnector { IPAddress = IPAddress.Loopback, IPPort = port, SystemId = 3, ModuleId = 9, Filter = filter };
            }
        }

        [Theory]
        [InlineData("access", "[7856341200000000000001XX\n\r", CardTypes.TF_EXACT_FORMAT_ISO)]
        // A short message, or a frame whose number is not hex, comes first and must give no card.
        [InlineData("access", "ERR\n\r[7856341200000000000001XX\n\r", CardTypes.TF_EXACT_FORMAT_ISO)]
        [InlineData("access", "[785634120000000G000001XX\n\r[7856341200000000000001XX\n\r", CardTypes.TF_EXACT_FORMAT_ISO)]
        [InlineData("apslan", "12345678\r\n", CardTypes.Undefined)]
        // Lines of another module and another system come first and must give no card.
        [InlineData("system", "3,8,1111\r\n4,9,2222\r\n3,9,12345678\r\n", CardTypes.Undefined)]
        public void ReaderDataBecomesFilteredCard(string kind, string data, CardTypes type)
        {
            // Port 0 lets the operating system pick a free port, which is read back from
            // LocalEndpoint for the reader.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ILocalReader reader = Make(kind, ((IPEndPoint)listener.LocalEndpoint).Port);
            List<CardEventArgs> cards = new List<CardEventArgs>();
            // OnCard may be raised on the reader's own thread, so the list is locked while it is
            // filled.
            reader.OnCard += (s, e) => { lock (cards) cards.Add(e); };
            reader.Open();
            try
            {
                using (TcpClient peer = listener.AcceptTcpClient())
                {
                    // The data is ASCII, so its character count is also its byte count.
                    peer.GetStream().Write(Encoding.ASCII.GetBytes(data), 0, data.Length);
                    // Polls for up to 100 × 20 ms = 2 s for the first card, then waits 100 ms more
                    // so that a wrong extra card from the leading lines would also arrive and fail
                    // Assert.Single.
                    for (int i = 0; i < 100 && cards.Count == 0; i++)
                        Thread.Sleep(20);
                    Thread.Sleep(100);
                }
            }
            finally
            {
                // Runs even when accept or the write throws, so the reader's connection and the
                // listener never outlive the test.
                reader.Close();
                listener.Stop();
            }
            CardEventArgs card = Assert.Single(cards);
            Assert.Equal(0x4567UL, card.CardId);
            // Only the access reader reports the ISO exact format; the APSLAN and system readers
            // give Undefined.
            Assert.Equal(type, card.CardType);
        }

        /// <summary>
        /// The filter may be left out when a reader is built in code.
        /// </summary>
        [Fact]
        public void ReadersBuiltWithoutAFilterDescribeTheirLine()
        {
            // Passing null for the filter must not throw, and the description then ends after the
            // port with nothing for a filter.
            Assert.Equal("IPAddress = 127.0.0.1, IPPort = 10001, ", new IDReaderTCPConnector.IDReaderTCPConnector(IPAddress.Loopback, 10001, null).ConfigurationInfo);
            Assert.Equal("IPAddress = 127.0.0.1, IPPort = 10001, ", new RALLARIO.APSLANW.APSLANW(IPAddress.Loopback, 10001, null).ConfigurationInfo);
        }

        [Theory]
        [InlineData("access")]
        [InlineData("apslan")]
        [InlineData("system")]
        public void PeerClosingRaisesDoLineRestart(string kind)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ILocalReader reader = Make(kind, ((IPEndPoint)listener.LocalEndpoint).Port);
            // The handler runs on whatever thread notices the closed connection, so an event
            // rather than a flag carries the signal back to the test thread.
            ManualResetEvent restart = new ManualResetEvent(false);
            reader.DoLineRestart += (s, e) => restart.Set();
            reader.Open();
            try
            {
                // Accepting and closing at once makes the reader's peer go away without sending
                // anything; the reader must then ask for a line restart within 2 s.
                listener.AcceptTcpClient().Close();
                Assert.True(restart.WaitOne(2000));
            }
            finally
            {
                reader.Close();
                listener.Stop();
            }
        }
    }
}
