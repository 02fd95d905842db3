using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.ViewObjects.Shared
{
    public class ControlPoint
    {
        public PointF Location { get; set; }
    }


    /// <summary>
    /// Serves as base for all kind of objects that are visualized on the Plr-View.
    /// </summary>
    public abstract class ViewDetails : IDisposable
    {
        public abstract Control GetControl();

        public abstract Control CreateSettingsControl(Settings settings);

        public abstract Settings CreateSettings();

        public abstract void ApplySettings(Settings settings);

        /// <summary>
        /// Adds the ids of the channels this object uses to the given list.
        /// </summary>
        public abstract void GetChannels(List<string> channels);

        public abstract void Dispose();

        /// <summary>
        /// Switches from file-mode to realtime
        /// </summary>
        /// <param name="realTime"><code>true</code> if realtime mode should be used</param>
        public abstract void SetRealTime(bool realTime);

        /// <summary>
        /// Called on each time step with the new data; by default nothing happens.
        /// </summary>
        public virtual void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
        }
    }
}
