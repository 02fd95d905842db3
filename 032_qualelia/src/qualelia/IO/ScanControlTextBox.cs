using System.Drawing;
using System.Windows.Forms;

namespace qualelia.IO
{
    /// <summary>The log of the scanCONTROL link page: the reports of a search or read, errors in red, warnings in orange.</summary>
    public class ScanControlTextBox : RichTextBox
    {
        public void AddItem(qualeliaMessageType type, string text, bool newLine)
        {
            SelectionStart = TextLength;
            SelectionLength = 0;
            SelectionColor = type == qualeliaMessageType.Error ? Color.Red : type == qualeliaMessageType.Warning ? Color.DarkOrange : ForeColor;
            AppendText(newLine ? text + "\n" : text);
            SelectionColor = ForeColor;
            ScrollToCaret();
        }
    }
}
