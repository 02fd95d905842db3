using System;
using System.Windows.Forms;

namespace qualelia.View.Utility
{
    /// <summary>Drag and drop helpers of the views and signal trees.</summary>
    public static partial class DragDropHelper
    {
        /// <summary>
        /// Runs DoDragDrop on <paramref name="source"/>; an exception thrown by a drop target
        /// ends the drag with no effect instead of leaving the modal drag loop.
        /// </summary>
        public static DragDropEffects DoDragDropWithExceptions(Control source, object data, DragDropEffects allowedEffects)
        {
            try
            {
                return source.DoDragDrop(data, allowedEffects);
            }
            catch (Exception ex)
            {
                qualelia.Logging.qualeliaLogger.Log(ex, "Drag and drop failed");
                return DragDropEffects.None;
            }
        }
    }
}
