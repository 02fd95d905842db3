/*
 * Keeps the column visibility and automatic sorting choices for the spectrum band and spectrum
 * combination tables, and moves them between objects, XML and the profile store behind Profiler.
 * The band and combination managers each create their wrapper control first, then push settings
 * into the inner table control as a clone, so callers never hold the stored instance. Data, focus
 * and height requests pass straight through the wrapper to the table control. The time table
 * manager uses plain TableSettings, ignores what it is given on apply and persists nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using qualelia.View.Utility;  // XmlHelper
using DevExpress.XtraGrid;
using qualelia.Controls;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Holds per-column visibility for the band table plus an automatic sort flag, column and
    /// direction, and copies them to and from XML and the SpectrumTable profile section.
    /// </summary>
    public class SpectrumBandTableSettings : TableSettings
    {
        // setting the default values
        public bool ShowBandNameCol = true;
        public bool ShowCenterCol = true;
        public bool ShowDeltaCol = true;
        /// <summary>
        /// ShowLowCol and ShowUppCol have no initializer and start false, so a default instance
        /// shows the Center and Delta columns rather than Low and Upp.
        /// </summary>
        public bool ShowLowCol;
        public bool ShowUppCol;
        public bool ShowPeakCol = true;
        public bool ShowPeakFreqCol = true;
        public bool ShowRMSCol = true;
        public bool ShowPeakAlertCol =  true;
        public bool ShowPeakAlarmCol = true;
        public bool ShowRMSAlertCol =  true;
        public bool ShowRMSAlarmCol = true;
        public bool ShowEnabledCol =  true;
        public bool ShowCollapsedCol = true;
        public bool ShowBandNumber = true;
        /// <summary>
        /// AutoSortColumn and AutoSortOrder start at enum value zero, which is also the fallback
        /// the first profile read receives.
        /// </summary>
        public bool AutoSort = false;
        public SpectrumBandTableColumn AutoSortColumn;
        public SortOrder AutoSortOrder;

        /// <summary>
        /// Starts from the field defaults and then overrides only the three sort fields from the
        /// profile; column flags stay at their defaults until LoadFromRegistry or LoadFromXml runs.
        /// </summary>
        public SpectrumBandTableSettings(FFTView.ViewMode mode) : base(mode)
        {
            LoadSortingFromRegistry();
        }

        /// <summary>
        /// Skips the profile read entirely and makes the two limit styles exclusive: centerMode
        /// true shows Center and Delta and hides Low and Upp, false does the reverse. The sort
        /// fields keep their zero defaults.
        /// </summary>
        public SpectrumBandTableSettings(FFTView.ViewMode mode, bool centerMode) : base(mode)
        {
            ShowCenterCol = centerMode;
            ShowDeltaCol = centerMode;
            ShowLowCol = !centerMode;
            ShowUppCol = !centerMode;
        }

        /// <summary>
        /// Builds through the one-argument constructor, so the profile is read for sorting, but the
        /// object initializer runs afterwards and the copied AutoSort, AutoSortColumn and
        /// AutoSortOrder replace those values. A field added to the class must be added here too or
        /// clones lose it.
        /// </summary>
        public override TableSettings Clone()
        {
            var bandTableSettings = new SpectrumBandTableSettings(Mode)
            {
                ShowBandNameCol = ShowBandNameCol,
                ShowBandNumber = ShowBandNumber,
                ShowCenterCol = ShowCenterCol,
                ShowDeltaCol = ShowDeltaCol,
                ShowLowCol = ShowLowCol,
                ShowUppCol = ShowUppCol,
                ShowCollapsedCol = ShowCollapsedCol,
                ShowEnabledCol = ShowEnabledCol,
                ShowPeakAlarmCol = ShowPeakAlarmCol,
                ShowPeakAlertCol = ShowPeakAlertCol,
                ShowRMSAlarmCol = ShowRMSAlarmCol,
                ShowRMSAlertCol = ShowRMSAlertCol,
                ShowRMSCol = ShowRMSCol,
                ShowPeakFreqCol = ShowPeakFreqCol,
                ShowPeakCol = ShowPeakCol,
                AutoSort = AutoSort,
                AutoSortColumn = AutoSortColumn,
                AutoSortOrder = AutoSortOrder
            };

            return bandTableSettings;
        }

        /// <summary>
        /// Defaults come from a fresh instance that already carries the profile's sort values, and
        /// each XmlHelper call receives the current value as its fallback argument. If the passed
        /// node has no SpectrumTableSettings child, those defaults are returned unchanged; the node
        /// itself must not be null, since its indexer is called.
        /// </summary>
        public static SpectrumBandTableSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            var sTSs = new SpectrumBandTableSettings(mode);
            node = node["SpectrumTableSettings"];

            if (node != null)
            {
                sTSs.ShowBandNameCol = XmlHelper.LoadElementBool(node, "ShowBandNameCol", sTSs.ShowBandNameCol);
                sTSs.ShowCenterCol = XmlHelper.LoadElementBool(node, "ShowCenterCol", sTSs.ShowCenterCol);
                sTSs.ShowDeltaCol = XmlHelper.LoadElementBool(node, "ShowDeltaCol", sTSs.ShowDeltaCol);
                sTSs.ShowLowCol = XmlHelper.LoadElementBool(node, "ShowLowCol", sTSs.ShowLowCol);
                sTSs.ShowUppCol = XmlHelper.LoadElementBool(node, "ShowUppCol", sTSs.ShowUppCol);
                sTSs.ShowCollapsedCol = XmlHelper.LoadElementBool(node, "ShowCollapsedCol", sTSs.ShowCollapsedCol);
                sTSs.ShowEnabledCol = XmlHelper.LoadElementBool(node, "ShowEnabledCol", sTSs.ShowEnabledCol);
                sTSs.ShowPeakAlarmCol = XmlHelper.LoadElementBool(node, "ShowPeakAlarmCol", sTSs.ShowPeakAlarmCol);
                sTSs.ShowPeakAlertCol = XmlHelper.LoadElementBool(node, "ShowPeakAlertCol", sTSs.ShowPeakAlertCol);
                sTSs.ShowRMSAlarmCol = XmlHelper.LoadElementBool(node, "ShowRMSAlarmCol", sTSs.ShowRMSAlarmCol);
                sTSs.ShowRMSAlertCol = XmlHelper.LoadElementBool(node, "ShowRMSAlertCol", sTSs.ShowRMSAlertCol);
                sTSs.ShowRMSCol = XmlHelper.LoadElementBool(node, "ShowRMSCol", sTSs.ShowRMSCol);
                sTSs.ShowPeakFreqCol = XmlHelper.LoadElementBool(node, "ShowPeakFreqCol", sTSs.ShowPeakFreqCol);
                sTSs.ShowPeakCol = XmlHelper.LoadElementBool(node, "ShowPeakCol", sTSs.ShowPeakCol);
                sTSs.ShowBandNumber = XmlHelper.LoadElementBool(node, "ShowBandNumber", sTSs.ShowBandNumber);
                sTSs.AutoSort = XmlHelper.LoadElementBool(node, "AutoSort", sTSs.AutoSort);
                // The stored integer is cast back to the enum without a check, so any number
                // becomes an AutoSortColumn value even when the enum names no member for it.
                sTSs.AutoSortColumn = (SpectrumBandTableColumn)XmlHelper.LoadElementInt(node, "AutoSortColumn", (int)sTSs.AutoSortColumn);
                sTSs.AutoSortOrder = (SortOrder)XmlHelper.LoadElementInt(node, "AutoSortOrder", (int)sTSs.AutoSortOrder);
            }

            return sTSs;
        }

        /// <summary>
        /// Writes one SpectrumTableSettings element whose child names match the ones LoadFromXml
        /// looks up; renaming one side alone makes that value fall back on load. Enums are stored
        /// as their integer values.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("SpectrumTableSettings");

            XmlHelper.AddElement(xmlOut, "ShowBandNameCol", ShowBandNameCol);
            XmlHelper.AddElement(xmlOut, "ShowCenterCol", ShowCenterCol);
            XmlHelper.AddElement(xmlOut, "ShowDeltaCol", ShowDeltaCol);
            XmlHelper.AddElement(xmlOut, "ShowLowCol", ShowLowCol);
            XmlHelper.AddElement(xmlOut, "ShowUppCol", ShowUppCol);
            XmlHelper.AddElement(xmlOut, "ShowCollapsedCol", ShowCollapsedCol);
            XmlHelper.AddElement(xmlOut, "ShowEnabledCol", ShowEnabledCol);
            XmlHelper.AddElement(xmlOut, "ShowPeakAlarmCol", ShowPeakAlarmCol);
            XmlHelper.AddElement(xmlOut, "ShowPeakAlertCol", ShowPeakAlertCol);
            XmlHelper.AddElement(xmlOut, "ShowRMSAlarmCol", ShowRMSAlarmCol);
            XmlHelper.AddElement(xmlOut, "ShowRMSAlertCol", ShowRMSAlertCol);
            XmlHelper.AddElement(xmlOut, "ShowRMSCol", ShowRMSCol);
            XmlHelper.AddElement(xmlOut, "ShowPeakFreqCol", ShowPeakFreqCol);
            XmlHelper.AddElement(xmlOut, "ShowPeakCol", ShowPeakCol);
            XmlHelper.AddElement(xmlOut, "ShowBandNumber", ShowBandNumber);
            XmlHelper.AddElement(xmlOut, "AutoSort", AutoSort);
            XmlHelper.AddElement(xmlOut, "AutoSortColumn", (int)AutoSortColumn);
            XmlHelper.AddElement(xmlOut, "AutoSortOrder", (int)AutoSortOrder);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Writes every column flag to the SpectrumTable section and finishes with the sort values,
        /// so one call persists the whole state.
        /// </summary>
        public override void SaveToRegistry()
        {
            Profiler.WriteProfileBool(section, "ShowBandNameCol", ShowBandNameCol);
            Profiler.WriteProfileBool(section, "ShowCenterCol", ShowCenterCol);
            Profiler.WriteProfileBool(section, "ShowDeltaCol", ShowDeltaCol);
            Profiler.WriteProfileBool(section, "ShowLowCol", ShowLowCol);
            Profiler.WriteProfileBool(section, "ShowUppCol", ShowUppCol);
            Profiler.WriteProfileBool(section, "ShowCollapsedCol", ShowCollapsedCol);
            Profiler.WriteProfileBool(section, "ShowEnabledCol", ShowEnabledCol);
            Profiler.WriteProfileBool(section, "ShowPeakAlarmCol", ShowPeakAlarmCol);
            Profiler.WriteProfileBool(section, "ShowPeakAlertCol", ShowPeakAlertCol);
            Profiler.WriteProfileBool(section, "ShowRMSAlarmCol", ShowRMSAlarmCol);
            Profiler.WriteProfileBool(section, "ShowRMSAlertCol", ShowRMSAlertCol);
            Profiler.WriteProfileBool(section, "ShowRMSCol", ShowRMSCol);
            Profiler.WriteProfileBool(section, "ShowPeakFreqCol", ShowPeakFreqCol);
            Profiler.WriteProfileBool(section, "ShowPeakCol", ShowPeakCol);
            Profiler.WriteProfileBool(section, "ShowBandNumber", ShowBandNumber);
            SaveSortingToRegistry();
        }

        /// <summary>
        /// Writes only the three sort values and leaves the stored column flags as they are.
        /// </summary>
        public void SaveSortingToRegistry()
        {
            Profiler.WriteProfileBool(section, "AutoSort", AutoSort);
            Profiler.WriteProfileInt(section, "AutoSortColumn", (int)AutoSortColumn);
            Profiler.WriteProfileInt(section, "AutoSortOrder", (int)AutoSortOrder);
        }

        /// <summary>
        /// Each read passes the field's current value as the fallback argument; the sort values are
        /// read last through LoadSortingFromRegistry.
        /// </summary>
        public override void LoadFromRegistry()
        {
            ShowBandNameCol = Profiler.ReadProfileBool(section, "ShowBandNameCol", ShowBandNameCol);
            ShowCenterCol = Profiler.ReadProfileBool(section, "ShowCenterCol", ShowCenterCol);
            ShowDeltaCol = Profiler.ReadProfileBool(section, "ShowDeltaCol", ShowDeltaCol);
            ShowLowCol = Profiler.ReadProfileBool(section, "ShowLowCol", ShowLowCol);
            ShowUppCol = Profiler.ReadProfileBool(section, "ShowUppCol", ShowUppCol);
            ShowCollapsedCol = Profiler.ReadProfileBool(section, "ShowCollapsedCol", ShowCollapsedCol);
            ShowEnabledCol = Profiler.ReadProfileBool(section, "ShowEnabledCol", ShowEnabledCol);
            ShowPeakAlarmCol = Profiler.ReadProfileBool(section, "ShowPeakAlarmCol", ShowPeakAlarmCol);
            ShowPeakAlertCol = Profiler.ReadProfileBool(section, "ShowPeakAlertCol", ShowPeakAlertCol);
            ShowRMSAlarmCol = Profiler.ReadProfileBool(section, "ShowRMSAlarmCol", ShowRMSAlarmCol);
            ShowRMSAlertCol = Profiler.ReadProfileBool(section, "ShowRMSAlertCol", ShowRMSAlertCol);
            ShowRMSCol = Profiler.ReadProfileBool(section, "ShowRMSCol", ShowRMSCol);
            ShowPeakFreqCol = Profiler.ReadProfileBool(section, "ShowPeakFreqCol", ShowPeakFreqCol);
            ShowPeakCol = Profiler.ReadProfileBool(section, "ShowPeakCol", ShowPeakCol);
            ShowBandNumber = Profiler.ReadProfileBool(section, "ShowBandNumber", ShowBandNumber);
            LoadSortingFromRegistry();

        }

        /// <summary>
        /// Shared by the one-argument constructor and LoadFromRegistry; the enum fields are read as
        /// integers and cast back.
        /// </summary>
        private void LoadSortingFromRegistry()
        {
            AutoSort = Profiler.ReadProfileBool(section, "AutoSort", AutoSort);
            AutoSortColumn = (SpectrumBandTableColumn)Profiler.ReadProfileInt(section, "AutoSortColumn", (int)AutoSortColumn);
            AutoSortOrder = (SortOrder)Profiler.ReadProfileInt(section, "AutoSortOrder", (int)AutoSortOrder);
        }
        /// <summary>
        /// One fixed section for every instance, so settings for all view modes share the same
        /// profile keys.
        /// </summary>
        private static readonly string section = "SpectrumTable";
    }

    /// <summary>
    /// Follows the band settings pattern with five column flags, but under its own profile section
    /// and XML element name, so the two tables keep separate stored values.
    /// </summary>
    public class SpectrumCombinationTableSettings : TableSettings
    {
        // setting the default values
        public bool ShowCombinationNumberCol = true;
        public bool ShowCombinationNameCol = true;
        public bool ShowValueCol = true;
        public bool ShowAlertCol = true;
        public bool ShowAlarmCol = true;

        public bool AutoSort = false;
        public SpectrumCombinationsTableColumn AutoSortColumn;
        public SortOrder AutoSortOrder;


        /// <summary>
        /// Loads the sort fields from the profile; unlike the band settings there is no constructor
        /// that skips this read.
        /// </summary>
        public SpectrumCombinationTableSettings(FFTView.ViewMode mode) : base(mode)
        {
            LoadSortingFromRegistry();
        }

        /// <summary>
        /// The initializer runs after the constructor's profile read, so the copied sort values
        /// replace the ones just read.
        /// </summary>
        public override TableSettings Clone()
        {
            var settings = new SpectrumCombinationTableSettings(this.Mode)
            {
                ShowCombinationNameCol = ShowCombinationNameCol,
                ShowCombinationNumberCol = ShowCombinationNumberCol,
                ShowAlertCol = ShowAlertCol,
                ShowAlarmCol = ShowAlarmCol,
                ShowValueCol = ShowValueCol,
                AutoSort = AutoSort,
                AutoSortColumn = AutoSortColumn,
                AutoSortOrder = AutoSortOrder
            };

            return settings;
        }

        /// <summary>
        /// Looks for a SpectrumCombinationTableSettings child; when it is absent the instance
        /// returns with field defaults and the profile's sort values. Each element read gets the
        /// current value as its fallback.
        /// </summary>
        public static SpectrumCombinationTableSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            var sTSs = new SpectrumCombinationTableSettings(mode);
            node = node["SpectrumCombinationTableSettings"];

            if (node != null)
            {
                sTSs.ShowCombinationNameCol = XmlHelper.LoadElementBool(node, "ShowCombinationNameCol", sTSs.ShowCombinationNameCol);
                sTSs.ShowCombinationNumberCol = XmlHelper.LoadElementBool(node, "ShowCombinationNumberCol", sTSs.ShowCombinationNumberCol);

                sTSs.ShowAlertCol = XmlHelper.LoadElementBool(node, "ShowAlertCol", sTSs.ShowAlertCol);
                sTSs.ShowAlarmCol = XmlHelper.LoadElementBool(node, "ShowAlarmCol", sTSs.ShowAlarmCol);
                sTSs.ShowValueCol = XmlHelper.LoadElementBool(node, "ShowValueCol", sTSs.ShowValueCol);

                sTSs.AutoSort = XmlHelper.LoadElementBool(node, "AutoSort", sTSs.AutoSort);
                sTSs.AutoSortColumn = (SpectrumCombinationsTableColumn)XmlHelper.LoadElementInt(node, "AutoSortColumn", (int)sTSs.AutoSortColumn);
                sTSs.AutoSortOrder = (SortOrder)XmlHelper.LoadElementInt(node, "AutoSortOrder", (int)sTSs.AutoSortOrder);
            }

            return sTSs;
        }

        /// <summary>
        /// Element names here must stay in step with those read by LoadFromXml.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("SpectrumCombinationTableSettings");

            XmlHelper.AddElement(xmlOut, "ShowCombinationNameCol", ShowCombinationNameCol);
            XmlHelper.AddElement(xmlOut, "ShowCombinationNumberCol", ShowCombinationNumberCol);

            XmlHelper.AddElement(xmlOut, "ShowAlertCol", ShowAlertCol);
            XmlHelper.AddElement(xmlOut, "ShowAlarmCol", ShowAlarmCol);
            XmlHelper.AddElement(xmlOut, "ShowValueCol", ShowValueCol);

            XmlHelper.AddElement(xmlOut, "AutoSort", AutoSort);
            XmlHelper.AddElement(xmlOut, "AutoSortColumn", (int)AutoSortColumn);
            XmlHelper.AddElement(xmlOut, "AutoSortOrder", (int)AutoSortOrder);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Debug.WriteLine is compiled only when DEBUG is defined, so other builds write just the
        /// profile values.
        /// </summary>
        public override void SaveToRegistry()
        {
            System.Diagnostics.Debug.WriteLine("Save Spectra Table Layout To Registry");

            Profiler.WriteProfileBool(section, "ShowCombinationNameCol", ShowCombinationNameCol);
            Profiler.WriteProfileBool(section, "ShowCombinationNumberCol", ShowCombinationNumberCol);

            Profiler.WriteProfileBool(section, "ShowAlertCol", ShowAlertCol);
            Profiler.WriteProfileBool(section, "ShowAlarmCol", ShowAlarmCol);
            Profiler.WriteProfileBool(section, "ShowValueCol", ShowValueCol);

            SaveSortingToRegistry();
        }

        public void SaveSortingToRegistry()
        {
            Profiler.WriteProfileBool(section, "AutoSort", AutoSort);
            Profiler.WriteProfileInt(section, "AutoSortColumn", (int)AutoSortColumn);
            Profiler.WriteProfileInt(section, "AutoSortOrder", (int)AutoSortOrder);
        }

        /// <summary>
        /// Column flags first, then the sort values, each read with the current value as its
        /// fallback.
        /// </summary>
        public override void LoadFromRegistry()
        {

            ShowCombinationNameCol = Profiler.ReadProfileBool(section, "ShowCombinationNameCol", ShowCombinationNameCol);
            ShowCombinationNumberCol = Profiler.ReadProfileBool(section, "ShowCombinationNumberCol", ShowCombinationNumberCol);

            ShowAlertCol = Profiler.ReadProfileBool(section, "ShowAlertCol", ShowAlertCol);
            ShowAlarmCol = Profiler.ReadProfileBool(section, "ShowAlarmCol", ShowAlarmCol);
            ShowValueCol = Profiler.ReadProfileBool(section, "ShowValueCol", ShowValueCol);

            LoadSortingFromRegistry();
        }

        private void LoadSortingFromRegistry()
        {
            AutoSort = Profiler.ReadProfileBool(section, "AutoSort", AutoSort);
            AutoSortColumn = (SpectrumCombinationsTableColumn)Profiler.ReadProfileInt(section, "AutoSortColumn", (int)AutoSortColumn);
            AutoSortOrder = (SortOrder)Profiler.ReadProfileInt(section, "AutoSortOrder", (int)AutoSortOrder);
        }

        /// <summary>
        /// Differs from the band section, so the AutoSort keys that carry the same names in both
        /// classes do not overwrite each other.
        /// </summary>
        private static readonly string section = "SpectrumCombinationsTable";
    }

    /// <summary>
    /// Owns the band table wrapper and the active settings; apart from settings handling, every
    /// public call is forwarded to the SpectrumBandsTableControl inside the wrapper.
    /// </summary>
    public class SpectrumBandTableManager : TableManager
    {
        /// <summary>
        /// control has to be assigned before ApplySettings runs, because ApplySettings reaches the
        /// table through Wrapper. The new settings already hold the profile's sort values, so the
        /// grid gets column visibility and sorting as soon as it is created.
        /// </summary>
        public SpectrumBandTableManager(CustomPrintControlChild printControl, SpectrumManager slaveManager)
            : base(printControl, slaveManager)
        {
            control = new SpectrumBandTableControlWrapper(printControl, slaveManager);
            tableSettings = new SpectrumBandTableSettings(slaveManager.View.Mode);
            this.ApplySettings(tableSettings);
        }

        /// <summary>
        /// These casts rely on tableSettings holding a SpectrumBandTableSettings, which the
        /// constructor and ApplySettings here both store; another type would throw
        /// InvalidCastException.
        /// </summary>
        public bool AutoSort => ((SpectrumBandTableSettings)tableSettings).AutoSort;

        public SpectrumBandTableColumn AutoSortColumn => ((SpectrumBandTableSettings)tableSettings).AutoSortColumn;

        public SpectrumBandTableSettings Settings => (SpectrumBandTableSettings)tableSettings;

        /// <summary>
        /// Uses as, so it yields null if control holds another type, and the forwarding methods
        /// below would then throw NullReferenceException.
        /// </summary>
        public SpectrumBandTableControlWrapper Wrapper => control as SpectrumBandTableControlWrapper;

        /// <summary>
        /// Both lists are handed to the table control unchanged.
        /// </summary>
        public void UpdateDataSource(List<SpectrumBandValuesForTableExtended> inspectraSpectrumValues, List<Guid> curveIds)
        {
            this.Wrapper.TableControl.UpdateDataSource(inspectraSpectrumValues, curveIds);
        }

        /// <summary>
        /// The height comes entirely from the table control's GetRequiredHeight.
        /// </summary>
        public override int GetRequiredTableHeight()
        {
            return this.Wrapper.TableControl.GetRequiredHeight();
        }

        public override void ClearTable(Guid curveId)
        {
            this.Wrapper.TableControl.ClearTable(curveId);
        }

        public override void ClearTable()
        {
            this.Wrapper.TableControl.ClearTable();
        }

        /// <summary>
        /// Returns a clone, so a caller can change the copy and pass it back through ApplySettings
        /// without altering the active settings in the meantime.
        /// </summary>
        public override TableSettings CreateSettings()
        {
            return tableSettings.Clone();
        }

        /// <summary>
        /// The argument is cloned before it is stored, so later edits by the caller do not reach
        /// the manager. If the clone is not a SpectrumBandTableSettings, for example a combination
        /// settings object, the call returns and nothing changes; a null argument throws
        /// NullReferenceException at Clone.
        /// </summary>
        public override void ApplySettings(TableSettings tableSettings)
        {
            SpectrumBandTableSettings sTableSettings = tableSettings.Clone() as SpectrumBandTableSettings;
            if (sTableSettings == null)
                return;
            this.tableSettings = sTableSettings;
            this.Wrapper.TableControl.ApplyColumnVisibilitySettings(sTableSettings);
            this.Wrapper.TableControl.ApplySorting(sTableSettings);
        }

        /// <summary>
        /// Static and only forwarding, so settings can be read from XML without a manager instance.
        /// </summary>
        public static SpectrumBandTableSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            return SpectrumBandTableSettings.LoadFromXml(mode, node);
        }

        /// <summary>
        /// Writes nothing when the stored settings are not band settings, which leaves the output
        /// without a SpectrumTableSettings element and makes a later LoadFromXml return defaults.
        /// </summary>
        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            SpectrumBandTableSettings sTableSettings = tableSettings as SpectrumBandTableSettings;
            if (sTableSettings == null)
                return;
            sTableSettings.SaveToXml(xmlOut);
        }

        public override void RefreshVariableData()
        {
            this.Wrapper.TableControl.RefreshVariableData();
        }

        /// <summary>
        /// The table control supplies the focused row's metadata and fills the band number and
        /// curve id through the out parameters.
        /// </summary>
        public ViewBandMetadata GetFocusedSpectrumBandMetadata(out int bandNumber, out Guid curveGuid)
        {
            return this.Wrapper.TableControl.GetFocusedSpectrumBandMetadata(out bandNumber, out curveGuid);
        }

        // for Group Functionality
        public void GetFocusedSpectrumBandMetadataSupportingGroupFocus(out int bandNumber, out Guid curveGuid)
        {
            // Unlike GetFocusedSpectrumBandMetadata this variant returns no metadata object, only
            // the band number and curve id.
            this.Wrapper.TableControl.GetFocusedSpectrumBandMetadataSupportingGroupFocus(out bandNumber, out curveGuid);
        }

        /// <summary>
        /// Takes the curve id before the band number, the reverse of the out parameter order in the
        /// getters.
        /// </summary>
        public void SetFocusedSpectrumBandMetadata(Guid curveGuid, int bandNumber)
        {
            this.Wrapper.TableControl.SetFocusedSpectrumBandMetadata(curveGuid, bandNumber);
        }

        public void EnableBandHighlighting(bool enable)
        {
            this.Wrapper.TableControl.EnableBandHighlighting(enable);
        }
    }

    /// <summary>
    /// Mirrors SpectrumBandTableManager for the combination table, with
    /// SpectrumCombinationTableSettings and without the focus and highlighting calls.
    /// </summary>
    public class SpectrumCombinationTableManager : TableManager
    {
        /// <summary>
        /// Same ordering rule as the band manager: the wrapper must exist before ApplySettings
        /// pushes the settings through Wrapper.
        /// </summary>
        public SpectrumCombinationTableManager(CustomPrintControlChild printControl, SpectrumManager slaveManager)
            : base(printControl, slaveManager)
        {
            control = new SpectrumCombinationTableControlWrapper(printControl, slaveManager);
            tableSettings = new SpectrumCombinationTableSettings(slaveManager.View.Mode);
            this.ApplySettings(tableSettings);
        }

        /// <summary>
        /// The casts rely on tableSettings being a SpectrumCombinationTableSettings, as the
        /// constructor and ApplySettings ensure.
        /// </summary>
        public bool AutoSort => ((SpectrumCombinationTableSettings)tableSettings).AutoSort;

        public SpectrumCombinationsTableColumn AutoSortColumn => ((SpectrumCombinationTableSettings)tableSettings).AutoSortColumn;

        public SpectrumCombinationTableSettings Settings => (SpectrumCombinationTableSettings)tableSettings;

        public SpectrumCombinationTableControlWrapper Wrapper => control as SpectrumCombinationTableControlWrapper;

        public void UpdateDataSource(List<SpectrumCombinationValuesForTable> inspectraSpectrumValues, List<Guid> curveIds)
        {
            this.Wrapper.TableControl.UpdateDataSource(inspectraSpectrumValues, curveIds);
        }

        public override int GetRequiredTableHeight()
        {
            return this.Wrapper.TableControl.GetRequiredHeight();
        }

        public override void ClearTable(Guid curveId)
        {
            this.Wrapper.TableControl.ClearTable(curveId);
        }

        public override void ClearTable()
        {
            this.Wrapper.TableControl.ClearTable();
        }

        public override TableSettings CreateSettings()
        {
            return tableSettings.Clone();
        }

        /// <summary>
        /// Band settings passed here fail the as cast after cloning, so the call then returns
        /// without changing anything.
        /// </summary>
        public override void ApplySettings(TableSettings tableSettings)
        {
            SpectrumCombinationTableSettings sTableSettings = tableSettings.Clone() as SpectrumCombinationTableSettings;
            if (sTableSettings == null)
                return;
            this.tableSettings = sTableSettings;
            this.Wrapper.TableControl.ApplyColumnVisibilitySettings(sTableSettings);
            this.Wrapper.TableControl.ApplySorting(sTableSettings);
        }

        public static SpectrumCombinationTableSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            return SpectrumCombinationTableSettings.LoadFromXml(mode, node);
        }

        /// <summary>
        /// Writes nothing if the stored settings are of another type.
        /// </summary>
        public override void SaveToXml(XmlTextWriter xmlOut)
        {
            SpectrumCombinationTableSettings sTableSettings = tableSettings as SpectrumCombinationTableSettings;
            if (sTableSettings == null)
                return;
            sTableSettings.SaveToXml(xmlOut);
        }

        public override void RefreshVariableData()
        {
            this.Wrapper.TableControl.RefreshVariableData();
        }
    }

    /// <summary>
    /// Uses the base TableSettings with no column or sort options, so the time table has nothing to
    /// configure or persist here.
    /// </summary>
    public class TimeTableManager : TableManager
    {
        /// <summary>
        /// The settings assigned here are at once replaced by ApplySettings with a new instance for
        /// the same view mode.
        /// </summary>
        public TimeTableManager(CustomPrintControlChild printControl, TimeManager slaveManager)
            : base(printControl, slaveManager)
        {
            control = new TimeTableControlWrapper(printControl, slaveManager);
            tableSettings = new TableSettings(slaveManager.View.Mode);
            this.ApplySettings(tableSettings);
        }

        /// <summary>
        /// Reaches the inner table through the wrapper's TimeTableControl property, not
        /// TableControl as the spectrum wrappers name it.
        /// </summary>
        public void UpdateDataSource(List<TimeValuesForTable> inspectraTimeValues, List<Guid> curveIds)
        {
            this.Wrapper.TimeTableControl.UpdateDataSource(inspectraTimeValues, curveIds);
        }

        public TimeTableControlWrapper Wrapper => control as TimeTableControlWrapper;

        public override int GetRequiredTableHeight()
        {
            return this.Wrapper.TimeTableControl.GetRequiredHeight();
        }

        public override void ClearTable(Guid curveId)
        {
            this.Wrapper.TimeTableControl.ClearTable(curveId);
        }

        public override void ClearTable()
        {
            this.Wrapper.TimeTableControl.ClearTable();
        }

        public override TableSettings CreateSettings()
        {
            return tableSettings.Clone();
        }

        /// <summary>
        /// Ignores the passed settings and never touches the control; tableSettings is reset to a
        /// new TableSettings for the view's current mode, so CreateSettings afterwards clones that
        /// fresh object.
        /// </summary>
        public override void ApplySettings(TableSettings tableSettings)
        {
            this.tableSettings = new TableSettings(slaveManager.View.Mode);
        }

        /// <summary>
        /// The node is not read; a new TableSettings for the given mode is returned whatever the
        /// XML holds.
        /// </summary>
        public static TableSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            return new TableSettings(mode);
        }

        /// <summary>
        /// Writes no element, so saved XML holds nothing for the time table.
        /// </summary>
        public override void SaveToXml(XmlTextWriter xmlOut)
        {
        }

        /// <summary>
        /// Nothing is forwarded to the time table control.
        /// </summary>
        public override void RefreshVariableData()
        {
        }
    }
}
