/*
 * Turns a designer drag operation into a control library entry. GetViewsFromDragEvent pulls the
 * dragged components out of the drag data, maps them to views and drops any PLR view.
 * ControlsInDragDrop only tests whether that list is non-empty. GetControlLibraryItem serializes
 * the same list through the host into a LibraryControl.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Designer.Serialization;

namespace qualelia.Client.View.Plr.Designer.Toolbox.Library.UI
{
    internal class DragDropDecoder
    {
        private readonly IViewHost3 host;
        private readonly ControlSerializer controlSerializer;

        public DragDropDecoder(IViewHost3 host)
        {
            this.host = host;
            this.controlSerializer = new ControlSerializer();
        }

        public bool ControlsInDragDrop(DragEventArgs dragEventArgs)
        {
            return GetViewsFromDragEvent(dragEventArgs).Count > 0;
        }

        /// <summary>
        /// Returns null when there is no host or nothing usable was dragged. A single view is
        /// serialized as is. Several views are first combined by Grouper into one, so the entry
        /// always holds one serialized control. In both cases the name comes from the first dragged
        /// view.
        /// </summary>
        public LibraryControl GetControlLibraryItem(DragEventArgs dragEventArgs)
        {
            if (host == null)
            {
                return null;
            }

            var views = GetViewsFromDragEvent(dragEventArgs);

            if (views.Count == 0)
            {
                return null;
            }

            SerializedControl serializedControl;

            if (views.Count == 1)
            {
                serializedControl = controlSerializer.Serialize(host, views[0]);
                return new LibraryControl { Name = views[0].ViewName, Control = serializedControl };
            }
            else
            {
                var grouper = new Grouper();
                var grouped = grouper.Group(host, views);
                serializedControl = controlSerializer.Serialize(host, grouped);
                return new LibraryControl { Name = views[0].ViewName, Control = serializedControl };
            }
        }

        private static List<IView> GetViewsFromDragEvent(DragEventArgs dragEventArgs)
        {
            var dragComponents = new ArrayList();
            var dataType = dragEventArgs.Data.GetType();

            // The drag data is matched by its runtime type name, and its DragComponents property
            // is read by reflection. Any other data object leaves the list empty and yields no
            // views.
            if (dataType.Name == "BehaviorDataObject")
            {
                dragComponents = dataType.GetProperty("DragComponents").GetValue(dragEventArgs.Data, null) as ArrayList;
            }

            if (dragComponents == null || dragComponents.Count == 0)
            {
                return new List<IView>();
            }

            var views = new List<IView>();

            foreach (var dragComponent in dragComponents)
            {
                var dragView = PlrSurface.GetViewFromControl((Control)dragComponent);

                // Plr views cannot be dragged outside
                if (dragView != null && !(dragView is PlrView))
                {
                    views.Add(dragView);
                }
            }

            return views;
        }
    }
}
