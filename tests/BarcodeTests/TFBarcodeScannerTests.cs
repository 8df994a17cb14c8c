using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using CoreScanner;
using RALLARIO.BarcodeReaderConnector;
using RALLARIO.LocalReader.Base;
using Xunit;

namespace BarcodeTests
{
    public class TFBarcodeScannerTests : IDisposable
    {
        /// <summary>
        /// The card whose CardId equals this value ends Scan's wait, so a code that yields no card
        /// needs no timeout to prove it.
        /// </summary>
        const ulong Marker = 4242;
        readonly TFBarcodeScanner _reader = new TFBarcodeScanner();
        /// <summary>
        /// Lets Scan wait for each event with a timeout through TryTake.
        /// </summary>
        readonly BlockingCollection<CardEventArgs> _cards = new BlockingCollection<CardEventArgs>();
        readonly List<string> _messages = new List<string>();

        public TFBarcodeScannerTests()
        {
            // The stand-in's scan channel on a free port, which Open writes back.
            CCoreScannerClass.Port = 0;
            _reader.OnCard += (sender, e) => _cards.Add(e);
            _reader.OnMessage += (sender, message) => _messages.Add(message);
        }

        public void Dispose()
        {
            _reader.Close();
        }

        /// <summary>
        /// Feeds the code and then a marker scan to the stand-in; returns the cards before the marker's.
        /// </summary>
        List<string> Scan(string code)
        {
            using (UdpClient scanner = new UdpClient())
                foreach (string scan in new[] { code, Marker.ToString() })
                    scanner.Send(Encoding.ASCII.GetBytes(scan), scan.Length, "127.0.0.1", CCoreScannerClass.Port);
            List<string> cards = new List<string>();
            // Each TryTake waits up to 5000 ms, so a scanner that raises nothing ends in the
            // TimeoutException below.
            while (_cards.TryTake(out CardEventArgs card, 5000))
            {
                if (card.CardId == Marker)
                    return cards;
                cards.Add($"{card.CardType} {card.CardId}");
            }
            throw new TimeoutException("The marker scan gave no card.");
        }

        [Theory]
        [InlineData("00A1B2C3", "MagStripe32bit 10597059")]
        [InlineData("A1B2C3D4E5F6", "MagStripe48bit 177789161760246")]
        [InlineData("1234567", "OmnikeyBarcode 1234567")]
        [InlineData("ABCXYZ", null)]
        public void ScanGivesCardByCodeLength(string code, string card)
        {
            _reader.Open();

            // A code that gives a card gives exactly one, and ABCXYZ gives none. For example,
            // 00A1B2C3 becomes 0xA1B2C3 = 10597059 as a 32-bit magstripe card.
            Assert.Equal(card == null ? new string[0] : new[] { card }, Scan(code));
            Assert.Empty(_messages);
        }

        [Fact]
        public void CloseReleasesTheScannerSoASecondOpenWorks()
        {
            _reader.Open();
            _reader.Close();
            // The scan after the reopen shows that the second Open listens again and does not fail
            // on the channel the first Open held.
            _reader.Open();

            Assert.Equal(new[] { "MagStripe32bit 10597059" }, Scan("00A1B2C3"));
            Assert.Empty(_messages);
        }
    }
}
