/*
 * A settings tab that edits a ManagerSettings object's display options: grid, toolbar and legend
 * flags, legend position, base alignment, colours, fonts and a pool of curve colours. The
 * constructor swaps three designer text boxes for GenericValueEditor controls and builds one
 * colour button per colorPool entry. Selected copies the settings into the controls and UnSelected
 * writes them back. UnSelected also saves to the registry when configuring preferences. The
 * alignment combo and the curve colour buttons also write to the settings straight away through
 * their event handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace FlexibleDiagram.Settings
{
    internal partial class ControlVisuals : UserControl, IViewPropertyControl2
    {
        #region Membervariables 

        bool configurePreferences;
        bool plrHost;
        ManagerSettings settings;
        List<ButtonColorEdit> btnColorEdits;

        private GenericValueEditor edFontAxes;
        private GenericValueEditor edFontLegend;
        private GenericValueEditor edPosition;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ControlVisuals(ManagerSettings settings, bool configurePreferences, bool plrHost)
        {
            // Must run first, because the text boxes and the curve colour panel used below are
            // created here.
            InitializeComponent();

            this.configurePreferences = configurePreferences;
            this.plrHost = plrHost;

            this.edFontAxes = this.CreateGenericEdit(tbFontAxes);
            this.edFontLegend = this.CreateGenericEdit(this.tbFontLegend);

            // Unlike the two font editors, this one edits a ContentAlignment. It takes the text
            // box's place the same way CreateGenericEdit does.
            this.edPosition = new GenericValueEditor(typeof(ContentAlignment));
            this.edPosition.Location = this.tbPosition.Location;
            this.edPosition.Size = this.tbPosition.Size;
            this.edPosition.Anchor = this.tbPosition.Anchor;
            this.edPosition.TabIndex = this.tbPosition.TabIndex;
            // The editor is added through tbPosition.Parent before the text box is detached,
            // because Parent is null afterwards.
            this.tbPosition.Parent.Controls.Add(this.edPosition);
            this.tbPosition.Parent = null;

            btnColorEdits = new List<ButtonColorEdit>();
            // One button per pool entry, so a pool with no entries leaves the panel empty.
            for (int i = 0; i < settings.resourceSettings.colorPool.Length; i++)
            {
                ButtonColorEdit b = new ButtonColorEdit();
                // The Tag holds the colorPool index, which the load, save and click code read back
                // with an (int) cast.
                b.Tag = i;
                b.TabIndex = 5 + i;
                b.Size = new Size(25, 25);
                // The buttons are laid out eight per row, spaced 50 px across and 31 px down; for
                // example, i = 9 lands at (50, 31).
                b.Location = new Point((i % 8) * 50, (i / 8) * 31);
                btnColorEdits.Add(b);
                pnlCurveColors.Controls.Add(b);
                b.Click += new EventHandler(btnColor_Click);
            }

            this.configurePreferences = configurePreferences;
            this.settings = settings;
        }

        /// <summary>
        /// Called when tab is selected
        /// </summary>
        public void Selected()
        {
            this.LoadProperties();
        }

        /// <summary>
        /// Called when tab is un-selected
        /// </summary>
        public void UnSelected()
        {
            this.SaveProperties();
        }

        /// <summary>
        /// Load the properties from the settings into the controls
        /// </summary>
        public void LoadProperties()
        {
            this.checkGridlines.Checked = settings.generalSettings.showGrid;
            this.checkToolbar.Checked = settings.generalSettings.showToolbar;
            this.checkLegend.Checked = settings.generalSettings.showLegend;
            this.edPosition.Value = settings.layoutSettings.LegendPosition; 
            // The enum's integer value is used as the list index. The combo holds two items, so a
            // value outside 0..1 makes ComboBox throw ArgumentOutOfRangeException.
            this.comboAlign.SelectedIndex = (int)settings.layoutSettings.baseAlign;
            this.btnColorBack.SelectedColor = settings.resourceSettings.backColor;
            this.btnColorChart.SelectedColor = settings.resourceSettings.chartColor;
            this.btnColorGrid.SelectedColor = settings.resourceSettings.gridColor;
            this.btnColorFore.SelectedColor = settings.resourceSettings.foreColor;
            this.edFontAxes.Value = settings.resourceSettings.fontAxis;
            this.edFontLegend.Value = settings.resourceSettings.fontLegend;
            // Each button shows the pool colour at the index stored in its Tag.
            foreach (ButtonColorEdit b in btnColorEdits)
            {
                b.SelectedColor = settings.resourceSettings.colorPool[(int)b.Tag];
            }

            // The misc and layout groups are hidden only when both flags are set. This matches
            // SaveProperties, which then skips the layout and general registry saves.
            if (configurePreferences && plrHost)
            {
                gbMisc.Visible = false;
                gbLayout.Visible = false;
            }
        }

        /// <summary>
        /// Save the properties to the settings, and to the registry when configuring preferences
        /// </summary>
        public void SaveProperties()
        {
            settings.generalSettings.showGrid = this.checkGridlines.Checked;
            settings.generalSettings.showToolbar = this.checkToolbar.Checked;
            settings.generalSettings.showLegend = this.checkLegend.Checked;
            // Unboxes the editor's value back to ContentAlignment.
            settings.layoutSettings.LegendPosition = (ContentAlignment) this.edPosition.Value;
            settings.layoutSettings.baseAlign = (Alignment)this.comboAlign.SelectedIndex;
            settings.resourceSettings.backColor = this.btnColorBack.SelectedColor;
            settings.resourceSettings.chartColor = this.btnColorChart.SelectedColor;
            settings.resourceSettings.gridColor = this.btnColorGrid.SelectedColor;
            settings.resourceSettings.foreColor = this.btnColorFore.SelectedColor;
            settings.resourceSettings.fontAxis = (Font) this.edFontAxes.Value;
            settings.resourceSettings.fontLegend = (Font) this.edFontLegend.Value;
            foreach (ButtonColorEdit b in btnColorEdits)
            {
                settings.resourceSettings.colorPool[(int)b.Tag] = b.SelectedColor;
            }
            // Before this point the values were only copied into the in-memory settings. Registry
            // writes happen only when configuring preferences, and with plrHost only the resource
            // settings are written.
            if (this.configurePreferences)
            {
                settings.resourceSettings.SaveToRegistry();
                if (!this.plrHost)
                {
                    settings.layoutSettings.SaveToRegistry();
                    settings.generalSettings.SaveToRegistry(true, false);
                }
            }
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        	
        }

        private void comboAlign_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Applies the alignment at once, before SaveProperties runs.
            settings.layoutSettings.baseAlign = (Alignment)this.comboAlign.SelectedIndex;
        }

        void btnColor_Click(object sender, EventArgs e)
        {
            ButtonColorEdit b = sender as ButtonColorEdit;
            if (b != null)
            {
                // Writes the button's colour into the pool slot given by its Tag, ahead of
                // SaveProperties.
                settings.resourceSettings.colorPool[(int)b.Tag] = (Color)b.SelectedColor;
            }
        }

        #region Helpers
        /// <summary>
        /// Every editor made here edits a Font; the position editor is built separately in the
        /// constructor.
        /// </summary>
        private GenericValueEditor CreateGenericEdit(TextBox tb)
        {
            GenericValueEditor edit = new GenericValueEditor(typeof(Font));
            edit.Location = tb.Location;
            edit.Anchor = tb.Anchor;
            edit.Size = tb.Size;
            edit.TabIndex = tb.TabIndex;
            // The editor takes over the text box's location, anchor, size and tab order, and joins
            // the same parent. The text box is then detached, so only the editor is shown.
            tb.Parent.Controls.Add(edit);
            tb.Parent = null;
            return edit;
        }

        #endregion
    }
}
