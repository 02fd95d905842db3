using qualelia.IoConfiguration;

namespace qualelia.Client.Data
{
    /// <summary>
    /// The settings the client's channels are built with: how signals are named (the mode the signal trees
    /// show) and the buffer sizes archives are created with.
    /// </summary>
    internal static class SdkServer
    {
        public static SignalNameMode SignalNameMode
        {
            get { return cytaRio.Shared.Gui.Controls.Tree.CSignalTreeEx.SignalNameMode; }
        }

        public static int MinBlockSize
        {
            get { return ArchiveManager.ArchiveBuffer; }
        }

        public static int MinTextSize
        {
            get { return ArchiveManager.ArchiveTextBuffer; }
        }
    }
}
