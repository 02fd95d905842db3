using System;
using System.Collections.Generic;
using qualelia.FFT.Managed;

namespace qualelia.View.FFT
{
    /// <summary>
    /// The curves and value axes of a view. order[i] lists the indices (in curveSettingsList) of the
    /// curves drawn against value axis i.
    /// </summary>
    public class AcSettings : MainRegistrySettings
    {
        public List<CurveSettings> curveSettingsList = new List<CurveSettings>();
        public List<AxisValueSettings> axisSettingsList = new List<AxisValueSettings>();
        public List<int>[] order = new List<int>[0];
        public Guid SynchronizationCurveId;
        public BandsAndEventsSettings bandsAndEventsSettings;

        public AcSettings(FFTView.ViewMode mode) : base(mode)
        {
            bandsAndEventsSettings = new BandsAndEventsSettings(mode);
        }

        /// <summary>The registry defaults: one value axis with one curve of the view mode on it.</summary>
        public static AcSettings LoadFromRegistry(FFTView.ViewMode mode)
        {
            var s = new AcSettings(mode);
            s.axisSettingsList.Add(new AxisValueSettings(mode));
            CurveSettings cs = mode == FFTView.ViewMode.Cycle
                ? CycleCurveSettings.LoadFromRegistry(0, string.Empty, false, Guid.NewGuid())
                : FFTCurveSettings.LoadFromRegistry(FFTInputMode.Instance, 0, string.Empty, string.Empty, false, Guid.NewGuid());
            s.curveSettingsList.Add(cs);
            s.order = new[] { new List<int> { 0 } };
            s.SynchronizationCurveId = cs.CurveId;
            return s;
        }

        /// <summary>The curve with the id as written in the XML; null for an id that is no guid or not in the list.</summary>
        public CurveSettings GetCurveSettings(string curveId) => Guid.TryParse(curveId, out Guid id) ? Find(id) : null;

        CurveSettings Find(Guid curveId) => curveSettingsList.Find(x => x.CurveId == curveId);

        /// <summary>The settings of the curve the other curves synchronize on, else the first curve.</summary>
        public CurveSettings MainCurveSettings => Find(SynchronizationCurveId) ?? (curveSettingsList.Count > 0 ? curveSettingsList[0] : null);

        /// <summary>As Manager.MainInputMode: Instance without a curve, Time for a curve that is no FFT curve.</summary>
        public FFTInputMode MainInputMode
        {
            get
            {
                CurveSettings cs = MainCurveSettings;
                if (cs == null) return FFTInputMode.Instance;
                return cs is FFTCurveSettings fft ? fft.CalcSettings.InputMode : FFTInputMode.Time;
            }
        }

        public AxisValueSettings GetAxisValueSettingsOfCurve(string curveId)
        {
            int index = Guid.TryParse(curveId, out Guid id) ? curveSettingsList.FindIndex(x => x.CurveId == id) : -1;
            if (index < 0) return null;
            for (int i = 0; i < order.Length && i < axisSettingsList.Count; i++)
                if (order[i] != null && order[i].Contains(index))
                    return axisSettingsList[i];
            return null;
        }

        public AcSettings Clone()
        {
            var s = new AcSettings(Mode)
            {
                SynchronizationCurveId = SynchronizationCurveId,
                bandsAndEventsSettings = bandsAndEventsSettings.Clone(),
                curveSettingsList = curveSettingsList.ConvertAll(c => c.Clone()),
                axisSettingsList = axisSettingsList.ConvertAll(a => a.Clone()),
                order = new List<int>[order.Length]
            };
            for (int i = 0; i < order.Length; i++)
                s.order[i] = order[i] == null ? null : new List<int>(order[i]);
            return s;
        }
    }
}
