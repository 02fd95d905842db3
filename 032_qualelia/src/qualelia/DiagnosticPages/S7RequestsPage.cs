using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.DiagnosticPages
{
    /// <summary>
    /// The requests of an S7 driver module: one row per active signal of the module (analog, then digital) with its
    /// S7 operand (the signal's source), the CPU it is read from and the value the driver last read. UpdateProvider
    /// registers one request (DiagnoseRequestType.S7RequestDiag, the module's number, the number of rows); its answer
    /// carries one value per row, in the rows' order. showValues: the value column is shown; editable: the names and
    /// operands may be typed in (else the grid is read-only).
    /// </summary>
    internal class S7RequestsPage : UserControl
    {
        readonly DataGridView grid;
        List<iocbao> signals = new List<iocbao>();
        iocalv module;
        int requestId = -1;

        public S7RequestsPage(bool showValues, bool editable)
        {
            grid = new DataGridView
            {
                Name = "gridRequests",
                Dock = DockStyle.Fill,
                ReadOnly = !editable,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            };
            grid.Columns.Add("Nr", "Nr");
            grid.Columns.Add("Name", global::iomf.ioma("Name"));
            grid.Columns.Add("Operand", global::iomf.ioma("S7Operand"));
            grid.Columns.Add("CPU", global::iomf.ioma("CPUName"));
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Value", HeaderText = global::iomf.ioma("Value"), Visible = showValues, ReadOnly = true });
            grid.Columns["Nr"].ReadOnly = true;
            grid.Columns["CPU"].ReadOnly = true;
            grid.CellValueChanged += OnCellValueChanged;
            Controls.Add(grid);
            Name = "S7RequestsPage";
        }

        /// <summary>Shows the requests of the module (its active signals); properties: the module's property grid, whose CPU name the rows show.</summary>
        public void Init(ConfigPageModule diagModule, PropertyGrid properties)
        {
            module = diagModule?.Module;
            requestId = -1;
            signals = module == null ? new List<iocbao>() : module.Links.SelectMany(l => l.iocag.Cast<iocbao>()).Concat(module.Links.SelectMany(l => l.iocah)).Where(s => s.Active).ToList();
            string cpu = CpuName(properties?.SelectedObject ?? module);
            grid.Rows.Clear();
            foreach (iocbao s in signals)
                grid.Rows.Add(s.SignalNr, s.Name, s.Source, cpu, "");
        }

        /// <summary>Asks the provider for the values of the rows (nothing while there are no rows).</summary>
        public void UpdateProvider(IDiagnoseProvider provider)
        {
            if (provider == null || module == null || signals.Count == 0)
                return;
            DiagnoseRequest request = new DiagnoseRequest(DiagnoseRequestType.S7RequestDiag, module.ModuleNr, 0, signals.Count);
            requestId = provider.SetRequests(new[] { request }, 500);
        }

        /// <summary>An answer of the provider: the values of the rows, when it answers this page's request.</summary>
        public void UpdatePage(string name, int handle, object[] values)
        {
            if (handle != requestId || values == null)
                return;
            for (int i = 0; i < grid.Rows.Count && i < values.Length; i++)
                grid.Rows[i].Cells["Value"].Value = values[i] == null ? "" : Convert.ToString(values[i]);
        }

        static string CpuName(object settings)
        {
            var property = settings == null ? null : System.ComponentModel.TypeDescriptor.GetProperties(settings)["CPUName"];
            return property == null ? "" : Convert.ToString(property.GetValue(settings));
        }

        void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.RowIndex >= signals.Count)
                return;
            object value = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (grid.Columns[e.ColumnIndex].Name == "Name")
                signals[e.RowIndex].Name = Convert.ToString(value);
            else if (grid.Columns[e.ColumnIndex].Name == "Operand")
                signals[e.RowIndex].Source = Convert.ToString(value);
        }
    }
}
