/*
 * Edits the general options of a spectrum slave view: whether its graph and band table are shown,
 * the additional legend text, and automatic sorting of the band table by column and direction.
 * LoadProperties copies the settings objects given to the constructor into the controls, and
 * SaveProperties copies them back, both only while the control is selected. When editing
 * preferences, saving also writes visibility and sorting through the settings objects' registry
 * methods. ApplyToPreferences runs the same save path on newly created settings objects, so the
 * current choices become preferences without changing the edited objects.
 */
using qualelia.Client.View;
using qualelia.View.Utility;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.View.FFT.Dialogs
{
    internal class ControlSpectrumSlave : UserControl, IViewPropertyControl2, IApplyToPreferencesControl
    {
        /// <summary>
        /// Supplies the Preferences flag and the ViewMode, which choose the legend help text and
        /// the kind of settings created in ApplyToPreferences.
        /// </summary>
        private ControlDialogInfo info;
        private GraphSlaveGeneralSettings generalSettings;
        /// <summary>
        /// Only read here, to check whether any slave curve carries Inspectra signals for the
        /// legend help text.
        /// </summary>
        private SlaveAcSettings acSettings;
        private AdditonalLegendSettings alSettings;
        private SpectrumBandTableSettings tableSettings;

        /// <summary>
        /// Indicates whether this control is selected.
        /// </summary>
        private bool selected;

        /// <summary>
        /// Indicates whether the controls have been loaded from the settings at least once.
        /// </summary>
        private bool loaded;

        private IContainer components;
        private GroupBox gbAdditionalLegend;
        private CheckBox cbEnableAddLegend;
        private TextBox tbPlaceholders;
        private Label label1;
        private Label lbTextBox;
        private TextBox tbTTCustomString;
        private GroupBox gbVisiblity;
        private CheckBox cbShowTable;
        private CheckBox cbShowGraph;
        private ComboBox comboSortColumn;
        private CheckBox cbAutoSort;
        private Label label2;
        private RadioButton radioDescending;
        private RadioButton radioAscending;

        public ControlSpectrumSlave(ControlDialogInfo info, SlaveAcSettings acSettings, AdditonalLegendSettings alSettings, GraphSlaveGeneralSettings gs, SpectrumBandTableSettings tableSettings)
        {
            InitializeComponent();

            this.acSettings = acSettings;
            this.alSettings = alSettings;
            this.generalSettings = gs;
            this.tableSettings = tableSettings;
            this.info = info;

            // In preferences mode the legend controls are hidden, but LoadProperties and
            // SaveProperties still copy their values.
            gbAdditionalLegend.Visible = !info.Preferences;

            InitComboBox();
        }

        /// <summary>
        /// Items are added in a fixed order; GetComboIndex and GetSelectedColumn look entries up by
        /// enum value, so the order affects only the display and not the mapping.
        /// </summary>
        private void InitComboBox()
        {
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.BandNumber, Properties.Resources.BandNumber));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.BandName, Properties.Resources.BandName));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.Center, Properties.Resources.Center));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.Delta, Properties.Resources.Delta));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.Lower, Properties.Resources.Lower));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.Upper, Properties.Resources.Upper));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.Peak, Properties.Resources.Peak));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.PeakFreq, Properties.Resources.PeakFreq));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.RMS, Properties.Resources.RMS));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.PeakAlarm, Properties.Resources.PeakAlarm));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.PeakAlert, Properties.Resources.PeakAlert));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.RMSAlarm, Properties.Resources.RMSAlarm));
            comboSortColumn.Items.Add(new EnumWithName<SpectrumBandTableColumn>(SpectrumBandTableColumn.RMSAlert, Properties.Resources.RMSAlert));
        }

        /// <summary>
        /// Builds the read-only help text listing legend placeholders. With Inspectra signals
        /// present, parts 1 to 6 are joined; without them, only parts 1, 3 and 5. Any ViewMode
        /// other than FFT uses the _Cycle variants of the numbered parts 1 to 4, while parts 5 and
        /// 6 are shared. Single line breaks separate parts 1, 2 and 3; double breaks separate the
        /// rest.
        /// </summary>
        private void UpdatePlaceholdersForLegend()
        {
            bool hasInspectraSignals = SlaveAcManager.InspectraIsPresent(acSettings.slaveCurveSettingsList);

            if (tbTTCustomString != null)
            {
                string tt;
                if (hasInspectraSignals)
                {
                    if (info.ViewMode == FFTView.ViewMode.FFT)
                    {
                        tt = Properties.Resources.AdditionalLegendTooltipSpectrumManager1
                          + "\r\n"
                          + Properties.Resources.AdditionalLegendTooltipSpectrumManager2
                          + "\r\n"
                          + Properties.Resources.AdditionalLegendTooltipSpectrumManager3
                          + "\r\n" + "\r\n"
                          + Properties.Resources.AdditionalLegendTooltipSpectrumManager4
                          + "\r\n" + "\r\n"
                          + Properties.Resources.AdditionalLegendTooltipSpectrumManager5
                          + "\r\n" + "\r\n"
                          + Properties.Resources.AdditionalLegendTooltipSpectrumManager6;
                    }
                    else
                    {
                        tt = Properties.Resources.AdditionalLegendTooltipSpectrumManager1_Cycle
                          + "\r\n"
                          + Properties.Resources.AdditionalLegendTooltipSpectrumManager2_Cycle
                          + "\r\n"
                          + Properties.Resources.AdditionalLegendTooltipSpectrumManager3_Cycle
                          + "\r\n" + "\r\n"
                          + Properties.Resources.AdditionalLegendTooltipSpectrumManager4_Cycle
                          + "\r\n" + "\r\n"
                          + Properties.Resources.AdditionalLegendTooltipSpectrumManager5
                          + "\r\n" + "\r\n"
                          + Properties.Resources.AdditionalLegendTooltipSpectrumManager6;
                    }
                }
                else
                {
                    if (info.ViewMode == FFTView.ViewMode.FFT)
                        tt = Properties.Resources.AdditionalLegendTooltipSpectrumManager1
                              + "\r\n" + "\r\n"
                              + Properties.Resources.AdditionalLegendTooltipSpectrumManager3
                              + "\r\n" + "\r\n"
                              + Properties.Resources.AdditionalLegendTooltipSpectrumManager5;
                    else
                        tt = Properties.Resources.AdditionalLegendTooltipSpectrumManager1_Cycle
                              + "\r\n" + "\r\n"
                              + Properties.Resources.AdditionalLegendTooltipSpectrumManager3_Cycle
                              + "\r\n" + "\r\n"
                              + Properties.Resources.AdditionalLegendTooltipSpectrumManager5;
                }
                ChangePlaceholdersForLegend(tt);
            }
        }

        private void ChangePlaceholdersForLegend(string tooltipText)
        {
            tbPlaceholders.Text = tooltipText;
        }

        #region IViewPropertyControl Members

        /// <summary>
        /// This method is called when a selection change in curveList to this IViewPropertyControl.
        /// </summary>
        public void Selected()
        {
            // The flag is set first because LoadProperties returns at once when the control is
            // unselected.
            selected = true;
            LoadProperties();
        }

        /// <summary>
        /// This method is called when this IViewPropertyControl is no longer selected.
        /// </summary>
        public void UnSelected()
        {
            // Saving must happen before the flag is cleared, since SaveProperties does nothing
            // once the control is unselected.
            SaveProperties();
            selected = false;
        }

        /// <summary>
        /// Load all properties (Graph objects and Axis objects) and initialize
        /// all comboboxes and listboxes.
        /// </summary>
        public void LoadProperties()
        {
            if (!selected)
                return;

            // Records that the controls now hold real settings values; ApplyToPreferences depends
            // on this before it saves.
            loaded = true;
            cbShowGraph.Checked = generalSettings.GraphVisible;
            cbShowTable.Checked = generalSettings.TableVisible;

            tbTTCustomString.Text = alSettings.PlaceholderText;
            cbEnableAddLegend.Checked = alSettings.Enabled;

            cbAutoSort.Checked = tableSettings.AutoSort;
            // A column missing from the combo gives -1, which leaves the combo with no selection;
            // saving then falls back to BandNumber.
            comboSortColumn.SelectedIndex = GetComboIndex(tableSettings.AutoSortColumn);
            // An order that is neither Ascending nor Descending leaves both radios unchecked;
            // saving then stores Ascending.
            radioAscending.Checked = tableSettings.AutoSortOrder == SortOrder.Ascending;
            radioDescending.Checked = tableSettings.AutoSortOrder == SortOrder.Descending;

            UpdatePlaceholdersForLegend();
            // Called explicitly because setting cbAutoSort.Checked raises CheckedChanged only when
            // the value actually changes.
            UpdateVisiblity();
        }

        /// <summary>
        /// Save all editor selections.
        /// </summary>
        public void SaveProperties()
        {
            if (!selected)
                return;

            // Also writes to the registry when the dialog is editing preferences.
            SaveProperties(info.Preferences, generalSettings, alSettings, tableSettings);
        }

        /// <summary>
        /// Copies the control values into the objects passed in rather than into the fields, which
        /// lets ApplyToPreferences target fresh objects. The registry methods run only when
        /// bSaveToPreferences is true; the legend settings have no registry step here.
        /// </summary>
        public void SaveProperties(bool bSaveToPreferences, GraphSlaveGeneralSettings gs, AdditonalLegendSettings adds, SpectrumBandTableSettings ts)
        {
            if (!selected)
                return;

                gs.GraphVisible = cbShowGraph.Checked;
                gs.TableVisible = cbShowTable.Checked;

                adds.PlaceholderText = tbTTCustomString.Text;
                adds.Enabled = cbEnableAddLegend.Checked;

                ts.AutoSort = cbAutoSort.Checked;
                ts.AutoSortColumn = GetSelectedColumn();
                ts.AutoSortOrder = radioDescending.Checked ? SortOrder.Descending : SortOrder.Ascending;
            if (bSaveToPreferences)
            {
                gs.SaveVisiblityToRegistry();
                ts.SaveSortingToRegistry();
            }
        }

        /// <summary>
        /// This method is called when the user clicks the cancel button.
        /// </summary>
        public void CancelProperties()
        {
        }

        /// <summary>
        /// This method is called when the dialog is closed
        /// </summary>
        public void CloseProperties()
        {
        }

        #endregion

        /// <summary>
        /// Linear search by enum value; e.g. Peak is the seventh item added, so the result is 6.
        /// Returns -1 when no item matches.
        /// </summary>
        private int GetComboIndex(SpectrumBandTableColumn col)
        {
            for (int i=0; i < comboSortColumn.Items.Count; i++)
            {
                var obj = comboSortColumn.Items[i] as EnumWithName<SpectrumBandTableColumn>;
                if (obj != null && obj.Value == col)
                    return i;
            }

            return - 1;
        }

        /// <summary>
        /// Used when nothing is selected, e.g. after GetComboIndex returned -1.
        /// </summary>
        private SpectrumBandTableColumn GetSelectedColumn()
        {
            var obj = comboSortColumn.SelectedItem as EnumWithName<SpectrumBandTableColumn>;
            if (obj != null)
                return obj.Value;

            // fallback-Lösung
            return SpectrumBandTableColumn.BandNumber;
        }

        /// <summary>
        /// Wired in InitializeComponent; enables the sort column and direction only while auto sort
        /// is checked.
        /// </summary>
        private void cbAutoSort_CheckedChanged(object sender, EventArgs e)
        {
            UpdateVisiblity();
        }

        private void UpdateVisiblity()
        {
            comboSortColumn.Enabled = cbAutoSort.Checked;
            radioAscending.Enabled = cbAutoSort.Checked;
            radioDescending.Enabled = cbAutoSort.Checked;
        }

        /// <summary>
        /// Temporarily sets selected to loaded, so SaveProperties runs only if the controls were
        /// loaded at least once; if they were never loaded, nothing is saved. The values go into
        /// new settings objects built for the current ViewMode and SpectrumManager, with the
        /// registry write forced on. The finally block restores the previous selection state even
        /// if saving throws.
        /// </summary>
        public void ApplyToPreferences()
        {
            bool wasSelected = selected;
            selected = loaded;
            try
            {
                SaveProperties(true, new GraphSlaveGeneralSettings(info.ViewMode, typeof(SpectrumManager)), new AdditonalLegendSettings(), new SpectrumBandTableSettings(info.ViewMode));
            }
            finally
            {
                selected = wasSelected;
            }
        }

        /// <summary>
        /// Preferences can always be applied; ApplyToPreferences itself skips saving when nothing
        /// was loaded.
        /// </summary>
        public bool CanApplyToPreferences()
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls and applies texts and layout from the class resources;
        /// tbPlaceholders is read-only, and cbAutoSort is the only control given an event handler.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSpectrumSlave));
            this.gbAdditionalLegend = new GroupBox();
            this.tbTTCustomString = new TextBox();
            this.tbPlaceholders = new TextBox();
            this.label1 = new Label();
            this.lbTextBox = new Label();
            this.cbEnableAddLegend = new CheckBox();
            this.gbVisiblity = new GroupBox();
            this.label2 = new Label();
            this.radioDescending = new RadioButton();
            this.radioAscending = new RadioButton();
            this.comboSortColumn = new ComboBox();
            this.cbShowTable = new CheckBox();
            this.cbAutoSort = new CheckBox();
            this.cbShowGraph = new CheckBox();
            this.gbAdditionalLegend.SuspendLayout();
            this.gbVisiblity.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbAdditionalLegend
            // 
            resources.ApplyResources(this.gbAdditionalLegend, "gbAdditionalLegend");
            this.gbAdditionalLegend.Controls.Add(this.tbTTCustomString);
            this.gbAdditionalLegend.Controls.Add(this.tbPlaceholders);
            this.gbAdditionalLegend.Controls.Add(this.label1);
            this.gbAdditionalLegend.Controls.Add(this.lbTextBox);
            this.gbAdditionalLegend.Controls.Add(this.cbEnableAddLegend);
            this.gbAdditionalLegend.Name = "gbAdditionalLegend";
            this.gbAdditionalLegend.TabStop = false;
            // 
            // tbTTCustomString
            // 
            this.tbTTCustomString.AcceptsReturn = true;
            resources.ApplyResources(this.tbTTCustomString, "tbTTCustomString");
            this.tbTTCustomString.Name = "tbTTCustomString";
            // 
            // tbPlaceholders
            // 
            this.tbPlaceholders.AcceptsReturn = true;
            resources.ApplyResources(this.tbPlaceholders, "tbPlaceholders");
            this.tbPlaceholders.Name = "tbPlaceholders";
            this.tbPlaceholders.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lbTextBox
            // 
            resources.ApplyResources(this.lbTextBox, "lbTextBox");
            this.lbTextBox.Name = "lbTextBox";
            // 
            // cbEnableAddLegend
            // 
            resources.ApplyResources(this.cbEnableAddLegend, "cbEnableAddLegend");
            this.cbEnableAddLegend.Name = "cbEnableAddLegend";
            this.cbEnableAddLegend.UseVisualStyleBackColor = true;
            // 
            // gbVisiblity
            // 
            resources.ApplyResources(this.gbVisiblity, "gbVisiblity");
            this.gbVisiblity.Controls.Add(this.label2);
            this.gbVisiblity.Controls.Add(this.radioDescending);
            this.gbVisiblity.Controls.Add(this.radioAscending);
            this.gbVisiblity.Controls.Add(this.comboSortColumn);
            this.gbVisiblity.Controls.Add(this.cbShowTable);
            this.gbVisiblity.Controls.Add(this.cbAutoSort);
            this.gbVisiblity.Controls.Add(this.cbShowGraph);
            this.gbVisiblity.Name = "gbVisiblity";
            this.gbVisiblity.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // radioDescending
            // 
            resources.ApplyResources(this.radioDescending, "radioDescending");
            this.radioDescending.Name = "radioDescending";
            this.radioDescending.TabStop = true;
            this.radioDescending.UseVisualStyleBackColor = true;
            // 
            // radioAscending
            // 
            resources.ApplyResources(this.radioAscending, "radioAscending");
            this.radioAscending.Name = "radioAscending";
            this.radioAscending.TabStop = true;
            this.radioAscending.UseVisualStyleBackColor = true;
            // 
            // comboSortColumn
            // 
            this.comboSortColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboSortColumn.FormattingEnabled = true;
            resources.ApplyResources(this.comboSortColumn, "comboSortColumn");
            this.comboSortColumn.Name = "comboSortColumn";
            // 
            // cbShowTable
            // 
            resources.ApplyResources(this.cbShowTable, "cbShowTable");
            this.cbShowTable.Name = "cbShowTable";
            this.cbShowTable.UseVisualStyleBackColor = true;
            // 
            // cbAutoSort
            // 
            resources.ApplyResources(this.cbAutoSort, "cbAutoSort");
            this.cbAutoSort.Name = "cbAutoSort";
            this.cbAutoSort.UseVisualStyleBackColor = true;
            this.cbAutoSort.CheckedChanged += new EventHandler(this.cbAutoSort_CheckedChanged);
            // 
            // cbShowGraph
            // 
            resources.ApplyResources(this.cbShowGraph, "cbShowGraph");
            this.cbShowGraph.Name = "cbShowGraph";
            this.cbShowGraph.UseVisualStyleBackColor = true;
            // 
            // ControlSpectrumSlave
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbVisiblity);
            this.Controls.Add(this.gbAdditionalLegend);
            this.Name = "ControlSpectrumSlave";
            this.gbAdditionalLegend.ResumeLayout(false);
            this.gbAdditionalLegend.PerformLayout();
            this.gbVisiblity.ResumeLayout(false);
            this.gbVisiblity.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
