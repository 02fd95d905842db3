/*
 * Edits one cycle-mode curve as a page of a property dialog. The constructor swaps a placeholder
 * text box for a channel tree combobox and fills the colour combo. Selected then loads the curve's
 * channel, style, fill, colour and visibility option into the controls. UnSelected, or
 * ApplyToPreferences, writes them back through SaveTo. The style, fill and colour handlers write
 * each change straight into the shared curveSettings object. Picking a channel reloads the curve
 * from the server and recomputes the data rate label. ControlDialogInfo carries the host, view
 * mode and flags that the dialog pages receive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT.Dialogs
{
    [ToolboxItem(false)]
    internal class ControlCurveCycle : UserControl, IViewPropertyControl2, IViewPropertyControl, IApplyToPreferencesControl
    {
        private readonly ControlDialogInfo info;
        private readonly ManagerSettings settings;
        private readonly CycleCurveSettings curveSettings;
        private readonly ChannelTreeComboboxInspectraSupport comboData;

        /// <summary>
        /// Set by LoadCalculationInformation; null when the host offers no IInspectraInfoProvider
        /// or the result is not a CycleCalculationInformation.
        /// </summary>
        private CycleCalculationInformation calcInfo;

        /// <summary>
        /// Gates LoadProperties and SaveProperties, so neither does anything until the dialog has
        /// called Selected.
        /// </summary>
        private bool selected = false;

        private IContainer components = null;
        private GroupBox gbSignals;
        private Label lblDataRateValue;
        private Label lblDataRate;
        private TextBox tbData;
        private Label lblDataSource;
        private GroupBox gbVisuals;
        private CheckBox improveVisibiltyCheckbox;
        private ComboBox comboFill;
        private Label label10;
        private ComboBox comboColor;
        private Label label12;
        private ComboBox comboStyle;
        private Label label13;

        /// <summary>
        /// curveIndex indexes settings.acSettings.curveSettingsList, and the 'as' cast yields null
        /// if that entry is not a CycleCurveSettings; a view mode other than Cycle throws.
        /// </summary>
        public ControlCurveCycle(ControlDialogInfo info, ManagerSettings settings, int curveIndex)
        {
            try
            {
                InitializeComponent();

                this.info = info;

                if (info.ViewMode != FFTView.ViewMode.Cycle)
                    throw new Exception(@"Only the Cycle view mode is supported.");

                //data - alternative to the regular comboData
                comboData = new ChannelTreeComboboxInspectraSupport(info.Host);
                // The combobox takes over the text box's position, anchoring and tab order, so it
                // fills the same slot once the text box is removed.
                comboData.Bounds = tbData.Bounds;
                comboData.Anchor = tbData.Anchor;
                comboData.TabIndex = tbData.TabIndex;
                
                gbSignals.Controls.Remove(tbData);
                gbSignals.Controls.Add(comboData);

                comboData.MultiSource = true;
                comboData.Tree.AfterSelectionChanged += DataChannelSelectionChanged;

                //visible
                comboColor.DrawItem += comboColor_DrawItem;

                //cycle specific
                comboColor.SelectedIndexChanged += comboColor_SelectedIndexChanged;

                // One empty item per colorPool entry keeps item index equal to pool index, so
                // DrawItem and ColorIndex can both use SelectedIndex directly.
                for (int i = 0; i < settings.resourceSettings.colorPool.Length; i++)
                    comboColor.Items.Add(@"");

                this.settings = settings;

                this.curveSettings = settings.acSettings.curveSettingsList[curveIndex] as CycleCurveSettings;

                // Preferences mode hides channel selection, leaving only the visual settings.
                if (info.Preferences)
                    gbSignals.Visible = false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The flag is set before loading because LoadProperties returns early while it is false.
        /// </summary>
        public void Selected()
        {
            selected = true;
            LoadProperties();
        }

        /// <summary>
        /// Saves before clearing the flag because SaveProperties is gated on it.
        /// </summary>
        public void UnSelected()
        {
            SaveProperties();
            selected = false;
        }

        private int GetTimebaseDataId()
        {
            return CurveSettings.GetTimebase(curveSettings.DataId, info.Host);
        }

        private void LoadCalculationInformation()
        {
            var c = info.Host.GetService(typeof (IInspectraInfoProvider)) as IInspectraInfoProvider;
            if (c != null)
            {
                this.calcInfo = (c.GetInspectraInfo(this.comboData.ChannelId)) as CycleCalculationInformation;
                return;
            }
            this.calcInfo = null;
        }

        private void CalcAndUpdateControls()
        {
            LoadCalculationInformation();

            int nDataRateFactor = GetTimebaseDataId();

            // The label shows 10000000 divided by the timebase value plus a Hz unit; for a value
            // of 200 it reads 50000 Hz.
            this.lblDataRateValue.Text = (10000000.0 / nDataRateFactor).ToString() + @" " + qualelia.View.FFT.Properties.Resources.Hz;

            var calcSettings = curveSettings.Clone() as CycleCurveSettings;
            calcSettings.TbData = nDataRateFactor;

            // As on the spectrum curve page, the channel can be picked while the curve has no
            // Inspectra channel.
            this.comboData.Enabled = string.IsNullOrEmpty(curveSettings.InspectraId);
        }

        /// <summary>
        /// An empty or null InspectraId clears the combo's channel; the visual controls are then
        /// loaded by LoadPropertiesHelp.
        /// </summary>
        public void LoadProperties()
        {
            if (!selected)
                return;

            UpdateComboFilter();

            if (!string.IsNullOrEmpty(curveSettings.InspectraId))
                comboData.ChannelId = curveSettings.InspectraId;
            else
                comboData.ChannelId = string.Empty;

            LoadPropertiesHelp();
        }

        private void UpdateComboFilter()
        {
            // OR-ing adds the flag while keeping any other filter bits, so repeated calls change
            // nothing further.
            comboData.Tree.Filter |= ChannelTreeFilter.Inspectra50KHzRoot;
        }

        /// <summary>
        /// Setting SelectedIndex fires the combo handlers, which write the same values back into
        /// curveSettings. The visibility checkbox is enabled only when the style is Curve or
        /// Different and the fill is None.
        /// </summary>
        private void LoadPropertiesHelp()
        {
            this.comboStyle.SelectedIndex = (int)curveSettings.CurveStyle;
            this.comboFill.SelectedIndex = (int)curveSettings.FillStyle;
            this.comboColor.SelectedIndex = curveSettings.ColorIndex;
            this.improveVisibiltyCheckbox.Checked = curveSettings.ImproveVisibilityOfCurvesIfNoFill;

            //only able to change this setting if style is a curve and fill is nonexistent
            if (((curveSettings.CurveStyle == CurveStyle.Different) || (curveSettings.CurveStyle == CurveStyle.Curve)) &&
                (curveSettings.FillStyle == FillStyle.None))
                this.improveVisibiltyCheckbox.Enabled = true;
            else
                this.improveVisibiltyCheckbox.Enabled = false;

            CalcAndUpdateControls();

            UpdateComboFilter();
        }

        /// <summary>
        /// When cs is another object, the local curve is copied into it first; the control values
        /// then overwrite the copy, so only the fields set below come from the UI.
        /// </summary>
        public void SaveTo(AbSettings abSettings, AcSettings acSettings, CycleCurveSettings cs, bool bApplyToPreferences)
        {
            //settings are updated for the control (so it can be saved to cs even if cs isnt the local settings object)
            if(cs!=curveSettings)
                curveSettings.CopyTo(cs);
            cs.InspectraId = comboData.ChannelId;
            cs.DataId = cs.DataId;
            cs.CurveStyle = (CurveStyle)comboStyle.SelectedIndex;
            cs.FillStyle = (FillStyle)comboFill.SelectedIndex;
            cs.ImproveVisibilityOfCurvesIfNoFill = improveVisibiltyCheckbox.Checked;
            cs.ColorIndex = comboColor.SelectedIndex;

            UpdateBaseAxisUnitInAbSettings();

            // Persists to the registry only when applying to preferences.
            if (bApplyToPreferences)
                cs.SaveToRegistry();
        }

        private void UpdateBaseAxisUnitInAbSettings()
        {
            AbManager.UpdateUnitsInAbSettings(FFTView.ViewMode.Cycle, settings.abSettings, settings.acSettings, "");
        }

        public void SaveProperties()
        {
            //ignore if control is not part of info dialog
            if (!selected)
                return;

            // In a preferences dialog info.Preferences is true, so every save of this page also
            // writes the registry.
            SaveTo(settings.abSettings, settings.acSettings, curveSettings, info.Preferences);
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        /// <summary>
        /// Clears DataId before reloading from the server so the new channel's data is used. The
        /// current colour, styles, hidden flag and curve id are passed along. Timebases are updated
        /// before LoadPropertiesHelp recomputes the data rate label.
        /// </summary>
        private void DataChannelSelectionChanged(object sender, EventArgs e)
        {
            curveSettings.InspectraId = comboData.ChannelId;
            curveSettings.DataId = "";
            LoadInspectraSettingsFromServer(curveSettings);
            curveSettings.UpdateTimebases(info.Host);

            LoadPropertiesHelp();
        }

        private void LoadInspectraSettingsFromServer(CycleCurveSettings cs)
        {
            CycleCurveSettings.LoadFromServer(cs, info.Host, settings.zoneSettings.GetColorOfBand,
                cs.InspectraId, cs.BandCurveFunction, cs.ColorIndex, 
                cs.CurveStyle, cs.FillStyle, cs.ImproveVisibilityOfCurvesIfNoFill, cs.Hidden, cs.CurveId);
        }

        private void comboStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            curveSettings.CurveStyle = (CurveStyle)comboStyle.SelectedIndex;
            UpdateImproveVisibilityCheckboxEnabledState();
        }

        private void comboFill_SelectedIndexChanged(object sender, EventArgs e)
        {
            curveSettings.FillStyle = (FillStyle)comboFill.SelectedIndex;
            UpdateImproveVisibilityCheckboxEnabledState();
        }

        //selection change
        private void comboColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            curveSettings.ColorIndex = comboColor.SelectedIndex;
        }

        private void comboColor_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 when there is no item to draw; each swatch is inset 2 pixels on every
            // side.
            if (e.Index >= 0)
                using (var brush = new SolidBrush(this.settings.resourceSettings.colorPool[e.Index]))
                    e.Graphics.FillRectangle(brush, Rectangle.Inflate(e.Bounds, -2, -2));
        }

        private void UpdateImproveVisibilityCheckboxEnabledState()
        {
            // Same rule as in LoadPropertiesHelp; it must be kept in step with that copy.
            if ((curveSettings.FillStyle == FillStyle.None) && ((curveSettings.CurveStyle == CurveStyle.Curve) || (curveSettings.CurveStyle == CurveStyle.Different)))
                this.improveVisibiltyCheckbox.Enabled = true;
            else
                this.improveVisibiltyCheckbox.Enabled = false;
        }

        public void ApplyToPreferences()
        {
            // Builds a throwaway curve with a new Guid and fresh Ab/Ac settings, so the current
            // page values reach the registry without altering the live view's curve list.
            CycleCurveSettings settings = new CycleCurveSettings(Guid.NewGuid());
            SaveTo(new AbSettings(info.ViewMode), new AcSettings(info.ViewMode), settings, true);
        }

        public bool CanApplyToPreferences()
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlCurveCycle));
            this.gbSignals = new GroupBox();
            this.lblDataRateValue = new Label();
            this.lblDataRate = new Label();
            this.tbData = new TextBox();
            this.lblDataSource = new Label();
            this.gbVisuals = new GroupBox();
            this.improveVisibiltyCheckbox = new CheckBox();
            this.comboFill = new ComboBox();
            this.label10 = new Label();
            this.comboColor = new ComboBox();
            this.label12 = new Label();
            this.comboStyle = new ComboBox();
            this.label13 = new Label();
            this.gbSignals.SuspendLayout();
            this.gbVisuals.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSignals
            // 
            resources.ApplyResources(this.gbSignals, "gbSignals");
            this.gbSignals.Controls.Add(this.lblDataRateValue);
            this.gbSignals.Controls.Add(this.lblDataRate);
            this.gbSignals.Controls.Add(this.tbData);
            this.gbSignals.Controls.Add(this.lblDataSource);
            this.gbSignals.Name = "gbSignals";
            this.gbSignals.TabStop = false;
            // 
            // lblDataRateValue
            // 
            resources.ApplyResources(this.lblDataRateValue, "lblDataRateValue");
            this.lblDataRateValue.Name = "lblDataRateValue";
            // 
            // lblDataRate
            // 
            resources.ApplyResources(this.lblDataRate, "lblDataRate");
            this.lblDataRate.Name = "lblDataRate";
            // 
            // tbData
            // 
            resources.ApplyResources(this.tbData, "tbData");
            this.tbData.Name = "tbData";
            // 
            // lblDataSource
            // 
            resources.ApplyResources(this.lblDataSource, "lblDataSource");
            this.lblDataSource.Name = "lblDataSource";
            // 
            // gbVisuals
            // 
            resources.ApplyResources(this.gbVisuals, "gbVisuals");
            this.gbVisuals.Controls.Add(this.improveVisibiltyCheckbox);
            this.gbVisuals.Controls.Add(this.comboFill);
            this.gbVisuals.Controls.Add(this.label10);
            this.gbVisuals.Controls.Add(this.comboColor);
            this.gbVisuals.Controls.Add(this.label12);
            this.gbVisuals.Controls.Add(this.comboStyle);
            this.gbVisuals.Controls.Add(this.label13);
            this.gbVisuals.Name = "gbVisuals";
            this.gbVisuals.TabStop = false;
            // 
            // improveVisibiltyCheckbox
            // 
            resources.ApplyResources(this.improveVisibiltyCheckbox, "improveVisibiltyCheckbox");
            this.improveVisibiltyCheckbox.Name = "improveVisibiltyCheckbox";
            this.improveVisibiltyCheckbox.UseVisualStyleBackColor = true;
            // 
            // comboFill
            // 
            this.comboFill.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboFill.FormattingEnabled = true;
            this.comboFill.Items.AddRange(new object[] {
                resources.GetString("comboFill.Items"),
                resources.GetString("comboFill.Items1"),
                resources.GetString("comboFill.Items2")});
            resources.ApplyResources(this.comboFill, "comboFill");
            this.comboFill.Name = "comboFill";
            this.comboFill.SelectedIndexChanged += new EventHandler(this.comboFill_SelectedIndexChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // comboColor
            // 
            this.comboColor.DrawMode = DrawMode.OwnerDrawFixed;
            this.comboColor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboColor.FormattingEnabled = true;
            resources.ApplyResources(this.comboColor, "comboColor");
            this.comboColor.Name = "comboColor";
            this.comboColor.DrawItem += new DrawItemEventHandler(this.comboColor_DrawItem);
            this.comboColor.SelectedIndexChanged += new EventHandler(this.comboColor_SelectedIndexChanged);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // comboStyle
            // 
            this.comboStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboStyle.FormattingEnabled = true;
            this.comboStyle.Items.AddRange(new object[] {
                resources.GetString("comboStyle.Items"),
                resources.GetString("comboStyle.Items1"),
                resources.GetString("comboStyle.Items2"),
                resources.GetString("comboStyle.Items3")});
            resources.ApplyResources(this.comboStyle, "comboStyle");
            this.comboStyle.Name = "comboStyle";
            this.comboStyle.SelectedIndexChanged += new EventHandler(this.comboStyle_SelectedIndexChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // ControlCurveCycle
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbVisuals);
            this.Controls.Add(this.gbSignals);
            this.Name = "ControlCurveCycle";
            this.gbSignals.ResumeLayout(false);
            this.gbSignals.PerformLayout();
            this.gbVisuals.ResumeLayout(false);
            this.gbVisuals.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// The private constructor leaves the static Get overloads as the only way to create one; each
    /// sets Preferences after GetInfo fills the other fields.
    /// </summary>
    public class ControlDialogInfo
    {
        public bool Offline;
        public bool Plr;
        public IViewHost3 Host;
        public FFTView.ViewMode ViewMode;
        public bool Preferences;

        private ControlDialogInfo(){ }

        public static ControlDialogInfo Get(Manager m, bool bPreferences)
        {
            ControlDialogInfo result = GetInfo(m.View);
            result.Preferences = bPreferences;
            return result;
        }

        public static ControlDialogInfo Get(SlaveManagerBase m, bool bPreferences)
        {
            // A slave manager resolves its view through AllSlavesManager.
            ControlDialogInfo result = GetInfo(m.AllSlavesManager.View);
            result.Preferences = bPreferences;
            return result;
        }

        public static ControlDialogInfo Get(FFTView view, bool bPreferences)
        {
            ControlDialogInfo result = GetInfo(view);
            result.Preferences = bPreferences;
            return result;
        }

        public static ControlDialogInfo Get(bool bPlr, IViewHost3 host, FFTView.ViewMode mode, bool bOffline, bool bPreferences)
        {
            ControlDialogInfo result = GetInfo(bPlr, host, mode, bOffline);
            result.Preferences = bPreferences;
            return result;
        }

        private static ControlDialogInfo GetInfo(FFTView v)
        {
            return GetInfo(v.Plr, v.ViewHost3, v.Mode, v.OfflineHost);
        }

        private static ControlDialogInfo GetInfo(bool bPlr, IViewHost3 host, FFTView.ViewMode mode, bool bOffline)
        {
            return new ControlDialogInfo { Plr = bPlr, Host = host, ViewMode = mode, Offline = bOffline };
        }
    }
}
