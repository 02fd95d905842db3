/*
 * Adapts NumberFormatEditControl to PropertyEditor. Value reads and writes the control's
 * NumberFormat directly, and the control's Changed is re-raised with this editor as sender.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    class NumberFormatPropertyEditor : PropertyEditor
    {
        private readonly NumberFormatEditControl control;
        public override Control Control => control;

        public override Property Value
        {
            // Returns whatever property the control holds, without building a new one.
            get => control.NumberFormat;
            set => control.NumberFormat = value;
        }

        public NumberFormatPropertyEditor(NumberFormatPropertyDescriptor propertyDescriptor)
        {
            control = new NumberFormatEditControl();
            control.Changed += (sender, args) => Changed?.Invoke(this, new EventArgs());
        }

        public override event EventHandler Changed;
    }
}
