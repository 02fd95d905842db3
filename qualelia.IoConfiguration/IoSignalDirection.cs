// Direction of an I/O signal.
namespace qualelia.IoConfiguration
{
    public enum IoSignalDirection
    {
        Input = 0,
    }
}
