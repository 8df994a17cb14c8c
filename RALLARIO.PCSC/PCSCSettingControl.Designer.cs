namespace RALLARIO.PCSC
{
    partial class PCSCSettingControl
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
            this.labelReaderName = new System.Windows.Forms.Label();
            this.comboBoxReader = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.comboBoxCardTypes = new System.Windows.Forms.ComboBox();
            this.labelCardType = new System.Windows.Forms.Label();
            this.proxFilterControl1 = new RALLARIO.LocalReader.Base.ProxFilterControl();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelReaderName
            // 
            this.labelReaderName.AutoSize = true;
            this.labelReaderName.Location = new System.Drawing.Point(16, 18);
            this.labelReaderName.Name = "labelReaderName";
            this.labelReaderName.Size = new System.Drawing.Size(53, 17);
            this.labelReaderName.TabIndex = 3;
            this.labelReaderName.Text = "Reader:";
            // 
            // comboBoxReader
            // 
            this.comboBoxReader.FormattingEnabled = true;
            this.comboBoxReader.Location = new System.Drawing.Point(126, 15);
            this.comboBoxReader.Name = "comboBoxReader";
            this.comboBoxReader.Size = new System.Drawing.Size(243, 25);
            this.comboBoxReader.TabIndex = 4;
            this.comboBoxReader.DropDown += new System.EventHandler(this.comboBoxReader_DropDown);
            this.comboBoxReader.TextChanged += new System.EventHandler(this.comboBoxReader_TextChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::RALLARIO.PCSC.Properties.Resources._5321_usb_128x128;
            this.pictureBox1.Location = new System.Drawing.Point(375, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // comboBoxCardTypes
            // 
            this.comboBoxCardTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCardTypes.FormattingEnabled = true;
            this.comboBoxCardTypes.Location = new System.Drawing.Point(126, 48);
            this.comboBoxCardTypes.Name = "comboBoxCardTypes";
            this.comboBoxCardTypes.Size = new System.Drawing.Size(243, 25);
            this.comboBoxCardTypes.TabIndex = 1;
            this.comboBoxCardTypes.SelectedIndexChanged += new System.EventHandler(this.comboBoxCardTypes_SelectedIndexChanged);
            // 
            // labelCardType
            // 
            this.labelCardType.AutoSize = true;
            this.labelCardType.Location = new System.Drawing.Point(16, 51);
            this.labelCardType.Name = "labelCardType";
            this.labelCardType.Size = new System.Drawing.Size(68, 17);
            this.labelCardType.TabIndex = 0;
            this.labelCardType.Text = "Card type:";
            // 
            // proxFilterControl1
            // 
            this.proxFilterControl1.BackColor = System.Drawing.Color.Transparent;
            this.proxFilterControl1.Filter = null;
            this.proxFilterControl1.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.proxFilterControl1.Location = new System.Drawing.Point(19, 82);
            this.proxFilterControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.proxFilterControl1.Name = "proxFilterControl1";
            this.proxFilterControl1.Size = new System.Drawing.Size(480, 212);
            this.proxFilterControl1.TabIndex = 5;
            // 
            // PCSCSettingControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.comboBoxCardTypes);
            this.Controls.Add(this.labelCardType);
            this.Controls.Add(this.comboBoxReader);
            this.Controls.Add(this.labelReaderName);
            this.Controls.Add(this.proxFilterControl1);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "PCSCSettingControl";
            this.Size = new System.Drawing.Size(506, 294);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private LocalReader.Base.ProxFilterControl proxFilterControl1;
        private System.Windows.Forms.Label labelReaderName;
        private System.Windows.Forms.ComboBox comboBoxReader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox comboBoxCardTypes;
        private System.Windows.Forms.Label labelCardType;
    }
}
