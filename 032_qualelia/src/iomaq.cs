using System.Drawing;
using System.Windows.Forms;
using qualelia;

/// <summary>
/// Status box of the connection and scan panels: a read-only rich text box that lists the reports
/// of a running job (IQualeliaCallback.Report), one line each, coloured by message type; a report
/// with overwrite set replaces the previous line (progress).
/// </summary>
public partial class iomaq : RichTextBox
{
    int lastLineStart = -1;

    public iomaq()
    {
        this.ReadOnly = true;
        this.BackColor = Color.White;
        this.HideSelection = true;
    }

    public void ioma(qualeliaMessageType type, string message, bool overwrite)
    {
        Write(ColorOf(type), message, overwrite);
    }

    /// <summary>A line of the given kind; kinds outside the message types are plain text.</summary>
    public void ioma(int kind, string message)
    {
        if (kind >= (int)qualeliaMessageType.Debug && kind <= (int)qualeliaMessageType.Error)
            ioma((qualeliaMessageType)kind, message, false);
        else
            Write(this.ForeColor, message, false);
    }

    /// <summary>The same as ioma(type, message, overwrite), under the name some callers use.</summary>
    public void Report(qualeliaMessageType type, string message, bool overwrite)
    {
        ioma(type, message, overwrite);
    }

    /// <summary>The same as ioma(kind, message), under the name some callers use.</summary>
    public void SetMessage(int kind, string message)
    {
        ioma(kind, message);
    }

    public new void Clear()
    {
        base.Clear();
        this.lastLineStart = -1;
    }

    void Write(Color color, string message, bool overwrite)
    {
        if (overwrite && this.lastLineStart >= 0 && this.lastLineStart <= this.TextLength)
        {
            this.Select(this.lastLineStart, this.TextLength - this.lastLineStart);
            this.SelectedText = string.Empty;
        }
        this.lastLineStart = this.TextLength;
        this.Select(this.TextLength, 0);
        this.SelectionColor = color;
        this.SelectedText = (message ?? string.Empty) + "\n";
        this.SelectionColor = this.ForeColor;
        this.ScrollToCaret();
    }

    static Color ColorOf(qualeliaMessageType type)
    {
        switch (type)
        {
            case qualeliaMessageType.Error: return Color.Red;
            case qualeliaMessageType.Warning: return Color.DarkOrange;
            case qualeliaMessageType.Debug: return Color.Gray;
            default: return Color.Black;
        }
    }
}
