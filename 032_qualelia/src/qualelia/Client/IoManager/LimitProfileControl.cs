/*
 * Edits a harmonic limit profile through a grid of limit rows, a profile-type combo box and a THD
 * value box. SetLimitProfile hands the profile to a view object, binds its rows to the grid and
 * sets editability from the profile's iocm flag. The event handlers then write combo and THD edits
 * straight back into that same profile. They read it through the view object, so they do nothing
 * until a non-null profile has been set.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using cytaRio.Shared.PQU;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// User control to edit harmonic limit profiles.
    /// </summary>
    public partial class LimitProfileControl: UserControl
    {
        /// <summary>
        /// Holds the edited profile and supplies the rows bound to the grid; the LimitProfile
        /// property and every handler read through it.
        /// </summary>
        private IoManager.LimitProfileViewObject viewObject;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public LimitProfileControl()
        {
            this.InitializeComponent();

            // Starting with no profile makes handlers that fire before SetLimitProfile return
            // early.
            viewObject = new IoManager.LimitProfileViewObject(null);

            this.comboLimitProfileType.Items.Add(PQULimitProfileType.Individual);
            this.comboLimitProfileType.Items.Add(PQULimitProfileType.Fixed);
            this.comboLimitProfileType.DropDownStyle = ComboBoxStyle.DropDownList;
            // The combo holds enum values, so this handler supplies their display text.
            this.comboLimitProfileType.Format += new ListControlConvertEventHandler(comboLimitProfileType_Format);

            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Returns the current limit profile object.
        /// </summary>
        public qualelia.Processing.SignalOperations.Limitprofile LimitProfile => 
            viewObject.LimitProfile;

        /// <summary>
        /// Sets a new limit profile.
        /// </summary>
        /// <param name="limitProfile">Limit profile to edit.</param>
        public void SetLimitProfile(qualelia.Processing.SignalOperations.Limitprofile limitProfile)
        {
            viewObject.LimitProfile = limitProfile;

            // A null profile hides the whole control and leaves the grid and editors unchanged.
            this.Visible = limitProfile != null;
            if (viewObject.LimitProfile == null)
                return;

            this.gridControlLimits.DataSource = viewObject.LimitRows;
            this.gridControlLimits.RefreshDataSource();

            // Changing the selection can raise SelectedIndexChanged, which writes the type back to
            // the profile and sets the unit column's visibility.
            this.comboLimitProfileType.SelectedItem = limitProfile.iocl;
            // When iocm is true, the type, the limit column and the THD box are all locked against
            // editing.
            this.comboLimitProfileType.Enabled = !limitProfile.iocm;
            this.colLimit.OptionsColumn.ReadOnly = limitProfile.iocm;
            this.colLimit.OptionsColumn.AllowEdit = !limitProfile.iocm;

            this.numUpDownTHDValue.ReadOnly = limitProfile.iocm;
            
            var thdLimitRow = limitProfile.iocn;
            // Without a THD row, the THD editor is hidden.
            if (thdLimitRow == null)
            {
                this.numUpDownTHDValue.Visible = false;
                return;
            }
            PQULimitProfileType lpType = limitProfile.iocl;
            this.numUpDownTHDValue.Visible = lpType == PQULimitProfileType.Fixed
                                || lpType == PQULimitProfileType.Individual;
            // Clamps the stored value into the box's Minimum..Maximum range, so an out-of-range
            // value is shown at the nearest bound instead of throwing.
            this.numUpDownTHDValue.Value = (decimal)Math.Max(
                (double)this.numUpDownTHDValue.Minimum, Math.Min(
                (double)this.numUpDownTHDValue.Maximum, thdLimitRow.iock));
        }

        private void comboLimitProfileType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            var limitProfile = this.LimitProfile;
            if (limitProfile == null)
                return;

            limitProfile.iocl = (PQULimitProfileType)this.comboLimitProfileType.SelectedItem;
            this.colUnit.Visible = limitProfile.iocl == PQULimitProfileType.Fixed;

            // refresh view
            this.gridControlLimits.RefreshDataSource();
        }

        private void numUpDownTHDValue_ValueChanged(object sender, System.EventArgs e)
        {
            var limitProfile = this.LimitProfile;
            // Locked profiles are never written back.
            if (limitProfile == null || limitProfile.iocm)
                return;

            var cb = limitProfile.iocn;
            if (cb != null)
            {
                double v = (double)this.numUpDownTHDValue.Value;
                // A zero entry is stored as -1 rather than 0.
                if (v == 0.0)
                    v = -1;
                cb.iock = v;
            }
        }

        private void comboLimitProfileType_Format(object sender, ListControlConvertEventArgs e)
        {
            if (e.DesiredType == typeof(string))
                e.Value = cytaRio.Shared.EnumUtilityShared.GetStringByEnum(e.ListItem);
        }

        private void intermediatePanel_Resize(object sender, System.EventArgs e)
        {
            // Keeps the top 50 pixels of the panel free; Math.Max stops the height going negative
            // when the panel is shorter than 50.
            this.gridControlLimits.Location = new System.Drawing.Point(0, 50);
            this.gridControlLimits.Width    = this.intermediatePanel.Width;
            this.gridControlLimits.Height   = Math.Max(0, this.intermediatePanel.Height - 50);
        }
    }
}
