/*
 * A settings panel that edits one connector's COM port and shows its filter. The Connector setter
 * loads the port name and the filter into the controls. Each change to the combo box text is
 * written straight back to the connector's COMPort.
 */
using System;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;

namespace R1USerialConnector
{
    public partial class R1USerialConnectorSettingControl: UserControl
    {
        R1USerialConnector _connector;
        #region set/get methods

        public R1USerialConnector Connector
        {
            get
            {
                return _connector;
            }
            set
            {
                _connector = value;
                // _connector is assigned first, so any TextChanged this assignment raises writes
                // the same port name back.
                comboBoxCOMPort.Text = _connector.COMPort;
                proxFilterControl1.Filter = _connector.Filter;
            }
        }
        #endregion

        #region constructors

        public R1USerialConnectorSettingControl()
        {
            InitializeComponent();
        }

        public R1USerialConnectorSettingControl(R1USerialConnector connector)
            : this()
        {
            // The connector must not be null, since the setter reads its COMPort.
            Connector = connector;
        }

        #endregion

        #region events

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
                _connector.COMPort = comboBoxCOMPort.Text;
            }
        }

        #endregion
    }
}
