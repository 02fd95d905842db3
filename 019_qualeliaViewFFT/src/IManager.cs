/*
 * Declares the base manager contract, which is itself a mouse-wheel handler. It covers resource
 * access, selection, visibility, collapse state, and key-up and key-down handling; both key
 * methods return a bool.
 */
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.Utility;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public interface IManager:IMouseWheelHandler
    {
        ResourceManager ResourceManager { get; }
        bool IsSelected();
        void SetSelected(bool selected);
        bool IsVisible();
        void SetCollapsed(bool collapsed);
        bool IsCollapsed();
        bool ProcessKeyUp(Keys keys);
        bool ProcessKeyDown(Keys keys);
    }
}
