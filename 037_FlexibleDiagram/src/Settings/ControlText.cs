/*
 * Property page for one text item that edits an ItemTextSettings object: static or channel-driven
 * text, number format, name, draw position, font, colour, and corner or X/Y placement. The
 * constructor puts editors for Font, ContentAlignment, a channel and a user string in place of
 * designer text boxes. LoadProperties copies settings into controls, then runs both enable
 * handlers. SaveProperties copies everything back and also runs whenever focus leaves the page.
 * Name and draw position go to the settings at once as they change, and the parent properties form
 * is asked to refresh the selected node's name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Plugins;
using qualelia.Client;
using qualelia.Processing;
using qualelia.Data;
using qualelia.View.Utility;

using FlexibleDiagram.Items.Text;
using qualelia.Client.View;

namespace FlexibleDiagram.Settings
{
    internal partial class ControlText : UserControl, IViewPropertyControl, IControlItem
    {
        /// <summary>
        /// Editors built in the constructor that take the place of designer text boxes; the
        /// detached text boxes are still referenced by their fields.
        /// </summary>
        GenericValueEditor edFont;
        GenericValueEditor edPosition;
        ChannelTreeCombobox cbDynamic;
        UserStringCombobox staticTextEditor;

        ItemTextSettings settings;
        IViewHost host;

        public ControlText(ItemTextSettings settings, IViewHost host)
        {
            InitializeComponent();

            this.settings = settings;
            this.host = host;

            // The font editor copies the bounds, anchor and tab index of tbFont and joins its
            // parent. tbFont is detached but not disposed.
            edFont = new GenericValueEditor(typeof(Font));
            edFont.Location = tbFont.Location;
            edFont.Size = tbFont.Size;
            edFont.Anchor = tbFont.Anchor;
            edFont.TabIndex = tbFont.TabIndex;
            tbFont.Parent.Controls.Add(edFont);
            tbFont.Parent = null;

            edPosition = new GenericValueEditor(typeof(ContentAlignment));
            edPosition.Location = tbPosition.Location;
            edPosition.Size = tbPosition.Size;
            edPosition.Anchor = tbPosition.Anchor;
            edPosition.TabIndex = tbPosition.TabIndex;
            tbPosition.Parent.Controls.Add(edPosition);
            tbPosition.Parent = null;

            cbDynamic = new ChannelTreeCombobox(host as IViewHost2);
            // The |= adds the TTCM result channels to the tree's existing filter instead of
            // replacing it.
            cbDynamic.Tree.Filter |= ChannelTreeFilter.AllTTCMResults;
            cbDynamic.MultiSource = true;
            cbDynamic.Location = tbDynamic.Location;
            cbDynamic.Size = tbDynamic.Size;
            cbDynamic.Anchor = tbDynamic.Anchor;
            tbDynamic.Parent.Controls.Add(cbDynamic);
            tbDynamic.Parent = null;

            // The cast throws if host is not an IViewHost3.
            staticTextEditor = ReplaceUtil.ReplaceControl(tbStatic, new UserStringCombobox((IViewHost3)host));
        }


        public void LoadProperties()
		{
            staticTextEditor.UserString = new qualelia.View.Utility.UserStrings.UI.UserString(settings.StaticValue);
            cbDynamic.ChannelId = settings.DynamicValue;
            rbDynamic.Checked = settings.IsDynamic;
            rbStatic.Checked = !settings.IsDynamic;
            numFormat.Formatter = new qualelia.View.Utility.NumberFormatter(settings.NumberFormatter);
            ckDisplayUnit.Checked = settings.DisplayUnit;
            // Setting the text raises tbName_TextChanged, which also sets the group caption and
            // refreshes the node name.
            tbName.Text = settings.Name;
            // Not clamped, so a value outside -100000..100000 makes the setter throw. It also
            // raises numPosition_ValueChanged.
            numPosition.Value = settings.DrawPosition;
            edFont.Value = settings.Font;
            btForeground.SelectedColor = settings.ForeColor;
            edPosition.Value = settings.Corner;
            // X and Y have a range of 0..5000 and are not clamped.
            numX.Value = settings.X;
            numY.Value = settings.Y;
            rbPosCorner.Checked = settings.IsCornered;
            rbPosCustom.Checked = !settings.IsCornered;
            // Called directly because CheckedChanged fires only when a state changes. Without
            // these calls, loading an unchanged choice would leave the enabled states stale.
            SignalType_CheckedChanged(null, new EventArgs());
            Position_CheckedChanged(null, new EventArgs());
        }

        /// <summary>
        /// Stores the current changes (in the UI) in the settings.
        /// </summary>
        public void SaveProperties()
        {
            settings.StaticValue = staticTextEditor.UserString;
            settings.DynamicValue = cbDynamic.ChannelId;
            settings.IsDynamic = rbDynamic.Checked;
            // A new NumberFormatter is built from the control's formatter rather than storing the
            // control's instance.
            settings.NumberFormatter = new NumberFormatter(numFormat.Formatter);
            settings.DisplayUnit = ckDisplayUnit.Checked;
            settings.Name = tbName.Text;
            settings.DrawPosition = decimal.ToInt32(numPosition.Value);
            settings.Font = (Font)edFont.Value;
            settings.ForeColor = btForeground.SelectedColor;
            settings.Corner = (ContentAlignment)edPosition.Value;
            settings.X = decimal.ToInt32(numX.Value);
            settings.Y = decimal.ToInt32(numY.Value);
            settings.IsCornered = rbPosCorner.Checked;
        }


        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }



        /// <summary>
        /// Corner mode enables only the alignment editor, while custom mode enables only the X and
        /// Y inputs.
        /// </summary>
        private void Position_CheckedChanged(object sender, EventArgs e)
        {
            bool checkedCorner = rbPosCorner.Checked;
            edPosition.Enabled = checkedCorner;
            this.lbX.Enabled = !checkedCorner;
            this.numX.Enabled = !checkedCorner;
            this.lbY.Enabled = !checkedCorner;
            this.numY.Enabled = !checkedCorner;
        }

        /// <summary>
        /// Dynamic mode enables the channel, format and unit controls, while static mode enables
        /// tbStatic.
        /// </summary>
        private void SignalType_CheckedChanged(object sender, EventArgs e)
        {
            bool checkedDynamic = rbDynamic.Checked;
            cbDynamic.Enabled = checkedDynamic;
            numFormat.Enabled = checkedDynamic;
            ckDisplayUnit.Enabled = checkedDynamic;
            tbStatic.Enabled = !checkedDynamic;
        }

        /// <summary>
        /// Leaving the page saves it, so edits persist even without an explicit save.
        /// </summary>
        private void ControlText_Leave(object sender, EventArgs e)
        {
            SaveProperties();
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            settings.Name = tbName.Text;
            // Ampersands are doubled so they show literally instead of marking a mnemonic. For
            // example, the name A&B gives 'A&&B' after the resource text.
            gbTextItem.Text = String.Format("{0} '{1}'", Properties.Resources.Text, settings.Name.Replace("&", "&&"));
            // Null when the page is hosted by any other form, in which case no refresh happens.
            FDPropertiesForm parent = this.ParentForm as FDPropertiesForm;
            if (parent != null)
                parent.UpdateItemNameOfSelectedNode();
        }

        private void numPosition_ValueChanged(object sender, EventArgs e)
        {
            settings.DrawPosition = decimal.ToInt32(numPosition.Value);
            FDPropertiesForm parent = this.ParentForm as FDPropertiesForm;
            if (parent != null)
                parent.UpdateItemNameOfSelectedNode();
        }

        #region IControlItem Members
        /// <summary>
        /// Returns the edited settings object itself, so the immediate name and position writes are
        /// visible through it.
        /// </summary>
        public IItemSettings ItemSettings
        {
            get
            {
                return settings;
            }
        }
        #endregion
    }
}
