namespace R1USerialConnector
{
    partial class R1USerialConnectorSettingControl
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
            this.comboBoxCOMPort = new System.Windows.Forms.ComboBox();
            this.labelCOMPort = new System.Windows.Forms.Label();
            this.proxFilterControl1 = new RALLARIO.LocalReader.Base.ProxFilterControl();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxCOMPort
            // 
            this.comboBoxCOMPort.FormattingEnabled = true;
            this.comboBoxCOMPort.Location = new System.Drawing.Point(126, 15);
            this.comboBoxCOMPort.Name = "comboBoxCOMPort";
            this.comboBoxCOMPort.Size = new System.Drawing.Size(121, 25);
            this.comboBoxCOMPort.TabIndex = 3;
            this.comboBoxCOMPort.DropDown += new System.EventHandler(this.comboBoxCOMPort_DropDown);
            this.comboBoxCOMPort.TextChanged += new System.EventHandler(this.comboBoxCOMPort_TextChanged);
            // 
            // labelCOMPort
            // 
            this.labelCOMPort.AutoSize = true;
            this.labelCOMPort.Location = new System.Drawing.Point(16, 18);
            this.labelCOMPort.Name = "labelCOMPort";
            this.labelCOMPort.Size = new System.Drawing.Size(69, 17);
            this.labelCOMPort.TabIndex = 2;
            this.labelCOMPort.Text = "COM Port:";
            // 
            // proxFilterControl1
            // 
            this.proxFilterControl1.BackColor = System.Drawing.Color.Transparent;
            this.proxFilterControl1.Filter = null;
            this.proxFilterControl1.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.proxFilterControl1.Location = new System.Drawing.Point(19, 47);
            this.proxFilterControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.proxFilterControl1.Name = "proxFilterControl1";
            this.proxFilterControl1.Size = new System.Drawing.Size(480, 212);
            this.proxFilterControl1.TabIndex = 4;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::R1USerialConnector.Properties.Resources.lektor_128x128;
            this.pictureBox1.Location = new System.Drawing.Point(375, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // R1USerialConnectorSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.proxFilterControl1);
            this.Controls.Add(this.comboBoxCOMPort);
            this.Controls.Add(this.labelCOMPort);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "R1USerialConnectorSettingControl";
            this.Size = new System.Drawing.Size(505, 259);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ComboBox comboBoxCOMPort;
        private System.Windows.Forms.Label labelCOMPort;
        private RALLARIO.LocalReader.Base.ProxFilterControl proxFilterControl1;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
