using System.Windows.Forms;

namespace cytaRio.Client.iomt
{
    /// <summary>
    /// The panel of iomti's one tab: shows the page the main window's tree opens for the item (the
    /// node handler iomjp.iomao picks for its kind) and hands the item and apply on to that page.
    /// </summary>
    public class iomth : UserControl, iomid
    {
        private Control page;

        public void iomax(object item, object context)
        {
            iomjp window = iomjp.ape;
            iomls handler = window == null || item == null ? null : window.iomao(item);
            Control control = handler == null ? null : handler.iopc();
            if (control != this.page)
            {
                this.Controls.Clear();
                this.page = control;
                if (control != null)
                {
                    control.Dock = DockStyle.Fill;
                    this.Controls.Add(control);
                }
            }
            iomid shown = this.page as iomid;
            if (shown != null)
                shown.iomax(handler.iopa(), context);
        }

        public void iomay()
        {
            iomid shown = this.page as iomid;
            if (shown != null)
                shown.iomay();
        }
    }
}
