using System;

namespace qualelia.View.FFT.Dialogs
{
    internal partial class ControlMarkers
    {
        /// <summary>
        /// Runs once after the local grid has loaded: the marker row added for "add new" (the last
        /// one) gets the focus and its editor opens, so the user can name the marker at once.
        /// </summary>
        private void timerAddNewLocalMarker_Method(object sender, EventArgs e)
        {
            timerAddNewLocalMarker.Stop();
            if (!addNewLocalMarker || addNewLocalMarkerHandled)
                return;
            addNewLocalMarkerHandled = true;
            int lastRow = gridViewLocalMarkers.DataRowCount - 1;
            if (lastRow < 0)
                return;
            gridViewLocalMarkers.FocusedRowHandle = lastRow;
            gridViewLocalMarkers.ShowEditor();
        }
    }
}
