using System;
using System.Runtime.InteropServices;

namespace qualelia.View.GraphMan
{
	/// <summary>Time since the last keyboard or mouse input anywhere in the session (user32 GetLastInputInfo).</summary>
	internal static class IdleTimer
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct LASTINPUTINFO
		{
			public uint cbSize;
			public uint dwTime;
		}

		[DllImport("user32.dll")]
		private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

		/// <summary>Idle seconds; 0 when the system cannot tell (then the view is never forced back to live).</summary>
		public static double GetIdleSeconds()
		{
			try
			{
				LASTINPUTINFO info = new LASTINPUTINFO();
				info.cbSize = (uint)Marshal.SizeOf(info);
				if (!GetLastInputInfo(ref info))
					return 0;
				// Both counters are milliseconds since start and wrap after 49.7 days.
				uint idle = unchecked((uint)Environment.TickCount - info.dwTime);
				return idle / 1000.0;
			}
			catch (DllNotFoundException)
			{
				return 0;
			}
			catch (EntryPointNotFoundException)
			{
				return 0;
			}
		}
	}
}
