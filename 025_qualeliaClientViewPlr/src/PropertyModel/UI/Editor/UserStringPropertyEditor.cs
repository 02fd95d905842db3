/*
 * A combo-box editor for UserString values that reports each value change of the combo box through
 * Changed.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    // ReSharper disable once InconsistentNaming
    internal class UserStringPropertyEditor : PropertyEditor
    {
        private readonly qualelia.View.Utility.UserStringCombobox control;

        private Core.Property value;

        public override Control Control => control;

        public override Core.Property Value
        {
            // Builds a new Property from the stored descriptor and a clone of the selected
            // UserString, rather than handing out the combo box's own object.
            get => new Core.Property
            {
                Descriptor = value.Descriptor, 
                Value = control.UserString.Clone()
            };
            set
            {
                this.value = value;
                // The as cast yields null for a value of any other type instead of throwing.
                control.UserString = value.Value as qualelia.View.Utility.UserStrings.UI.UserString;
            }
        }

        public UserStringPropertyEditor(IViewHost3 viewHost3)
        {
            control = new qualelia.View.Utility.UserStringCombobox(viewHost3) { Location = new System.Drawing.Point(0, 0), Size = new System.Drawing.Size(150, 21) };
            control.ValueChanged += (o, e) => Changed?.Invoke(this, new EventArgs());
        }

        public override event EventHandler Changed;
    }
}
