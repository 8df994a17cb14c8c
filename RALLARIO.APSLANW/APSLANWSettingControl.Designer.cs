namespace RALLARIO.APSLANW
{
    partial class APSLANWSettingControl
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
            this.labelIPAddress = new System.Windows.Forms.Label();
            this.textBoxIPAddress = new System.Windows.Forms.TextBox();
            this.textBoxIPPort = new System.Windows.Forms.TextBox();
            this.labelIPPort = new System.Windows.Forms.Label();
            this.proxFilterControl1 = new RALLARIO.LocalReader.Base.ProxFilterControl();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelIPAddress
            // 
            this.labelIPAddress.AutoSize = true;
            this.labelIPAddress.Location = new System.Drawing.Point(16, 18);
            this.labelIPAddress.Name = "labelIPAddress";
            this.labelIPAddress.Size = new System.Drawing.Size(72, 17);
            this.labelIPAddress.TabIndex = 1;
            this.labelIPAddress.Text = "IP address:";
            // 
            // textBoxIPAddress
            // 
            this.textBoxIPAddress.Location = new System.Drawing.Point(126, 15);
            this.textBoxIPAddress.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxIPAddress.Name = "textBoxIPAddress";
            this.textBoxIPAddress.Size = new System.Drawing.Size(121, 25);
            this.textBoxIPAddress.TabIndex = 2;
            this.textBoxIPAddress.TextChanged += new System.EventHandler(this.textBoxIPAddress_TextChanged);
            // 
            // textBoxIPPort
            // 
            this.textBoxIPPort.Location = new System.Drawing.Point(126, 48);
            this.textBoxIPPort.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.textBoxIPPort.Name = "textBoxIPPort";
            this.textBoxIPPort.Size = new System.Drawing.Size(121, 25);
            this.textBoxIPPort.TabIndex = 3;
            this.textBoxIPPort.TextChanged += new System.EventHandler(this.textBoxIPPort_TextChanged);
            // 
            // labelIPPort
            // 
            this.labelIPPort.AutoSize = true;
            this.labelIPPort.Location = new System.Drawing.Point(16, 51);
            this.labelIPPort.Name = "labelIPPort";
            this.labelIPPort.Size = new System.Drawing.Size(50, 17);
            this.labelIPPort.TabIndex = 4;
            this.labelIPPort.Text = "IP port:";
            // 
            // proxFilterControl1
            // 
            this.proxFilterControl1.BackColor = System.Drawing.Color.Transparent;
            this.proxFilterControl1.Filter = null;
            this.proxFilterControl1.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.proxFilterControl1.Location = new System.Drawing.Point(19, 81);
            this.proxFilterControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.proxFilterControl1.Name = "proxFilterControl1";
            this.proxFilterControl1.Size = new System.Drawing.Size(480, 212);
            this.proxFilterControl1.TabIndex = 5;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::RALLARIO.APSLANW.Properties.Resources.apslan_128x128;
            this.pictureBox1.Location = new System.Drawing.Point(375, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // APSLANWSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.proxFilterControl1);
            this.Controls.Add(this.labelIPPort);
            this.Controls.Add(this.textBoxIPPort);
            this.Controls.Add(this.textBoxIPAddress);
            this.Controls.Add(this.labelIPAddress);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "APSLANWSettingControl";
            this.Size = new System.Drawing.Size(508, 299);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelIPAddress;
        private System.Windows.Forms.TextBox textBoxIPAddress;
        private System.Windows.Forms.TextBox textBoxIPPort;
        private System.Windows.Forms.Label labelIPPort;
        private RALLARIO.LocalReader.Base.ProxFilterControl proxFilterControl1;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
