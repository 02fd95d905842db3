using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client;

/// <summary>
/// How a printed view is sized on the page (ibacg.ScaleBounds): stretched over the printable area,
/// fitted keeping its aspect ratio (Factor100) or at its on-screen size (Factor1).
/// </summary>
public enum EPixelMode
{
	Stretch,
	Factor100,
	Factor1
}

/// <summary>
/// Print settings of the client (ibacg): the chosen printer, the scaling of the view and the
/// frame options. Kept in the layout through ReadXml/WriteXml.
/// </summary>
class ibace
{
	public string m_sPrinter = "";
	public EPixelMode m_ePixelMode = EPixelMode.Factor100;
	public bool m_bPrintBorder = true;
	public bool m_bDrawBackgroundRectangle;

	const string ElementName = "PrintSettings";

	public ibace Clone()
	{
		return (ibace)MemberwiseClone();
	}

	/// <summary>
	/// After the settings dialog: an unknown printer name falls back to the system's default printer.
	/// </summary>
	public void UpdatePrinterSettings()
	{
		if (string.IsNullOrEmpty(m_sPrinter))
			m_sPrinter = new PrinterSettings().PrinterName ?? "";
	}

	/// <summary>Reads the settings from the node itself or from its PrintSettings child.</summary>
	public void ReadXml(XmlNode a_oNode)
	{
		XmlElement el = a_oNode as XmlElement;
		if (el != null && el.Name != ElementName)
			el = a_oNode[ElementName];
		if (el == null)
			return;
		m_sPrinter = el.GetAttribute("Printer");
		EPixelMode mode;
		if (Enum.TryParse(el.GetAttribute("PixelMode"), out mode))
			m_ePixelMode = mode;
		bool b;
		if (bool.TryParse(el.GetAttribute("Border"), out b))
			m_bPrintBorder = b;
		if (bool.TryParse(el.GetAttribute("BackgroundRectangle"), out b))
			m_bDrawBackgroundRectangle = b;
	}

	public void WriteXml(XmlWriter a_oWriter)
	{
		a_oWriter.WriteStartElement(ElementName);
		a_oWriter.WriteAttributeString("Printer", m_sPrinter ?? "");
		a_oWriter.WriteAttributeString("PixelMode", m_ePixelMode.ToString());
		a_oWriter.WriteAttributeString("Border", m_bPrintBorder.ToString());
		a_oWriter.WriteAttributeString("BackgroundRectangle", m_bDrawBackgroundRectangle.ToString());
		a_oWriter.WriteEndElement();
	}
}

/// <summary>
/// Print settings dialog (ibacg.ShowSettingsDialog): printer with its status, scaling and frame
/// options. After OK, NewSettings and NewPrinterSettings hold the choice; Cancel leaves them null.
/// </summary>
class ibaca : Form
{
	readonly ComboBox cbPrinter = new ComboBox();
	readonly Label lbStatus = new Label();
	readonly Button btProperties = new Button();
	readonly RadioButton rbStretch = new RadioButton();
	readonly RadioButton rbFit = new RadioButton();
	readonly RadioButton rbScreenSize = new RadioButton();
	readonly CheckBox ckBorder = new CheckBox();
	readonly CheckBox ckBackground = new CheckBox();
	readonly Button btOk = new Button();
	readonly Button btCancel = new Button();
	PrinterSettings editedPrinter;

	public ibace NewSettings { get; private set; }

	public PrinterSettings NewPrinterSettings { get; private set; }

	public ibaca()
	{
		Text = ibalm.ibaa("PrintSettings");
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = MinimizeBox = false;
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		ClientSize = new Size(380, 240);

		cbPrinter.DropDownStyle = ComboBoxStyle.DropDownList;
		cbPrinter.SetBounds(12, 12, 260, 21);
		btProperties.Text = ibalm.ibaa("Properties");
		btProperties.SetBounds(280, 11, 88, 23);
		lbStatus.SetBounds(12, 40, 356, 18);
		rbStretch.Text = ibalm.ibaa("PrintStretch");
		rbFit.Text = ibalm.ibaa("PrintFitToPage");
		rbScreenSize.Text = ibalm.ibaa("PrintScreenSize");
		rbStretch.SetBounds(12, 66, 356, 20);
		rbFit.SetBounds(12, 88, 356, 20);
		rbScreenSize.SetBounds(12, 110, 356, 20);
		ckBorder.Text = ibalm.ibaa("PrintBorder");
		ckBorder.SetBounds(12, 140, 356, 20);
		ckBackground.Text = ibalm.ibaa("PrintBackgroundRectangle");
		ckBackground.SetBounds(12, 162, 356, 20);
		btOk.Text = "OK";
		btOk.SetBounds(200, 205, 80, 23);
		btCancel.Text = ibalm.ibaa("Cancel");
		btCancel.SetBounds(288, 205, 80, 23);
		btCancel.DialogResult = DialogResult.Cancel;
		AcceptButton = btOk;
		CancelButton = btCancel;
		Controls.AddRange(new Control[] { cbPrinter, btProperties, lbStatus, rbStretch, rbFit, rbScreenSize, ckBorder, ckBackground, btOk, btCancel });

		ibace current = ibacg.instance.GetSettings();
		foreach (string printer in PrinterSettings.InstalledPrinters)
			cbPrinter.Items.Add(printer);
		cbPrinter.SelectedItem = current.m_sPrinter;
		if (cbPrinter.SelectedIndex < 0 && cbPrinter.Items.Count > 0)
			cbPrinter.SelectedIndex = 0;
		rbStretch.Checked = current.m_ePixelMode == EPixelMode.Stretch;
		rbFit.Checked = current.m_ePixelMode == EPixelMode.Factor100;
		rbScreenSize.Checked = current.m_ePixelMode == EPixelMode.Factor1;
		ckBorder.Checked = current.m_bPrintBorder;
		ckBackground.Checked = current.m_bDrawBackgroundRectangle;

		cbPrinter.SelectedIndexChanged += (s, e) => { editedPrinter = null; UpdateStatus(); };
		btProperties.Click += OnProperties;
		btOk.Click += OnOk;
		UpdateStatus();
	}

	string SelectedPrinter
	{
		get { return cbPrinter.SelectedItem as string; }
	}

	void UpdateStatus()
	{
		btProperties.Enabled = btOk.Enabled = SelectedPrinter != null;
		lbStatus.Text = SelectedPrinter == null ? "" : string.Join(", ", Array.FindAll(ibacg.instance.GetPrinterStatus(SelectedPrinter) ?? new string[0], t => !string.IsNullOrEmpty(t)));
	}

	PrinterSettings CurrentPrinterSettings()
	{
		if (editedPrinter == null && SelectedPrinter != null)
			editedPrinter = (PrinterSettings)(ibacg.instance.GetPrinterSettings(SelectedPrinter) ?? new PrinterSettings { PrinterName = SelectedPrinter }).Clone();
		return editedPrinter;
	}

	void OnProperties(object sender, EventArgs e)
	{
		PrinterSettings ps = CurrentPrinterSettings();
		if (ps != null)
			ibacg.instance.SetPrinterProperties(ps, Handle);
	}

	void OnOk(object sender, EventArgs e)
	{
		PrinterSettings ps = CurrentPrinterSettings();
		if (ps == null)
			return;
		ibace settings = ibacg.instance.GetSettings();
		settings.m_sPrinter = ps.PrinterName;
		settings.m_ePixelMode = rbScreenSize.Checked ? EPixelMode.Factor1 : rbFit.Checked ? EPixelMode.Factor100 : EPixelMode.Stretch;
		settings.m_bPrintBorder = ckBorder.Checked;
		settings.m_bDrawBackgroundRectangle = ckBackground.Checked;
		NewSettings = settings;
		NewPrinterSettings = ps;
		DialogResult = DialogResult.OK;
	}
}
