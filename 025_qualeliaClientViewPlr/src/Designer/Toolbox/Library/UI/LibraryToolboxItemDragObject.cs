/*
 * Carries a library toolbox item through a drag, with a slot for the drag-drop handler that goes
 * with it.
 */
namespace qualelia.Client.View.Plr.Designer.Toolbox.Library.UI
{
    internal class LibraryToolboxItemDragObject
    {
        public LibraryToolboxItem Item;
        public object DragDropHandler;

        public LibraryToolboxItemDragObject(LibraryToolboxItem Item)
        {
            this.Item = Item;
        }
    }
}
