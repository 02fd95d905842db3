using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraRichEdit.Services;
using qualelia.Client;
using qualelia.DBCloud.Commands;
using qualelia.DBCloud.DbConfiguration;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.SqlDatabase;
using qualelia.Server.Archiver;
using cytaRio.Shared.Gui.Controls.Tree;

/// <summary>
/// Control which allows users to edit an SQL query or command, select the connection it runs on
/// and bind its parameters to signals.
/// </summary>
public partial class iomacb : UserControl, IDbSpecific
{
    /// <summary>
    /// The layout used to decide where the result panel is displayed.
    /// </summary>
    public enum Layout
    {
        None,
        BelowSql
    }

    /// <summary>
    /// Whether user actions are forwarded as events.
    /// </summary>
    private bool enableEvents;

    /// <summary>
    /// Map of database configuration IDs to indices in <see cref="cbConnection"/>.
    /// </summary>
    private Dictionary<int, int> connectionIndexMap = new Dictionary<int, int>();

    /// <summary>
    /// The signal tree editor used for the signal column.
    /// </summary>
    private qualelia.Client.Utility.Controls.Grid.RepositoryItemSignalTreeGridEdit signalTreeRepository;

    /// <summary>
    /// Item to use for no connection.
    /// </summary>
    private iomai noConnectionItem = new iomai(iocah.ioca("NoSqlConnection"), 53, "noSqlConnection");

    /// <summary>
    /// Item to use for a removed connection.
    /// </summary>
    private iomai removedConnectionItem = new iomai(iocah.ioca("SqlRemovedConnection"), 53, "rmSqlConnection");

    /// <summary>
    /// Item to use for creating a new connection.
    /// </summary>
    private iomai createConnectionItem = new iomai(iocah.ioca("CreateSqlConnection"), DBTypeExt.GetImageIndex(DBType.NotSpecified), "createSqlConnection");

    /// <summary>
    /// Where to display the result panel, default is <see cref="Layout.None"/>.
    /// </summary>
    private Layout parameterDisplayStyle = Layout.None;

    /// <summary>
    /// Initializes a new instance of the <see cref="iomacb"/> class.
    /// </summary>
    public iomacb()
    {
        this.InitializeComponent();
        this.btGetparameters.Image = qualelia.View.Utility.Properties.Resources.green_arrow1;
        this.cbConnection.ioma = SignalTreeImageList.List;

        this.signalTreeRepository = new qualelia.Client.Utility.Controls.Grid.RepositoryItemSignalTreeGridEdit();
        this.signalTreeRepository.SignalTree = new CSignalTreeEx();
        this.signalTreeRepository.SignalTree.Filter = SignalTreeFilter.Analog | SignalTreeFilter.Digital | SignalTreeFilter.Text;
        // This adds a special node for the unassigned signal, so a parameter can be bound to no
        // signal.
        this.signalTreeRepository.SignalTree.AddSpecialNode(qualelia.SignalId.Unassigned.CompactNr, IOManagerResources.iombfa, 53);
        this.gcPdaSignal.ColumnEdit = this.signalTreeRepository;
        // The editor has to be registered with the grid's repository as well as set as the column
        // editor.
        this.gcParameterBinding.RepositoryItems.Add(this.signalTreeRepository);

        // initialize syntax highlighting
        this.InitializeSyntaxHighlighting();
    }

    /// <summary>
    /// Occurs when the selected connection has changed.
    /// </summary>
    internal event EventHandler ConnectionChanged;

    /// <summary>
    /// Occurs when the user wants to create a new connection.
    /// </summary>
    internal event EventHandler CreateSqlConnection;

    /// <summary>
    /// Occurs when the user wants to test the query.
    /// </summary>
    internal event EventHandler TestQueryClicked;

    /// <summary>
    /// Occurs when the user wants to get the parameters of the statement.
    /// </summary>
    internal event EventHandler GetParametersClicked;

    /// <summary>
    /// Occurs when the status of the query results has changed.
    /// </summary>
    internal event EventHandler StatusChanged;

    /// <summary>
    /// Gets or sets the database type.
    /// </summary>
    public DBType DbType { get; set; }

    /// <summary>
    /// Gets the status text of the query results.
    /// </summary>
    internal string StatusText => queryResults.StatusText;

    private void InitializeSyntaxHighlighting()
    {
        // The rich edit's highlighting service is replaced by one built for this control's
        // document.
        richEditSql.ReplaceService<ISyntaxHighlightService>(SqlSyntaxHighlighting.CreateSyntaxHighlightService(this, richEditSql.Document));
    }

    /// <summary>
    /// Update available IO items and their images to reflect the current IO configuration.
    /// </summary>
    /// <param name="config">The IO configuration to display.</param>
    internal void SetIoConfig(CIoConfig config)
    {
        signalTreeRepository.SignalTree.Config = config;
    }

    /// <summary>
    /// Update the available connections that are configured.
    /// </summary>
    /// <param name="connectionConfigList">The connections available to this SQL job.</param>
    internal void SetConnections(IEnumerable<BaseDbSpecificConfiguration> connectionConfigList)
    {
        this.cbConnection.ResetText();
        this.cbConnection.Items.Clear();
        this.connectionIndexMap.Clear();
        // Starts at 1 because the no-connection item occupies index 0. If the items are reordered,
        // this offset must change too.
        int index = 1; // Start converting to db items from position 1.

        IEnumerable<iomai> dbItems = connectionConfigList.Select(
            connection => new iomai(
                $"{connection.Text} ({connection.ConnectionConfigId})",
                DBTypeExt.GetImageIndex(connection.DBType))
            {
                ioma = connection.ConnectionConfigId
            });

        // The no-connection item must go in first so that index 0 always means "none".
        // SetSelectedConnection falls back to index 0 for unknown ids.
        cbConnection.Items.Add(noConnectionItem);
        cbConnection.SelectedIndex = 0; // Always have this item on pos 0.

        // Both dictionary values and the added items come from enumerating dbItems, so each
        // enumeration builds new item objects. The index counter maps the first connection to 1
        // because slot 0 is the no-connection item. Duplicate ConnectionConfigId values make
        // ToDictionary throw.
        this.connectionIndexMap = dbItems.ToDictionary(selItem => (int)selItem.ioma, selItem => index++);
        cbConnection.Items.AddRange(dbItems.ToArray());
        cbConnection.Items.Add(createConnectionItem);
    }

    /// <summary>
    /// Gets or sets the selected database from the drop down.
    /// </summary>
    [Category("qualelia")]
    [Description("The connection to use for the command or query that is being edited")]
    public int SelectedConnectionId
    {
        get
        {
            // Returns -1 when nothing is selected or when a special item without an integer id is
            // selected.
            if (cbConnection.SelectedItem is iomai selItem)
            {
                if (selItem.ioma is int id)
                {
                    return id;
                }
            }

            return -1;
        }

        set
        {
            this.SetSelectedConnection(value);
        }
    }

    /// <summary>
    /// Sets the selected database from the drop down.
    /// </summary>
    /// <param name="connectionId">The connection id to use for the command or query that is being edited.</param>
    private void SetSelectedConnection(int connectionId)
    {
        // Only ids present in the index map count as a valid connection. An unknown or removed id,
        // or -1, selects the no-connection item and disables the editor, grid, result panel and
        // both buttons.
        bool enableControls = this.connectionIndexMap.ContainsKey(connectionId);
        if (enableControls)
        {
            // The index is only reassigned when it differs, so setting the same connection again
            // does not change the selection.
            if (cbConnection.SelectedIndex != this.connectionIndexMap[connectionId])
            {
                cbConnection.SelectedIndex = this.connectionIndexMap[connectionId];
            }
        }
        else
        {
            if (cbConnection.Items.Count > 0)
            {
                cbConnection.SelectedIndex = 0;
            }
        }

        // Disable any input/outputs if connection not present
        richEditSql.Enabled = enableControls;

        this.gcParameterBinding.Enabled = enableControls;

        pnlResultGrid.Enabled = enableControls;

        this.btGetparameters.Enabled = enableControls;
        this.btTestQuery.Enabled = enableControls;

        // This is raised on every call, even when the selection did not change.
        this.ConnectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Gets or sets the SQL statement.
    /// </summary>
    [Category("qualelia")]
    [Description("The SQL statement")]
    public string SqlText
    {
        get
        {
            return richEditSql.Text;
        }

        set
        {
            richEditSql.Text = value;
        }
    }

    /// <summary>
    /// Gets the text on the test query button.
    /// </summary>
    internal string TestQueryButtonText => btTestQuery.Text;

    /// <summary>
    /// Gets the text on the get parameters button.
    /// </summary>
    internal string GetParametersButtonText => btGetparameters.Text;

    /// <summary>
    /// Gets all defined parameters.
    /// </summary>
    /// <returns>A copy of the parameter bindings.</returns>
    internal List<SqlParameterMapping> GetParameterMappings()
    {
        return this.ParameterBindings.ToList();
    }

    /// <summary>
    /// Sets all parameters.
    /// </summary>
    /// <param name="list">The parameter bindings to display.</param>
    internal void SetParameterMappings(List<SqlParameterMapping> list)
    {
        this.ParameterBindings = list.ToList();
    }

    /// <summary>
    /// Gets or sets the parameter bindings.
    /// </summary>
    private List<SqlParameterMapping> ParameterBindings
    {
        get => this.gcParameterBinding.DataSource as List<SqlParameterMapping>;
        set => this.gcParameterBinding.DataSource = value;
    }

    /// <summary>
    /// Handler for a click on the test query button.
    /// </summary>
    /// <param name="sender">The control that emitted this event.</param>
    /// <param name="e">The event arguments.</param>
    private void testQueryClicked(object sender, EventArgs e)
    {
        // When events are disabled, clicks do nothing. The results are cleared before listeners
        // start a new test.
        if (this.enableEvents)
        {
            this.queryResults.ioma();
            this.TestQueryClicked?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Handler for a click on the get parameters button.
    /// </summary>
    /// <param name="sender">The control that emitted this event.</param>
    /// <param name="e">The event arguments.</param>
    private void getParametersClicked(object sender, EventArgs e)
    {
        if (this.enableEvents)
        {
            this.GetParametersClicked?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Updates the parameter bindings to the parameters found in the statement.
    /// </summary>
    /// <param name="queryResult">The parameter names found in the statement.</param>
    internal void UpdateParameters(string[] queryResult)
    {
        // first preserve all current binding names
        var currentParameters = this.ParameterBindings.Select(param => param.SqlParameter).ToHashSet();

        // bindings that are missing in the business object
        var missing = queryResult.ToHashSet().Except(currentParameters).Select(name => new SqlParameterMapping { SqlParameter = name });

        // add missing bindings
        this.ParameterBindings.AddRange(missing);

        // remove used parameters not found in the statement
        currentParameters.ExceptWith(queryResult);

        // The user is asked before anything is deleted. If they answer No, the stale bindings stay
        // in the list and are sorted to the end.
        if (currentParameters.Any() &&
           MessageBox.Show("Do you want to delete the parameters that were not found in the statement?", this.GetParametersButtonText, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
        {
            this.ParameterBindings.RemoveAll(binding => currentParameters.Contains(binding.SqlParameter));
        }

        // Sort the parameters according to how they appear from left to right in the statement
        this.ParameterBindings.Sort((a, z) =>
        {
            int Index(SqlParameterMapping p)
            {
                // Any binding whose name is not in the statement gets the index
                // queryResult.Length, so it sorts after every parameter that was found. Example:
                // with queryResult {"@a","@b"}, an unknown "@x" gets 2, and the order is @a, @b,
                // @x.
                int position = Array.IndexOf(queryResult, p.SqlParameter);
                return position != -1 ? position : queryResult.Length;
            }

            return Index(a).CompareTo(Index(z));
        });

        this.gcParameterBinding.RefreshDataSource();
    }

    private void handleConnectionChanged(object sender, EventArgs e)
    {
        // Handle selection of non-database item
        if (this.cbConnection.SelectedItem is iomai selItem)
        {
            // Handle DBs
            if (selItem.ioma is int id && id >= 0)
            {
                // This goes through SetSelectedConnection, which re-enables the inputs and raises
                // ConnectionChanged.
                this.SelectedConnectionId = id;

                // Update param list
                this.SetParameterMappings(this.ParameterBindings);
            }
            // Handle adding connection
            else if (selItem == this.createConnectionItem)
            {
                // The selection is not changed here. The handler of CreateSqlConnection is
                // expected to set SelectedConnectionId afterwards.
                this.CreateSqlConnection?.Invoke(this, EventArgs.Empty);
            }
            // Handle changing back to 'No connection'
            else if (selItem == this.noConnectionItem)
            {
                this.SelectedConnectionId = -1;
            }
        }
    }

    /// <summary>
    /// Clears the query results.
    /// </summary>
    internal void ClearResults()
    {
        this.queryResults.ioma();
    }

    /// <summary>
    /// Updates the status in query text box.
    /// </summary>
    /// <param name="testResult">The result response of an executed test query.</param>
    internal void ShowTestResult(SqlQueryResponse testResult)
    {
        // A result that arrives while events are disabled is dropped and not shown.
        if (!this.enableEvents)
        {
            return;
        }

        this.queryResults.ioma(testResult);
    }

    [Category("qualelia")]
    [Description("Which control should be displayed at the bottom?")]
    public Layout ParameterDisplayStyle
    {
        get => this.parameterDisplayStyle;

        set
        {
            // The layout is applied before the field is stored, so the getter returns the old
            // value while ApplyLayout runs.
            this.ApplyLayout(value);
            this.parameterDisplayStyle = value;
        }
    }

    /// <summary>
    /// Adds or removes the query results panel, based on the layout parameter.
    /// </summary>
    /// <param name="layout"> Layout to display control for.</param>
    internal void ApplyLayout(Layout layout)
    {
        // The result panel is always removed first and only added back for BelowSql. With None it
        // stays detached from the control.
        Controls.Remove(this.pnlResultGrid);

        if (layout != Layout.None && layout == Layout.BelowSql)
        {
            this.pnlResultGrid.Controls.Add(this.queryResults);
            this.pnlResultGrid.Height = 249; // old design
            Controls.Add(this.pnlResultGrid);
        }
    }

    /// <summary>
    /// Gets the panel holding the query results.
    /// </summary>
    internal Control ResultPanel => this.pnlResultGrid;

    private void handleRemoveButtonClicked(object sender, ButtonPressedEventArgs e)
    {
        if (!this.enableEvents)
        {
            return;
        }

        // Handle remove button.
        if (e.Button.Kind == ButtonPredefines.Right)
        {
            // A negative row handle means no data row is focused, for example a group row or no
            // row at all. In that case nothing is removed.
            if (this.gvBinding.FocusedRowHandle >= 0)
            {
                // remove binding from list
                this.ParameterBindings.RemoveAt(this.gvBinding.FocusedRowHandle);
                // The list is rebound as a new copy after the removal, so the grid's DataSource
                // gets a fresh reference.
                this.ParameterBindings = this.ParameterBindings.ToList(); // flush changes into Business object

                this.gcParameterBinding.RefreshDataSource();
            }
        }
    }

    private void handleStatusChanged(object sender, EventArgs e)
    {
        if (this.enableEvents)
        {
            this.StatusChanged?.Invoke(sender, e);
        }
    }

    private void handleGridViewEditValueChanging(object sender, ChangingEventArgs e)
    {
        // Every edit typed into the parameter-name column is cancelled, so names only change
        // through UpdateParameters.
        e.Cancel = true;
    }

    private void handleGridViewPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
        e.Allow = false;
    }

    private void handleGridViewDragInitializing(object sender, DragObjectStartEventArgs e)
    {
        e.Allow = false;
    }

    internal void SetEventsEnabled(bool enabled)
    {
        this.enableEvents = enabled;
        // When events are disabled, the buttons and grid are turned off and the results are
        // cleared. Enabling again does not turn them back on; SetSelectedConnection does that.
        if (!enabled)
        {
            btTestQuery.Enabled = false;
            btGetparameters.Enabled = false;
            gcParameterBinding.Enabled = false;
            queryResults.ioma();
            queryResults.ApplyEnabled = false;
        }
        this.cbConnection.Enabled = enabled;
    }
}
