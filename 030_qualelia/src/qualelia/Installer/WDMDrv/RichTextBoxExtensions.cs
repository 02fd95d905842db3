/*
 * Appends text in a given color by placing an empty selection at the end, coloring it, appending,
 * and then restoring the default color.
 */
using System.Windows.Forms;
using System.Drawing;

namespace qualelia.Installer.WDMDrv
{
    public static class RichTextBoxExtensions
    {
        public static void AppendText(this RichTextBox box, string text, Color color)
        {
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;

            box.SelectionColor = color;
            box.AppendText(text);
            box.SelectionColor = box.ForeColor;
        }
    }
}
