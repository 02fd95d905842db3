/*
 * Edits a color-valued Property through a ButtonColorEdit control. The setter keeps the incoming
 * Property and shows its value as a Color, and the getter returns a copy of that Property carrying
 * the currently selected color. Color changes in the control are raised as this editor's Changed
 * event.
 */
namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Client.View.Plr.PropertyModel.Core;
    using Client.View.Plr.PropertyModel.Core.Descriptor;
    using qualelia.View.Utility;

    class ColorPropertyEditor : PropertyEditor
    {
        private Property value;
        private readonly ButtonColorEdit control;

        public ColorPropertyEditor(ColorPropertyDescriptor colorPropertyDescriptor)
        {
            this.control = new ButtonColorEdit {AllowTransparant = colorPropertyDescriptor.AllowTransparency};
            this.control.ColorChanged += (sender, args) => this.Changed?.Invoke(this, new EventArgs());
        }

        public override Control Control
        {
            get { return this.control; }
        }

        public override Property Value
        {
            get
            {
                // The stored Property is the template for the result, so Value must be set before
                // it is read.
                return value.NewPropertyWithValue(this.control.SelectedColor);
            }
            set
            {
                this.value = value;
                // Value.Value must be a boxed Color, or this cast throws.
                this.control.SelectedColor = (Color)value.Value;
            }
        }

        public override event EventHandler Changed;
    }
}
