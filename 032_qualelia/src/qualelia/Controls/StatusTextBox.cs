using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// Read-only text box that shows a state by its color and blinks in error mode
    /// </summary>
    public class StatusTextBox : TextBox
    {
        #region Enums

        public enum Mode
        {
            Ok,     // Ok mode
            Error,  // Error mode
            Offline // OffLine mode
        }
        #endregion

        #region Attributes

        /// <summary>
        /// Dictates that the control is in the Ok, Error or OffLine mode
        /// </summary>
        protected Mode mode;

        /// <summary>
        /// The color set when in Ok mode
        /// </summary>
        protected Color okColor;

        /// <summary>
        /// The color set when in Error mode
        /// </summary>
        protected Color errorColor;

        /// <summary>
        /// The standard color
        /// </summary>
        protected Color standardColor;

        /// <summary>
        /// Responsible for blinking while in error mode.
        /// </summary>
        protected Timer blinkTimer;
        #endregion

        #region Constructor, Destructor

        public StatusTextBox()
            : base()
        {
            BorderStyle = BorderStyle.FixedSingle;

            ReadOnly = true;

            // A Windows Forms timer ticks on the UI thread, so the tick handler can set BackColor
            // directly.
            blinkTimer = new Timer();
            blinkTimer.Interval = 500;
            blinkTimer.Tick += OnBlinkTimerTick;
            blinkTimer.Enabled = false;

            okColor = Color.LimeGreen;
            errorColor = Color.Red;
            standardColor = SystemColors.Control;
            mode = Mode.Ok;
            // Applies Ok colours at once so the box never shows the default read-only colour.
            UpdateColor();
        }
        #endregion


        #region Properties

        /// <summary>
        /// Determines the state of the control (ok, error, offline)
        /// </summary>
        public Mode State
        {
            get { return mode; }
            set
            {
                if (mode == value)
                    return;
                mode = value;
                UpdateColor();
            }
        }

        /// <summary>
        /// get/sets color when in Ok mode
        /// </summary>
        public Color OkColor
        {
            get { return okColor; }
            set
            {
                okColor = value;
                UpdateColor();
            }
        }

        /// <summary>
        /// get/sets color when in Error mode
        /// </summary>
        public Color ErrorColor
        {
            get { return errorColor; }
            set
            {
                errorColor = value;
                UpdateColor();
            }
        }

        /// <summary>
        /// get/set the color of the control
        /// </summary>
        public Color StandardColor
        {
            get { return standardColor; }
            set
            {
                standardColor = value;
                UpdateColor();
            }
        }

        #endregion

        #region Methods
        protected void UpdateColor()
        {
            switch (this.mode)
            {
                case Mode.Ok:
                    // Stopping the timer here matters because a tick could otherwise switch the
                    // colour back to the standard colour.
                    blinkTimer.Enabled = false;
                    BackColor = this.okColor;
                    break;
                case Mode.Error:
                    // The error colour is set before the timer starts, so the first tick switches
                    // to the standard colour and then alternates every 500 ms.
                    BackColor = this.errorColor;
                    blinkTimer.Enabled = true;
                    break;
                case Mode.Offline:
                    //pasive blink
                    blinkTimer.Enabled = false;
                    // Offline uses the error colour with no blinking; only Error blinks.
                    BackColor = this.errorColor;
                    break;
            }
        }

        private void OnBlinkTimerTick(object sender, EventArgs e)
        {
            // Any colour other than the standard one counts as the error phase, so a tick after a
            // colour change still moves into a defined phase.
            if (BackColor == standardColor)
            {
                BackColor = errorColor;
            }
            else
            {
                BackColor = standardColor;
            }
                
        }

        #endregion
    }
}
