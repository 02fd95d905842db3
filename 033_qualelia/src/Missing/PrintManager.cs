using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using qualelia.Logging;

namespace qualelia
{
	/// <summary>
	/// The printers of the print dialog (PrintForm): the settings it starts with, a printer's settings,
	/// its status, location and driver (winspool's PRINTER_INFO_2) and the driver's own properties dialog.
	/// </summary>
	internal class PrintManager
	{
		public static PrintManager Instance { get; } = new PrintManager();

		/// <summary>New settings on the system's default printer.</summary>
		public PrintSettings CreatePrintSettings()
		{
			PrintSettings settings = new PrintSettings();
			PrinterSettings printer = new PrinterSettings();
			if (printer.IsValid)
				settings.PrinterName = printer.PrinterName;
			return settings;
		}

		/// <summary>The settings of the named printer, or null when no such printer is installed.</summary>
		public PrinterSettings GetPrinterSettings(string printerName)
		{
			if (string.IsNullOrEmpty(printerName))
				return null;
			PrinterSettings settings = new PrinterSettings { PrinterName = printerName };
			return settings.IsValid ? settings : null;
		}

		/// <summary>Status, location, comment and driver name of the printer; null when they can't be read.</summary>
		public string[] GetPrinterInfo(string printerName)
		{
			IntPtr handle = IntPtr.Zero;
			try
			{
				if (!OpenPrinter(printerName, out handle, IntPtr.Zero))
					return null;
				GetPrinter(handle, 2, IntPtr.Zero, 0, out int needed);
				if (needed <= 0)
					return null;
				IntPtr buffer = Marshal.AllocHGlobal(needed);
				try
				{
					if (!GetPrinter(handle, 2, buffer, needed, out needed))
						return null;
					PRINTER_INFO_2 info = (PRINTER_INFO_2)Marshal.PtrToStructure(buffer, typeof(PRINTER_INFO_2));
					string status = info.Status == 0 ? "Ready" : string.Format("0x{0:X}", info.Status);
					return new[] { status, info.pLocation ?? "", info.pComment ?? "", info.pDriverName ?? "" };
				}
				finally
				{
					Marshal.FreeHGlobal(buffer);
				}
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
			{
				// winspool is Windows' print spooler; without it the labels stay empty.
				qualeliaLogger.DebugFormat("Printer info of {0} not available: {1}", printerName, ex.Message);
				return null;
			}
			finally
			{
				if (handle != IntPtr.Zero)
					ClosePrinter(handle);
			}
		}

		/// <summary>Shows the printer driver's document properties for the settings and takes back what the user chose.</summary>
		public void ShowPrinterProperties(PrinterSettings settings, IntPtr owner)
		{
			try
			{
				IntPtr hDevMode = settings.GetHdevmode(settings.DefaultPageSettings);
				IntPtr devMode = GlobalLock(hDevMode);
				try
				{
					if (DocumentProperties(owner, IntPtr.Zero, settings.PrinterName, devMode, devMode, DM_IN_BUFFER | DM_OUT_BUFFER | DM_IN_PROMPT) == IDOK)
					{
						settings.SetHdevmode(hDevMode);
						settings.DefaultPageSettings.SetHdevmode(hDevMode);
					}
				}
				finally
				{
					GlobalUnlock(hDevMode);
					GlobalFree(hDevMode);
				}
			}
			catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException || ex is NotImplementedException)
			{
				qualeliaLogger.DebugFormat("Printer properties of {0} not available: {1}", settings.PrinterName, ex.Message);
			}
		}

		private const int DM_IN_BUFFER = 8, DM_IN_PROMPT = 4, DM_OUT_BUFFER = 2, IDOK = 1;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct PRINTER_INFO_2
		{
			public string pServerName, pPrinterName, pShareName, pPortName, pDriverName, pComment, pLocation;
			public IntPtr pDevMode;
			public string pSepFile, pPrintProcessor, pDatatype, pParameters;
			public IntPtr pSecurityDescriptor;
			public uint Attributes, Priority, DefaultPriority, StartTime, UntilTime, Status, cJobs, AveragePPM;
		}

		[DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

		[DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern bool GetPrinter(IntPtr hPrinter, int level, IntPtr pPrinter, int cbBuf, out int pcbNeeded);

		[DllImport("winspool.drv", SetLastError = true)]
		private static extern bool ClosePrinter(IntPtr hPrinter);

		[DllImport("winspool.drv", CharSet = CharSet.Unicode)]
		private static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);

		[DllImport("kernel32.dll")]
		private static extern IntPtr GlobalLock(IntPtr hMem);

		[DllImport("kernel32.dll")]
		private static extern bool GlobalUnlock(IntPtr hMem);

		[DllImport("kernel32.dll")]
		private static extern IntPtr GlobalFree(IntPtr hMem);
	}
}
