/*
 * Binds a connector's COM port and document-type flag to this settings panel. Assigning Connector
 * copies both values into the combo box and check box, and later edits in either control are
 * written straight back to the connector.
 */
using System;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;

namespace OCR31xSerialConnector
{
    public partial class OCR31xSerialConnectorSettingControl : UserControl
    {
        private OCR31xSerialConnector _connector;

        public OCR31xSerialConnector Connector
        {
            get
            {
                return _connector;
            }
            set
            {
                // The field is set before the controls are filled, so the change events those
                // assignments raise write the same values back to this connector instead of being
                // skipped.
                _connector = value;
                comboBoxCOMport.Text = _connector.COMPort;
                checkBoxAddDocumentTypeId.Checked = _connector.InsertDocumentTypeID;
            }
        }

        public OCR31xSerialConnectorSettingControl()
        {
            InitializeComponent();
        }

        public OCR31xSerialConnectorSettingControl(OCR31xSerialConnector connector) : this()
        {
            Connector = connector;
        }


        private void comboBoxCOMport_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt on each drop-down so it shows only ports present now. Filling the
            // items selects none, so the port shown stays until one is picked.
            comboBoxCOMport.Items.Clear();
            comboBoxCOMport.Items.AddRange(PortNames.GetPortNames().ToArray());
        }

        private void comboBoxCOMport_TextChanged(object sender, EventArgs e)
        {
            // Without a connector, edits change only the control.
            if (_connector != null)
            {
                _connector.COMPort = comboBoxCOMport.Text;
            }
        }

        private void checkBoxAddDocumentTypeId_CheckedChanged(object sender, EventArgs e)
        {
            if (_connector != null)
            {
                _connector.InsertDocumentTypeID = checkBoxAddDocumentTypeId.Checked;
            }
        }
    }
}
