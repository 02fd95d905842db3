/*
 * Every change of the state, one of the three colours or Enabled ends in ShowState, so a new
 * setting shows at once. OkBackColor and ErrBackColor apply only while the box is enabled, and the
 * informational state always takes the system's Info colour.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cfgL2B
{
    /// <summary>
    /// Read-only text box of the L2B slave status page that shows a state by its back colour: ok,
    /// error or informational; a disabled box takes its own colour.
    /// </summary>
    public class StatusTextBox : TextBox
    {
        public enum State
        {
            Ok,
            Error,
            Informational,
        }

        private State state;
        private Color okBackColor = Color.LimeGreen;
        private Color errBackColor = Color.Red;
        private Color backColorDisabled = SystemColors.Control;

        /// <summary>
        /// Ok is the enum's zero value and so the field's starting state, which this default
        /// attribute matches for the designer.
        /// </summary>
        [DefaultValue(State.Ok)]
        public State StatusState
        {
            get { return state; }
            set { state = value; ShowState(); }
        }

        public Color OkBackColor
        {
            get { return okBackColor; }
            set { okBackColor = value; ShowState(); }
        }

        public Color ErrBackColor
        {
            get { return errBackColor; }
            set { errBackColor = value; ShowState(); }
        }

        public Color BackColorDisabled
        {
            get { return backColorDisabled; }
            set { backColorDisabled = value; ShowState(); }
        }

        /// <summary>
        /// Re-runs the colour choice once Enabled has flipped.
        /// </summary>
        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            ShowState();
        }

        /// <summary>
        /// Enabled is checked first, so a disabled box shows BackColorDisabled in any state; for
        /// example, a disabled Error box is not red.
        /// </summary>
        private void ShowState()
        {
            if (!Enabled)
                BackColor = backColorDisabled;
            else if (state == State.Error)
                BackColor = errBackColor;
            else if (state == State.Informational)
                BackColor = SystemColors.Info;
            else
                BackColor = okBackColor;
        }
    }
}
