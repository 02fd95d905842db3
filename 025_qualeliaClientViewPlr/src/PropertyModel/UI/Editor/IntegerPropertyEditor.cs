/*
 * A NumericUpDown editor for integer properties, bounded by the descriptor's minimum and maximum,
 * that raises Changed on every change of the control's value.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    internal class IntegerPropertyEditor : PropertyEditor
    {
        private Property value;
        private readonly NumericUpDown control;

        public override Control Control => control;

        public override Property Value
        {
            // The decimal control value is cast to int and wrapped in a copy of the last assigned
            // property.
            get => value.NewPropertyWithValue((int)control.Value);
            set
            {
                this.value = value;
                var intValue = (int) value.Value;
                // An out-of-range value is stored but the control keeps its previous number. For
                // example, 150 with a maximum of 100 leaves the control as it was.
                if ((decimal) intValue <= control.Maximum && intValue >= control.Minimum)   // only set the value if it's valid
                {
                    control.Value = intValue;
                }
            }
        }

        public IntegerPropertyEditor(IntPropertyDescriptor descriptor)
        {
            control = new NumericUpDown { Minimum = descriptor.Minimum, Maximum = descriptor.Maximum };
            control.ValueChanged += (sender, args) => Changed?.Invoke(this, new EventArgs());
        }

        public override event EventHandler Changed;
    }
}
