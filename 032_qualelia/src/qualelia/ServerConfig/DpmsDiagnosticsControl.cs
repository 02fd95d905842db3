using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace qualelia.ServerConfig
{
    /// <summary>
    /// The diagnostics tab of the DPMS device page: the user enters a command telegram (hex bytes) and sends it
    /// (SendRequest; the page asks for the answer), and the answer is shown (ShowResponse): whether the device
    /// acknowledged it and its payload as hex bytes, or that no answer came.
    /// </summary>
    internal class DpmsDiagnosticsControl : UserControl
    {
        private readonly TextBox command;
        private readonly Button send;
        private readonly Label state;
        private readonly TextBox response;

        public DpmsDiagnosticsControl()
        {
            Size = new System.Drawing.Size(392, 260);
            command = new TextBox { Name = "command", Location = new System.Drawing.Point(4, 4), Width = 300, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            send = new Button { Name = "send", Text = "Send", Location = new System.Drawing.Point(310, 3), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            state = new Label { Name = "state", Location = new System.Drawing.Point(4, 30), AutoSize = true };
            response = new TextBox
            {
                Name = "response",
                Location = new System.Drawing.Point(4, 50),
                Size = new System.Drawing.Size(380, 200),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9f),
            };
            send.Click += OnSendClick;
            Controls.AddRange(new Control[] { command, send, state, response });
        }

        /// <summary>The user sent the command (Command).</summary>
        public event EventHandler SendRequest;

        /// <summary>The command telegram last sent, null before one was.</summary>
        public byte[] Command { get; private set; }

        private void OnSendClick(object sender, EventArgs e)
        {
            try
            {
                Command = command.Text.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(b => byte.Parse(b, NumberStyles.HexNumber)).ToArray();
            }
            catch (FormatException)
            {
                MessageBox.Show(this, "The command is not a list of hex bytes.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            SendRequest?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows an answer: acknowledged or not, the payload in hex; no payload and no acknowledge is no answer.</summary>
        public void ShowResponse(byte[] cmd, bool isAck, byte[] data)
        {
            if (cmd != null)
                command.Text = Hex(cmd);
            state.Text = data == null && !isAck ? "No answer" : isAck ? "Acknowledged" : "Not acknowledged";
            response.Text = data == null ? "" : Hex(data);
        }

        private static string Hex(byte[] bytes)
        {
            return string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }
    }
}
