/*
 * Read-only log that appends lines or overwrites the latest one in place, switching to the UI
 * thread first when needed. It keeps the user's selection when the caret is not at the end, and
 * otherwise follows new text.
 */
using System.Windows.Forms;

namespace dorraDor
{
	class LogTextBox : System.Windows.Forms.RichTextBox
	{
		private string lastLine;


		public LogTextBox()
		{
			lastLine = null;
			HideSelection = true;
			ReadOnly = true;
		}

		public void Reset()
		{
			Clear();
			lastLine = null;
		}

		public void AppendLine(string line)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(() => AppendLine(line)));
				return;
			}
			bool atEnd = SelectionStart == TextLength;
			int selectionStart = SelectionStart;
			int selectionLength = SelectionLength;

			lastLine = line;
			AppendText(line + "\r\n");
			if (!atEnd)
			{
				SelectionStart = selectionStart;
				SelectionLength = selectionLength;
				return;
			}
			ScrollToCaret();
		}

		public void ReplaceLastLine(string line)
		{
			if (lastLine == null)
			{
				AppendLine(line);
				return;
			}

			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(() => ReplaceLastLine(line)));
				return;
			}
			bool atEnd = SelectionStart == TextLength;
			int selectionStart = SelectionStart;
			int selectionLength = SelectionLength;
			
			// The -1 skips the line break, which RichTextBox stores as one character. For example,
			// with text "a\nbc\n" (length 5) and lastLine "bc", selection starts at 5-2-1=2.
			SelectionStart = TextLength-lastLine.Length-1;
			SelectionLength = lastLine.Length;
			SelectedText = line;

			lastLine = line;
			if (atEnd)
			{
				SelectionStart = base.TextLength;
				SelectionLength = 0;
				return;
			}
			SelectionStart = selectionStart;
			SelectionLength = selectionLength;
		}
	}
}
