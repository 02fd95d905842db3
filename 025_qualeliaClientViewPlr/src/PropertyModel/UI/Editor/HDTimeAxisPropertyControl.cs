/*
 * Edits the per-button visibility flags of an HDTimeAxisSettings value through twelve check boxes,
 * one per TimeAxisButtons slot. Setting Value stores the Property and copies each ButtonVisibility
 * entry into its check box. Reading Value writes the check box states back into that same settings
 * object and wraps it with NewPropertyWithValue. Every check box handler raises Changed, and
 * HDTimeAxisPropertyEditor re-raises it as the PropertyEditor used by the property grid. Value
 * must be set before it is read, because the getter dereferences the stored property.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.ViewObjects.HDTimeAxis;
// ReSharper disable IdentifierTypo

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    public partial class HDTimeAxisPropertyControl : UserControl
    {
        /// <summary>
        /// Last Property handed to the Value setter; the getter builds its result from it, so it is
        /// null until the setter has run.
        /// </summary>
        private Property property;

        public Property Value
        {
            get
            {
                // When the value is not HDTimeAxisSettings, the stored property comes back
                // unchanged and the check boxes are ignored.
                if (!(property.Value is HDTimeAxisSettings result)) return property;
                // HDTimeAxisSettings is a reference type, so result is the stored settings object
                // itself; these writes change it in place before it is wrapped.
                result.ButtonVisibility[(int)TimeAxisButtons.ZoomOut] = cbZoomOut.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.ZoomIn] = cbZoomIn.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.Reset] = cbReset.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.Play] = cbPlay.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.Pause] = cbPause.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.FastLeft] = cbPanLeftFast.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.SlowLeft] = cbPanLeft.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.SlowRight] = cbPanRight.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.FastRight] = cbPanRightFast.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.TimePicker] = cbDateTimePicker.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.MarkerAux] = cbMarkerGrid.Checked;
                result.ButtonVisibility[(int)TimeAxisButtons.AutoZoom] = cbAutoZoom.Checked;

                // The returned Property wraps the same settings object that the stored property
                // already holds.
                return property.NewPropertyWithValue(result);
            }
            set
            {
                property = value;

                var buttonComponent = property.Value as HDTimeAxisSettings;

                // When the value is not HDTimeAxisSettings, the check boxes keep whatever state
                // they had before.
                if (buttonComponent == null) return;

                // Each assignment that actually flips a box raises its CheckedChanged, so Changed
                // can fire several times while a value is being loaded.
                cbZoomOut.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.ZoomOut];
                cbZoomIn.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.ZoomIn];
                cbReset.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.Reset];
                cbPlay.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.Play];
                cbPause.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.Pause];
                cbPanLeftFast.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.FastLeft];
                cbPanLeft.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.SlowLeft];
                cbPanRight.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.SlowRight];
                cbPanRightFast.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.FastRight];
                cbDateTimePicker.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.TimePicker];
                cbMarkerGrid.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.MarkerAux];
                cbAutoZoom.Checked = buttonComponent.ButtonVisibility[(int)TimeAxisButtons.AutoZoom];
            }
        }

        /// <summary>
        /// Carries no detail about which box changed; listeners read Value again to get the full
        /// state.
        /// </summary>
        public event EventHandler Changed;

        public HDTimeAxisPropertyControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// All twelve CheckedChanged handlers are identical: each just raises Changed.
        /// </summary>
        private void cbZoomOut_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbZoomIn_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbAutoZoom_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbReset_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbMarkerGrid_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbPlay_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbPause_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbPanLeftFast_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbPanLeft_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbPanRight_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbPanRightFast_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void cbDateTimePicker_CheckedChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, new EventArgs());
        }
    }

    /// <summary>
    /// Adapts HDTimeAxisPropertyControl to the PropertyEditor contract by passing Value straight
    /// through to the control.
    /// </summary>
    internal class HDTimeAxisPropertyEditor : PropertyEditor
    {
        private readonly HDTimeAxisPropertyControl control;

        public override Control Control => control;

        public override event EventHandler Changed;

        public override Property Value
        {
            get => control.Value;
            set => control.Value = value;
        }

        public HDTimeAxisPropertyEditor()
        {
            control = new HDTimeAxisPropertyControl();

            // Re-raises the control's Changed with the editor as sender, so subscribers see the
            // editor rather than the inner control.
            control.Changed += (sender, args) => Changed?.Invoke(this, new EventArgs());
        }
    }
}
