/*
 * Edits a boolean property with a check box. Setting Value stores the incoming property and ticks
 * the box from its value. Reading Value builds a new property carrying the box's current state.
 * Every tick change is re-raised as Changed.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    class BoolPropertyEditor : PropertyEditor
    {
        private Property value;
        private readonly CheckBox control;
        public override Control Control => control;

        public override Property Value
        {
            get
            {
                BoolPropertyDescriptor d = (BoolPropertyDescriptor)value.Descriptor;
                // Value must have been set first, because the new property is derived from the
                // stored one.
                return value.NewPropertyWithValue(control.Checked);
            }
            set
            {
                this.value = value;
                // The cast throws if the property's value is null or is not a boxed bool.
                control.Checked = (bool) value.Value;
            }
        }

        public BoolPropertyEditor()
        {
            control = new CheckBox();
            control.CheckedChanged += (sender, args) => { Changed?.Invoke(this, new EventArgs()); };
        }

        public override event EventHandler Changed;
    }
}
