/*
 * Wraps a FillColorControl as a PropertyEditor. Value is read from and written to the control
 * directly, with no Property kept here, and the control's Changed events are raised again with
 * this editor as the sender.
 */
namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    using System;
    using System.Windows.Forms;
    using Client.View.Plr.PropertyModel.Core;
    using Client.View.Plr.PropertyModel.Core.Descriptor;

    class FillColorPropertyEditor : PropertyEditor
    {
        private readonly FillColorControl control;

        public FillColorPropertyEditor()
        {
            this.control = new FillColorControl();
            this.control.Changed += (sender, args) => this.Changed?.Invoke(this, new EventArgs());
        }

        public override Control Control
        {
            get { return this.control; }
        }

        public override Property Value
        {
            get { return control.Value; }
            set { control.Value = value; }
        }

        public override event EventHandler Changed;
    }
}
