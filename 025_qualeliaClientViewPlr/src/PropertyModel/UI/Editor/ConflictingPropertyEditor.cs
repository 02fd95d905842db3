/*
 * Adapts ConflictingPropertyControl to the PropertyEditor contract. Control exposes the control,
 * Value passes straight through to the control's Value, and the control's Changed event is raised
 * again.
 */
namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Client.View.Plr.PropertyModel.Core;
    using Client.View.Plr.PropertyModel.Core.Descriptor;

    class ConflictingPropertyEditor : PropertyEditor
    {
        private readonly ConflictingPropertyControl control;

        public ConflictingPropertyEditor(IViewHost3 viewHost3)
        {
            this.control = new ConflictingPropertyControl(viewHost3);
            // The original sender and args are forwarded, so listeners see the control as the
            // sender rather than this editor.
            this.control.Changed += (sender, args) => this.Changed?.Invoke(sender, args);
        }

        public override Control Control
        {
            get { return this.control; }
        }

        public override Property Value
        {
            get { return this.control.Value; }
            set { this.control.Value = value; }
        }

        public override event EventHandler Changed;
    }
}
