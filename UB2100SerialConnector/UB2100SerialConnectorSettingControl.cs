using System;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;

namespace UB2100SerialConnector
{
    public partial class UB2100SerialConnectorSettingControl : UserControl
    {
        private UB2100SerialConnector _connector;

        public UB2100SerialConnector Connector
            {
            get { return _connector; }

            set
                {
                _connector = value;
                // Setting the combo text also raises TextChanged, which writes the same port name
                // back.
                comboBoxCOMport.Text = _connector.COMPort;
                proxFilterControl1.Filter = _connector.Filter;
                }
            }

        public UB2100SerialConnectorSettingControl()
            {
            InitializeComponent();
            }

        public UB2100SerialConnectorSettingControl(UB2100SerialConnector connector) : this()
            {
            Connector = connector;
            }

        private void comboBoxCOMport_DropDown(object sender, EventArgs e)
            {
            // The list is reloaded each time it opens, so ports attached after the panel was
            // created show up. Filling the items selects none, so the port shown stays until one
            // is picked.
            comboBoxCOMport.Items.Clear();
            comboBoxCOMport.Items.AddRange(PortNames.GetPortNames().ToArray());
            }

        private void comboBoxCOMport_TextChanged(object sender, EventArgs e)
            {
            if (_connector != null)
                {
                // Takes effect at the next Open. A port that is already open is not changed.
                _connector.COMPort = comboBoxCOMport.Text;
                }
            }
        }
    }
