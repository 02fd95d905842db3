using qualelia.Client;
using qualelia.Client.Data;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Registry and XML wrapper around AxisTimeSettings for one view mode.
    /// </summary>
    public class AtSettings : MainRegistrySettings
    {
        public AxisTimeSettings AxisTimeSettings;

        public AtSettings(FFTView.ViewMode mode)
            : base(mode)
        {
            this.AxisTimeSettings = new AxisTimeSettings(mode);
        }

        public AtSettings(FFTView.ViewMode mode, AxisTimeSettings axisTimeSettings) : base(mode)
        {
            // A clone is kept, so later edits to the argument do not reach this instance.
            this.AxisTimeSettings = axisTimeSettings.Clone();
        }

        public AtSettings Clone()
        {
            AtSettings atSettings = new AtSettings(this.Mode)
            {
                AxisTimeSettings = this.AxisTimeSettings.Clone()
            };
            return atSettings;
        }

        /// <summary>
        /// Equality is decided by the axis time settings alone; Mode is not compared.
        /// </summary>
        public bool EqualsNotOverridde(AtSettings other)
        {
            if (!this.AxisTimeSettings.EqualsNotOverride(other.AxisTimeSettings))
                return false;
            return true;
        }

        public void SaveToRegistry()
        {
            AxisTimeSettings.SaveToRegistry();
        }

        public void LoadFromRegistry()
        {
            AxisTimeSettings.LoadFromRegistry();
        }

        /// <summary>
        /// A node without an AtSettings child yields the mode's default settings.
        /// </summary>
        public static AtSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
        {
            AtSettings settings = new AtSettings(mode);
            XmlNode atMgrState = node["AtSettings"];
            if (atMgrState != null)
            {
                AxisTimeSettings axisTimeSettings = AxisTimeSettings.LoadFromXml(mode, atMgrState);
                settings.AxisTimeSettings = axisTimeSettings;
            }
            return settings;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("AtSettings");
            AxisTimeSettings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }
    }

    /// <summary>
    /// The Atmanager uses the generic axis to display
    /// information along the x-axis. This is used in the
    /// waterfall view, contour view and peak hold view.
    /// </summary>
    public class Atmanager
    {
        Manager manager;
        AxisTime axis;

        /// <summary>
        /// The axis control is added to the view straight away, so this must be built after the
        /// view exists.
        /// </summary>
        public Atmanager(Manager manager)
        {
            this.manager = manager;
            axis = new AxisTime(this, 0);
            manager.View.Controls.Add(axis.Control);
        }

        /// <summary>
        /// Returns the manager.
        /// </summary>
        public Manager Manager
        {
            get
            {
                return manager;
            }
        }

        /// <summary>
        /// Returns the axis.
        /// </summary>
        public AxisTime Axis
        {
            get
            {
                return axis;
            }
        }

        /// <summary>
        /// Return manual set time range for the axis.
        /// Relevant for peak hold and waterfall view.
        /// </summary>
        public double ManualTimeRangeMs
        {
            get
            {
                return axis.ManualTimeRangeMs;
            }
        }

        /// <summary>
        /// Return the current scale type of the axis
        /// The scale type indicates how the transformation
        /// between data values and pixel positions is made.
        /// </summary>
        public ScaleType ScaleType
        {
            get
            {
                return axis.CurrentScaleType;
            }
        }

        public AtSettings CreateSettings()
        {
            AtSettings settings = new AtSettings(manager.View.Mode)
            {
                AxisTimeSettings = axis.CreateSettings()
            };
            return settings;
        }

        public void ApplySettings(AtSettings settings, SettingsActions actions)
        {
            axis.ApplySettings(settings.AxisTimeSettings, actions, false);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("AtManager");
            AtSettings atMgrState = CreateSettings();
            atMgrState.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        public static AtSettings LoadFromXml(FFTView.ViewMode mode, XmlNode xmlIn)
        {
            AtSettings settings = new AtSettings(mode);
            // Looks up the AtManager child that SaveToXml writes; if it is missing, defaults are
            // returned.
            xmlIn = xmlIn["AtManager"];
            if (xmlIn != null)
            {
                settings = AtSettings.LoadFromXml(mode, xmlIn);
            }
            return settings;
        }

        public void UpdatePosition() {
            axis.Layout.Position = manager.LayoutManager.GetValuePos(axis.PrefPos);
        }

        public void OnPlanecountChanged() {
            // Re-applies the axis's own current settings so it rescales to the new plane count.
            axis.ApplySettings(axis.CreateSettings(), new SettingsActions(false, false), false);
        }

        public void OnLayoutModeChanged() {
            bool visible = (manager.LayoutManager.LayoutMode == LayoutMode.Contour);
            // Shown only in contour layout, and then only while the chart itself is visible.
            Axis.Control.Visible = visible ? manager.Chart.Visible : false;
        }

        /// <summary>
        /// fullLayReq is only ever set to true here, never cleared, so callers can collect requests
        /// from several axes.
        /// </summary>
        public bool AutoScale(Graphics gfx, ref bool fullLayReq) {
            bool autoScaleChanged = axis.AutoScale();
            if (autoScaleChanged) {
                fullLayReq = true;
            }
            return autoScaleChanged;
        }

        /// <summary>Gets the center timestamp of the newest timeslice (latest plane)</summary>
        public long GetLastCenterTimestamp()
        {
            // -1 means no synchronization curve or no data.
            Curve curve = manager.AcManager.GetSynchronizationCurve();
            if (curve == null)
                return -1;

            CurveData data = curve.GetMostRecentCurveData();
            if (data == null) return -1;
            return data.CenterTime;
        }

        /// <summary>Gets the center timestamp of the oldest timeslice (the most front plane)</summary>
        public long GetOldestCenterTimestamp()
        {
            Curve curve = manager.AcManager.GetSynchronizationCurve();
            if (curve == null)
                return -1;

            CurveData data = curve.GetOldestCurveData();
            if (data == null) return -1;
            return data.CenterTime;
        }

        /// <summary>
        /// Should only work in waterfall/Peak Hold. The user clicked on a plane and updates the selected plane accordingly.
        /// </summary>
        public void UpdateSelectedPlane(Point p)
        {
            // The position is taken along the axis: X when the axis is aligned to the bottom,
            // otherwise Y.
            int posAlongAxis;
            if (axis.Layout.Align == Alignment.Horizontal)
            {
                posAlongAxis = p.X;
            }
            else
            {
                posAlongAxis = p.Y;
            }
            double recordNb = axis.CurrentScale.TransformToScale(posAlongAxis);
            int record = GetRecordByAxisValue(recordNb);
            // A negative record means no plane was hit, and the selection stays unchanged.
            if (record >= 0)
            {
                manager.AcManager.ChangeSelectedRecord(record, null);
                manager.Invalidate();
            }
        }

        /// <param name="val">How large should the time between record and Oldest record (d) be that the record is returned. </param>
        private int GetRecordByAxisValue(double val)
        {
            int record = -1;
            if (axis.CurrentAxisTimeType == AxisTimeType.TimePlanes)
            {
                // Axis record numbers start at 1 while records start at 0, so axis value 3 selects
                // record 2.
                record = (int)Math.Round(val) - 1;
            }
            else
            {
                // synchronized data, so center time is the same for all display channels
                ContourPainter contourPainter = manager.AcManager.GetSynchronizationCurve()?.painter as ContourPainter;
                if (contourPainter != null)
                {
                    record = (int)Math.Round(contourPainter.GetRecordByAxisTime(val));
                }
            }
            return record;
        }
    }
}
