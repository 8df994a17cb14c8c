/*
 * Shows a port combo box and a filter editor for one connector and writes edits straight back to
 * it. The connector constructor builds the child controls first, then assigns Connector, which
 * copies COMPort into the combo and hands Filter to the filter editor. Opening the drop-down
 * refreshes the list of ports, and each text change stores the combo text as the connector's
 * COMPort.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;

namespace IDReaderSerialConnector
{
    /// <summary>
    /// Edits the connector's COMPort and Filter in place. There is no separate apply step.
    /// </summary>
    public class IDReaderSerialConnectorSettingControl : UserControl
    {
        #region Private members

        IDReaderSerialConnector _connector = null;

        private IContainer components = null;
        private Label labelCOMPort;
        private ComboBox comboBoxCOMPort;
        private ProxFilterControl proxFilterControl;
        private PictureBox pictureBox1;

        #endregion Private members

        #region Public components

        #region Properties

        public IDReaderSerialConnector Connector
        {
            get { return _connector; }
            // _connector is assigned before the combo text is set, so the TextChanged that follows
            // writes the same port back.
            set 
            { 
                _connector = value;
                // A null value throws here, after _connector has already been set to null.
                comboBoxCOMPort.Text = _connector.COMPort;
                proxFilterControl.Filter = _connector.Filter;
            }
        }
     
        #endregion Properties

        #region Methods

        private void comboBoxCOMPort_DropDown(object sender, EventArgs e)
        {
            // Reloaded every time the list opens. Filling the items selects none, so the port
            // shown stays until one is picked.
            comboBoxCOMPort.Items.Clear();
            comboBoxCOMPort.Items.AddRange(PortNames.GetPortNames().ToArray());
        }

        private void comboBoxCOMPort_TextChanged(object sender, EventArgs e)
        {
            // With the parameterless constructor no connector is set, so edits are dropped until
            // Connector is assigned.
            if (_connector != null)
            {
                // Every text change is stored at once. It takes effect on the next Open, which
                // reads the port name.
                _connector.COMPort = comboBoxCOMPort.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelCOMPort = new Label();
            this.comboBoxCOMPort = new ComboBox();
            this.proxFilterControl = new ProxFilterControl();
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelCOMPort
            // 
            this.labelCOMPort.AutoSize = true;
            this.labelCOMPort.Location = new Point(16, 18);
            this.labelCOMPort.Name = "labelCOMPort";
            this.labelCOMPort.Size = new Size(69, 17);
            this.labelCOMPort.TabIndex = 0;
            this.labelCOMPort.Text = "COM Port:";
            // 
            // comboBoxCOMPort
            // 
            this.comboBoxCOMPort.FormattingEnabled = true;
            this.comboBoxCOMPort.Location = new Point(126, 15);
            this.comboBoxCOMPort.Name = "comboBoxCOMPort";
            this.comboBoxCOMPort.Size = new Size(121, 25);
            this.comboBoxCOMPort.TabIndex = 1;
            this.comboBoxCOMPort.DropDown += new EventHandler(this.comboBoxCOMPort_DropDown);
            this.comboBoxCOMPort.TextChanged += new EventHandler(this.comboBoxCOMPort_TextChanged);
            // 
            // proxFilterControl
            // 
            this.proxFilterControl.AutoSize = true;
            this.proxFilterControl.BackColor = Color.Transparent;
            this.proxFilterControl.Filter = null;
            this.proxFilterControl.Font = new Font("Segoe UI", 9.75F);
            this.proxFilterControl.Location = new Point(19, 47);
            this.proxFilterControl.Margin = new Padding(3, 4, 3, 4);
            this.proxFilterControl.Name = "proxFilterControl";
            this.proxFilterControl.Size = new Size(484, 211);
            this.proxFilterControl.TabIndex = 2;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.access_7c_128x128;
            this.pictureBox1.Location = new Point(375, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(128, 128);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // IDReaderSerialConnectorSettingControl
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.proxFilterControl);
            this.Controls.Add(this.comboBoxCOMPort);
            this.Controls.Add(this.labelCOMPort);
            this.Font = new Font("Segoe UI", 9.75F);
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "IDReaderSerialConnectorSettingControl";
            this.Size = new Size(506, 258);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Methods

        #endregion Public components

        #region Constructors

        public IDReaderSerialConnectorSettingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The chained this() runs InitializeComponent first, because the Connector setter needs
        /// comboBoxCOMPort and proxFilterControl to exist.
        /// </summary>
        public IDReaderSerialConnectorSettingControl(IDReaderSerialConnector connector)
            : this()
        {
            Connector = connector;
        }

        #endregion Constructors
    }
}
