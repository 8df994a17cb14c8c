using System;
using System.Windows.Forms;

namespace IDMicroserver2Application
{
	/// <summary>
	/// Program start.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// Opens the main window; the command line goes to it.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainWindow(args));
		}
	}
}
