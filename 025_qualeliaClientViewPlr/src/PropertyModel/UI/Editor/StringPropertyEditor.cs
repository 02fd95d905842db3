/*
 * A TextBox editor for string properties, capped at the descriptor's maximum length. It raises
 * Changed only when the user presses Return or leaves the box, not on every keystroke.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    internal class StringPropertyEditor : PropertyEditor
    {
        private readonly TextBox control;
        private Property value;

        public override Control Control => control;

        public override Property Value
        {
            // Reading Value wraps the current text in a copy of the last assigned property.
            get => value.NewPropertyWithValue(control.Text);
            set
            {
                this.value = value;
                // A non-string Value makes this cast throw. A null Value leaves the text box
                // empty.
                var stringValue = (string) value.Value;
                control.Text = stringValue;
            }
        }

        public StringPropertyEditor(StringPropertyDescriptor descriptor)
        {
            control = new TextBox {MaxLength = descriptor.MaximumLength};
            control.KeyUp += ControlOnKeyUp;
            control.Leave += ControlOnLeave;
        }

        private void ControlOnLeave(object sender, EventArgs eventArgs)
        {
            Changed?.Invoke(this, new EventArgs());
        }

        private void ControlOnKeyUp(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode == Keys.Return)
            {
                Changed?.Invoke(this, new EventArgs());
            }
        }

        public override event EventHandler Changed;
    }
}
