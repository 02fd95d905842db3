/*
 * Wraps a table-name combo box, a time base spinner, a bulk size spinner and a check button into
 * one user control with typed properties. Callers fill TableList, read or write DbTableName,
 * Timebase and BulkSize, and subscribe to CheckTableClicked, which the button's click raises.
 * Override enables or disables the time base editor, and EnableSubsecondTimebase widens its range.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using qualelia.Server;

namespace qualelia.UI
{
    [DefaultEvent("CheckTableClicked")]
    public partial class DbTimeTableCtrl: UserControl
    {
        /// <summary>
        /// Backing delegate for CheckTableClicked, changed only through the compare-exchange loops
        /// in the event accessors.
        /// </summary>
        private EventHandler _checkTableClicked;
        
        public DbTimeTableCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the name of the selected time series table.
        /// </summary>
        [Category("qualelia"), Description("The name of the time series table.")]
        public string DbTableName
        {
            get
            {
                // Returns the edit text, so it may hold a typed name that is not in TableList.
                return cbTableName.Text;
            }
            set
            {
                cbTableName.Text = value;
            }
        }

        /// <summary>
        /// Gets the tables that are available in the combo box.
        /// </summary>
        [Category("qualelia"), Description("The tables that are available in the combo box.")]
        public ComboBox.ObjectCollection TableList
        {
            get
            {
                // Returns the live Items collection, so adding or clearing entries changes the
                // drop-down directly.
                return cbTableName.Items;
            }
        }

        /// <summary>
        /// Gets or sets the time base.
        /// </summary>
        [Category("qualelia"), Description("The name of the time series table.")]
        public decimal Timebase
        {
            get
            {
                return spTimebase.Value;
            }
            set
            {
                // Clamps into the spinner range instead of letting NumericUpDown throw; with the
                // designer maximum of 86400, setting 100000 stores 86400. Values below Minimum are
                // raised to it, so call EnableSubsecondTimebase first when a sub-second value is
                // wanted.
                spTimebase.Value = Math.Min(spTimebase.Maximum, Math.Max(spTimebase.Minimum, value));
            }
        }

        /// <summary>
        /// Fired when the check table button is clicked.
        /// </summary>
        [Category("qualelia"), Description("Fired when the check table button is clicked.")]
        public event EventHandler CheckTableClicked
        {
            add
            {
                EventHandler originalValue;
                EventHandler newValue;

                do
                {
                    // Builds a combined list from the value just read and retries if another
                    // thread replaced the field in between, so no concurrent subscription is lost.
                    originalValue = this._checkTableClicked;
                    newValue = (EventHandler)Delegate.Combine(originalValue, value);
                }
                while (Interlocked.CompareExchange(ref this._checkTableClicked, newValue, originalValue) != originalValue);
            }
            remove
            {
                EventHandler originalValue;
                EventHandler newValue;

                do
                {
                    originalValue = this._checkTableClicked;
                    // Removing a handler that is not subscribed leaves the list unchanged.
                    newValue = (EventHandler)Delegate.Remove(originalValue, value);
                }
                while (Interlocked.CompareExchange(ref this._checkTableClicked, newValue, originalValue) != originalValue);
            }
        }

        private void OnCheckTable(object sender, EventArgs e)
        {
            // Wired to the button's Click in the designer; the sender passed on is this control,
            // not the button.
            _checkTableClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Gets or sets the number of records to write per batch.
        /// </summary>
        [Category("qualelia"), Description("The number of records to write per batch.")]
        public int BulkSize
        {
            get
            {
                // The designer limits the spinner to 1 through 10000.
                return Convert.ToInt32(this.spBulkSize.Value);
            }
            set
            {
                Utility.NumericUpDownHelper.SetIntValue(this.spBulkSize, value);
            }
        }

        /// <summary>
        /// Whether setting or changing the time base is enabled
        /// </summary>
        [Category("qualelia"), Description("Whether setting or changing the time base is enabled")]
        public bool Override
        {
            set
            {
                foreach (Control ctrl in new Control[] { this.label8, this.spTimebase, this.label9 })
                {
                    // Toggles the time base spinner with its two labels; the getter reports only
                    // the spinner.
                    ctrl.Enabled = value;
                }
            }

            get { return this.spTimebase.Enabled; }
        }

        public void EnableSubsecondTimebase(bool enable)
        {
            // Passing false leaves Minimum, Increment and DecimalPlaces as they are.
            if (enable)
            {
                spTimebase.Minimum = (decimal)0.000001;
                spTimebase.Increment = (decimal)0.000001;
                spTimebase.DecimalPlaces = 6;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
