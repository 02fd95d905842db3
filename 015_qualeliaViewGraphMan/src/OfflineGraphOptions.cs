using System;
using System.Windows.Forms;
using Control=System.Windows.Forms.Control;

namespace qualelia.View.GraphMan
{
    // FileSourceMode, SignalMirrorMode, ClearGraphMode and LiveDataMode: see OfflineGraphConfig.cs.
    enum OfflineXAxisRangeMode
    {
        Full,
        Percentage,
        Fixed
    }

    /// <summary>
    /// How the offline x axis behaves when the view moves.
    /// </summary>
    enum OfflineXAxisScrollMode
    {
        Scroll,
        Move,
        Double
    }

    /// <summary>
    /// Which column, if any, a text file uses as x base.
    /// </summary>
    enum TextFileXBaseColumn
    {
        None,
        Absolute,
        Relative
    }
}
