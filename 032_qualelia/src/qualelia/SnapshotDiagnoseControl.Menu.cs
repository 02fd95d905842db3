using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia
{
    // The right-click menu of the snapshot diagnose grid: the row's sub-module becomes persobj, whose
    // last spectrum and time files (or their folders) the four menu handlers of the control open.
    public partial class SnapshotDiagnoseControl
    {
        void snapshotDiagnoseGridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType != GridMenuType.Row || e.HitInfo == null || !e.HitInfo.InRow)
                return;
            SnapshotSubModuleViewModel row = this.snapshotDiagnoseGridView.GetRow(e.HitInfo.RowHandle) as SnapshotSubModuleViewModel;
            this.persobj = row == null ? null : row.SubModuleDiagnoseObject;
            if (this.persobj == null)
                return;
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add("Open spectrum file", null, this.saveSpectrumFileToolStripMenuItem_Click).Enabled = !string.IsNullOrEmpty(this.persobj.LastFileUncSpectrum);
            menu.Items.Add("Open time file", null, this.saveTimeFileToolStripMenuItem_Click).Enabled = !string.IsNullOrEmpty(this.persobj.LastFileUncTime);
            menu.Items.Add("Open spectrum file directory", null, this.openSpectrumFileDirContextItem_Click).Enabled = !string.IsNullOrEmpty(this.persobj.LastFileUncSpectrum);
            menu.Items.Add("Open time file directory", null, this.openTimeFileDirContextItem_Click).Enabled = !string.IsNullOrEmpty(this.persobj.LastFileUncTime);
            menu.Show(this.snapshotDiagnoseGridControl, e.Point);
        }
    }

    /// <summary>The buffering animation of the snapshot diagnose grid: how long one animation of the jobs' bars runs (ms).</summary>
    internal static class BufferProgress
    {
        public const int animationTimerInterval = 1000;
    }
}

namespace qualelia.Utility
{
    /// <summary>The window that message boxes about the server's files belong to: the I/O manager's main window.</summary>
    internal static class ServerAccess
    {
        public static IWin32Window Parent
        {
            get { return iomjp.ape; }
        }
    }
}
