namespace RALLARIO.LocalReader.Server
{
	partial class LocalReaderServer2SettingControl
	{
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelIPPort = new System.Windows.Forms.Label();
            this.textBoxIPPort = new System.Windows.Forms.TextBox();
            this.checkBoxRemoteConnectionsEnabled = new System.Windows.Forms.CheckBox();
            this.textBoxAllowedClients = new System.Windows.Forms.TextBox();
            this.labelRemoteClients = new System.Windows.Forms.Label();
            this.buttonDefaultport = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // labelIPPort
            // 
            this.labelIPPort.AutoSize = true;
            this.labelIPPort.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.labelIPPort.Location = new System.Drawing.Point(16, 18);
            this.labelIPPort.Name = "labelIPPort";
            this.labelIPPort.Size = new System.Drawing.Size(50, 17);
            this.labelIPPort.TabIndex = 6;
            this.labelIPPort.Text = "IP port:";
            // 
            // textBoxIPPort
            // 
            this.textBoxIPPort.Location = new System.Drawing.Point(126, 15);
            this.textBoxIPPort.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.textBoxIPPort.Name = "textBoxIPPort";
            this.textBoxIPPort.Size = new System.Drawing.Size(76, 25);
            this.textBoxIPPort.TabIndex = 7;
            this.textBoxIPPort.TextChanged += new System.EventHandler(this.textBoxIPPort_TextChanged);
            // 
            // checkBoxRemoteConnectionsEnabled
            // 
            this.checkBoxRemoteConnectionsEnabled.AutoSize = true;
            this.checkBoxRemoteConnectionsEnabled.Location = new System.Drawing.Point(19, 48);
            this.checkBoxRemoteConnectionsEnabled.Name = "checkBoxRemoteConnectionsEnabled";
            this.checkBoxRemoteConnectionsEnabled.Size = new System.Drawing.Size(196, 21);
            this.checkBoxRemoteConnectionsEnabled.TabIndex = 8;
            this.checkBoxRemoteConnectionsEnabled.Text = "Remote connections enabled";
            this.toolTip1.SetToolTip(this.checkBoxRemoteConnectionsEnabled, "Do not allow remote connections if not necessary.");
            this.checkBoxRemoteConnectionsEnabled.UseVisualStyleBackColor = true;
            this.checkBoxRemoteConnectionsEnabled.CheckedChanged += new System.EventHandler(this.checkBoxRemoteConnectionsEnabled_CheckedChanged);
            // 
            // textBoxAllowedClients
            // 
            this.textBoxAllowedClients.Enabled = false;
            this.textBoxAllowedClients.Location = new System.Drawing.Point(39, 95);
            this.textBoxAllowedClients.Multiline = true;
            this.textBoxAllowedClients.Name = "textBoxAllowedClients";
            this.textBoxAllowedClients.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxAllowedClients.Size = new System.Drawing.Size(207, 158);
            this.textBoxAllowedClients.TabIndex = 9;
            this.textBoxAllowedClients.WordWrap = false;
            this.textBoxAllowedClients.TextChanged += new System.EventHandler(this.textBoxAllowedClients_TextChanged);
            // 
            // labelRemoteClients
            // 
            this.labelRemoteClients.AutoSize = true;
            this.labelRemoteClients.Enabled = false;
            this.labelRemoteClients.Location = new System.Drawing.Point(37, 72);
            this.labelRemoteClients.Name = "labelRemoteClients";
            this.labelRemoteClients.Size = new System.Drawing.Size(97, 17);
            this.labelRemoteClients.TabIndex = 10;
            this.labelRemoteClients.Text = "Allowed clients:";
            // 
            // buttonDefaultport
            // 
            this.buttonDefaultport.Image = global::RALLARIO.LocalReader.Server.Properties.Resources.anchor_16;
            this.buttonDefaultport.Location = new System.Drawing.Point(208, 14);
            this.buttonDefaultport.Name = "buttonDefaultport";
            this.buttonDefaultport.Size = new System.Drawing.Size(38, 28);
            this.buttonDefaultport.TabIndex = 11;
            this.toolTip1.SetToolTip(this.buttonDefaultport, "Set default IP port (10777)");
            this.buttonDefaultport.UseVisualStyleBackColor = true;
            this.buttonDefaultport.Click += new System.EventHandler(this.buttonDefaultport_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "Information";
            // 
            // LocalReaderServer2SettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonDefaultport);
            this.Controls.Add(this.labelRemoteClients);
            this.Controls.Add(this.textBoxAllowedClients);
            this.Controls.Add(this.checkBoxRemoteConnectionsEnabled);
            this.Controls.Add(this.textBoxIPPort);
            this.Controls.Add(this.labelIPPort);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "LocalReaderServer2SettingControl";
            this.Size = new System.Drawing.Size(266, 265);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelIPPort;
        private System.Windows.Forms.TextBox textBoxIPPort;
        private System.Windows.Forms.CheckBox checkBoxRemoteConnectionsEnabled;
        private System.Windows.Forms.TextBox textBoxAllowedClients;
        private System.Windows.Forms.Label labelRemoteClients;
        private System.Windows.Forms.Button buttonDefaultport;
        private System.Windows.Forms.ToolTip toolTip1;
	}
}
