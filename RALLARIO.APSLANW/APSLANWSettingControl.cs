/*
 * A WinForms panel that edits an APSLANW reader's IP endpoint and passes its filter to a
 * ProxFilterControl. The Connector setter fills the text boxes from the reader. Each edit is
 * validated as it is typed: valid values are written straight to the reader, while invalid ones
 * turn the box pink and leave the reader unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;

namespace RALLARIO.APSLANW
{
    public partial class APSLANWSettingControl : UserControl
    {
        APSLANW _connector;
        public APSLANW Connector
        {
            get { return _connector; }
            set
            {
                _connector = value;
                // The connector must not be null. Setting Text fires the TextChanged handlers,
                // which write the same values back to the reader.
                textBoxIPAddress.Text = _connector.IPAddress.ToString();
                textBoxIPPort.Text = _connector.IPPort.ToString();
                proxFilterControl1.Filter = _connector.Filter;
            }
        }

        public APSLANWSettingControl()
        {
            InitializeComponent();
        }

        public APSLANWSettingControl(APSLANW connector)
            : this()
        {
            Connector = connector;
        }

        private void textBoxIPAddress_TextChanged(object sender, EventArgs e)
        {
            System.Net.IPAddress res;
            // An entry that does not parse turns the box pink and leaves the reader's last valid
            // address unchanged.
            if (System.Net.IPAddress.TryParse(textBoxIPAddress.Text, out res))
            {
                textBoxIPAddress.BackColor = SystemColors.Window;

                if (_connector != null)
                {
                    _connector.IPAddress = res;
                }
            }
            else
            {
                textBoxIPAddress.BackColor = Color.LightPink;
            }
        }

        private void textBoxIPPort_TextChanged(object sender, EventArgs e)
        {
            int res;
            if (Int32.TryParse(textBoxIPPort.Text, out res))
            {
                // Only ports from 1 to 65535 are accepted; "0" or "70000" parse as numbers but are
                // still marked invalid.
                if (res > 0 && res <= 65535)
                {
                    textBoxIPPort.BackColor = SystemColors.Window;

                    if (_connector != null)
                    {
                        _connector.IPPort = res;
                    }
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
    }
}
