/*
 * A GridView subclass whose SetViewRect override only calls the base; TimeTableControl uses it as
 * its grid view.
 */
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.View.FFT
{
    public class GridView2 : GridView
    {
        public GridView2()
        {
        }

        protected override void SetViewRect(Rectangle newValue)
        {
            base.SetViewRect(newValue);
        }
    }
}
