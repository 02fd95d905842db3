/*
 * Edits an enum-valued Property with a drop-down list holding one item per value, in the order
 * Enum.GetValues returns them. The getter and setter convert between the selected index and the
 * enum's number directly. This only lines up when each enum number equals its position in that
 * list: for example, values 0, 1 and 2 map to indices 0, 1 and 2.
 */
namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using Client.View.Plr.PropertyModel.Core;
    using Client.View.Plr.PropertyModel.Core.Descriptor;

    class EnumPropertyEditor : PropertyEditor
    {
        private Property value;
        private readonly ComboBox control;

        public EnumPropertyEditor(EnumPropertyDescriptor descriptor)
        {
            this.control = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            this.control.SelectedIndexChanged += (sender, args) => Changed?.Invoke(this, new EventArgs());

            foreach (Enum enumValue in System.Enum.GetValues(descriptor.Type).Cast<Enum>())
            {
                // A value with no entry in EnumValueTexts still gets an empty item, so that item
                // positions keep matching the enum values.
                string text = descriptor.EnumValueTexts.ContainsKey(enumValue) ? descriptor.EnumValueTexts[enumValue] : string.Empty;
                this.control.Items.Add(text);
            }
        }

        public override Control Control
        {
            get { return this.control; }
        }

        public override Property Value
        {
            get
            {
                EnumPropertyDescriptor descriptor = (EnumPropertyDescriptor)value.Descriptor;
                // The selected index becomes the enum number. With no selection the index is -1,
                // which becomes the enum number -1.
                return value.NewPropertyWithValue(System.Enum.ToObject(descriptor.Type, this.control.SelectedIndex));
            }
            set
            {
                this.value = value;
                // The enum's underlying number is used as the list index. A number outside 0 to
                // count-1 makes the SelectedIndex assignment throw.
                this.control.SelectedIndex = Convert.ToInt32(value.Value);
            }
        }

        public override event EventHandler Changed;
    }
}
