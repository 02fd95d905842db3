/*
 * Lets the user pick, for each of two axes, a vector channel, its minimum and maximum dynamic
 * values, a minimum and maximum position, and an invert flag. The constructor builds the designer
 * layout and then swaps the designer's placeholder combo boxes for channel selectors and
 * dynamic-value editors. LoadProperties fills the controls from the view instance, and
 * SaveProperties writes them back as a location plus a region. The value handlers keep each
 * maximum position at or above its minimum, and the resize handler keeps the two axis panels'
 * columns aligned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Properties;
using qualelia.Processing;
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr
{
    internal partial class PlrCommonSettingsPositionControl : UserControl, IViewPropertyControl
    {
        private PlrViewInstance vI;
        private IViewHost host;
        private ChannelTreeCombobox cbChannelX;
        private DynValueEditor dynMinX;
        private DynValueEditor dynMaxX;
        private ChannelTreeCombobox cbChannelY;
        private DynValueEditor dynMinY;
        private DynValueEditor dynMaxY;

        public PlrCommonSettingsPositionControl(PlrViewInstance vI, IViewHost host)
        {
            InitializeComponent();
            this.vI = vI;
            this.host = host;
            // host must be stored before this call, because every replacement control receives it.
            ReplaceControls();
        }

        /// <summary>
        /// Each placeholder is used only for its position; the new control joins the same parent,
        /// and the placeholder is then detached and disposed, so the placeholder fields must not be
        /// used afterwards.
        /// </summary>
        private void ReplaceControls()
        {
            //X
            cbChannelX = new ChannelTreeCombobox(this.host as IViewHost2);
            // Only vector channels are listed, plus an "unassigned" node, which LoadProperties
            // selects when no channel is set.
            cbChannelX.Tree.Filter = ChannelTreeFilter.Vector;
            cbChannelX.AddSpecialNode("unassigned", Resources.Unassigned, qualelia.Client.View.Plr.Properties.Resources.Delete);
            this.cbChannelX.Location = this.cbDummyX.Location;
            this.cbChannelX.Size = this.cbDummyX.Size;
            this.cbChannelX.Anchor = this.cbDummyX.Anchor;
            cbChannelX.MultiSource = true;
            this.cbDummyX.Parent.Controls.Add(this.cbChannelX);
            this.cbDummyX.Parent = null;
            this.cbDummyX.Dispose();
            //Y
            cbChannelY = new ChannelTreeCombobox(this.host as IViewHost2);
            cbChannelY.Tree.Filter = ChannelTreeFilter.Vector;
            cbChannelY.AddSpecialNode("unassigned", Resources.Unassigned, qualelia.Client.View.Plr.Properties.Resources.Delete);
            this.cbChannelY.Location = this.cbDummyY.Location;
            this.cbChannelY.Size = this.cbDummyY.Size;
            this.cbChannelY.Anchor = this.cbDummyY.Anchor;
            cbChannelY.MultiSource = true;
            this.cbDummyY.Parent.Controls.Add(this.cbChannelY);
            this.cbDummyY.Parent = null;
            this.cbDummyY.Dispose();

            dynMinX = ReplaceWithDynamicValueEditor(cbDynMinDummyX, host);
            dynMaxX = ReplaceWithDynamicValueEditor(cbDynMaxDummyX, host);
            dynMinY = ReplaceWithDynamicValueEditor(cbDynMinDummyY, host);
            dynMaxY = ReplaceWithDynamicValueEditor(cbDynMaxDummyY, host);
        }

        /// <summary>
        /// Copies location, size and tab order, but not Anchor, then swaps the editor into the
        /// placeholder's parent and disposes the placeholder; ctrl must already have a parent.
        /// </summary>
        private DynValueEditor ReplaceWithDynamicValueEditor(Control ctrl, IViewHost host)
        {
            DynValueEditor editor = new DynValueEditor(host as IViewHost2);
            editor.Location = ctrl.Location;
            editor.Size = ctrl.Size;
            editor.TabIndex = ctrl.TabIndex;
            Control ctrlParent = ctrl.Parent;
            ctrlParent.Controls.Remove(ctrl);
            ctrlParent.Controls.Add(editor);
            ctrl.Dispose();
            return editor;
        }

        public void LoadProperties()
        {
            //Convert current bounds for position controls to position in control space
            Rectangle region = this.vI.DynamicRegion;
            // Values are clamped to the spinner range of -32768 to 32767, since NumericUpDown
            // rejects a value outside Minimum..Maximum.
            this.numMinPosX.Value = Math.Max(this.numMinPosX.Minimum, 
                Math.Min(this.numMinPosX.Maximum, region == Rectangle.Empty ?
                    this.vI.View.MainControl.Location.X : region.Location.X));
            // The maximum is the region's right edge less the control width, the inverse of
            // SaveProperties. Example: region X 100, width 300, control width 80 gives min 100 and
            // max 320. An empty region has width 0, so max equals the control's own X and the
            // range is a single point.
            int maxX;
            if (region == Rectangle.Empty)
                maxX = this.vI.View.MainControl.Location.X + region.Width;
            else
                maxX = region.Location.X + region.Width - this.vI.View.MainControl.Width;
            //ensure it is not smaller than minimum
            if (numMinPosX.Value > maxX)
                maxX = (int)numMinPosX.Value;
            this.numMaxPosX.Value = Math.Max(this.numMaxPosX.Minimum,
                Math.Min(this.numMaxPosX.Maximum, maxX));
            this.ckInvertX.Checked = this.vI.InvertX;

            this.numMinPosY.Value = Math.Max(this.numMinPosY.Minimum,
                Math.Min(this.numMinPosY.Maximum, region == Rectangle.Empty ?
                    this.vI.View.MainControl.Location.Y : region.Location.Y));
            int maxY;
            if (region == Rectangle.Empty)
                maxY = this.vI.View.MainControl.Location.Y + region.Height;
            else
                maxY = region.Location.Y + region.Height - this.vI.View.MainControl.Height;
            //ensure it is not smaller than minimum
            if (numMinPosY.Value > maxY)
                maxY = (int)numMinPosY.Value;
            this.numMaxPosY.Value = Math.Max(this.numMaxPosY.Minimum,
                Math.Min(this.numMaxPosY.Maximum, maxY));
            this.ckInvertY.Checked = this.vI.InvertY;

            // The editors receive Clone() results rather than the stored objects; SaveProperties
            // assigns the editors' values back.
            this.dynMinX.DynamicValue = this.vI.ChannelX.ChannelMinSettings.Clone();
            this.dynMaxX.DynamicValue = this.vI.ChannelX.ChannelMaxSettings.Clone();

            this.dynMinY.DynamicValue = this.vI.ChannelY.ChannelMinSettings.Clone();
            this.dynMaxY.DynamicValue = this.vI.ChannelY.ChannelMaxSettings.Clone();
            // A null or empty id selects the "unassigned" node; SaveProperties writes back
            // whatever id the combo holds.
            cbChannelX.ChannelId = String.IsNullOrEmpty(vI.ChannelX.ChannelId) ?
                "unassigned" : vI.ChannelX.ChannelId;
            cbChannelY.ChannelId = String.IsNullOrEmpty(vI.ChannelY.ChannelId) ?
                "unassigned" : vI.ChannelY.ChannelId;
        }

        public void SaveProperties()
        {
            // The handlers react only to a change of the minimum, so a maximum lowered below it is
            // corrected here, before the region is built.
            if (this.numMaxPosX.Value < this.numMinPosX.Value)
                this.numMaxPosX.Value = this.numMinPosX.Value;
            if (this.numMaxPosY.Value < this.numMinPosY.Value)
                this.numMaxPosY.Value = this.numMinPosY.Value;
            //convert position in control space to region
            Point regionLocation = new Point((int)this.numMinPosX.Value, (int)this.numMinPosY.Value);
            this.vI.View.MainControl.Location = regionLocation;
            // Size is the movement range plus the control's own size. Example: min X 100, max X
            // 320 and control width 80 give width 300, which LoadProperties turns back into max
            // 320.
            this.vI.DynamicRegion =
                new Rectangle(
                    regionLocation,
                    new Size(
                        (int)(this.numMaxPosX.Value - this.numMinPosX.Value) + this.vI.View.MainControl.Width,
                        (int)(this.numMaxPosY.Value - this.numMinPosY.Value) + this.vI.View.MainControl.Height)
                );
            this.vI.InvertX = this.ckInvertX.Checked;
            this.vI.InvertY = this.ckInvertY.Checked;

            this.vI.ChannelX.ChannelMinSettings = this.dynMinX.DynamicValue;
            this.vI.ChannelX.ChannelMaxSettings = this.dynMaxX.DynamicValue;

            this.vI.ChannelY.ChannelMinSettings = this.dynMinY.DynamicValue;
            this.vI.ChannelY.ChannelMaxSettings = this.dynMaxY.DynamicValue;
            vI.ChannelX.ChannelId = cbChannelX.ChannelId;
            vI.ChannelY.ChannelId = cbChannelY.ChannelId;
        }

        /// <summary>
        /// Nothing needs undoing here or in CloseProperties, because edits stay in this page's
        /// controls until SaveProperties copies them.
        /// </summary>
        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        /// <summary>
        /// Raising the minimum pushes the maximum up with it; a lowered maximum is handled in
        /// SaveProperties.
        /// </summary>
        private void numMinPosX_ValueChanged(object sender, EventArgs e)
        {
            if (this.numMaxPosX.Value < this.numMinPosX.Value)
                this.numMaxPosX.Value = this.numMinPosX.Value;
        }

        private void numMinPosY_ValueChanged(object sender, EventArgs e)
        {
            if (this.numMaxPosY.Value < this.numMinPosY.Value)
                this.numMaxPosY.Value = this.numMinPosY.Value;
        }

        /// <summary>
        /// cbChannelX stays null until ReplaceControls runs after InitializeComponent, so resize
        /// events raised before that are ignored.
        /// </summary>
        private void PlrCommonSettingsPositionControl_SizeChanged(object sender, EventArgs e)
        {
            //sizing of controls
            if (cbChannelX == null)
                return;
            int commonWidth = cbChannelX.Width;

            // The gaps come from the current layout. commonDistance is the wider label-to-editor
            // gap, and originalSignDistance is the gap from the min editor to the max sign label.
            int minDistance = dynMinX.Left - cbChannelX.Left;
            int maxDistance = dynMaxX.Left - lbSignMaxX.Left;
            int commonDistance = Math.Max(minDistance, maxDistance);
            int originalSignDistance = lbSignMaxX.Left - dynMinX.Right;

            // The channel width, less the sign gap, is halved, and each half holds a gap and an
            // editor. Example: width 400, sign gap 20 and common gap 30 give a min editor 160
            // wide; the max label sits 20 to its right, and the max editor starts 30 further on
            // and fills to the channel's right edge.
            dynMinX.Width = ((commonWidth - originalSignDistance) / 2) - commonDistance;

            lbSignMaxX.Left = dynMinX.Right + originalSignDistance;

            dynMaxX.Left = lbSignMaxX.Left + commonDistance;
            dynMaxX.Width = cbChannelX.Right - dynMaxX.Left;

            lbPosMaxX.Left = lbSignMaxX.Left;

            numMaxPosX.Left = dynMaxX.Left;

            //basically we copy all

            dynMinY.Width = dynMinX.Width;

            // The Y panel takes the X column positions directly so both panels line up; dynMinY
            // keeps its own Left and takes only the width.
            lbSignMaxY.Left = lbSignMaxX.Left;

            dynMaxY.Left = dynMaxX.Left;
            dynMaxY.Width = dynMaxX.Width;

            lbPosMaxY.Left = lbSignMaxX.Left;

            numMaxPosY.Left = dynMaxX.Left;
        }
    }
}
