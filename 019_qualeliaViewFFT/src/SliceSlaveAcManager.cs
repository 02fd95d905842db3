/*
 * Builds and applies the settings of the slice slave window's value axis and curves on top of
 * SlaveAcManager, and loads that window's curves from XML as SliceSlaveCurve objects.
 */
using System.Xml;

namespace qualelia.View.FFT
{
    /// <summary>Value axis and curves of the slice slave window.</summary>
    public class SliceSlaveAcManager : SlaveAcManager
    {
        public SliceSlaveAcManager(SlaveGraphManager slaveManager) : base(slaveManager)
        {
        }

        public override SlaveAcSettings CreateSettings()
        {
            SlaveAcSettings settings = new SliceSlaveAcSettings();
            // The new object is passed by ref so CreateSettingsHelp can fill in the part shared by
            // every slave window.
            CreateSettingsHelp(ref settings);
            return settings;
        }

        /// <summary>The properties dialog's part: the value axis and the curve styles.</summary>
        public void ApplySliceSlaveSettings(SliceSlaveAcSettings settings, SettingsActions actions)
        {
            if (settings == null)
                return;
            AxisValue axis = GetFirstValueAxis();
            if (axis != null && settings.slaveAxisValueSettings != null)
                axis.ApplySliceSlaveSettings(settings.slaveAxisValueSettings, actions);
            // Curve styles are applied even when there is no value axis or no axis settings.
            ApplyCurveStyles(settings, actions);
        }

        public override SlaveCurve LoadSlaveCurveFromXml(SlaveGraphManager slaveManager, XmlNode node)
        {
            // The manager is cast with as, so a manager that is not a SliceManager reaches
            // LoadFromXml as null.
            return SliceSlaveCurve.LoadFromXml(slaveManager as SliceManager, node);
        }
    }
}
