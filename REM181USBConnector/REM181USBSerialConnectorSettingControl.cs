using System;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;

namespace REM181USBConnector
{
    public partial class REM181USBSerialConnectorSettingControl : UserControl
    {
        private REM181USBSerialConnector _connector;

        public REM181USBSerialConnector Connector
        {
            get { return _connector; }
            set
            {
                _connector = value;
                // _connector is set first, so the TextChanged raised here writes the same port
                // back to the new connector.
                comboBoxCOMPort.Text = _connector.COMPort;
                proxFilterControl1.Filter = _connector.Filter;
            }
        }

        public REM181USBSerialConnectorSettingControl()
        {
            InitializeComponent();
        }

        public REM181USBSerialConnectorSettingControl(REM181USBSerialConnector connector)
            : this()
        {
            Connector = connector;
        }

        private void comboBoxCOMPort_DropDown(object sender, EventArgs e)
        {
            // Refilled on each drop-down, so newly attached ports are listed. Filling the items
            // selects none, so the port shown stays until one is picked.
            comboBoxCOMPort.Items.Clear();
            comboBoxCOMPort.Items.AddRange(PortNames.GetPortNames().ToArray());
        }

        private void comboBoxCOMPort_TextChanged(object sender, EventArgs e)
        {
            if (_connector != null)
            {
                // Takes effect at the next Open.
                _connector.COMPort = comboBoxCOMPort.Text;
            }
        }
    }
}
