/*
 * Edits one cursor's settings in a property panel: the top cap, the bottom cap, the line joining
 * them, general values (name, color, draw position, axis) and, for the interactive marker, an
 * enable flag. The constructor builds the controls, replacing both position text boxes with
 * dynamic value editors and filling the style combo boxes. LoadProperties copies the settings
 * object into the controls and SaveProperties copies them back. The name and draw position are
 * different: their handlers write into the settings as soon as the user edits them and refresh the
 * parent form's tree node. When the settings are interactive, the position and offset inputs are
 * hidden and the marker group is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace FlexibleDiagram.Settings
{
    internal partial class ControlCursor : UserControl, IViewPropertyControl, IControlItem
    {
        /// <summary>
        /// Created in the constructor in place of tbPositionTop; LoadProperties and SaveProperties
        /// read and write the top cursor position through it.
        /// </summary>
        private DynValueEditor positionTop;
        private DynValueEditor positionBot;
        /// <summary>
        /// Source of the axis list, the marker settings and the curve list that
        /// cbxAxis_SelectedIndexChanged updates.
        /// </summary>
        private ManagerSettings managerSettings;
        private ItemCursorSettings settings;
        /// <summary>
        /// Used only in LoadProperties, together with IsInteractive, to decide whether the axis
        /// combo box is enabled.
        /// </summary>
        private bool bPQUView;

        public bool IsInteractive
        {
            get => settings.IsInteractive;
        }

        public ControlCursor(ManagerSettings managerSettings, ItemCursorSettings settings, IViewHost host, bool bPQUView)
        {
            InitializeComponent();
            
            this.managerSettings = managerSettings;
            this.settings = settings;
            this.bPQUView = bPQUView;

            // Replace with channel tree comboboxes add calc value widgets on master side.
            positionTop = ReplaceWithDynamicValueEditor(tbPositionTop, host as IViewHost2);
            positionBot = ReplaceWithDynamicValueEditor(tbPositionBot, host as IViewHost2);
            cbxAxis.DataSource = managerSettings.abSettings.AxisSettingsList;
            cbxAxis.DropDownStyle = ComboBoxStyle.DropDownList;
            btnColor.ColorChanged += btnColor_SelectedIndexChanged;
            // These lines only raise CheckedChanged if the designer value differs, so the panels
            // below are disabled explicitly instead of relying on the handlers.
            checkEnableTop.Checked = false;
            checkEnableBot.Checked = false;
            checkConnectionLine.Checked = false;
            // controls disabled by default
            panelTopCap.Enabled = false;
            panelBotCap.Enabled = false;
            panelConnection.Enabled = false;

            // create the combobox item
            Bitmap bitmap = Properties.Resources.Cursors;
            // AddStrip cuts the bitmap into images of the list's ImageSize, which comes from the
            // resources; the combo box items refer to these images.
            imageList.Images.AddStrip(bitmap);
            // attach the imagelist to the combobox
            cbStyleBot.ImageList = imageList;
            // Item order is part of the contract: LoadProperties and SaveProperties cast between
            // SelectedIndex and CursorStyle, and the style handlers treat index 2 as the bitmap
            // entry.
            cbStyleBot.Items.Add(new CursorComboItem(CursorDrawingType.Rectangle));
            cbStyleBot.Items.Add(new CursorComboItem(CursorDrawingType.TriangleUp));
            cbStyleBot.Items.Add(new CursorComboItem(0, CursorDrawingType.Bitmap));
            
            cbStyleTop.ImageList = imageList;
            cbStyleTop.Items.Add(new CursorComboItem(CursorDrawingType.Rectangle));
            cbStyleTop.Items.Add(new CursorComboItem(CursorDrawingType.TriangleDown));
            cbStyleTop.Items.Add(new CursorComboItem(0, CursorDrawingType.Bitmap));


            // add line type combobox items
            cbConnectionStyle.Items.Add(new CursorComboItem(DashStyleExtended.None));
            cbConnectionStyle.Items.Add(new CursorComboItem(DashStyleExtended.Solid));
            cbConnectionStyle.Items.Add(new CursorComboItem(DashStyleExtended.Dash));
            cbConnectionStyle.Items.Add(new CursorComboItem(DashStyleExtended.DashDot));
            cbConnectionStyle.Items.Add(new CursorComboItem(DashStyleExtended.DashDotDot));
            cbConnectionStyle.Items.Add(new CursorComboItem(DashStyleExtended.Dot));

            // Selecting index 0 raises the style handlers, which enable the size inputs and
            // disable the bitmap inputs before any settings are loaded.
            cbStyleTop.SelectedIndex = 0;
            cbStyleBot.SelectedIndex = 0;

            // The position editors are already hidden in ReplaceWithDynamicValueEditor; these
            // lines hide the matching labels and offset inputs.
            lbPositionBot.Visible = !settings.IsInteractive;
            lbPositionTop.Visible = !settings.IsInteractive;
            lbOffsetBot.Visible = !settings.IsInteractive;
            lbOffsetTop.Visible = !settings.IsInteractive;
            numUpDownOffsetBot.Visible = !settings.IsInteractive;
            numUpDownOffsetTop.Visible = !settings.IsInteractive;
        }

        /// <summary>
        /// Puts a multi-source editor in the control's place by copying its location, size, tab
        /// index and anchor, then swaps it into the same parent and disposes the original control.
        /// The caller has to keep the returned editor, because the original field still points to
        /// the removed text box.
        /// </summary>
        private DynValueEditor ReplaceWithDynamicValueEditor(Control ctrl, IViewHost host)
        {
            DynValueEditor editor = new DynValueEditor(host as IViewHost2);
            editor.Location = ctrl.Location;
            editor.Size = ctrl.Size;
            editor.TabIndex = ctrl.TabIndex;
            editor.Anchor = ctrl.Anchor;
            editor.MultiSource = true;
            editor.Visible = !settings.IsInteractive;

            Control par = ctrl.Parent;
            par.Controls.Remove(ctrl);
            par.Controls.Add(editor);
            ctrl.Dispose();

            return editor;
        }

        #region IViewPropertyControl Members

        public void LoadProperties()
        {
            // general
            tbName.Text = settings.Name;
            // The top values are applied before the bottom values, and each Checked assignment
            // enables or disables its panel through the CheckedChanged handlers.
            numDrawPosition.SetValue(settings.DrawPosition);

            checkEnableTop.Checked = settings.EnableTopCursor;
            // The enum value is used directly as the item index, so it relies on the item order
            // set up in the constructor.
            cbStyleTop.SelectedIndex = (int)settings.TopCursorStyle;
            numUpDownOffsetTop.SetValue(settings.TopCursorOffset);
            positionTop.DynamicValue = settings.TopCursorPosition;
            numUpDownSizeTop.SetValue(settings.TopCursorSize);
            tbImageTop.Text = settings.TopCursorBitmapPath;

            checkEnableBot.Checked = settings.EnableBotCursor;
            cbStyleBot.SelectedIndex = (int)settings.BotCursorStyle;
            numUpDownOffsetBot.Value = settings.BotCursorOffset;
            positionBot.DynamicValue = settings.BotCursorPosition;
            numUpDownSizeBot.Value = settings.BotCursorSize;
            tbImageBot.Text = settings.BotCursorBitmapPath;

            checkConnectionLine.Checked = settings.ConnectCursor;
            numUpDownPenWidth.Value = settings.PenWidth;
            cbConnectionStyle.SelectedIndex = (int)settings.ConnectionlineStyle;
            btnColor.SelectedColor = settings.Color;
            // Called explicitly so the owner-drawn combo boxes paint in the loaded color.
            ConfigureForeColorOfComboboxes();
            
            // axis list has to be re-assigned to refresh the contents correctly
            cbxAxis.DataSource = null;
            cbxAxis.DataSource = managerSettings.abSettings.AxisSettingsList;
            // Clamps a stale axis index to the last entry and writes the clamped value back into
            // the settings; for example, XAxis 5 with three axes becomes 2. If the list is empty
            // the result is -1, which clears the selection.
            if (settings.XAxis > cbxAxis.Items.Count - 1)
            {
                settings.XAxis = cbxAxis.Items.Count - 1;
            }
            cbxAxis.SelectedIndex = settings.XAxis;

            gbInteractiveMarker.Visible = settings.IsInteractive;
            if (settings.IsInteractive)
            {
                cbEnable.Checked = managerSettings.markerSettings.Enabled;
            }
            else
            {
                // move all group boxes up because a group box was made invisible
                MoveGroupBoxes();
            }

            // The axis combo box is disabled only when the cursor is interactive and this is a PQU
            // view.
            cbxAxis.Enabled = !IsInteractive || !bPQUView;
        }

        /// <summary>
        /// Shifts the four lower group boxes up by the vertical distance between gbGeneral and the
        /// hidden marker group, and shrinks the outer box by the same amount. For example, with
        /// gbGeneral at Y=80 and the marker group at Y=20, everything moves up 60 and gbOverview
        /// loses 60 pixels of height.
        /// </summary>
        private void MoveGroupBoxes()
        {
            int offset = gbGeneral.Location.Y - gbInteractiveMarker.Location.Y;
            gbGeneral.Location = new Point(gbGeneral.Location.X, gbGeneral.Location.Y - offset);
            gbTopCap.Location = new Point(gbTopCap.Location.X, gbTopCap.Location.Y - offset);
            gbConnection.Location = new Point(gbConnection.Location.X, gbConnection.Location.Y - offset);
            gbBottomCap.Location = new Point(gbBottomCap.Location.X, gbBottomCap.Location.Y - offset);
            gbOverview.Height -= offset;
        }

        /// <summary>
        /// The name is not written here because tbName_TextChanged already stores it while the user
        /// types.
        /// </summary>
        public void SaveProperties()
        {
            // decimal.ToInt32 truncates toward zero, so -2.7 becomes -2.
            settings.DrawPosition = decimal.ToInt32(numDrawPosition.Value);

            settings.EnableTopCursor = checkEnableTop.Checked;
            settings.TopCursorStyle = (CursorStyle)cbStyleTop.SelectedIndex;
            // Math.Ceiling rounds any fraction up before the cast, so 2.3 is stored as 3.
            settings.TopCursorOffset = (int)Math.Ceiling(numUpDownOffsetTop.Value);
            // The value is cloned so the settings do not share an object with the editor.
            settings.TopCursorPosition = positionTop.DynamicValue.Clone();
            settings.TopCursorSize = (int)Math.Ceiling(numUpDownSizeTop.Value);
            settings.TopCursorBitmapPath = tbImageTop.Text;

            settings.EnableBotCursor = checkEnableBot.Checked;
            settings.BotCursorStyle = (CursorStyle)cbStyleBot.SelectedIndex;
            settings.BotCursorOffset = (int)Math.Ceiling(numUpDownOffsetBot.Value);
            settings.BotCursorPosition = positionBot.DynamicValue.Clone();
            settings.BotCursorSize = (int)Math.Ceiling(numUpDownSizeBot.Value);
            settings.BotCursorBitmapPath = tbImageBot.Text;

            settings.ConnectCursor = checkConnectionLine.Checked;
            settings.PenWidth = (int)Math.Ceiling(numUpDownPenWidth.Value);
            settings.ConnectionlineStyle = (DashStyleExtended)cbConnectionStyle.SelectedIndex;
            settings.Color = btnColor.SelectedColor;
            settings.XAxis = cbxAxis.SelectedIndex;

            if (settings.IsInteractive)
            {
                managerSettings.markerSettings.Enabled = cbEnable.Checked;
            }
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Attached to btnColor.ColorChanged in the constructor, so the combo box previews follow
        /// the chosen color.
        /// </summary>
        private void btnColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigureForeColorOfComboboxes();
        }

        /// <summary>
        /// Sets the drawing color on all three style combo boxes and invalidates them so their
        /// owner-draw code paints them again.
        /// </summary>
        private void ConfigureForeColorOfComboboxes()
        {
            cbStyleTop.CursorColor = btnColor.SelectedColor;
            cbConnectionStyle.CursorColor = btnColor.SelectedColor;
            cbStyleBot.CursorColor = btnColor.SelectedColor;

            // repaint comboboxes
            cbStyleBot.Invalidate();
            cbStyleTop.Invalidate();
            cbConnectionStyle.Invalidate();
        }
        #endregion

        private void checkEnableTop_CheckedChanged(object sender, EventArgs e)
        {
            // Enabling or disabling the panel does the same to every input inside it.
            panelTopCap.Enabled = checkEnableTop.Checked;
        }

        private void checkEnableBot_CheckedChanged(object sender, EventArgs e)
        {
           panelBotCap.Enabled = checkEnableBot.Checked;
        }

        private void cbStyleTop_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 2 is the bitmap item: the image path inputs are enabled and the size inputs
            // are disabled, because the size only applies to drawn shapes.
            if (cbStyleTop.SelectedIndex == 2)
            {
                tbImageTop.Enabled = true;
                btnImageTop.Enabled = true;
                lbBitmapTop.Enabled = true;
                numUpDownSizeTop.Enabled = false;
                lbSizeTop.Enabled = false;
            }
            else
            {
                tbImageTop.Enabled = false;
                btnImageTop.Enabled = false;
                lbBitmapTop.Enabled = false;
                numUpDownSizeTop.Enabled = true;
                lbSizeTop.Enabled = true;
            }

        }

        private void cbStyleBot_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbStyleBot.SelectedIndex == 2)
            {
                lbBitmapBot.Enabled = true;
                tbImageBot.Enabled = true;
                btnImageBot.Enabled = true;
                lbSizeBot.Enabled = false;
                numUpDownSizeBot.Enabled = false;
            }
            else
            {
                lbBitmapBot.Enabled = false;
                tbImageBot.Enabled = false;
                btnImageBot.Enabled = false;
                lbSizeBot.Enabled = true;
                numUpDownSizeBot.Enabled = true;
            }

        }

        private void btnImageTop_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current path, and the text box changes only when the user
            // confirms with OK.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            AddImageFilter(openFileDialog);
            openFileDialog.Multiselect = false;
            openFileDialog.FileName = tbImageTop.Text;
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                tbImageTop.Text = openFileDialog.FileName;
            }
            openFileDialog.Dispose();
        }

        private void btnImageBot_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            AddImageFilter(openFileDialog);
            openFileDialog.Multiselect = false;
            openFileDialog.FileName = tbImageBot.Text;
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                tbImageBot.Text = openFileDialog.FileName;
            }
            openFileDialog.Dispose();
        }
        
        // supply filter info for dialog
        private static void AddImageFilter(OpenFileDialog fd)
        {
            fd.Filter = "Emf Format (*.emf)|*.emf|PNG Format (*.png)|*.png|" +
                      "Gif Format (*.gif)|*.gif|Jpeg Format (*.jpg)|*.jpg|" +
                      "Tiff Format (*.tif)|*.tif|Bmp Format (*.bmp)|*.bmp";
        }

        private void checkConnectionLine_CheckedChanged(object sender, EventArgs e)
        {
            panelConnection.Enabled = checkConnectionLine.Checked;
        }

        private void tbName_TextChanged(object sender, EventArgs e)
        {
            settings.Name = tbName.Text;
            // The ternary binds more loosely than +, so an interactive cursor gets only the fixed
            // resource title. Other cursors get the marker title followed by the quoted name, with
            // each & doubled so the group box shows it literally instead of as a mnemonic.
            gbOverview.Text = settings.IsInteractive ? Properties.Resources.InteractiveMarker : Properties.Resources.Marker + " '" + settings.Name.Replace("&", "&&") + "'";

            FDPropertiesForm parent = ParentForm as FDPropertiesForm;
            if (parent != null)
            {
                // Keeps the tree node label in the properties form in step with the name being
                // typed.
                parent.UpdateItemNameOfSelectedNode();
            }
        }

        private void cbxAxis_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cbxAxis.SelectedIndex;
            // The index is -1 while DataSource is reassigned or when the list is empty; returning
            // here avoids indexing the axis list.
            if (index < 0)
            {
                return;
            }
            var axisSetting = managerSettings.abSettings.AxisSettingsList[index];
            // Shows the selected axis's manual minimum and maximum using the Range resource
            // format.
            lbRange.Text = string.Format(Properties.Resources.Range, axisSetting.ManualMin, axisSetting.ManualMax);

            if (settings.IsInteractive)
            {
                // For an interactive cursor, the chosen axis index is copied to the XAxis of every
                // PQU curve in the item list.
                foreach (var item in managerSettings.acSettings.ItemSettingsList)
                {
                    CurveSettings curveSettings = item as CurveSettings;
                    if (curveSettings != null && curveSettings.IsPQU)
                    {
                        // positioning the interactive marker is just for information, so update the PQU XAxis as well
                        curveSettings.XAxis = index;
                    }
                }
            }
        }

        private void numDrawPosition_ValueChanged(object sender, EventArgs e)
        {
            // Casting the decimal to int truncates toward zero; the value is stored right away,
            // and the tree node is refreshed the same way as for name changes.
            settings.DrawPosition = (int)numDrawPosition.Value;
            
            FDPropertiesForm parent = ParentForm as FDPropertiesForm;
            if (parent != null)
            {
                parent.UpdateItemNameOfSelectedNode();
            }
        }

        /// <summary>
        /// Returns the same settings object this control edits, including any changes made by the
        /// handlers before SaveProperties runs.
        /// </summary>
        public IItemSettings ItemSettings
        {
            get => settings;
        }
    }
}
