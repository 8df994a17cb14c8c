namespace IDMicroserver2Application
{
    partial class ReadersControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listViewReaders;
        private System.Windows.Forms.ImageList imageListReaders;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labelHeader;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadersControl));
            this.listViewReaders = new System.Windows.Forms.ListView();
            this.imageListReaders = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelHeader = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewReaders
            // 
            this.listViewReaders.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewReaders.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.listViewReaders.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listViewReaders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewReaders.HideSelection = false;
            this.listViewReaders.HotTracking = true;
            this.listViewReaders.HoverSelection = true;
            this.listViewReaders.LargeImageList = this.imageListReaders;
            this.listViewReaders.Location = new System.Drawing.Point(16, 41);
            this.listViewReaders.MultiSelect = false;
            this.listViewReaders.Name = "listViewReaders";
            this.listViewReaders.Size = new System.Drawing.Size(521, 310);
            this.listViewReaders.TabIndex = 0;
            this.listViewReaders.UseCompatibleStateImageBehavior = false;
            this.listViewReaders.Click += new System.EventHandler(this.listViewReaders_Click);
            // 
            // imageListReaders
            // 
            this.imageListReaders.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListReaders.ImageStream")));
            this.imageListReaders.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListReaders.Images.SetKeyName(0, "access_7c_128x128.png");
            this.imageListReaders.Images.SetKeyName(1, "apslan_128x128.png");
            this.imageListReaders.Images.SetKeyName(2, "5321_usb_128x128.png");
            this.imageListReaders.Images.SetKeyName(3, "lektor_128x128.png");
            this.imageListReaders.Images.SetKeyName(4, "mrem_21_218x128.png");
            this.imageListReaders.Images.SetKeyName(5, "OCR312_1_128x128.png");
            this.imageListReaders.Images.SetKeyName(6, "ub2100_128x128.png");
            this.imageListReaders.Images.SetKeyName(7, "mrem_21_218x128_disabled.png");
            this.imageListReaders.Images.SetKeyName(8, "usbrem02_128x128_wo_logo.png");
            this.imageListReaders.Images.SetKeyName(9, "RMS-ACS-DCR_128x128.png");
            this.imageListReaders.Images.SetKeyName(10, "ls2208_128x128.png");
            this.imageListReaders.Images.SetKeyName(11, "rem181usb_128x128.png");
            this.imageListReaders.Images.SetKeyName(12, "NREM61_128x128.png");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelHeader);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(16, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(521, 25);
            this.panel1.TabIndex = 1;
            // 
            // labelHeader
            // 
            this.labelHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelHeader.Location = new System.Drawing.Point(0, 0);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(521, 25);
            this.labelHeader.TabIndex = 0;
            this.labelHeader.Text = "Select reader";
            // 
            // ReadersControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listViewReaders);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ReadersControl";
            this.Padding = new System.Windows.Forms.Padding(16);
            this.Size = new System.Drawing.Size(553, 367);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
