/*
 * Edits an NStatePictureSettings object in a settings panel: LoadProperties copies its fields into
 * the controls, SaveProperties writes them back, and the event handlers change the state list and
 * the selected state in place as the user works. The constructor swaps the designer's text box for
 * a channel picker in the same spot. A shared internalChange flag keeps handlers from reacting to
 * changes the code itself makes to the list box and the up-down limits. Most handlers dereference
 * selectedState, which is only set when the list selection changes, first in LoadProperties.
 */
namespace qualelia.Client.View.Plr.ViewObjects.NStatePicture
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using qualelia.Client.View.Plr.Properties;
    using qualelia.View.Utility;

    using Font = System.Drawing.Font;
    using TextBox = System.Windows.Forms.TextBox;

    ///////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Settings Control for NStatePicture Displays
    /// </summary>
    ///////////////////////////////////////////////////////////////////////////

    internal partial class NStatePictureSettingsControl : UserControl, IViewPropertyControl
    {
        #region Members

        /// <summary>
        /// Static, so it is shared by every instance; it is updated to the folder of the last
        /// chosen image so the next dialog opens there.
        /// </summary>
        private static string initialDir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

        private readonly ChannelTreeCombobox comboSignal;
        private readonly NStatePictureSettings settings;
        private readonly bool showPref;
        private bool internalChange = false;

        private NStatePictureState selectedState;

        #endregion

        #region Construction

        public NStatePictureSettingsControl(NStatePictureSettings settings, bool showPref, IViewHost host)
        {
            InitializeComponent();

            this.settings = settings;
            this.showPref = showPref;

            // The picker copies the text box's size, position, tab order and anchor to take over
            // its layout slot; then the text box is removed and disposed.
            comboSignal = new ChannelTreeCombobox(host as IViewHost2);
            comboSignal.Size = tbSourcePlace.Size;
            comboSignal.Location = tbSourcePlace.Location;
            comboSignal.TabIndex = tbSourcePlace.TabIndex;
            comboSignal.Anchor = tbSourcePlace.Anchor;
            comboSignal.MultiSource = true;
            comboSignal.Tree.Filter = ChannelTreeFilter.Normal | ChannelTreeFilter.Event | ChannelTreeFilter.Mathematics;
            // LoadProperties maps an empty channel id to this node.
            comboSignal.AddSpecialNode("unassigned", Resources.Unassigned, Resources.Delete);
            tbSourcePlace.Parent.Controls.Add(comboSignal);
            tbSourcePlace.Parent.Controls.Remove(tbSourcePlace);
            tbSourcePlace.Dispose();

            // Both ranges start fully open; the real limits are set per state in the selection
            // handler, where each box is bounded by the other's value.
            udMin.Minimum = udMax.Minimum = decimal.MinValue;
            udMin.Maximum = udMax.Maximum = decimal.MaxValue;

            lbStates.SelectedIndexChanged += lbStates_SelectedIndexChanged;
        }

        #endregion

        #region IViewPropertyControl Members
        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        public void LoadProperties()
        {
            comboSignal.ChannelId = string.IsNullOrEmpty(settings.channelId) ? "unassigned" : settings.channelId;
            btnBackColor.SelectedColor = settings.back;
            pictureBox.BackColor = settings.back;
            ckShowTooltip.Checked = settings.showTooltip;
            ckSaveInLayout.Checked = settings.SaveImagesInLayout;
            // Value throws outside Minimum..Maximum, so the stored time is clamped first: 20
            // becomes 50 and 20000 becomes 10000.
            udUpdate.Value = Math.Max(Math.Min(udUpdate.Maximum, settings.updateTime), udUpdate.Minimum);
            // In preference mode no states can be added and the channel is fixed.
            if (showPref)
            {
                btnAdd.Enabled = false;
                comboSignal.Enabled = false;
            }

            UpdateListBox();
            // Index 0 is noState in preference mode, otherwise defaultState; setting it raises the
            // selection handler, which sets selectedState.
            lbStates.SelectedIndex = 0;
        }

        public void SaveProperties()
        {
            settings.channelId = comboSignal.ChannelId;
            settings.back = btnBackColor.SelectedColor;
            settings.updateTime = Decimal.ToInt32(udUpdate.Value);
            settings.showTooltip = ckShowTooltip.Checked;
            settings.SaveImagesInLayout = ckSaveInLayout.Checked;
            if (showPref)
                settings.SaveToRegistry();
        }

        #endregion

        #region eventHandlers

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The new state goes just above the highest minimum: with minima 0 and 5 it gets 6..7;
            // with no states it gets 1..2.
            var maxMin = settings.states.Count > 0 ? float.MinValue : 0; // when no states defined, set minimum to 0 (by default)
            foreach (var state in settings.states)
                maxMin = Math.Max(maxMin, state.min);
           var newState = new NStatePictureState(string.Empty, Resources.imgDefault, maxMin + 1, maxMin + 2, SizeMode.Center);
            settings.states.Add(newState);
            // Appended unsorted; the next UpdateListBox re-sorts it into place.
            lbStates.Items.Add(newState);
            lbStates.SelectedItem = newState;
        }

        private void btnApplyModeToAll_Click(object sender, EventArgs e)
        {
            if (selectedState == null)
                return;

            // Covers the user states and the default state but not noState.
            foreach (var state in settings.states)
                state.mode = selectedState.mode;
            settings.defaultState.mode = selectedState.mode;
        }

        private void btnBackColor_Click(object sender, EventArgs e)
        {
            pictureBox.BackColor = btnBackColor.SelectedColor;
        }

        private void btnOpenImg_Click(object sender, EventArgs e)
        {
            var ofd = new OpenFileDialog();
            ofd.Filter = Resources.ImageFileFilter;
            ofd.Multiselect = false;
            if (File.Exists(selectedState.path))
                ofd.FileName = selectedState.path;
            else
                ofd.InitialDirectory = initialDir;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                // Remembered even if the file then fails to load.
                initialDir = Path.GetDirectoryName(ofd.FileName);
                Image image;
                try
                {
                    image = Image.FromFile(ofd.FileName);
                }
                catch { image = null; }
                // An unreadable file leaves the state unchanged, so lbPath keeps showing the old
                // path.
                if (image != null)
                {
                    selectedState.path = ofd.FileName;
                    selectedState.image = image;
                    pictureBox.Image = image;
                }

                lbPath.Text = selectedState.path;
            }
            ofd.Dispose();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            settings.states.Remove(selectedState);
            var oldIndex = lbStates.SelectedIndex;
            // Removing the item changes the selection; the flag stops the handler from running on
            // that intermediate selection.
            internalChange = true;
            lbStates.Items.RemoveAt(oldIndex);
            internalChange = false;
            // Keeps the same position, or the one before it if the last item went: with four
            // items, removing index 3 selects index 2.
            lbStates.SelectedIndex = oldIndex < lbStates.Items.Count ? oldIndex : oldIndex - 1;
        }

        private void btnRemovePic_Click(object sender, EventArgs e)
        {
            selectedState.path = string.Empty;
            lbPath.Text = string.Empty;

            // A state with a NaN bound gets the no-channel image, any other the default image.
            if (Single.IsNaN(selectedState.min) || Single.IsNaN(selectedState.max))
                pictureBox.Image = selectedState.image = Resources.imgNoChannel;
            else
                pictureBox.Image = selectedState.image = Resources.imgDefault;
        }

        private void comboMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo items are in the same order as the SizeMode values; the resize handler is
            // then called to apply the new mode to the preview.
            selectedState.mode = (SizeMode)comboMode.SelectedIndex;
            pictureBox_Resize(pictureBox, new EventArgs());
        }

        private void lbStates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (internalChange)
                return;

            selectedState = (NStatePictureState)lbStates.SelectedItem;
            comboMode.SelectedIndex = (int)selectedState.mode;
            bool flag;
            // Only user states have editable bounds and can be removed; noState and defaultState
            // hide the range controls.
            udMax.Visible = flag = btnRemove.Enabled = selectedState.IsUserState;
            udMin.Visible = flag;
            label2.Visible = label1.Visible = udMin.Visible;
            if (selectedState.IsUserState)
            {
                // Setting a limit can clamp the current Value and raise ValueChanged; the flag
                // suppresses that, and the limits are set first so the values below fit inside
                // them.
                internalChange = true;
                udMin.Maximum = (decimal)selectedState.max;
                udMax.Minimum = (decimal)selectedState.min;
                internalChange = false;
                udMin.Value = (decimal)selectedState.min;
                udMax.Value = (decimal)selectedState.max;
            }

            Image image;
            try
            {
                // The image is reloaded from the path when possible; an empty, missing or
                // unreadable path falls back to the stored image.
                image = Image.FromFile(selectedState.path);
            }
            catch
            {
                image = selectedState.image;
            }

            pictureBox.Image = image;

            lbPath.Text = selectedState.path;
        }

        private void pictureBox_Resize(object sender, EventArgs e)
        {
            if (pictureBox.Image == null)
                return;
            // In Center mode the image is only scaled down: in a 200x100 box a 300x80 image is
            // zoomed, a 150x80 one is centered. Any mode other than Center or Fit stretches.
            switch (selectedState.mode)
            {
                case SizeMode.Center:
                    if (pictureBox.Width < pictureBox.Image.Width ||
                        pictureBox.Height < pictureBox.Image.Height)
                        pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                    else
                        pictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
                    break;
                case SizeMode.Fit:
                    pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                    break;
                default:
                    pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
                    break;
            }
        }

        private void udMax_ValueChanged(object sender, EventArgs e)
        {
            if (internalChange)
                return;
            // The flag covers the limit change and the list rebuild, whose clearing would
            // otherwise reset selectedState through the selection handler.
            internalChange = true;
            selectedState.max = (float)udMax.Value;
            udMin.Maximum = udMax.Value;
            // The list is rebuilt because bounds change the sort order; reselecting keeps the
            // edited state highlighted.
            UpdateListBox();
            lbStates.SelectedItem = selectedState;
            internalChange = false;
        }

        private void udMin_ValueChanged(object sender, EventArgs e)
        {
            if (internalChange)
                return;
            // Same pattern as udMax_ValueChanged, with the roles of the two boxes swapped.
            internalChange = true;
            selectedState.min = (float)udMin.Value;
            udMax.Minimum = udMin.Value;
            UpdateListBox();
            lbStates.SelectedItem = selectedState;
            internalChange = false;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Rebuild order is noState (preference mode only), then defaultState, then the user states
        /// sorted by their own comparison.
        /// </summary>
        private void UpdateListBox()
        {
            lbStates.Items.Clear();

            settings.states.Sort();
            if (showPref)
                lbStates.Items.Add(settings.noState);
            lbStates.Items.Add(settings.defaultState);

            foreach (var item in settings.states)
                lbStates.Items.Add(item);
        }

        #endregion
    }
}
