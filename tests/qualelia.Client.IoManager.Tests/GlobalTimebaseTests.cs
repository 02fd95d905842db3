using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    public class GlobalTimebaseTests
    {
        // A slow interval typed on the General page that the Generator's 10 ms no longer fits opens the global time
        // base dialog with the Generator's change required (9 ms, the nearest multiple of 3 ms); its time base edited
        // in the grid and OK refused by the configuration checksum check, Cancel leaves interval and time base as
        // they were: the applied configuration keeps both.
        [Fact]
        public void ChangeTheChecksumCheckRefusesLeavesTheConfiguration()
        {
            string listed = null;
            bool stayedOpen = false;
            iocagx result = WindowPages.ApplyOnPage<iomjj>("General", page =>
            {
                var slow = WindowPages.Find<NumericUpDown>(page, "spSlow");
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<GlobalTimebaseChangedForm>().FirstOrDefault();
                    if (form == null)
                        return;
                    timer.Stop();
                    var view = (GridView)WindowPages.Find<GridControl>(form).MainView;
                    listed = view.GetRowCellValue(0, "ModuleName") + " " + view.GetRowCellValue(0, "NewTimebaseInMs") + " " + view.GetRowCellValue(0, "ChangeTimebase");
                    view.SetRowCellValue(0, "NewTimebaseInMs", 12.0);
                    WindowPages.Find<Button>(form, "btOk").PerformClick();
                    stayedOpen = form.Visible && form.DialogResult == DialogResult.None;
                    WindowPages.Find<Button>(form, "btCancel").PerformClick();
                };
                timer.Start();
                slow.Value = 3;
                typeof(iomjj).GetMethod("spSlow_Validated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { slow, null });
                timer.Dispose();
                Assert.Equal("100", slow.Text);
            });
            Assert.Equal("1: Generator 9 True", listed);
            Assert.True(stayedOpen);
            Assert.Equal(1000000, result.ioccn);
            Assert.Equal(100000, result.ioccm.Single(m => m.Name == "Generator").Timebase);
        }
    }
}
