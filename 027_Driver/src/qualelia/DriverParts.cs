// Bases and roles of the driver parts, the namespaces the sources import, and the board answer check.
using qualelia.Driver;
using qualelia.IoConfiguration;

public abstract class BoardAccessBase { }
public abstract class ProcessImageWriterBase { }
public abstract class IoWriterBase { }
public interface IChannelModeController { }
public interface InterruptConfig { }

public static class IoCommandCheck
{
    /// <summary>The board's error byte of a finished command: 0 means done without error.</summary>
    public static bool IsSuccess(uint errorCode)
    {
        return errorCode == 0;
    }
}

internal static class DriverLink
{
    /// <summary>A driver part attaches only to a link whose board memory the driver maps.</summary>
    public static void Require(IoDriver host, PhysId link)
    {
        if (host.GetChannel(link, 1) == null)
            throw new CDriverException("ErrDriverLinkNotFound", 0xE0000002u, link.ToString());
    }
}

public partial class BufferAccess
{
    public override void Attach(PhysId link) { DriverLink.Require(Host, link); }
}

public partial class LinkRegisterDriver
{
    public override void Attach(PhysId link)
    {
        DriverLink.Require(Host, link);
        // The link's shared block starts empty for the new owner.
        byte[] buffer = GetBuffer(link);
        if (buffer != null)
            System.Array.Clear(buffer, 0, buffer.Length);
    }
}

public partial class LegacyChecksumCalculator
{
    public override void Attach(PhysId link) { DriverLink.Require(Host, link); }
}

namespace qualelia.Plugins { internal static class NamespaceMarker { } }
namespace qualelia.Processing { internal static class NamespaceMarker { } }
namespace qualelia.HW { internal static class NamespaceMarker { } }
namespace qualelia.Properties { internal static class NamespaceMarker { } }
