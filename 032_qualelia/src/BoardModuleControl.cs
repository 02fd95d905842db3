using System;
using System.Windows.Forms;

/// <summary>
/// Module page of a board: a change in its property grid is reported as a change of the board's
/// property (OnBoardPropertyChanged; the base handles it as the module page does), and
/// m_RefreshDevices lays the pages of the board's devices out again and shows them anew.
/// </summary>
public class BoardModuleControl : ModuleControl
{
    /// <summary>The board module shown.</summary>
    protected iocalv m_module => _module;

    /// <summary>Lays the device pages out again (true: even when their number did not change) and shows their values.</summary>
    protected Action<bool> m_RefreshDevices;

    public BoardModuleControl()
    {
        m_RefreshDevices = force =>
        {
            iomag(force);
            iomr();
        };
    }

    protected override void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
        OnBoardPropertyChanged(s, new BoardPropertyChangedEventArgs(e));
    }

    /// <summary>A property of the board was changed in the grid.</summary>
    protected virtual void OnBoardPropertyChanged(object sender, BoardPropertyChangedEventArgs e)
    {
        base.OnPropertyValueChanged(sender, e.GridArgs);
    }
}
