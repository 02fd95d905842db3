using System;
using System.Linq;
using System.Windows.Forms;
using qualelia.DBCloud.Commands;

/// <summary>
/// The result grid of the SQL query editor (iomacb): the rows a test query returned, one column per
/// result column, a status line (rows and columns, or the error of a failed query) and a button that
/// applies the shown result (its status changes from shown to applied).
/// </summary>
public class iomacc : UserControl
{
    private readonly DataGridView grid;
    private readonly Label statusLabel;
    private readonly Button applyButton;
    private bool applyEnabled;

    public iomacc()
    {
        grid = new DataGridView
        {
            Name = "grid",
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
        };
        statusLabel = new Label { Name = "statusLabel", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        applyButton = new Button { Name = "applyButton", Text = "Apply", Dock = DockStyle.Right, Enabled = false };
        applyButton.Click += (sender, e) => StatusChanged?.Invoke(this, EventArgs.Empty);
        var statusPanel = new Panel { Dock = DockStyle.Bottom, Height = 26 };
        statusPanel.Controls.Add(statusLabel);
        statusPanel.Controls.Add(applyButton);
        Controls.Add(grid);
        Controls.Add(statusPanel);
    }

    /// <summary>Occurs when the user applies the shown result (the Apply button).</summary>
    public event EventHandler StatusChanged;

    /// <summary>Whether the shown result can be applied; false turns the Apply button off.</summary>
    public bool ApplyEnabled
    {
        get => applyEnabled;
        set
        {
            applyEnabled = value;
            applyButton.Enabled = value;
        }
    }

    /// <summary>The status line: rows and columns of the shown result, the error of a failed query, empty when cleared.</summary>
    public string StatusText => statusLabel.Text;

    /// <summary>Clears the rows, the columns and the status.</summary>
    public void ioma()
    {
        grid.Rows.Clear();
        grid.Columns.Clear();
        statusLabel.Text = string.Empty;
        ApplyEnabled = false;
    }

    /// <summary>Shows the rows of a query's response; a failed response shows its error only.</summary>
    public void ioma(SqlQueryResponse response)
    {
        ioma();
        if (response == null)
        {
            return;
        }
        if (!response.IsSuccessful)
        {
            statusLabel.Text = response.ErrorMessage ?? string.Empty;
            return;
        }
        string[] names = response.ResultColumnNames ?? new string[0];
        var rows = response.ResultSet ?? new System.Collections.Generic.List<object[]>();
        int columnCount = Math.Max(names.Length, rows.Select(row => row.Length).DefaultIfEmpty(0).Max());
        for (int column = 0; column < columnCount; column++)
        {
            string name = column < names.Length && !string.IsNullOrWhiteSpace(names[column]) ? names[column] : $"{{{column}}}";
            grid.Columns.Add("column" + column, name);
        }
        foreach (object[] row in rows)
        {
            grid.Rows.Add(row.Select(cell => cell is DBNull ? null : cell).ToArray());
        }
        statusLabel.Text = $"{rows.Count} row(s), {columnCount} column(s)";
        ApplyEnabled = rows.Count > 0;
    }
}
