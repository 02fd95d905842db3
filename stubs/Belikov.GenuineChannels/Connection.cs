// Stand-in for Belikov.GenuineChannels' connection types.
namespace Belikov.GenuineChannels.Connection
{
    public enum GenuineConnectionType
    {
        Named,
        DiagnoseConnection,
    }
}
