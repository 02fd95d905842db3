/*
 * Shows a dialog with a message, an icon and up to three buttons, reporting the choice through a
 * callback with the button number 1 to 3, or 0 when the form closes without a click. An optional
 * timeout counts down once per second on the default button's caption and clicks that button at
 * zero. Button_Click sets buttonClicked before closing, which stops OnFormClosing from also
 * reporting 0.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace qualelia.Client.View
{
    public class MessageBoxForm : Form
    {
        private MessageBoxForm.ButtonCallback callback;
        private Button defaultButton;
        private string defaultButtonText;
        private int countdown;
        private bool buttonClicked;
        private IContainer components;
        private PictureBox pbIcon;
        private Label lbMessage;
        private Button button3;
        private Button button2;
        private Button button1;
        private Panel pnlButtons;
        private Timer timer1;

        /// <summary>
        /// Passing -1 for the default index and timeout makes button 1 the default with no
        /// countdown.
        /// </summary>
        public MessageBoxForm(string message, string title, Icon icon, string[] buttons) : this(message, title, icon, buttons, -1, -1, null) { }

        public MessageBoxForm(string message, string title, Icon icon, string[] buttons, int defaultButtonIndex, int timeoutSeconds,
            MessageBoxForm.ButtonCallback callback)
        {
            InitializeComponent();
            this.lbMessage.Font = SystemFonts.DialogFont;
            this.button1.Font = SystemFonts.DialogFont;
            this.button2.Font = SystemFonts.DialogFont;
            this.button3.Font = SystemFonts.DialogFont;
            this.callback = callback;
            this.Text = title;
            this.lbMessage.Text = message;
            // The icon is required, since ToBitmap is called on it directly.
            pbIcon.Image = icon.ToBitmap();

            // Entries beyond the third are ignored.
            if (buttons == null || buttons.Length == 0)
                buttons = new string[] { "OK" };

            // up to 3 buttons are supported
            button1.Tag = 1;
            // These tags are the numbers Button_Click passes to the callback.
            button2.Tag = 2;
            button3.Tag = 3;

            // always show first button
            button1.Visible = true;
            button1.Text = buttons[0];

            if (buttons.Length > 1)
            {
                button2.Visible = true;
                button2.Text = buttons[1];
            }

            if (buttons.Length > 2)
            {
                button3.Visible = true;
                button3.Text = buttons[2];
            }

            // select a button to be default
            if (defaultButtonIndex == 2 && buttons.Length > 1)
                this.defaultButton = button2;
            else if (defaultButtonIndex == 3 && buttons.Length > 2)
                this.defaultButton = button3;
            else
                this.defaultButton = button1;

            // The plain caption is kept so each tick can rebuild the suffix; example: "Yes" with a
            // timeout of 5 shows "Yes (5)".
            this.defaultButtonText = this.defaultButton.Text;
            this.defaultButton.Focus();

            this.buttonClicked = false;

            this.countdown = timeoutSeconds;
            // A zero or negative timeout leaves the timer off.
            if (timeoutSeconds > 0)
            {
                defaultButton.Text = String.Format("{0} ({1})", defaultButtonText, timeoutSeconds);
                this.timer1.Start();
            }
        }

        #region Form event handlers

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!this.buttonClicked && callback != null)
            {
                // closing without user clicking a button
                callback(0);
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Handler for button clicks.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            // Reads back the 1 to 3 stored in Tag by the constructor.
            int buttonNumber = (int)((Button)sender).Tag;
            this.buttonClicked = true;
            if (callback != null)
                callback(buttonNumber);

            Close();
        }

        /// <summary>
        /// Handler for the tick event of the timer.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Example: a timeout of 3 shows 2, 1, then 0 on successive ticks; at 0 the timer stops
            // and the default button is clicked, reporting its number and closing.
            countdown--;
            defaultButton.Text = String.Format("{0} ({1})", defaultButtonText, countdown);

            if (countdown == 0)
            {
                this.timer1.Stop();

                this.Button_Click(defaultButton, EventArgs.Empty);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.pbIcon = new PictureBox();
            this.lbMessage = new Label();
            this.button3 = new Button();
            this.button2 = new Button();
            this.button1 = new Button();
            this.pnlButtons = new Panel();
            this.timer1 = new Timer(this.components);

            ((ISupportInitialize)(pbIcon)).BeginInit();
            pnlButtons.SuspendLayout();
            SuspendLayout();
            // 
            // pbIcon
            // 
            pbIcon.BackColor = SystemColors.Window;
            pbIcon.Location = new Point(12, 44);
            pbIcon.Name = "pbIcon";
            pbIcon.Size = new Size(32, 32);
            pbIcon.TabIndex = 0;
            pbIcon.TabStop = false;
            // 
            // lbMessage
            // 
            lbMessage.Location = new Point(56, 12);
            lbMessage.Name = "lbMessage";
            lbMessage.Size = new Size(416, 96);
            lbMessage.TabIndex = 1;
            lbMessage.Text = "{Message}";
            lbMessage.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // button3
            // 
            button3.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            button3.Location = new Point(235, 12);
            button3.Name = "button3";
            button3.Size = new Size(75, 23);
            button3.TabIndex = 2;
            button3.Text = "{Button 3}";
            button3.UseVisualStyleBackColor = true;
            button3.Visible = false;
            button3.Click += this.Button_Click;
            // 
            // button2
            // 
            button2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            button2.Location = new Point(316, 12);
            button2.Name = "button2";
            button2.Size = new Size(75, 23);
            button2.TabIndex = 3;
            button2.Text = "{Button 2}";
            button2.UseVisualStyleBackColor = true;
            button2.Visible = false;
            button2.Click += this.Button_Click;
            // 
            // button1
            // 
            button1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            button1.Location = new Point(397, 12);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 4;
            button1.Text = "{Button 1}";
            button1.UseVisualStyleBackColor = true;
            button1.Visible = false;
            button1.Click += this.Button_Click;
            // 
            // pnlButtons
            // 
            pnlButtons.BackColor = SystemColors.Control;
            pnlButtons.Controls.Add(button1);
            pnlButtons.Controls.Add(button3);
            pnlButtons.Controls.Add(button2);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Location = new Point(0, 120);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Size = new Size(484, 47);
            pnlButtons.TabIndex = 5;
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += this.Timer_Tick;
            // 
            // MessageBoxForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Window;
            ClientSize = new Size(484, 167);
            Controls.Add(pnlButtons);
            Controls.Add(lbMessage);
            Controls.Add(pbIcon);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MessageBoxForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "{title}";
            ((ISupportInitialize)(pbIcon)).EndInit();
            pnlButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Receives 1 to 3 for the clicked button, or 0 when the form closed without a button
        /// click.
        /// </summary>
        public delegate void ButtonCallback(int button);
    }
}
