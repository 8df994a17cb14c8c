using System;
using System.Globalization;
using System.Xml;
using REM181USBConnector;

namespace APS.SDK
{
    /// <summary>
    /// A reader configuration file (*.tfcfg) made for one REM181.USB reader. The document is
    /// one TFCFG element with three children:
    /// &lt;TFCFG&gt;
    ///   &lt;SerialNumber&gt;001A2B3C&lt;/SerialNumber&gt;   the reader's serial number, hex
    ///   &lt;Description&gt;Entrance&lt;/Description&gt;     free text
    ///   &lt;Configuration&gt;0A0B0C&lt;/Configuration&gt;   the configuration bytes, hex text
    /// &lt;/TFCFG&gt;
    /// </summary>
    public class TFCFG
    {
        private uint _serialNumber;
        private string _description = string.Empty;
        private byte[] _configuration = new byte[0];

        /// <summary>
        /// Serial number of the reader the file is made for
        /// </summary>
        public uint SerialNumber
        {
            get { return _serialNumber; }
        }

        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Configuration bytes the reader takes
        /// </summary>
        public byte[] Configuration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// Reads the file's values. A document of another layout, a serial number that is not
        /// hex or a configuration that is not whole hex bytes is refused with a FormatException.
        /// </summary>
        public void FromXmlDocument(XmlDocument document)
        {
            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != "TFCFG" || root["SerialNumber"] == null || root["Description"] == null || root["Configuration"] == null)
            {
                throw new FormatException("The document is not a TFCFG file.");
            }
            string serialNumber = root["SerialNumber"].InnerText.Trim();
            string configuration = root["Configuration"].InnerText.Trim();
            byte[] bytes = REM181USBSerialConnector.FromHex(configuration);
            uint number;
            if (!uint.TryParse(serialNumber, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number) || bytes.Length * 2 != configuration.Length)
            {
                throw new FormatException("The TFCFG file holds a bad serial number or configuration.");
            }
            _serialNumber = number;
            _description = root["Description"].InnerText;
            _configuration = bytes;
        }
    }
}
