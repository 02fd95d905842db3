// The print dialog (PrintForm) calls the client's printer manager ibacg as PrintManager.
global using PrintManager = qualelia.Client.ibacg;
using System;
using System.Drawing.Printing;

namespace qualelia.Client
{
	// The names the print dialog (PrintForm) uses for the printer manager's members.
	partial class ibacg
	{
		public static ibacg Instance
		{
			get { return instance; }
		}

		/// <summary>Status, location, comment and type of the printer (GetPrinterStatus); null for an unknown printer.</summary>
		public string[] GetPrinterInfo(string printer)
		{
			return GetPrinterStatus(printer);
		}

		/// <summary>Opens the printer driver's own settings dialog for the settings (SetPrinterProperties).</summary>
		public void ShowPrinterProperties(PrinterSettings settings, IntPtr parentWindow)
		{
			SetPrinterProperties(settings, parentWindow);
		}

		/// <summary>
		/// The dialog's settings, taken from the current print settings: the printer, the frame and how
		/// the view is sized (stretched, fitted, or at its screen size, which a page may crop).
		/// </summary>
		internal qualelia.PrintSettings CreatePrintSettings()
		{
			ibace current = GetSettings();
			qualelia.PrintSettings settings = new qualelia.PrintSettings();
			settings.PrinterName = current.m_sPrinter ?? "";
			settings.PrintBorder = current.m_bPrintBorder;
			settings.ScaleMode = current.m_ePixelMode == EPixelMode.Stretch ? qualelia.PrintScaleMode.Stretch
				: current.m_ePixelMode == EPixelMode.Factor1 ? qualelia.PrintScaleMode.Crop : qualelia.PrintScaleMode.Fit;
			return settings;
		}
	}
}
