using System.Windows.Forms;

/// <summary>A text box of a diagnostics page: shows a value read from the device.</summary>
public class DiagTextBox : TextBox
{
}
