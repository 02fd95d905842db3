/*
 * Edits a channel property with a channel tree combo box. The setter unwraps the ChannelId value
 * into the combo's id string. The getter wraps the combo's current string in a new ChannelId under
 * the stored descriptor. Combo value changes are forwarded as Changed. The tree uses the
 * descriptor's filter widened by range functions, and the combo gets one extra special entry.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    class ChannelPropertyEditor : PropertyEditor
    {
        private readonly ChannelTreeCombobox control;
        private Property value;
        public override Control Control => control;

        public override Property Value
        {
            // Reading before any set throws, because the descriptor comes from the stored
            // property.
            get => new Property
            {
                Descriptor = value.Descriptor,
                Value = new ChannelId(control.ChannelId)
            };
            set
            {
                this.value = value;
                ChannelId id = (ChannelId)value.Value;
                control.ChannelId = id.Value;
            }
        }

        public ChannelPropertyEditor(IViewHost3 viewHost, ChannelPropertyDescriptor descriptor)
        {
            control = new ChannelTreeCombobox(viewHost)
            {
                Location = new System.Drawing.Point(0, 0),
                Size = new System.Drawing.Size(150, 21),
                MultiSource = true,
            };

            // The OR keeps whatever the descriptor allows and adds range function channels on top.
            control.Tree.Filter = descriptor.Filter | ChannelTreeFilter.RangeFunctions;
            control.ValueChanged += (o, e) => { Changed?.Invoke(this, new EventArgs()); };

            string s = "unassigned";
            // Adds an entry keyed by this string, with a resource label and the delete icon,
            // beside the real channels.
            control.AddSpecialNode(s, qualelia.View.Utility.Properties.Resources.Unassigned,
                qualelia.View.Utility.Properties.Resources.Delete);
        }

        public override event EventHandler Changed;
    }
}
