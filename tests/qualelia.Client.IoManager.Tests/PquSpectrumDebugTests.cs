using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.PQU;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using Xunit;
using static qualelia.Client.IoManager.Tests.WindowPages;

// Two module pages that no node of the window opens: their controllers in ModuleBase.cs make them, and the
// window's tree makes no such controller. The tests take each page from its controller as the controller's
// CreateDerivedControl gives it.
// - The PQU spectrum page (qualelia/Client/IoManager/PQUSpectrumSubModuleControl.cs, of the spectrum controller
//   PQUSpectrumSubModuleControlBase): its grid menu's Harmonics entries switch the module's harmonics on or off.
// - The Inspectra debug module page (InspectraDebugModuleControl.Designer.cs, of the controller
//   InspectraDBGModuleControl): its own iomag (which the module page's ShowModule calls) fills its analog grid with
//   the debug module's debug signals (iocagn, on the module's input link), grouped by their kind; the module checks
//   an edited one and gives the entry of a new row.
public class PquSpectrumDebugTests
{
    // The spectrum page of the spectrum controller, on a spectrum module with four harmonics (orders 2 to 5), while the
    // window is open (the page builds its menus for the window): "disable all odd harmonics" of its grid menu switches
    // the odd harmonics off, the even ones stay on.
    [Fact]
    public void TheSpectrumPagesMenuSwitchesTheOddHarmonicsOff()
    {
        var config = new iocagx();
        iocalv module = config.iocab(ModuleType.PQUSpectrum);
        module.Links[0].iocag = Enumerable.Range(2, 4).Select(order => (iocbap)new iocawd
        {
            SignalNr = order - 2, Name = "H" + order, Active = true, Order = order, iohp = PQUAnalogSignalFunction.HarmonicsVoltageRelative, iocak = PQUInput.PhaseVoltage1,
        }).ToArray();
        config.iocz(module);

        ApplyOnPage<Control>(_ => { }, window => Nodes(Find<TreeControl>(window).Nodes).First(), _ =>
        {
            var controller = new qualelia.Client.IoManager.PQUSpectrumSubModuleControlBase(null, module);
            var page = Assert.IsType<qualelia.Client.IoManager.PQUSpectrumSubModuleControl>(controller.CreateDerivedControl());
            using (var form = new Form { Size = new Size(700, 600) })
            {
                page.Dock = DockStyle.Fill;
                form.Controls.Add(page);
                form.Show();
                page.iomax(module.Links[0], module);
                Application.DoEvents();

                // a right click on the analog grid opens its menu with the Harmonics entry
                GridControl grid = All(page).OfType<GridControl>().First(g => ((GridView)g.MainView).RowCount == 4);
                typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 20, 20, 0) });
                var harmonics = (ToolStripMenuItem)typeof(qualelia.Client.IoManager.PQUSpectrumSubModuleControl)
                    .GetField("harmonicsMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
                Assert.IsType<ContextMenuStrip>(harmonics.Owner);
                harmonics.Owner.Hide();
                harmonics.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == iocah.ioca("PQU.DisableAllOddHarmonics")).PerformClick();
                Application.DoEvents();
                // the page stays in the controllers' cache: the form does not dispose it
                form.Controls.Remove(page);
                form.Close();
            }
        });

        Assert.Equal(new[] { ("H2", true), ("H3", false), ("H4", true), ("H5", false) }, module.Links[0].iocag.Select(s => (s.Name, s.Active)));
    }

    // The debug page of the Inspectra debug controller, on a debug module whose debug signal names a signal of another
    // module: renamed in the page's grid to a name no module has, the debug module marks it as not found; renamed to an
    // active signal of another module, as found.
    [Fact]
    public void ADebugSignalEditedOnTheDebugPageIsCheckedByTheModule()
    {
        var config = new iocagx();
        iocalv source = config.iocab(ModuleType.PQUSpectrum);
        source.Links[0].iocag = new iocbap[] { new iocbap { Name = "Flow", Active = true } };
        config.iocz(source);
        var entry = new iocagn { Name = "Flow", Active = true };
        var debug = new iocafn { Name = "Debug" };
        debug.Links[0].iocag = new iocbap[] { entry };
        config.iocz(debug);

        var controller = new qualelia.Client.IoManager.InspectraDBGModuleControl(null, debug);
        var page = Assert.IsType<InspectraDebugModuleControl>(controller.CreateDerivedControl());
        page.iomax(debug.Links[0], debug);
        // the page's own iomag fills its analog grid with the module's debug signals, grouped by their kind
        GridView view = page.iomdd.iomb;
        Assert.Equal(1, view.GroupCount);
        Assert.Equal(1, view.DataRowCount);
        Assert.Same(entry, view.GetRow(0));

        view.SetRowCellValue(0, view.Columns["Name"], "Pressure");
        Assert.Equal("Pressure", entry.Name);
        Assert.False(entry.iocf);

        view.SetRowCellValue(0, view.Columns["Name"], "Flow");
        Assert.True(entry.iocf);
    }

    // A new row made in the debug page's grid is a new debug signal of the module (its entry, which the module gives
    // numbered after its last one), added to the module's link and shown in the grid.
    [Fact]
    public void ANewRowOnTheDebugPageIsANewDebugSignalOfTheModule()
    {
        var config = new iocagx();
        var debug = new iocafn { Name = "Debug" };
        debug.Links[0].iocag = new iocbap[] { new iocagn { Name = "Flow", SignalNr = 4, Active = true } };
        config.iocz(debug);

        var page = (InspectraDebugModuleControl)new qualelia.Client.IoManager.InspectraDBGModuleControl(null, debug).CreateDerivedControl();
        page.iomax(debug.Links[0], debug);
        GridView view = page.iomdd.iomb;
        Assert.Equal(1, view.DataRowCount);
        view.AddNewRow();

        Assert.Equal(new[] { 4, 5 }, debug.Links[0].iocag.Select(s => s.SignalNr));
        iocagn added = Assert.IsType<iocagn>(debug.Links[0].iocag[1]);
        Assert.Equal(2, view.DataRowCount);
        Assert.Contains(added, Enumerable.Range(0, view.DataRowCount).Select(view.GetRow));
    }

    // The input editor the spectrum page sets for PQU settings (iocatv.ioca, iomgk) drops down the inputs of the unit's grid
    // type in PQUInput order (a grid without neutral: the currents, then the line voltages), with the setting's input
    // preselected, and gives the picked input as a new setting of the same unit.
    [Fact]
    public void TheSpectrumPagesInputEditorOffersTheInputsOfTheUnitsGrid()
    {
        var config = new iocagx();
        iocalv module = config.iocab(ModuleType.PQUSpectrum);
        config.iocz(module);
        var page = (qualelia.Client.IoManager.PQUSpectrumSubModuleControl)new qualelia.Client.IoManager.PQUSpectrumSubModuleControlBase(null, module).CreateDerivedControl();
        page.iomax(module.Links[0], module);
        var editor = Assert.IsAssignableFrom<iocatu>(iocatv.ioca);

        var unit = new iocavw { iocc = PQUGridType.GridWithoutNPE };
        var setting = new iocawa(PQUInput.LineVoltage23, unit);
        var picker = new InputPicker();
        var picked = Assert.IsType<iocawa>(editor.ione(null, picker, setting));

        Assert.Equal(new[] { PQUInput.PhaseCurrent1, PQUInput.PhaseCurrent2, PQUInput.PhaseCurrent3, PQUInput.LineVoltage12, PQUInput.LineVoltage23, PQUInput.LineVoltage31 }, picker.Listed);
        Assert.Equal(PQUInput.LineVoltage23, picker.Preselected);
        Assert.NotSame(setting, picked);
        Assert.Equal(PQUInput.LineVoltage31, picked.ioca);
        Assert.Same(unit, picked.iocb);
    }

    // The drop-down of a property grid: notes the inputs listed and the one preselected, then picks the last one.
    class InputPicker : System.IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
    {
        public PQUInput[] Listed;
        public PQUInput? Preselected;

        public object GetService(System.Type type) => type == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null;

        public void DropDownControl(Control control)
        {
            var list = (ListBox)control;
            Listed = list.Items.Cast<iocawa>().Select(i => i.ioca).ToArray();
            Preselected = (list.SelectedItem as iocawa)?.ioca;
            list.SelectedIndex = list.Items.Count - 1;
        }

        public void CloseDropDown() { }

        public DialogResult ShowDialog(Form dialog) => DialogResult.None;
    }
}
