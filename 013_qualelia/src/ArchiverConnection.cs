/// <summary>
/// Groups the connected flag, server, archiver, display name and rights that ArchiverStatusControl
/// reads.
/// </summary>
public class ArchiverConnection {
    public bool Connected { get; set; }

    public qualelia.Server.stba Server { get; set; }

    public qualelia.Server.Archiver.stbe Archiver { get; set; }

    public string ServerName { get; set; }

    public qualelia.Plugins.hdd Rights { get; set; }
}
