namespace IDMicroserver2Application
{
    partial class IDMicroserver2ApplicationSettingControl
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
            this.components = new System.ComponentModel.Container();
            this.checkBoxDecimalOutput = new System.Windows.Forms.CheckBox();
            this.labelSuffix = new System.Windows.Forms.Label();
            this.labelPrefix = new System.Windows.Forms.Label();
            this.textBoxPrefix = new System.Windows.Forms.TextBox();
            this.textBoxSuffix = new System.Windows.Forms.TextBox();
            this.checkBoxSendKeys = new System.Windows.Forms.CheckBox();
            this.checkBoxCopyToClipboard = new System.Windows.Forms.CheckBox();
            this.checkBoxStartAndMinimize = new System.Windows.Forms.CheckBox();
            this.pictureBoxInformationPrefix = new System.Windows.Forms.PictureBox();
            this.pictureBoxInformationSuffix = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.numericUpDownCodeLength = new System.Windows.Forms.NumericUpDown();
            this.checkBoxAppendLeadingZeros = new System.Windows.Forms.CheckBox();
            this.checkBoxCodeLength = new System.Windows.Forms.CheckBox();
            this.checkBoxAppendCharacters = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInformationPrefix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInformationSuffix)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCodeLength)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxDecimalOutput
            // 
            this.checkBoxDecimalOutput.AutoSize = true;
            this.checkBoxDecimalOutput.Location = new System.Drawing.Point(16, 73);
            this.checkBoxDecimalOutput.Name = "checkBoxDecimalOutput";
            this.checkBoxDecimalOutput.Size = new System.Drawing.Size(213, 21);
            this.checkBoxDecimalOutput.TabIndex = 2;
            this.checkBoxDecimalOutput.Text = "Interpret data in decimal format";
            this.checkBoxDecimalOutput.UseVisualStyleBackColor = true;
            this.checkBoxDecimalOutput.CheckedChanged += new System.EventHandler(this.checkBoxDecimalOutput_CheckedChanged);
            // 
            // labelSuffix
            // 
            this.labelSuffix.AutoSize = true;
            this.labelSuffix.Enabled = false;
            this.labelSuffix.Location = new System.Drawing.Point(33, 219);
            this.labelSuffix.Name = "labelSuffix";
            this.labelSuffix.Size = new System.Drawing.Size(39, 17);
            this.labelSuffix.TabIndex = 9;
            this.labelSuffix.Text = "Suffix";
            // 
            // labelPrefix
            // 
            this.labelPrefix.AutoSize = true;
            this.labelPrefix.Enabled = false;
            this.labelPrefix.Location = new System.Drawing.Point(33, 188);
            this.labelPrefix.Name = "labelPrefix";
            this.labelPrefix.Size = new System.Drawing.Size(40, 17);
            this.labelPrefix.TabIndex = 7;
            this.labelPrefix.Text = "Prefix";
            // 
            // textBoxPrefix
            // 
            this.textBoxPrefix.Enabled = false;
            this.textBoxPrefix.Location = new System.Drawing.Point(105, 185);
            this.textBoxPrefix.Name = "textBoxPrefix";
            this.textBoxPrefix.Size = new System.Drawing.Size(101, 25);
            this.textBoxPrefix.TabIndex = 8;
            this.toolTip1.SetToolTip(this.textBoxPrefix, "Enter hexadecimal code to be appended as prefix (comma separated list, e.g.: 0D,0A = CRLF).");
            this.textBoxPrefix.TextChanged += new System.EventHandler(this.textBoxPrefix_TextChanged);
            // 
            // textBoxSuffix
            // 
            this.textBoxSuffix.Enabled = false;
            this.textBoxSuffix.Location = new System.Drawing.Point(105, 216);
            this.textBoxSuffix.Name = "textBoxSuffix";
            this.textBoxSuffix.Size = new System.Drawing.Size(101, 25);
            this.textBoxSuffix.TabIndex = 10;
            this.toolTip1.SetToolTip(this.textBoxSuffix, "Enter hexadecimal code to be appended as suffix (comma separated list, e.g.: 0D,0A = CRLF).");
            this.textBoxSuffix.TextChanged += new System.EventHandler(this.textBoxSuffix_TextChanged);
            // 
            // checkBoxSendKeys
            // 
            this.checkBoxSendKeys.AutoSize = true;
            this.checkBoxSendKeys.Location = new System.Drawing.Point(16, 46);
            this.checkBoxSendKeys.Name = "checkBoxSendKeys";
            this.checkBoxSendKeys.Size = new System.Drawing.Size(170, 21);
            this.checkBoxSendKeys.TabIndex = 1;
            this.checkBoxSendKeys.Text = "Send to keyboard buffer";
            this.checkBoxSendKeys.UseVisualStyleBackColor = true;
            this.checkBoxSendKeys.CheckedChanged += new System.EventHandler(this.checkBoxSendKeys_CheckedChanged);
            // 
            // checkBoxCopyToClipboard
            // 
            this.checkBoxCopyToClipboard.AutoSize = true;
            this.checkBoxCopyToClipboard.Location = new System.Drawing.Point(16, 18);
            this.checkBoxCopyToClipboard.Name = "checkBoxCopyToClipboard";
            this.checkBoxCopyToClipboard.Size = new System.Drawing.Size(163, 21);
            this.checkBoxCopyToClipboard.TabIndex = 0;
            this.checkBoxCopyToClipboard.Text = "Copy data to clipboard";
            this.checkBoxCopyToClipboard.UseVisualStyleBackColor = true;
            this.checkBoxCopyToClipboard.CheckedChanged += new System.EventHandler(this.checkBoxCopyToClipboard_CheckedChanged);
            // 
            // checkBoxStartAndMinimize
            // 
            this.checkBoxStartAndMinimize.AutoSize = true;
            this.checkBoxStartAndMinimize.Location = new System.Drawing.Point(16, 249);
            this.checkBoxStartAndMinimize.Name = "checkBoxStartAndMinimize";
            this.checkBoxStartAndMinimize.Size = new System.Drawing.Size(401, 21);
            this.checkBoxStartAndMinimize.TabIndex = 11;
            this.checkBoxStartAndMinimize.Text = "After application start: start communication and minimize to tray";
            this.checkBoxStartAndMinimize.UseVisualStyleBackColor = true;
            this.checkBoxStartAndMinimize.CheckedChanged += new System.EventHandler(this.checkBoxStartAndMinimize_CheckedChanged);
            // 
            // pictureBoxInformationPrefix
            // 
            this.pictureBoxInformationPrefix.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxInformationPrefix.Image = global::IDMicroserver2Application.Properties.Resources.Information_24;
            this.pictureBoxInformationPrefix.Location = new System.Drawing.Point(212, 185);
            this.pictureBoxInformationPrefix.Name = "pictureBoxInformationPrefix";
            this.pictureBoxInformationPrefix.Size = new System.Drawing.Size(25, 25);
            this.pictureBoxInformationPrefix.TabIndex = 9;
            this.pictureBoxInformationPrefix.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxInformationPrefix, "Enter hexadecimal code to be appended as prefix (comma separated list, e.g.: 0D,0A = CRLF).");
            this.pictureBoxInformationPrefix.Click += new System.EventHandler(this.pictureBoxInformationPrefix_Click);
            // 
            // pictureBoxInformationSuffix
            // 
            this.pictureBoxInformationSuffix.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxInformationSuffix.Image = global::IDMicroserver2Application.Properties.Resources.Information_24;
            this.pictureBoxInformationSuffix.Location = new System.Drawing.Point(212, 216);
            this.pictureBoxInformationSuffix.Name = "pictureBoxInformationSuffix";
            this.pictureBoxInformationSuffix.Size = new System.Drawing.Size(25, 25);
            this.pictureBoxInformationSuffix.TabIndex = 10;
            this.pictureBoxInformationSuffix.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBoxInformationSuffix, "Enter hexadecimal code to be appended as suffix (comma separated list, e.g.: 0D,0A = CRLF).");
            this.pictureBoxInformationSuffix.Click += new System.EventHandler(this.pictureBoxInformationSuffix_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "Information";
            // 
            // numericUpDownCodeLength
            // 
            this.numericUpDownCodeLength.Enabled = false;
            this.numericUpDownCodeLength.Location = new System.Drawing.Point(136, 98);
            this.numericUpDownCodeLength.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.numericUpDownCodeLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownCodeLength.Name = "numericUpDownCodeLength";
            this.numericUpDownCodeLength.Size = new System.Drawing.Size(101, 25);
            this.numericUpDownCodeLength.TabIndex = 4;
            this.numericUpDownCodeLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownCodeLength.ValueChanged += new System.EventHandler(this.numericUpDownCodeLength_ValueChanged);
            // 
            // checkBoxAppendLeadingZeros
            // 
            this.checkBoxAppendLeadingZeros.AutoSize = true;
            this.checkBoxAppendLeadingZeros.Location = new System.Drawing.Point(36, 129);
            this.checkBoxAppendLeadingZeros.Name = "checkBoxAppendLeadingZeros";
            this.checkBoxAppendLeadingZeros.Size = new System.Drawing.Size(156, 21);
            this.checkBoxAppendLeadingZeros.TabIndex = 5;
            this.checkBoxAppendLeadingZeros.Text = "Append leading zeros";
            this.checkBoxAppendLeadingZeros.UseVisualStyleBackColor = true;
            this.checkBoxAppendLeadingZeros.CheckedChanged += new System.EventHandler(this.checkBoxAppendLeadingZeros_CheckedChanged);
            // 
            // checkBoxCodeLength
            // 
            this.checkBoxCodeLength.AutoSize = true;
            this.checkBoxCodeLength.Location = new System.Drawing.Point(16, 100);
            this.checkBoxCodeLength.Name = "checkBoxCodeLength";
            this.checkBoxCodeLength.Size = new System.Drawing.Size(98, 21);
            this.checkBoxCodeLength.TabIndex = 3;
            this.checkBoxCodeLength.Text = "Code length";
            this.checkBoxCodeLength.UseVisualStyleBackColor = true;
            this.checkBoxCodeLength.CheckedChanged += new System.EventHandler(this.checkBoxCodeLength_CheckedChanged);
            // 
            // checkBoxAppendCharacters
            // 
            this.checkBoxAppendCharacters.AutoSize = true;
            this.checkBoxAppendCharacters.Location = new System.Drawing.Point(16, 157);
            this.checkBoxAppendCharacters.Name = "checkBoxAppendCharacters";
            this.checkBoxAppendCharacters.Size = new System.Drawing.Size(137, 21);
            this.checkBoxAppendCharacters.TabIndex = 6;
            this.checkBoxAppendCharacters.Text = "Append characters";
            this.checkBoxAppendCharacters.UseVisualStyleBackColor = true;
            this.checkBoxAppendCharacters.CheckedChanged += new System.EventHandler(this.checkBoxAppendCharacters_CheckedChanged);
            // 
            // IDMicroserver2ApplicationSettingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxAppendCharacters);
            this.Controls.Add(this.checkBoxCodeLength);
            this.Controls.Add(this.checkBoxAppendLeadingZeros);
            this.Controls.Add(this.numericUpDownCodeLength);
            this.Controls.Add(this.pictureBoxInformationSuffix);
            this.Controls.Add(this.pictureBoxInformationPrefix);
            this.Controls.Add(this.checkBoxStartAndMinimize);
            this.Controls.Add(this.checkBoxDecimalOutput);
            this.Controls.Add(this.labelSuffix);
            this.Controls.Add(this.labelPrefix);
            this.Controls.Add(this.textBoxPrefix);
            this.Controls.Add(this.textBoxSuffix);
            this.Controls.Add(this.checkBoxSendKeys);
            this.Controls.Add(this.checkBoxCopyToClipboard);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "IDMicroserver2ApplicationSettingControl";
            this.Size = new System.Drawing.Size(433, 284);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInformationPrefix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInformationSuffix)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCodeLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox checkBoxDecimalOutput;
        private System.Windows.Forms.Label labelSuffix;
        private System.Windows.Forms.Label labelPrefix;
        private System.Windows.Forms.TextBox textBoxPrefix;
        private System.Windows.Forms.TextBox textBoxSuffix;
        private System.Windows.Forms.CheckBox checkBoxSendKeys;
        private System.Windows.Forms.CheckBox checkBoxCopyToClipboard;
        private System.Windows.Forms.CheckBox checkBoxStartAndMinimize;
        private System.Windows.Forms.PictureBox pictureBoxInformationPrefix;
        private System.Windows.Forms.PictureBox pictureBoxInformationSuffix;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.NumericUpDown numericUpDownCodeLength;
        private System.Windows.Forms.CheckBox checkBoxAppendLeadingZeros;
        private System.Windows.Forms.CheckBox checkBoxCodeLength;
        private System.Windows.Forms.CheckBox checkBoxAppendCharacters;
    }
}
