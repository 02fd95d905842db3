using System;
using System.Windows.Forms;

/// <summary>Image levels of the I/O tree: a level's node image in the signal tree image list.</summary>
public enum IoLevelTag
{
    Group = qualelia.IoConfiguration.SignalTreeImages.Group
}

/// <summary>
/// Host of the settings panels of the main window's content area: ioof is the panel control shown
/// now (the copy and paste handlers of the window act on it).
/// </summary>
public interface iomig
{
    Control ioof();
}

namespace qualelia
{
    /// <summary>Arguments of DiagCommandType.SetScramnetMode: the swap mode and the processor it is set on.</summary>
    [Serializable]
    public class SetScramnetModeArgs
    {
        public int SwapMode;
        public int Processor;

        public SetScramnetModeArgs(int swapMode, int processor)
        {
            SwapMode = swapMode;
            Processor = processor;
        }
    }

    /// <summary>
    /// Arguments of DiagCommandType.SetFobMode that a FOB link configuration builds (to try to
    /// activate or deactivate its link mode) and the I/O manager sends to the server as they are.
    /// </summary>
    [Serializable]
    public class SetFobLinkModeArgs
    {
    }
}
