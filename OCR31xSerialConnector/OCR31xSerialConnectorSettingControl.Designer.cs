namespace OCR31xSerialConnector
{
    partial class OCR31xSerialConnectorSettingControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox comboBoxCOMport;
        private System.Windows.Forms.Label labelCOMPort;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckBox checkBoxAddDocumentTypeId;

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
            this.comboBoxCOMport = new System.Windows.Forms.ComboBox();
            this.labelCOMPort = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.checkBoxAddDocumentTypeId = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxCOMport
            // 
            this.comboBoxCOMport.FormattingEnabled = true;
            this.comboBoxCOMport.Location = new System.Drawing.Point(126, 15);
            this.comboBoxCOMport.Name = "comboBoxCOMport";
            this.comboBoxCOMport.Size = new System.Drawing.Size(121, 25);
            this.comboBoxCOMport.TabIndex = 10;
            this.comboBoxCOMport.DropDown += new System.EventHandler(this.comboBoxCOMport_DropDown);
            this.comboBoxCOMport.TextChanged += new System.EventHandler(this.comboBoxCOMport_TextChanged);
            // 
            // labelCOMPort
            // 
            this.labelCOMPort.AutoSize = true;
            this.labelCOMPort.Location = new System.Drawing.Point(16, 18);
            this.labelCOMPort.Name = "labelCOMPort";
            this.labelCOMPort.Size = new System.Drawing.Size(70, 17);
            this.labelCOMPort.TabIndex = 9;
            this.labelCOMPort.Text = "COM port:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::OCR31xSerialConnector.Properties.Resources.OCR312_1_128x128;
            this.pictureBox1.Location = new System.Drawing.Point(375, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // checkBoxAddDocumentTypeId
            // 
            this.checkBoxAddDocumentTypeId.AutoSize = true;
            this.checkBoxAddDocumentTypeId.Location = new System.Drawing.Point(19, 59);
            this.checkBoxAddDocumentTypeId.Name = "checkBoxAddDocumentTypeId";
            this.checkBoxAddDocumentTypeId.Size = new System.Drawing.Size(174, 21);
            this.checkBoxAddDocumentTypeId.TabIndex = 12;
            this.checkBoxAddDocumentTypeId.Text = "Insert document type (ID)";
            this.checkBoxAddDocumentTypeId.UseVisualStyleBackColor = true;
            this.checkBoxAddDocumentTypeId.CheckedChanged += new System.EventHandler(this.checkBoxAddDocumentTypeId_CheckedChanged);
            // 
            // OCR31xSerialConnectorSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxAddDocumentTypeId);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.comboBoxCOMport);
            this.Controls.Add(this.labelCOMPort);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "OCR31xSerialConnectorSettingControl";
            this.Size = new System.Drawing.Size(505, 148);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
