using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.DatFile;
using qualelia.Client.View;
using qualelia.Client;
using qualelia.IoConfiguration;
using System.Drawing.Imaging;

namespace qualelia.View.GraphMan.Data
{
    /// <summary>
    /// Bit flags; combine values with bitwise OR to show several signal kinds at once.
    /// </summary>
    [Flags]
    public enum SignalTreeFilter
    {
        /// <summary>
        /// Means that analog signals should appear in the tree
        /// </summary>
        Analog = 1,

        /// <summary>
        /// Means that digital signals should appear in the tree
        /// </summary>
        Digital = 2,

        /// <summary>
        /// Means that technostring signals should appear in the tree
        /// </summary>
        Technostring = 4,

        /// <summary>
        /// Means that all special nodes (fence, slider, etc) should appear in the tree
        /// </summary>
        SpecialNodes = 8,

        /// <summary>
        /// Means that all not valid nodes (invalid signalnodes (red x), empty groupnodes) should appear in the tree.
        /// Also means that all hidden (disabled2) signal nodes should appear in the tree
        /// </summary>
        Invalid = 16,

        /// <summary>
        /// Means that all temp disabled nodes (gray x) should appear in the tree
        /// </summary>
        TempDisabled = 32,

        /// <summary>
        /// Means that vectors signals should appear in the tree
        /// </summary>
        Vector = 64,
        Camera = 128,

        /// <summary>
        /// Means that only writeable signals should appear in the tree
        /// </summary>
        OnlyWriteable = 256,

        /// <summary>
        /// Info field nodes, shown by Default.
        /// </summary>
        GlobalInfoFields = 512,
        ChannelInfoFields = 1024,
        /// <summary>
        /// Means that the signals that are shown by default in the tree
        /// It is analog, digital, global info fields and channel info fields
        /// </summary>
        Default = 1539
    }

    /// <summary>
    /// Bit flags for which tree levels are shown; combine with bitwise OR.
    /// </summary>
    [Flags]
    public enum SignalTreeMode
    {
        /// <summary>
        /// Modules will be shown in the tree
        /// </summary>
        Modules = 1,

        /// <summary>
        /// Groups will be shown in the tree
        /// </summary>
        Groups = 2,

        /// <summary>
        /// Signals will be shown in the tree
        /// </summary>
        Signals = 4,

        /// <summary>
        /// All modules, groups and signals will be shown in the tree
        /// </summary>
        All = 7
    }
}
