/*
 * Manages the single interactive marker of a slice view, whose position is a 1-based record number
 * rather than a frequency. The constructor creates that marker through EnableInteractiveMarker,
 * and ChangeSelectedRecord and GetSelectedRecord convert between the 0-based record index and the
 * stored freq[0] value (index + 1). GetAdditionalMarkerBoundaries keeps that value between 1 and
 * the plane count, narrowed to the visible records when LinkMarkerWithMainWindow is set. Settings
 * changes go through ApplySettings followed by manager.PerformActions. AddMarkerValue and
 * AddAdditionalTextToValuePopup choose which of the curve's two values is plotted and which is
 * shown as the extra popup line, depending on the slice mode.
 */
using qualelia.View.FFT.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Handles everything that has to do with liveslave markers.<br />
    /// <para />
    /// Note that all Update methods implicitly call Invalidate for the View.
    /// </summary>
    public class SliceSlaveMarkerManager : SlaveMarkerManager
    {
        #region Creation and Disposal

        public SliceSlaveMarkerManager(SlaveGraphManager manager)
            : base(manager)
        {
            // Passing fromConstructor replaces settings directly instead of going through
            // ApplySettings and PerformActions, and copies the previous Enabled flag onto the
            // rebuilt settings.
            EnableInteractiveMarker(settings.Enabled, true);
            // Positions are record numbers, so the base class is told to use whole values only.
            onlyIntegersForMarkerPosition = true;
        }

        /// <summary>
        /// The casts to SliceSlaveMarkerSettings throughout this class depend on settings holding
        /// this type.
        /// </summary>
        protected override void InitSettings()
        {
            settings = new SliceSlaveMarkerSettings();
        }

        public bool LinkMarkerWithMainWindow
        {
            get
            {
                return (settings as SliceSlaveMarkerSettings).LinkMarkerWithMainWindow;
            }
            set
            {
                // An unchanged value returns early, so no settings are applied and no actions are
                // performed.
                if ((settings as SliceSlaveMarkerSettings).LinkMarkerWithMainWindow == value)
                    return;

                // The change is made on a fresh object from CreateSettings and passed through
                // ApplySettings, rather than by editing settings in place.
                SliceSlaveMarkerSettings newSettings = CreateSettings() as SliceSlaveMarkerSettings;
                newSettings.LinkMarkerWithMainWindow = value;

                SettingsActions actions = new SettingsActions(false, false);
                ApplySettings(newSettings, actions);
                manager.PerformActions(actions);
            }
        }

        public override void ApplySettings(SlaveMarkerSettings newSettings, SettingsActions actions)
        {
            SliceSlaveMarkerSettings sliceNewSettings = newSettings as SliceSlaveMarkerSettings;

            base.ApplySettings(newSettings, actions);

            if (sliceNewSettings.LinkMarkerWithMainWindow)
            {
                // the base already called ValidateFreqPosition, but didn't recognize yet the correct boundaries
                ((SliceManager)manager).SelectedRecordChanged();
            }
        }

        /// <summary>
        /// Unlike ApplySettings, this writes only the link flag into the current settings object in
        /// place and leaves the other marker settings untouched; an unchanged flag does nothing.
        /// </summary>
        public void ApplySliceSlaveSettings(SliceSlaveMarkerSettings newSettings, SettingsActions actions)
        {
            SliceSlaveMarkerSettings oldSettings = settings as SliceSlaveMarkerSettings;

            if (oldSettings.LinkMarkerWithMainWindow == newSettings.LinkMarkerWithMainWindow)
                return;

            oldSettings.LinkMarkerWithMainWindow = newSettings.LinkMarkerWithMainWindow;

            if (newSettings.LinkMarkerWithMainWindow)
            {
                // the base already called ValidateFreqPosition, but didn't recognize yet the correct boundaries
                ((SliceManager)manager).SelectedRecordChanged();
            }
        }

        /// <summary>
        /// No extra areas are excluded here, whereas the time and spectrum managers return their
        /// chart's forbidden rectangles.
        /// </summary>
        protected override List<Rectangle> GetAdditionalRectanglesToAvoidOverlap()
        {
            return new List<Rectangle>();
        }
        #endregion Creation and Disposal

        #region Enable / Disable

        public void EnableInteractiveMarker(bool enable, bool fromConstructor = false)
        {
            // Any count other than one (none, or several) rebuilds the settings with exactly one
            // marker; every parallel list is cleared and given one entry, so a shared index refers
            // to the same marker.
            if (settings.Ids.Count != 1)
            {
                // Enable the interactive marker which is not present in the settings.

                SliceSlaveMarkerSettings newSetting = CreateSettings() as SliceSlaveMarkerSettings;

                newSetting.Ids.Clear();
                newSetting.sidebandOffset.Clear();
                newSetting.sidebandCount.Clear();
                newSetting.harmonicAbove.Clear();
                newSetting.harmonicBelow.Clear();
                newSetting.MarkerHarmonicsModeList.Clear();
                newSetting.Colors.Clear();
                newSetting.freq.Clear();
                newSetting.Names.Clear();
                newSetting.Collapsed.Clear();
                newSetting.InspectraModuleNumbers.Clear();

                newSetting.Ids.Add(Guid.NewGuid());
                newSetting.sidebandOffset.Add(0.0);
                newSetting.sidebandCount.Add(0);
                newSetting.harmonicAbove.Add(0);
                newSetting.harmonicBelow.Add(0);
                newSetting.MarkerHarmonicsModeList.Add(MarkerHarmonicsMode.Both);
                newSetting.Colors.Add(manager.ResourceSettings.markerColor);
                newSetting.Names.Add("");
                newSetting.Collapsed.Add(false);
                newSetting.InspectraModuleNumbers.Add(-1);

                newSetting.freq.Add(0.0);

                newSetting.FirstMovable = true;

                if (!fromConstructor)
                {
                    SettingsActions actions = new SettingsActions(false, false);
                    ApplySettings(newSetting, actions);
                    manager.PerformActions(actions);
                }
                else
                {
                    // In the constructor the new settings replace the current ones directly, with
                    // no ApplySettings or PerformActions call.
                    settings = newSetting;
                }
            }

            if (fromConstructor)
            {
                // In the constructor only the stored flag is set; otherwise the Enabled property
                // is assigned.
                settings.Enabled = enable;
            }
            else
            {
                this.Enabled = enable;
            }
        }

        public void ChangeSelectedRecord(int recordNumber)
        {
            // Only views whose AcManager is a SliceSlaveAcManager accept record changes; all
            // others ignore the call.
            if (!(manager.AcManager is SliceSlaveAcManager))
                return;

            SlaveMarkerSettings curSettings = CreateSettings();

            double newFreq = recordNumber + 1;  // DropDown starts at 1, Slice manager works with record index which starts at 0

            // Returns early when the marker already sits on the requested record, e.g. index 4
            // with freq[0] already 5, so nothing is reapplied.
            if (curSettings.freq.Count > 0 && curSettings.freq[0] == newFreq)
                return;

            // Only the position list is rewritten before the settings are applied.
            curSettings.freq.Clear();
            curSettings.freq.Add(newFreq);

            SettingsActions actions = new SettingsActions(false, false);
            ApplySettings(curSettings, actions);
            manager.PerformActions(actions);
        }

        /// <summary>
        /// Returns the record index. -1 when no record is selected by the marker.
        /// </summary>
        public int GetSelectedRecord()
        {
            if (settings.freq.Count == 0)
                return -1;

            // Example: a freq of 5.0 yields index 4; the int cast truncates any fraction toward
            // zero.
            return (int)(settings.freq[0] - 1); // DropDown starts at 1, Slice manager works with record index which starts at 0
        }

        protected override void GetAdditionalMarkerBoundaries(out double minBoundary, out double maxBoundary)
        {
            // Without linking, the allowed range is record numbers 1 to nbPlanes.
            int nbPlanes = manager.View.GetPlaneCountSetting();

            minBoundary = 1;    // DropDown starts at 1, record index starts at 0
            maxBoundary = nbPlanes;

            SliceSlaveMarkerSettings sliceSettings = settings as SliceSlaveMarkerSettings;
            if (sliceSettings == null)
                return;

            if (sliceSettings.LinkMarkerWithMainWindow)
            {
                // When linked, the lower bound moves up to the first visible record, e.g. 10
                // planes with 3 visible gives 8 to 10; with none visible, 10 - 0 + 1 = 11 is
                // capped to 10 by Math.Min.
                minBoundary = Math.Min(nbPlanes, nbPlanes - manager.View.GetNumberOfNotHiddenRecords() + 1);
                // Math.Max keeps the upper bound at least 1 when the plane count is 0.
                maxBoundary = Math.Max(1, nbPlanes); // DropDown starts at 1, record index starts at 0
            }
        }

        protected override bool FillHarmonicsAndSidemarkers(MarkerSettings ms, SlaveMarker m, ref List<IdAndNumberAndColor> belowList, ref List<IdAndNumberAndColor> aboveList, ref List<IdAndNumberAndColor> sideList,
            bool includeHarmonics, bool includeSidebands)
        {
            // Returns true and leaves all three lists untouched; the marker is created with zero
            // sidebands and harmonics.
            return true;
        }
        #endregion Harmonics and Sidemarkers

        #region Enable / Disable

        public override string AddAdditionalTextToValuePopup(string valuePopupText, MarkerValue markerValue, int precision)
        {
            // Values of any other type get no extra line.
            if (!(markerValue is SliceMarkerValue sliceMarkerValue))
                return valuePopupText;

            double vOtherValue = sliceMarkerValue.OtherValue;

            var ssgs = manager.GeneralSettings as SliceSlaveGeneralSettings;

            // NaN shows the Invalid resource text; otherwise the value is formatted with the given
            // decimals, e.g. precision 2 gives format "f2".
            string valueText = double.IsNaN(vOtherValue) ? Resources.Invalid : vOtherValue.ToString("f" + precision.ToString());
            // The label names whichever quantity is not plotted as the main value in the current
            // slice mode.
            string valueAbbreviation = ssgs.SliceMode == SliceMode.Marker ? Resources.MarkerAbbreviation : Resources.SpectrumAbbreviation;

            return valuePopupText + ("\n " + valueAbbreviation + " = " + valueText);
        }

        /// <summary>
        /// For integer values, 0 decimals suffice.
        /// </summary>
        public override void GetPrecisions(out int xPrecision, out int yPrecision, SlaveCurve c)
        {
            base.GetPrecisions(out xPrecision, out yPrecision, c);

            // The y precision from the base is kept; only x is forced to 0.
            xPrecision = 0;
        }

        protected override void AddMarkerValue(List<MarkerValue> markerValues, SlaveMarker m, SlaveCurve slavecurve, ScaleDouble vScale, int offset, ScaleType scaleType)
        {
            // The curve yields two values at the marker's record; which one is plotted depends on
            // the slice mode below.
            double val, val2;
            (slavecurve as SliceSlaveCurve).GetValuesAt(m.baseFreq, offset, out val, out val2);

            var ssgs = manager.GeneralSettings as SliceSlaveGeneralSettings;

            // NaN means an invalid position - typically because the user hovers over the x-axis which is not on a point and left of the (time-)axis, and then the underlying record index is invalid.
            if (!double.IsNaN(val))
            {
                SliceMarkerValue msv;

                // Save the marker value for later handling by the ToolTip.
                if (ssgs.SliceMode == SliceMode.Marker)
                {
                    // Marker mode plots val at its pixel height and passes val2 as the fifth
                    // argument; Spectrum mode swaps the two.
                    msv = new SliceMarkerValue(m.tickFreq, val, m.pxFreq, vScale.TransformToPixel(val), val2, m.Color, m);
                }
                else // Spectrum
                {
                    msv = new SliceMarkerValue(m.tickFreq, val2, m.pxFreq, vScale.TransformToPixel(val2), val, m.Color, m);
                }

                markerValues.Add(msv);
            }
        }

        #endregion Enable / Disable
    }
}
