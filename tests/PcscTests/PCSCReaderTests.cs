using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using RALLARIO.LocalReader.Base;
using RALLARIO.PCSC;
using Xunit;

namespace PcscTests
{
    /// <summary>
    /// Needs pcscd running with vsmartcard's vpcd driver (reader "Virtual PCD 00 00"); the card is
    /// the VirtualCard stand-in, started here.
    /// </summary>
    public class PCSCReaderTests
    {
        const string VirtualReader = "Virtual PCD 00 00";

        [Fact]
        public void ListReaders_FindsVirtualReader()
        {
            Assert.Contains(VirtualReader, PCSCReader.ListReaders(SCOPE.User));
        }

        // Mifare has its own filter (bits 8-23), iClass has none and takes Any's (bits 0-7).
        [Theory]
        [InlineData("3B8F8001804F0CA000000306030001000000006A", CardTypes.Mifare, 0xB2C3UL)]
        [InlineData("3B8F8001804F0CA0000003060A001A0000000078", CardTypes.iClass, 0xD4UL)]
        public void Card_RaisesOneEventThroughItsTypeFilter(string atr, CardTypes cardType, ulong cardId)
        {
            PCSCReader reader = new PCSCReader();
            reader.Reader = VirtualReader;
            reader.AdvancedFilters.Add(CardTypes.Any, new ProxFilter { Enabled = true, FirstBit = 0, BitCount = 8 });
            reader.AdvancedFilters.Add(CardTypes.Mifare, new ProxFilter { Enabled = true, FirstBit = 8, BitCount = 16 });
            List<CardEventArgs> cards = new List<CardEventArgs>();
            reader.OnCard += (sender, e) => { lock (cards) cards.Add(e); };
            reader.Open();
            Process card = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} 04A1B2C3D4", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VirtualCard.exe"), atr)) { UseShellExecute = false });
            try
            {
                for (int i = 0; i < 100 && cards.Count == 0; i++)
                {
                    Thread.Sleep(100);
                }
                // The card stays on the reader: no second event.
                Thread.Sleep(1500);
            }
            finally
            {
                card.Kill();
                card.WaitForExit();
                reader.Close();
                // pcscd looks for the card every 400 ms: the next test's reader must not find this one.
                Thread.Sleep(1000);
            }
            CardEventArgs read = Assert.Single(cards);
            Assert.Equal(cardType, read.CardType);
            Assert.Equal(cardId, read.CardId);
        }

        [Fact]
        public void Open_UnknownReader_ThrowsWithReaderName()
        {
            PCSCReader reader = new PCSCReader();
            reader.Reader = "No Such Reader 00 00";
            Exception ex = Assert.ThrowsAny<Exception>(() => reader.Open());
            Assert.Contains("No Such Reader 00 00", ex.Message);
        }
    }
}
