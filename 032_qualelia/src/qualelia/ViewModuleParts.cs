// What the module page base qualelia/IoConfiguration/GUI/ViewModules/base_module_control.cs calls and no other file holds,
// written from its uses only.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.MainWindow.Actions { internal static class NamespaceMarker { } }

namespace qualelia.MainWindow
{
    /// <summary>The main window (global MainWindow, iomjp) as files of namespace qualelia reach it once the namespace
    /// qualelia.MainWindow exists: MainWindow.Window.GetDiagnoseProvider.</summary>
    internal static class Window
    {
        public static IDiagnoseProvider GetDiagnoseProvider(bool stopIfRunning)
        {
            return iomjp.Window?.GetDiagnoseProvider(stopIfRunning);
        }
    }
}
namespace qualelia.Memory { internal static class NamespaceMarker { } }
namespace qualelia.Gui.Controls { internal static class NamespaceMarker { } }
namespace qualelia.Gui.TreeView { internal static class NamespaceMarker { } }
namespace qualelia.Expressions.UI { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.Expressions { internal static class NamespaceMarker { } }
namespace qualelia.IoConfiguration.Driver { internal static class NamespaceMarker { } }

namespace qualelia.Diagnose
{
    /// <summary>A view that asks the server for diagnose data (PrepareDiagnoseRequests) and receives the answers of its handle.</summary>
    public interface IDiagnoseReceiver
    {
        void PrepareDiagnoseRequests(IDiagnoseProvider provider);
        void HandleDiagnoseData(string node, int handle, object[] data);
    }
}

namespace qualelia.IoConfiguration.GUI.ViewModules
{
    /// <summary>A module view: told when the selection moves to a module (activeObjectChanged) and away (IoListChanged).</summary>
    public interface IModuleView
    {
        void activeObjectChanged(object active_list, object active_module);
        void IoListChanged();
        void UpdateProperties();
    }

    /// <summary>The module page as its host drives it: the module shown, its enabled toggle and the selection of an input/output.</summary>
    public interface IBaseModuleControl
    {
        Module GetModuleIoList();
        void ToggleEnabled();
        void SelectIo(ModuleIO io);
    }

    /// <summary>A row of a module's grids whose entries are signals (a signal block): it gets the signal name and comment columns.</summary>
    public interface ISignalGridSignal
    {
    }

    /// <summary>Module kinds the page checks after a selection: counters and modules with a label picture.</summary>
    public class ModuleIoCounter : Module { }
    public class ModuleWordCounter : Module { }
    public class ModuleWithLabel : Module { }

    /// <summary>An assignment holding several signals, each on a sub-module link (SubLinks).</summary>
    public class SubMultiSignal : ModuleIoAssignment { }

    /// <summary>A link of a sub-module; its position is valid when it names a slot (1 and up).</summary>
    public class SubModuleLink : ModuleLink
    {
        public static bool ValidPosition(int position)
        {
            return position > 0;
        }
    }

    /// <summary>One input or output of a module (a row of its grids): on which link, digital or analog, and its diagnose value.</summary>
    public class ModuleIO
    {
        public ModuleLink Link { get; set; }
        public bool Digital { get; set; }
        public string Name { get; set; } = "";
        public string Comment1 { get; set; } = "";
        public string Comment2 { get; set; } = "";
        /// <summary>Index of the input/output on its module (the diagnose request's offset).</summary>
        public int Index { get; set; }
        /// <summary>The last value the server reported.</summary>
        public object Value { get; set; }
    }

    /// <summary>The columns of a grid being built (Properties), named after the module kind (Name).</summary>
    public class PropertyNode
    {
        readonly List<GridPropertyInfo> properties = new List<GridPropertyInfo>();

        public string Name { get; set; } = "";

        public IEnumerable<GridPropertyInfo> Properties => properties;

        /// <summary>Takes the columns.</summary>
        public void Populate(GridPropertyInfo[] items)
        {
            properties.AddRange(items);
        }

        /// <summary>Inserts columns after the column of that name, or adds them at the end.</summary>
        public void Populate(string after, params GridPropertyInfo[] items)
        {
            int index = properties.FindIndex(p => p.Name == after);
            properties.InsertRange(index < 0 ? properties.Count : index + 1, items);
        }
    }

    /// <summary>A grid's columns are to be set for a kind of link (Type): the handler fills Node.</summary>
    public class DataChangedEventArgs : EventArgs
    {
        public DataChangedEventArgs(IoList.IO_Type type, PropertyNode node)
        {
            Type = type;
            Node = node;
        }

        public IoList.IO_Type Type { get; private set; }
        public PropertyNode Node { get; private set; }
    }

    /// <summary>
    /// The grid of a module's analog or digital inputs/outputs (gridView, one row per ModuleIO). UpdateModel shows a
    /// module: DataChanged asks the page for the columns, then the rows are bound. Copy/Paste move the rows' column
    /// values as tab separated text through the clipboard.
    /// </summary>
    public class ViewGrid : UserControl
    {
        readonly GridControl gridControl = new GridControl();
        public GridView gridView;
        Module module;
        bool analog;
        bool configLocked;
        IoList.IO_Type type;

        public event EventHandler<DataChangedEventArgs> DataChanged;

        public ViewGrid()
        {
            gridView = new GridView(gridControl);
            gridControl.MainView = gridView;
            gridControl.Dock = DockStyle.Fill;
            Controls.Add(gridControl);
        }

        /// <summary>The rows are signals (ISignalGridSignal).</summary>
        public bool IsSignalTypeBlock
        {
            get { Type t = GridViewBlockType(); return t != null && typeof(ISignalGridSignal).IsAssignableFrom(t); }
        }

        /// <summary>The type of the focused row (null for none).</summary>
        public Type GridViewBlockType()
        {
            object row = gridView.GetRow(gridView.FocusedRowHandle);
            return row == null ? null : row.GetType();
        }

        public void UpdateModel(Module module, bool analog, bool configLocked, IoList.IO_Type type)
        {
            this.module = module;
            this.analog = analog;
            this.configLocked = configLocked;
            this.type = type;
            PropertyNode node = new PropertyNode();
            DataChanged?.Invoke(this, new DataChangedEventArgs(type, node));
            gridView.Columns.Clear();
            foreach (GridPropertyInfo info in node.Properties)
            {
                var column = gridView.Columns.AddVisible(info.Name, info.Caption);
                column.OptionsColumn.AllowEdit = !configLocked && info.EditType != GridEditType.Static;
            }
            UpdateIOs();
        }

        public void UpdateIOs()
        {
            if (module == null)
                return;
            gridControl.DataSource = analog ? module.GetNrIOs(type, configLocked) : module.GetNrDigitalIOs(type, configLocked);
            gridView.RefreshData();
        }

        public void UpdateEnabled()
        {
            gridView.OptionsBehavior.Editable = module != null && module.Enabled && !module.IsReadOnly;
        }

        public void UpdateDiagnoseData()
        {
            gridView.RefreshData();
        }

        public void SelectRow(ModuleIO io)
        {
            for (int i = 0; i < gridView.RowCount; ++i)
                if (gridView.GetRow(i) == io)
                {
                    gridView.FocusedRowHandle = i;
                    return;
                }
        }

        IEnumerable<ModuleIO> Rows()
        {
            for (int i = 0; i < gridView.RowCount; ++i)
                if (gridView.GetRow(i) is ModuleIO io)
                    yield return io;
        }

        /// <summary>Copies the rows' visible column values (with the captions first when withHeader).</summary>
        public void Copy(bool withHeader)
        {
            var columns = gridView.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Where(c => c.Visible).ToList();
            var text = new StringBuilder();
            if (withHeader)
                text.AppendLine(string.Join("\t", columns.Select(c => c.Caption)));
            foreach (ModuleIO io in Rows())
                text.AppendLine(string.Join("\t", columns.Select(c => Convert.ToString(io.GetType().GetProperty(c.FieldName)?.GetValue(io, null)))));
            if (text.Length > 0)
                Clipboard.SetText(text.ToString());
        }

        /// <summary>Pastes clipboard lines onto the rows from the focused one on, into the editable text columns.</summary>
        public void Paste()
        {
            var columns = gridView.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Where(c => c.Visible).ToList();
            var rows = Rows().ToList();
            int first = Math.Max(0, gridView.FocusedRowHandle);
            string[] lines = Clipboard.GetText().Replace("\r", "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int n = 0; n < lines.Length && first + n < rows.Count; ++n)
            {
                string[] cells = lines[n].Split('\t');
                for (int c = 0; c < cells.Length && c < columns.Count; ++c)
                {
                    var property = typeof(ModuleIO).GetProperty(columns[c].FieldName);
                    if (property != null && property.CanWrite && property.PropertyType == typeof(string) && columns[c].OptionsColumn.AllowEdit)
                        property.SetValue(rows[first + n], cells[c], null);
                }
            }
            gridView.RefreshData();
        }
    }

    /// <summary>
    /// Builds the diagnose requests of a module's inputs/outputs of a kind (one value request per input/output on the
    /// module) and hands the answers back to them in the same order.
    /// </summary>
    public class DiagnoseCollector
    {
        readonly List<ModuleIO> requested = new List<ModuleIO>();

        public void Collect(Module module, IoList.IO_Type type, List<DiagnoseRequest> requests, Func<ModuleIO, bool> filter)
        {
            requested.Clear();
            if (module == null)
                return;
            foreach (ModuleIO io in module.GetNrIOs(type, false).Concat(module.GetNrDigitalIOs(type, false)))
            {
                if (filter != null && !filter(io))
                    continue;
                requested.Add(io);
                requests.Add(new DiagnoseRequest { RequestType = DiagnoseRequestType.GetCurrentValue, Id = module.ModuleNr, Offset = io.Index });
            }
        }

        public void Handle(object[] data)
        {
            if (data == null)
                return;
            for (int i = 0; i < data.Length && i < requested.Count; ++i)
                requested[i].Value = data[i];
        }
    }

    /// <summary>The I/O manager's texts (iomf) under the name the module pages use.</summary>
    public static class GlobalStrings
    {
        public static string Get(string key) => global::iomf.ioma(key);
    }

    /// <summary>
    /// The configuration as the module pages change it: assignments reset on a link, the shown module refreshed,
    /// changes tried with an undo, and the server's diagnose provider. Modified tells that something changed.
    /// </summary>
    public class IoConfigManager
    {
        public static IoConfigManager Instance { get; } = new IoConfigManager();

        public event EventHandler Modified;

        /// <summary>Puts the new assignment on the link (null: none). With notify, the configuration is marked changed.</summary>
        public void ResetIoAssignment(ModuleLink link, ModuleIoAssignment oldIos, ModuleIoAssignment newIos, bool notify)
        {
            if (link == null)
                return;
            if (link.IOAssignment == oldIos)
                link.IOAssignment = newIos;
            if (notify)
                Modified?.Invoke(link, EventArgs.Empty);
        }

        public void RefreshModule(Module module)
        {
            Modified?.Invoke(module, EventArgs.Empty);
        }

        public void RefreshIoAssignment(ModuleIoAssignment assignment, bool notify)
        {
            if (notify)
                Modified?.Invoke(assignment, EventArgs.Empty);
        }

        public IDiagnoseProvider GetDiagnoseProvider(bool stopIfRunning)
        {
            return qualelia.Manager.Instance.GetDiagnoseProvider(stopIfRunning);
        }

        /// <summary>Makes a change (change returns whether it holds); a change that does not hold is undone.</summary>
        public bool TryConfigChange(Func<bool> change, Action undo)
        {
            bool ok;
            try { ok = change(); }
            catch (Exception) { ok = false; }
            if (!ok)
                undo();
            return ok;
        }
    }

    /// <summary>The checks of a module after a change: its links must be placed, and a prepended module name must not be empty.</summary>
    public static class ActionManager
    {
        public static void DoChecks(Module module)
        {
            if (module == null)
                return;
            if (!module.IsValid)
                qualelia.Logging.qualeliaLogger.DebugFormat("Module {0}: a link is not placed", module.Name);
            if (module.PrependModuleName && string.IsNullOrEmpty(module.Name))
                qualelia.Logging.qualeliaLogger.DebugFormat("Module {0}: the module name to prepend is empty", module.ModuleNr);
        }
    }
}
