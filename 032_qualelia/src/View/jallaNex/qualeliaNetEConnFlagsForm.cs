/*
 * Edits an INECFG_CFLAGS bit set with one check box per flag and shows the whole value as hex.
 * Setting Flags copies each bit into its check box under the _updating guard. After that, each
 * check box toggle sets or clears only its own bit in _flags, so Flags returns the edited value.
 * OK and Cancel only set DialogResult.
 */
using System;
using System.Windows.Forms;
using qualelia.IoConfiguration.qualeliaNetE;

namespace View.jallaNex
{
    public partial class qualeliaNetEConnFlagsForm : Form
    {
        /// <summary>
        /// This is true while the Flags setter writes the check boxes, so ckAnyCheckedChanged
        /// ignores those changes made in code.
        /// </summary>
        protected bool _updating;
        protected INECFG_CFLAGS _flags;

        public qualeliaNetEConnFlagsForm()
        {
            InitializeComponent();
        }

        public INECFG_CFLAGS Flags
        {
            get { return _flags; }
            set
            {
                _flags = value;
                // Without this guard, each Checked assignment would fire ckAnyCheckedChanged and
                // change _flags while it is still loading.
                _updating = true;
                ckOnlineSync.Checked = _flags.HasFlag(INECFG_CFLAGS.INECFG_CFLAG_ONLINE_SYNC_ONLY);
                ckTimeSlave.Checked = _flags.HasFlag(INECFG_CFLAGS.INECFG_CFLAG_TIME_SLAVE);
                ckTimeMaster.Checked = _flags.HasFlag(INECFG_CFLAGS.INECFG_CFLAG_TIME_MASTER);
                ckTimeAdjust.Checked = _flags.HasFlag(INECFG_CFLAGS.INECFG_CFLAG_TIME_ADJUST);
                ckOwnTimestamp.Checked = _flags.HasFlag(INECFG_CFLAGS.INECFG_CFLAG_OWN_TIMESTAMP);
                ckNoRetries.Checked = _flags.HasFlag(INECFG_CFLAGS.INECFG_CFLAG_NO_RETRIES);
                ckUseDriftCalc.Checked = _flags.HasFlag(INECFG_CFLAGS.INECFG_CFLAG_USE_DRIFTCALC);
                ckAsyncMode.Checked = _flags.HasFlag(INECFG_CFLAGS.INECFG_CFLAG_ASYNC_MODE);
                // X8 pads to eight uppercase hex digits, so a value of 5 shows as 00000005.
                tbAllFlags.Text = ((uint)_flags).ToString("X8");
                _updating = false;
            }
        }

        private void btOK_Click(object left, EventArgs e)
        {
            // Edits are applied to _flags as each box is toggled. After Cancel, the caller has to
            // ignore Flags, because the old value is not restored.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btCancel_Click(object left, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void ckAnyCheckedChanged(object left, EventArgs e)
        {
            if (_updating)
                return;
            var c = left as CheckBox;
            if( c == null)
                return;
            // If the sender matches none of the eight boxes, f stays 0, and both the set and the
            // clear below leave _flags unchanged.
            INECFG_CFLAGS f = 0;
            if (left == ckOnlineSync)
                f = INECFG_CFLAGS.INECFG_CFLAG_ONLINE_SYNC_ONLY;
            else if (left == ckTimeSlave)
                f = INECFG_CFLAGS.INECFG_CFLAG_TIME_SLAVE;
            else if (left == ckTimeMaster)
                f = INECFG_CFLAGS.INECFG_CFLAG_TIME_MASTER;
            else if (left == ckTimeAdjust)
                f = INECFG_CFLAGS.INECFG_CFLAG_TIME_ADJUST;
            else if (left == ckOwnTimestamp)
                f = INECFG_CFLAGS.INECFG_CFLAG_OWN_TIMESTAMP;
            else if (left == ckNoRetries)
                f = INECFG_CFLAGS.INECFG_CFLAG_NO_RETRIES;
            else if (left == ckUseDriftCalc)
                f = INECFG_CFLAGS.INECFG_CFLAG_USE_DRIFTCALC;
            else if (left == ckAsyncMode)
                f = INECFG_CFLAGS.INECFG_CFLAG_ASYNC_MODE;

            // Only the sender's bit changes, and bits without a check box are kept. For example,
            // with _flags at 0x3 and f at 0x1, unchecking gives 0x2 and checking keeps 0x3.
            if (c.Checked)
                _flags |= f;
            else
                _flags &= ~f;

            tbAllFlags.Text = ((uint)_flags).ToString("X8");
        }
    }
}
