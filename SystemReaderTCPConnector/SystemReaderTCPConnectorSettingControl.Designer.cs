namespace SystemReaderTCPConnector
{
    public partial class SystemReaderTCPConnectorSettingControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelIPPort = new System.Windows.Forms.Label();
            this.textBoxIPPort = new System.Windows.Forms.TextBox();
            this.textBoxIPAddress = new System.Windows.Forms.TextBox();
            this.labelIPAddress = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelSystemID = new System.Windows.Forms.Label();
            this.textBoxSystemID = new System.Windows.Forms.TextBox();
            this.labelModuleID = new System.Windows.Forms.Label();
            this.textBoxModuleID = new System.Windows.Forms.TextBox();
            this.proxFilterControl1 = new RALLARIO.LocalReader.Base.ProxFilterControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelIPPort
            // 
            this.labelIPPort.AutoSize = true;
            this.labelIPPort.Location = new System.Drawing.Point(16, 51);
            this.labelIPPort.Name = "labelIPPort";
            this.labelIPPort.Size = new System.Drawing.Size(117, 17);
            this.labelIPPort.TabIndex = 8;
            this.labelIPPort.Text = "APS Server IP port:";
            // 
            // textBoxIPPort
            // 
            this.textBoxIPPort.Location = new System.Drawing.Point(157, 48);
            this.textBoxIPPort.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxIPPort.Name = "textBoxIPPort";
            this.textBoxIPPort.Size = new System.Drawing.Size(121, 25);
            this.textBoxIPPort.TabIndex = 7;
            this.textBoxIPPort.TextChanged += new System.EventHandler(this.textBoxIPPort_TextChanged);
            // 
            // textBoxIPAddress
            // 
            this.textBoxIPAddress.Location = new System.Drawing.Point(157, 15);
            this.textBoxIPAddress.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxIPAddress.Name = "textBoxIPAddress";
            this.textBoxIPAddress.Size = new System.Drawing.Size(121, 25);
            this.textBoxIPAddress.TabIndex = 6;
            this.textBoxIPAddress.TextChanged += new System.EventHandler(this.textBoxIPAddress_TextChanged);
            // 
            // labelIPAddress
            // 
            this.labelIPAddress.AutoSize = true;
            this.labelIPAddress.Location = new System.Drawing.Point(16, 18);
            this.labelIPAddress.Name = "labelIPAddress";
            this.labelIPAddress.Size = new System.Drawing.Size(139, 17);
            this.labelIPAddress.TabIndex = 5;
            this.labelIPAddress.Text = "APS Server IP address:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::SystemReaderTCPConnector.Properties.Resources.NREM61_128x128;
            this.pictureBox1.Location = new System.Drawing.Point(375, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // labelSystemID
            // 
            this.labelSystemID.AutoSize = true;
            this.labelSystemID.Location = new System.Drawing.Point(16, 84);
            this.labelSystemID.Name = "labelSystemID";
            this.labelSystemID.Size = new System.Drawing.Size(68, 17);
            this.labelSystemID.TabIndex = 12;
            this.labelSystemID.Text = "System ID:";
            // 
            // textBoxSystemID
            // 
            this.textBoxSystemID.Location = new System.Drawing.Point(157, 81);
            this.textBoxSystemID.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxSystemID.Name = "textBoxSystemID";
            this.textBoxSystemID.Size = new System.Drawing.Size(121, 25);
            this.textBoxSystemID.TabIndex = 11;
            this.textBoxSystemID.TextChanged += new System.EventHandler(this.textBoxSystemID_TextChanged);
            // 
            // labelModuleID
            // 
            this.labelModuleID.AutoSize = true;
            this.labelModuleID.Location = new System.Drawing.Point(16, 117);
            this.labelModuleID.Name = "labelModuleID";
            this.labelModuleID.Size = new System.Drawing.Size(72, 17);
            this.labelModuleID.TabIndex = 14;
            this.labelModuleID.Text = "Module ID:";
            // 
            // textBoxModuleID
            // 
            this.textBoxModuleID.Location = new System.Drawing.Point(157, 114);
            this.textBoxModuleID.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxModuleID.Name = "textBoxModuleID";
            this.textBoxModuleID.Size = new System.Drawing.Size(121, 25);
            this.textBoxModuleID.TabIndex = 13;
            this.textBoxModuleID.TextChanged += new System.EventHandler(this.textBoxModuleID_TextChanged);
            // 
            // proxFilterControl1
            // 
            this.proxFilterControl1.BackColor = System.Drawing.Color.Transparent;
            this.proxFilterControl1.Filter = null;
            this.proxFilterControl1.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.proxFilterControl1.Location = new System.Drawing.Point(19, 150);
            this.proxFilterControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.proxFilterControl1.Name = "proxFilterControl1";
            this.proxFilterControl1.Size = new System.Drawing.Size(480, 212);
            this.proxFilterControl1.TabIndex = 15;
            // 
            // SystemReaderTCPConnectorSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.proxFilterControl1);
            this.Controls.Add(this.labelModuleID);
            this.Controls.Add(this.textBoxModuleID);
            this.Controls.Add(this.labelSystemID);
            this.Controls.Add(this.textBoxSystemID);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelIPPort);
            this.Controls.Add(this.textBoxIPPort);
            this.Controls.Add(this.textBoxIPAddress);
            this.Controls.Add(this.labelIPAddress);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "SystemReaderTCPConnectorSettingControl";
            this.Size = new System.Drawing.Size(505, 369);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelIPPort;
        private System.Windows.Forms.TextBox textBoxIPPort;
        private System.Windows.Forms.TextBox textBoxIPAddress;
        private System.Windows.Forms.Label labelIPAddress;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelSystemID;
        private System.Windows.Forms.TextBox textBoxSystemID;
        private System.Windows.Forms.Label labelModuleID;
        private System.Windows.Forms.TextBox textBoxModuleID;
        private RALLARIO.LocalReader.Base.ProxFilterControl proxFilterControl1;
    }
}
