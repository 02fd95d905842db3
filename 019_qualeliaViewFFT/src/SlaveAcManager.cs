using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.View.FFT
{
    /// <summary>
    /// The value axis and curves of a slave window (spectrum, time, slice, scatter). A slave window
    /// has one value axis carrying all its curves, kept in the order of the main view's curves;
    /// the axis takes the colour of the first curve.
    /// </summary>
    public abstract class SlaveAcManager : IDisposable
    {
        private const string Section = "AcManager";

        protected SlaveGraphManager slaveManager;
        protected List<AxisValue> axes = new List<AxisValue>();
        protected List<SlaveCurve> curves = new List<SlaveCurve>();

        /// <summary>The window's value axis exists from the start: the slave managers set it up right after creating this.</summary>
        protected SlaveAcManager(SlaveGraphManager slaveManager)
        {
            this.slaveManager = slaveManager;
            AddAxisIfThereIsNone();
        }

        public SlaveGraphManager SlaveManager => slaveManager;

        public List<AxisValue> ValueAxes => axes;

        public List<SlaveCurve> Curves => curves;

        /// <summary>Axis controls still hosted by a window are left for that window to dispose.</summary>
        public virtual void Dispose()
        {
            foreach (SlaveCurve curve in curves)
                curve.Dispose();
            foreach (AxisValue axis in axes)
            {
                axis.DisposeChannelInfos();
                if (axis.Control.Parent == null && !axis.Control.IsDisposed)
                    axis.Control.Dispose();
            }
        }

        #region axes and curves

        public AxisValue GetFirstValueAxis() => axes.Count > 0 ? axes[0] : null;

        public AxisValue GetValueAxis(SlaveCurve curve) => curve != null && curves.Contains(curve) ? GetFirstValueAxis() : null;

        /// <summary>A null axis gives all curves (the list itself, not a copy).</summary>
        public List<SlaveCurve> GetCurves(AxisValue vAxis)
        {
            if (vAxis == null || axes.Contains(vAxis))
                return curves;
            return new List<SlaveCurve>();
        }

        public bool IsAlone(AxisValue vAxis) => axes.FindAll(a => a.Layout.Position == vAxis.Layout.Position).Count == 1;

        public SlaveCurve GetCurveWithId(Guid id) => curves.Find(c => c.GetCurveId() == id);

        public bool HasCurveWithCurveId(Guid id) => GetCurveWithId(id) != null;

        public List<Guid> GetAllCurveIds() => curves.ConvertAll(c => c.GetCurveId());

        public void UpdatePositions()
        {
            foreach (AxisValue axis in axes)
                axis.Layout.Position = slaveManager.GetValuePos(axis.PrefPos);
        }

        public void AddAxisIfThereIsNone()
        {
            if (axes.Count > 0)
                return;
            int colorIndex = slaveManager.View.GetAxisColorIndexOfFirstCurve();
            AxisValue axis = CreateAxis(colorIndex >= 0 ? colorIndex : 0);
            axes.Add(axis);
            UpdatePositions();
            Control.ControlCollection ctrls = slaveManager.Chart.Parent?.Controls;
            if (ctrls != null && !ctrls.Contains(axis.Control))
                ctrls.Add(axis.Control);
        }

        protected virtual AxisValue CreateAxis(int colorIndex) => new AxisValue(slaveManager, colorIndex);

        public void AddCurve(SlaveCurve curve)
        {
            AddAxisIfThereIsNone();
            curves.Add(curve);
            OrderAllCurvesAndAxes();
            UpdateColorOfVerticalAxis();
        }

        public void Remove(SlaveCurve curve)
        {
            if (curve == null || !curves.Remove(curve))
                return;
            curve.Dispose();
            UpdateColorOfVerticalAxis();
        }

        /// <summary>Removes the curves of the axis; the window keeps its single value axis.</summary>
        public void Remove(AxisValue vAxis)
        {
            if (vAxis == null || !axes.Contains(vAxis))
                return;
            Clear();
        }

        /// <summary>Deletes all curves.</summary>
        public void Clear()
        {
            foreach (SlaveCurve curve in curves)
                curve.Dispose();
            curves.Clear();
        }

        /// <summary>The curves in the order of the main view's curves; curves it no longer has go last.</summary>
        public void OrderAllCurvesAndAxes()
        {
            List<Guid> order = slaveManager.View.GetCurveIds();
            int Index(SlaveCurve c)
            {
                int i = order.IndexOf(c.GetCurveId());
                return i < 0 ? int.MaxValue : i;
            }
            List<SlaveCurve> sorted = new List<SlaveCurve>(curves);
            sorted.Sort((a, b) => Index(a).CompareTo(Index(b)));
            curves.Clear();
            curves.AddRange(sorted);
        }

        /// <summary>The first curve of the axis is the one that sets the axis colour.</summary>
        public bool IsFirst(SlaveCurve c, AxisValue vAxis) => vAxis != null && GetCurves(vAxis).IndexOf(c) == 0;

        /// <summary>The value axis takes the colour of the first curve.</summary>
        public void UpdateColorOfVerticalAxis()
        {
            AxisValue axis = GetFirstValueAxis();
            if (axis == null || curves.Count == 0)
                return;
            axis.ColorIndex = curves[0].GetColorIndex();
        }

        public void AdvanceAxes(qualelia.Client.View.AdvanceInfo[] advanceInfos)
        {
            foreach (AxisValue axis in axes)
                axis.Advance(advanceInfos);
        }

        /// <summary>The channels of the axis limits; the curves' channels are the main view's.</summary>
        public void GetChannels(List<string> channels)
        {
            foreach (AxisValue axis in axes)
                axis.GetChannels(channels);
        }

        public void ResetPaintData()
        {
            foreach (SlaveCurve curve in curves)
                curve.ClearPaintData();
        }

        #endregion

        #region controls

        public void RemoveAllControls(Control.ControlCollection collectionToRemoveFrom)
        {
            foreach (AxisValue axis in axes)
                if (collectionToRemoveFrom.Contains(axis.Control))
                    collectionToRemoveFrom.Remove(axis.Control);
        }

        public void AddAllControls(Control.ControlCollection collectionToAddTo)
        {
            foreach (AxisValue axis in axes)
                if (!axis.Control.IsDisposed && !collectionToAddTo.Contains(axis.Control))
                    collectionToAddTo.Add(axis.Control);
        }

        public void VisualizeAxes()
        {
            foreach (AxisValue axis in axes)
                if (!axis.Control.IsDisposed)
                    axis.Control.Visible = !axis.Hidden;
        }

        #endregion

        #region settings

        public abstract SlaveAcSettings CreateSettings();

        /// <summary>Fills the common part of settings created by a derived manager.</summary>
        protected void CreateSettingsHelp(ref SlaveAcSettings settings)
        {
            AxisValue axis = GetFirstValueAxis();
            settings.slaveAxisValueSettings = axis != null ? axis.CreateSettings() : new AxisValueSettings(slaveManager.View.Mode);
            foreach (SlaveCurve curve in curves)
            {
                settings.slaveCurveSettingsList.Add(curve.CreateSettings());
                settings.curveIds.Add(curve.GetCurveId());
            }
        }

        /// <summary>The axis settings go to the value axis, each curve's settings to the curve with its id.</summary>
        public virtual void ApplySettings(SlaveAcSettings settings, SettingsActions actions)
        {
            if (settings == null)
                return;
            AddAxisIfThereIsNone();
            if (settings.slaveAxisValueSettings != null)
                axes[0].ApplySettings(settings.slaveAxisValueSettings, actions);
            foreach (SlaveCurveSettings cs in settings.slaveCurveSettingsList)
                GetCurveWithId(cs.CurveId)?.ApplySettings(cs.Clone(), actions);
            UpdateColorOfVerticalAxis();
        }

        /// <summary>Applies the curve styles by index, only when the lists match in length.</summary>
        protected void ApplyCurveStyles(SlaveAcSettings settings, SettingsActions actions)
        {
            if (curves.Count != settings.slaveCurveSettingsList.Count)
                return;
            for (int i = 0; i < curves.Count; i++)
                curves[i].ApplyStyleSettings(settings.slaveCurveSettingsList[i], actions);
        }

        public static bool InspectraIsPresent(List<SlaveCurveSettings> curveSettings)
        {
            foreach (SlaveCurveSettings cs in curveSettings)
                if (!string.IsNullOrEmpty(cs.InspectraId))
                    return true;
            return false;
        }

        #endregion

        #region XML

        public abstract SlaveCurve LoadSlaveCurveFromXml(SlaveGraphManager slaveManager, XmlNode node);

        /// <summary>Replaces the curves by those of the layout and returns the settings, with the layout's axis settings.</summary>
        public SlaveAcSettings LoadFromXml(XmlNode slaveNode)
        {
            XmlNode node = slaveNode?[Section];
            if (node != null)
            {
                Clear();
                AddAxisIfThereIsNone();
                foreach (XmlNode curveNode in node.SelectNodes("curve"))
                {
                    SlaveCurve curve = LoadSlaveCurveFromXml(slaveManager, curveNode);
                    if (curve != null)
                        curves.Add(curve);
                }
                OrderAllCurvesAndAxes();
                LoadFromXmlHelp(node);
            }
            SlaveAcSettings settings = CreateSettings();
            if (node?["AxisValue"] != null)
                settings.slaveAxisValueSettings = AxisValueSettings.LoadFromXml(slaveManager.View.Mode, node);
            return settings;
        }

        protected virtual void LoadFromXmlHelp(XmlNode acManagerNode)
        {
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(Section);
            GetFirstValueAxis()?.SaveToXml(xmlOut);
            foreach (SlaveCurve curve in curves)
            {
                xmlOut.WriteStartElement("curve");
                curve.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();
            }
            SaveToXmlHelp(xmlOut);
            xmlOut.WriteEndElement();
        }

        protected virtual void SaveToXmlHelp(XmlTextWriter xmlOut)
        {
        }

        #endregion
    }
}
