/*
 * Options page for the offline x-axis, usable both as an axis property page and as a preferences
 * node. LoadDatasource picks a working configuration and shows it in the widgets. For an
 * OfflineXAxis that configuration is a clone of the axis's own; for any other datasource it is a
 * new configuration read from the profile store. SaveDatasource copies the widget state back into
 * that working copy. It then writes the copy to the profile store if asked, and applies it to the
 * axis if there is one. LoadDatasource must run first, because it is the only place axisConfig is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.GraphMan.Common;

namespace qualelia.View.GraphMan
{
    public partial class OfflineXAxisConfigControl : UserControl, IViewPropertiesNode, IViewPreferencesNode
    {
        private bool bPreferences;
        /// <summary>
        /// Stays null when the page edits preferences without a concrete axis; SaveDatasource then
        /// skips ApplyConfiguration.
        /// </summary>
        private OfflineXAxis xAxis;
        /// <summary>
        /// Working copy the widgets are loaded from and saved into.
        /// </summary>
        private OfflineXAxisConfig axisConfig;
        /// <summary>
        /// Returned by Nodes; this class adds no children to it.
        /// </summary>
        private List<IViewPreferencesNode> nodes = new List<IViewPreferencesNode>();

        public OfflineXAxisConfigControl(IViewHost host, bool bIsHd)
        {
            InitializeComponent();
        }

        /// <summary>
        /// An OfflineXAxis datasource edits that axis; anything else, including null, edits the
        /// stored defaults.
        /// </summary>
        public void LoadDatasource(object datasource, bool bPreferences)
        {
            this.bPreferences = bPreferences;

            OfflineXAxis axis = datasource as OfflineXAxis;
            if (axis != null)
            {
                xAxis = axis;
                axisConfig = xAxis.Config.Clone();

                // Only a length-based embedded manager supplies its own unit and makes the
                // length-unit checkbox visible; every other case shows seconds.
                OfflineEmbeddedGraphManager manager = ((Axis) xAxis).Manager as OfflineEmbeddedGraphManager;
                if (manager != null && manager.LengthBased)
                {
                    lbAxisUnit.Text = manager.LengthUnit;
                    ckShowLengthUnit.Visible = true;
                }
                else
                {
                    lbAxisUnit.Text = "s";
                    ckShowLengthUnit.Visible = false;
                }
            }
            else
            {
                // On this path the checkbox visibility is left as it was.
                xAxis = null;
                axisConfig = new OfflineXAxisConfig();
                axisConfig.LoadFromRegistry();
                lbAxisUnit.Text = "s";
            }

            // If RangeMode matches none of the three values, no range radio button ends up
            // checked.
            rbRangeFull.Checked = axisConfig.RangeMode == OfflineXAxisRangeMode.Full;
            rbRangePerc.Checked = axisConfig.RangeMode == OfflineXAxisRangeMode.Percentage;
            // NumericUpDown.Value throws when given a value outside Minimum..Maximum, so stored
            // values are clamped first, e.g. a ScrollPercentage of 5 is shown as 10 because
            // spScrollPerc has Minimum 10.
            spRangePerc.Value = Math.Max(spRangePerc.Minimum,
                Math.Min(spRangePerc.Maximum, new decimal(axisConfig.RangePercentage)));
            rbRangeFixed.Checked = axisConfig.RangeMode == OfflineXAxisRangeMode.Fixed;
            spFixedRange.Value = Math.Max(spFixedRange.Minimum,
                Math.Min(spFixedRange.Maximum, new decimal(axisConfig.FixedRange)));

            spScrollPerc.Value = Math.Max(spScrollPerc.Minimum,
                Math.Min(spScrollPerc.Maximum, new decimal(axisConfig.ScrollPercentage)));
            rbRangeScroll.Checked = axisConfig.ScrollMode == OfflineXAxisScrollMode.Scroll;
            rbRangeMove.Checked = axisConfig.ScrollMode == OfflineXAxisScrollMode.Move;
            rbRangeDouble.Checked = axisConfig.ScrollMode == OfflineXAxisScrollMode.Double;

            ckShowLengthUnit.Checked = axisConfig.ShowLengthUnit;
        }

        public void SaveDatasource(bool bApplyToPreferences)
        {
            // When no radio button is checked, RangeMode keeps the value loaded earlier; the
            // ScrollMode chain below behaves the same way.
            if (rbRangeFull.Checked)
                axisConfig.RangeMode = OfflineXAxisRangeMode.Full;
            else if (rbRangePerc.Checked)
                axisConfig.RangeMode = OfflineXAxisRangeMode.Percentage;
            else if (rbRangeFixed.Checked)
                axisConfig.RangeMode = OfflineXAxisRangeMode.Fixed;

            axisConfig.RangePercentage = Convert.ToSingle(spRangePerc.Value);
            axisConfig.FixedRange = Convert.ToSingle(spFixedRange.Value);
            axisConfig.ScrollPercentage = Convert.ToSingle(spScrollPerc.Value);

            if (rbRangeScroll.Checked)
                axisConfig.ScrollMode = OfflineXAxisScrollMode.Scroll;
            else if (rbRangeMove.Checked)
                axisConfig.ScrollMode = OfflineXAxisScrollMode.Move;
            else if (rbRangeDouble.Checked)
                axisConfig.ScrollMode = OfflineXAxisScrollMode.Double;

            axisConfig.ShowLengthUnit = ckShowLengthUnit.Checked;

            // The profile store is written only on request, so plain property edits do not change
            // the defaults for new axes.
            if (bApplyToPreferences)
                axisConfig.SaveToRegistry();

            if (xAxis != null)
                xAxis.ApplyConfiguration(axisConfig, false);
        }

        public string NodeName
        {
            get { return qualelia.View.Properties.Resources.Recorder_XAxis; }
        }

        public Image NodeImage
        {
            get { return Preferences.ImageList.Images[2]; }
        }

        public Control PreferencesControl
        {
            get { return this; }
        }

        public List<IViewPreferencesNode> Nodes
        {
            get { return nodes; }
        }
    }
}
