/*
 * Edits an IDMicroreaderServer2ApplicationSetting object in place: assigning Setting copies its
 * values into the controls, and each control's change handler writes its new value straight back
 * into that same object, so there is no separate save step. EnableIdModifyControls keeps the
 * dependent controls' enabled state in line with the two output check boxes and is rerun through
 * the send-keys handler. Prefix and suffix text is checked as hex bytes only for colour feedback;
 * the raw text is stored either way.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;

namespace IDMicroserver2Application
{
    public partial class IDMicroserver2ApplicationSettingControl : UserControl
    {
        /// <summary>
        /// Stays null until the constructor's first assignment, so every handler checks for null
        /// before writing to it.
        /// </summary>
        private IDMicroreaderServer2ApplicationSetting _setting;

        public IDMicroreaderServer2ApplicationSetting Setting
        {
            get
            {
                return _setting;
            }
            // Assigning a check box fires its handler, which writes the same value back into
            // _setting. SendKeys is copied before the code-length and append boxes because their
            // handlers call the send-keys handler, and that handler writes
            // checkBoxSendKeys.Checked into the setting.
            set
            {
                _setting = value;
                checkBoxCopyToClipboard.Checked = _setting.CopyToClipboard;
                checkBoxStartAndMinimize.Checked = _setting.StartAndMinimize;
                checkBoxSendKeys.Checked = _setting.SendKeys;

                checkBoxCodeLength.Checked = _setting.FitLengthEnabled;
                // The spinner accepts only 1 to 16, so a FitLength outside that range throws
                // ArgumentOutOfRangeException here.
                numericUpDownCodeLength.Value = _setting.FitLength;
                checkBoxAppendLeadingZeros.Checked = _setting.AppendLeadingZeros;
                checkBoxAppendCharacters.Checked = _setting.AppendCharacrersEnabled;
                textBoxPrefix.Text = _setting.Prefix;
                textBoxSuffix.Text = _setting.Suffix;
                checkBoxDecimalOutput.Checked = _setting.InterpretDataInDecimalFormat;

                // Handlers run only when a value actually changes, so this forces one pass of
                // EnableIdModifyControls even when every control already matched.
                checkBoxSendKeys_CheckedChanged(this, EventArgs.Empty);
            }
        }

        public IDMicroserver2ApplicationSettingControl(IDMicroreaderServer2ApplicationSetting setting)
        {
            InitializeComponent();

            this.Setting = setting;
        }

        /// <summary>
        /// The length, leading-zero, append and decimal controls are usable only while send keys or
        /// clipboard is on. Length and leading zeros also need code length checked, and prefix and
        /// suffix need append checked. For example, with clipboard on, code length unchecked and
        /// append checked, the spinner and leading zeros are disabled while prefix and suffix are
        /// enabled. Disabling a control leaves its stored value untouched.
        /// </summary>
        private void EnableIdModifyControls()
        {
            checkBoxCodeLength.Enabled = (checkBoxSendKeys.Checked || checkBoxCopyToClipboard.Checked);

            numericUpDownCodeLength.Enabled = checkBoxCodeLength.Checked && checkBoxCodeLength.Enabled;
            checkBoxAppendLeadingZeros.Enabled = checkBoxCodeLength.Checked && checkBoxCodeLength.Enabled;
            checkBoxAppendCharacters.Enabled = (checkBoxCodeLength.Enabled && checkBoxCodeLength.Enabled);
            labelPrefix.Enabled = checkBoxCodeLength.Enabled && checkBoxAppendCharacters.Checked;
            textBoxPrefix.Enabled = checkBoxCodeLength.Enabled && checkBoxAppendCharacters.Checked;
            labelSuffix.Enabled = checkBoxCodeLength.Enabled && checkBoxAppendCharacters.Checked;
            textBoxSuffix.Enabled = checkBoxCodeLength.Enabled && checkBoxAppendCharacters.Checked;
            checkBoxDecimalOutput.Enabled = checkBoxCodeLength.Enabled;
        }

        private void checkBoxSendKeys_CheckedChanged(object sender, EventArgs e)
        {
            if (_setting != null)
            {
                _setting.SendKeys = checkBoxSendKeys.Checked;
            }

            EnableIdModifyControls();
        }

        private void checkBoxCopyToClipboard_CheckedChanged(object sender, EventArgs e)
        {
            if (_setting != null)
            {
                _setting.CopyToClipboard = checkBoxCopyToClipboard.Checked;
            }

            EnableIdModifyControls();
        }

        private void checkBoxDecimalOutput_CheckedChanged(object sender, EventArgs e)
        {
            if (_setting != null)
            {
                _setting.InterpretDataInDecimalFormat = checkBoxDecimalOutput.Checked;
            }
        }

        /// <summary>
        /// Splits on commas and semicolons, dropping empty pieces, and parses each piece as a hex
        /// byte. It stops at the first bad token, so chars holds only the bytes parsed before it.
        /// For example, "0D,0A" gives CR, LF and true, while "0D,ZZ" gives CR and false. Empty text
        /// gives no chars and true, and values above FF fail.
        /// </summary>
        private bool ValidateAppendCharsText(string text, out char[] chars)
        {
            bool res = true;
            string[] tokens = text.Split(",;".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            byte b;
            List<char> list = new List<char>();

            foreach (string s in tokens)
            {
                if (!byte.TryParse(s, System.Globalization.NumberStyles.HexNumber, null, out b))
                {
                    res = false;
                    break;
                }
                list.Add((char)b);
            }

            chars = list.ToArray();

            return res;
        }

        /// <summary>
        /// The parsed chars are discarded; the pink background is the only sign of bad input, and
        /// the text is saved whether it is valid or not.
        /// </summary>
        private void textBoxPrefix_TextChanged(object sender, EventArgs e)
        {
            char[] chars;

            if (ValidateAppendCharsText(textBoxPrefix.Text, out chars))
            {
                textBoxPrefix.BackColor = SystemColors.Window;
            }
            else
            {
                textBoxPrefix.BackColor = Color.LightPink;
            }

            if (_setting != null)
            {
                _setting.Prefix = textBoxPrefix.Text;
            }
        }

        private void textBoxSuffix_TextChanged(object sender, EventArgs e)
        {
            char[] chars;

            if (ValidateAppendCharsText(textBoxSuffix.Text, out chars))
            {
                textBoxSuffix.BackColor = SystemColors.Window;
            }
            else
            {
                textBoxSuffix.BackColor = Color.LightPink;
            }
            if (_setting != null)
            {
                _setting.Suffix = textBoxSuffix.Text;
            }
        }

        /// <summary>
        /// Changing the check box runs its handler, so this also updates StartAndMinimize in the
        /// setting.
        /// </summary>
        public void SetStartAndMinimize(bool value)
        {
            checkBoxStartAndMinimize.Checked = value;
        }

        private void checkBoxStartAndMinimize_CheckedChanged(object sender, EventArgs e)
        {
            if (_setting != null)
            {
                _setting.StartAndMinimize = checkBoxStartAndMinimize.Checked;
            }
        }

        private void pictureBoxInformationPrefix_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Enter hexadecimal code to be appended as prefix\r\n(comma separated list, e.g.: 0D,0A = CRLF).", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void pictureBoxInformationSuffix_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Enter hexadecimal code to be appended as suffix\r\n(comma separated list, e.g.: 0D,0A = CRLF).", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void checkBoxAppendLeadingZeros_CheckedChanged(object sender, EventArgs e)
        {
            if (_setting != null)
            {
                _setting.AppendLeadingZeros = checkBoxAppendLeadingZeros.Checked;
            }
        }

        private void numericUpDownCodeLength_ValueChanged(object sender, EventArgs e)
        {
            if (_setting != null)
            {
                _setting.FitLength = (int)numericUpDownCodeLength.Value;
            }
        }

        /// <summary>
        /// Calls the send-keys handler only to rerun EnableIdModifyControls, which enables or
        /// disables the length spinner and leading-zero box for the new state.
        /// </summary>
        private void checkBoxCodeLength_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxSendKeys_CheckedChanged(this, EventArgs.Empty);

            if (_setting != null)
            {
                _setting.FitLengthEnabled = checkBoxCodeLength.Checked;
            }
        }

        /// <summary>
        /// Reruns EnableIdModifyControls so the prefix and suffix fields follow this box.
        /// </summary>
        private void checkBoxAppendCharacters_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxSendKeys_CheckedChanged(this, EventArgs.Empty);

            if (_setting != null)
            {
                _setting.AppendCharacrersEnabled = checkBoxAppendCharacters.Checked;
            }
        }
    }
}
