/*
 * Lets the user edit the general settings of an FFT view in a property dialog: spectrum kind,
 * layout mode, window visibility, pause channel, synchronization curve, perspective and additional
 * legend. The widgets read from and write back into one shared ManagerSettings object. The hosting
 * dialog drives the order of calls. Selected sets the selected flag and fills the widgets, and
 * UnSelected writes them back before clearing the flag. LoadProperties and SaveProperties() do
 * nothing while the flag is false. ApplyToPreferences instead writes into fresh settings objects
 * and saves the general and layout parts to the registry. A small wrapper class supplies the
 * display text for band spectrum functions in a combo box.
 */
namespace qualelia.View.FFT.Dialogs
{
    using qualelia.Client;
    using qualelia.Client.Data;
    using qualelia.Client.View;
    using qualelia.View.FFT.Properties;
    using qualelia.View.Utility;
    using cytaRio.Shared;
    using cytaRio.Shared.Inspectra;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using LayoutSettings = qualelia.View.FFT.LayoutSettings;

    /// <summary>
    /// Keeps this control out of the designer toolbox; it is only built in code by the dialog.
    /// </summary>
    [ToolboxItem(false)]
    internal class ControlGeneral : UserControl, IViewPropertyControl2, IViewPropertyControl, IApplyToPreferencesControl
    {
        /// <summary>
        /// Dialog context: the host that supplies services, the view mode, and the Preferences and
        /// Offline flags that decide which groups are shown and how saving behaves.
        /// </summary>
        private ControlDialogInfo info;
        /// <summary>
        /// Shared settings edited in place by SaveProperties, Tree_AfterSelectionChanged and the
        /// perspective manager, so changes are visible to the other pages of the dialog.
        /// </summary>
        private ManagerSettings settings;
        /// <summary>
        /// Built in code rather than by the designer; it takes the place of the tbDataSrc text box.
        /// </summary>
        private ChannelTreeCombobox comboPauseDataSrc;
        /// <summary>
        /// True between Selected and UnSelected; LoadProperties and SaveProperties() do nothing
        /// while it is false.
        /// </summary>
        private bool selected;
        private IContainer components;
        private GroupBox gbPerspective;
        private RadioButton radio3D;
        private RadioButton radio2D;
        private GroupBox gbPauseContinue;
        private TextBox tbDataSrc;
        private Label lblDataSource;
        private CheckBox checkPause;
        private GroupBox gbSynchronizationCurve;
        private Label label2;
        private ComboBox comboBoxCurveNames;
        private GroupBox gbAdditionalLegend;
        private TextBox tbTTCustomString;
        private CheckBox cbEnableAddLegend;
        private TextBox tbPlaceholders;
        private Label label1;
        private Label label3;
        private Button btnManagePerspectives;
        private ComboBox comboPerspectives;
        private GroupBox gbVisiblity;
        private CheckBox cbShowMainWindow;
        private RadioButton radioContour;
        private CheckBox cbShowCloseButtons;
        private RadioButton radioBandSpectrum;
        private RadioButton radioOriginalSpectrum;
        private Panel panel1;

        public ControlGeneral(ControlDialogInfo info, ManagerSettings settings, bool bContourAllowed)
        {
            this.InitializeComponent();
            this.info = info;
            this.settings = settings;
            // The cast throws InvalidCastException if the host does not implement IViewHost2.
            this.comboPauseDataSrc = new ChannelTreeCombobox((IViewHost2)info.Host);
            this.comboPauseDataSrc.Tree.Filter = ChannelTreeFilter.Analog | ChannelTreeFilter.Files;
            // Copies position, anchoring and tab order so the combo box takes over the text box's
            // slot and layout behaviour.
            this.comboPauseDataSrc.Bounds = this.tbDataSrc.Bounds;
            this.comboPauseDataSrc.Anchor = this.tbDataSrc.Anchor;
            this.comboPauseDataSrc.TabIndex = this.tbDataSrc.TabIndex;
            this.comboPauseDataSrc.MultiSource = true;
            this.comboPauseDataSrc.Tree.AfterSelectionChanged += new EventHandler(this.Tree_AfterSelectionChanged);
            // The text box is removed from its group box and replaced by the combo box, so only
            // the combo box appears on screen.
            Control parent = this.tbDataSrc.Parent;
            parent.Controls.Remove(this.tbDataSrc);
            parent.Controls.Add(this.comboPauseDataSrc);
            // In preferences mode only defaults are edited, so groups that depend on a concrete
            // view are hidden. The perspective combo is disabled because LoadPerspectives then
            // lists just the current perspective.
            if (info.Preferences)
            {
                this.gbPauseContinue.Visible = false;
                this.gbSynchronizationCurve.Visible = false;
                this.gbAdditionalLegend.Visible = false;
                this.btnManagePerspectives.Visible = false;
                this.comboPerspectives.Enabled = false;
            }
            // Cycle views show curves rather than spectra, so the labels switch to the curve
            // wording.
            if (info.ViewMode == FFTView.ViewMode.Cycle)
            {
                this.radio2D.Text = Resources.SingleCurve;
                this.radioOriginalSpectrum.Text = Resources.OriginalCurve;
                this.radioBandSpectrum.Text = Resources.BandCurve;
                this.label2.Text = Resources.MainCurve;
            }
            this.comboBoxCurveNames.DropDownStyle = ComboBoxStyle.DropDownList;
            this.radioContour.Enabled = bContourAllowed;
            // Runs after the Preferences block, so the pause group's final visibility depends on
            // Offline alone.
            this.gbPauseContinue.Visible = !info.Offline;
            // Has no effect here, because selected is still false; the widgets are filled when
            // Selected is called.
            this.LoadProperties();
        }

        /// <summary>
        /// Opens the perspective manager on a copy of the saved list, so Cancel leaves the settings
        /// untouched. On OK the shared list is refilled in place. The combo selection from before
        /// the dialog is then applied as the current perspective, and the combo is rebuilt. Nothing
        /// happens when no perspective is selected.
        /// </summary>
        private void btnManagePerspectives_Click(object sender, EventArgs e)
        {
            PerspectiveSettings selectedItem = this.comboPerspectives.SelectedItem as PerspectiveSettings;
            if (selectedItem != null)
            {
                var perspectiveList = new System.Collections.Generic.List<PerspectiveSettings>(this.settings.layoutSettings.PerspectiveList);
                ManagePerspectivesForm form = new ManagePerspectivesForm(this.info.ViewMode, perspectiveList, selectedItem);
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowDialog(this);
                if (form.DialogResult == DialogResult.OK)
                {
                    this.settings.layoutSettings.PerspectiveList.Clear();
                    this.settings.layoutSettings.PerspectiveList.AddRange(form.Result);
                    // Read before LoadPerspectives clears the items, so this is still the entry
                    // that was chosen before the dialog opened.
                    PerspectiveSettings selection = this.comboPerspectives.SelectedItem as PerspectiveSettings;
                    if (selection != null)
                    {
                        this.settings.layoutSettings.UpdateCurrentPerspective(selection);
                    }
                    this.LoadPerspectives();
                }
                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // explicitly here.
                form.Dispose();
            }
        }

        private void ChangePlaceholdersForLegend(string tooltipText)
        {
            this.tbPlaceholders.Text = tooltipText;
        }

        public bool CanApplyToPreferences()
        {
            return true;
        }

        /// <summary>
        /// The new settings objects start from the view mode's defaults. Passing true skips storing
        /// the synchronization curve, which belongs to a concrete view. It also makes
        /// SaveProperties write the general and layout settings to the registry.
        /// </summary>
        public void ApplyToPreferences()
        {
            
            GeneralSettings generalSettings = new GeneralSettings(this.info.ViewMode);
            LayoutSettings layoutSettings = new LayoutSettings(this.info.ViewMode);
            AbSettings abSettings = new AbSettings(this.info.ViewMode);
            AcSettings acSettings = new AcSettings(this.info.ViewMode);
            AdditonalLegendSettings alSettings = new AdditonalLegendSettings();
            this.SaveProperties(generalSettings, layoutSettings, abSettings, acSettings, alSettings, true);
            
        }

        /// <summary>
        /// Empty; values already written into the shared settings by SaveProperties or
        /// Tree_AfterSelectionChanged are not reverted here.
        /// </summary>
        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        /// <summary>
        /// True as soon as one curve has a non-empty InspectraId; false for an empty curve list.
        /// </summary>
        private bool SettingsContainsInspectraCurve()
        {
            foreach (CurveSettings settings in this.settings.acSettings.curveSettingsList)
            {
                if (!string.IsNullOrEmpty(settings.InspectraId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false without an IInspectraInfoProvider service. Otherwise it returns true when
        /// any curve with an InspectraId resolves to a CalculationInformation whose profile type is
        /// one of the two teach types. Info of any other type is skipped.
        /// </summary>
        public bool IsTeachPresent()
        {
            IInspectraInfoProvider service = this.info.Host.GetService(typeof(IInspectraInfoProvider)) as IInspectraInfoProvider;
            if (service == null)
            {
                return false;
            }
            foreach (CurveSettings settings in this.settings.acSettings.curveSettingsList)
            {
                if (!string.IsNullOrEmpty(settings.InspectraId))
                {
                    string inspectraId = settings.InspectraId;
                    CalculationInformation inspectraInfo = service.GetInspectraInfo(inspectraId) as CalculationInformation;
                    if ((inspectraInfo != null) && ((inspectraInfo.ProfileType == ProfileBaseType.FilterprofileTeach) || (inspectraInfo.ProfileType == ProfileBaseType.TimeprofileTeach)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the shared settings into the widgets and rebuilds the curve and perspective
        /// lists; it does nothing unless the page is selected.
        /// </summary>
        public void LoadProperties()
        {
            if (this.selected)
            {
                this.radioOriginalSpectrum.Checked = !this.settings.generalSettings.bandSpectrum;
                this.radioBandSpectrum.Checked = this.settings.generalSettings.bandSpectrum;
                this.cbShowMainWindow.Checked = !this.settings.layoutSettings.mainWindowInvisible;
                this.cbShowCloseButtons.Checked = this.settings.layoutSettings.showCloseButtons;
                // At most one radio is checked; a layout mode outside these three leaves all three
                // unchecked, and SaveProperties would then store Contour.
                this.radio3D.Checked = this.settings.layoutSettings.LayoutMode == LayoutMode.Waterfall;
                this.radio2D.Checked = this.settings.layoutSettings.LayoutMode == LayoutMode.SingleSpectrum;
                this.radioContour.Checked = this.settings.layoutSettings.LayoutMode == LayoutMode.Contour;
                this.checkPause.Checked = this.settings.generalSettings.pauseEnable;
                this.comboPauseDataSrc.ChannelId = this.settings.generalSettings.pauseChannel;
                var curveSettingsList = this.settings.acSettings.curveSettingsList;
                Guid synchronizationCurveId = this.settings.acSettings.SynchronizationCurveId;
                this.comboBoxCurveNames.Items.Clear();
                // num ends as the index of the synchronization curve, or -1 if none matches; num2
                // counts the curves added.
                int num = -1;
                int num2 = 0;
                var parser = this.info.Host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
                foreach (CurveSettings settings in curveSettingsList)
                {
                    string description;
                    // Display text order: the parser's description, else DataId for curves without
                    // an InspectraId, else the InspectraId.
                    if (parser != null)
                    {
                        description = settings.GetDescription(parser);
                    }
                    else if (String.IsNullOrEmpty(settings.InspectraId))
                    {
                        description = settings.DataId;
                    }
                    else
                    {
                        description = settings.InspectraId;
                    }

                    this.comboBoxCurveNames.Items.Add(description);
                    if (settings.CurveId == synchronizationCurveId)
                    {
                        num = num2;
                    }
                    num2++;
                }
                // With three curves and the synchronization curve second, index 1 is selected.
                // With no match, the first curve is selected. With no curves, nothing is selected
                // and SelectedIndex stays -1.
                if (num >= 0)
                {
                    this.comboBoxCurveNames.SelectedIndex = num;
                }
                else if (num2 > 0)
                {
                    this.comboBoxCurveNames.SelectedIndex = 0;
                }
                // A single curve leaves nothing to choose, so the combo is only enabled for two or
                // more curves.
                this.comboBoxCurveNames.Enabled = this.comboBoxCurveNames.Items.Count > 1;
                this.LoadPerspectives();
                this.tbTTCustomString.Text = this.settings.alSettings.PlaceholderText;
                this.cbEnableAddLegend.Checked = this.settings.alSettings.Enabled;
                this.UpdatePlaceholdersForLegend();
            }
        }

        /// <summary>
        /// Rebuilds the perspective combo and selects the entry that matches the current
        /// perspective.
        /// </summary>
        private void LoadPerspectives()
        {
            this.comboPerspectives.Items.Clear();

            if (this.info.Preferences)
            {
                // If we are in preferences, we can only display the AutoSettings, not the user custom additional settings. 
                this.comboPerspectives.Items.Add(this.settings.layoutSettings.CurrentPerspective);
                this.comboPerspectives.SelectedItem = this.settings.layoutSettings.CurrentPerspective;
            }
            else
            {
                // Outside preferences, the list holds the view mode's default perspective followed
                // by each saved perspective.
                this.comboPerspectives.Items.Add(LayoutManager.GetDefaultPerspective(this.info.ViewMode));
                foreach (var setting in this.settings.layoutSettings.PerspectiveList)
                {
                    this.comboPerspectives.Items.Add(setting);
                }

                // A saved perspective with the same factors as the current one is selected.
                // Otherwise a clone of the current perspective, renamed to the custom text, is
                // inserted at the top and selected.
                PerspectiveSettings found = this.settings.layoutSettings.PerspectiveList.Find(x => x.HasEqualFactors(this.settings.layoutSettings.CurrentPerspective));
                if (found == null)
                {
                    found = this.settings.layoutSettings.CurrentPerspective.Clone();
                    found.Name = Resources.CustomPerspective;
                    this.comboPerspectives.Items.Insert(0, found);
                }
                this.comboPerspectives.SelectedItem = found;
            }


        }

        public void SaveProperties()
        {
            if (this.selected)
            {
                this.SaveProperties(this.settings.generalSettings, this.settings.layoutSettings, this.settings.abSettings, this.settings.acSettings, this.settings.alSettings, this.info.Preferences);
            }

        }

        /// <summary>
        /// Writes the widgets into the given settings objects. The synchronization curve is set
        /// only when not applying to preferences. The registry is written only when applying to
        /// preferences.
        /// </summary>
        public void SaveProperties(GeneralSettings generalSettings, LayoutSettings layoutSettings, AbSettings abSettings, AcSettings acSettings, AdditonalLegendSettings alSettings, bool applyToPreferences)
        {

            generalSettings.bandSpectrum = this.radioBandSpectrum.Checked;
            layoutSettings.mainWindowInvisible = !this.cbShowMainWindow.Checked;
            layoutSettings.showCloseButtons = this.cbShowCloseButtons.Checked;

            // The first axis's displayed and value units are recalculated from the current curves;
            // with no axes this step is skipped.
            if (abSettings.axisSettingsList.Count > 0)
            {
                string unit = AcManager.GetAdvanceSignalUnit(acSettings, info.Host);

                abSettings.axisSettingsList[0].DisplayedUnit = AbManager.GetCorrectScaledBaseUnit(info.ViewMode, acSettings, unit,
                    abSettings.scaleType);
                abSettings.axisSettingsList[0].ValueUnit = AbManager.GetCorrectUnscaledBaseUnit(info.ViewMode, acSettings, unit);
            }


            // 3D gives Waterfall, otherwise 2D gives SingleSpectrum, otherwise Contour.
            layoutSettings.LayoutMode = this.radio3D.Checked ? LayoutMode.Waterfall : this.radio2D.Checked ? LayoutMode.SingleSpectrum : LayoutMode.Contour;
            generalSettings.pauseChannel = this.comboPauseDataSrc.ChannelId;
            generalSettings.pauseEnable = this.checkPause.Checked;
            PerspectiveSettings selectedItem = this.comboPerspectives.SelectedItem as PerspectiveSettings;
            if (selectedItem != null)
            {
                layoutSettings.UpdateCurrentPerspective(selectedItem);
            }
            if (!applyToPreferences)
            {
                int selectedIndex = this.comboBoxCurveNames.SelectedIndex;
                // Combo items were added in curve list order by LoadProperties, so the index maps
                // back to the same curve. The bounds check rejects -1 and an index past a shorter
                // list.
                if ((selectedIndex >= 0) && (selectedIndex < acSettings.curveSettingsList.Count))
                {
                    acSettings.SynchronizationCurveId = acSettings.curveSettingsList[selectedIndex].CurveId;
                }
            }

            alSettings.PlaceholderText = this.tbTTCustomString.Text;
            alSettings.Enabled = this.cbEnableAddLegend.Checked;

            if (applyToPreferences)
            {
                generalSettings.SaveToRegistryGeneral();
                layoutSettings.SaveToRegistryGeneral();
            }
        }

        /// <summary>
        /// Must come before the page shows data, since it enables loading and fills the widgets.
        /// </summary>
        public void Selected()
        {
            this.selected = true;
            this.LoadProperties();

        }

        /// <summary>
        /// Stores the pause channel as soon as the tree selection changes, without waiting for
        /// SaveProperties.
        /// </summary>
        private void Tree_AfterSelectionChanged(object sender, EventArgs e)
        {
            this.settings.generalSettings.pauseChannel = this.comboPauseDataSrc.ChannelId;
        }

        /// <summary>
        /// Saves before clearing the flag, because SaveProperties() does nothing once selected is
        /// false.
        /// </summary>
        public void UnSelected()
        {
            this.SaveProperties();
            this.selected = false;
        }

        /// <summary>
        /// Builds the read-only placeholder help from resource texts: the Main view's texts or the
        /// cycle texts. The second line is included only when a curve comes from Inspectra, and a
        /// blank line always precedes the last part.
        /// </summary>
        private void UpdatePlaceholdersForLegend()
        {
            bool bHasInspectraCurve = AcManager.InspectraIsPresent(settings.acSettings.curveSettingsList);

            if (tbTTCustomString != null)
            {
                string tooltipText;
                if (bHasInspectraCurve)
                {
                    if (info.ViewMode == FFTView.ViewMode.Main)
                    {
                        tooltipText = Resources.AdditionalLegendTooltipMainWindow1 + "\r\n" +
                                    Resources.AdditionalLegendTooltipMainWindow2 + "\r\n" +
                                    "\r\n" + Resources.AdditionalLegendTooltipMainWindow3;
                    }
                    else
                    {
                        tooltipText = Resources.AdditionalLegendTooltipMainWindow1_Cycle + "\r\n" +
                                      Resources.AdditionalLegendTooltipMainWindow2_Cycle + "\r\n" +
                                      "\r\n" + Resources.AdditionalLegendTooltipMainWindow3_Cycle;
                    }
                }
                else
                {

                    if (info.ViewMode == FFTView.ViewMode.Main)
                    {
                        tooltipText = Resources.AdditionalLegendTooltipMainWindow1 + "\r\n" +
                                    "\r\n" + Resources.AdditionalLegendTooltipMainWindow3;
                    }
                    else
                    {

                        tooltipText = Resources.AdditionalLegendTooltipMainWindow1_Cycle + "\r\n" +
                                    "\r\n" + Resources.AdditionalLegendTooltipMainWindow3_Cycle;
                    }

                }

                ChangePlaceholdersForLegend(tooltipText);
            }   
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the widget tree from the form resources. The two spectrum radios sit in panel1,
        /// which makes them a separate radio group from the three layout radios in the same group
        /// box.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlGeneral));
            this.gbPerspective = new GroupBox();
            this.btnManagePerspectives = new Button();
            this.label3 = new Label();
            this.comboPerspectives = new ComboBox();
            this.radio3D = new RadioButton();
            this.radio2D = new RadioButton();
            this.gbPauseContinue = new GroupBox();
            this.tbDataSrc = new TextBox();
            this.lblDataSource = new Label();
            this.checkPause = new CheckBox();
            this.gbSynchronizationCurve = new GroupBox();
            this.label2 = new Label();
            this.comboBoxCurveNames = new ComboBox();
            this.gbAdditionalLegend = new GroupBox();
            this.tbTTCustomString = new TextBox();
            this.tbPlaceholders = new TextBox();
            this.cbEnableAddLegend = new CheckBox();
            this.label1 = new Label();
            this.gbVisiblity = new GroupBox();
            this.panel1 = new Panel();
            this.radioBandSpectrum = new RadioButton();
            this.radioOriginalSpectrum = new RadioButton();
            this.cbShowCloseButtons = new CheckBox();
            this.cbShowMainWindow = new CheckBox();
            this.radioContour = new RadioButton();
            this.gbPerspective.SuspendLayout();
            this.gbPauseContinue.SuspendLayout();
            this.gbSynchronizationCurve.SuspendLayout();
            this.gbAdditionalLegend.SuspendLayout();
            this.gbVisiblity.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbPerspective
            // 
            resources.ApplyResources(this.gbPerspective, "gbPerspective");
            this.gbPerspective.Controls.Add(this.btnManagePerspectives);
            this.gbPerspective.Controls.Add(this.label3);
            this.gbPerspective.Controls.Add(this.comboPerspectives);
            this.gbPerspective.Name = "gbPerspective";
            this.gbPerspective.TabStop = false;
            // 
            // btnManagePerspectives
            // 
            resources.ApplyResources(this.btnManagePerspectives, "btnManagePerspectives");
            this.btnManagePerspectives.Name = "btnManagePerspectives";
            this.btnManagePerspectives.UseVisualStyleBackColor = true;
            this.btnManagePerspectives.Click += new EventHandler(this.btnManagePerspectives_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // comboPerspectives
            // 
            this.comboPerspectives.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboPerspectives.FormattingEnabled = true;
            resources.ApplyResources(this.comboPerspectives, "comboPerspectives");
            this.comboPerspectives.Name = "comboPerspectives";
            // 
            // radio3D
            // 
            resources.ApplyResources(this.radio3D, "radio3D");
            this.radio3D.Name = "radio3D";
            this.radio3D.TabStop = true;
            this.radio3D.UseVisualStyleBackColor = true;
            // 
            // radio2D
            // 
            resources.ApplyResources(this.radio2D, "radio2D");
            this.radio2D.Name = "radio2D";
            this.radio2D.TabStop = true;
            this.radio2D.UseVisualStyleBackColor = true;
            // 
            // gbPauseContinue
            // 
            resources.ApplyResources(this.gbPauseContinue, "gbPauseContinue");
            this.gbPauseContinue.Controls.Add(this.tbDataSrc);
            this.gbPauseContinue.Controls.Add(this.lblDataSource);
            this.gbPauseContinue.Controls.Add(this.checkPause);
            this.gbPauseContinue.Name = "gbPauseContinue";
            this.gbPauseContinue.TabStop = false;
            // 
            // tbDataSrc
            // 
            resources.ApplyResources(this.tbDataSrc, "tbDataSrc");
            this.tbDataSrc.Name = "tbDataSrc";
            // 
            // lblDataSource
            // 
            resources.ApplyResources(this.lblDataSource, "lblDataSource");
            this.lblDataSource.Name = "lblDataSource";
            // 
            // checkPause
            // 
            resources.ApplyResources(this.checkPause, "checkPause");
            this.checkPause.Name = "checkPause";
            this.checkPause.UseVisualStyleBackColor = true;
            // 
            // gbSynchronizationCurve
            // 
            resources.ApplyResources(this.gbSynchronizationCurve, "gbSynchronizationCurve");
            this.gbSynchronizationCurve.Controls.Add(this.label2);
            this.gbSynchronizationCurve.Controls.Add(this.comboBoxCurveNames);
            this.gbSynchronizationCurve.Name = "gbSynchronizationCurve";
            this.gbSynchronizationCurve.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxCurveNames
            // 
            this.comboBoxCurveNames.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCurveNames, "comboBoxCurveNames");
            this.comboBoxCurveNames.Name = "comboBoxCurveNames";
            // 
            // gbAdditionalLegend
            // 
            resources.ApplyResources(this.gbAdditionalLegend, "gbAdditionalLegend");
            this.gbAdditionalLegend.Controls.Add(this.tbTTCustomString);
            this.gbAdditionalLegend.Controls.Add(this.tbPlaceholders);
            this.gbAdditionalLegend.Controls.Add(this.cbEnableAddLegend);
            this.gbAdditionalLegend.Controls.Add(this.label1);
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
            // cbEnableAddLegend
            // 
            resources.ApplyResources(this.cbEnableAddLegend, "cbEnableAddLegend");
            this.cbEnableAddLegend.Name = "cbEnableAddLegend";
            this.cbEnableAddLegend.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gbVisiblity
            // 
            resources.ApplyResources(this.gbVisiblity, "gbVisiblity");
            this.gbVisiblity.Controls.Add(this.panel1);
            this.gbVisiblity.Controls.Add(this.cbShowCloseButtons);
            this.gbVisiblity.Controls.Add(this.cbShowMainWindow);
            this.gbVisiblity.Controls.Add(this.radio2D);
            this.gbVisiblity.Controls.Add(this.radio3D);
            this.gbVisiblity.Controls.Add(this.radioContour);
            this.gbVisiblity.Name = "gbVisiblity";
            this.gbVisiblity.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioBandSpectrum);
            this.panel1.Controls.Add(this.radioOriginalSpectrum);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // radioBandSpectrum
            // 
            resources.ApplyResources(this.radioBandSpectrum, "radioBandSpectrum");
            this.radioBandSpectrum.Name = "radioBandSpectrum";
            this.radioBandSpectrum.TabStop = true;
            this.radioBandSpectrum.UseVisualStyleBackColor = true;
            // 
            // radioOriginalSpectrum
            // 
            resources.ApplyResources(this.radioOriginalSpectrum, "radioOriginalSpectrum");
            this.radioOriginalSpectrum.Name = "radioOriginalSpectrum";
            this.radioOriginalSpectrum.TabStop = true;
            this.radioOriginalSpectrum.UseVisualStyleBackColor = true;
            // 
            // cbShowCloseButtons
            // 
            resources.ApplyResources(this.cbShowCloseButtons, "cbShowCloseButtons");
            this.cbShowCloseButtons.Name = "cbShowCloseButtons";
            this.cbShowCloseButtons.UseVisualStyleBackColor = true;
            // 
            // cbShowMainWindow
            // 
            resources.ApplyResources(this.cbShowMainWindow, "cbShowMainWindow");
            this.cbShowMainWindow.Name = "cbShowMainWindow";
            this.cbShowMainWindow.UseVisualStyleBackColor = true;
            // 
            // radioContour
            // 
            resources.ApplyResources(this.radioContour, "radioContour");
            this.radioContour.Name = "radioContour";
            this.radioContour.TabStop = true;
            this.radioContour.UseVisualStyleBackColor = true;
            // 
            // ControlGeneral
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbVisiblity);
            this.Controls.Add(this.gbAdditionalLegend);
            this.Controls.Add(this.gbPauseContinue);
            this.Controls.Add(this.gbSynchronizationCurve);
            this.Controls.Add(this.gbPerspective);
            this.Name = "ControlGeneral";
            this.gbPerspective.ResumeLayout(false);
            this.gbPerspective.PerformLayout();
            this.gbPauseContinue.ResumeLayout(false);
            this.gbPauseContinue.PerformLayout();
            this.gbSynchronizationCurve.ResumeLayout(false);
            this.gbSynchronizationCurve.PerformLayout();
            this.gbAdditionalLegend.ResumeLayout(false);
            this.gbAdditionalLegend.PerformLayout();
            this.gbVisiblity.ResumeLayout(false);
            this.gbVisiblity.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Wraps a band spectrum function so a combo box can show readable text for it through
    /// ToString.
    /// </summary>
    internal class BandSpectrumFunctionForCombo
    {
        public InspectraAnalogSignalFunction Function;

        public BandSpectrumFunctionForCombo(InspectraAnalogSignalFunction f)
        {
            this.Function = f;
        }

        public override string ToString()
        {
            // Maximum shows the main window setting text; every other value uses the shared enum
            // text lookup.
            if (Function == InspectraAnalogSignalFunction.Maximum) return Resources.MainWindowSetting;
            return EnumUtilityShared.GetStringByEnum(this.Function);
        }
    }
}
