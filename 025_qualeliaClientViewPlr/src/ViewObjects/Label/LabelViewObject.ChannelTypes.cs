using qualelia.Client.Data;

namespace qualelia.Client.View.Plr.ViewObjects.Label
{
    internal partial class LabelViewObject
    {
        /// <summary>Channels a drop may put on the label: numbers, digital and text values.</summary>
        private static ChannelType[] GetSupportedChannelTypes()
        {
            return new[] { ChannelType.Analog, ChannelType.Digital, ChannelType.Text };
        }
    }
}
