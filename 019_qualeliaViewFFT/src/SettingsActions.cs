/*
 * Collects flags that tell the settings code which follow-up work to do: layout, recalculating
 * paint data, invalidating axes, chart or markers, and clearing data. Property setters and one
 * method switch several flags at once.
 */
namespace qualelia.View.FFT
{
    public class SettingsActions
    {
        /// <summary>
        /// Returns one shared static instance that was created with every flag false.
        /// </summary>
        public static SettingsActions Dummy
        {
            get { return dummy; }
        }

        public bool layout;
          //full update of the screen, do not use if it is not necessary
        private bool fullLayoutMainAndSlaves; //markers and zones need to be moved to other curves
        public bool layoutModeChanged;

        public bool calcPaintData;
        public bool invalidateAxes;
        public bool invalidateChart;
        public bool clearAllData;
        public bool invalidateMarkers;

        public bool clearAllDataOffline;

        public bool planecountChanged;

        private static SettingsActions dummy = new SettingsActions(false, false);

        /// <summary>
        /// initialValue sets layout, clearAllData, paint data and the three invalidation flags.
        /// layoutModeChanged, clearAllDataOffline and planecountChanged always start false.
        /// </summary>
        public SettingsActions(bool initialValue, bool initialValueFullLayoutMainAndSlaves = false)
        {
            this.layout = initialValue;
            this.layoutModeChanged = false;
            this.clearAllData = initialValue;

            this.fullLayoutMainAndSlaves = initialValueFullLayoutMainAndSlaves;

            this.calcPaintData = initialValue;
            this.invalidateAxes = initialValue;
            this.invalidateChart = initialValue;
            this.invalidateMarkers = initialValue;

            this.clearAllDataOffline = false;
        }

        /// <summary>
        /// Write-only; sets axes, chart and markers invalidation to the same value.
        /// </summary>
        public bool InvalidateAll
        {
            set
            {
                this.invalidateAxes = value;
                this.invalidateChart = value;
                this.invalidateMarkers = value;
            }
        }

        /// <summary>
        /// Write-only; sets layout, paint data and all three invalidations together, but leaves
        /// clearAllData untouched.
        /// </summary>
        public bool FullLayout
        {
            set
            {
                this.layout = value;
                this.calcPaintData = value;
                this.invalidateAxes = value;
                this.invalidateChart = value;
                this.invalidateMarkers = value;
            }
        }
        /// <summary>
        /// Only ever sets these two flags to true; nothing here clears them again.
        /// </summary>
        public void SetFullLayoutMainAndSlaves()
        {
            this.layout = true;
            this.fullLayoutMainAndSlaves = true;
        }
        public bool FullLayoutMainAndSlaves
        { get { return fullLayoutMainAndSlaves; } }
    }
}
