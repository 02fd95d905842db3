/*
 * Shared default values for the connection: a port number and a secure channel name.
 */
namespace qualelia
{
    public sealed class PdaCommDefaultSettings
    {
        public static readonly int ServerPort = 9170;

        public static readonly string SecureChannelName = "Sec";
    }
}
