using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using RALLARIO.LocalReader.Base;
using RALLARIO.XmlLoadSave;
using Xunit;

namespace SerialReaderTests
{
    public class SerialReaderSettingsTests
    {
        public static IEnumerable<object[]> Connectors()
        {
            yield return new object[] { new UB2100SerialConnector.UB2100SerialConnector("COM7", new ProxFilter { Enabled = true, FirstBit = 1, BitCount = 16 }) };
            yield return new object[] { new OCR31xSerialConnector.OCR31xSerialConnector { COMPort = "COM7", InsertDocumentTypeID = true } };
            yield return new object[] { new USBREM02SerialConnector.USBREM02SerialConnector { COMPort = "COM7", Filter = new ProxFilter { Enabled = true, FirstBit = 1, BitCount = 16 } } };
        }

        /// <summary>
        /// The server saves each reader as an element named after its type and, when loading,
        /// creates the type of that name and loads the element into it.
        /// </summary>
        [Theory]
        [MemberData(nameof(Connectors))]
        public void SavedSettingsLoadIntoAFreshConnector(XmlLoadSave connector)
        {
            XmlDocument document = new XmlDocument();
            XmlElement saved = connector.SaveToXml(document);
            Assert.Equal(connector.GetType().Name, saved.Name);

            XmlLoadSave loaded = (XmlLoadSave)Activator.CreateInstance(connector.GetType());
            Assert.NotEqual(saved.OuterXml, loaded.SaveToXml(document).OuterXml);
            loaded.LoadFromXml(saved);

            Assert.Equal(saved.OuterXml, loaded.SaveToXml(document).OuterXml);
            Assert.Equal("COM7", ((ISerialPortConnector)loaded).PortName);
            Assert.Equal(((ILocalReader)connector).ConfigurationInfo, ((ILocalReader)loaded).ConfigurationInfo);
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void OcrSettingControlEditsItsConnector()
        {
            OCR31xSerialConnector.OCR31xSerialConnector connector = new OCR31xSerialConnector.OCR31xSerialConnector();
            Control control = connector.SettingControl;

            Find<ComboBox>(control, "comboBoxCOMport").Text = "COM5";
            Find<CheckBox>(control, "checkBoxAddDocumentTypeId").Checked = true;

            Assert.Equal("COM5", connector.COMPort);
            Assert.True(connector.InsertDocumentTypeID);
        }

        [Fact]
        public void UsbRem02SettingControlEditsItsConnector()
        {
            USBREM02SerialConnector.USBREM02SerialConnector connector = new USBREM02SerialConnector.USBREM02SerialConnector();
            Control control = connector.SettingControl;

            Find<ComboBox>(control, "comboBoxCOMport").Text = "COM5";
            Find<CheckBox>(control, "checkBoxEnabled").Checked = true;

            Assert.Equal("COM5", connector.COMPort);
            Assert.True(connector.Filter.Enabled);
        }
    }
}
