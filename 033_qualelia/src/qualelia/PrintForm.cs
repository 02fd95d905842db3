/*
 * Dialog that edits print options (printer, paper size and tray, orientation, margins, scale mode,
 * header, border and copies) and mirrors them in a preview panel. The constructor gets a
 * PrintSettings object from PrintManager. On load the form lists the installed printers and
 * selects the saved or default one; that selection loads the printer's settings and fills the
 * paper combos, and UpdateControls then copies the saved values into the controls. Margins are
 * held in hundredths of an inch and shown in inches or centimetres, with spinner minima taken from
 * the printable area. The m_updatingMargins and m_fillingSizes flags stop handlers from re-running
 * checks that other handlers trigger, and OK writes the controls back through StoreControls.
 */
using System;
using System.Text;
using System.Drawing.Printing;
using System.Drawing;
using qualelia.Properties;
using System.Windows.Forms;
using qualelia.Logging;

namespace qualelia
{
	/// <summary>
	/// Class Representing printform
	/// </summary>
	internal class PrintForm : System.Windows.Forms.Form
	{
		#region Variables
		/// <summary>
		/// property for printform
		/// </summary>
		private PrintSettings m_settings;
		/// <summary>
		/// printersettings for current printer
		/// </summary>
		private PrinterSettings m_printerSettings;
		/// <summary>
		/// pagesettings for current printer
		/// </summary>
		private PageSettings m_pageSettings;
		/// <summary>
		/// user control with self-written printpreview
		/// </summary>
		private PrintPreviewPanel m_preview;
		/// <summary>
		/// Unit the margin spinners currently show. OnUnitChanged compares the combo against it to
		/// detect a real change and uses it as the source unit for conversion.
		/// </summary>
		private PrintUnit m_unit;
		/// <summary>
		/// True while OnPrinterChanged rebuilds the size list. The OnPaperSizeChanged calls this
		/// raises then skip UpdateMarginMinimums, which runs once after the list is complete.
		/// </summary>
		private bool m_fillingSizes = false;
		/// <summary>
		/// Set while code assigns spinner values itself, so that OnMarginChanged returns at once
		/// instead of clamping and updating the preview again.
		/// </summary>
		private bool m_updatingMargins = false;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox gbPrinter;
		private System.Windows.Forms.Button m_btnPrintProp;
		private System.Windows.Forms.ComboBox comboPrinters;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.GroupBox gbPaper;
		private System.Windows.Forms.GroupBox gbScale;
		private System.Windows.Forms.Label lblSize;
		private System.Windows.Forms.ComboBox comboSize;
		private System.Windows.Forms.ComboBox comboSource;
		private System.Windows.Forms.Label lblSource;
		private System.Windows.Forms.GroupBox gbMargins;
		private System.Windows.Forms.ComboBox comboUnit;
		private System.Windows.Forms.Label lblUnit;
		private System.Windows.Forms.NumericUpDown udRight;
		private System.Windows.Forms.NumericUpDown udLeft;
		private System.Windows.Forms.NumericUpDown udBottom;
		private System.Windows.Forms.NumericUpDown udTop;
		private System.Windows.Forms.Label lblBottom;
		private System.Windows.Forms.Label lblRight;
		private System.Windows.Forms.Label lblLeft;
		private System.Windows.Forms.Label lbTop;
		private System.Windows.Forms.GroupBox gbOrientation;
		private System.Windows.Forms.RadioButton radioLandscape;
		private System.Windows.Forms.RadioButton radioPortrait;
		private System.Windows.Forms.GroupBox gbOutput;
		private System.Windows.Forms.NumericUpDown udCopies;
		private System.Windows.Forms.Label lblCopies;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button m_btnDefaults;
		private System.Windows.Forms.RadioButton radioFit;
		private System.Windows.Forms.RadioButton radioCrop;
		private System.Windows.Forms.RadioButton radioStretch;
		private System.Windows.Forms.CheckBox checkHeader;
		private System.Windows.Forms.CheckBox checkBorder;
		private System.Windows.Forms.Label m_lblLocationValue;
		private System.Windows.Forms.Label m_lblStatusValue;
		private System.Windows.Forms.Label m_lblTypeValue;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.GroupBox gbPreview;
		private System.Windows.Forms.ToolTip toolTip;
		#endregion

		#region constructor
		/// <summary>
		/// constructor
		/// </summary>
		public PrintForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// These labels stay empty until OnPrinterChanged fills them from the printer info, and
			// they keep their old text if that info is null.
			m_lblLocationValue.Text = "";
			m_lblStatusValue.Text = "";
			m_lblTypeValue.Text = "";

			// The preview panel is created here rather than in InitializeComponent and fills the
			// preview group box.
			this.m_preview = new PrintPreviewPanel();
			this.m_preview.Dock = DockStyle.Fill;
			this.gbPreview.Controls.Add(this.m_preview);

			// The combos hold the PaperSize and PaperSource objects themselves. Display members
			// pick the name to show, and SelectPaperSize and StoreControls cast the items back.
			this.comboSize.DisplayMember = "PaperName";
			this.comboSource.DisplayMember = "SourceName";

			// Order matters: SelectedIndex is cast to PrintUnit and ToUnitValue treats index 0 as
			// inches, so index 0 must be inch and index 1 cm.
			this.comboUnit.Items.Add(Localizer.GetText( "inch"));
			this.comboUnit.Items.Add(Localizer.GetText( "cm"));

			// The widest possible range lets converted values be assigned without the Value setter
			// throwing; UpdateMarginMinimums later replaces the minima with printable-area limits.
			this.udRight.Maximum = this.udBottom.Maximum = this.udTop.Maximum 
				= this.udLeft.Maximum = decimal.MaxValue;
			this.udRight.Minimum = this.udBottom.Minimum = this.udTop.Minimum 
				= this.udLeft.Minimum = decimal.MinValue;

			// Loaded here so that OnLoad can preselect the stored printer name.
			m_settings = PrintManager.Instance.CreatePrintSettings();
		}
		#endregion

		#region overrides
		/// <summary>
		/// override onload, to initialization
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			try
			{
				// With no printers the combo stays empty, OnPrinterChanged never runs and
				// m_printerSettings stays null, so UpdateControls falls back to the m_settings
				// values.
				if ( System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count > 0 )
				{
					foreach ( string printerName in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
					{
						this.comboPrinters.Items.Add(printerName);
					}

					// Setting SelectedIndex raises SelectedIndexChanged, so OnPrinterChanged fills
					// the size and source combos before UpdateControls picks entries from them.
					int index = comboPrinters.Items.IndexOf(m_settings.PrinterName);
					if (index >= 0)
						comboPrinters.SelectedIndex = index;
					else
					{
						// A new PrinterSettings refers to the system default printer; if its name
						// is not listed, IndexOf gives -1 and nothing is selected.
						PrinterSettings defaultPrinter = new PrinterSettings();
						comboPrinters.SelectedIndex = comboPrinters.Items.IndexOf( defaultPrinter.PrinterName);
					}
				}
			}
			catch ( Exception ex )
			{
				// Errors are only logged, and the dialog goes on with whatever printers were added
				// before the failure.
				qualeliaLogger.DebugFormat("Error enumerating printers: {0}", ex.ToString());
			}

			// This must run after the printer is chosen, because SelectPaperSize and
			// SelectPaperSource can only select entries already in the combos.
			UpdateControls(true); // force sets all the combos and other controls to their values with true
		}

		/// <summary>
		/// Releases the designer container, which owns the tool tip component.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region properties

		/// <summary>
		/// The full set of values is written on OK; the paper-size and orientation handlers also
		/// write to it as the user changes them, so Cancel does not undo those writes.
		/// </summary>
		public PrintSettings Settings
		{
			get { return this.m_settings; }
		}

		/// <summary>
		/// Null when no printer is selected or PrintManager returned no settings for it.
		/// </summary>
		public PrinterSettings SelectedPrinterSettings
		{
			get{ return this.m_printerSettings; }
		}
		#endregion

		#region private members
		/// <summary>
		/// convert a value in hundredths of an inch to the currently selected unit
		/// </summary>
		/// <param name="value">value in hundredths of an inch</param>
		/// <returns>decimal</returns>
		private decimal ToUnitValue(int value)
		{
			// Any index other than 0, including -1 for no selection, is treated as cm. Example:
			// 100 gives 1.00 in inches and 100*254*0.0001 = 2.54 in cm.
			decimal res = new decimal(value);
			if (this.comboUnit.SelectedIndex == 0)
				return res*0.01M;
			else
				return res*254*0.0001M;
		}

		/// <summary>
		/// convert from decimal in the given unit to an int corresponding to hundredths of an inch
		/// </summary>
		/// <param name="value">decimal value in the given unit</param>
		/// <param name="unit">unit of the value</param>
		/// <returns>an int</returns>
		private int ToHundredthsInch(decimal value, PrintUnit unit)
		{
			// Example: 1.25 inch gives 125, and 2.54 cm gives 2.54/0.0254 = 100.
			// Math.Round(double) rounds halves to even, so 0.125 inch gives 12.
			double calced;
			if (unit == PrintUnit.Inch)
				calced = (double) Math.Round((double)value*100);
			else
				calced = (double) Math.Round((double) value/0.0254);

			// round the value to Int32 range
			calced = Math.Max(Int32.MinValue, Math.Min(Int32.MaxValue, calced));

			// The value is already whole and clamped to the Int32 range, so this conversion cannot
			// overflow.
			return System.Convert.ToInt32(calced);
		}

		/// <summary>
		/// convert values from decimal to the according value of the given unit
		/// </summary>
		/// <param name="value">decimal value in the old unit</param>
		/// <param name="oldUnit">old unit</param>
		/// <param name="newUnit">new desired unit</param>
		/// <returns></returns>
		private decimal ConvertUnit(decimal value, PrintUnit oldUnit, PrintUnit newUnit)
		{	
			// Example: 1 inch becomes 2.54 cm and 2.54 cm becomes 1 inch; equal units return the
			// value unchanged.
			if (oldUnit == PrintUnit.Inch && newUnit == PrintUnit.Cm)
				value = value * 2.54M;
			else if (oldUnit == PrintUnit.Cm && newUnit == PrintUnit.Inch)
				value = value / 2.54M;
			return value;
		}

		/// <summary>
		/// set settings-controls enabling to the given param
		/// </summary>
		/// <param name="value">true to enable, false to disable</param>
		private void EnableControls(bool value)
		{
			// The printer combo and Cancel are left enabled so the user can still pick another
			// printer or close the dialog.
			this.radioLandscape.Enabled=value;
			this.radioPortrait.Enabled=value;

			this.radioCrop.Enabled=value;
			this.radioFit.Enabled=value;
			this.radioStretch.Enabled=value;

			this.checkHeader.Enabled=value;
			this.checkBorder.Enabled=value;

			this.m_btnPrintProp.Enabled=value;
			this.m_btnDefaults.Enabled=value;
			this.m_btnOk.Enabled=value;

			this.comboSource.Enabled=value;
			this.comboSize.Enabled=value;
			this.comboUnit.Enabled=value;

			this.udBottom.Enabled=value;
			this.udCopies.Enabled=value;
			this.udLeft.Enabled=value;
			this.udTop.Enabled=value;
			this.udRight.Enabled=value;
		}


		/// <summary>
		/// set the controls with values from current print settings (m_settings) or printer settings (m_printerSettings);
		/// </summary>
		/// <param name="value">true to set them with m_settings, false to set them with m_printerSettings</param>
		private void UpdateControls(bool value)
		{
			// Scale mode, border, header and unit exist only in m_settings, so they are set only
			// in this branch.
			if ( value )
			{
				this.radioFit.Checked = m_settings.ScaleMode == PrintScaleMode.Fit;
				this.radioStretch.Checked = m_settings.ScaleMode == PrintScaleMode.Stretch;
				this.radioCrop.Checked = m_settings.ScaleMode == PrintScaleMode.Crop;

				this.checkBorder.Checked = m_settings.PrintBorder;
				this.checkHeader.Checked = m_settings.PrintHeader;

				// m_unit is set before the combo so that the SelectedIndexChanged raised here
				// finds no change and OnUnitChanged returns without converting.
				m_unit = m_settings.Unit;
				this.comboUnit.SelectedIndex = (int)m_unit; 
				// Minima are computed in the new unit before the margin values are assigned at the
				// end.
				this.UpdateMarginMinimums();
			}

			// Falls back to m_settings when no printer settings are loaded, so a call with false
			// still works without a printer.
			value = value  ||   this.m_printerSettings == null  || this.m_pageSettings == null;

			this.udCopies.Value = (value)  ?  m_settings.Copies  :  m_printerSettings.Copies;
			// Checking a radio button raises OnOrientationChanged, which may rotate the spinner
			// values; the margins are assigned last so they overwrite that rotation.
			this.radioLandscape.Checked = (value)  ?  m_settings.Landscape  :  m_pageSettings.Landscape;
			this.radioPortrait.Checked = ! this.radioLandscape.Checked;
			this.SelectPaperSize( (value)  ?  m_settings.PaperSizeRawKind  :  m_pageSettings.PaperSize.RawKind);

			this.SelectPaperSource(  (value)  ?  m_settings.PaperSourceRawKind  :  m_pageSettings.PaperSource.RawKind);

			// Both sources hold margins in hundredths of an inch; they are converted to the
			// displayed unit here.
			System.Drawing.Printing.Margins margins = (value)  ?  m_settings.Margins  :  m_pageSettings.Margins;
			decimal left = ToUnitValue(margins.Left);
			decimal right = ToUnitValue(margins.Right);
			decimal top = ToUnitValue(margins.Top);
			decimal bottom = ToUnitValue(margins.Bottom);

			// Clamped because a stored margin can lie below a printable-area minimum, and the
			// Value setter throws outside the range.
			this.udLeft.Value = Math.Max(this.udLeft.Minimum, Math.Min(this.udLeft.Maximum, left));
			this.udRight.Value = Math.Max(this.udRight.Minimum, Math.Min(this.udRight.Maximum, right));
			this.udTop.Value = Math.Max(this.udTop.Minimum, Math.Min(this.udTop.Maximum, top));
			this.udBottom.Value = Math.Max(this.udBottom.Minimum, Math.Min(this.udBottom.Maximum, bottom));
		}

		/// <summary>
		/// sets the combo with paper sizes
		/// </summary>
		/// <param name="value">the int corresponding to the current paper size</param>
		private void SelectPaperSize(int value)
		{
			// First looks for the requested RawKind, then for the page settings' current size; if
			// neither is listed, nothing is selected. Selecting an item raises OnPaperSizeChanged.
			int index = -1;

			// select the size belonging to value in the list
			for(int i=0;i<this.comboSize.Items.Count;i++)
			{
				if(((PaperSize)this.comboSize.Items[i]).RawKind == value)
				{
					index = i;
					break;
				}
			}

			if ( index >= 0 )
				this.comboSize.SelectedIndex = index;
			else
				if(this.m_printerSettings != null)
			{
				int rawkind = m_pageSettings.PaperSize.RawKind;
				foreach(object item in this.comboSize.Items)
				{
					if(((PaperSize) item).RawKind == rawkind)
					{
						this.comboSize.SelectedItem = item;
						break;
					}
				}
			}
			// A combo with no selection, for example when the printer lists no sizes, is disabled
			// even after EnableControls(true).
			this.comboSize.Enabled = this.comboSize.SelectedItem != null;
		}

		/// <summary>
		/// sets the combo with paper sources/trays
		/// </summary>
		/// <param name="value">the int corresponding to the current paper source</param>
		private void SelectPaperSource(int value)
		{
			// Same search and fallback as SelectPaperSize, applied to the paper trays.
			int index = -1;

			// select the source belonging to value in the list
			for(int i=0;i<this.comboSource.Items.Count;i++)
			{
				if(((PaperSource)this.comboSource.Items[i]).RawKind == value)
				{
					index = i;
					break;
				}
			}

			if ( index >= 0 )
				this.comboSource.SelectedIndex = index;
			else
				if(this.m_printerSettings != null)
			{
				int rawkind = m_pageSettings.PaperSource.RawKind;
				foreach(object item in this.comboSource.Items)
				{
					if(((PaperSource) item).RawKind == rawkind)
					{
						this.comboSource.SelectedItem = item;
						break;
					}
				}
			}

			// Disabled when no tray matches or the printer lists none.
			this.comboSource.Enabled = this.comboSource.SelectedItem != null;
		}

		/// <summary>
		/// sets the values of the settings-controls in the according objects
		/// </summary>
		/// <param name="value">true to set to m_settings, false to set to m_printerSettings</param>
		private void StoreControls(bool value)
		{
			// True writes everything to m_settings, with margins converted to hundredths of an
			// inch using the unit saved on the line before.
			if ( value )
			{
				m_settings.PrinterName = comboPrinters.Text;
				m_settings.Landscape = this.radioLandscape.Checked;
				// If no scale radio is checked, ScaleMode keeps its previous value.
				if ( radioFit.Checked ) m_settings.ScaleMode = PrintScaleMode.Fit;
				else if ( radioStretch.Checked ) m_settings.ScaleMode = PrintScaleMode.Stretch;
				else if ( radioCrop.Checked ) m_settings.ScaleMode = PrintScaleMode.Crop;

				m_settings.Copies = Decimal.ToInt16(udCopies.Value);

				m_settings.PrintBorder = checkBorder.Checked;
				m_settings.PrintHeader = checkHeader.Checked;
				m_settings.Unit = (PrintUnit)this.comboUnit.SelectedIndex;
				m_settings.Margins.Left = this.ToHundredthsInch( udLeft.Value, m_settings.Unit);
				m_settings.Margins.Right = this.ToHundredthsInch( udRight.Value, m_settings.Unit );
				m_settings.Margins.Top = this.ToHundredthsInch( udTop.Value, m_settings.Unit);
				m_settings.Margins.Bottom = this.ToHundredthsInch( udBottom.Value, m_settings.Unit );

				// With an empty combo the previously stored kind is kept.
				if (comboSize.SelectedItem != null)
					m_settings.PaperSizeRawKind = ((PaperSize) comboSize.SelectedItem).RawKind;
				if (comboSource.SelectedItem != null)
					m_settings.PaperSourceRawKind = ((PaperSource) comboSource.SelectedItem).RawKind;
			}
			else if(this.m_printerSettings != null)
			{
				// False writes orientation, copies, margins, size and tray into the printer and
				// page settings; it does nothing when no printer is loaded.
				m_pageSettings.Landscape = radioLandscape.Checked;
                m_printerSettings.Copies = Decimal.ToInt16(udCopies.Value);
				
				// A new Margins object is built and assigned as a whole, so the page settings
				// receive all four values together.
				Margins margins = new Margins();
				PrintUnit curUnit = (PrintUnit) this.comboUnit.SelectedIndex;
				margins.Left = ToHundredthsInch( udLeft.Value, curUnit);
				margins.Right = ToHundredthsInch( udRight.Value, curUnit );
				margins.Top = ToHundredthsInch( udTop.Value, curUnit);
				margins.Bottom = ToHundredthsInch( udBottom.Value, curUnit );
				m_pageSettings.Margins = margins;

				if (comboSize.SelectedItem != null)
					m_pageSettings.PaperSize = (PaperSize) comboSize.SelectedItem;
				if (comboSource.SelectedItem != null)
					m_pageSettings.PaperSource = (PaperSource) comboSource.SelectedItem;
			}
		}

		/// <summary>
		/// select an other printer and fill other controls.
		/// </summary>
		/// <param name="sender">ignored</param>
		/// <param name="e">ignored</param>
		private void OnPrinterChanged( object sender, EventArgs e)
		{
			// A null result disables the settings controls and clears m_pageSettings; the later
			// handlers check these fields and return early.
			m_printerSettings = PrintManager.Instance.GetPrinterSettings(comboPrinters.Text);

			if(m_printerSettings == null)
			{
				this.EnableControls(false);
				this.m_pageSettings = null;
				return;
			}
			else
				this.EnableControls(true);

			m_pageSettings = m_printerSettings.DefaultPageSettings;

			#region status and type labels
			// Entries 0, 1 and 3 fill the status, location and type labels; entry 2 is not shown.
			string[] arr = PrintManager.Instance.GetPrinterInfo(comboPrinters.Text);
			if (arr != null)
			{
				m_lblStatusValue.Text = arr[0];
				m_lblLocationValue.Text = arr[1];
				m_lblTypeValue.Text = arr[3];
			}
			#endregion status

			#region sources
			// The current tray choice is read before the list is cleared, so it carries over when
			// the new printer offers the same RawKind. With no selection, the printer's default
			// tray is used.
			int source = (this.comboSource.SelectedIndex<0) ? m_pageSettings.PaperSource.RawKind : 
				((PaperSource) this.comboSource.SelectedItem).RawKind;

			this.comboSource.Items.Clear();
			foreach(PaperSource ps in m_printerSettings.PaperSources)
			{
				this.comboSource.Items.Add(ps);
			}

			this.SelectPaperSource( source ); // select current paper source

			// Set before the size list is rebuilt, because clearing and reselecting raise
			// OnPaperSizeChanged, and its UpdateMarginMinimums call must skip until the list is
			// complete.
			m_fillingSizes = true;
			#endregion

			#region sizes
			// Same carry-over as for the tray. For example, if A4 was selected and the new printer
			// lists A4 too, A4 stays selected.
			int size = (this.comboSize.SelectedIndex<0) ? m_pageSettings.PaperSize.RawKind : 
				((PaperSize) this.comboSize.SelectedItem).RawKind;

			this.comboSize.Items.Clear();
			foreach(PaperSize cs in m_printerSettings.PaperSizes)
			{
				this.comboSize.Items.Add(cs);
			}

			SelectPaperSize( size ); // select current papersize

			m_fillingSizes = false;
			#endregion

			// Minima are computed once for the new printer, after the flag is cleared.
			this.UpdateMarginMinimums();
		}


		/// <summary>
		/// Left and top minima are the printable offset rounded up. Right and bottom minima are the
		/// paper size minus the far edge of the printable area, rounded down. In landscape the
		/// printable height counts horizontally and the width vertically. Example: width 850, X 25,
		/// printable width 800 gives a right minimum of 850 - 825 = 25, shown as 0.25 inch. Values
		/// use the unit selected in the combo.
		/// </summary>
		private void UpdateMarginMinimums()
		{
            if (m_fillingSizes) return;
            if (m_pageSettings == null) return;

            bool portrait = m_pageSettings.Landscape == false;
			Rectangle rect = GetPaperBounds(m_pageSettings);   // retrieve the paper rectangle
			RectangleF printableRect = GetPrintableArea(m_pageSettings); // get the printable rectangle

			// set the minimum of margins to the minimum of printable rectangle
            udLeft.Minimum = ToUnitValue((int)Math.Ceiling(printableRect.X));
            udTop.Minimum = ToUnitValue((int)Math.Ceiling(printableRect.Y));
            udRight.Minimum = ToUnitValue(rect.Width - (int)Math.Floor(( portrait ? printableRect.Width : printableRect.Height) + printableRect.X));
            udBottom.Minimum = ToUnitValue(rect.Height - (int)Math.Floor(( portrait ? printableRect.Height : printableRect.Width ) + printableRect.Y));
		}

		/// <summary>
		/// Returns the page bounds in hundredths of an inch. If reading Bounds throws, exceptions
		/// from both blocks are ignored and the method returns the fixed 800 by 1000 rectangle.
		/// </summary>
		private Rectangle GetPaperBounds(PageSettings ps)
		{
			try
			{
				return ps.Bounds;
			}
			catch(Exception){}

			try
			{
				Rectangle bounds = new Rectangle( 0, 0, ps.PaperSize.Width, ps.PaperSize.Height);
				if (bounds.Width <= 0 || bounds.Width > 1000000 ||
					bounds.Height <= 0 || bounds.Height > 1000000)
					throw new Exception( "Invalid papersize returned from settings: " + bounds.ToString());
			}
			catch (Exception){}
			
			// just return an arbitrary paper rectangle
			return new Rectangle(0, 0, 800, 1000);
		}

		/// <summary>
		/// Returns the printable area. If reading PrintableArea throws, exceptions from both blocks
		/// are ignored and the method returns the fixed 10, 10, 790, 990 rectangle.
		/// </summary>
		private RectangleF GetPrintableArea(PageSettings bp)
		{
			try
			{
				return bp.PrintableArea;
			}
			catch(Exception){}

			try
			{
				RectangleF printableArea = new RectangleF(bp.HardMarginX,
					bp.HardMarginY,
					bp.PaperSize.Width - bp.HardMarginX,
					bp.PaperSize.Height - bp.HardMarginY );

				if (printableArea.Width <= 0 || printableArea.Width > 1000000 ||
					printableArea.Height <= 0 || printableArea.Height > 1000000)
					throw new Exception( "Invalid PrintableArea returned from settings: " + printableArea.ToString());
			}
			catch(Exception){}

			// just return an arbitrary printable rectangle
			return new RectangleF (10, 10, 790, 990);
		}
		#endregion

		#region events
		/// <summary>
		/// Keeps top plus bottom within the paper height, or else left plus right within its width,
		/// by lowering the spinner that changed. Example: height 1100, bottom 5 inch, top set to 7
		/// inch gives 1200 &gt; 1100, so top becomes 6.00. Then the preview gets the changed
		/// margin.
		/// </summary>
		private void OnMarginChanged( object sender, EventArgs e)
		{
			// The clamping assignments below raise ValueChanged again; this guard ends that nested
			// call. OnUnitChanged and OnPaperSizeChanged also set it to suppress the handler.
			if (m_updatingMargins) return;
            if (m_pageSettings == null) return;

            m_updatingMargins = true;

			PrintUnit unit = (PrintUnit) comboUnit.SelectedIndex;
			Rectangle bounds = GetPaperBounds(m_pageSettings);

			// height
			if ( ToHundredthsInch( udTop.Value,unit) + ToHundredthsInch( udBottom.Value,unit) > bounds.Height )
			{
				// only margins are too wide
				if ( sender == udTop )
					udTop.Value = ToUnitValue(bounds.Height - ToHundredthsInch( udBottom.Value,unit) );
				else if ( sender == udBottom )
					udBottom.Value = ToUnitValue( bounds.Height - ToHundredthsInch( udTop.Value, unit) );
			}
				// width
			else if (ToHundredthsInch( udLeft.Value, unit) + ToHundredthsInch( udRight.Value, unit) > bounds.Width )
			{
				// only margins are too wide
				if ( sender == udLeft )
					udLeft.Value = ToUnitValue(bounds.Width - ToHundredthsInch( udRight.Value, unit) );
				else if ( sender == udRight )
					udRight.Value = ToUnitValue( bounds.Width - ToHundredthsInch( udLeft.Value, unit) );
			}

			// Cleared before the preview update, so the preview receives the clamped value of the
			// spinner that changed.
			m_updatingMargins = false;

			// update settings if a margin is updated
			if ( sender == udTop )
				m_preview.Margins.Top = ToHundredthsInch(udTop.Value,unit);
			else if ( sender == udLeft )
				m_preview.Margins.Left = ToHundredthsInch(udLeft.Value,unit);
			else if ( sender == udRight )
				m_preview.Margins.Right = ToHundredthsInch(udRight.Value,unit);
			else if ( sender == udBottom )
				m_preview.Margins.Bottom = ToHundredthsInch(udBottom.Value,unit);

			m_preview.Invalidate();
		}

		private void OnUnitChanged( object sender, EventArgs e)
		{
            // Also returns when code sets the combo to the unit already held, as in
            // UpdateControls.
            if (this.comboUnit.SelectedIndex == (int)m_unit)
				return;

			PrintUnit oldUnit = m_unit;
			m_unit = (PrintUnit) this.comboUnit.SelectedIndex;

			decimal right,left,top,bottom;
			// Values are read before the minima change, because raising Minimum above Value makes
			// NumericUpDown move the value up.
			left = udLeft.Value;
			top = udTop.Value;
			bottom = udBottom.Value;
			right = udRight.Value;

			this.UpdateMarginMinimums(); // update the minimum values

			// Converted values are assigned under the guard, so OnMarginChanged skips its bounds
			// check and preview update. Example: 1.00 inch becomes 2.54 cm.
			m_updatingMargins = true; // so the valuechange events aren't raised

			udLeft.Value = this.ConvertUnit( left, oldUnit, m_unit);
			udTop.Value = this.ConvertUnit( top, oldUnit, m_unit);
			udBottom.Value = this.ConvertUnit( bottom, oldUnit, m_unit);
			udRight.Value = this.ConvertUnit( right, oldUnit, m_unit);

            m_updatingMargins = false;
		}

		private void OnPaperSizeChanged( object sender, EventArgs e)
		{
			// Also returns for the null selection raised when OnPrinterChanged clears the list.
			if(m_pageSettings == null || comboSize.SelectedItem == null) 
				return;

			// update printersettings according to current selection
			m_pageSettings.PaperSize = (PaperSize) comboSize.SelectedItem;
			// SelectedItem is non-null here; clearing the size list raises this handler with no
			// selection, which returns above.
			m_settings.PaperSizeRawKind = ((PaperSize) comboSize.SelectedItem).RawKind;
			m_preview.PaperSize = m_pageSettings.PaperSize;
			m_preview.Invalidate();

			// update udControls
			decimal left,top,right,bottom;
			left = udLeft.Value;
			right = udRight.Value;
			top = udTop.Value;
			bottom = udBottom.Value;

			// New minima can change the spinner values, so the old values were saved first.
			this.UpdateMarginMinimums(); // update minima

			// When all four margins are zero, they keep whatever the new minima produced.
			if ( left != 0 || right != 0 || top != 0 || bottom != 0 )
			{
				// reset the margins to their minimum first
				m_updatingMargins = true;
				// Setting each spinner to its minimum under the guard first means the next
				// assignments usually change the value. That raises ValueChanged, so
				// OnMarginChanged checks the new paper bounds and updates the preview.
				udLeft.Value = udLeft.Minimum;
				udRight.Value = udRight.Minimum;
				udTop.Value = udTop.Minimum;
				udBottom.Value = udBottom.Minimum;
				m_updatingMargins = false;

				udLeft.Value = Math.Max(udLeft.Minimum, Math.Min(udLeft.Maximum, left));
				udRight.Value = Math.Max(udRight.Minimum, Math.Min(udRight.Maximum, right));
				udTop.Value = Math.Max(udTop.Minimum, Math.Min(udTop.Maximum, top));
				udBottom.Value = Math.Max(udBottom.Minimum, Math.Min(udBottom.Maximum, bottom));
			}
		}

		/// <summary>
		/// Example: left 1, right 2, top 3, bottom 4 becomes left 4, right 3, top 1, bottom 2; each
		/// value is clamped to the spinner's range. No guard is set, so each assignment runs
		/// OnMarginChanged.
		/// </summary>
		private void RotateMargins90( decimal left, decimal right, decimal top, decimal bottom )
		{
			udLeft.Value = Math.Max(udLeft.Minimum, Math.Min(udLeft.Maximum, bottom));
			udRight.Value = Math.Max(udRight.Minimum, Math.Min(udRight.Maximum, top));
			udTop.Value = Math.Max(udTop.Minimum, Math.Min(udTop.Maximum, left));
			udBottom.Value = Math.Max(udBottom.Minimum, Math.Min(udBottom.Maximum, right));
		}

		/// <summary>
		/// Inverse of RotateMargins90: left 1, right 2, top 3, bottom 4 becomes left 3, right 4,
		/// top 2, bottom 1, so applying one after the other restores the original values.
		/// </summary>
		private void RotateMargins270( decimal left, decimal right, decimal top, decimal bottom )
		{
			udLeft.Value = Math.Max(udLeft.Minimum, Math.Min(udLeft.Maximum, top));
			udRight.Value = Math.Max(udRight.Minimum, Math.Min(udRight.Maximum, bottom));
			udTop.Value = Math.Max(udTop.Minimum, Math.Min(udTop.Maximum, right));
			udBottom.Value = Math.Max(udBottom.Minimum, Math.Min(udBottom.Maximum, left));
		}

		/// <summary>
		/// Both radios raise CheckedChanged, one unchecking and one checking, so the
		/// sender-and-checked tests act only once per switch. A LandscapeAngle other than 90 or 270
		/// leaves the margins unrotated.
		/// </summary>
		private void OnOrientationChanged( object sender, EventArgs e)
		{
			if(m_printerSettings == null) return;

			// Margins are read before UpdateMarginMinimums, which may move the spinner values.
			decimal left = this.udLeft.Value;
			decimal right = this.udRight.Value;
			decimal top = this.udTop.Value;
			decimal bottom = this.udBottom.Value;


			if ( sender == radioLandscape && radioLandscape.Checked )
			{
				m_pageSettings.Landscape = true;
				m_settings.Landscape = true;
				m_preview.Landscape = true;
				m_preview.Invalidate();

				this.UpdateMarginMinimums();
				if (  m_printerSettings.LandscapeAngle == 90)
					RotateMargins90( left, right, top, bottom);
				else if ( m_printerSettings.LandscapeAngle == 270)
					RotateMargins270( left, right, top, bottom);
			}
			else if ( sender == radioPortrait && radioPortrait.Checked )
			{
				m_pageSettings.Landscape = false;
				m_settings.Landscape = false;
				m_preview.Landscape = false;
				m_preview.Invalidate();

				this.UpdateMarginMinimums();
				if (  m_printerSettings.LandscapeAngle == 90)
					RotateMargins270( left, right, top, bottom);
				else if ( m_printerSettings.LandscapeAngle == 270)
					RotateMargins90( left, right, top, bottom);
			}
		}

		/// <summary>
		/// Only the preview changes here; m_settings.ScaleMode is written on OK by StoreControls.
		/// </summary>
		private void OnScaleChanged( object sender, EventArgs e)
		{

			if ( sender == radioFit && radioFit.Checked )
			{
				m_preview.ScaleMode = PrintScaleMode.Fit;
				m_preview.Invalidate();
			}
			else if ( sender == radioStretch && radioStretch.Checked )
			{
				m_preview.ScaleMode = PrintScaleMode.Stretch;
				m_preview.Invalidate();
			}
			else if ( sender == radioCrop && radioCrop.Checked )
			{
				m_preview.ScaleMode = PrintScaleMode.Crop;
				m_preview.Invalidate();
			}
		}

		private void OnPrinterPropertiesClick(object sender, EventArgs e)
		{
			if (m_printerSettings == null) 
				return;

			// The current control values go into the printer settings first, so the properties
			// dialog starts from them; they are read back into the controls afterwards.
			this.StoreControls(false);
			
			PrintManager.Instance.ShowPrinterProperties(m_printerSettings, this.Handle);

			this.UpdateControls(false);
		}

		/// <summary>
		/// close method when okbutton is pressed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnOkClick(object sender, EventArgs e)
		{
			// The OK button has DialogResult OK, so the form closes after this handler; Cancel
			// bypasses both calls.
			this.StoreControls(true);  // copy values from control settings into m_settings

			this.StoreControls(false); // copy values from control settings into m_printerSettings
		}

		/// <summary>
		/// resets printsettings of current pagesettings to defaults
		/// </summary>
		/// <param name="sender">ignored</param>
		/// <param name="e">ignored</param>
		private void OnDefaultsClick(object sender, EventArgs e)
		{
            // A new PrinterSettings with the same printer name supplies driver defaults.
            // UpdateControls(false) then resets copies, orientation, size, tray and margins, but
            // leaves scale, header, border and unit as they are.
            if (m_printerSettings == null) return;

            PrinterSettings newSettings = new PrinterSettings();
			newSettings.PrinterName = m_printerSettings.PrinterName;
			this.m_printerSettings = newSettings;
            this.m_pageSettings = newSettings.DefaultPageSettings;

            UpdateControls(false);
		}

		private void OnHeaderChanged(object sender, EventArgs e)
		{
			// checkBorder has no handler of its own; its value reaches m_settings only on OK.
			this.m_preview.ShowHeader = checkHeader.Checked;
			this.m_preview.Invalidate();
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the layout, loads texts and sizes from the form's resources and wires the event
		/// handlers that the rest of the class depends on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintForm));
			this.gbPrinter = new System.Windows.Forms.GroupBox();
			this.m_lblTypeValue = new System.Windows.Forms.Label();
			this.lblType = new System.Windows.Forms.Label();
			this.m_lblLocationValue = new System.Windows.Forms.Label();
			this.m_lblStatusValue = new System.Windows.Forms.Label();
			this.lblLocation = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.m_btnPrintProp = new System.Windows.Forms.Button();
			this.comboPrinters = new System.Windows.Forms.ComboBox();
			this.gbPaper = new System.Windows.Forms.GroupBox();
			this.comboSource = new System.Windows.Forms.ComboBox();
			this.lblSource = new System.Windows.Forms.Label();
			this.comboSize = new System.Windows.Forms.ComboBox();
			this.lblSize = new System.Windows.Forms.Label();
			this.gbScale = new System.Windows.Forms.GroupBox();
			this.radioCrop = new System.Windows.Forms.RadioButton();
			this.radioStretch = new System.Windows.Forms.RadioButton();
			this.radioFit = new System.Windows.Forms.RadioButton();
			this.gbMargins = new System.Windows.Forms.GroupBox();
			this.udRight = new System.Windows.Forms.NumericUpDown();
			this.udLeft = new System.Windows.Forms.NumericUpDown();
			this.udBottom = new System.Windows.Forms.NumericUpDown();
			this.udTop = new System.Windows.Forms.NumericUpDown();
			this.lblBottom = new System.Windows.Forms.Label();
			this.lblRight = new System.Windows.Forms.Label();
			this.lblLeft = new System.Windows.Forms.Label();
			this.lbTop = new System.Windows.Forms.Label();
			this.comboUnit = new System.Windows.Forms.ComboBox();
			this.lblUnit = new System.Windows.Forms.Label();
			this.gbOrientation = new System.Windows.Forms.GroupBox();
			this.radioLandscape = new System.Windows.Forms.RadioButton();
			this.radioPortrait = new System.Windows.Forms.RadioButton();
			this.gbOutput = new System.Windows.Forms.GroupBox();
			this.checkBorder = new System.Windows.Forms.CheckBox();
			this.checkHeader = new System.Windows.Forms.CheckBox();
			this.udCopies = new System.Windows.Forms.NumericUpDown();
			this.lblCopies = new System.Windows.Forms.Label();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.m_btnDefaults = new System.Windows.Forms.Button();
			this.gbPreview = new System.Windows.Forms.GroupBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.gbPrinter.SuspendLayout();
			this.gbPaper.SuspendLayout();
			this.gbScale.SuspendLayout();
			this.gbMargins.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udRight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udBottom)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udTop)).BeginInit();
			this.gbOrientation.SuspendLayout();
			this.gbOutput.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udCopies)).BeginInit();
			this.SuspendLayout();
			// 
			// gbPrinter
			// 
			resources.ApplyResources(this.gbPrinter, "gbPrinter");
			this.gbPrinter.Controls.Add(this.m_lblTypeValue);
			this.gbPrinter.Controls.Add(this.lblType);
			this.gbPrinter.Controls.Add(this.m_lblLocationValue);
			this.gbPrinter.Controls.Add(this.m_lblStatusValue);
			this.gbPrinter.Controls.Add(this.lblLocation);
			this.gbPrinter.Controls.Add(this.lblStatus);
			this.gbPrinter.Controls.Add(this.m_btnPrintProp);
			this.gbPrinter.Controls.Add(this.comboPrinters);
			this.gbPrinter.Name = "gbPrinter";
			this.gbPrinter.TabStop = false;
			// 
			// m_lblTypeValue
			// 
			resources.ApplyResources(this.m_lblTypeValue, "lblTypeValue");
			this.m_lblTypeValue.Name = "lblTypeValue";
			// 
			// lblType
			// 
			resources.ApplyResources(this.lblType, "lblType");
			this.lblType.Name = "lblType";
			// 
			// m_lblLocationValue
			// 
			resources.ApplyResources(this.m_lblLocationValue, "lblLocationValue");
			this.m_lblLocationValue.Name = "lblLocationValue";
			// 
			// m_lblStatusValue
			// 
			resources.ApplyResources(this.m_lblStatusValue, "lblStatusValue");
			this.m_lblStatusValue.Name = "lblStatusValue";
			// 
			// lblLocation
			// 
			resources.ApplyResources(this.lblLocation, "lblLocation");
			this.lblLocation.Name = "lblLocation";
			// 
			// lblStatus
			// 
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.Name = "lblStatus";
			// 
			// m_btnPrintProp
			// 
			resources.ApplyResources(this.m_btnPrintProp, "btnPrintProp");
			this.m_btnPrintProp.Name = "btnPrintProp";
			this.toolTip.SetToolTip(this.m_btnPrintProp, resources.GetString("btnPrintProp.ToolTip"));
			this.m_btnPrintProp.UseVisualStyleBackColor = true;
			this.m_btnPrintProp.Click += new System.EventHandler(this.OnPrinterPropertiesClick);
			// 
			// comboPrinters
			// 
			resources.ApplyResources(this.comboPrinters, "comboPrinters");
			this.comboPrinters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboPrinters.FormattingEnabled = true;
			this.comboPrinters.Name = "comboPrinters";
			this.toolTip.SetToolTip(this.comboPrinters, resources.GetString("comboPrinters.ToolTip"));
			this.comboPrinters.SelectedIndexChanged += new System.EventHandler(this.OnPrinterChanged);
			// 
			// gbPaper
			// 
			this.gbPaper.Controls.Add(this.comboSource);
			this.gbPaper.Controls.Add(this.lblSource);
			this.gbPaper.Controls.Add(this.comboSize);
			this.gbPaper.Controls.Add(this.lblSize);
			resources.ApplyResources(this.gbPaper, "gbPaper");
			this.gbPaper.Name = "gbPaper";
			this.gbPaper.TabStop = false;
			// 
			// comboSource
			// 
			this.comboSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboSource, "comboSource");
			this.comboSource.FormattingEnabled = true;
			this.comboSource.Name = "comboSource";
			// 
			// lblSource
			// 
			resources.ApplyResources(this.lblSource, "lblSource");
			this.lblSource.Name = "lblSource";
			// 
			// comboSize
			// 
			this.comboSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboSize, "comboSize");
			this.comboSize.FormattingEnabled = true;
			this.comboSize.Name = "comboSize";
			this.comboSize.SelectedIndexChanged += new System.EventHandler(this.OnPaperSizeChanged);
			// 
			// lblSize
			// 
			resources.ApplyResources(this.lblSize, "lblSize");
			this.lblSize.Name = "lblSize";
			// 
			// gbScale
			// 
			this.gbScale.Controls.Add(this.radioCrop);
			this.gbScale.Controls.Add(this.radioStretch);
			this.gbScale.Controls.Add(this.radioFit);
			resources.ApplyResources(this.gbScale, "gbScale");
			this.gbScale.Name = "gbScale";
			this.gbScale.TabStop = false;
			// 
			// radioCrop
			// 
			resources.ApplyResources(this.radioCrop, "radioCrop");
			this.radioCrop.Name = "radioCrop";
			this.toolTip.SetToolTip(this.radioCrop, resources.GetString("radioCrop.ToolTip"));
			this.radioCrop.UseVisualStyleBackColor = true;
			this.radioCrop.CheckedChanged += new System.EventHandler(this.OnScaleChanged);
			// 
			// radioStretch
			// 
			resources.ApplyResources(this.radioStretch, "radioStretch");
			this.radioStretch.Name = "radioStretch";
			this.toolTip.SetToolTip(this.radioStretch, resources.GetString("radioStretch.ToolTip"));
			this.radioStretch.UseVisualStyleBackColor = true;
			this.radioStretch.CheckedChanged += new System.EventHandler(this.OnScaleChanged);
			// 
			// radioFit
			// 
			resources.ApplyResources(this.radioFit, "radioFit");
			this.radioFit.Name = "radioFit";
			this.toolTip.SetToolTip(this.radioFit, resources.GetString("radioFit.ToolTip"));
			this.radioFit.UseVisualStyleBackColor = true;
			this.radioFit.CheckedChanged += new System.EventHandler(this.OnScaleChanged);
			// 
			// gbMargins
			// 
			this.gbMargins.Controls.Add(this.udRight);
			this.gbMargins.Controls.Add(this.udLeft);
			this.gbMargins.Controls.Add(this.udBottom);
			this.gbMargins.Controls.Add(this.udTop);
			this.gbMargins.Controls.Add(this.lblBottom);
			this.gbMargins.Controls.Add(this.lblRight);
			this.gbMargins.Controls.Add(this.lblLeft);
			this.gbMargins.Controls.Add(this.lbTop);
			this.gbMargins.Controls.Add(this.comboUnit);
			this.gbMargins.Controls.Add(this.lblUnit);
			resources.ApplyResources(this.gbMargins, "gbMargins");
			this.gbMargins.Name = "gbMargins";
			this.gbMargins.TabStop = false;
			// 
			// udRight
			// 
			this.udRight.DecimalPlaces = 2;
			resources.ApplyResources(this.udRight, "udRight");
			this.udRight.Increment = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.udRight.Name = "udRight";
			this.udRight.ValueChanged += new System.EventHandler(this.OnMarginChanged);
			// 
			// udLeft
			// 
			this.udLeft.DecimalPlaces = 2;
			resources.ApplyResources(this.udLeft, "udLeft");
			this.udLeft.Increment = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.udLeft.Name = "udLeft";
			this.udLeft.ValueChanged += new System.EventHandler(this.OnMarginChanged);
			// 
			// udBottom
			// 
			this.udBottom.DecimalPlaces = 2;
			resources.ApplyResources(this.udBottom, "udBottom");
			this.udBottom.Increment = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.udBottom.Name = "udBottom";
			this.udBottom.ValueChanged += new System.EventHandler(this.OnMarginChanged);
			// 
			// udTop
			// 
			this.udTop.DecimalPlaces = 2;
			resources.ApplyResources(this.udTop, "udTop");
			this.udTop.Increment = new decimal(new int[] {
			1,
			0,
			0,
			131072});
			this.udTop.Name = "udTop";
			this.udTop.ValueChanged += new System.EventHandler(this.OnMarginChanged);
			// 
			// lblBottom
			// 
			resources.ApplyResources(this.lblBottom, "lblBottom");
			this.lblBottom.Name = "lblBottom";
			// 
			// lblRight
			// 
			resources.ApplyResources(this.lblRight, "lblRight");
			this.lblRight.Name = "lblRight";
			// 
			// lblLeft
			// 
			resources.ApplyResources(this.lblLeft, "lblLeft");
			this.lblLeft.Name = "lblLeft";
			// 
			// lbTop
			// 
			resources.ApplyResources(this.lbTop, "lbTop");
			this.lbTop.Name = "lbTop";
			// 
			// comboUnit
			// 
			this.comboUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.comboUnit, "comboUnit");
			this.comboUnit.FormattingEnabled = true;
			this.comboUnit.Name = "comboUnit";
			this.comboUnit.SelectedIndexChanged += new System.EventHandler(this.OnUnitChanged);
			// 
			// lblUnit
			// 
			resources.ApplyResources(this.lblUnit, "lblUnit");
			this.lblUnit.Name = "lblUnit";
			// 
			// gbOrientation
			// 
			this.gbOrientation.Controls.Add(this.radioLandscape);
			this.gbOrientation.Controls.Add(this.radioPortrait);
			resources.ApplyResources(this.gbOrientation, "gbOrientation");
			this.gbOrientation.Name = "gbOrientation";
			this.gbOrientation.TabStop = false;
			// 
			// radioLandscape
			// 
			resources.ApplyResources(this.radioLandscape, "radioLandscape");
			this.radioLandscape.Name = "radioLandscape";
			this.radioLandscape.UseVisualStyleBackColor = true;
			this.radioLandscape.CheckedChanged += new System.EventHandler(this.OnOrientationChanged);
			// 
			// radioPortrait
			// 
			resources.ApplyResources(this.radioPortrait, "radioPortrait");
			this.radioPortrait.Name = "radioPortrait";
			this.radioPortrait.UseVisualStyleBackColor = true;
			this.radioPortrait.CheckedChanged += new System.EventHandler(this.OnOrientationChanged);
			// 
			// gbOutput
			// 
			resources.ApplyResources(this.gbOutput, "gbOutput");
			this.gbOutput.Controls.Add(this.checkBorder);
			this.gbOutput.Controls.Add(this.checkHeader);
			this.gbOutput.Controls.Add(this.udCopies);
			this.gbOutput.Controls.Add(this.lblCopies);
			this.gbOutput.Name = "gbOutput";
			this.gbOutput.TabStop = false;
			// 
			// checkBorder
			// 
			resources.ApplyResources(this.checkBorder, "checkBorder");
			this.checkBorder.Name = "checkBorder";
			this.toolTip.SetToolTip(this.checkBorder, resources.GetString("checkBorder.ToolTip"));
			this.checkBorder.UseVisualStyleBackColor = true;
			// 
			// checkHeader
			// 
			resources.ApplyResources(this.checkHeader, "checkHeader");
			this.checkHeader.Name = "checkHeader";
			this.toolTip.SetToolTip(this.checkHeader, resources.GetString("checkHeader.ToolTip"));
			this.checkHeader.UseVisualStyleBackColor = true;
			this.checkHeader.CheckedChanged += new System.EventHandler(this.OnHeaderChanged);
			// 
			// udCopies
			// 
			resources.ApplyResources(this.udCopies, "udCopies");
			this.udCopies.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.udCopies.Name = "udCopies";
			this.udCopies.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// lblCopies
			// 
			resources.ApplyResources(this.lblCopies, "lblCopies");
			this.lblCopies.Name = "lblCopies";
			// 
			// m_btnOk
			// 
			resources.ApplyResources(this.m_btnOk, "btnOk");
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.Name = "btnOk";
			this.m_btnOk.UseVisualStyleBackColor = true;
			this.m_btnOk.Click += new System.EventHandler(this.OnOkClick);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// m_btnDefaults
			// 
			resources.ApplyResources(this.m_btnDefaults, "btnDefaults");
			this.m_btnDefaults.Name = "btnDefaults";
			this.toolTip.SetToolTip(this.m_btnDefaults, resources.GetString("btnDefaults.ToolTip"));
			this.m_btnDefaults.UseVisualStyleBackColor = true;
			this.m_btnDefaults.Click += new System.EventHandler(this.OnDefaultsClick);
			// 
			// gbPreview
			// 
			resources.ApplyResources(this.gbPreview, "gbPreview");
			this.gbPreview.Name = "gbPreview";
			this.gbPreview.TabStop = false;
			// 
			// PrintForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbPreview);
			this.Controls.Add(this.m_btnDefaults);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.gbOutput);
			this.Controls.Add(this.gbOrientation);
			this.Controls.Add(this.gbMargins);
			this.Controls.Add(this.gbScale);
			this.Controls.Add(this.gbPaper);
			this.Controls.Add(this.gbPrinter);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintForm";
			this.gbPrinter.ResumeLayout(false);
			this.gbPrinter.PerformLayout();
			this.gbPaper.ResumeLayout(false);
			this.gbPaper.PerformLayout();
			this.gbScale.ResumeLayout(false);
			this.gbScale.PerformLayout();
			this.gbMargins.ResumeLayout(false);
			this.gbMargins.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udRight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udLeft)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udBottom)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udTop)).EndInit();
			this.gbOrientation.ResumeLayout(false);
			this.gbOrientation.PerformLayout();
			this.gbOutput.ResumeLayout(false);
			this.gbOutput.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udCopies)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}



}
