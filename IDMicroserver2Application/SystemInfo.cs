using System;

namespace TF.SystemInfo
{
	/// <summary>
	/// Facts about the operating system the program runs on.
	/// </summary>
	public static class SystemInfo
	{
		/// <summary>
		/// True on Windows 7 (NT 6.1) or later; false on older Windows and on other systems.
		/// </summary>
		public static bool IsSevenOrLater
		{
			get
			{
				return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 1);
			}
		}
	}
}
