using System;
using System.Windows.Forms;
using Control=System.Windows.Forms.Control;

namespace qualelia.View.GraphMan
{
#if COPY // copy of OfflineGraphConfig.cs, which is built
    /// <summary>
    /// Where offline data is read from.
    /// </summary>
    enum FileSourceMode
    {
        MonitorFile,
        MonitorDirectory,
        Technostring
    }
#endif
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

#if COPY // copy of OfflineGraphConfig.cs, which is built
    enum SignalMirrorMode
    {
        Never,
        Always,
        OnSignal
    }
#endif

#if COPY // copy of OfflineGraphConfig.cs, which is built
    enum ClearGraphMode
    {
        Never,
        IfFileNotFound,
        OnSignal
    }
#endif

    /// <summary>
    /// Which column, if any, a text file uses as x base.
    /// </summary>
    enum TextFileXBaseColumn
    {
        None,
        Absolute,
        Relative
    }
#if COPY // copy of OfflineGraphConfig.cs, which is built
    /// <summary>
    /// Whether live data is shown in full or only up to the live position.
    /// </summary>
    enum LiveDataMode
    {
        Full,
        UpToLivePos
    }
#endif
}
