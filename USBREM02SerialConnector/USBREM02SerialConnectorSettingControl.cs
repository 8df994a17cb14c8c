using System;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;

namespace USBREM02SerialConnector
{
    public partial class USBREM02SerialConnectorSettingControl : UserControl
    {
        private USBREM02SerialConnector _connector;

        public USBREM02SerialConnector Connector
        {
            get
            {
                return _connector;
            }
            set
            {
                _connector = value;
                // Setting the combo text raises TextChanged, which writes the same port back.
                comboBoxCOMport.Text = _connector.COMPort;
                proxFilterControl1.Filter = _connector.Filter;
            }
        }

        public USBREM02SerialConnectorSettingControl()
        {
            InitializeComponent();
        }

        public USBREM02SerialConnectorSettingControl(USBREM02SerialConnector connector) : this()
        {
            Connector = connector;
        }

        private void comboBoxCOMport_DropDown(object sender, EventArgs e)
        {
            // Rebuilt on each drop-down so ports attached later show up. Filling the items selects
            // none, so the port shown stays until one is picked.
            comboBoxCOMport.Items.Clear();
            comboBoxCOMport.Items.AddRange(PortNames.GetPortNames().ToArray());
        }

        private void comboBoxCOMport_TextChanged(object sender, EventArgs e)
        {
            // Takes effect at the next Open.
            if (_connector != null)
            {
                _connector.COMPort = comboBoxCOMport.Text;
            }
        }
    }
}
