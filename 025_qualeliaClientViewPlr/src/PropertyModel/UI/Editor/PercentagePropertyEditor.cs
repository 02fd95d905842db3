/*
 * Shows a float fraction as a percentage in a NumericUpDown with one decimal place, converting by
 * a factor of 100 in both directions.
 */
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    #region Property editor

    internal class PercentagePropertyEditor : PropertyEditor
    {
        private readonly NumericUpDown control;
        /// <summary>
        /// The last Property that was set; the getter needs it to build a new one, so it must be
        /// set before it is read.
        /// </summary>
        private Property value;

        public override Control Control => control;
       
        public override event System.EventHandler Changed;

        public override Property Value
        {
            // Divides the shown percentage back into a fraction; for example, 12.5 shown gives
            // 0.125f.
            get => value.NewPropertyWithValue((float)(control.Value / 100));
            set
            {
                this.value = value;
                // Unboxes the value as a float, so another boxed type throws; 0.25 becomes 25.
                // NumericUpDown throws when the result lies outside Minimum to Maximum.
                control.Value = (decimal)(float)value.Value * 100;
            }
        }

        public PercentagePropertyEditor(PercentagePropertyDescriptor descriptor)
        {
            control = new NumericUpDown
            {
                Minimum = (decimal)(descriptor.Minimum * 100),
                Maximum = (decimal)(descriptor.Maximum * 100),
                DecimalPlaces = 1
            };

            // Fires on every value change, whether it comes from the user or from the Value
            // setter.
            control.ValueChanged += (sender, args) => Changed?.Invoke(this, new System.EventArgs());
        }
    }
    #endregion
}
