/*
 * Hosts the time-axis toolbar and forwards every button press to one ButtonAction callback, so the
 * owning view decides what zoom, pan, play, pause, reset, marker grid and zoom-auto do. A hidden
 * date-time picker is created in code and laid over the gap between the fast right-pan button and
 * the picker button. Clicking that button toggles between editing, seeded from
 * HDTimeAxis.HDTimeAxisCurrent, and committing, which writes the picked value back and then raises
 * ButtonAction. Return and Escape in the picker commit and cancel.
 */
using System;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr.ViewObjects.HDTimeAxis
{
    internal partial class HDTimeAxisControl : UserControl
    {
        /// <summary>
        /// Single callback for all toolbar controls; sender is the control that fired, or null when
        /// the commit came from the Return key. If nothing is assigned, presses are dropped.
        /// </summary>
        public EventHandler ButtonAction;

        RippleDateTimePicker datePicker;

        public HDTimeAxisControl()
        {
            InitializeComponent();

            SuspendLayout();
            this.datePicker = new RippleDateTimePicker();
            this.datePicker.Format = DateTimePickerFormat.Custom;
            this.datePicker.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm:ss";
            // Width spans from the right edge of btPanRightFast to the left edge of
            // btDateTimePicker as placed by InitializeComponent, so this must run after it; height
            // matches the zoom button.
            this.datePicker.Size = new System.Drawing.Size(this.btDateTimePicker.Left - this.btPanRightFast.Right, this.btZoomIn.Size.Height);
            this.datePicker.Visible = false;
            this.datePicker.Leave += new EventHandler(datePicker_Leave);
            this.datePicker.KeyUp += new KeyEventHandler(datePicker_KeyUp);
            this.Controls.Add(this.datePicker);
            this.datePicker.Location = new System.Drawing.Point(this.btPanRightFast.Right, 1);
            // Anchored on all four sides so the picker stretches with the control.
            this.datePicker.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                    | AnchorStyles.Left)
                | AnchorStyles.Right)));
            // Brought to front so it draws over any designer control in the same area.
            this.datePicker.BringToFront();
            ResumeLayout();

            SubscribeToEvents();
        }

        /// <summary>
        /// Public and not guarded: calling it a second time attaches each handler again, and
        /// ButtonAction then fires twice per press.
        /// </summary>
        public void SubscribeToEvents()
        {
            this.btZoomOut.Click += new EventHandler(SendEventToView);
            this.btZoomIn.Click += new EventHandler(SendEventToView);

            btReset.Click += new EventHandler(SendEventToView);
            // The check box reports CheckedChanged rather than Click, so ButtonAction also fires
            // when Checked is set from code.
            ckMarkerGrid.CheckedChanged += new EventHandler(SendEventToView);
            btPlay.Click += new EventHandler(SendEventToView);
            btPause.Click += new EventHandler(SendEventToView);

            btPanLeftFast.Click += new EventHandler(SendEventToView);
            btPanLeft.Click += new EventHandler(SendEventToView);
            btPanRight.Click += new EventHandler(SendEventToView);
            btPanRightFast.Click += new EventHandler(SendEventToView);
            btZoomAuto.Click += new EventHandler(SendEventToView);

            btDateTimePicker.Click += new EventHandler(btDateTimePicker_Click);
        }

        private void SendEventToView(object sender, EventArgs e)
        {
            if (null != ButtonAction)
                ButtonAction(sender, e);
        }

        /// <summary>
        /// Removal works with new delegate instances because delegates to the same method on the
        /// same target compare equal.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            btZoomOut.Click -= new EventHandler(SendEventToView);
            btZoomIn.Click -= new EventHandler(SendEventToView);

            btReset.Click -= new EventHandler(SendEventToView);
            ckMarkerGrid.CheckedChanged -= new EventHandler(SendEventToView);
            btPlay.Click -= new EventHandler(SendEventToView);
            btPause.Click -= new EventHandler(SendEventToView);

            btPanLeftFast.Click -= new EventHandler(SendEventToView);
            btPanLeft.Click -= new EventHandler(SendEventToView);
            btPanRight.Click -= new EventHandler(SendEventToView);
            btPanRightFast.Click -= new EventHandler(SendEventToView);
            btZoomAuto.Click -= new EventHandler(SendEventToView);

            btDateTimePicker.Click -= new EventHandler(btDateTimePicker_Click);
        }

        private void datePicker_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // While the picker is open, Return takes the commit branch of the button handler;
            // Escape only hides it, leaving HDTimeAxisCurrent unchanged.
            if (e.KeyData == Keys.Return)
            {
                btDateTimePicker_Click(null, null);
            }
            else if (e.KeyData == Keys.Escape)
            {
                datePicker_Leave(null, null);
            }
        }

        private void btDateTimePicker_Click(object sender, EventArgs e)
        {
            if (!datePicker.Visible)
            {
                // pull cursor time into date
                datePicker.Value = HDTimeAxis.HDTimeAxisCurrent;

                // show date time picker
                btDateTimePicker.Image = Resources.gotoTimestamp;
                datePicker.Show();
                datePicker.Focus();
            }
            else
            {
                // hide date time picker
                datePicker.Visible = false;

                // set cursor time from date
                HDTimeAxis.HDTimeAxisCurrent = datePicker.Value;

                btDateTimePicker.Image = Resources.DateTimePicker;

                if (null != ButtonAction)
                    ButtonAction(sender, e);
            }
        }

        /// <summary>
        /// If focus moved to btDateTimePicker, the picker stays visible so that button's click
        /// takes the commit branch; hiding it here would make the click reopen it instead.
        /// </summary>
        private void datePicker_Leave(object sender, EventArgs e)
        {
            // hide
            if (!btDateTimePicker.Focused)
                datePicker.Visible = false;
            btDateTimePicker.Image = Resources.DateTimePicker;
        }

        /// <summary>
        /// The picker is not registered with components, so it is disposed directly, before
        /// handlers are removed and base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            datePicker?.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            UnsubscribeFromEvents();

            base.Dispose(disposing);
        }
    }
}
