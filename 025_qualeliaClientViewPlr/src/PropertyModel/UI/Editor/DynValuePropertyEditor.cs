/*
 * Adapts DynValueControl to the PropertyEditor contract. Value passes straight through to the
 * control, which is also the exposed Control.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    class DynValuePropertyEditor : PropertyEditor
    {
        private readonly DynValueControl control;
        public override Control Control => control;

        public override Property Value
        {
            get => control.Value;
            set => control.Value = value;
        }

        public DynValuePropertyEditor(IViewHost3 viewHost3)
        {
            control = new DynValueControl(viewHost3);
            // Re-raising with this editor as sender means listeners see the editor rather than the
            // inner control.
            control.Changed += (sender, args) => { Changed?.Invoke(this, new EventArgs()); };
        }

        public override event EventHandler Changed;
    }
}
