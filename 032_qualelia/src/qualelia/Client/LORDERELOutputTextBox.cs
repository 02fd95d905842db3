using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// The progress window of a server job (the firmware dialog's): AddText adds a line; SetText puts a line in place
    /// of the last one, as the server's log does with a progress line it overwrites (CFWArgs.LogInfo).
    /// </summary>
    public class LORDERELOutputTextBox : TextBox
    {
        private int lastLine;

        public void AddText(string text)
        {
            lastLine = TextLength;
            AppendText(text + "\r\n");
        }

        public void SetText(string text)
        {
            if (lastLine > TextLength)
                lastLine = 0;
            Text = Text.Substring(0, lastLine);
            AddText(text);
        }
    }
}
