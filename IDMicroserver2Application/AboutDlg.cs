using System;
using System.Windows.Forms;

namespace IDMicroserver2Application
{
    public partial class AboutDlg : Form
    {
        private static string rsVersion = "Version: {0} (released on {1})";

        public AboutDlg()
        {
            InitializeComponent();

            // The third dot-separated part of ProductVersion counts days and the fourth counts
            // seconds from this base, so 1.0.10.3600 gives ten days and one hour later; fewer than
            // four parts, or a non-numeric part, makes the constructor throw.
            DateTime releaseTime = new DateTime(2000, 1, 1);
            string[] versionParts = System.Windows.Forms.Application.ProductVersion.Split(new char[] { '.' });
            releaseTime = releaseTime.AddDays(int.Parse(versionParts[2]));
            releaseTime = releaseTime.AddSeconds(int.Parse(versionParts[3]));

            labelCopyright.Text = string.Format("© 2004 - {0} BRASADEX s.r.o.", releaseTime.Year.ToString());
            labelVersion.Text = string.Format(rsVersion, System.Windows.Forms.Application.ProductVersion, releaseTime.ToShortDateString());
        }

        private void linkLabelWWW_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A failure to start the browser is shown in an error box rather than escaping the
            // click handler.
            try
            {
                System.Diagnostics.Process.Start("http://www.brasadex.cz/");
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
