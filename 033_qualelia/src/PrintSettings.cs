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
/// Print settings dialog (ibacg.ShowSettingsDialog): the client's print dialog PrintForm (printer with
/// its status, paper, margins, scaling, frame and the page preview), whose choice the printer manager
/// keeps. After OK, NewSettings and NewPrinterSettings hold the choice; Cancel leaves them null.
/// </summary>
class ibaca : qualelia.PrintForm
{
	public ibace NewSettings { get; private set; }

	public PrinterSettings NewPrinterSettings { get; private set; }

	// PrintForm gives its Cancel button DialogResult.Cancel but names no CancelButton: Escape closes the dialog through it.
	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		CancelButton = Controls["btnCancel"] as IButtonControl;
	}

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		base.OnFormClosing(e);
		if (DialogResult != DialogResult.OK || SelectedPrinterSettings == null)
			return;
		ibace settings = ibacg.instance.GetSettings();
		settings.m_sPrinter = SelectedPrinterSettings.PrinterName;
		settings.m_ePixelMode = Settings.ScaleMode == qualelia.PrintScaleMode.Crop ? EPixelMode.Factor1
			: Settings.ScaleMode == qualelia.PrintScaleMode.Stretch ? EPixelMode.Stretch : EPixelMode.Factor100;
		settings.m_bPrintBorder = Settings.PrintBorder;
		NewSettings = settings;
		NewPrinterSettings = SelectedPrinterSettings;
	}
}
