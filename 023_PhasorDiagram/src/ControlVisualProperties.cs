/*
 * Edits a GridDisplaySettings object through seven colour buttons and six spinners, which set pen
 * width and arrow size for the phasor, power and unbalance graphs. The constructor stores the
 * settings and sets the spinner ranges. LoadProperties fills the controls from the settings, and
 * SaveProperties writes them back; no other method here changes the settings. The defaults button
 * changes only the controls, so its values reach the settings at the next SaveProperties. They are
 * written to the registry there only in preferences mode.
 */
using qualelia.View.Utility;
using qualelia.Utility;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PhasorDiagram
{
    [ToolboxItem(false)]
    internal partial class ControlVisualProperties : UserControl, IViewPropertyControl
    {
        /// <summary>
        /// Read by LoadProperties and written by SaveProperties, which also persists it to the
        /// registry in preferences mode.
        /// </summary>
        private GridDisplaySettings gridDisplaySettings;
        private bool bConfigurePreferences;
        private bool bPLR;

        public ControlVisualProperties(GridDisplaySettings gridDisplaySettings, bool configurePreferences, bool bPLR)
        {
            // InitializeComponent creates the spinners, so it must run before ConfigureSpinners.
            // Any range that the resources applied to a spinner is then overwritten.
            InitializeComponent();
            this.gridDisplaySettings = gridDisplaySettings;
            this.bConfigurePreferences = configurePreferences;
            this.bPLR = bPLR;
            ConfigureSpinners();            
        }

        /// <summary>
        /// All pen-width spinners share one range, and all arrow-size spinners share another.
        /// LoadProperties clamps against these bounds, so they must be set before it runs.
        /// </summary>
        private void ConfigureSpinners()
        {
            this.nudPenWidthPhasor.Minimum = GraphGroupDisplaySettings.MinPenWidth;
            this.nudPenWidthPhasor.Maximum = GraphGroupDisplaySettings.MaxPenWidth;
            this.nudPenWidthPower.Minimum = GraphGroupDisplaySettings.MinPenWidth;
            this.nudPenWidthPower.Maximum = GraphGroupDisplaySettings.MaxPenWidth;
            this.nudPenWidthUnbalance.Minimum = GraphGroupDisplaySettings.MinPenWidth;
            this.nudPenWidthUnbalance.Maximum = GraphGroupDisplaySettings.MaxPenWidth;
            this.nudArrowSizePhasor.Minimum = GraphGroupDisplaySettings.MinArrowSize;
            this.nudArrowSizePhasor.Maximum = GraphGroupDisplaySettings.MaxArrowSize;
            this.nudArrowSizePower.Minimum = GraphGroupDisplaySettings.MinArrowSize;
            this.nudArrowSizePower.Maximum = GraphGroupDisplaySettings.MaxArrowSize;
            this.nudArrowSizeUnbalance.Minimum = GraphGroupDisplaySettings.MinArrowSize;
            this.nudArrowSizeUnbalance.Maximum = GraphGroupDisplaySettings.MaxArrowSize;
        }

        #region IViewPropertyControl Member

        /// <summary>
        /// Colours are copied as they are. Numbers are clamped first, because NumericUpDown throws
        /// ArgumentOutOfRangeException for a Value outside Minimum..Maximum.
        /// </summary>
        public void LoadProperties()
        {
            this.btnColorPhase1.SelectedColor = this.gridDisplaySettings.Phase1Color;
            this.btnColorPhase2.SelectedColor = this.gridDisplaySettings.Phase2Color;
            this.btnColorPhase3.SelectedColor = this.gridDisplaySettings.Phase3Color;
            this.btnColorPhaseN.SelectedColor = this.gridDisplaySettings.PhaseNColor;
            this.btnColorPhaseP.SelectedColor = this.gridDisplaySettings.PColor;
            this.btnColorPhaseQ.SelectedColor = this.gridDisplaySettings.QColor;
            this.btnColorPhaseS.SelectedColor = this.gridDisplaySettings.SColor;

            // The clamp is Min(Max(value, Minimum), Maximum). With a range of 1 to 10, a stored 15
            // becomes 10 and a stored 0 becomes 1.
            this.nudPenWidthPhasor.Value = Math.Min(Math.Max((decimal)this.gridDisplaySettings.VisualPhasorSettings.PenWidth, this.nudPenWidthPhasor.Minimum), this.nudPenWidthPhasor.Maximum);
            this.nudPenWidthPower.Value = Math.Min(Math.Max((decimal)this.gridDisplaySettings.VisualPowerSettings.PenWidth, this.nudPenWidthPower.Minimum), this.nudPenWidthPower.Maximum);
            this.nudPenWidthUnbalance.Value = Math.Min(Math.Max((decimal)this.gridDisplaySettings.VisualUnbalanceSettings.PenWidth, this.nudPenWidthUnbalance.Minimum), this.nudPenWidthUnbalance.Maximum);

            this.nudArrowSizePhasor.Value = Math.Min(Math.Max((decimal)this.gridDisplaySettings.VisualPhasorSettings.ArrowSize, this.nudArrowSizePhasor.Minimum), this.nudArrowSizePhasor.Maximum);
            this.nudArrowSizePower.Value = Math.Min(Math.Max((decimal)this.gridDisplaySettings.VisualPowerSettings.ArrowSize, this.nudArrowSizePower.Minimum), this.nudArrowSizePower.Maximum);
            this.nudArrowSizeUnbalance.Value = Math.Min(Math.Max((decimal)this.gridDisplaySettings.VisualUnbalanceSettings.ArrowSize, this.nudArrowSizeUnbalance.Minimum), this.nudArrowSizeUnbalance.Maximum);
        }

        /// <summary>
        /// The decimal spinner values are cast to int, which drops any fraction toward zero, so 2.9
        /// is stored as 2.
        /// </summary>
        public void SaveProperties()
        {
            this.gridDisplaySettings.Phase1Color = this.btnColorPhase1.SelectedColor;
            this.gridDisplaySettings.Phase2Color = this.btnColorPhase2.SelectedColor;
            this.gridDisplaySettings.Phase3Color = this.btnColorPhase3.SelectedColor;
            this.gridDisplaySettings.PhaseNColor = this.btnColorPhaseN.SelectedColor;
            this.gridDisplaySettings.PColor = this.btnColorPhaseP.SelectedColor;
            this.gridDisplaySettings.QColor = this.btnColorPhaseQ.SelectedColor;
            this.gridDisplaySettings.SColor = this.btnColorPhaseS.SelectedColor;

            this.gridDisplaySettings.VisualPhasorSettings.PenWidth = (int)this.nudPenWidthPhasor.Value;
            this.gridDisplaySettings.VisualPowerSettings.PenWidth = (int)this.nudPenWidthPower.Value;
            this.gridDisplaySettings.VisualUnbalanceSettings.PenWidth = (int)this.nudPenWidthUnbalance.Value;

            this.gridDisplaySettings.VisualPhasorSettings.ArrowSize = (int)this.nudArrowSizePhasor.Value;
            this.gridDisplaySettings.VisualPowerSettings.ArrowSize = (int)this.nudArrowSizePower.Value;
            this.gridDisplaySettings.VisualUnbalanceSettings.ArrowSize = (int)this.nudArrowSizeUnbalance.Value;
            // Without preferences mode, the changes stay only in the settings object.
            if (this.bConfigurePreferences)
            {
                this.gridDisplaySettings.SaveToRegistry();
            }
        }

        public void CloseProperties()
        {
        }

        /// <summary>
        /// There is nothing to undo, because the settings object is written only in SaveProperties.
        /// </summary>
        public void CancelProperties()
        {
        }

        #endregion
        /// <summary>
        /// Resets the controls only. Pen width has one default for all three graphs, while arrow
        /// size has a separate default per graph.
        /// </summary>
        private void btnDefaults_Click(object sender, EventArgs e)
        {
            this.btnColorPhase1.SelectedColor = GridDisplaySettings.Phase1ColorDefault;
            this.btnColorPhase2.SelectedColor = GridDisplaySettings.Phase2ColorDefault;
            this.btnColorPhase3.SelectedColor = GridDisplaySettings.Phase3ColorDefault;
            this.btnColorPhaseN.SelectedColor = GridDisplaySettings.PhaseNColorDefault;
            this.btnColorPhaseP.SelectedColor = GridDisplaySettings.PColorDefault;
            this.btnColorPhaseQ.SelectedColor = GridDisplaySettings.QColorDefault;
            this.btnColorPhaseS.SelectedColor = GridDisplaySettings.SColorDefault;

            // Unlike in LoadProperties, these values are not clamped. Each default must lie inside
            // the range set by ConfigureSpinners, or the spinner throws.
            this.nudPenWidthPhasor.Value = GraphGroupDisplaySettings.DefaultPenWidth;
            this.nudPenWidthPower.Value = GraphGroupDisplaySettings.DefaultPenWidth;
            this.nudPenWidthUnbalance.Value = GraphGroupDisplaySettings.DefaultPenWidth;

            this.nudArrowSizePhasor.Value = GraphGroupDisplaySettings.DefaultPhasorArrowSize;
            this.nudArrowSizePower.Value = GraphGroupDisplaySettings.DefaultPowerArrowSize;
            this.nudArrowSizeUnbalance.Value = GraphGroupDisplaySettings.DefaultUnbalanceArrowSize;
        }
    }
}
