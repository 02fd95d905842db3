/*
 * Declares a callback that receives a changed property, and an interface for controls that raise a
 * request to close all flyout windows.
 */
using qualelia.Client.View.Plr.PropertyModel.Core;
using System.ComponentModel;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    public delegate void PropertyValueChanged(Property newProperty);

    public interface IFlyoutOwnerControl
    {
        event System.EventHandler CloseAllFlyoutWindows;
    }
}
