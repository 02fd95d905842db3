/*
 * Manages a single interactive marker on the time chart. The constructor calls
 * EnableInteractiveMarker, which rebuilds the settings to hold exactly one marker when the count
 * differs and then sets the enabled state; outside the constructor the rebuild goes through
 * ApplySettings and manager.PerformActions. Overlap avoidance uses the TimeSlaveChart's forbidden
 * rectangles. Harmonics and sidebands are not filled in, and a marker enabled outside the visible
 * x range is moved to its middle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.FFT.Properties;

namespace qualelia.View.FFT
{
    public class TimeSlaveMarkerManager : SlaveMarkerManager
    {
        #region Creation and Disposal

        public TimeSlaveMarkerManager(SlaveGraphManager manager)
            : base(manager)
        {
            // Passing fromConstructor replaces settings directly and copies the previous Enabled
            // flag onto the rebuilt settings.
            EnableInteractiveMarker(settings.Enabled, true);
        }

        #endregion Creation and Disposal

        protected override List<Rectangle> GetAdditionalRectanglesToAvoidOverlap()
        {
            // The cast throws if manager.Chart is not a TimeSlaveChart.
            return ((TimeSlaveChart)manager.Chart).ReallyForbiddenRectanglesExternally;
        }

        #region Enable / Disable

        public void EnableInteractiveMarker(bool enable, bool fromConstructor = false)
        {
            // Zero or several markers trigger a rebuild to exactly one; the eleven parallel lists
            // are cleared and given one entry each, so a shared index refers to the same marker.
            if (settings.Ids.Count != 1)
            {
                SlaveMarkerSettings newSetting = CreateSettings();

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
                    // In the constructor the new settings replace the current ones without
                    // ApplySettings or PerformActions.
                    settings = newSetting;
                }
            }

            // Outside the constructor the Enabled property is assigned; during construction only
            // the stored flag is set.
            if (!fromConstructor)
            {
                this.Enabled = enable;
            }
            else
            {
                settings.Enabled = enable;
            }
        }

        #endregion Enable / Disable

        protected override bool FillHarmonicsAndSidemarkers(MarkerSettings ms, SlaveMarker m, ref List<IdAndNumberAndColor> belowList, ref List<IdAndNumberAndColor> aboveList, ref List<IdAndNumberAndColor> sideList,
            bool includeHarmonics, bool includeSidebands)
        {
            // Returns true with the lists untouched; the marker is created with zero sidebands and
            // harmonics.
            return true;
        }

        public override double GetInitialMarkerPositionWhenEnable()
        {
            double result = base.GetInitialMarkerPositionWhenEnable();

            var xScale = manager.AbManager.TickAxis.CurrentScale;
            // Example: with a visible range of 2 to 6, a starting position of 9 becomes (2 + 6) /
            // 2 = 4.
            if (result < xScale.Min || result > xScale.Max)
            {
                // if the marker is outside the current zoom range, make it appear in the middle.
                result = (xScale.Min + xScale.Max) / 2.0;
            }

            return result;
        }
    }
}
