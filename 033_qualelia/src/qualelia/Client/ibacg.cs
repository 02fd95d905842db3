/*
 * Wraps Windows Forms printing and a few spooler calls behind one shared instance that holds the
 * current print settings and a lazily built cache of installed printers. GetSettings and
 * GetPrinterSettings build that cache on first use and hand out clones. ShowSettingsDialog
 * replaces the settings and the cached entry for the chosen printer. Print parses the header text,
 * builds a PrintDocument for the selected printer and hooks OnPrintPage for a single page, where
 * PrintHeader, ScaleBounds and the printable object use the fields Print has just set.
 * GetPrinterStatus and SetPrinterProperties call the spooler directly to read a printer's state
 * and to show the driver's property dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;

using qualelia.Client.View;
using qualelia.Logging;
using qualelia.Utility;

namespace qualelia.Client
{
	/// <summary>
	/// Class for printing through Windows Printing API
	/// </summary>
	partial class ibacg : IPrinter
	{
		/// <summary>
		/// GlobalLock, GlobalUnlock and GlobalFree are used only by SetPrinterProperties, to pin
		/// and then release the DEVMODE handle returned by PrinterSettings.GetHdevmode.
		/// </summary>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern IntPtr GlobalLock(IntPtr hMem);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern bool GlobalUnlock(IntPtr hMem);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		static extern bool GlobalFree(IntPtr hMem);
		
		/// <summary>
		/// Called twice by SetPrinterProperties: first with fMode 0 to learn the size of the
		/// DEVMODE buffer, then with the flags below to fill that buffer and show the driver
		/// dialog.
		/// </summary>
		[DllImport("winspool.drv", SetLastError = true)]
		static extern int DocumentProperties(
			IntPtr hWnd, //HWND hWnd,                       // handle to parent window
			IntPtr hPrinter,                    // handle to printer object
			[MarshalAs(UnmanagedType.LPStr)]
			string pDeviceName,                 // device name
			IntPtr pDevModeOutput,              // modified device mode
			IntPtr pDevModeInput,               // original device mode
			int fMode);							// mode options

		/// <summary>
		/// DM_IN_BUFFER merges the input DEVMODE, DM_IN_PROMPT shows the driver's dialog and
		/// DM_OUT_BUFFER writes the result to the output buffer; SetPrinterProperties combines all
		/// three.
		/// </summary>
		const int DM_OUT_BUFFER = 2;
		const int DM_IN_PROMPT = 4;
		const int DM_IN_BUFFER = 8;
		/// <summary>
		/// Access level requested by OpenPrinter in GetPrinterStatus, enough to read the printer's
		/// information.
		/// </summary>
		const int PRINTER_ACCESS_USE = 0x00000008;

		[DllImport("winspool.drv", SetLastError=true)]
		static extern bool OpenPrinter(
			[MarshalAs( UnmanagedType.LPStr )]
			string pPrinterName,			// printer name
			out IntPtr phPrinter,			// handle to printer object
			ref PRINTER_DEFAULTS pDefault);	// printer defaults

		/// <summary>
		/// Level 2 fills a PRINTER_INFO_2. Calling it with a null buffer and size 0 only reports
		/// the needed size in pcbNeeded.
		/// </summary>
		[DllImport("winspool.drv", SetLastError = true)]
		static extern bool GetPrinter(
			IntPtr hPrinter,	// handle to printer object
			int Level,			// information level
			IntPtr pPrinter,	// printer information buffer
			int cbBuf,			// size of printer information buffer
			out int pcbNeeded	// bytes received or required
			);
		// level of detail is 2

		[DllImport("winspool.drv", SetLastError = true)]
		static extern bool ClosePrinter(
			IntPtr hPrinter  //HANDLE hPrinter 	// handle to printer object
			);

		/// <summary>
		/// Only DesiredAccess is set before OpenPrinter; the datatype and DEVMODE stay null.
		/// </summary>
		[StructLayout( LayoutKind.Sequential )]
		struct PRINTER_DEFAULTS
		{
			[MarshalAs( UnmanagedType.LPStr )]
			public string pDatatype;
			public IntPtr pDevMode;
			public int    DesiredAccess;
		}

		/// <summary>
		/// Field order must match the native level-2 layout, because Marshal.PtrToStructure reads
		/// it sequentially from the GetPrinter buffer; strings are read as ANSI.
		/// </summary>
		private struct PRINTER_INFO_2
		{
			[MarshalAs(UnmanagedType.LPStr)]
			public string pServerName; //LPWSTR 	  pServerName;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pPrinterName; //LPWSTR 	  pPrinterName;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pShareName; //LPWSTR 	  pShareName;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pPortName; //LPWSTR 	  pPortName;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pDriverName; //LPWSTR 	  pDriverName;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pComment; //LPWSTR 	  pComment;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pLocation; //LPWSTR 	  pLocation;
			public IntPtr pDevMode; //LPDEVMODE 	pDevMode;
			[MarshalAs(UnmanagedType.LPStr)]
			public string SepFile;// PSTR 	pSepFile;
			[MarshalAs(UnmanagedType.LPStr)]
			public string PrintProcessor;// PSTR 	pPrintProcessor;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pDatatype;// PSTR 	pDatatype;
			[MarshalAs(UnmanagedType.LPStr)]
			public string pParameters;// PSTR 	pParameters;
			public IntPtr pSecurityDescriptor;// PSECURITY_DESCRIPTOR 	pSecurityDescriptor;
			public int Attributes; // DWORD 	Attributes;
			public int Priority;// DWORD 	Priority;
			public int DefaultPriority;// DWORD 	DefaultPriority;
			public int StartTime;// DWORD 	StartTime;
			public int UntilTime;// DWORD 	UntilTime;
			/// <summary>
			/// Status flag value that StatusToString turns into text.
			/// </summary>
			public int Status; //DWORD 	Status;
			public int cJobs;// DWORD 	cJobs;
			public int AveragePPM;// DWORD 	AveragePPM;
		};

		#region Members

		static string _configFile = ClientPath.GetAbsolutePath("cytaRioPrint.cfg");

		/// <summary>
		/// Stays null until the first enumeration, and null is what makes GetSettings and
		/// GetPrinterSettings enumerate. Entries are unique by printer name.
		/// </summary>
		List<PrinterSettings> _allPrinters;
		/// <summary>
		/// Current print settings; m_sPrinter names the printer used by CreatePrintDocument.
		/// </summary>
		ibace _settings;
		/// <summary>
		/// The three header texts are set by Print and read by PrintHeader on the following page.
		/// </summary>
		string _dateString;
		string _titleString;
		string _footerString;
		/// <summary>
		/// Set from the printable's PixelSize at the start of each print.
		/// </summary>
		System.Drawing.Size _printableBounds;
		/// <summary>
		/// Non-null only while Print runs pd.Print(); OnPrintPage draws through it.
		/// </summary>
		IPrintable _printable;

		#endregion

		#region Singleton

		// Singleton
		static ibacg _instance = new ibacg();
		// Private constructor
		ibacg()
		{
			// Printers are not enumerated here. _allPrinters stays null so that the first settings
			// or printer lookup does it.
			_settings = new ibace();
			_allPrinters = null;
		}
		public static ibacg instance
		{
			get
			{
				return _instance;
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Rebuilds the cache from PrinterSettings.InstalledPrinters, one PrinterSettings per
		/// distinct name. If the saved printer is no longer listed, the system default printer is
		/// selected instead.
		/// </summary>
		private void UpdateInstalledPrinters()
		{
			// update list in case printers are added or removed
			_allPrinters = new List<PrinterSettings>();

			try
			{
				foreach (string printer in PrinterSettings.InstalledPrinters)
				{
					if (_allPrinters.Find(p => p.PrinterName == printer) == null)
					{
						PrinterSettings ps = new PrinterSettings();
						ps.PrinterName = printer;
						_allPrinters.Add(ps);
					}
				}
			}
			catch (Exception ex)
			{
				// After a failure the list keeps whatever printers were added before the
				// exception, possibly none, and the default-printer check below still runs.
				qualeliaLogger.DebugFormat("Error enumerating printers: {0}", ex.ToString());
			}
			// set default printer
			if ( _allPrinters.Find(p => p.PrinterName == _settings.m_sPrinter) == null)
			{
				// Example: the saved printer was removed and the default is listed, so m_sPrinter
				// becomes the default's name; with no default it becomes empty, which
				// GetPrinterSettings will later reject.
				PrinterSettings def = _allPrinters.Find(p => p.IsDefaultPrinter) ;
				_settings.m_sPrinter = (def == null) ? "" : def.PrinterName;
			}
		}

		/// <summary>
		/// Compares the whole value for equality with single status flags. A combination such as
		/// 8|16 = 24, like 0 and any unlisted value, yields the "Ready" text.
		/// </summary>
		private string StatusToString(int status)
		{
			string result;
			if (status == 0)
				result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("Ready");
			else
				if (status == 1)
					result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("Paused");
				else
					if (status == 2)
						result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("error");
					else
						if (status == 8)
							result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("PaperJam");
						else
							if (status == 16)
								result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("OutOfPaper");
							else
								if (status == 64)
									result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("PaperProblem");
								else
									if (status == 128)
										result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("Offline");
									else
										if (status == 512)
											result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("Busy");
										else
											if (status == 2048)
												result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("OutputBinFull");
											else
												if (status == 4096)
													result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("NotAvailable");
												else
													if (status == 262144)
														result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("NoToner");
													else
														if (status == 2097152)
															result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("OutOfMemory");
														else
															if (status == 4194304)
																result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("DoorOpen");
															else
																result = QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("Ready");
			return result;
		}

		#endregion

		#region Public methods

		public void OnUpdateLayout()
		{
		}

		public void ReadXml( XmlNode a_oNode )
		{
			_settings.ReadXml( a_oNode );
		}

		public void WriteXml( XmlTextWriter a_oWriter )
		{
			_settings.WriteXml( a_oWriter );
		}

		/// <summary>
		/// The first call enumerates printers so m_sPrinter is corrected before cloning. Callers
		/// get a copy, and changing it does not affect the stored settings.
		/// </summary>
		public ibace GetSettings()
		{
			if (_allPrinters == null)
			{
				UpdateInstalledPrinters();
			}

			return _settings.Clone();
		}

		/// <summary>
		/// Looks the name up in the cache and validates it. A name that is not cached is added only
		/// if its PrinterSettings is valid, and a cached entry that has become invalid is dropped.
		/// Returns null in both failure cases.
		/// </summary>
		public PrinterSettings GetPrinterSettings( string printer )
		{
			if (_allPrinters == null)
			{
				UpdateInstalledPrinters();
			}
			PrinterSettings s = _allPrinters.Find(p => p.PrinterName == printer);
			if (s == null)
			{
				s = new PrinterSettings();
				s.PrinterName = printer;
				if (!s.IsValid)
					return null;
				else
					_allPrinters.Add(s);
			}
			else if (!s.IsValid)
			{
				_allPrinters.Remove(s);
				return null;
			}
			// Returns a clone so that callers changing page or printer options do not alter the
			// cached entry.
			return (PrinterSettings)s.Clone();
		}

		/// <summary>
		/// Opens the printer, reads its level-2 information and returns four strings: status text,
		/// location (or port when the location is empty), comment and driver name. Returns null if
		/// any step fails. The handle and buffer are released in finally.
		/// </summary>
		public string[] GetPrinterStatus( string printer )
		{
			bool enumPrinter = false;
			string[] status = new string[4];
			IntPtr phPrinter = IntPtr.Zero;
			IntPtr infoBuffer = IntPtr.Zero;
			try
			{
				// Retrieve the handle to the printer by calling the OpenPrinter function.
				PRINTER_DEFAULTS pds = new PRINTER_DEFAULTS();
				pds.DesiredAccess = PRINTER_ACCESS_USE;
				if (!OpenPrinter(printer, out phPrinter, ref pds))
				{
					throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
				}
				int cbNeeded;    //Bytes necessory to store PRINTER_INFO_2
				// This sizing call fails by design; only cbNeeded matters, and a non-positive size
				// is treated as an error.
				GetPrinter(phPrinter, 2, IntPtr.Zero, 0, out cbNeeded);
				if (cbNeeded <= 0)
				{
					throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
				}
				infoBuffer = Marshal.AllocHGlobal(cbNeeded);
				// Set only after allocation succeeds, so finally frees the buffer only when there
				// is one.
				enumPrinter = true;
				if (!GetPrinter(phPrinter, 2, infoBuffer, cbNeeded, out cbNeeded))
				{
					throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
				}
				PRINTER_INFO_2 printerinfo = (PRINTER_INFO_2)Marshal.PtrToStructure(infoBuffer, typeof(PRINTER_INFO_2));
				status[0] = this.StatusToString(printerinfo.Status);
				status[1] = (printerinfo.pLocation == "")? printerinfo.pPortName : printerinfo.pLocation;
				status[2] = printerinfo.pComment;
				status[3] = printerinfo.pDriverName;
			}
			catch (Exception)
			{
				status = null;
			}
			finally
			{
				if (enumPrinter)
					Marshal.FreeHGlobal(infoBuffer);
				if (phPrinter != IntPtr.Zero)
					ClosePrinter(phPrinter);
			}
			return status;
		}

		/// <summary>
		/// Shows the settings form modally, owned by parent when one is given. On OK with new
		/// settings, replaces _settings and swaps the cached entry for the chosen printer for the
		/// form's PrinterSettings. Any other outcome returns Cancel and leaves everything
		/// unchanged.
		/// </summary>
		public DialogResult ShowSettingsDialog( IWin32Window parent)
		{
			using ( ibaca printerForm = new ibaca())
			{
				DialogResult result ;
				if ( parent == null)
					result = printerForm.ShowDialog();
				else
					result = printerForm.ShowDialog(parent);

				if (result == DialogResult.OK && printerForm.NewSettings != null)
				{
					_settings = printerForm.NewSettings;
					_settings.UpdatePrinterSettings();
					// Removing by name first keeps the cache to at most one entry per printer.
					_allPrinters.RemoveAll(p => p.PrinterName == printerForm.NewPrinterSettings.PrinterName);
					_allPrinters.Add(printerForm.NewPrinterSettings);
					return DialogResult.OK;
				}

				return DialogResult.Cancel;
			}
		}

		/// <summary>
		/// Shows the driver's document-properties dialog seeded with a_oSettings, and writes the
		/// result back into a_oSettings only when the user confirms. Errors are collected and shown
		/// in a message box after all native memory is released.
		/// </summary>
		public void SetPrinterProperties(PrinterSettings a_oSettings, IntPtr a_oParentWnd)
		{
			bool hPrinterOpened = false;
			bool pDevModeAllocated = false;
			bool modeAllocated = false;
			IntPtr pDevMode = IntPtr.Zero;
			IntPtr modeBuffer = IntPtr.Zero;
			string errorMessage = null;
			try
			{
				// get printer's devmode
				pDevMode = a_oSettings.GetHdevmode();
				// GetHdevmode allocates global memory that the caller must free; this flag makes
				// finally call GlobalFree.
				pDevModeAllocated = true;
				// lock the devmode memory
				IntPtr pDev = GlobalLock(pDevMode);
				if (pDev == IntPtr.Zero)
				{
					throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
				}
				// Despite its name, this flag records that GlobalLock succeeded, so finally
				// unlocks only a locked handle.
				hPrinterOpened = true;

				// Copies the current page settings into the DEVMODE so the dialog opens with the
				// page setup already in use.
				a_oSettings.DefaultPageSettings.CopyToHdevmode(pDevMode);

				// get buffer size
				int nBytesNeeded = DocumentProperties(a_oParentWnd, IntPtr.Zero, a_oSettings.PrinterName, IntPtr.Zero, pDev, 0);
				// The size call's result is the byte count for the output buffer; a negative value
				// means failure.
				if (nBytesNeeded < 0)
				{
					throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
				}
				modeBuffer = Marshal.AllocHGlobal(nBytesNeeded);
				modeAllocated = true;
				// Get the required DEVMODE to the memory block.
				int isOk = DocumentProperties(a_oParentWnd, IntPtr.Zero, a_oSettings.PrinterName, modeBuffer, pDev, DM_IN_BUFFER | DM_IN_PROMPT | DM_OUT_BUFFER);
				if (isOk < 0)
				{
					throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
				}
				// 1 means the user confirmed the dialog; on cancel a_oSettings keeps its previous
				// values.
				if (isOk == 1)
				{
					a_oSettings.SetHdevmode(modeBuffer);
					a_oSettings.DefaultPageSettings.SetHdevmode(modeBuffer);
				}

			}
			catch (Exception e)
			{
				errorMessage = e.Message;
			}
			finally
			{
				if(modeAllocated)
					Marshal.FreeHGlobal(modeBuffer);
				if(hPrinterOpened)
					GlobalUnlock(pDevMode);
				if(pDevModeAllocated)
					GlobalFree(pDevMode);
			}
			// Shown only after the finally block, so the handles are already released while the
			// box is open.
			if (errorMessage != null)
			{
				MessageBox.Show(Control.FromHandle(a_oParentWnd), QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("ErrorWhilePrintProp") + ":\n\n" + errorMessage,
					QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("PrintPropError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Builds a PrintDocument for the selected printer. If that printer is invalid, opens the
		/// settings dialog once and retries, then reports an error and returns null.
		/// </summary>
		PrintDocument CreatePrintDocument( string documentName, IWin32Window parent)
		{
			PrinterSettings ps = GetPrinterSettings(_settings.m_sPrinter);
			if (ps == null)
			{
				ShowSettingsDialog(parent);
				ps = GetPrinterSettings(_settings.m_sPrinter);
				if (ps == null)
				{
					MessageBox.Show(QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("NoValidPrinter"), QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("PrintError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
			}
			// normal way of printing => causes e.HasMorePages set to true
			PrintDocument pd = new PrintDocument();
			pd.OriginAtMargins = false; //e.Graphics.VisibleClipBounds returns the rectangle inside of the margins
			pd.DocumentName = "cytaRio - " + documentName;
			pd.PrinterSettings = ps;
			pd.DefaultPageSettings = ps.DefaultPageSettings.Clone() as PageSettings;
			//because we want soft margins and .print doesn't compensate for hard margins we ourselves account for them
			pd.DefaultPageSettings.Margins.Left = Math.Max(0, pd.DefaultPageSettings.Margins.Left - (int)pd.DefaultPageSettings.HardMarginX);
			pd.DefaultPageSettings.Margins.Right += (int)pd.DefaultPageSettings.HardMarginX;
			pd.DefaultPageSettings.Margins.Top = Math.Max(0, pd.DefaultPageSettings.Margins.Top - (int)pd.DefaultPageSettings.HardMarginY);
			pd.DefaultPageSettings.Margins.Bottom += (int)pd.DefaultPageSettings.HardMarginY;
			return pd;
		}

		/// <summary>
		/// Prints one page of a_oControl, optionally after the settings dialog. a_sExtraInfo is
		/// either a title or "date~title~footer". Errors are logged and shown in a message box.
		/// </summary>
		public void Print(IPrintable a_oControl, string a_sExtraInfo, bool askOk)
		{
			try
			{
				if (a_oControl == null)
					return;
				IWin32Window asWindow = a_oControl as IWin32Window;

				if (!askOk || (ShowSettingsDialog(asWindow) == DialogResult.OK))
				{
					if (a_sExtraInfo == null)
						a_sExtraInfo = "";

					if(a_sExtraInfo.Contains("~"))
					{
						// Example: "A~B" gives date "A", title "B" and an empty footer, so
						// PrintHeader skips the footer.
						string[] s = a_sExtraInfo.Split('~');
						_dateString = (s.Length >= 1) ? s[0] : "";
						_titleString = (s.Length >= 2) ? s[1] : "";
						_footerString = (s.Length >= 3) ? s[2] : "";
					}
					else
					{
						// Without a tilde, the whole text is the title, the date is now in general
						// format and the footer is the version string.
						_dateString = DateTime.Now.ToString("G");
						_titleString = a_sExtraInfo;
						_footerString = "cytaRio v" + CytaRioGit.GetVersionGit();
					}

					PrintDocument pd = CreatePrintDocument(_titleString, a_oControl as IWin32Window);
					if ( pd != null)
					{
						_printable = a_oControl;
						_printableBounds = a_oControl.PixelSize;
						Form f = (a_oControl as Control)?.FindForm();
						bool topmost = (f != null && f.TopMost);
						if (topmost)
							f.TopMost = false;
						// The page handler is attached only for this call and detached right after
						// pd.Print() returns.
						pd.PrintPage += new PrintPageEventHandler(OnPrintPage);
						pd.Print();
						pd.PrintPage -= new PrintPageEventHandler(OnPrintPage);
						if (topmost)
							f.TopMost = true; 
						_printable = null;
						pd.Dispose();
					}
				}
			}
			catch (Exception e)
			{
				qualeliaLogger.DebugFormat("Print error: {0}", e.ToString());
				MessageBox.Show(a_oControl as IWin32Window, QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("PrintErrorText") + "\n\n" + e.Message,
					QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("PrintError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Factor100 shrinks one side of the bounds so they match the wanted aspect ratio, centred
		/// on the other axis. Factor1 keeps the position and sets the size to the wanted pixels
		/// converted through screen DPI. Any other mode returns the bounds unchanged, stretched.
		/// </summary>
		System.Drawing.Rectangle ScaleBounds(System.Drawing.Rectangle a_oBounds, System.Drawing.Size a_oWantedSize)
		{
			System.Drawing.Rectangle r = a_oBounds;
			if ( _settings.m_ePixelMode == EPixelMode.Factor100 )
			{
				double hFactor = a_oBounds.Width / (double)a_oWantedSize.Width;
				double vFactor = a_oBounds.Height / (double)a_oWantedSize.Height;
				if (hFactor <= vFactor)
				{
					// Example: bounds 800x600 and wanted 400x400 give hFactor 2 > vFactor 1.5, so
					// the else branch sets width 600 and X += 100.
					r.Height = (int)((a_oWantedSize.Height / (double)a_oWantedSize.Width) * r.Width);
					r.Y += (a_oBounds.Height - r.Height) / 2;
				}
				else
				{
					r.Width = (int)((a_oWantedSize.Width / (double)a_oWantedSize.Height) * r.Height);
					r.X += (a_oBounds.Width - r.Width) / 2;
				}
			}
			else if ( _settings.m_ePixelMode == EPixelMode.Factor1 )
			{
				// for 100%, just take the number of pixels, devised by the scaling factor for the resolution it's designed for
				Graphics g = Graphics.FromHwnd( IntPtr.Zero );
				// Example: 192 pixels at 96 DPI give 200, that is two inches in the
				// hundredths-of-an-inch units of the page bounds.
				r.Width = (int)(100f * a_oWantedSize.Width / g.DpiX);
				r.Height = (int)(100f * a_oWantedSize.Height / g.DpiY);
				g.Dispose();
			}
			return r;
		}

		/// <summary>
		/// Draws the date at the left, the title centred and the footer at the right along y = 0,
		/// with a line underneath. Returns the header height in page units.
		/// </summary>
		int PrintHeader(PrintPageEventArgs e)
		{
			Font footerFont = new Font("Arial", 9);
			// In landscape the printable area's height is used as the width.
			float paperwidth = e.PageSettings.Landscape ? e.PageSettings.PrintableArea.Height : e.PageSettings.PrintableArea.Width;

			if (!string.IsNullOrEmpty(_dateString))
			{
				float x = 0;
				string s = _dateString;
				e.Graphics.DrawString(s, footerFont, Brushes.Black, x, 0);
			}
			SizeF stringSize;
			if (!string.IsNullOrEmpty(_titleString))
			{
				string s = _titleString;
				stringSize = e.Graphics.MeasureString( s , footerFont);
				e.Graphics.DrawString(s, footerFont, Brushes.Black, ((paperwidth - stringSize.Width) / 2f), 0);
			}
			else
				stringSize = e.Graphics.MeasureString("A", footerFont);

			if (!string.IsNullOrEmpty(_footerString))
			{
				string s = _footerString;
				stringSize = e.Graphics.MeasureString(s, footerFont);
				e.Graphics.DrawString(s, footerFont, Brushes.Black, new PointF(paperwidth - stringSize.Width, 0));
			}
			// The line's y uses the last string measured: the footer if present, otherwise the
			// title, otherwise "A".
			e.Graphics.DrawLine(Pens.Black, 0, stringSize.Height, paperwidth - 1, stringSize.Height);
			footerFont.Dispose();
			// Example: a text height of 14.6 gives ceil 15 + 1 = 16.
			return (int)Math.Ceiling(stringSize.Height) + 1;
		}

		/// <summary>
		/// Draws the single page: optional header, scaled and optionally framed bounds, then the
		/// printable clipped to them. Exceptions cancel the job and are shown to the user.
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			try
			{
				//bounds we can work in without clipping when using margins of e
				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
				System.Drawing.Rectangle bounds = e.MarginBounds;
				if ( _settings.m_bPrintBorder)
				{
					int headerheight = PrintHeader(e);
					// Example: MarginBounds.Y 10 and header height 16 give skipped 6, Y 16 and 6
					// less height. A Y of 16 or more is left as it is.
					if (bounds.Y < headerheight)
					{
						int skipped = headerheight - bounds.Y;
						bounds.Y = headerheight;
						//shrink the height by the skipped part so the bottom stays where it was
						bounds.Height -= skipped;
					}
				}
				//now scale bounds so that either the width or the height is filled, but the aspect ratio is kept
				System.Drawing.Rectangle printBounds = ScaleBounds(bounds, _printable.PixelSize);
				// The frame is drawn at half-pixel offsets inside printBounds, and the area is
				// then shrunk by 1 on each side so the printable cannot paint over the frame.
				if ( _settings.m_bDrawBackgroundRectangle)
				{
					//draw rectangle surrounding the graph & documentName
					e.Graphics.DrawRectangle(Pens.Black, printBounds.X + 0.5f, printBounds.Y + 0.5f,
						printBounds.Width - 1, printBounds.Height - 1);
					printBounds = new System.Drawing.Rectangle(printBounds.X + 1, printBounds.Y + 1,
						printBounds.Width - 2, printBounds.Height - 2);
				}

				e.Graphics.SetClip(printBounds);

				_printable.Print(e.Graphics, printBounds); 
			}
			catch (Exception ex)
			{
				// Cancelling stops the whole job after the first failing page.
				e.Cancel = true;
				qualeliaLogger.DebugFormat("Print error: {0}", ex.ToString());
				MessageBox.Show(QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("PrintErrorText") + "\n\n" + ex.Message,
					QualeliaAnalyzer.LanguageSupport.Instance.GetTranslation("PrintError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// if set to true it will cause infinite printing...
			e.HasMorePages = false;
		}

		#endregion
	}
}
