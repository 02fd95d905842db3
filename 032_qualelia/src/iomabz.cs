/*
 * Configures a database module that runs an SQL query or an SQL command, showing the SQL text in
 * its own tab. It sends test runs through a diagnose provider, and a successful query's rows can
 * be turned into the module's analog and digital signals. OnTestSql stores the last query response
 * in lastQueryResponse, and OnApplyQueryResult later reads it back. iomax loads the module
 * settings into the controls, and iomay writes them back. While a signal tab or the buffer tab is
 * selected, iomar queues one diagnose request and records its position in diagnoseRequestIndex,
 * and iomac uses that index to pick its answer out of the result batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.Utils;
using qualelia;
using qualelia.Client;
using qualelia.Client.Properties;
using qualelia.Controls;
using qualelia.DBCloud.Commands;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.SqlDatabase;
using qualelia.Logging;
#nullable enable
using qualelia.Server.Archiver;
using qualelia.Utility;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

/// <summary>
/// user control for the SQL database module configuration.
/// </summary>
internal class iomabz : iomjl
{
	public iomabz()
		: base()
	{
		// Starting at int.MaxValue makes iomac return at once until iomar has queued a request,
		// because the index is then never below results.Length.
		diagnoseRequestIndex = int.MaxValue;
		InitializeComponent();
		iomdb.Visible = true;
		// Any edit in the analog or digital grid sets ioch, which also stops live polling in
		// iomar. A changed CurrentTextValue also rebuilds the tab titles.
		iomdd.iomh += OnSignalPropertyChanged;
		iomde.iomh += OnSignalPropertyChanged;

		sqlControl = new iomacb();
		// The result panel is kept separately because OnTabSelectionChanged moves it into
		// whichever signal tab is opened.
		sqlEditor = sqlControl.ResultPanel;
		sqlControl.GetParametersClicked += OnShowParameters;
		sqlControl.TestQueryClicked += OnTestSql;
		sqlControl.ConnectionChanged += OnDatabaseChanged;
		sqlControl.CreateSqlConnection += OnAddDatabase;
		// The page is not added to the tab control here; iomag inserts it.
		sqlPage = new TabPage("SQL", sqlControl, this.iomcv.ImageList, 291);
		this.iomcv.SelectionChanged += OnTabSelectionChanged;
		// A status change in the SQL control is the trigger that copies the stored query result
		// into the signal tables.
		sqlControl.StatusChanged += OnApplyQueryResult;
	}

	/// <summary>
	/// Created lazily from iomax, and only in command mode, so query-mode modules never build the
	/// buffer UI.
	/// </summary>
	private void CreateBufferTab()
	{
		bufferControl = new FileBufferConfigControl();
		bufferTabPage = new TabPage(qualelia.Client.Properties.Resources.Buffer, bufferControl, IoConfiguration.SignalTreeImageList.List, 299);
	}

	private void OnSignalPropertyChanged(object sender, iomcd e)
	{
		ioma.ioch = true;
		if (e.iomb == "CurrentTextValue")
		{
			iomag();
			iomai();
		}
	}

	/// <summary>
	/// Reads the result cell by cell, row by row. Bool columns fill the next digital slot and all
	/// other columns fill the next analog slot. At the end it refreshes the grids that changed and
	/// selects the digital tab, the analog tab, or the SQL tab, in that order of preference.
	/// </summary>
	private void OnApplyQueryResult(object sender, EventArgs e)
	{
		if (lastQueryResponse == null || !lastQueryResponse.IsSuccessful)
		{
			return;
		}
		bool dataChanged = false;
		bool digitalDataChanged = false;
		// Decides how signal names are built. For one row the name is the column name. For several
		// rows the row number is appended, e.g. "Temp (2)". A blank column name becomes "{row;
		// column}", e.g. "{1; 0}".
		bool onlyOneResultRow = lastQueryResponse.ResultSet.Count == 1;

		string[] resultColumnNames = lastQueryResponse.ResultColumnNames;
		System.Type[] resultColumnTypes = lastQueryResponse.ResultColumnTypes;
		int rowIndex = 0;
		int nextAnalogIndex = 0;
		int nextDigitalIndex = 0;
		iocbap[] analogs = ioma.iocj(iocahb.iomb, true);
		var digitals = ioma.iocl(iocahb.iomb, true);
		// The user is asked at most once per result, and that one answer covers both analog and
		// digital overflow for all remaining cells.
		bool addNewAsked = false;
		bool addNewAnswer = false;
		foreach (var row in lastQueryResponse.ResultSet)
		{
			for (int columnIndex = 0; columnIndex < row.Length; columnIndex++)
			{
				object cellValue = row[columnIndex];
				var columnType = resultColumnTypes[columnIndex];

				string sigName;
				if (string.IsNullOrWhiteSpace(resultColumnNames[columnIndex]))
				{
					sigName = $"{{{rowIndex}; {columnIndex}}}";
				}
				else if (onlyOneResultRow)
				{
					sigName = resultColumnNames[columnIndex];
				}
				else
				{
					sigName = $"{resultColumnNames[columnIndex]} ({rowIndex})";
				}
				if (columnType == typeof(bool))
				{
					if (SetDigitalSignal(digitals, nextDigitalIndex, sigName, rowIndex, columnIndex, cellValue))
					{
						digitalDataChanged = true;
						nextDigitalIndex++;
						continue;
					}
					// Reached when the slot index is past the table. If the earlier answer was no,
					// the cell is skipped and the index does not advance.
					if (addNewAsked)
					{
						if (addNewAnswer)
						{
							// The count is raised first and the array is fetched again, because
							// the old array keeps its old length and the retry would fail
							// otherwise.
							ioma.NrDigitalSignals++;
							digitals = ioma.iocl(iocahb.iomb, true);
							SetDigitalSignal(digitals, nextDigitalIndex, sigName, rowIndex, columnIndex, cellValue);
							digitalDataChanged = true;
							nextDigitalIndex++;
						}
					}
					else
					{
						addNewAnswer = DialogResult.Yes == MessageBox.Show(IOManagerResources.iomakc, string.Format(IOManagerResources.iombed, sqlControl.StatusText),
							MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						addNewAsked = true;
						if (addNewAnswer)
						{
							ioma.NrDigitalSignals++;
							digitals = ioma.iocl(iocahb.iomb, true);
							SetDigitalSignal(digitals, nextDigitalIndex, sigName, rowIndex, columnIndex, cellValue);
							digitalDataChanged = true;
							nextDigitalIndex++;
						}
					}
				}
				else
				{
					if (SetAnalogSignal(analogs, nextAnalogIndex, sigName, rowIndex, columnIndex, columnType, cellValue))
					{
						dataChanged = true;
						nextAnalogIndex++;
						continue;
					}
					if (addNewAsked)
					{
						if (addNewAnswer)
						{
							ioma.NrAnalogSignals++;
							analogs = ioma.iocj(iocahb.iomb, true);
							SetAnalogSignal(analogs, nextAnalogIndex, sigName, rowIndex, columnIndex, columnType, cellValue);
							dataChanged = true;
							nextAnalogIndex++;
						}
					}
					else
					{
						addNewAnswer = DialogResult.Yes == MessageBox.Show(IOManagerResources.iomakc, string.Format(IOManagerResources.iombed, sqlControl.StatusText), 
							MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						addNewAsked = true;
						if (addNewAnswer)
						{
							ioma.NrAnalogSignals++;
							analogs = ioma.iocj(iocahb.iomb, true);
							SetAnalogSignal(analogs, nextAnalogIndex, sigName, rowIndex, columnIndex, columnType, cellValue);
							dataChanged = true;
							nextAnalogIndex++;
						}
					}
				}
			}
			rowIndex++;
		}
		if (dataChanged)
		{
			iomdd.Refresh();
		}
		if (digitalDataChanged)
		{
			iomde.Refresh();
		}
		iomag();
		iomai();
		if (digitalDataChanged)
		{
			iomdc.Select();
		}
		else if (dataChanged)
		{
			iomdb.Select();
		}
		else
		{
			sqlPage.Select();
		}
	}

	/// <summary>
	/// Returns false only when the index is outside the array, which tells the caller that a new
	/// slot is needed. A slot that is not iocbmi, and a conversion that throws, both still return
	/// true.
	/// </summary>
	private bool SetAnalogSignal(iocbap[] signals, int index, string name, int row, int column, Type type, object value)
	{
		if (index < 0 || index >= signals.Length)
		{
			return false;
		}
		if (signals[index] is iocbmi analog)
		{
			try
			{
				analog.Active = true;
				analog.ColumnNumber = column;
				analog.RowNumber = row;
				analog.NameWithoutPrefix = name;
				// Strings, DateTime and every non-primitive type except decimal are stored as
				// text, e.g. a Guid column becomes Text with its ToString value. A null cell
				// throws here and ends as "ERROR".
				if (type == typeof(string) || type == typeof(DateTime) || (!type.IsPrimitive && type != typeof(decimal)))
				{
					analog.iogt = DataType.Text;
					analog.CurrentTextValue = value.ToString();
				}
				else
				{
					// Numeric cells clear the text to "?". A primitive type with no branch below
					// keeps the slot's previous data type and value.
					analog.CurrentTextValue = "?";
					if (type == typeof(char) || type == typeof(byte))
					{
						analog.iogt = DataType.Byte;
						analog.CurrentValue = Convert.ToChar(value);
					}
					else if (type == typeof(decimal) || type == typeof(double))
					{
						analog.iogt = DataType.Double;
						analog.CurrentValue = Convert.ToDouble(value);
					}
					else if (type == typeof(float))
					{
						analog.iogt = DataType.Float;
						analog.CurrentValue = Convert.ToSingle(value);
					}
					else if (type == typeof(short))
					{
						analog.iogt = DataType.Int16;
						analog.CurrentValue = Convert.ToSingle(value);
					}
					else if (type == typeof(ushort))
					{
						analog.iogt = DataType.UInt16;
						analog.CurrentValue = Convert.ToSingle(value);
					}
					else if (type == typeof(int))
					{
						analog.iogt = DataType.Int32;
						analog.CurrentValue = Convert.ToInt32(value);
					}
					else if (type == typeof(ulong) || type == typeof(long))
					{
						analog.iogt = DataType.Double;
						analog.CurrentValue = Convert.ToDouble(value);
					}
					else if (type == typeof(uint))
					{
						analog.iogt = DataType.UInt32;
						analog.CurrentValue = Convert.ToInt32(value);
					}
					analog.CurrentTextValue = "?";
				}
			}
			catch
			{
				analog.CurrentTextValue = "ERROR";
			}
		}
		return true;
	}

	/// <summary>
	/// Returns false when the index is out of range or the conversion throws. It returns true when
	/// the slot is not iocbmj, leaving that slot untouched.
	/// </summary>
	private bool SetDigitalSignal(iocbao[] signals, int index, string name, int row, int column, object value)
	{
		if (index < 0 || index >= signals.Length)
		{
			return false;
		}
		try
		{
			if (signals[index] is iocbmj digital)
			{
				digital.Active = true;
				digital.ColumnNumber = column;
				digital.RowNumber = row;
				digital.NameWithoutPrefix = name;
				// Any value that Convert.ToBoolean treats as true becomes 1, and everything else
				// becomes 0.
				digital.CurrentValue = Convert.ToBoolean(value) ? 1 : 0;
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	private void OnDatabaseChanged(object sender, EventArgs e)
	{
		ioma.iocd = sqlControl.SelectedConnectionId;
		var sqlConfig = ioma.SelectedSqlConnection();
		// With no matching connection the editor falls back to MsSqlServer syntax.
		DBType type = sqlConfig == null ? DBType.MsSqlServer : sqlConfig.DBType;
		int imageIndex = ioma.iocv;
		sqlPage.ImageIndex = imageIndex;
		sqlControl.DbType = type;
		iomcw.ImageIndex = imageIndex;

		// The module's image index is also pushed to the shared tree item so it matches the tab
		// icons.
		iomjp.ape.iombu(null, imageIndex, -2);
		iomr();
	}

	private void OnAddDatabase(object sender, EventArgs e)
	{
		var pos = PointToScreen(Location);
		using (var dlg = new iomabv())
		{
			dlg.IsEdit = false;
			dlg.Configuration = null;
			// The dialog opens 10 pixels right of and below the control's location in screen
			// coordinates.
			dlg.Location = new System.Drawing.Point(pos.X + 10, pos.Y + 10);
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				var idx = ioma.ioce.ioca(dlg.Configuration);
				// The connection list is reloaded before selecting the new id, so that the id
				// exists in the list. On cancel, the stored id is re-selected to undo the picker's
				// change.
				sqlControl.SetConnections(ioma.SqlConnections());
				sqlControl.SelectedConnectionId = idx;
			}
			else
			{
				sqlControl.SelectedConnectionId = ioma.iocd;
			}
		}
	}

	private void OnTabSelectionChanged(TabControl tabControl, TabPage oldPage, TabPage newPage)
	{
		if (newPage == iomdb || newPage == iomdc)
		{
			// Adding the panel to another page's Controls collection removes it from its previous
			// parent, so one editor follows the user between the analog and digital tabs.
			newPage.Controls.Add(sqlEditor);
			ioml();
		}
		if (newPage == bufferTabPage)
		{
			ioml();
		}
		if (newPage == sqlPage)
		{
			var mode = iomacb.Layout.None;
			// Results are laid out below the SQL text only in query mode.
			if (ioma.ioca == iocahb.iomb)
			{
				mode = iomacb.Layout.BelowSql;
			}
			sqlControl.ApplyLayout(mode);
		}
		if (newPage == iomcw)
		{
			iomr();
		}
	}

	/// <summary>
	/// Null when the configured item is not an iocbmn.
	/// </summary>
	public iocbmn? ioma => iomcz as iocbmn;

	internal override void iomag()
	{
		base.iomag();
		// The title resource key depends on the mode: "SqlQuery" for iomb and "SqlCommand"
		// otherwise.
		var title = ioma?.ioca == iocahb.iomb ? "SqlQuery" : "SqlCommand";
		sqlPage.Title = global::iomf.ioma(title);
		var sqlTabPage = sqlPage;
		var tabs = iomcv.TabPages;
		// Removing before inserting keeps exactly one SQL tab, always at position 1.
		if (tabs.Contains(sqlTabPage))
		{
			tabs.Remove(sqlTabPage);
		}
		tabs.Insert(1, sqlTabPage);
	}

	public override void iomax(object sender, object args)
	{
		base.iomax(sender, args);

		// The buffer tab exists only in command mode. Switching to query mode removes it, but the
		// control itself is kept.
		if (ioma.ioca == iocahb.iomc && bufferControl == null)
		{
			CreateBufferTab();
		}

		var tabs = iomcv.TabPages;
		if (ioma.ioca == iocahb.iomc && !tabs.Contains(bufferTabPage))
		{
			tabs.Add(bufferTabPage);
		}
		else if (ioma.ioca == iocahb.iomb && tabs.Contains(bufferTabPage))
		{
			int index = tabs.IndexOf(bufferTabPage);
			tabs.RemoveAt(index);
		}

		sqlControl.SetConnections(ioma.SqlConnections());
		// A stored id that no longer resolves, or a missing connection collection, resets the
		// selection to -1 before it is shown.
		if (ioma.ioce?.ioca(ioma.iocd) == null)
		{
			ioma.iocd = -1;
		}
		sqlControl.SelectedConnectionId = ioma.iocd;
		sqlControl.SetParameterMappings(ioma.iocc);
		sqlControl.SqlText = ioma.iocb;

		if (ioma.ioca == iocahb.iomb)
		{
			sqlControl.ClearResults();
		}

		ionk();
		// The events toggle depends on whether a connection collection exists at all.
		sqlControl.SetIoConfig(((iocalv)ioma).iocc.CreateConfiguration());
		sqlControl.SetEventsEnabled(ioma.ioce != null);

		iomr();
	}

	/// <summary>
	/// Mirrors iomax in reverse. The parameter mappings are replaced in full rather than merged,
	/// and buffer edits are applied before the base class saves.
	/// </summary>
	public override void iomay()
	{
		ioma.iocd = sqlControl.SelectedConnectionId;
		ioma.iocb = sqlControl.SqlText;
		ioma.iocc.Clear();
		ioma.iocc.AddRange(sqlControl.GetParameterMappings());
		bufferControl?.ApplyChanges();

		base.iomay();
	}

	private void OnShowParameters(object sender, EventArgs e)
	{
		// Trimmed SQL of three characters or fewer is refused, e.g. "SEL" is refused and "SELE" is
		// accepted.
		if (sqlControl.SqlText.Trim().Length <= 3)
		{
			MessageBox.Show(this, qualelia.Client.IOManagerResources.iomazd, sqlControl.GetParametersButtonText, MessageBoxButtons.OK);
			return;
		}
		var statements = ExtractSqlParameters();
		sqlControl.UpdateParameters(statements);
	}


	/// <summary>
	/// Null when no connection is selected, since the parameter syntax depends on the database
	/// type.
	/// </summary>
	private string[]? ExtractSqlParameters()
	{
		var selectedDb = ioma.SelectedSqlConnection();
		if (selectedDb == null) return null;
		var statements = SqlSyntaxHighlighting.GetParameterNames(selectedDb.DBType, sqlControl.SqlText);
		return statements;
	}

	private void OnTestSql(object sender, EventArgs e)
	{
		if (ioma.ioce == null)
		{
			return;
		}
		// Marking the module dirty before any check also pauses live polling in iomar from now on.
		ioma.ioch = true;

		if (sqlControl.SqlText.Trim().Length <= 3)
		{
			MessageBox.Show(this, qualelia.Client.IOManagerResources.iomazc, sqlControl.TestQueryButtonText, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return;
		}

		// SQL query - reject statements that modify data
		if (ioma.ioca == iocahb.iomb)
		{
			var cmdString = sqlControl.SqlText.TrimStart();
			// Only the first keyword is checked, case-insensitively and after leading whitespace.
			if (cmdString.StartsWith("INSERT", StringComparison.OrdinalIgnoreCase) ||
			    cmdString.StartsWith("UPDATE", StringComparison.OrdinalIgnoreCase) ||
			    cmdString.StartsWith("DELETE", StringComparison.OrdinalIgnoreCase))
			{
				MessageBox.Show(this, iocah.ioca("SqlCommandStatementFound"), sqlControl.TestQueryButtonText, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
		}


		try
		{
			// The whole control stays disabled during the round trip, and the finally block
			// re-enables it on every return path.
			SetEnabled(false);
			var cfg = ioma.ioce.ioca(sqlControl.SelectedConnectionId);
			SqlRequest request = new SqlRequest
			{
				DbType = cfg.DBType,
				ConnectionString = cfg.GetConnectionString(),
				ConnectionTimeout = cfg.ConnectionTimeout,
				IsCommand = this.ioma.ioca == iocahb.iomc,
				SqlContent = sqlControl.SqlText,
				Parameters = sqlControl.GetParameterMappings().ToDictionary(x => x.SqlParameter, x => x.TestValue),
				CommandTimeout = this.ioma.CommandTimeout
			};

			// If no connection is selected the set is empty, so every mapping counts as unused
			// below.
			var sqlStatementParams = new HashSet<string>(ExtractSqlParameters() ?? Enumerable.Empty<string>());
			// Parameters that the statement uses but whose test value is null or empty only
			// produce a warning, and the request is still sent.
			var unknowns = request.Parameters.Where(x => string.IsNullOrEmpty(x.Value?.ToString() ?? null) && sqlStatementParams.Contains(x.Key));
			if (unknowns.Any())
			{
				MessageBox.Show(string.Format(qualelia.Client.IOManagerResources.iomazf, string.Join("", unknowns.Select(x => "\r\n - " + x.Key))), sqlControl.TestQueryButtonText, MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}

			// Mappings that the statement does not reference are reported and then dropped from
			// the request.
			var missingParameterMappings = request.Parameters.Where(x => !sqlStatementParams.Contains(x.Key)).Select(x => x.Key).ToArray();
			if (missingParameterMappings.Any())
			{
				MessageBox.Show(string.Format(qualelia.Client.IOManagerResources.iomaze, string.Join("", missingParameterMappings.Select(x => "\r\n - " + x))), sqlControl.TestQueryButtonText, MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				foreach (var name in missingParameterMappings)
				{
					request.Parameters.Remove(name);
				}
			}
			iocbmg.ioca(request, sqlControl.GetParameterMappings(), iomcz.iocc!);
			// Without an IDiagnoseProvider3 nothing is sent and no message is shown.
			var provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
			if (provider != null)
			{
				using (new WaitCursor())
				{
					try
					{
						var response = provider.DoCommandEx(DiagCommandType.SqlTestConnection, request) as SqlResponse;
						// A null response would throw here and be reported through the catch block
						// below.
						if (response!.IsSuccessful)
						{
							sqlControl.ClearResults(); //clear message window

							if (response is SqlQueryResponse sqlQueryResponse)
							{
								sqlControl.ShowTestResult(sqlQueryResponse);

								if (sqlQueryResponse.ResultSet.Any())
								{
									MessageBox.Show(this, qualelia.Client.IOManagerResources.iomazj, sqlControl.TestQueryButtonText, MessageBoxButtons.OK, MessageBoxIcon.Information);
								}
								else
								{
									MessageBox.Show(this, qualelia.Client.IOManagerResources.iomazl, sqlControl.TestQueryButtonText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
								}
								// Only a successful query response is kept, even one with no rows.
								// That stored response is what OnApplyQueryResult reads later.
								lastQueryResponse = sqlQueryResponse;
							}
							else
							{
								MessageBox.Show(this, qualelia.Client.IOManagerResources.iomazk, sqlControl.TestQueryButtonText, MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
						}
						else
						{
							MessageBox.Show(this, qualelia.Client.IOManagerResources.iomazi + "\n" + (response?.ErrorMessage), sqlControl.TestQueryButtonText, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						return;
					}
					catch (Exception exception)
					{
						qualeliaLogger.DebugFormat("Failed to test connection: {0}", exception);
						MessageBox.Show(this, string.Format(qualelia.Client.IOManagerResources.iomayv, exception.Message), sqlControl.TestQueryButtonText, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
			}
		}
		finally
		{
			SetEnabled(true);
		}
	}

	private void SetEnabled(bool enabled)
	{
		Enabled = enabled;
	}

	/// <summary>
	/// Polls every 500 ms. Signal data is requested only while nothing is unsaved and a signal tab
	/// is open, with Offset 1 for the digital tab and 0 for the analog tab. Buffer size is
	/// requested only in command mode. Otherwise no request is queued and the previous index stays.
	/// </summary>
	protected override void iomar(IDiagnoseProvider? provider, List<DiagnoseRequest> requests, ref int interval)
	{
		if (!ioma.ioch && (iomdb.Selected || iomdc.Selected))
		{
			if (provider == null || ioma == null)
			{
				return;
			}
			// The request's position in the shared batch is stored so iomac can find its answer.
			diagnoseRequestIndex = requests.Count;
			interval = 500;
			requests.Add(new DiagnoseRequest()
			{
				RequestType = DiagnoseRequestType.GetSignalData,
				Id = ioma.ModuleNr,
				Offset = iomdc.Selected ? 1 : 0
			});
			return;
		}
		if (bufferTabPage?.Selected == true)
		{
			if (ioma.ioca != iocahb.iomc)
			{
				return;
			}
			if (provider == null || ioma == null)
			{
				return;
			}
			diagnoseRequestIndex = requests.Count;
			interval = 500;
			requests.Add(new DiagnoseRequest()
			{
				RequestType = DiagnoseRequestType.SqlBufferSize,
				Id = ioma.ModuleNr
			});
			return;
		}
	}

	public override void iomac(string source, int id, object[] results)
	{
		// Also guards against results from a batch that holds fewer entries than the stored
		// position.
		if (results == null || diagnoseRequestIndex >= results.Length)
		{
			return;
		}
		if (results[diagnoseRequestIndex] is SqlModuleBufferSize bufferSize)
		{
			if (ioma.ioca != iocahb.iomc)
			{
				return;
			}
			// Memory & File data
			var memSize = bufferSize.MemorySizeMB > 0 ? bufferSize.MemorySizeMB.ToString("F1") : "?";
			var fileSize = bufferSize.FileSizeGB > 0 ? bufferSize.FileSizeGB.ToString("F1") : "?";
			var maxFileItems = bufferSize.MaxFileBufferHours > 0 ? bufferSize.MaxFileBufferHours.ToString() : "?";
			var maxItems = bufferSize.MaxItems > 0 ? bufferSize.MaxItems.ToString() : "?";
			bufferControl.CurMemBufferSizeText = string.Format(qualelia.Client.IOManagerResources.iomays, memSize, maxFileItems, maxItems);
			// A file size of zero or less uses a separate text instead of the formatted one.
			if (bufferSize.FileSizeGB <= 0)
			{
				bufferControl.CurFileBufferSizeText = qualelia.Client.IOManagerResources.iomayt;
			}
			else
			{
				bufferControl.CurFileBufferSizeText = string.Format(qualelia.Client.IOManagerResources.iomayr, fileSize, maxFileItems, maxItems);
			}


			bufferControl.MemoryFillLevel = bufferSize.MemoryFillLevel;
			bufferControl.FileFillLevel = bufferSize.FileFillLevel;

			bufferControl.FileAllocatedSize = bufferSize.FileAllocatedSize;

			bufferControl.LastMemoryItemRemoved = bufferSize.LastMemoryItemRemoved.ToLocalTime();
			bufferControl.LastFileItemRemoved = bufferSize.LastFileItemRemoved.ToLocalTime();
		}
		else if (results[diagnoseRequestIndex] is List<SqlSignalInfo> info)
		{
			// Latest data
			if (iomdb.Selected)
			{
				var analogs = ioma.iocj(iocahb.iomb, true);
				foreach (var x in info)
				{
					// Entries whose signal number is past the current table are ignored.
					if (!x.Digital && x.SignalNr < analogs.Length)
					{
						var sig = analogs[x.SignalNr];
						// Text signals get the value's string and a numeric value of 0.
						if (sig.IsText)
						{
							sig.CurrentValue = 0;
							sig.CurrentTextValue = x.Value.ToString();
						}
						else
						{
							sig.CurrentTextValue = null;
							try
							{
								// Numeric signals clear their text. A failed conversion keeps the
								// previous value.
								sig.CurrentValue = Convert.ToDouble(x.Value);
							}
							catch
							{
							}
						}
					}
				}
				iomdd.Refresh();
			}
			else if (iomdc.Selected)
			{
				var digitals = ioma.iocl(iocahb.iomb, true);
				foreach (var x in info)
				{
					if (x.Digital && x.SignalNr < digitals.Length)
					{
						var dig = digitals[x.SignalNr];
						dig.CurrentTextValue = null;
						try
						{
							// Only an integer value of 1 counts as on, e.g. 2 shows as 0.
							dig.CurrentValue = Convert.ToInt32(x.Value) == 1 ? 1 : 0;
						}
						catch
						{
						}
					}
				}
				iomde.Refresh();
			}
		}
	}

	protected override void ionk()
	{
		base.ionk();
		// A locked module disables the whole SQL editor.
		sqlControl.Enabled = !iomcz.Locked;
		if (ioma.ioca == iocahb.iomc)
		{
			bufferControl?.SetData(ioma.iocg, iomcz.Locked);
		}
	}

	protected override void Dispose(bool disposing)
	{
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(iomabz));
		iomcv.SuspendLayout();
		iomcw.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(iomcy)).BeginInit();
		iomdb.SuspendLayout();
		iomdc.SuspendLayout();
		SuspendLayout();
		// tabControl
		iomcv.Controls.SetChildIndex(iomcw, 0);
		// powerGraphNavigator
		iomcy.BorderStyle = System.Windows.Forms.BorderStyle.None;
		// SqlDatabaseModuleControl
		resources.ApplyResources(this, "$this");
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		Name = "SqlDatabaseModuleControl";
		iomcv.ResumeLayout(false);
		iomcw.ResumeLayout(false);
		iomcw.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(iomcy)).EndInit();
		iomdb.ResumeLayout(false);
		iomdc.ResumeLayout(false);
		ResumeLayout(false);
	}

	private iomacb sqlControl;
	private FileBufferConfigControl? bufferControl;
	private TabPage sqlPage;
	private TabPage? bufferTabPage;
	private System.Windows.Forms.Control sqlEditor;
	/// <summary>
	/// Set only by a successful query test, and read back when the SQL control reports a status
	/// change.
	/// </summary>
	private SqlQueryResponse? lastQueryResponse;
	const int MinSqlTextLength = 3;
	/// <summary>
	/// Index of this control's request in the latest diagnose batch, written by iomar and read by
	/// iomac.
	/// </summary>
	private int diagnoseRequestIndex;

    private System.ComponentModel.IContainer? components;
}
