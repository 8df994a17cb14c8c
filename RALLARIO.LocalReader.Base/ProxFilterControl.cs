/*
 * Binds three controls to one ProxFilter object. Assigning Filter copies the filter's values into
 * the controls while _loading is set, so the change handlers that fire meanwhile write nothing
 * back. After that, each handler writes its control's value straight into the filter.
 * EnableControls enables the checkbox only when a filter is set, and the two number boxes only
 * when the checkbox is also checked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RALLARIO.LocalReader.Base
{
    /// <summary>
    /// Edits a ProxFilter in place. With no filter set the controls are disabled.
    /// </summary>
    public class ProxFilterControl : UserControl
    {
        private ProxFilter _filter;
        private bool _loading;

        private GroupBox groupBoxFilter;
        private CheckBox checkBoxEnabled;
        private Label labelFirstBit;
        private NumericUpDown numericUpDownFirstBit;
        private Label labelBitCount;
        private NumericUpDown numericUpDownBitCount;

        public ProxFilter Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                // The controls are loaded without writing back into the filter.
                _loading = true;
                checkBoxEnabled.Checked = _filter != null && _filter.Enabled;
                // The values are clamped because NumericUpDown.Value throws outside
                // Minimum..Maximum. A FirstBit of 70 shows as 63, but the filter keeps 70 until
                // the box is edited. With no filter, the boxes show the ProxFilter defaults 0 and
                // 64.
                numericUpDownFirstBit.Value = _filter != null ? Math.Max(0, Math.Min(63, _filter.FirstBit)) : 0;
                numericUpDownBitCount.Value = _filter != null ? Math.Max(1, Math.Min(64, _filter.BitCount)) : 64;
                _loading = false;
                EnableControls();
            }
        }

        public ProxFilterControl()
        {
            InitializeComponent();
            EnableControls();
        }

        private void EnableControls()
        {
            checkBoxEnabled.Enabled = _filter != null;
            numericUpDownFirstBit.Enabled = _filter != null && checkBoxEnabled.Checked;
            numericUpDownBitCount.Enabled = _filter != null && checkBoxEnabled.Checked;
        }

        private void checkBoxEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (_filter != null && !_loading)
            {
                _filter.Enabled = checkBoxEnabled.Checked;
            }
            // This runs on every check change, so the number boxes follow the checkbox at once.
            EnableControls();
        }

        private void numericUpDownFirstBit_ValueChanged(object sender, EventArgs e)
        {
            if (_filter != null && !_loading)
            {
                _filter.FirstBit = (int)numericUpDownFirstBit.Value;
            }
        }

        private void numericUpDownBitCount_ValueChanged(object sender, EventArgs e)
        {
            if (_filter != null && !_loading)
            {
                _filter.BitCount = (int)numericUpDownBitCount.Value;
            }
        }

        private void InitializeComponent()
        {
            this.groupBoxFilter = new GroupBox();
            this.checkBoxEnabled = new CheckBox();
            this.labelFirstBit = new Label();
            this.numericUpDownFirstBit = new NumericUpDown();
            this.labelBitCount = new Label();
            this.numericUpDownBitCount = new NumericUpDown();
            this.groupBoxFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Location = new Point(16, 24);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.Text = "Filter enabled";
            this.checkBoxEnabled.CheckedChanged += new EventHandler(this.checkBoxEnabled_CheckedChanged);
            // 
            // labelFirstBit
            // 
            this.labelFirstBit.AutoSize = true;
            this.labelFirstBit.Location = new Point(16, 60);
            this.labelFirstBit.Name = "labelFirstBit";
            this.labelFirstBit.Text = "First bit:";
            // 
            // numericUpDownFirstBit
            // 
            this.numericUpDownFirstBit.Location = new Point(120, 58);
            this.numericUpDownFirstBit.Maximum = 63;
            this.numericUpDownFirstBit.Name = "numericUpDownFirstBit";
            this.numericUpDownFirstBit.Size = new Size(80, 22);
            this.numericUpDownFirstBit.ValueChanged += new EventHandler(this.numericUpDownFirstBit_ValueChanged);
            // 
            // labelBitCount
            // 
            this.labelBitCount.AutoSize = true;
            this.labelBitCount.Location = new Point(16, 92);
            this.labelBitCount.Name = "labelBitCount";
            this.labelBitCount.Text = "Bit count:";
            // 
            // numericUpDownBitCount
            // 
            this.numericUpDownBitCount.Location = new Point(120, 90);
            this.numericUpDownBitCount.Minimum = 1;
            this.numericUpDownBitCount.Maximum = 64;
            this.numericUpDownBitCount.Value = 64;
            this.numericUpDownBitCount.Name = "numericUpDownBitCount";
            this.numericUpDownBitCount.Size = new Size(80, 22);
            this.numericUpDownBitCount.ValueChanged += new EventHandler(this.numericUpDownBitCount_ValueChanged);
            // 
            // groupBoxFilter
            // 
            this.groupBoxFilter.Controls.Add(this.checkBoxEnabled);
            this.groupBoxFilter.Controls.Add(this.labelFirstBit);
            this.groupBoxFilter.Controls.Add(this.numericUpDownFirstBit);
            this.groupBoxFilter.Controls.Add(this.labelBitCount);
            this.groupBoxFilter.Controls.Add(this.numericUpDownBitCount);
            this.groupBoxFilter.Dock = DockStyle.Fill;
            this.groupBoxFilter.Name = "groupBoxFilter";
            this.groupBoxFilter.Text = "Card number filter";
            // 
            // ProxFilterControl
            // 
            this.Controls.Add(this.groupBoxFilter);
            this.Name = "ProxFilterControl";
            this.Size = new Size(480, 212);
            this.groupBoxFilter.ResumeLayout(false);
            this.groupBoxFilter.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
