using System;
using System.Windows.Forms;
using Control=System.Windows.Forms.Control;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// Where offline data is read from.
    /// </summary>
    enum FileSourceMode
    {
        MonitorFile,
        MonitorDirectory,
        Technostring
    }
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

    enum SignalMirrorMode
    {
        Never,
        Always,
        OnSignal
    }

    enum ClearGraphMode
    {
        Never,
        IfFileNotFound,
        OnSignal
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
    /// <summary>
    /// Whether live data is shown in full or only up to the live position.
    /// </summary>
    enum LiveDataMode
    {
        Full,
        UpToLivePos
    }
}
