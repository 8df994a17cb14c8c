/*
 * Tests REM181 connector pieces with no device attached. Command codes travel as two ASCII hex
 * characters and map back to the enum, and unknown or malformed codes map to UnSupported. .tfcfg
 * XML is parsed, or refused with FormatException. Connector settings round-trip through XML, and a
 * key operation on a reader that was never opened reports through MifareResult before the call
 * returns.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using APS.SDK;
using REM181USBConnector;
using Xunit;
using static REM181USBConnector.MicroreaderCommunication;

namespace Rem181Tests
{
    public class Rem181Tests
    {
        private static byte[] Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        [Fact]
        public void CommandTravelsAsTwoHexCharacters()
        {
            // The enum value goes out as two ASCII hex digits, and parsing those digits gives back
            // the same member.
            Assert.Equal(Ascii("05"), GetCommandTypeToRaw((byte)CommandType.ReleaseAPSKey));
            Assert.Equal(CommandType.ReleaseAPSKey, GetCommandTypeFromRaw(Ascii("05")));
        }

        /// <summary>
        /// A value with no member, a single character and two non-hex characters all map to
        /// UnSupported instead of throwing.
        /// </summary>
        [Theory]
        [InlineData("7F")]
        [InlineData("0")]
        [InlineData("\0\0")]
        public void UnknownCommandIsUnSupported(string raw)
        {
            Assert.Equal(CommandType.UnSupported, GetCommandTypeFromRaw(Ascii(raw)));
        }

        [Fact]
        public void TfcfgFileIsRead()
        {
            XmlDocument document = new XmlDocument();
            // The sample file sits next to the test binaries; its serial number is compared as
            // eight upper-case hex digits.
            document.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reader001A2B3C.tfcfg"));
            TFCFG tfcfg = new TFCFG();
            tfcfg.FromXmlDocument(document);
            Assert.Equal("001A2B3C", tfcfg.SerialNumber.ToString("X8"));
            Assert.Equal("Entrance", tfcfg.Description);
            Assert.Equal(new byte[] { 0x0A, 0x0B, 0x0C, 0xFF }, tfcfg.Configuration);
        }

        /// <summary>
        /// Refused inputs are a root element other than TFCFG, a serial number that is not hex, and
        /// a configuration with an odd number of hex digits.
        /// </summary>
        [Theory]
        [InlineData("<Config><SerialNumber>1</SerialNumber><Description/><Configuration>00</Configuration></Config>")]
        [InlineData("<TFCFG><SerialNumber>XYZ</SerialNumber><Description/><Configuration>00</Configuration></TFCFG>")]
        [InlineData("<TFCFG><SerialNumber>1</SerialNumber><Description/><Configuration>0A0</Configuration></TFCFG>")]
        public void MalformedTfcfgIsRefused(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            Assert.Throws<FormatException>(() => new TFCFG().FromXmlDocument(document));
        }

        [Fact]
        public void SettingsAreSavedAndLoaded()
        {
            REM181USBSerialConnector connector = new REM181USBSerialConnector { COMPort = "COM7" };
            connector.Filter.Enabled = true;
            connector.Filter.FirstBit = 1;
            connector.Filter.BitCount = 16;
            XmlDocument document = new XmlDocument();
            // The saved element is named after the type, and LoadFromXml reads it straight into a
            // new connector.
            XmlElement element = connector.SaveToXml(document);

            REM181USBSerialConnector loaded = new REM181USBSerialConnector();
            loaded.LoadFromXml(element);
            Assert.Equal("REM181USBSerialConnector", element.Name);
            Assert.Equal("COM7", loaded.PortName);
            // ConfigurationInfo shows the filter as FirstBit to FirstBit plus BitCount minus one:
            // 1 and 16 give bits 1-16.
            Assert.Equal("COMPort = COM7, Filter = bits 1-16", loaded.ConfigurationInfo);
        }

        [Fact]
        public void KeyOperationOnClosedReaderFailsAtOnce()
        {
            REM181USBSerialConnector connector = new REM181USBSerialConnector();
            string result = null;
            // The handler's uid, command and value are joined into one string so a single
            // assertion checks all three.
            connector.MifareResult += (sender, uid, command, value) => result = BitConverter.ToString(uid) + " " + command + " " + value;
            connector.ReleaseAPSKey(new byte[] { 0xA1, 0xB2 });
            // With no port open, MifareResult has already fired when ReleaseAPSKey returns,
            // carrying the UID, command 6 and value 255.
            Assert.Equal("A1-B2 6 255", result);
        }
    }
}
