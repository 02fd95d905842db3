using System.Collections.Generic;
using qualelia.Client.View;

namespace qualelia.View.Interfaces
{
    /// <summary>
    /// Host service (IViewHost.GetService) through which views command other views of the layout: to all views,
    /// to the views of a container, or to the views whose GUID paths are given (focusing one of them).
    /// </summary>
    public interface IViewCommander
    {
        void SendCommand(IViewCommand command);
        void SendCommand(IViewCommand command, IViewContainer container);
        void SendCommand(IViewCommand command, IList<string> viewIds, string focusViewId, IViewContainer container = null);

        /// <summary>The outermost container holding the view, or null.</summary>
        IViewContainer GetParentContainer(IView view);

        /// <summary>A tree of the views of the whole layout, or of one container.</summary>
        IViewTree CreateViewTree(IViewContainer container = null);

        /// <summary>The display names of the views with these GUID paths.</summary>
        IEnumerable<string> GetNames(IEnumerable<string> viewIds);
    }
}
