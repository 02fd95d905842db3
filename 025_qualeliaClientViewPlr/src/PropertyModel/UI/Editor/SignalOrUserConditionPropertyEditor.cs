/*
 * Adapts SignalOrUserConditionControl to the PropertyEditor contract, passing on the view host
 * that the detail dialog needs and re-raising Changed with the editor as sender.
 */
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    internal class SignalOrUserConditionPropertyEditor : PropertyEditor
    {
        private readonly SignalOrUserConditionControl control;

        public override Control Control => control;

        public override event System.EventHandler Changed;

        public override Property Value
        {
            get => control.Value;
            set => control.Value = value;
        }


        public SignalOrUserConditionPropertyEditor(IViewHost3 viewHost3)
        {
            control = new SignalOrUserConditionControl(viewHost3);

            control.Changed += (sender, args) => Changed?.Invoke(this, new System.EventArgs());
        }
    }
}
