/*
 * Delegate type for drag-drop notifications carrying a sender and an untyped handler.
 */
namespace qualelia.Client.View.Plr.Designer.Toolbox.Library.UI
{
    public delegate void DragDropEventHandler(object sender, object dragDropHandler);
}
