/*
 * Edits a trigger line of type 4, which pairs a harmonic signal with a named limit profile from
 * the panel's PQU configuration. The signal picker gets filters that accept only analog signals
 * and output modules. Choosing a signal writes it to the line first, because the profile defaults,
 * the harmonic order and the relative-or-absolute check all read the signal back from
 * m_triggerLine.m_szTriggerVariable. The profile combo is owner-drawn to mark profiles whose type
 * fits the signal, an ErrorProvider flags mismatches or missing profiles, and a link opens the
 * profile dialog. m_boRefreshing blocks write-back while SetTriggerLine loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Data;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.Expressions.Functions;

namespace qualelia.Client
{
    class TriggerHarmonicLevelControl : UserControl, ITriggerView
    {
        private SignalCustomCombo sourceCombo;
        private TriggerPanel m_panel;
        private bool m_boRefreshing;
        private TriggerLines m_triggerLine;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelSignal;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox cbSourceDummy;
        private System.Windows.Forms.Label lbUnit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lbLevel;
        private System.Windows.Forms.Label lbHarmonic;
        private System.Windows.Forms.Label lbLimitProfile;
        private System.Windows.Forms.Label lbHarmonicValue;
        private System.Windows.Forms.ComboBox comboLimitProfile;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.LinkLabel configureProfilesLinkLabel;

        /// <summary>
        /// Used to pick a default profile when the line's signal does not resolve to an analog
        /// signal; in that case relative profiles are preferred.
        /// </summary>
        private static bool defaultIsRelative = true;

        /// <summary>
        /// The profile combo is made a drop-down list so that only names in Items can be chosen,
        /// and owner drawing lets each entry be colored by whether it fits the selected signal.
        /// </summary>
        public TriggerHarmonicLevelControl(TriggerPanel panel)
        {
            InitializeComponent();
            m_panel = panel;
            sourceCombo = SignalCustomCombo.Create(cbSourceDummy);
            sourceCombo.IoConfig = panel.CurrentIO;
            sourceCombo.ValueChanged += Source_ValueChanged;
            sourceCombo.FilterSignal = FilterSignal;
            sourceCombo.FilterModule = FilterModule;

            comboLimitProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            comboLimitProfile.SelectedValueChanged += ComboLimitProfile_ValueChanged;
            InitLimitProfileNames();

            comboLimitProfile.DrawMode = DrawMode.OwnerDrawFixed;
            comboLimitProfile.DrawItem += ComboLimitProfile_DrawItem;

            pictureBox1.Image = IOManagerResources.IOBLID;

            InitUnassignedEntry();
        }

        /// <summary>
        /// While the list is closed, every entry is drawn in ControlText. When dropped down, a
        /// matching profile is light green when selected or focused and otherwise in the
        /// unconnected-signal color, and a mismatch is drawn in ControlLight only when selected or
        /// focused. A profile matches when it exists, the signal was found, and the signal's
        /// relativity equals the profile's Relative type.
        /// </summary>
        private void ComboLimitProfile_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (comboLimitProfile.DroppedDown)
                e.DrawBackground();

            Font font = e.Font;
            Color foreColor = System.Drawing.SystemColors.ControlText;
            int index = e.Index;
            // Index is -1 when there is no item to draw.
            if (index < 0 || index >= comboLimitProfile.Items.Count)
                return;

            string item = comboLimitProfile.Items[index] as string;
            if (item == null)
                return;

            PQULimitProfile limitProfile = GetLimitProfile(item);
            bool found;
            bool isRelative = GetIsHarmonicRelative(out found);
            bool isValid = found && limitProfile != null && isRelative == (limitProfile.type == cytaRio.Shared.PQU.PQULimitProfileType.Relative);

            if (comboLimitProfile.DroppedDown)
            {
                if (isValid)
                {
                    if ((e.State & DrawItemState.Focus) == DrawItemState.Focus || (e.State & DrawItemState.Selected) == DrawItemState.Selected)
                        foreColor = Color.LightGreen;
                    else
                        foreColor = PrjData.SIGNAL_UNCONNECTED_COLOR;
                }
                else if ((e.State & DrawItemState.Focus) == DrawItemState.Focus || (e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    foreColor = SystemColors.ControlLight;
            }
            using (var brush = new SolidBrush(foreColor))
                e.Graphics.DrawString(item, font, brush, e.Bounds);

            if (comboLimitProfile.DroppedDown && isValid)
                e.DrawFocusRectangle();
        }

        /// <summary>
        /// Rebuilds the entries from the profile dictionary's keys. Clearing also drops the current
        /// selection, so callers reselect afterwards.
        /// </summary>
        private void InitLimitProfileNames()
        {
            comboLimitProfile.Items.Clear();
            foreach (KeyValuePair<string, PQULimitProfile> kvp in m_panel.PQUConfig.LimitProfiles.Profiles)
                comboLimitProfile.Items.Add(kvp.Key);
        }

        /// <summary>
        /// Adds the name without checking for it; SelectProfile calls this only after finding no
        /// entry with that name.
        /// </summary>
        private void AddLimitNameIfNotExists(string name)
        {
            comboLimitProfile.Items.Add(name);
        }

        /// <summary>
        /// Order matters: m_triggerLine must be set before the profile lookups, because they all
        /// read the signal from it. An empty stored profile name falls back to the default profile
        /// for the signal's relative type.
        /// </summary>
        public void SetTriggerLine(TriggerLines m_line)
        {
            m_boRefreshing = true;
            m_triggerLine = m_line;
            sourceCombo.Value = SignalId.Parse(m_line.m_szTriggerVariable);
            string szProfileName = GetProfileNameFromTriggerLine(m_line);
            if (String.IsNullOrEmpty(szProfileName))
                szProfileName = GetDefaultProfileNameForSignal();
            SelectProfile(szProfileName);
            UpdateLevel();
            UpdateValueHintsTriggerLine();
            m_boRefreshing = false;
        }

        /// <summary>
        /// Stores the selected profile name in slot 0 and the harmonic order as text in slot 1,
        /// e.g. "-1" when the signal is not a harmonic one.
        /// </summary>
        public void UpdateRTELine()
        {
            if (m_triggerLine == null)
                return;

            m_triggerLine.m_triggerType = 4;
            m_triggerLine.m_szTriggerVariable = sourceCombo.Value.ToString();
            m_triggerLine.m_szTriggerData[0] = GetProfileName();
            m_triggerLine.m_szTriggerData[1] = GetHarmonicNumber().ToString();

            m_triggerLine.UpdateListView();
        }

        /// <summary>
        /// Resolves the line's stored variable name in the PQU configuration. Returns null when no
        /// line is set or when the result is not a PQUAnalogSignal.
        /// </summary>
        private PQUAnalogSignal GetAnalogSignal()
        {
            if (m_triggerLine == null)
                return null;

            PQUAnalogSignal analogFunc = m_panel.PQUConfig.GetUnitOrSignalValueType(m_triggerLine.m_szTriggerVariable) as PQUAnalogSignal;
            if (analogFunc == null)
                return null;

            return analogFunc;
        }

        private PQUAnalogSignal GetAnalogSignal(string signalName)
        {
            if (m_triggerLine == null)
                return null;

            PQUAnalogSignal analogFunc = m_panel.PQUConfig.GetUnitOrSignalValueType(signalName) as PQUAnalogSignal;
            if (analogFunc == null)
                return null;

            return analogFunc;
        }

        private int GetHarmonicNumber()
        {
            if (m_triggerLine == null)
                return -1;

            return GetHarmonicNumber(m_triggerLine.m_szTriggerVariable, m_panel.PQUConfig);
        }

        /// <summary>
        /// Returns -1 for a signal that is not analog or not harmonic; otherwise returns the
        /// signal's Order.
        /// </summary>
        public static int GetHarmonicNumber(string signalName, PQUConfig config)
        {
            PQUAnalogSignal analogSignal = config.GetUnitOrSignalValueType(signalName) as PQUAnalogSignal;
            if (analogSignal == null)
                return -1;

            if (PQUFunctions.IsHarmonic(analogSignal.function))
                return analogSignal.Order;

            return -1;
        }

        /// <summary>
        /// Returns the default only for an empty data array. An empty first slot yields
        /// String.Empty, and SetTriggerLine then applies the same default itself.
        /// </summary>
        private string GetProfileNameFromTriggerLine(TriggerLines line)
        {
            string defaultName = GetDefaultProfileNameForSignal();
            string[] triggerData = line.m_szTriggerData;
            if (triggerData.Length < 1)
                return defaultName;

            if (!String.IsNullOrEmpty(triggerData[0]))
                return triggerData[0];

            return String.Empty;
        }

        private string GetDefaultProfileNameForSignal()
        {
            bool found;
            bool isRelative = GetIsHarmonicRelative(out found);
            if (found)
                return GetDefaultProfileName(isRelative);

            return GetDefaultProfileName(defaultIsRelative);
        }

        /// <summary>
        /// Relative means one of the two relative harmonic functions; any other analog function
        /// counts as absolute. found stays false when the line's signal does not resolve to an
        /// analog signal.
        /// </summary>
        private bool GetIsHarmonicRelative(out bool found)
        {
            found = false;
            PQUAnalogSignal analogSignal = GetAnalogSignal();
            if (analogSignal == null)
                return false;

            cytaRio.Shared.PQU.PQUAnalogSignalFunction function = analogSignal.function;
            bool isRelative = function == cytaRio.Shared.PQU.PQUAnalogSignalFunction.HarmonicsVoltageRelative
                || function == cytaRio.Shared.PQU.PQUAnalogSignalFunction.HarmonicsCurrentRelative;
            found = true;
            return isRelative;
        }

        /// <summary>
        /// For relative, DefaultRelativeProfileName wins if that profile exists. Otherwise the
        /// first profile with the wanted type, in the dictionary's enumeration order, is taken, and
        /// String.Empty is returned when none has that type.
        /// </summary>
        private string GetDefaultProfileName(bool isRelative)
        {
            if (isRelative)
            {
                string defaultName = PQULimitProfile.DefaultRelativeProfileName;
                if (m_panel.PQUConfig.LimitProfiles.Profiles.ContainsKey(defaultName))
                    return defaultName;
            }

            foreach (KeyValuePair<string, PQULimitProfile> kv in m_panel.PQUConfig.LimitProfiles.Profiles)
            {
                if ((kv.Value.type == cytaRio.Shared.PQU.PQULimitProfileType.Relative) == isRelative)
                    return kv.Key;
            }

            return String.Empty;
        }

        private string GetProfileName()
        {
            string name = comboLimitProfile.SelectedItem as string;
            if (name != null)
                return name;

            return String.Empty;
        }

        private PQULimitProfile GetLimitProfile()
        {
            string limitProfileName = GetProfileName();
            return GetLimitProfile(limitProfileName);
        }

        /// <summary>
        /// Linear scan with exact, case-sensitive key comparison; returns null when no profile has
        /// the name, including an empty name.
        /// </summary>
        private PQULimitProfile GetLimitProfile(string name)
        {
            foreach (KeyValuePair<string, PQULimitProfile> kv in m_panel.PQUConfig.LimitProfiles.Profiles)
            {
                if (kv.Key == name)
                    return kv.Value;
            }

            return null;
        }

        /// <summary>
        /// Reloads the names first so that profiles added or removed elsewhere show up. A name that
        /// is not in the configuration, such as a deleted profile or an empty default, is still
        /// added as an entry and selected so the line keeps its value, and only in that case is the
        /// error hint refreshed here. Setting SelectedItem raises SelectedValueChanged, which
        /// writes the line unless refreshing.
        /// </summary>
        private void SelectProfile(string name)
        {
            InitLimitProfileNames();
            foreach (object item in comboLimitProfile.Items)
            {
                string profileName = item as string;
                if (profileName == name)
                {
                    comboLimitProfile.SelectedItem = name;
                    return;
                }
            }

            AddLimitNameIfNotExists(name);
            comboLimitProfile.SelectedItem = name;
            UpdateValueHintsTriggerLine();
        }

        /// <summary>
        /// Returns -1 when there is no analog signal, no selected profile or no limits. Otherwise
        /// returns the limit for the signal's harmonic order, which is itself -1 for a non-harmonic
        /// signal.
        /// </summary>
        private double GetHarmonicLimit()
        {
            if (GetAnalogSignal() == null)
                return -1;

            PQULimitProfile limitProfile = GetLimitProfile();
            if (limitProfile == null)
                return -1;
            PQUHarmonicLimits harmonicLimits = limitProfile.limits;
            if (harmonicLimits != null)
            {
                int harmonicNumber = GetHarmonicNumber();
                return harmonicLimits.GetValue(harmonicNumber);
            }

            return -1;
        }

        #region GuiRelated
        /// <summary>
        /// validSettingFound is set once an error message has been assigned, so the error is
        /// cleared only when neither the missing-profile case nor the type-mismatch case applies. A
        /// signal that does not resolve skips the mismatch check.
        /// </summary>
        public void UpdateValueHintsTriggerLine()
        {
            // Guards against calls made after the combo has been disposed.
            if (comboLimitProfile == null || comboLimitProfile.IsDisposed)
                return;

            bool validSettingFound = false;
            PQULimitProfile limitProfile = GetLimitProfile();
            if (limitProfile == null)
            {
                validSettingFound = true;
                errorProvider1.SetError(comboLimitProfile, IOManagerResources.TriggerHarmonicLevelIdfnkNotFoundError);
            }
            else
            {
                bool found;
                bool isRelative = GetIsHarmonicRelative(out found);
                if (found && (limitProfile.type == cytaRio.Shared.PQU.PQULimitProfileType.Relative) != isRelative)
                {
                    validSettingFound = true;
                    errorProvider1.SetError(comboLimitProfile, isRelative
                        ? IOManagerResources.TriggerHarmonicLevelAbsoluteProfileWithRelativeSignalError 
                        : IOManagerResources.TriggerHarmonicLevelRelativeProfileWithAbsoluteSignalError);
                }
            }
            if (!validSettingFound)
            {
                errorProvider1.SetError(comboLimitProfile, string.Empty);
            }
        }
        #endregion

        #region Links
        /// <summary>
        /// Sets up the link in code, with the whole text as the clickable area.
        /// </summary>
        public void InitUnassignedEntry()
        {
            configureProfilesLinkLabel.AutoSize = true;
            configureProfilesLinkLabel.ImeMode = ImeMode.NoControl;
            configureProfilesLinkLabel.Text = IOManagerResources.TriggerTurnOnLinkLabel;
            configureProfilesLinkLabel.LinkArea = new LinkArea(0, configureProfilesLinkLabel.Text.Length);
            configureProfilesLinkLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
            configureProfilesLinkLabel.TabIndex = 0;
            configureProfilesLinkLabel.TabStop = true;
            configureProfilesLinkLabel.UseCompatibleTextRendering = true;
            configureProfilesLinkLabel.LinkClicked += ConfigureProfilesLinkLabel_LinkClicked;
        }

        /// <summary>
        /// The name is read before SelectProfile clears the entries, so the prior selection
        /// survives the reload even if the dialog deleted that profile.
        /// </summary>
        private void ConfigureProfilesLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_panel == null || m_panel.PQUConfig == null)
                return;
            PQUConfigureLimitProfiles dlg = new PQUConfigureLimitProfiles(m_panel.PQUConfig.LimitProfiles, false, null);
            dlg.StartPosition = FormStartPosition.CenterParent;
            dlg.ShowDialog(this);
            dlg.Dispose();
            SelectProfile(GetProfileName());
        }
        #endregion

        #region Events
        public void UpdateIoConfig(CIoConfig icfg)
        {
            sourceCombo.IoConfig = null;
            sourceCombo.IoConfig = icfg;
        }

        /// <summary>
        /// DataChanged must run first so that m_triggerLine holds the new signal before the
        /// profile, level and hints are recomputed from it. SelectProfile keeps the chosen profile
        /// name here rather than picking a new default.
        /// </summary>
        private void Source_ValueChanged(object sender, CustomCombo.EventArgsValueChanged e)
        {
            DataChanged(sender, e);
            SelectProfile(GetProfileName());
            UpdateLevel();
            UpdateValueHintsTriggerLine();
        }

        /// <summary>
        /// Besides writing the line, refreshes the displayed limit and the error hint for the new
        /// profile. While refreshing, all of this is skipped, since SetTriggerLine updates them
        /// itself.
        /// </summary>
        private void ComboLimitProfile_ValueChanged(object sender, EventArgs e)
        {
            if (m_boRefreshing)
                return;
            UpdateRTELine();
            m_panel.ValuesChanged();
            UpdateLevel();
            UpdateValueHintsTriggerLine();
        }

        /// <summary>
        /// Unlike the other handlers, this one also does nothing when no line has been set.
        /// </summary>
        private void DataChanged(object sender, EventArgs e)
        {
            if (m_boRefreshing || m_triggerLine == null)
                return;
            UpdateRTELine();
            m_panel.ValuesChanged();
        }

        /// <summary>
        /// Formats with four decimals, e.g. 3.5 becomes "3.5000"; the current culture decides the
        /// separator.
        /// </summary>
        private string GetTooltip(double value)
        {
            return value.ToString("f4");
        }

        /// <summary>
        /// A limit of zero or below, including the -1 failure value, shows the not-available text
        /// and hides the unit label. The harmonic order is left blank when it is negative.
        /// </summary>
        private void UpdateLevel()
        {
            double level = GetHarmonicLimit();
            bool visible = level > 0;
            if (visible)
                lbLevel.Text = GetTooltip(level);
            else
                lbLevel.Text = IOManagerResources.TriggerHarmonicLevelLimitNA;

            int harmonicNumber = GetHarmonicNumber();
            lbHarmonicValue.Text = harmonicNumber < 0 ? String.Empty : harmonicNumber.ToString();

            PQULimitProfile limitProfile = GetLimitProfile();
            // % symbol only displayed if level is loaded > 0
            string lbUnitText = String.Empty;
            // The percent sign applies only to relative profiles that have limits.
            if (limitProfile != null && limitProfile.limits != null && limitProfile.type == cytaRio.Shared.PQU.PQULimitProfileType.Relative)
                lbUnitText = "%";

            lbUnit.Text = lbUnitText;
            lbUnit.Visible = visible;
        }
        #endregion

        #region IoConfig
        /// <summary>
        /// Keeps only signals that the PQU configuration resolves to a PQUAnalogSignal whose
        /// function PQUFunctions.IsAnalog accepts.
        /// </summary>
        private bool FilterSignal(CSignal filteredSig)
        {
            PQUAnalogSignal analogSignal = m_panel.PQUConfig.GetSignalFromId(filteredSig.Id) as PQUAnalogSignal;
            if (analogSignal == null)
                return false;
            return PQUFunctions.IsAnalog(analogSignal.function);
        }

        /// <summary>
        /// Keeps only modules that the configuration maps to a PQUModule reporting IsOutput.
        /// </summary>
        private bool FilterModule(CModule m)
        {
            CModuleLegacy tc = m_panel.PQUConfig.GetModuleFromId(m.ModuleNr);
            if (tc == null)
                return false;

            PQUModule module = tc as PQUModule;
            if (module == null)
                return false;

            return module.IsOutput();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerHarmonicLevelControl));
            this.labelSignal = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbSourceDummy = new System.Windows.Forms.ComboBox();
            this.lbUnit = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lbLevel = new System.Windows.Forms.Label();
            this.lbHarmonic = new System.Windows.Forms.Label();
            this.lbLimitProfile = new System.Windows.Forms.Label();
            this.lbHarmonicValue = new System.Windows.Forms.Label();
            this.comboLimitProfile = new System.Windows.Forms.ComboBox();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.configureProfilesLinkLabel = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelSignal
            // 
            resources.ApplyResources(this.labelSignal, "labelSignal");
            this.labelSignal.Name = "labelSignal";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Name = "label3";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // cbSourceDummy
            // 
            resources.ApplyResources(this.cbSourceDummy, "cbSourceDummy");
            this.cbSourceDummy.FormattingEnabled = true;
            this.cbSourceDummy.Name = "cbSourceDummy";
            // 
            // lbUnit
            // 
            resources.ApplyResources(this.lbUnit, "lbUnit");
            this.lbUnit.Name = "lbUnit";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // lbLevel
            // 
            resources.ApplyResources(this.lbLevel, "lbLevel");
            this.lbLevel.Name = "lbLevel";
            // 
            // lbHarmonic
            // 
            resources.ApplyResources(this.lbHarmonic, "lbHarmonic");
            this.lbHarmonic.Name = "lbHarmonic";
            // 
            // lbLimitProfile
            // 
            resources.ApplyResources(this.lbLimitProfile, "lbLimitProfile");
            this.lbLimitProfile.Name = "lbLimitProfile";
            // 
            // lbHarmonicValue
            // 
            resources.ApplyResources(this.lbHarmonicValue, "lbHarmonicValue");
            this.lbHarmonicValue.Name = "lbHarmonicValue";
            // 
            // comboLimitProfile
            // 
            this.comboLimitProfile.FormattingEnabled = true;
            resources.ApplyResources(this.comboLimitProfile, "comboLimitProfile");
            this.comboLimitProfile.Name = "comboLimitProfile";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // configureProfilesLinkLabel
            // 
            resources.ApplyResources(this.configureProfilesLinkLabel, "configureProfilesLinkLabel");
            this.configureProfilesLinkLabel.Name = "configureProfilesLinkLabel";
            this.configureProfilesLinkLabel.TabStop = true;
            // 
            // TriggerHarmonicLevelControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.configureProfilesLinkLabel);
            this.Controls.Add(this.comboLimitProfile);
            this.Controls.Add(this.lbLevel);
            this.Controls.Add(this.lbUnit);
            this.Controls.Add(this.lbLimitProfile);
            this.Controls.Add(this.lbHarmonicValue);
            this.Controls.Add(this.lbHarmonic);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.labelSignal);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cbSourceDummy);
            this.Name = "TriggerHarmonicLevelControl";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
