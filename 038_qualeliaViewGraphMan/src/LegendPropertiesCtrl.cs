/*
 * Edits the legend and tooltip settings of a graph configuration, which is either a preferences
 * object or the config of a live GraphManager. LoadDatasource copies the config fields into the
 * controls, and SaveDatasource writes them back into that same config object, so it needs
 * LoadDatasource to have run first. Change handlers keep each custom text box enabled only when
 * its Custom radio is checked, and keep the opacity panel visible only for the second legend
 * style. Entering either custom text box shows a format help tooltip beside it.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.GraphMan.Common;
using System.Drawing;
using qualelia.View.GraphMan.Utility;


namespace qualelia.View.GraphMan
{
    internal partial class LegendPropertiesCtrl : UserControl, IViewPropertiesNode, IViewPreferencesNode
    {
        /// <summary>
        /// Config being edited in place; it stays null until LoadDatasource sets it.
        /// </summary>
        private PrefGraphMan config;

        /// <summary>
        /// True when the datasource was a preferences object; SaveDatasource then skips copying
        /// into Preferences.
        /// </summary>
        private bool bPreferences;

        /// <summary>
        /// Created empty here and never filled, so this node has no child nodes.
        /// </summary>
        private System.Collections.Generic.List<IViewPreferencesNode> nodes;

        public LegendPropertiesCtrl()
        {
            InitializeComponent();
            nodes = new System.Collections.Generic.List<IViewPreferencesNode>();
            // Item order matches the LegendStyle values, because SelectedIndex is cast to and from
            // LegendStyle when loading and saving.
            cbLegendStyle.Items.Add(Properties.Resources.LegendTransparent);
            cbLegendStyle.Items.Add(Properties.Resources.LegendOpaque);
            cbLegendStyle.Items.Add(Properties.Resources.LegendInvisible);
            // Called directly with a null sender to set the text boxes' enabled state before any
            // data is loaded; neither handler reads sender.
            RadioCheckedChanged(null, EventArgs.Empty);
            CustomTooltipCheckedChanged(null, EventArgs.Empty);
            // Puts the colour button 6 pixels to the right of the checkbox, after the resources
            // have set both positions.
            btDigitalColor.Left = ckDigitalColor.Right + 6;
        }

        private void RadioCheckedChanged(object sender, EventArgs e)
        {
            this.tbLegendCustomString.Enabled = this.rbLegendCustom.Checked;
        }

        private void CustomTooltipCheckedChanged(object sender, EventArgs e)
        {
            this.tbTTCustomString.Enabled = this.rbTTCustom.Checked;
        }

        #region IViewPropertiesNode Members

        public void LoadDatasource(object datasource, bool bPreferences)
        {
            this.bPreferences = bPreferences;
            if (bPreferences)
                config = (PrefGraphMan)datasource;
            else
            {
                // For a graph, its Config object itself is edited, so saved changes land on that
                // graph.
                GraphManager gf = datasource as GraphManager;
                config = gf.Config;
            }

            rbTTCustom.Checked = config.UseCustomTooltip;
            // Set explicitly, because unchecking rbTTCustom alone would leave neither radio
            // checked.
            rbTTComments.Checked = !rbTTCustom.Checked;

            this.tbLegendCustomString.Text = config.CustomLegendString;
            this.tbTTCustomString.Text = config.CustomTooltipString;

            cbLegendStyle.SelectedIndex = (int)config.LegendStyle;
            spOpacity.SetIntValue(config.LegendOpacity);

            ckDigitalColor.Checked = config.UseFixedLegendColorForDigitals;
            btDigitalColor.SelectedColor = config.LegendColorForDigitals;

            // For any other LegendFormat value, the legend radios keep whatever state they already
            // had.
            switch (config.LegendFormat)
            {
                case LegendFormat.Names:
                    this.rbLegendName.Checked = true;
                    break;
                case LegendFormat.NamesAndValues:
                    this.rbLegendNameValue.Checked = true;
                    break;
                case LegendFormat.Custom:
                    this.rbLegendCustom.Checked = true;
                    break;
            }
        }

  
        public void SaveDatasource(bool bApplyToPreferences)
        {
            // apply
            config.CustomTooltipString = this.tbTTCustomString.Text;
            config.CustomLegendString = this.tbLegendCustomString.Text;

            config.UseCustomTooltip = this.rbTTCustom.Checked;

            // If no legend radio is checked, LegendFormat keeps its previous value.
            if (this.rbLegendName.Checked == true)
                config.LegendFormat = LegendFormat.Names;
            else if (this.rbLegendNameValue.Checked == true)
                config.LegendFormat = LegendFormat.NamesAndValues;
            else if (this.rbLegendCustom.Checked == true)
                config.LegendFormat = LegendFormat.Custom;

            // For example, selecting the second item (opaque) stores LegendStyle value 1.
            config.LegendStyle = (LegendStyle)cbLegendStyle.SelectedIndex;
            config.LegendOpacity = spOpacity.GetIntValue();

            config.UseFixedLegendColorForDigitals = ckDigitalColor.Checked;
            config.LegendColorForDigitals = btDigitalColor.SelectedColor;


            // When editing a graph with apply-to-preferences requested, a clone goes to one
            // Preferences slot: HdMode with PlrMode gives PlrHdGraphMan, HdMode alone gives
            // HdGraphMan, PlrMode with AnalyzerMode gives PlrAnalyzerGraphMan, PlrMode alone gives
            // PlrGraphMan, and otherwise GraphMan.
            if (!bPreferences && bApplyToPreferences)
            {
                if (config.HdMode)
                {
                    if (config.PlrMode)
                        Preferences.PlrHdGraphMan = config.Clone();
                    else
                        Preferences.HdGraphMan = config.Clone();

                }
                else
                    if (config.PlrMode)
                        if (config.AnalyzerMode)
                            Preferences.PlrAnalyzerGraphMan = config.Clone();
                        else
                            Preferences.PlrGraphMan = config.Clone();
                    else
                        Preferences.GraphMan = config.Clone();
            }
        }

        public string NodeName
        {
            get { return Properties.Resources.Legend; }
        }

        public System.Drawing.Image NodeImage
        {
            // Uses entry 10 of the shared preferences image list.
            get { return (Image)Preferences.ImageList.Images[10]; }
        }

        #endregion

        #region IViewPreferencesNode Members


        public Control PreferencesControl
        {
            get { return this; }
        }

        public System.Collections.Generic.List<IViewPreferencesNode> Nodes
        {
            get { return nodes; }
        }

        #endregion



        private void TextfieldEnter(object sender, EventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl == null)
                return;

            // The field's Location is relative to its group box, so it is mapped to screen
            // coordinates and then to this control's, since Show takes a point relative to this.
            Point point = PointToClient(ctrl.Parent.PointToScreen(ctrl.Location));
            // offset it a bit to be directly right of the entered text field
            Point loc = new Point(point.X + ctrl.Width + 10, point.Y);
            // For example, a field at X 12 and 200 wide puts the tooltip at X 222.
            ttFormatHelp.Show(Properties.Resources.LegendTooltip, this, loc);
        }

        private void TextfieldLeave(object sender, EventArgs e)
        {
            ttFormatHelp.Hide(this);
        }


        private void cbLegendStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is the opaque style, the only one whose opacity can be edited.
            pnlOpacity.Visible = cbLegendStyle.SelectedIndex == 1;
        }
    }
}
