using qualelia.Client.Data;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    internal partial class FlatnessView
    {
        // Rotors, limits and profile take analog channels; a vector feeds all rotors at once (AddChannel).
        private static ChannelType[] GetSupportedChannelTypes()
        {
            return new[] { ChannelType.Analog, ChannelType.Vector };
        }
    }
}
