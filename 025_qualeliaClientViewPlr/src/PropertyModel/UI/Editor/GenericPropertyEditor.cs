/*
 * Edits a Property of any type with a GenericValueEditor created for the descriptor's Type. The
 * setter keeps the incoming Property and passes its raw value to the control. The getter copies
 * the stored Property with the control's current value, so Value must be set before it is read.
 * Value changes in the control raise Changed with this editor as the sender.
 */
namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    using System;
    using System.Windows.Forms;
    using Client.View.Plr.PropertyModel.Core;
    using Client.View.Plr.PropertyModel.Core.Descriptor;
    using qualelia.View.Utility;

    class GenericPropertyEditor : PropertyEditor
    {
        private Property value;
        private readonly GenericValueEditor control;

        public GenericPropertyEditor(GenericPropertyDescriptor descriptor)
        {
            this.control = new GenericValueEditor(descriptor.Type);
            this.control.ValueChanged += (sender, args) => this.Changed?.Invoke(this, new EventArgs());
        }

        public override Control Control
        {
            get { return this.control; }
        }

        public override Property Value
        {
            get { return this.value.NewPropertyWithValue(this.control.Value); }
            set
            {
                this.value = value;
                this.control.Value = value.Value;
            }
        }

        public override event EventHandler Changed;
    }
}
