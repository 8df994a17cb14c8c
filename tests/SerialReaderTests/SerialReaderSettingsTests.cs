/*
 * Tests serial-port reader connectors as the server and its settings window use them. Each
 * connector's settings are saved to XML, loaded into a new instance created by reflection, and
 * saved again to show that nothing is lost. Each settings panel is shown on a form to check that
 * the COM-port combo box keeps the configured port or takes a picked one. Connectors built without
 * a filter, and the OCR and USBREM02 panels' controls, are checked against the connector's
 * properties.
 */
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
        /// <summary>
        /// The connectors carry non-default settings, so a fresh instance saves different XML and
        /// the round trip below has something to prove.
        /// </summary>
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

            // Created through its parameterless constructor, as the server does from the element
            // name.
            XmlLoadSave loaded = (XmlLoadSave)Activator.CreateInstance(connector.GetType());
            // Guards the test: if the defaults already matched, equal XML after loading would
            // prove nothing.
            Assert.NotEqual(saved.OuterXml, loaded.SaveToXml(document).OuterXml);
            loaded.LoadFromXml(saved);

            // Saving again after LoadFromXml must reproduce the original element exactly.
            Assert.Equal(saved.OuterXml, loaded.SaveToXml(document).OuterXml);
            Assert.Equal("COM7", ((ISerialPortConnector)loaded).PortName);
            Assert.Equal(((ILocalReader)connector).ConfigurationInfo, ((ILocalReader)loaded).ConfigurationInfo);
        }

        /// <summary>
        /// Controls.Find searches child controls at every depth; the first match is taken, and an
        /// empty result throws on the index.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Every connector here that has a settings panel, each preset to COM7, a port that need
        /// not exist on the machine.
        /// </summary>
        public static IEnumerable<object[]> SettingPanels()
        {
            yield return new object[] { new UB2100SerialConnector.UB2100SerialConnector { COMPort = "COM7" } };
            yield return new object[] { new IDReaderSerialConnector.IDReaderSerialConnector { COMPort = "COM7" } };
            yield return new object[] { new MREM21SerialConnector.MREM21SerialConnector { COMPort = "COM7" } };
            yield return new object[] { new R1USerialConnector.R1USerialConnector { COMPort = "COM7" } };
            yield return new object[] { new OCR31xSerialConnector.OCR31xSerialConnector { COMPort = "COM7" } };
            yield return new object[] { new REM181USBConnector.REM181USBSerialConnector { COMPort = "COM7" } };
            yield return new object[] { new USBREM02SerialConnector.USBREM02SerialConnector { COMPort = "COM7" } };
        }

        /// <summary>
        /// Opening the port list refills it from the ports present; closing it without a choice
        /// keeps the configured port, and a port picked from it is taken.
        /// </summary>
        [Theory]
        [MemberData(nameof(SettingPanels))]
        public void PortListOpenedWithoutAChoiceKeepsThePort(ILocalReader connector)
        {
            using (Form form = new Form())
            {
                // The panel sits on a shown form so the combo box's drop-down opens and closes as
                // it does in the settings window.
                form.Controls.Add(connector.SettingControl);
                form.Show();
                // The panels name it comboBoxCOMport or comboBoxCOMPort; Find ignores the case.
                ComboBox ports = Find<ComboBox>(connector.SettingControl, "comboBoxCOMport");

                // Opening refills the list from the ports present. Closing it with no choice must
                // leave PortName at COM7, even when COM7 is not listed.
                ports.DroppedDown = true;
                ports.DroppedDown = false;

                Assert.Equal("COM7", ((ISerialPortConnector)connector).PortName);

                // A port picked from the list is taken.
                if (ports.Items.Count > 0)
                {
                    // This runs only when a port exists, because index 0 of an empty list would
                    // throw.
                    ports.SelectedIndex = 0;
                    Assert.Equal(ports.Items[0], ((ISerialPortConnector)connector).PortName);
                }
            }
        }

        /// <summary>
        /// The filter may be left out when a reader is built in code.
        /// </summary>
        [Fact]
        public void ReadersBuiltWithoutAFilterDescribeTheirPort()
        {
            // With a null filter, ConfigurationInfo keeps the port and its separator and has an
            // empty filter part.
            Assert.Equal("COMPort = COM7, ", new UB2100SerialConnector.UB2100SerialConnector("COM7", null).ConfigurationInfo);
            Assert.Equal("COMPort = COM7, ", new IDReaderSerialConnector.IDReaderSerialConnector("COM7", null).ConfigurationInfo);
            Assert.Equal("COMPort = COM7, ", new MREM21SerialConnector.MREM21SerialConnector("COM7", null).ConfigurationInfo);
            Assert.Equal("COMPort = COM7, ", new R1USerialConnector.R1USerialConnector("COM7", null).ConfigurationInfo);
        }

        [Fact]
        public void OcrSettingControlEditsItsConnector()
        {
            OCR31xSerialConnector.OCR31xSerialConnector connector = new OCR31xSerialConnector.OCR31xSerialConnector();
            Control control = connector.SettingControl;

            // Setting Text and Checked on the panel's controls must update the connector at once,
            // with no separate save step.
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
            // checkBoxEnabled drives Filter.Enabled on the connector's filter.
            Find<CheckBox>(control, "checkBoxEnabled").Checked = true;

            Assert.Equal("COM5", connector.COMPort);
            Assert.True(connector.Filter.Enabled);
        }
    }
}
