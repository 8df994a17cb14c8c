/*
 * Edits the settings of a connector. Assigning Connector copies its address, port, system ID and
 * module ID into the text boxes and hands its Filter to the filter control. Each text box's
 * TextChanged handler parses the text, turns the box pink when the text is invalid, and writes
 * valid values straight back to the connector. Edits typed while no connector is set are only
 * checked, never stored.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace SystemReaderTCPConnector
{
    public partial class SystemReaderTCPConnectorSettingControl : UserControl
    {
        private SystemReaderTCPConnector _connector;

        public SystemReaderTCPConnector Connector
        {
            get { return _connector; }
            set
            {
                // The field is set before the text boxes are filled because each Text assignment
                // raises TextChanged, and those handlers write the parsed values back into this
                // connector. The value must not be null, since its properties are read at once.
                _connector = value;
                textBoxIPAddress.Text = _connector.IPAddress.ToString();
                textBoxIPPort.Text = _connector.IPPort.ToString();
                textBoxSystemID.Text = _connector.SystemId.ToString();
                textBoxModuleID.Text = _connector.ModuleId.ToString();
                proxFilterControl1.Filter = _connector.Filter;
            }
        }

        public SystemReaderTCPConnectorSettingControl()
        {
            InitializeComponent();
        }

        public SystemReaderTCPConnectorSettingControl(SystemReaderTCPConnector connector)
            : this()
        {
            Connector = connector;
        }

        private void textBoxIPAddress_TextChanged(object sender, EventArgs e)
        {
            // An invalid address leaves the connector's previous address unchanged; only the
            // colour shows the error.
            if (System.Net.IPAddress.TryParse(textBoxIPAddress.Text, out System.Net.IPAddress ip))
            {
                textBoxIPAddress.BackColor = System.Drawing.SystemColors.Window;
                if (_connector != null)
                    _connector.IPAddress = ip;
            }
            else
            {
                textBoxIPAddress.BackColor = Color.LightPink;
            }
        }

        private void textBoxIPPort_TextChanged(object sender, EventArgs e)
        {
            if (int.TryParse(textBoxIPPort.Text, out int port))
            {
                // Text such as "70000" parses as an int but falls outside 1–65535, so it is marked
                // pink the same way as non-numeric text.
                if (port > 0 && port <= 65535)
                {
                    textBoxIPPort.BackColor = System.Drawing.SystemColors.Window;
                    if (_connector != null)
                        _connector.IPPort = port;
                }
                else
                {
                    textBoxIPPort.BackColor = Color.LightPink;
                }
            }
            else
            {
                textBoxIPPort.BackColor = Color.LightPink;
            }
        }

        private void textBoxSystemID_TextChanged(object sender, System.EventArgs e)
        {
            if (int.TryParse(textBoxSystemID.Text, out int id))
            {
                // The range 1–255 makes the byte cast below lossless. For example, "0" and "256"
                // are both rejected.
                if (id > 0 && id <= 255)
                {
                    textBoxSystemID.BackColor = System.Drawing.SystemColors.Window;
                    if (_connector != null)
                        _connector.SystemId = (byte)id;
                }
                else
                {
                    textBoxSystemID.BackColor = Color.LightPink;
                }
            }
            else
            {
                textBoxSystemID.BackColor = Color.LightPink;
            }
        }

        private void textBoxModuleID_TextChanged(object sender, System.EventArgs e)
        {
            if (int.TryParse(textBoxModuleID.Text, out int id))
            {
                // This uses the same 1–255 rule as the system ID.
                if (id > 0 && id <= 255)
                {
                    textBoxModuleID.BackColor = System.Drawing.SystemColors.Window;
                    if (_connector != null)
                        _connector.ModuleId = (byte)id;
                }
                else
                {
                    textBoxModuleID.BackColor = Color.LightPink;
                }
            }
            else
            {
                textBoxModuleID.BackColor = Color.LightPink;
            }

        }
    }
}
