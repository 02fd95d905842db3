/*
 * Edits a picture transform held as DynValueSettings through a channel tree combo box. The combo
 * lists module, transformation and offline analysis channels, plus one special entry per transform
 * mode. A fixed transform is stored statically as the mode's integer in DefaultValue; a
 * channel-driven one keeps the channel id. The setter maps either form into the combo's id string,
 * the getter parses it back, and combo changes are re-raised as Changed.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.ViewObjects.SimplePicture;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    class PictureTransformPropertyEditor : PropertyEditor
    {
        private readonly ChannelTreeCombobox control;
        private Property value;
        public override Control Control => control;

        public override Property Value
        {
            get
            {
                // A fresh settings object is built on every read; the stored property is only used
                // for its descriptor.
                DynValueSettings dynValue = new DynValueSettings(0d);
                string channelId = control.ChannelId;
                // Special entries are keyed by enum names, so a successful parse means a fixed
                // mode was picked. For example, "Rotate90" gives DefaultValue
                // (int)PictureTransformMode.Rotate90 and an empty channel id. Enum.TryParse also
                // accepts a plain number string, which would be read as a mode too.
                if (Enum.TryParse(channelId, out PictureTransformMode mode))
                {
                    dynValue.DefaultValue = (int) mode;
                    dynValue.ChannelId = string.Empty;
                }
                else
                {
                    dynValue.ChannelId = channelId;
                }
                // Throws if Value was never set, because the descriptor comes from the stored
                // property.
                return new Property
                {
                    Descriptor = value.Descriptor,
                    Value = dynValue
                };
            }
            set
            {
                this.value = value;
                DynValueSettings dynValue = (DynValueSettings)value.Value;
                if (dynValue.IsStatic())
                {
                    // DefaultValue is narrowed to int and turned into the enum name that keys a
                    // special entry. A number with no named mode becomes a digit string and
                    // matches no entry.
                    control.ChannelId = ((PictureTransformMode)(int) dynValue.DefaultValue).ToString();
                }
                else
                {
                    control.ChannelId = dynValue.ChannelId;
                }
            }
        }

        public PictureTransformPropertyEditor(IViewHost3 viewHost)
        {
            control = new ChannelTreeCombobox(viewHost)
            {
                Location = new System.Drawing.Point(0, 0),
                Size = new System.Drawing.Size(150, 21),
            };

            // The filter is fixed here and does not depend on any descriptor.
            control.Tree.Filter = ChannelTreeFilter.Modules | ChannelTreeFilter.Transformations |
                                  ChannelTreeFilter.OfflineAnalysis;
            control.ValueChanged += (o, e) => { Changed?.Invoke(this, new EventArgs()); };

            control.AddSpecialNode(PictureTransformMode.None.ToString(), Properties.Resources.TF_None,
                qualelia.View.Utility.Properties.Resources.Delete);
            control.AddSpecialNode(PictureTransformMode.Rotate90.ToString(), Properties.Resources.TF_Rotate90, Properties.Resources.rotate90);
            control.AddSpecialNode(PictureTransformMode.Rotate180.ToString(), Properties.Resources.TF_Rotate180, Properties.Resources.rotate180);
            control.AddSpecialNode(PictureTransformMode.Rotate270.ToString(), Properties.Resources.TF_Rotate270, Properties.Resources.rotate270);
            control.AddSpecialNode(PictureTransformMode.FlipHorz.ToString(), Properties.Resources.TF_FlipHorz, Properties.Resources.FlipHorizontal);
            control.AddSpecialNode(PictureTransformMode.FlipVert.ToString(), Properties.Resources.TF_FlipVert, Properties.Resources.FlipVertical);
        }

        public override event EventHandler Changed;
    }
}
