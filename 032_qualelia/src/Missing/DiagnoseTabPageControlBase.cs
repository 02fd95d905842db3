using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// Base of a module's diagnostics tab page that shows the module's signals in a grid (gridControl,
    /// there from the constructor on, so a page can hook its handlers before InitComponent lays it out).
    /// IsDataModified tells whether the page holds edits not yet taken over.
    /// </summary>
    public class DiagnoseTabPageControlBase : UserControl
    {
        protected DiagnoseGridControl gridControl;

        public DiagnoseTabPageControlBase()
        {
            gridControl = new DiagnoseGridControl();
        }

        /// <summary>Puts the grid onto the page, filling it.</summary>
        protected void InitComponent()
        {
            SuspendLayout();
            gridControl.Dock = DockStyle.Fill;
            Controls.Add(gridControl);
            ResumeLayout(false);
        }

        public virtual bool IsDataModified => false;
    }
}
