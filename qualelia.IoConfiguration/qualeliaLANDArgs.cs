using System;

namespace qualelia.IoConfiguration
{
    // The arguments of the server's qualeliaLAND device commands as the qualeliaNetE interface page (032
    // qualelia/Utility/iomaqr.cs) sends them; the callback gets the found devices (ObjectFound), the messages and
    // the end of the command.

    /// <summary>Look for devices on the network adapters (their ids) for at most TimeoutMs.</summary>
    [Serializable]
    public class qualeliaLAND_DiscoveryArgs
    {
        public qualeliaLAND_DiscoveryArgs(string[] adapters, int timeoutMs, IQualeliaCallback callback)
        {
            Adapters = adapters;
            TimeoutMs = timeoutMs;
            Callback = callback;
        }

        public string[] Adapters { get; }
        public int TimeoutMs { get; }
        public IQualeliaCallback Callback { get; }
    }

    /// <summary>Let the device's LED blink for Seconds.</summary>
    [Serializable]
    public class qualeliaLAND_BlinkArgs
    {
        public qualeliaLAND_BlinkArgs(qualeliaLAND_DeviceInfo device, int seconds, IQualeliaCallback callback)
        {
            Device = device;
            Seconds = seconds;
            Callback = callback;
        }

        public qualeliaLAND_DeviceInfo Device { get; }
        public int Seconds { get; }
        public IQualeliaCallback Callback { get; }
    }

    /// <summary>Send the device (reached through the network adapter) its network settings; Lock keeps them from being changed by others.</summary>
    [Serializable]
    public class qualeliaLAND_NetworkSettingsArgs
    {
        public qualeliaLAND_NetworkSettingsArgs(string ndisAdapter, qualeliaLAND_DeviceInfo device, IQualeliaCallback callback)
        {
            NdisAdapter = ndisAdapter;
            Device = device;
            Callback = callback;
        }

        public string NdisAdapter { get; }
        public qualeliaLAND_DeviceInfo Device { get; }
        public IQualeliaCallback Callback { get; }
        public bool Lock { get; set; }
    }
}
