/*
 * Declares zone contracts and their settings. A zone reports min and current values over a
 * TimeRange or for a CurveData, updates from a time reference or from advance infos, and takes new
 * settings together with a DelayProvider. IZoneWithMax adds max queries. Settings carry an id, a
 * color and dynamic-value settings.
 */
using System.Drawing;

using qualelia.Utility;
using qualelia.Client.View;
using qualelia.View.Utility;

using cytaRio.Shared.Inspectra;

using qualelia.Client.Data;

namespace qualelia.View.FFT
{
    public interface IZone
    {
        int Id { get;  }
        double GetMin(TimeRange timeRange);
        double GetMin(CurveData cd);
        Color Color { get; }
        string ChannelId { get; }
        double GetCurrentValue(TimeRange timeRange);
        double GetCurrentValueDeltaIfAvailable(TimeRange timeRange);
        void Update(long timeRef);
        void Update(AdvanceInfo[] advanceInfos);
        IZoneSettings SettingsClone();
        /// <summary>
        /// Dispose here takes a DelayProvider and IZone does not extend IDisposable, so a using
        /// block cannot release a zone.
        /// </summary>
        void Dispose(DelayProvider provider);
        void ApplySettings(IZoneSettings newSettings, DelayProvider provider);
        void ResetBuffers();
    }

    public interface IZoneWithMax : IZone
    {
        double GetMax(TimeRange timeRange);
        double GetMax(CurveData cd);
    }

    public interface IZoneSettings
    {
        /// <summary>
        /// Id has a setter here, while IZone.Id is read-only.
        /// </summary>
        int Id { get; set; }
        Color Color { get; }
        DynValueSettings DynSettings { get; set; }

        IZoneSettings Clone();
        bool EqualsNotOverride(object other);
    }
}
