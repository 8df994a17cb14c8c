namespace RALLARIO.BarcodeReaderConnector
{
    partial class TFBarCodeScannerSettingControl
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
            this.labelBarcode = new System.Windows.Forms.Label();
            this.labelBarcodeValue = new System.Windows.Forms.Label();
            this.listBoxReport = new System.Windows.Forms.ListBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBarcode
            // 
            this.labelBarcode.AutoSize = true;
            this.labelBarcode.Location = new System.Drawing.Point(16, 18);
            this.labelBarcode.Name = "labelBarcode";
            this.labelBarcode.Size = new System.Drawing.Size(83, 17);
            this.labelBarcode.TabIndex = 1;
            this.labelBarcode.Text = "Last barcode:";
            // 
            // labelBarcodeValue
            // 
            this.labelBarcodeValue.AutoSize = true;
            this.labelBarcodeValue.Location = new System.Drawing.Point(126, 18);
            this.labelBarcodeValue.Name = "labelBarcodeValue";
            this.labelBarcodeValue.Size = new System.Drawing.Size(0, 17);
            this.labelBarcodeValue.TabIndex = 2;
            // 
            // listBoxReport
            // 
            this.listBoxReport.FormattingEnabled = true;
            this.listBoxReport.HorizontalScrollbar = true;
            this.listBoxReport.ItemHeight = 17;
            this.listBoxReport.Location = new System.Drawing.Point(19, 51);
            this.listBoxReport.Name = "listBoxReport";
            this.listBoxReport.Size = new System.Drawing.Size(340, 242);
            this.listBoxReport.TabIndex = 3;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::RALLARIO.BarcodeReaderConnector.Properties.Resources.ls2208_128x128;
            this.pictureBox1.Location = new System.Drawing.Point(375, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 11;
            this.pictureBox1.TabStop = false;
            // 
            // TFBarCodeScannerSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.listBoxReport);
            this.Controls.Add(this.labelBarcodeValue);
            this.Controls.Add(this.labelBarcode);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "TFBarCodeScannerSettingControl";
            this.Size = new System.Drawing.Size(508, 299);
            this.VisibleChanged += new System.EventHandler(this.TFBarCodeScannerSettingControl_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelBarcode;
        private System.Windows.Forms.Label labelBarcodeValue;
        private System.Windows.Forms.ListBox listBoxReport;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
