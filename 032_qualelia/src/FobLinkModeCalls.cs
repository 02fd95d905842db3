using qualelia;
using qualelia.IoConfiguration;

/// <summary>The arguments of the server command SetFobMode a FOB link asks for (the main window queues them).</summary>
internal static class FobLinkModeCalls
{
    /// <summary>A FOB device link (iocxh) always has a link mode; another link only when its protocol is known; else null.</summary>
    public static SetFobLinkModeArgs iocbb(this iocwt link)
    {
        return link is iocxh || link.iocb != FobLinkProtocolEnum.unknown ? new SetFobLinkModeArgs() : null;
    }
}
