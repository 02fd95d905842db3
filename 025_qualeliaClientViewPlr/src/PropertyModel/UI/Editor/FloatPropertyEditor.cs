/*
 * Edits a float Property in a plain text box. Changed fires only when the user presses Return or
 * focus leaves the box, not on every keystroke. Reading Value parses the text in the current
 * culture and falls back to the last Property that was set when parsing fails.
 */
namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Client.View.Plr.PropertyModel.Core;
    using Client.View.Plr.PropertyModel.Core.Descriptor;

    class FloatPropertyEditor : PropertyEditor
    {
        private Property value;
        private readonly TextBox control;

        public FloatPropertyEditor( )
        {
            this.control = new TextBox();
            this.control.KeyUp += ControlOnKeyUp;
            this.control.Leave += ControlOnLeave;
        }

        private void ControlOnLeave(object sender, EventArgs eventArgs)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void ControlOnKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode == Keys.Return)
                Changed?.Invoke(this, new EventArgs());
        }

        public override Control Control
        {
            get { return this.control; }
        }

        public override Property Value
        {
            get
            {
                // NumberStyles.Any accepts signs, group separators, exponents and currency
                // symbols. For example, under a culture with a comma as decimal separator, the
                // text "1,5" parses as 1.5.
                if (float.TryParse(this.control.Text, NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat, out float result))
                {
                    return value.NewPropertyWithValue(result);
                }
                return this.value;
            }
            set
            {
                this.value = value;
                // Value.Value must be a boxed float. It is formatted with the current culture, the
                // same culture the getter parses with.
                float fValue = (float)value.Value;
                this.control.Text = fValue.ToString();
            }
        }

        public override event EventHandler Changed;
    }
}
