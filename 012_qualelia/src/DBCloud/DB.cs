/*
 * Wraps five relational database back ends behind one abstract DB type. Through it the caller
 * connects, runs ad-hoc commands and queries with timeouts, compares a target table with a table
 * definition, alters or recreates that table, and bulk-inserts rows. CreateDB chooses the adapter.
 * The SQL Server, Oracle, PostgreSQL and MySQL adapters derive from BaseDB, which keeps only a
 * tested connection string and opens a fresh pooled connection per operation, while HanaDB holds
 * one open connection guarded by a lock. All adapters share the static Factories cache, keyed by
 * provider invariant name, which each creator fills before the adapter is used. The expected call
 * order is Connect, CheckTable, AlterTable with the returned summary, PrepareInsertCommand,
 * InsertRows as often as needed, DeleteInsertCommand and finally Disconnect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using qualelia.DBCloud.Commands;
using qualelia.Server.Archiver;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Configuration;
using System.Globalization;
using System.IO;
using qualelia.DBCloud.Properties;
using System.Runtime.InteropServices;
using System.Linq;

namespace qualelia.DBCloud
{
	/// <summary>
	/// Public members here build provider commands through the registered factory and hand
	/// execution to the abstract ExecuteCommand(DbCommand, response) and CreateReader, so each
	/// adapter decides how long to wait and which connection to use. DBType is fixed at
	/// construction.
	/// </summary>
	public abstract class DB
	{
		/// <summary>
		/// Seconds allowed for opening a connection; BaseDB.Connect stores it and
		/// OpenConnectionFromPool reuses it for every later open.
		/// </summary>
		protected int connectionTimeout;
		/// <summary>
		/// Text of the statement most recently sent by the DDL and insert helpers; AlterTable
		/// clears it first and appends it to its error message, so it names the statement that
		/// failed.
		/// </summary>
		protected string lastSqlStatement;

		internal abstract bool TableNamesCompatible(string former, string latter);
		public abstract ColumnDefinition CreateTimeColumn();
		public abstract ColumnDefinition CreateLocalTimeColumn();
		public abstract bool IsConnected { get; }
		public abstract void Connect(string server, string user, string password, string database, IDbSpecificConfiguration extra);
		public abstract void Connect(string connectionString, int connectionTimeout);
		public abstract void Disconnect();
		public abstract List<string> GetTables();
		public abstract TableCheckResult CheckTable(TableDefinition tableDef);
		public abstract bool AlterTable(TableCheckResult summary, out string errorMsg);
		public abstract string NormalizeColumnName(string rawValue);
		public abstract bool GetDBDataType(DataType pdaType, out DBDataType dbType, out string sqlType);
		/// <summary>
		/// Returns an opaque handle that the caller passes unchanged to InsertRows and finally to
		/// DeleteInsertCommand; BaseDB adapters return a plain marker object and keep their state
		/// in TableDefinition, while HanaDB returns a HanaBulkInsertCmd.
		/// </summary>
		public abstract object PrepareInsertCommand(TableDefinition tableDef, int batchSize);
		public abstract void InsertRows(object insertCmd, List<object[]> dataRows);
		public abstract void DeleteInsertCommand(object insertCmd);
		public abstract string GetServerVersion();
		public abstract string GetClientVersion();
		protected abstract DbConnection GetConnection();
		protected abstract void CloseConnection(DbConnection con);
		protected abstract string ProviderInvariantName { get; }
		/// <summary>
		/// Implementations fill AffectedRows and IsSuccessful on success; anything they throw is
		/// recorded on the response by the public ExecuteCommand.
		/// </summary>
		protected abstract void ExecuteCommand(DbCommand cmd, SqlCommandResponse response);
		/// <summary>
		/// The public ExecuteQuery blocks on the returned task, so implementations enforce their
		/// own time limit rather than relying on the caller.
		/// </summary>
		protected abstract Task<DbDataReader> CreateReader(DbCommand command, int timeoutSeconds);
		protected abstract string SelectCurrentTimestampQuery { get; }
		protected abstract string ListOfDatabasesQuery { get; }

		protected DB(DBType dbType)
		{
			DBType = dbType;
		}

		/// <summary>
		/// Each creator registers its provider factory in Factories before constructing the
		/// adapter, so GetFactory can resolve it later. One known type is rejected with
		/// NotSupportedException because another module serves it, and values outside the enum
		/// throw NotImplementedException.
		/// </summary>
		public static DB CreateDB(DBType type)
		{
			switch (type)
			{
				case DBType.SapHana:
					return HanaDB.CreateHanaDB();
				case DBType.Oracle:
					return OracleDB.CreateOracleDB();
				case DBType.MsSqlServer:
					return MsSqlServerDB.CreateMsSqlServerDB();
				case DBType.PostgreSQL:
					return PostgresDB.CreatePostgesDB();
				case DBType.MySql:
					return MySqlDB.CreateMySqlDB();
				case DBType.MindSphere:
					throw new NotSupportedException("MindSphere has its own data store module.");
				default:
					throw new NotImplementedException(string.Format("Unknown database type {0}", type));
			}
		}

		public static string GetSapHanaClientDllVersion()
		{
			return HanaDB.GetClientDllVersion();
		}

		public static string GetOracleClientDllVersion()
		{
			return OracleDB.GetClientDllVersion();
		}

		/// <summary>
		/// Delegates to a registry scan of the local machine; the result is empty when the lookup
		/// fails.
		/// </summary>
		public static string[] DiscoverSqlServerDataSources()
		{
			return MsSqlServerDB.DiscoverDataSources();
		}

		public DBType DBType { get; }

		/// <summary>
		/// Returns an empty string rather than null before any statement has been recorded.
		/// </summary>
		public string LastSqlStatement
		{
			get { return lastSqlStatement ?? ""; }
		}

		/// <summary>
		/// Maps values a provider cannot store to NULL: NaN of double or float, and a null
		/// reference, become DBNull.Value, and everything else passes through unchanged. Adapter
		/// overrides add their own infinity or range handling and call this as their last step.
		/// Only the PostgreSQL override reads columnNumber.
		/// </summary>
		protected virtual object ConvertToDbSpecificValue(object value, int columnNumber)
		{
			if (value is double && double.IsNaN((double)value))
				return DBNull.Value;
			if (value is float && float.IsNaN((float)value))
				return DBNull.Value;
			return value ?? DBNull.Value;
		}

		/// <summary>
		/// Throws KeyNotFoundException when the adapter's creator has not registered its factory in
		/// Factories.
		/// </summary>
		private DbProviderFactory GetFactory()
		{
			return Factories[ProviderInvariantName];
		}

		public SqlCommandResponse ExecuteCommand(string sqlContent, IDictionary<string, object> parameters, int commandTimeout, bool rollback = false)
		{
			// Measures the whole call, including opening the connection; the finally block stores
			// it in ElapsedMilliseconds.
			Stopwatch stopwatch = Stopwatch.StartNew();
			// The response starts in a failed, not-executed state, so any exit path that never
			// reaches a successful execution leaves a failure behind.
			var response = new SqlCommandResponse
			{
				AffectedRows = 0,
				ErrorMessage = Resources.SqlCommandNotExecuted,
				IsSuccessful = false,
				Connected = true
			};
			try
			{
				var factory = GetFactory();
				var connection = GetConnection();
				// A null connection means either that the adapter is not connected or that opening
				// failed. The thrown exception skips the inner block and lands in the outer catch,
				// which reports a connection failure.
				if (connection == null)
				{
					response.Connected = false;
					rollback = false;
					Disconnect();
					throw new Exception(Resources.FailedToConnectToDatabase);
				}
				DbTransaction transaction = null;
				// With rollback set, the statement runs inside a ReadCommitted transaction that
				// the finally block rolls back. The caller learns whether the statement would
				// succeed and how many rows it touches, without keeping its effects.
				if (rollback)
					transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
				// Started just before the command is built, so the timeout filter below measures
				// execution time only, not connection time.
				Stopwatch commandStopwatch = Stopwatch.StartNew();
				try
				{
					using (var cmd = factory.CreateCommand())
					{
						cmd.CommandText = sqlContent;
						cmd.Connection = connection;
						cmd.Transaction = transaction;
						cmd.CommandTimeout = commandTimeout;
						// ODP.NET binds parameters by position unless BindByName is set. The
						// property is set through dynamic, so no compile-time reference to the
						// Oracle assembly is needed, and any failure to set it is ignored.
						if (DBType == DBType.Oracle)
						{
							try
							{
								dynamic oracleCommand = cmd;
								oracleCommand.BindByName = true;
							}
							catch { }
						}
						// Each key goes through ParamNameApplied, which prefixes "@" for SQL
						// Server and MySQL and leaves the name unchanged for the other adapters; a
						// null value is bound as DBNull.Value.
						foreach (var parameter in parameters)
						{
							var param = factory.CreateParameter();
							param.ParameterName = ParamNameApplied(parameter.Key);
							param.Value = parameter.Value ?? DBNull.Value;
							cmd.Parameters.Add(param);
						}
						ExecuteCommand(cmd, response);
					}
				}
				catch (Exception timeoutEx) when (commandStopwatch.Elapsed > TimeSpan.FromSeconds(commandTimeout))
				{
					response.ErrorMessage = null;
					// A failure raised after the elapsed execution time passed commandTimeout is
					// reported as a TimeoutException wrapping the provider error. For example,
					// with commandTimeout 30 a failure at 31 seconds becomes a timeout, while one
					// at 5 seconds stays a plain command error.
					response.WithException(new TimeoutException(Resources.SqlCommandTimedOut, timeoutEx));
				}
				catch (Exception commandEx)
				{
					response.WithException(commandEx);
				}
				finally
				{
					// Errors from rollback or closing are swallowed so they cannot replace the
					// result already stored in the response. For BaseDB adapters CloseConnection
					// disposes the pooled connection; HanaDB keeps its shared connection open.
					try
					{
						if (rollback)
						{
							transaction.Rollback();
							transaction.Dispose();
						}
						CloseConnection(connection);
					}
					catch { }
				}
			}
			catch (Exception ex)
			{
				// Reached for failures before the command block, such as a missing factory, a null
				// connection or a failing BeginTransaction. All of these are reported as
				// connection failures, and the adapter is disconnected.
				response.Connected = false;
				response.ErrorMessage = Resources.FailedToConnectToDatabase;
				response.Exception = ex;
				response.IsSuccessful = false;
				Disconnect();
			}
			finally
			{
				stopwatch.Stop();
				response.ElapsedMilliseconds = (float)stopwatch.Elapsed.TotalMilliseconds;
			}
			return response;
		}

		/// <summary>
		/// The default leaves dictionary keys unchanged; adapters whose providers expect a prefix
		/// override it.
		/// </summary>
		protected virtual string ParamNameApplied(string paramName)
		{
			return paramName;
		}

		/// <summary>
		/// Opens a connection, runs the query through the adapter's CreateReader and copies column
		/// names, column types and rows into the response. Any failure inside the command block
		/// disconnects the adapter, so GetConnection returns null until Connect is called again.
		/// </summary>
		public SqlQueryResponse ExecuteQuery(string sqlContent, IDictionary<string, object> parameters, int maxRowNumber, int commandTimeout, bool rollback = false)
		{
			Stopwatch stopwatch = Stopwatch.StartNew();
			// Sent records the UTC time at which the query started.
			var response = new SqlQueryResponse
			{
				ErrorMessage = Resources.SqlCommandNotExecuted,
				IsSuccessful = false,
				Sent = DateTime.Now.ToUniversalTime(),
				Connected = true
			};
			try
			{
				var factory = GetFactory();
				var connection = GetConnection();
				if (connection == null)
				{
					response.Connected = false;
					rollback = false;
					Disconnect();
					throw new Exception(Resources.FailedToConnectToDatabase);
				}
				DbTransaction transaction = null;
				if (rollback)
					transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted);
				try
				{
					using (var cmd = factory.CreateCommand())
					{
						cmd.CommandText = sqlContent;
						cmd.Connection = connection;
						cmd.Transaction = transaction;
						cmd.CommandTimeout = commandTimeout;
						if (DBType == DBType.Oracle)
						{
							try
							{
								dynamic oracleCommand = cmd;
								oracleCommand.BindByName = true;
							}
							catch { }
						}
						foreach (var parameter in parameters)
						{
							var param = factory.CreateParameter();
							param.ParameterName = ParamNameApplied(parameter.Key);
							param.Value = parameter.Value ?? DBNull.Value;
							cmd.Parameters.Add(param);
						}
						// GetAwaiter().GetResult() blocks on the adapter's task and rethrows its
						// exception unwrapped, so a TimeoutException from CreateReader reaches the
						// timeout filter as itself.
						using (var reader = CreateReader(cmd, commandTimeout).GetAwaiter().GetResult())
						{
							int fieldCount = reader.FieldCount;
							// Names and types are captured before any row is read, so an empty
							// result still reports its columns.
							response.ResultColumnNames = Enumerable.Range(0, fieldCount).Select(reader.GetName).ToArray();
							response.ResultColumnTypes = Enumerable.Range(0, fieldCount).Select(reader.GetFieldType).ToArray();
							response.ResultSet = new List<object[]>();
							// The count check runs after Read, so up to maxRowNumber + 1 rows are
							// kept. With maxRowNumber 0, the first row is added (0 ≤ 0), and the
							// loop stops on the next pass (1 ≤ 0 is false).
							while (reader.Read() && response.ResultSet.Count <= maxRowNumber)
							{
								var row = new object[fieldCount];
								for (int i = 0; i < fieldCount; i++)
								{
									object value = reader.GetValue(i);
									// Provider-specific values whose type is not marked
									// serializable are converted to decimal when the column
									// reports decimal. If the conversion fails, the exception is
									// recorded and the raw value is stored anyway.
									if (!value.GetType().IsSerializable)
									{
										try
										{
											if (response.ResultColumnTypes[i] == typeof(decimal))
												value = Convert.ToDecimal(value);
										}
										catch (Exception convertEx)
										{
											response.Exception = convertEx;
											response.IsSuccessful = false;
										}
									}
									row[i] = value;
								}
								response.ResultSet.Add(row);
							}
							// Reached only when every row was read without an exception escaping.
							response.ErrorMessage = null;
							response.IsSuccessful = true;
						}
					}
				}
				catch (Exception timeoutEx) when (timeoutEx is TimeoutException || stopwatch.Elapsed > TimeSpan.FromSeconds(commandTimeout))
				{
					// The filter uses the overall stopwatch, which includes connecting, so a slow
					// open followed by a failing query can also count as a timeout. A
					// TimeoutException from CreateReader always lands here.
					response.Connected = false;
					Disconnect();
					response.ErrorMessage = Resources.SqlCommandTimedOut;
					response.IsSuccessful = false;
				}
				catch (Exception queryEx)
				{
					response.Connected = false;
					Disconnect();
					// The message carries the failing SQL text after a line break, so the caller
					// can show which query failed.
					response.ErrorMessage = Resources.FailedToExecuteQuery + "\n" + sqlContent;
					response.Exception = queryEx;
					response.IsSuccessful = false;
				}
				finally
				{
					try
					{
						if (rollback)
						{
							transaction.Rollback();
							transaction.Dispose();
						}
						CloseConnection(connection);
					}
					catch { }
				}
			}
			catch (Exception ex)
			{
				// Failures before the command block land here. This handler does not call
				// Disconnect, but the null-connection path has already done so before throwing.
				response.ErrorMessage = Resources.FailedToConnectToDatabase;
				response.Exception = ex;
				response.IsSuccessful = false;
			}
			finally
			{
				stopwatch.Stop();
				response.ElapsedMilliseconds = (float)stopwatch.Elapsed.TotalMilliseconds;
			}
			return response;
		}

		/// <summary>
		/// Abandons a command whose reader did not finish in time by disposing it; CreateReader
		/// calls this on timeout, and HanaDB overrides it with an empty body.
		/// </summary>
		protected virtual void Kill(DbCommand command)
		{
			command.Dispose();
		}

		/// <summary>
		/// Liveness probe that runs the adapter's current-timestamp query with a five-second
		/// timeout and a row cap of 0, and reports whether it succeeded. CheckTable, the HANA table
		/// checks and HANA's ConnectInternal call it before relying on the connection.
		/// </summary>
		public bool CanSelectCurrentTimestamp()
		{
			var response = ExecuteQuery(SelectCurrentTimestampQuery, new Dictionary<string, object>(0), 0, 5, false);
			if (!response.IsSuccessful)
				Disconnect();
			return response.IsSuccessful;
		}

		/// <summary>
		/// Returns the first column of each row of the adapter's database-list query, at most 100
		/// rows given the cap of 99, or an empty array when the query fails.
		/// </summary>
		private string[] DiscoverDatabases()
		{
			var response = ExecuteQuery(ListOfDatabasesQuery, new Dictionary<string, object>(0), 99, 5, false);
			if (response.IsSuccessful)
				return response.ResultSet.Select(objArr => objArr[0].ToString()).ToArray();
			return new string[0];
		}

		public static string[] DiscoverDatabases(DiscoverDatabaseRequest request)
		{
			return DiscoverDatabases(request.DbType, request.ConnectionString, request.ConnectionTimeout);
		}

		/// <summary>
		/// Connects a throwaway adapter with the given string, lists its databases and disconnects
		/// it; a null connection string or any failure yields an empty array.
		/// </summary>
		private static string[] DiscoverDatabases(DBType dbType, string connectionString, int connectionTimeout)
		{
			string[] databases = new string[0];
			if (connectionString != null)
			{
				try
				{
					DB db = CreateDB(dbType);
					db.Connect(connectionString, connectionTimeout);
					databases = db.DiscoverDatabases();
					db.Disconnect();
				}
				catch { }
			}
			return databases;
		}

		/// <summary>
		/// Filled lazily by the adapter creators and by EnsureDataProviderConfigured. An existing
		/// entry is never replaced, because each writer checks ContainsKey first.
		/// </summary>
		protected static Dictionary<string, DbProviderFactory> Factories { get; } = new Dictionary<string, DbProviderFactory>(1);

		/// <summary>
		/// Shared implementation for the adapters that work through pooled connections. Connect
		/// only test-opens and remembers the connection string, and every later operation opens its
		/// own connection and disposes it. Table names are split by the adapter's
		/// ColumnsFilterMatcher, whose named groups db, schema and tbl each come in a Quoted and a
		/// Default variant. Multi-row insert statements are sized so their bind parameters stay
		/// within parameterLimit.
		/// </summary>
		private abstract class BaseDB : DB
		{
			/// <summary>
			/// Largest number of bind parameters one insert statement may carry; InsertRows sizes
			/// its row spans so that rows times columns stays within it.
			/// </summary>
			protected readonly int parameterLimit;
			/// <summary>
			/// Largest column count accepted by CheckTable and InsertRows.
			/// </summary>
			protected readonly int columnLimit;
			/// <summary>
			/// Database name given to the five-argument Connect; GetTableSearchFilter and the MySQL
			/// table lookup use it.
			/// </summary>
			protected string database;
			/// <summary>
			/// Non-null exactly while the adapter counts as connected. It is set only after a test
			/// connection reached the Open state, and Disconnect clears it.
			/// </summary>
			private string connectionString;
			/// <summary>
			/// When set, InsertRows calls Prepare on each insert command before executing it; only
			/// PostgresDB sets it.
			/// </summary>
			protected bool explicitlyPrepare;

			protected abstract string DefaultName(string schemaObjectName);
			protected abstract string UnescapeSchemaObjectName(string schemaObjectName);
			protected abstract Regex ColumnsFilterMatcher { get; }
			protected abstract string[] CreateColumnsFilter(string database, string schema, string table);
			protected abstract string SchemaColumnNameColumn { get; }
			protected abstract string SchemaDataTypeColumn { get; }
			/// <summary>
			/// Returns the database type to report for the column and sets both flags; CheckTable
			/// gives bRequireChange precedence over a false bTypeOk.
			/// </summary>
			protected abstract string CheckTableColumn(ColumnDefinition colDef, DataRow row, out bool bTypeOk, out bool bRequireChange);
			protected abstract bool CheckTimeSeriesTableCompatibility(DataTable tableSchema, TimeSeriesTableDefinition timeSeriesDef, out string statusMessage);
			protected abstract string GetQualifiedTableName(DataRow row);
			protected abstract string[] GetTableSearchFilter();
			protected abstract string TimeColumnSqlType();
			protected abstract string GenerateDatabaseSpecificInsertStatement(int batchSize);
			protected abstract string ParamName(int paramNumber);
			protected abstract void DropColumns(string fullTableName, string databaseName, string schemaName, string tableName, IEnumerable<ColumnDefinition> columnDefinitions);
			protected abstract void AddColumns(string fullTableName, IEnumerable<ColumnDefinition> columnDefinitions);
			protected abstract void ChangeColumns(string fullTableName, IEnumerable<ColumnDefinition> columnDefinitions);
			protected abstract void CreateTable(TimeSeriesTableDefinition timeSeriesTableDefinition);
			protected abstract void DropTableIfExists(string fullTableName, string databaseName, string schemaName, string tableName);
			protected abstract void CreateDatabaseAndSchemaIfNotExist(string databaseName, string schemaName);

			protected override string ProviderInvariantName { get; }

			/// <summary>
			/// Holds the definition of the table being checked or filled without keeping it alive.
			/// If the caller drops its own reference, TableDefinition returns null, so the
			/// definition must stay referenced between PrepareInsertCommand and the InsertRows
			/// calls.
			/// </summary>
			private readonly WeakReference<TimeSeriesTableDefinition> tableDefinition = new WeakReference<TimeSeriesTableDefinition>(null);

			internal BaseDB(string providerInvariantName, DBType dbType, int parameterLimit, int columnLimit)
				: base(dbType)
			{
				ProviderInvariantName = providerInvariantName;
				this.parameterLimit = parameterLimit;
				this.columnLimit = columnLimit;
			}

			/// <summary>
			/// The invariant name is the factory class's namespace. The provider is added to the
			/// configuration table when absent, and its factory is resolved through
			/// DbProviderFactories and cached.
			/// </summary>
			protected static void EnsureDataProviderConfigured(Type dbProviderFactoryClass, string dataProviderName, string dataProviderDescription)
			{
				var invariantName = dbProviderFactoryClass.Namespace;
				EnsureDataProviderConfigured(invariantName, dbProviderFactoryClass.AssemblyQualifiedName, dataProviderName, dataProviderDescription);
				if (!Factories.ContainsKey(invariantName))
					Factories[invariantName] = DbProviderFactories.GetFactory(invariantName);
			}

			/// <summary>
			/// Two names are compatible when they normalize to the same full name; for SQL Server,
			/// both "dbo.T" and "[dbo].[T]" become "[dbo].[T]".
			/// </summary>
			internal override bool TableNamesCompatible(string former, string latter)
			{
				return CheckFullTableName(former, out _, out _, out _) == CheckFullTableName(latter, out _, out _, out _);
			}

			/// <summary>
			/// Like the type-based overload, but caches the supplied factory instance and returns
			/// the invariant name, so the creator can pass that name to the constructor.
			/// </summary>
			protected static string EnsureDataProviderConfigured(DbProviderFactory dbProviderFactoryInstance, string dataProviderName, string dataProviderDescription)
			{
				var factoryType = dbProviderFactoryInstance.GetType();
				var invariantName = factoryType.Namespace;
				EnsureDataProviderConfigured(invariantName, factoryType.AssemblyQualifiedName, dataProviderName, dataProviderDescription);
				if (!Factories.ContainsKey(invariantName))
					Factories[invariantName] = dbProviderFactoryInstance;
				return invariantName;
			}

			/// <summary>
			/// Adds a row to the first table of the "system.data" configuration section when no row
			/// has this invariant name, so DbProviderFactories can resolve the provider without a
			/// machine-wide registration. The values follow that table's column order: name,
			/// description, invariant name, assembly-qualified type name. A ConstraintException
			/// from a duplicate row is ignored.
			/// </summary>
			private static void EnsureDataProviderConfigured(string dataProviderInvariantName, string dataProviderAssemblyQualifiedName, string dataProviderName, string dataProviderDescription)
			{
				try
				{
					bool missing = true;
					var dataSet = ConfigurationManager.GetSection("system.data") as DataSet;
					foreach (DataRow row in dataSet.Tables[0].Rows)
					{
						if (row["InvariantName"] as string == dataProviderInvariantName)
						{
							missing = false;
							break;
						}
					}
					if (missing)
						dataSet.Tables[0].Rows.Add(dataProviderName, dataProviderDescription, dataProviderInvariantName, dataProviderAssemblyQualifiedName);
				}
				catch (ConstraintException)
				{
				}
			}

			/// <summary>
			/// The subclass hook runs first (OracleDB records the user as default schema), and then
			/// the configuration object builds the connection string. An offline configuration
			/// stops there and leaves IsConnected unchanged; otherwise the string is tested and
			/// stored.
			/// </summary>
			public sealed override void Connect(string server, string user, string password, string database, IDbSpecificConfiguration extra)
			{
				this.database = database;
				OnConnecting(server, user, password, database, extra);
				var connString = extra.GetConnectionString(server, database, user, password);
				var baseConfiguration = extra as BaseDbSpecificConfiguration;
				if (baseConfiguration != null && baseConfiguration.Offline)
					return;
				Connect(connString, extra.ConnectionTimeout);
			}

			protected virtual void OnConnecting(string server, string user, string password, string database, IDbSpecificConfiguration extra)
			{
			}

			/// <summary>
			/// Opens a throwaway connection to prove the string works and stores the string only if
			/// that connection reached the Open state; the test connection is disposed at once. If
			/// opening throws, the stored string keeps its previous value.
			/// </summary>
			public sealed override void Connect(string connectionString, int connectionTimeout)
			{
				this.connectionTimeout = connectionTimeout;
				using (var connection = GetFactory().CreateConnection())
				{
					try
					{
						connection.ConnectionString = connectionString;
						OpenConnection(connection, connectionTimeout);
						if (connection.State == ConnectionState.Open)
							this.connectionString = connectionString;
						else
						{
							Disconnect();
							throw new Exception(Resources.FailedToOpenConnection);
						}
					}
					catch (Exception ex) when (string.IsNullOrEmpty(ex.Message))
					{
						// An exception without a message, such as the one OpenConnection raises
						// for a failed PostgreSQL connect, is replaced by a generic message that
						// keeps the original as inner exception; all other exceptions propagate
						// unchanged.
						throw new Exception(Resources.FailedToOpenConnection, ex);
					}
				}
			}

			/// <summary>
			/// Opens with a bounded wait: the cancellation token fires at timeoutSeconds + 2
			/// seconds, and the caller waits one second more. For timeoutSeconds 15, the token
			/// cancels at 17 s and the wait gives up at 18 s.
			/// </summary>
			protected static void OpenConnection(DbConnection connection, int timeoutSeconds)
			{
				TimeSpan timeout = TimeSpan.FromSeconds(timeoutSeconds + 2);
				using (var commandTimeoutTokenSource = new CancellationTokenSource(timeout))
				{
					try
					{
						// OpenAsync runs on a pool thread, so a provider whose open blocks
						// synchronously can still be abandoned when the wait expires.
						Task openTask = Task.Run(() => connection.OpenAsync(commandTimeoutTokenSource.Token));
						if (!openTask.Wait(timeout.Add(TimeSpan.FromSeconds(1))))
						{
							// A task that had already failed when the wait expired is reported as
							// a connection timeout carrying that failure.
							if (openTask.IsFaulted)
								throw new TimeoutException(Resources.SqlConnectionTimedOut, openTask.Exception);
							// Disposing the connection abandons the pending open; if disposal
							// throws, it is retried once the open task completes.
							try
							{
								connection.Dispose();
							}
							catch
							{
								openTask.GetAwaiter().OnCompleted(() =>
								{
									try { connection.Dispose(); }
									catch { }
								});
							}
							throw new TimeoutException(Resources.SqlConnectionTimedOut);
						}
					}
					catch (AggregateException ex)
					{
						// Wait throws AggregateException when the open failed before the timeout;
						// the connection is then disposed and the inner exception rethrown.
						connection.Dispose();
						if (ex.InnerException != null)
						{
							// This Npgsql message becomes an exception with an empty message,
							// which Connect replaces with its generic open-failure message.
							var npgsqlException = ex.InnerException as Npgsql.NpgsqlException;
							if (npgsqlException != null && npgsqlException.Message == "Exception while connecting")
								throw new Exception("");
						}
						throw ex?.InnerException ?? ex;
					}
				}
			}

			/// <summary>
			/// Reports only whether a tested connection string is stored, not whether the server
			/// can be reached right now.
			/// </summary>
			public sealed override bool IsConnected { get { return connectionString != null; } }

			/// <summary>
			/// Only forgets the connection string and leaves connections already in the provider
			/// pool alone; MsSqlServerDB's override clears its pool first.
			/// </summary>
			public override void Disconnect()
			{
				connectionString = null;
			}

			/// <summary>
			/// Gives each command its own connection; CloseConnection disposes it, which returns it
			/// to the provider pool.
			/// </summary>
			protected override DbConnection GetConnection()
			{
				return OpenConnectionFromPool();
			}

			protected override void CloseConnection(DbConnection con)
			{
				con.Dispose();
			}

			/// <summary>
			/// Returns null when not connected or when opening fails; the open exception is
			/// discarded.
			/// </summary>
			protected DbConnection OpenConnectionFromPool()
			{
				if (!IsConnected)
					return null;
				DbConnection connection = GetFactory().CreateConnection();
				connection.ConnectionString = connectionString;
				try
				{
					OpenConnection(connection, connectionTimeout);
				}
				catch
				{
					connection = null;
				}
				return connection;
			}

			/// <summary>
			/// Returns null when not connected. Otherwise it reads the provider's "Tables" schema
			/// collection, restricted by GetTableSearchFilter, and formats each row with
			/// GetQualifiedTableName.
			/// </summary>
			public override List<string> GetTables()
			{
				if (!IsConnected)
					return null;
				var tables = new List<string>();
				var searchFilter = GetTableSearchFilter();
				using (var connection = OpenConnectionFromPool())
				using (var schema = connection.GetSchema("Tables", searchFilter))
				{
					foreach (DataRow row in schema.Rows)
						tables.Add(GetQualifiedTableName(row));
				}
				return tables;
			}

			/// <summary>
			/// Returns null when the name has no table part or parsing throws; CheckTable reports
			/// that as a configuration error.
			/// </summary>
			private string[] CreateColumnsFilter(string tableName)
			{
				try
				{
					string databaseName, schemaName, tbl;
					ExtractTableNameParts(tableName, out databaseName, out schemaName, out tbl);
					if (string.IsNullOrWhiteSpace(tbl))
						return null;
					return CreateColumnsFilter(databaseName, schemaName, tbl);
				}
				catch (Exception)
				{
					return null;
				}
			}

			/// <summary>
			/// Splits a possibly qualified name with ColumnsFilterMatcher. Parts absent from the
			/// match come back null, and a name the pattern rejects is taken whole as the table
			/// name.
			/// </summary>
			protected virtual void ExtractTableNameParts(string tableName, out string database, out string schema, out string tbl)
			{
				var match = ColumnsFilterMatcher.Match(tableName);
				// For each part the quoted form wins. A bare form first goes through DefaultName
				// (OracleDB upper-cases it), and then either form is unescaped; for PostgreSQL,
				// the quoted name "my""tbl" yields the table name my"tbl.
				string Extract(string group)
				{
					var value = match.Groups[group + "Quoted"]?.Value;
					if (string.IsNullOrWhiteSpace(value))
					{
						value = match.Groups[group + "Default"]?.Value;
						if (!string.IsNullOrWhiteSpace(value))
							value = DefaultName(value);
					}
					if (!string.IsNullOrWhiteSpace(value))
						return UnescapeSchemaObjectName(value);
					return null;
				}
				if (!match.Success)
				{
					database = null;
					schema = null;
					tbl = tableName;
					return;
				}
				database = Extract("db");
				schema = Extract("schema");
				tbl = Extract("tbl");
			}

			/// <summary>
			/// Compares the live table with tableDef in this order: connection and liveness check,
			/// name normalization, column limit, schema read, time-series compatibility, per-column
			/// comparison, leftover columns, and a final threshold. Configuration problems and a
			/// missing table return early with their status. Unexpected exceptions become
			/// UnexpectedError.
			/// </summary>
			public sealed override TableCheckResult CheckTable(TableDefinition tableDef)
			{
				if (!IsConnected)
					throw new Exception(Resources.DBNotConnected);

				if (!CanSelectCurrentTimestamp())
				{
					Disconnect();
					throw new Exception(Resources.DBNotConnected);
				}
				OnSetTableDefinition(tableDef);
				// Thrown before any summary exists, so the caller gets an exception rather than a
				// status.
				if (tableDef.Columns.Count > columnLimit)
					throw new InvalidOperationException(string.Format(Resources.ColumnLimitExceeded, columnLimit));

				TableCheckResult summary = new TableCheckResult(tableDef);
				// CheckTable also makes tableDef the current definition for later inserts; only an
				// unexpected exception puts the previous one back.
				var previousDefinition = TableDefinition;
				try
				{
					TableDefinition = tableDef as TimeSeriesTableDefinition;
					var columnsFilter = CreateColumnsFilter(tableDef.Name);
					if (columnsFilter == null)
					{
						summary.TableStatus = DBTableCheckStatus.ConfigError;
						summary.StatusMessage = Resources.TableNameIncorrectStructure + " (" + tableDef.Name + ")";
						return summary;
					}
					var tableSchema = GetTableSchema(columnsFilter);
					// An empty column list is treated as a missing table, and AlterTable answers
					// that by creating the table.
					if (tableSchema == null || tableSchema.Rows.Count == 0)
					{
						summary.StatusMessage = Resources.ColumnMissing;
						summary.TableStatus = DBTableCheckStatus.Unavailable;
						return summary;
					}
					summary.StatusMessage = string.Empty;
					var timeSeriesDef = tableDef as TimeSeriesTableDefinition;
					string statusMessage;
					// Only time-series definitions are checked for a suitable time column. A
					// failure returns Incompatible, and AlterTable answers that by dropping and
					// recreating the table.
					if (timeSeriesDef != null && !CheckTimeSeriesTableCompatibility(tableSchema, timeSeriesDef, out statusMessage))
					{
						summary.TableStatus = DBTableCheckStatus.Incompatible;
						summary.StatusMessage = statusMessage;
						return summary;
					}
					summary.TableStatus = DBTableCheckStatus.OK;
					summary.StatusMessage = string.Empty;

					var schemaRows = tableSchema.Rows.Cast<DataRow>();
					int changedColumns = 0;
					foreach (var colDef in tableDef.Columns)
					{
						// Both names are normalized, so quoting and, depending on the adapter,
						// case do not prevent a match. Each matched row is removed from the schema
						// table below, so the rows left afterwards are columns the definition no
						// longer has.
						var columnSchema = schemaRows.FirstOrDefault(r => NormalizeColumnName(r[SchemaColumnNameColumn].ToString()) == NormalizeColumnName(colDef.Name));
						if (columnSchema != null)
						{
							bool bTypeOk, bRequireChange;
							var dataBaseType = CheckTableColumn(colDef, columnSchema, out bTypeOk, out bRequireChange);
							ColumnCheckResult result;
							// Both a column needing a type change and an incompatible column count
							// toward changedColumns; missing columns do not.
							if (bRequireChange)
							{
								result = new ColumnCheckResult(colDef, dataBaseType, DBTableCheckStatus.RequiresChange,
									string.Format(Resources.ColumnDataTypeChange, columnSchema[SchemaDataTypeColumn], colDef.DBDataType));
								changedColumns++;
							}
							else if (!bTypeOk)
							{
								result = new ColumnCheckResult(colDef, dataBaseType, DBTableCheckStatus.Incompatible,
									string.Format(Resources.ColumnDataTypeIncompatible, columnSchema[SchemaDataTypeColumn], colDef.DBDataType));
								changedColumns++;
							}
							else
							{
								result = new ColumnCheckResult(colDef, dataBaseType, DBTableCheckStatus.OK, Resources.ColumnOk);
							}
							summary.Columns.Add(result);
							tableSchema.Rows.Remove(columnSchema);
						}
						else
						{
							summary.Columns.Add(new ColumnCheckResult(colDef, colDef.DBDataType,
								DBTableCheckStatus.Unavailable, Resources.ColumnMissing));
						}
					}
					//Remaining rows are obsolete columns
					foreach (DataRow colDb in tableSchema.Rows)
					{
						var colName = colDb[SchemaColumnNameColumn] as string;
						if (!string.IsNullOrEmpty(colName))
						{
							changedColumns++;
							// The placeholder type is irrelevant because obsolete columns are only
							// dropped by name.
							var def = new ColumnDefinition(colName, DBDataType.dbBool, "type not important");
							summary.Columns.Add(new ColumnCheckResult(def, colDb[SchemaDataTypeColumn].ToString(),
								DBTableCheckStatus.Obsolete, Resources.ColumnObsolete));
						}
					}
					// Integer division applies here: with 10 defined columns, 5 or more changed or
					// obsolete columns mark the whole table Incompatible, so AlterTable recreates
					// it instead of altering it column by column.
					if (changedColumns >= tableDef.Columns.Count / 2)
					{
						summary.TableStatus = DBTableCheckStatus.Incompatible;
						summary.StatusMessage = Resources.TooManyColumnsNeedToChange;
					}
				}
				catch (Exception ex)
				{
					summary.TableStatus = DBTableCheckStatus.UnexpectedError;
					summary.StatusMessage = ex.Message;
					TableDefinition = previousDefinition;
				}
				return summary;
			}

			/// <summary>
			/// Reads the provider's "Columns" schema collection; MySqlDB replaces this with SHOW
			/// statements.
			/// </summary>
			protected virtual DataTable GetTableSchema(string[] columnsFilter)
			{
				using (var connection = OpenConnectionFromPool())
					return connection.GetSchema("Columns", columnsFilter);
			}

			/// <summary>
			/// Returns empty when no connection can be opened.
			/// </summary>
			public sealed override string GetServerVersion()
			{
				using (var connection = OpenConnectionFromPool())
					return connection?.ServerVersion ?? string.Empty;
			}

			public sealed override string GetClientVersion()
			{
				return string.Empty;
			}

			protected TimeSeriesTableDefinition TableDefinition
			{
				get
				{
					TimeSeriesTableDefinition def;
					if (!tableDefinition.TryGetTarget(out def))
						return null;
					return def;
				}
				private set
				{
					tableDefinition.SetTarget(value);
				}
			}

			/// <summary>
			/// Normalizes the definition and makes it current. The returned object is only a
			/// marker, because InsertRows works from TableDefinition and ignores its first
			/// argument.
			/// </summary>
			public sealed override object PrepareInsertCommand(TableDefinition tableDef, int batchSize)
			{
				OnSetTableDefinition(tableDef);
				TableDefinition = tableDef as TimeSeriesTableDefinition;
				return new object();
			}

			/// <summary>
			/// For a time-series definition, the name is replaced by its normalized full form and
			/// the time column's SQL type is forced to the adapter's time type. The time column
			/// must be among the columns; otherwise FindIndex returns -1 and the indexer throws.
			/// </summary>
			private void OnSetTableDefinition(TableDefinition tableDef)
			{
				var tbl = tableDef as TimeSeriesTableDefinition;
				if (tbl != null)
				{
					tbl.Name = CheckFullTableName(tbl.Name, out _, out _, out _);
					int timeColumnIndex = tbl.Columns.FindIndex(c => c.Name == tbl.TimeColumnName);
					tableDef.Columns[timeColumnIndex].DBDataType = TimeColumnSqlType();
				}
			}

			public sealed override void InsertRows(object insertCmd, List<object[]> dataRows)
			{
				if (dataRows == null)
					throw new ArgumentNullException(nameof(dataRows));
				if (dataRows.Count == 0)
					return;
				int columnCount = TableDefinition.Columns.Count;
				// Only the first row's length is checked against the column count.
				if (dataRows[0].Length != columnCount)
					throw new ArgumentException(string.Format(Resources.IncorrectColumnCount, columnCount, dataRows[0].Length), nameof(dataRows));
				if (columnCount > columnLimit)
					throw new InvalidOperationException(string.Format(Resources.ColumnLimitExceeded, columnLimit));

				int rowCount = dataRows.Count;
				int spanSize = rowCount;
				// Rows per statement: all rows when rows times columns fits within parameterLimit,
				// otherwise parameterLimit / columns. For SQL Server with 50 columns and 100 rows,
				// 5000 > 2100, so spans hold 42 rows.
				if (columnCount * rowCount > parameterLimit)
					spanSize = parameterLimit / columnCount;
				int prevSpanSize = int.MaxValue;
				int spanEnd = spanSize;
				var commands = new List<DbCommand>();
				int spanStart = 0;
				// Continuing that example, spans start at 0, 42 and 84 with sizes 42, 42 and 16.
				// The size for the next pass shrinks to the rows left, while spanStart advances by
				// prevSpanSize, the size of the command just built, so the loop ends exactly at
				// the row count.
				while (spanStart != dataRows.Count)
				{
					spanEnd = spanStart + spanSize;
					DbCommand command = InsertWithPooling(dataRows, spanSize, ref prevSpanSize, spanEnd, spanStart);
					commands.Add(command);
					spanSize = Math.Min(dataRows.Count - spanEnd, spanSize);
					spanStart += prevSpanSize;
				}
				// Spans run in parallel, each on its own pooled connection and without a shared
				// transaction. Their execution order is not fixed, a failing span does not undo
				// spans that already finished, and PLINQ raises the failure as an
				// AggregateException.
				int insertedRows = commands.AsParallel().Select(dbCmd =>
				{
					using (var connection = OpenConnectionFromPool())
					{
						dbCmd.Connection = connection;
						if (explicitlyPrepare)
							dbCmd.Prepare();
						return dbCmd.ExecuteNonQuery();
					}
				}).Sum();
				// Logs the sum of the affected-row counts reported by all spans.
				DBLogger.Log(Resources.RowsInserted, insertedRows);
			}

			/// <summary>
			/// Builds one insert command for rows spanStart to spanEnd - 1 and records its size in
			/// prevSpanSize. Parameter numbers restart at 0 and run row by row, so row r, column c
			/// gets number r × columns + c, which matches the numbering in
			/// GenerateDatabaseSpecificInsertStatement.
			/// </summary>
			private DbCommand InsertWithPooling(List<object[]> dataRows, int spanSize, ref int prevSpanSize, int spanEnd, int spanStart)
			{
				DbCommand command = GetFactory().CreateCommand();
				command.CommandText = GenerateDatabaseSpecificInsertStatement(spanSize);
				if (prevSpanSize != spanSize)
					prevSpanSize = spanSize;
				int paramNumber = 0;
				for (int i = spanStart; i < spanEnd; i++)
					ApplyCommandParameters(dataRows[i], command, ref paramNumber);
				return command;
			}

			/// <summary>
			/// The column index i is passed on so ConvertToDbSpecificValue can consult the column's
			/// type.
			/// </summary>
			protected void ApplyCommandParameters(object[] dataRow, DbCommand newCommand, ref int paramNumber)
			{
				for (int i = 0; i < dataRow.Length; i++)
				{
					var param = NewDbParam();
					param.ParameterName = ParamNameApplied(paramNumber);
					param.Value = ConvertToDbSpecificValue(dataRow[i], i);
					newCommand.Parameters.Add(param);
					paramNumber = paramNumber + 1;
				}
			}

			protected DbParameter NewDbParam()
			{
				return GetFactory().CreateParameter();
			}

			protected string ParamNameApplied(int paramNumber)
			{
				return ParamNameApplied(string.Format("p{0}", paramNumber));
			}

			/// <summary>
			/// The marker returned by PrepareInsertCommand is not a DbCommand, so for BaseDB
			/// adapters this call does nothing.
			/// </summary>
			public sealed override void DeleteInsertCommand(object insertCmd)
			{
				(insertCmd as DbCommand)?.Dispose();
			}

			/// <summary>
			/// Applies a CheckTable summary. For a missing or incompatible table, the database and
			/// schema are ensured, an incompatible table is dropped, and a time-series definition
			/// is created fresh. Otherwise columns are dropped, added and changed, in that order.
			/// Dropping first lets an incompatible column be re-added under the same name with the
			/// defined type, which discards its data. Exceptions turn into false, with the message
			/// plus the last SQL statement.
			/// </summary>
			public sealed override bool AlterTable(TableCheckResult summary, out string errorMsg)
			{
				try
				{
					errorMsg = "";
					lastSqlStatement = "";
					string databaseName;
					string schemaName;
					string tableName;
					var fullTableName = CheckFullTableName(summary.Definition.Name, out databaseName, out schemaName, out tableName);

					// Calls the adapter operation only when at least one column matches, so no
					// empty ALTER statement is sent. The one-name variant passes the full table
					// name, and the four-name variant passes its parts as well.
					void doWithFilteredColumns1(Func<ColumnCheckResult, bool> filter, Action<string, IEnumerable<ColumnDefinition>> doWithColumns)
					{
						var filtered = summary.Columns.Where(filter);
						if (filtered.Any())
							doWithColumns(fullTableName, filtered.Select(col => col.Definition));
					}

					void doWithFilteredColumns4(Func<ColumnCheckResult, bool> filter, Action<string, string, string, string, IEnumerable<ColumnDefinition>> doWithColumns)
					{
						var filtered = summary.Columns.Where(filter);
						if (filtered.Any())
							doWithColumns(fullTableName, databaseName, schemaName, tableName, filtered.Select(col => col.Definition));
					}

					// The normalized name is written back, so later inserts address the same
					// table.
					summary.Definition.Name = fullTableName;
					if (summary.TableStatus == DBTableCheckStatus.Unavailable || summary.TableStatus == DBTableCheckStatus.Incompatible)
					{
						CreateDatabaseAndSchemaIfNotExist(databaseName, schemaName);
						if (summary.TableStatus == DBTableCheckStatus.Incompatible)
							DropTableIfExists(fullTableName, databaseName, schemaName, tableName);
						var timeSeriesDef = summary.Definition as TimeSeriesTableDefinition;
						if (timeSeriesDef != null)
							CreateTable(timeSeriesDef);
						errorMsg = string.Format(Resources.TableCreateOk, fullTableName);
						return true;
					}

					doWithFilteredColumns4(col => col.Status == DBTableCheckStatus.Obsolete || col.Status == DBTableCheckStatus.Incompatible, DropColumns);
					doWithFilteredColumns1(col => col.Status == DBTableCheckStatus.Unavailable || col.Status == DBTableCheckStatus.Incompatible, AddColumns);
					doWithFilteredColumns1(col => col.Status == DBTableCheckStatus.RequiresChange, ChangeColumns);
					errorMsg = string.Format(Resources.TableChangeOk, fullTableName);
					return true;
				}
				catch (Exception ex)
				{
					errorMsg = ex.Message;
					if (!string.IsNullOrEmpty(lastSqlStatement))
						errorMsg += "\r\nSQL: " + lastSqlStatement;
					return false;
				}
			}

			private string CheckFullTableName(string tableName, out string databaseName, out string schemaName, out string tbl)
			{
				// Normalizes each part that is present and joins the parts with dots. For OracleDB
				// connected as user app, "data" becomes APP.DATA, because the default schema fills
				// in the missing part.
				ExtractTableNameParts(tableName, out databaseName, out schemaName, out tbl);
				if (tbl == null)
					return null;
				if (schemaName == null)
					return NormalizeColumnName(tbl);
				if (databaseName == null)
					return NormalizeColumnName(schemaName) + "." + NormalizeColumnName(tbl);
				return NormalizeColumnName(databaseName) + "." + NormalizeColumnName(schemaName) + "." + NormalizeColumnName(tbl);
			}

			/// <summary>
			/// Runs the statements in order on a single pooled connection, so session state such as
			/// a USE statement carries over to the next statement. lastSqlStatement is set before
			/// each statement, so after a failure it holds the failing one.
			/// </summary>
			protected void Exec(params string[] commands)
			{
				using (var connection = OpenConnectionFromPool())
				{
					foreach (var commandText in commands)
					{
						lastSqlStatement = commandText;
						using (var cmd = connection.CreateCommand())
						{
							cmd.CommandText = commandText;
							cmd.ExecuteNonQuery();
						}
					}
				}
			}

			/// <summary>
			/// The normalized name followed by the column's DBDataType text, e.g. "[Speed] real"
			/// for SQL Server.
			/// </summary>
			protected virtual string CreateColumnClause(ColumnDefinition cd)
			{
				return NormalizeColumnName(cd.Name) + " " + cd.DBDataType;
			}

			/// <summary>
			/// Starts ExecuteReaderAsync on a pool thread with a token that cancels at
			/// timeoutSeconds + 1.5 s, and waits timeoutSeconds for it; with 30, the wait ends at
			/// 30 s and the token fires at 31.5 s. A finished task is awaited; otherwise Kill
			/// disposes the command and a TimeoutException is thrown.
			/// </summary>
			protected override async Task<DbDataReader> CreateReader(DbCommand command, int timeoutSeconds)
			{
				Stopwatch.StartNew();
				TimeSpan timeout = TimeSpan.FromSeconds(timeoutSeconds + 1.5);
				using (var commandTimeoutTokenSource = new CancellationTokenSource(timeout))
				{
					CancellationToken token = commandTimeoutTokenSource.Token;
					try
					{
						var t = Task.Run(() => command.ExecuteReaderAsync(CommandBehavior.SingleResult, token));
						if (t.Wait(TimeSpan.FromSeconds(timeoutSeconds)))
							return await t;
						// A fault present when the wait expires is rethrown as AggregateException
						// and handled by the catch below, which also kills the command.
						if (t.IsFaulted)
							throw t.Exception;
						// If Kill throws while the reader is still pending, it is retried when the
						// task completes.
						try { Kill(command); }
						catch
						{
							t.GetAwaiter().OnCompleted(() => { Kill(command); });
						}
						throw new TimeoutException(Resources.SqlCommandTimedOut);
					}
					catch (AggregateException ex)
					{
						Kill(command);
						throw ex?.InnerException ?? ex;
					}
				}
			}

			/// <summary>
			/// Runs synchronously on the pooled connection, so the provider's own CommandTimeout is
			/// the only time limit.
			/// </summary>
			protected override void ExecuteCommand(DbCommand cmd, SqlCommandResponse response)
			{
				response.AffectedRows = cmd.ExecuteNonQuery();
				response.ErrorMessage = null;
				response.IsSuccessful = true;
			}
		}

		//Hana
		private class HanaDB : DB
		{
			/// <summary>
			/// HanaDB does not build on BaseDB: it keeps one open connection in conn, serializes
			/// command execution through connLock, and loads the provider factory lazily through
			/// LoadDll. This constant is the invariant name used to look that provider up.
			/// </summary>
			private const string providerInvariantName = "Sap.Data.Hana";

			/// <summary>
			/// The provider assembly version; null until LoadDll succeeds, and IsDllLoaded tests
			/// it.
			/// </summary>
			private static string clientVersion = null;
			/// <summary>
			/// Shared by all HANA adapters once loaded.
			/// </summary>
			private static DbProviderFactory factory = null;
			/// <summary>
			/// The single connection every command uses. Non-null means connected, and
			/// DisconnectInternal swaps it to null under connLock.
			/// </summary>
			private DbConnection conn = null;

			protected override string ListOfDatabasesQuery { get; } = "SELECT DATABASE_NAME FROM \"SYS\".\"M_DATABASES\"";
			protected override string SelectCurrentTimestampQuery { get; } = "SELECT CURRENT_TIMESTAMP FROM dummy";

			/// <summary>
			/// Guards conn. Monitor locks are re-entrant on the same thread, so ConnectInternal can
			/// call CanSelectCurrentTimestamp, which locks again in GetConnection and CreateReader.
			/// </summary>
			private readonly object connLock = new object();

			internal HanaDB()
				: base(DBType.SapHana)
			{
				ProviderInvariantName = providerInvariantName;
			}

			protected override string ProviderInvariantName { get; }

			/// <summary>
			/// DbProviderFactories.GetFactory throws when the provider is not registered, so
			/// creating the adapter already requires the HANA client.
			/// </summary>
			internal static DB CreateHanaDB()
			{
				if (!Factories.ContainsKey(providerInvariantName))
					Factories[providerInvariantName] = DbProviderFactories.GetFactory(providerInvariantName);
				return new HanaDB();
			}

			/// <summary>
			/// Names match case-insensitively, either whole or by their last dot-separated part:
			/// "APP.T1" matches "t1", and "A.T1" matches "B.T1".
			/// </summary>
			internal override bool TableNamesCompatible(string former, string latter)
			{
				if (former.Equals(latter, StringComparison.OrdinalIgnoreCase))
					return true;
				former = former.Split('.').Last();
				latter = latter.Split('.').Last();
				if (former.Equals(latter, StringComparison.OrdinalIgnoreCase))
					return true;
				return false;
			}

			public override ColumnDefinition CreateTimeColumn()
			{
				return new ColumnDefinition("I_TIME", DBDataType.dbTimestamp, "TIMESTAMP");
			}

			public override ColumnDefinition CreateLocalTimeColumn()
			{
				return new ColumnDefinition("LOCAL_TIME", DBDataType.dbTimestamp, "TIMESTAMP");
			}

			/// <summary>
			/// Returns null when loading fails; loading is attempted again on each call while no
			/// version is known.
			/// </summary>
			internal static string GetClientDllVersion()
			{
				if (clientVersion == null)
				{
					try
					{
						LoadDll();
					}
					catch (Exception)
					{ }
				}
				return clientVersion;
			}

			private static bool IsDllLoaded { get { return !string.IsNullOrEmpty(clientVersion); } }
			/// <summary>
			/// Loads the factory once; after that, the cached factory and version are kept.
			/// </summary>
			private static void LoadDll()
			{
				if (factory == null)
				{
					factory = DbProviderFactories.GetFactory(providerInvariantName);
					clientVersion = factory.GetType().Assembly.GetName().Version.ToString();
				}
			}

			public override bool IsConnected { get { return conn != null; } }

			/// <summary>
			/// The configuration object is not used here. A FileNotFoundException from loading the
			/// client is reported with the process bitness, so the matching client can be
			/// installed.
			/// </summary>
			public override void Connect(string server, string user, string password, string database, IDbSpecificConfiguration extra)
			{
				try
				{
					var connectionString = CreateConnectionString(server, user, password, database);
					ConnectInternal(connectionString);
				}
				catch (FileNotFoundException)
				{
					throw new Exception(string.Format(Resources.HanaClientNotInstalled, Environment.Is64BitProcess ? "x64" : "x86"));
				}
			}

			/// <summary>
			/// The builder is used through dynamic because the HANA provider types are not
			/// referenced at compile time.
			/// </summary>
			protected string CreateConnectionString(string server, string user, string password, string database)
			{
				LoadDll();

				if (factory == null)
					throw new Exception(string.Format(Resources.HanaClientNotInstalled, Environment.Is64BitProcess ? "x64" : "x86"));

				if (string.IsNullOrEmpty(password))
					password = "password";

				dynamic connStringBuilder = factory.CreateConnectionStringBuilder();
				connStringBuilder.Server = server;
				connStringBuilder.UserName = user;
				connStringBuilder.Password = password;
				connStringBuilder.ConnectionTimeout = 10; //10 seconds for connecting (GDSN-7176)
				if (!string.IsNullOrEmpty(database))
					connStringBuilder.Database = database;

				return connStringBuilder.ConnectionString;
			}

			/// <summary>
			/// Appends a Connection timeout clamped to 2–120 seconds when the string has none; for
			/// "Server=h" and 300, the result is "Server=h;Connection timeout=120".
			/// </summary>
			public override void Connect(string connectionString, int connectionTimeout)
			{
				if (!connectionString.ToLower().Contains("connection timeout"))
				{
					connectionTimeout = Math.Min(120, Math.Max(2, connectionTimeout));
					bool connectionStringEndsInSemicolon = connectionString.TrimEnd().EndsWith(";");
					connectionString = string.Format("{0}{1}Connection timeout={2}",
						connectionString, connectionStringEndsInSemicolon ? "" : ";", connectionTimeout);
				}
				try
				{
					ConnectInternal(connectionString);
				}
				catch (FileNotFoundException)
				{
					throw new Exception(string.Format(Resources.HanaClientNotInstalled, Environment.Is64BitProcess ? "x64" : "x86"));
				}
			}

			/// <summary>
			/// Replaces any existing connection with a new one opened on a pool thread. The new
			/// connection is kept only if it reaches Open and the liveness query then succeeds;
			/// otherwise it is disposed.
			/// </summary>
			protected void ConnectInternal(string connectionString)
			{
				LoadDll();
				if (factory == null)
					throw new Exception(string.Format(Resources.HanaClientNotInstalled, Environment.Is64BitProcess ? "x64" : "x86"));

				lock (connLock)
				{

					if (IsConnected) //connection state different. 
						Disconnect();

					DbConnection newConn = null;

					try
					{
						lastSqlStatement = null;
						newConn = factory.CreateConnection();
						newConn.ConnectionString = connectionString;
						// The open wait is 2 to 5 seconds whatever the connection timeout says: a
						// Connection timeout of 10 gives 5000 ms, and one of 1 gives 2000 ms.
						var timeout = 1000 * Math.Min(5, Math.Max(2, newConn.ConnectionTimeout)); //no overflow
						var task = Task.Run(() => { newConn.Open(); });

						if (task.Wait(timeout))
						{
							bool ok = false;
							if (newConn.State == ConnectionState.Open)
							{
								conn = newConn;
								// The probe disconnects on failure, which sets conn back to null,
								// so the next line reads the probe's outcome from conn.
								CanSelectCurrentTimestamp();
								ok = (conn != null);
							}

							if (!ok)
								throw new Exception(Resources.FailedToConnectToDatabase);
						}
						else
						{
							if (task.IsFaulted)
								throw task.Exception;
							// The abandoned connection is disposed once its open finally returns.
							task.ConfigureAwait(false).GetAwaiter().OnCompleted(() =>
							{
								try { newConn.Dispose(); }
								catch { }
							});
							throw new TimeoutException();
						}
					}
					catch (TimeoutException)
					{
						Disconnect();
						throw;
					}
					catch (AggregateException ag) when (ag.InnerException.GetType().Name == "HanaException")
					{
						Disconnect();
						newConn.Dispose();

						// The provider exception is read through dynamic. Native error 10 is
						// reported as an authentication failure, and other HANA errors are
						// rethrown unchanged.
						dynamic hanaEx = ag.InnerException;
						if (hanaEx.NativeError == 10)
							throw new Exception(Resources.DBAuthenticationFailed, ag.InnerException);
						else
							throw;
					}
					catch (Exception)
					{
						Disconnect();
						newConn?.Dispose();
						throw;
					}
				}
			}

			/// <summary>
			/// Does nothing when the provider was never loaded, since no connection can exist then.
			/// </summary>
			public override void Disconnect()
			{
				try
				{
					//when dll is not loaded there is nothing to do
					if (IsDllLoaded)
						DisconnectInternal();
				}
				catch (Exception)
				{
					//some dialog might pop -> we cannot get the window to appear in front -> exclude possibilities for hang
				}
			}

			/// <summary>
			/// conn is cleared under the lock, so later callers immediately see the adapter as
			/// disconnected. Closing and disposing the old connection happen afterwards on a pool
			/// thread, and any errors there are ignored.
			/// </summary>
			private void DisconnectInternal()
			{
				try
				{
					lock (connLock)
					{
						if (conn == null)
							return;

						var conn_ = conn;
						conn = null;

						//do in thread pool so that UI doesnt freeze when dialog pops up
						try
						{
							ThreadPool.QueueUserWorkItem((ctd) =>
							{
								var cond = ctd as DbConnection;
								if (cond != null)
								{
									try
									{
										cond.Close();
									}
									catch { }

									try
									{
										cond.Dispose();
									}
									catch { }
								}
							}, conn_);
						}
						catch (NotSupportedException)
						{
							//maybe to late -> thread pool not accepting new workitems
						}
					}
				}
				catch
				{
					//some dialog might pop -> we cannot get the window to appear in front -> exclude possibilities for hang
				}
			}

			/// <summary>
			/// Unlike BaseDB, this throws when not connected and probes the connection first. It
			/// lists SERIES_TABLES, so only time-series tables are returned, each as SCHEMA.TABLE.
			/// </summary>
			public override List<string> GetTables()
			{
				if (!IsConnected)
					throw new Exception(Resources.DBNotConnected);

				if (!CanSelectCurrentTimestamp())
				{
					Disconnect();
					throw new Exception(Resources.DBNotConnected);
				}

				var tables = new List<string>();
				using (var cmd = factory.CreateCommand())
				{
					lastSqlStatement = cmd.CommandText = "SELECT SCHEMA_NAME, TABLE_NAME FROM SERIES_TABLES";
					cmd.Connection = conn;
					lastSqlStatement = cmd.CommandText;
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var schemaName = reader.GetString(0);
							var tableName = reader.GetString(1);
							tables.Add(schemaName + "." + tableName);
						}
					}
				}
				return tables;
			}

			/// <summary>
			/// Upper-cases the name and resolves the schema, then reads the .NET column types from
			/// an empty SELECT and the native types from TABLE_COLUMNS. For time-series definitions
			/// it checks the series settings, and then it compares each defined column. A name that
			/// cannot be resolved gives ConfigError, and a table that cannot be read gives
			/// Unavailable.
			/// </summary>
			public override TableCheckResult CheckTable(TableDefinition tableDef)
			{
				if (!IsConnected)
					throw new Exception(Resources.DBNotConnected);

				if (!CanSelectCurrentTimestamp())
				{
					Disconnect();
					throw new Exception(Resources.DBNotConnected);
				}

				TableCheckResult summary = new TableCheckResult(tableDef);
				try
				{
					var fullTableName = tableDef.Name.ToUpper();
					string schemaName;
					string tableName;
					try
					{
						fullTableName = CheckFullTableName(fullTableName, out schemaName, out tableName);
					}
					catch (Exception ex)
					{
						summary.TableStatus = DBTableCheckStatus.ConfigError;
						summary.StatusMessage = ex.Message;
						return summary;
					}

					DataTable schemaTable;
					Dictionary<string, string> nativeColumnTypes;
					try
					{
						schemaTable = GetTableSchema(fullTableName);
						nativeColumnTypes = GetNativeTableColumnTypes(schemaName, tableName);
					}
					catch (Exception ex)
					{
						summary.TableStatus = DBTableCheckStatus.Unavailable;
						summary.StatusMessage = ex.Message;
						return summary;
					}

					TimeSeriesTableDefinition tableDefinition  = tableDef as TimeSeriesTableDefinition;
					if (tableDefinition != null)
					{
						using (var cmd = factory.CreateCommand())
						{
							// Reads the table's series settings: the increment and the column that
							// holds the period instant.
							cmd.CommandText = "SELECT INCREMENT_BY, PERIOD_INSTANT_COLUMN FROM SERIES_TABLES WHERE SCHEMA_NAME = ? AND TABLE_NAME = ?";
							cmd.Connection = conn;
							var p1 = factory.CreateParameter();
							p1.ParameterName = "schema";
							p1.Value = schemaName;
							cmd.Parameters.Add(p1);
							var p2 = factory.CreateParameter();
							p2.ParameterName = "table";
							p2.Value = tableName;
							cmd.Parameters.Add(p2);
							using (var reader = cmd.ExecuteReader())
							{
								if (reader.Read())
								{
									var increment = reader.GetString(0)?.ToUpper();
									double seconds = -1;
									// Parses increments of the form "INTERVAL n SECOND": for
									// "INTERVAL 60 SECOND" (18 characters) it takes 4 characters
									// from index 8, " 60 ", and trims them to 60. Any other form
									// leaves seconds at -1.
									if (!string.IsNullOrEmpty(increment) && increment.StartsWith("INTERVAL")
										&& increment.EndsWith("SECOND")
										&& !double.TryParse(increment.Substring(8, increment.Length - 14).Trim(),
											NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
										seconds = -1;
									TimeSpan tableTimebase = TimeSpan.FromSeconds(seconds);
									// An unparsable or non-positive increment makes the table
									// Incompatible, and AlterTable answers that by dropping and
									// recreating it.
									if (seconds <= 0)
									{
										summary.TableStatus = DBTableCheckStatus.Incompatible;
										summary.StatusMessage = string.Format(Resources.HanaUnknownInterval, increment ?? "NULL");
										return summary;
									}
									else if (tableTimebase != tableDefinition.Timebase)
									{
										// The table's increment must equal the definition's
										// Timebase exactly, so a 60-second table checked against a
										// 1-second definition is Incompatible.
										summary.TableStatus = DBTableCheckStatus.Incompatible;
										summary.StatusMessage = string.Format(Resources.HanaDifferentInterval,
											tableTimebase.TotalSeconds, tableDefinition.Timebase.TotalSeconds);
										return summary;
									}
									//Time column cannot be changed in the DB except by dropping the table. Therefore,
									// simply change the name in the tableDefinition
									var nativeTimeColumnName = reader.GetString(1);
									if (!string.IsNullOrEmpty(nativeTimeColumnName) && tableDefinition.TimeColumnName != nativeTimeColumnName)
									{
										tableDefinition.GetColumn(tableDefinition.TimeColumnName).Name = nativeTimeColumnName;
										tableDefinition.TimeColumnName = nativeTimeColumnName;
									}
								}
								else
								{
									// No SERIES_TABLES row means an ordinary table, which cannot
									// serve a time-series definition.
									summary.TableStatus = DBTableCheckStatus.Incompatible;
									summary.StatusMessage = string.Format(Resources.HanaNotTimeSeriesTable, fullTableName);
									return summary;
								}
							}
						}
					}

					summary.TableStatus = DBTableCheckStatus.OK;
					summary.StatusMessage = "";

					foreach (var colDef in tableDef.Columns)
					{
						// Finds the schema row by its base column name; the matched row is removed
						// below, so rows left afterwards are obsolete columns.
						var rows = schemaTable.Select($"BaseColumnName = '{colDef.Name}'");
						if (rows.Length > 0)
						{
							bool bTypeOk = false;
							bool bRequireChange = false;
							var schemaType = rows[0]["DataType"] as Type;
							string dataBaseType;
							// Native types such as NVARCHAR(100) are preferred, with the .NET type
							// name as fallback.
							if (!nativeColumnTypes.TryGetValue(colDef.Name, out dataBaseType))
								dataBaseType = schemaType.Name;
							// Text columns must be strings of the same width class (NVARCHAR for
							// wide text, VARCHAR otherwise) and exactly the defined length. A
							// shorter column needs a change, which widens it; a longer one is
							// Incompatible.
							if (colDef.DataType.IsText())
							{
								if (schemaType != typeof(string))
								{
									bTypeOk = false; //GDSN-580 Text columns are not of string type.
								}
								else if (colDef.DataType.IsWString() && dataBaseType.StartsWith("VARCHAR"))
								{
									bTypeOk = false; //GDSN-589
								}
								else if (!colDef.DataType.IsWString() && dataBaseType.StartsWith("NVARCHAR"))
								{
									bTypeOk = false; //GDSN-589
								}
								else
								{
									//GDSN-581 Cannot get created from the schema table. 
									//Don't rely on ColumnSize therein. There may be Lob descriptors with ColumnSize smaller than actual length
									//Therefore Fill the value with the information from Table_Columns
									int columnLength = GetLengthFromDataType(dataBaseType);
									var definedLength = colDef.DataType.GetStringLength();
									if (columnLength < definedLength)
									{ //column is too small
										bRequireChange = true; //GDSN-1672
									}
									else if (columnLength > definedLength)
									{ //column length too big -> dont accept this
										bTypeOk = false;
									}
									else
										bTypeOk = true;
								}
							}
							else
								switch (colDef.DataType)
								{
									// Numeric columns are compared by .NET type. Float accepts
									// single or double, double needs double and marks a single
									// column for widening, and any defined type not listed stays
									// Incompatible.
									case DBDataType.dbBool:
										bTypeOk = (schemaType == typeof(bool));
										break;
									case DBDataType.dbFloat:
										bTypeOk = (schemaType == typeof(float) || schemaType == typeof(double));
										break;
									case DBDataType.dbDouble:
										bTypeOk = (schemaType == typeof(double));
										if (!bTypeOk && schemaType == typeof(float)) //GDSN-1000
											bRequireChange = true;
										break;
									case DBDataType.dbTimestamp:
										bTypeOk = (schemaType == typeof(DateTime));
										break;
								}
							ColumnCheckResult result;
							if (bRequireChange) // GDSN-1000
							{
								result = new ColumnCheckResult(colDef, dataBaseType, DBTableCheckStatus.RequiresChange,
									string.Format(Resources.ColumnDataTypeChange, dataBaseType, colDef.DBDataType));
							}
							else if (!bTypeOk)
							{
								result = new ColumnCheckResult(colDef, dataBaseType, DBTableCheckStatus.Incompatible,
									string.Format(Resources.ColumnDataTypeIncompatible, dataBaseType, colDef.DBDataType));
							}
							else
							{
								result = new ColumnCheckResult(colDef, dataBaseType, DBTableCheckStatus.OK, Resources.ColumnOk);
							}
							summary.Columns.Add(result);
							schemaTable.Rows.Remove(rows[0]);
						}
						else
						{
							summary.Columns.Add(new ColumnCheckResult(colDef, colDef.DBDataType,
								DBTableCheckStatus.Unavailable, Resources.ColumnMissing));
						}
					}
					//Remaining rows are obsolete columns
					foreach (DataRow colDb in schemaTable.Rows)
					{
						// Leftover columns are reported obsolete only when their .NET type is one
						// of the five known ones; other columns are skipped, so they are neither
						// reported nor dropped.
						var colName = colDb["BaseColumnName"] as string;
						if (!string.IsNullOrEmpty(colName))
						{
							//Create a ColumnDefinition and the ColumnCheckResult
							ColumnDefinition def = null;
							var schemaType = colDb["DataType"] as Type;
							if (schemaType == typeof(float))
								def = new ColumnDefinition(colName, DBDataType.dbFloat, "REAL");
							else if (schemaType == typeof(double))
								def = new ColumnDefinition(colName, DBDataType.dbDouble, "DOUBLE");
							else if (schemaType == typeof(string))
								def = new ColumnDefinition(colName, DBDataType.dbWString, "NVARCHAR");
							else if (schemaType == typeof(DateTime))
								def = new ColumnDefinition(colName, DBDataType.dbTimestamp, "TIMESTAMP");
							else if (schemaType == typeof(bool))
								def = new ColumnDefinition(colName, DBDataType.dbBool, "BOOLEAN");
							else
								continue; //wrong database type for cytaRio
							string dataBaseType;
							if (!nativeColumnTypes.TryGetValue(colName, out dataBaseType))
								dataBaseType = def.DBDataType;

							summary.Columns.Add(new ColumnCheckResult(def, dataBaseType,
								DBTableCheckStatus.Obsolete, Resources.ColumnObsolete));
						}
					}
				}
				catch (Exception ex)
				{
					summary.TableStatus = DBTableCheckStatus.UnexpectedError;
					summary.StatusMessage = ex.Message;
				}

				return summary;
			}

			/// <summary>
			/// Accepts "TABLE" or "SCHEMA.TABLE" and throws when there are more dots. Without a
			/// schema, the current schema is queried, so "T1" with current schema APP returns
			/// "APP.T1" and sets schemaName to APP.
			/// </summary>
			protected string CheckFullTableName(string fullTableName, out string schemaName, out string tableName)
			{
				var secondPart = fullTableName.Split('.');
				if (secondPart.Length > 2)
					throw new Exception(Resources.HanaTableNameIncorrectStructure);
				var includeSchema = secondPart.Length > 1;
				schemaName = includeSchema ? secondPart[0] : "";
				tableName = secondPart[includeSchema ? 1 : 0];
				if (!includeSchema)
				{
					try
					{
						using (var cmd = factory.CreateCommand())
						{
							cmd.CommandText = "SELECT CURRENT_SCHEMA FROM DUMMY";
							cmd.Connection = conn;
							lastSqlStatement = cmd.CommandText;
							using (var reader = cmd.ExecuteReader(CommandBehavior.SingleRow))
							{
								reader.Read();
								schemaName = reader.GetString(0);
								fullTableName = schemaName + "." + tableName;
							}
						}
					}
					catch (Exception ex)
					{
						throw new Exception("Unable to retrieve the current schema: " + ex.Message);
					}
				}
				return fullTableName;
			}

			/// <summary>
			/// A SELECT with WHERE 0=1 and SchemaOnly returns the column metadata without any rows.
			/// </summary>
			protected DataTable GetTableSchema(string fullTableName)
			{
				if (!IsConnected)
					throw new Exception(Resources.DBNotConnected);

				if (!CanSelectCurrentTimestamp())
				{
					Disconnect();
					throw new Exception(Resources.DBNotConnected);
				}
				using (var cmd = factory.CreateCommand())
				{
					lastSqlStatement = cmd.CommandText = "SELECT * FROM " + fullTableName + " WHERE 0=1";
					cmd.Connection = conn;
					using (var reader = cmd.ExecuteReader(CommandBehavior.SchemaOnly))
						return reader.GetSchemaTable();
				}
			}

			/// <summary>
			/// Maps column names to native type names. For string column-store types the length is
			/// appended, so NVARCHAR with length 100 becomes "NVARCHAR(100)", which
			/// GetLengthFromDataType later parses.
			/// </summary>
			protected Dictionary<string, string> GetNativeTableColumnTypes(string schemaName, string tableName)
			{
				if (!IsConnected)
					throw new Exception(Resources.DBNotConnected);

				if (!CanSelectCurrentTimestamp())
				{
					Disconnect();
					throw new Exception(Resources.DBNotConnected);
				}
				var retVal = new Dictionary<string, string>();
				using (var cmd = factory.CreateCommand())
				{
					lastSqlStatement = cmd.CommandText =
						"SELECT COLUMN_NAME, DATA_TYPE_NAME, LENGTH, CS_DATA_TYPE_NAME FROM TABLE_COLUMNS WHERE SCHEMA_NAME = ? AND TABLE_NAME = ?";
					cmd.Connection = conn;
					var p1 = factory.CreateParameter();
					p1.ParameterName = "schemaName";
					p1.Value = schemaName;
					cmd.Parameters.Add(p1);
					var p2 = factory.CreateParameter();
					p2.ParameterName = "tableName";
					p2.Value = tableName;
					cmd.Parameters.Add(p2);
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							string ColumnName = reader.GetString(0);
							string DataTypeName = reader.GetString(1);
							int length = reader.GetInt32(2);
							var csDatatype = reader.GetString(3);
							if (csDatatype.Contains("STRING"))
								DataTypeName += "(" + length.ToString()+")";
							retVal.Add(ColumnName, DataTypeName);
						}
					}
				}

				return retVal;
			}

			/// <summary>
			/// Makes the same decision as BaseDB.AlterTable, using the HANA helpers. The name is
			/// upper-cased and schema-qualified, a missing schema is created, and an incompatible
			/// table is dropped only when it exists. CreateTable throws for non-time-series
			/// definitions, which ends as false with that message.
			/// </summary>
			public override bool AlterTable(TableCheckResult summary, out string errorMsg)
			{
				try
				{
					errorMsg = "";
					lastSqlStatement = "";
					var mutableTableName = summary.Definition.Name.ToUpper();
					string schemaName;
					string tableName;
					var fullTableName = CheckFullTableName(mutableTableName, out schemaName, out tableName);
					summary.Definition.Name = fullTableName;
					if (summary.TableStatus == DBTableCheckStatus.Unavailable || summary.TableStatus == DBTableCheckStatus.Incompatible)
					{
						if (!DoesSchemaExist(schemaName))
							CreateSchema(schemaName);
						if (summary.TableStatus == DBTableCheckStatus.Incompatible && DoesTableExist(schemaName, tableName))
							DropTable(fullTableName);
						CreateTable(summary.Definition as TimeSeriesTableDefinition);
						errorMsg = string.Format(Resources.TableCreateOk, fullTableName);
						return true;
					}

					// Columns are dropped, added and changed in that order, so an incompatible
					// column is dropped and then re-added with the defined type.
					var colAlterations = summary.Columns.Where(col => col.Status == DBTableCheckStatus.Obsolete || col.Status == DBTableCheckStatus.Incompatible)
						.Select(col => col.Definition).ToList();
					if (colAlterations.Count > 0)
					{
						DropColumns(fullTableName, colAlterations);
					}
					var colCreations = summary.Columns.Where(col => col.Status == DBTableCheckStatus.Unavailable || col.Status == DBTableCheckStatus.Incompatible)
						.Select(col => col.Definition).ToList();
					if (colCreations.Count > 0)
					{
						AddColumns(fullTableName, colCreations);
					}

					var colChange = summary.Columns.Where(col => col.Status == DBTableCheckStatus.RequiresChange)
						.Select(col => col.Definition).ToList();
					if (colChange.Count > 0)
					{
						ChangeColumns(fullTableName, colChange);
					}
					errorMsg = string.Format(Resources.TableChangeOk, fullTableName);
					return true;
				}
				catch (Exception ex)
				{
					errorMsg = ex.Message;
					if (!string.IsNullOrEmpty(lastSqlStatement))
						errorMsg += "\r\nSQL: " + lastSqlStatement;
					return false;
				}
			}

			/// <summary>
			/// Any error counts as "does not exist", which leads AlterTable to attempt CREATE
			/// SCHEMA.
			/// </summary>
			protected bool DoesSchemaExist(string schema)
			{
				using (var cmd = factory.CreateCommand())
				{
					cmd.CommandText = "SELECT 1 FROM sys.schemas WHERE schema_name = ?";
					cmd.Connection = conn;
					try
					{
						var p = factory.CreateParameter();
						p.ParameterName = "schemaName";
						p.Value = schema;
						cmd.Parameters.Add(p);
						lastSqlStatement = cmd.CommandText;
						return cmd.ExecuteScalar() != null;
					}
					catch (Exception)
					{
						return false;
					}
				}
			}

			protected void CreateSchema(string schema)
			{
				using (var cmd = factory.CreateCommand())
				{
					lastSqlStatement = cmd.CommandText = "CREATE SCHEMA " + schema;
					cmd.Connection = conn;
					cmd.ExecuteNonQuery();
				}
			}

			/// <summary>
			/// The count comes back as 0 or 1 and is converted to bool. Any error returns false, so
			/// the drop is skipped.
			/// </summary>
			protected bool DoesTableExist(string schema, string tableName)
			{
				using (var cmd = factory.CreateCommand())
				{
					lastSqlStatement = cmd.CommandText =
						@"
                        SELECT
                          CASE count(*)
                          WHEN 0 THEN 0
                          ELSE 1
                          END tblExists
                        FROM sys.tables
                        WHERE table_name = :tableName
                          AND schema_name = :schemaName
                        ";
					cmd.Connection = conn;
					try
					{
						var p = factory.CreateParameter();
						p.ParameterName = "schemaName";
						p.Value = schema;
						cmd.Parameters.Add(p);
						var p1 = factory.CreateParameter();
						p1.ParameterName = "tableName";
						p1.Value = tableName;
						cmd.Parameters.Add(p1);
						return Convert.ToBoolean(cmd.ExecuteScalar());
					}
					catch (Exception)
					{
						return false;
					}
				}
			}

			protected void DropTable(string tableName)
			{
				using (var cmd = factory.CreateCommand())
				{
					// CASCADE also drops objects that depend on the table.
					cmd.CommandText = "DROP TABLE " + tableName + " CASCADE";
					cmd.Connection = conn;
					lastSqlStatement = cmd.CommandText;
					cmd.ExecuteNonQuery();
				}
			}

			/// <summary>
			/// Builds a column table with a SERIES clause: an optional series key, an equidistant
			/// increment of Timebase seconds in invariant culture (0.5 s gives "INTERVAL 0.5
			/// SECOND"), missing elements allowed, and the time column as the period.
			/// </summary>
			protected void CreateTable(TimeSeriesTableDefinition def)
			{
				if (def == null)
					throw new NotImplementedException("Only time series tables are supported");

				StringBuilder sb = new StringBuilder();
				sb.AppendLine("CREATE COLUMN TABLE " + def.Name + " (");
				foreach (var colDef in def.Columns)
				{
					sb.AppendLine("\t" + colDef.Name + " " + colDef.DBDataType + ",");
				}
				// Removes the trailing comma and the line break that AppendLine added after the
				// last column; taking three characters relies on a two-character
				// Environment.NewLine.
				sb.Remove(sb.Length - 3, 3);
				sb.AppendLine(")" + Environment.NewLine + "SERIES (");
				if (!string.IsNullOrEmpty(def.IdColumnName))
					sb.AppendLine("\tSERIES KEY (" + def.IdColumnName + ")");
				sb.AppendLine("\tEQUIDISTANT INCREMENT BY INTERVAL " + def.Timebase.TotalSeconds.ToString(CultureInfo.InvariantCulture) + " SECOND");
				sb.AppendLine("\tMISSING ELEMENTS ALLOWED");
				sb.AppendLine("\tPERIOD FOR SERIES (" + def.TimeColumnName + ")");
				sb.Append(")");

				using (var cmd = factory.CreateCommand())
				{
					cmd.CommandText = sb.ToString();
					cmd.Connection = conn;
					lastSqlStatement = cmd.CommandText;
					cmd.ExecuteNonQuery();
				}
			}

			/// <summary>
			/// Column names are used exactly as given, without normalization.
			/// </summary>
			protected void DropColumns(string fullTableName, List<ColumnDefinition> columns)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendLine("ALTER TABLE " + fullTableName + " DROP (");
				foreach (var colDef in columns)
				{
					sb.AppendLine("\t" + colDef.Name + ",");
				}
				// Trims the last comma and line break the same way as CreateTable; AddColumns and
				// ChangeColumns repeat it.
				sb.Remove(sb.Length - 3, 3);
				sb.Append(")");

				using (var cmd = factory.CreateCommand())
				{
					cmd.CommandText = sb.ToString();
					cmd.Connection = conn;
					lastSqlStatement = cmd.CommandText;
					cmd.ExecuteNonQuery();
				}
			}

			protected void AddColumns(string fullTableName, List<ColumnDefinition> columns)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendLine("ALTER TABLE " + fullTableName + " ADD (");
				foreach (var colDef in columns)
				{
					sb.AppendLine("\t" + colDef.Name + " " + colDef.DBDataType + ","); //no not null!
				}
				sb.Remove(sb.Length - 3, 3);
				sb.Append(")");

				using (var cmd = factory.CreateCommand())
				{
					cmd.CommandText = sb.ToString();
					cmd.Connection = conn;
					lastSqlStatement = cmd.CommandText;
					cmd.ExecuteNonQuery();
				}
			}
			protected void ChangeColumns(string fullTableName, List<ColumnDefinition> columns)
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendLine("ALTER TABLE " + fullTableName + " ALTER (");
				foreach (var colDef in columns)
				{
					sb.AppendLine("\t" + colDef.Name + " " + colDef.DBDataType + ","); //column changed to required type... no not null!
				}
				sb.Remove(sb.Length - 3, 3);
				sb.Append(")");

				using (var cmd = factory.CreateCommand())
				{
					cmd.CommandText = sb.ToString();
					cmd.Connection = conn;
					lastSqlStatement = cmd.CommandText;
					cmd.ExecuteNonQuery();
				}
			}

			/// <summary>
			/// Builds a single-row INSERT with positional "?" placeholders, plus a parameter
			/// collection holding batchSize consecutive groups of typed column parameters.
			/// HanaBulkInsertCmd keeps the batch size and column count, so InsertRows can fill the
			/// parameters row by row.
			/// </summary>
			public override object PrepareInsertCommand(TableDefinition tableDef, int batchSize)
			{
				if (tableDef.Columns.Count == 0)
					throw new Exception("An insert command can't be created because there are no columns defined");
				// A non-positive batch size is treated as 1.
				if (batchSize <= 0)
					batchSize = 1;
				var colNames = new StringBuilder();
				var paramClauses = new StringBuilder();
				var parameters = new List<DbType>(tableDef.Columns.Count);
				foreach (var colDef in tableDef.Columns)
				{
					if (colNames.Length == 0)
					{
						colNames.Append("(" + colDef.Name);
						paramClauses.Append("(?");
					}
					else
					{
						colNames.Append(", " + colDef.Name);
						paramClauses.Append(", ?");
					}
					// Text maps to fixed-length wide or ANSI strings, and bool, float, double and
					// timestamp map to their matching DbType; any other defined type throws.
					if (colDef.DataType.IsText())
						parameters.Add(colDef.DataType.IsWString() ? DbType.StringFixedLength : DbType.AnsiStringFixedLength);
					else
					{
						switch (colDef.DataType)
						{
							case DBDataType.dbBool:
								parameters.Add(DbType.Boolean);
								break;
							case DBDataType.dbFloat:
								parameters.Add(DbType.Single);
								break;
							case DBDataType.dbDouble:
								parameters.Add(DbType.Double);
								break;
							case DBDataType.dbTimestamp:
								parameters.Add(DbType.DateTime2);
								break;
							default:
								throw new NotImplementedException(string.Format("Data type {0} is not supported in SAP HANA.", colDef.DataType));
						}
					}
				}
				colNames.Append(")");
				paramClauses.Append(")");

				DbCommand cmd = factory.CreateCommand();
				cmd.CommandText = "INSERT INTO " + tableDef.Name + " " + colNames.ToString() + " VALUES " + paramClauses.ToString();
				for (int i = 0; i < batchSize; ++i)
				{
					foreach (var dbType in parameters)
					{
						var param = factory.CreateParameter();
						param.DbType = dbType;
						cmd.Parameters.Add(param);
					}
				}
				// Insert commands time out after 10 seconds whatever the connection settings are.
				cmd.CommandTimeout = 10;

				return new HanaBulkInsertCmd(cmd, batchSize, parameters.Count);
			}

			/// <summary>
			/// Inserts in chunks of BatchSize rows, so 250 rows with batch size 100 go in as 100,
			/// 100 and 50. Full chunks reuse the prepared command; the last partial chunk gets a
			/// copy with just enough parameters, and that copy is disposed afterwards.
			/// </summary>
			public override void InsertRows(object insertCmd, List<object[]> dataRows)
			{
				if (dataRows.Count == 0)
					return;
				var cmd = insertCmd as HanaBulkInsertCmd;
				if (cmd == null)
					throw new ArgumentException("Not a valid SAP HANA insert statement", "insertStatement");
				var len = dataRows.Count;
				if (dataRows[0].Length != cmd.ColumnCount)
					throw new ArgumentException("Not the correct number of columns in the data row", nameof(dataRows));
				int insertCount = 0;
				while (insertCount < len)
				{
					int nToInsert = Math.Min(len - insertCount, cmd.BatchSize);
					var insertCommand = cmd.CreateCommand(nToInsert);
					insertCommand.Connection = conn;
					try
					{
						int p = 0;
						for (int i = 0; i < nToInsert; ++i)
						{
							// Parameters are filled row-major, so row i, column j uses parameter i
							// × columns + j. insertCount advances once per row and ends as the
							// logged total.
							object[] row = dataRows[insertCount++];
							for (int j = 0; j < row.Length; ++j)
							{
								object val = row[j];
								val = ConvertToDbSpecificValue(val, j);
								insertCommand.Parameters[p++].Value = val;
							}
						}
						lastSqlStatement = insertCommand.CommandText;
						insertCommand.ExecuteNonQuery();
					}
					finally
					{
						cmd.DeleteCommand(insertCommand);
					}
				}
				DBLogger.Log(Resources.RowsInserted, insertCount);
			}

			protected override object ConvertToDbSpecificValue(object value, int columnNumber)
			{
				// HANA cannot handle Infinity as a double or float.
				if (value is double)
				{
					var v = (double)value;
					if (double.IsInfinity(v))
						return DBNull.Value;
				}
				if (value is float)
				{
					var v = (float)value;
					if (float.IsInfinity(v))
						return DBNull.Value;
				}
				return base.ConvertToDbSpecificValue(value, columnNumber);
			}

			public override void DeleteInsertCommand(object insertCmd)
			{
				(insertCmd as HanaBulkInsertCmd)?.Dispose();
			}

			/// <summary>
			/// Produces an upper-case name of ASCII letters, digits and underscores, at most 127
			/// characters long. A first character that is not a letter is replaced by "x" plus the
			/// digit, or by "x_" for anything else, and later invalid characters become "_": "1st
			/// temp" becomes X1ST_TEMP, and "-a" becomes X_A.
			/// </summary>
			public override string NormalizeColumnName(string rawValue)
			{
				if (string.IsNullOrEmpty(rawValue))
					return string.Empty;

				StringBuilder sb = null;
				//Check first character
				int writableLength = 0;
				if (!IsLetter(rawValue[0]))
				{
					sb = new StringBuilder();
					sb.Append('x');
					if (char.IsDigit(rawValue[0]))
						sb.Append(rawValue[0]);
					else
						sb.Append('_');
					writableLength = sb.Length;
				}

				//Check the rest
				for (int i = 1; i < rawValue.Length && writableLength < 127; ++i)
				{
					var c = rawValue[i];
					if (!IsLetter(c) && !char.IsDigit(c))
					{
						// The builder is created at the first change, seeded with the unchanged
						// prefix, so names that need no change are only upper-cased and trimmed.
						if (sb == null)
						{
							sb = new StringBuilder();
							sb.Append(rawValue.Substring(0, i));
						}
						sb.Append('_');
					}
					else if (sb != null)
						sb.Append(c);
					// Tracks the output length, so the loop stops at 127 characters whether or not
					// a builder exists.
					writableLength = sb?.Length ?? (i + 1);
				}
				if (sb != null)
					return sb.ToString().ToUpper();
				if (rawValue.Length > 127)
					return rawValue.Substring(0, 127).ToUpper();
				return rawValue.ToUpper();
			}

			/// <summary>
			/// Only ASCII letters and underscore count, so accented letters are replaced by "_".
			/// </summary>
			protected bool IsLetter(char c)
			{
				if (c >= 'a' && c <= 'z')
					return true;
				if (c >= 'A' && c <= 'Z')
					return true;
				if (c == '_')
					return true;
				return false;
			}

			/// <summary>
			/// Text becomes NVARCHAR of the defined length, values needing double become DOUBLE,
			/// and all others, digital ones included, become REAL.
			/// </summary>
			public override bool GetDBDataType(DataType pdaType, out DBDataType dbType, out string sqlType)
			{
				if (pdaType.IsText())
				{
					var stringLength = pdaType.GetStringLength();
					dbType = DBDataTypeExt.CreateStringType(true, stringLength);
					sqlType = $"NVARCHAR({stringLength})";
					return true;
				}
				else if (pdaType.RequiresDouble()) //bool is set to the same as float
				{
					dbType = DBDataType.dbDouble;
					sqlType = "DOUBLE";
					return true;
				}
				else
				{
					dbType = DBDataType.dbFloat;
					sqlType = "REAL";
					return true;
				}
			}

			/// <summary>
			/// Extracts the number between the first "(" and the last ")": "NVARCHAR(100)" gives
			/// 100. Missing or empty parentheses, or non-numeric content such as "10,2", give 0.
			/// </summary>
			private int GetLengthFromDataType(string dataType)
			{
				if (string.IsNullOrEmpty(dataType))
					return 0;
				var begin = dataType.IndexOf('(');
				var end = dataType.LastIndexOf(')');
				if (begin < 0 || end < 0 || end - begin - 1 < 1)
					return 0;

				if (int.TryParse(dataType.Substring(begin + 1, end - begin - 1), out int length))
					return length;

				return 0; //unknown length
			}

			/// <summary>
			/// Returns descriptive text instead of throwing when not connected or when the provider
			/// fails.
			/// </summary>
			public override string GetServerVersion()
			{
				lock (connLock)
				{
					try
					{
						if (!IsConnected)
							return "Not connected";
						return conn.ServerVersion;
					}
					catch (Exception ex)
					{
						return "Error: " + ex.Message;
					}
				}
			}

			public override string GetClientVersion() => GetClientDllVersion();

			/// <summary>
			/// Returns the shared connection after checking that ServerVersion can be read on a
			/// pool thread within 5–120 seconds, depending on the connection timeout. If the read
			/// does not finish in time, the adapter disconnects and null is returned.
			/// </summary>
			protected override DbConnection GetConnection()
			{
				try
				{
					lock (connLock)
					{
						if (conn != null)
						{
							var timeout = Math.Min(120, Math.Max(5, conn.ConnectionTimeout));
							string serverVersion = null;
							var task = Task.Run(() => serverVersion = conn.ServerVersion);
							if (task.Wait(TimeSpan.FromSeconds(timeout)))
								return conn;
							Disconnect();
						}
					}
				}
				catch { }
				return null;
			}

			/// <summary>
			/// Runs ExecuteNonQuery on a pool thread under connLock and waits CommandTimeout + 10
			/// seconds, so 40 s for a 30-second timeout. On a timeout or a fault, the response is
			/// marked disconnected and failed, the adapter disconnects, and an exception is thrown
			/// for the public ExecuteCommand to record.
			/// </summary>
			protected override void ExecuteCommand(DbCommand command, SqlCommandResponse response)
			{
				lock (connLock)
				{
					if (!IsConnected)
						throw new Exception(Resources.SqlCommandNotExecuted);
					try
					{
						var t = Task.Run(() => command.ExecuteNonQuery());
						TimeSpan timeout = TimeSpan.FromSeconds(command.CommandTimeout + 10);
						if (t.Wait(timeout))
						{
							response.AffectedRows = t.Result;
							response.ErrorMessage = null;
							response.IsSuccessful = true;
						}
						else
						{
							if (t.IsFaulted)
							{
								response.WithException(t.Exception);
								response.Connected = false;
								response.IsSuccessful = false;
								Disconnect();
								throw new Exception(Resources.SqlCommandTimedOut, t.Exception);
							}
							else
							{
								response.ErrorMessage = Resources.SqlCommandTimedOut;
								response.Connected = false;
								response.IsSuccessful = false;
								Disconnect();
								throw new TimeoutException(Resources.SqlCommandTimedOut);
							}
						}
					}
					catch (AggregateException ex)
					{
						response.Connected = false;
						response.IsSuccessful = false;
						Disconnect();
						throw ex.InnerException;
					}
				}
			}

			/// <summary>
			/// Uses the same pattern for readers: ExecuteReader runs on a pool thread under
			/// connLock, the wait is timeoutSeconds + 10, and the completed task is returned for
			/// the caller to read after the lock is released. On a timeout without a fault, the
			/// adapter disconnects, and the late reader is disposed when it arrives.
			/// </summary>
			protected override Task<DbDataReader> CreateReader(DbCommand command, int timeoutSeconds)
			{
				lock (connLock)
				{
					if (!IsConnected)
						throw new Exception(qualelia.DBCloud.Properties.Resources.SqlCommandNotExecuted);
					DbDataReader reader = null;
					TimeSpan timeout = TimeSpan.FromSeconds(timeoutSeconds + 10);
					try
					{
						var t = Task.Run(() => reader = command.ExecuteReader(CommandBehavior.SingleResult));
						if (t.Wait(timeout))
						{
							return t;
						}
						else
						{
							if (t.IsFaulted)
							{
								Disconnect();
								reader?.Dispose();
								throw new Exception(Resources.SqlCommandTimedOut, t.Exception);
							}
							else
							{
								Disconnect();
								t.ConfigureAwait(false).GetAwaiter().OnCompleted(() => { reader?.Dispose(); });
								throw new TimeoutException(Resources.SqlCommandTimedOut);
							}
						}
					}
					catch (AggregateException ex)
					{
						Disconnect();
						throw ex.InnerException;
					}
				}
			}

			protected override void Kill(DbCommand command)
			{
				//empty because: 
				// Command.Cancel() does seem to work at first sight, but it messes up the next command that will be executed:
				//     DbException: Invalid DataReader. Either the previous query timed out or the data was not read to the end
				//  better would be executing an own SQL query...
			}

			protected override void CloseConnection(DbConnection con)
			{
				//noop
				//cannot be closed because connection should stay open. interrupt executing sql commands is not supported
			}

			/// <summary>
			/// Pairs the prepared full-batch insert command with its batch size and column count;
			/// it owns that command and disposes it in Dispose.
			/// </summary>
			class HanaBulkInsertCmd : IDisposable
			{
				public DbCommand Command;
				public int BatchSize;
				public int ColumnCount;

				public HanaBulkInsertCmd(DbCommand cmd, int batchSize, int nrCols)
				{
					Command = cmd;
					BatchSize = batchSize;
					ColumnCount = nrCols;
				}

				public void Dispose()
				{
					Command.Dispose();
				}


				/// <summary>
				/// A full batch returns the shared prepared command. A smaller batch gets a new
				/// command with the same text and the DbTypes of the first nrRows × ColumnCount
				/// parameters.
				/// </summary>
				public DbCommand CreateCommand(int nrRows)
				{
					if (nrRows > BatchSize)
						throw new ArgumentException("Cannot create a command with more rows than the batch size", nameof(nrRows));
					if (nrRows == BatchSize)
						return Command;
					DbCommand cmd = factory.CreateCommand();
					cmd.CommandText = Command.CommandText;
					cmd.Connection = Command.Connection;
					cmd.CommandTimeout = 10;
					int nParams = nrRows * ColumnCount;
					for (int i = 0; i < nParams; ++i)
					{
						var param = factory.CreateParameter();
						param.DbType = Command.Parameters[i].DbType;
						cmd.Parameters.Add(param);
					}
					return cmd;
				}

				/// <summary>
				/// Disposes only the copies made by CreateCommand; the shared command lives until
				/// Dispose.
				/// </summary>
				public void DeleteCommand(DbCommand cmd)
				{
					if (cmd != Command)
						cmd.Dispose();
				}
			}
		}

		//MS SQL
		private class MsSqlServerDB : BaseDB
		{
			internal MsSqlServerDB(string providerInvariantName)
				: base(providerInvariantName, DBType.MsSqlServer, 2100, 1024) // SQL Server limits
			{
			}

			internal static DB CreateMsSqlServerDB()
			{
				if (!Factories.ContainsKey("System.Data.SqlClient"))
					Factories["System.Data.SqlClient"] = DbProviderFactories.GetFactory("System.Data.SqlClient");
				return new MsSqlServerDB("System.Data.SqlClient");
			}


			/// <summary>
			/// Allows up to three dot-separated parts (database, schema, table), each written as
			/// "x", as [x], or bare with letters, digits and underscores. "plant.dbo.[My Table]"
			/// gives database plant, schema dbo and table My Table.
			/// </summary>
			private static readonly string sqlserverRegex = "^(" +
					"(" + PartRegexSqlServer("db") + @"\.)?" +
					PartRegexSqlServer("schema") + @"\.)?" +
					PartRegexSqlServer("tbl") + "$";

			protected sealed override Regex ColumnsFilterMatcher { get; } = new Regex(sqlserverRegex);

			protected override string SchemaColumnNameColumn { get; } = "COLUMN_NAME";
			protected override string SchemaDataTypeColumn { get; } = "DATA_TYPE";

			protected override object ConvertToDbSpecificValue(object value, int columnNumber)
			{
				// MS SQL cannot handle Infinity as a double or float.
				if (value is double)
				{
					var v = (double)value;
					if (double.IsInfinity(v))
						return DBNull.Value;
				}
				if (value is float)
				{
					var v = (float)value;
					if (float.IsInfinity(v))
						return DBNull.Value;
				}
				return base.ConvertToDbSpecificValue(value, columnNumber);
			}

			public override void Disconnect() //clear the pool so that the connections are actually closed. Keeping the connections open can hurt later on
			{
				// The pool is cleared before base.Disconnect forgets the connection string,
				// because GetConnection needs that string to open the connection passed to
				// ClearPool. When the adapter is already disconnected, nothing is cleared.
				var conn = GetConnection() as System.Data.SqlClient.SqlConnection;
				if (conn != null)
					System.Data.SqlClient.SqlConnection.ClearPool(conn);
				base.Disconnect();
			}

			protected override string TimeColumnSqlType() { return "datetime2"; }

			protected override string ParamName(int paramNumber) { return "@p" + paramNumber; }
			protected override string ParamNameApplied(string paramName) { return "@" + paramName; }

			protected override string SelectCurrentTimestampQuery { get; } = "SELECT CURRENT_TIMESTAMP";
			/// <summary>
			/// Excludes the system databases from discovery.
			/// </summary>
			protected override string ListOfDatabasesQuery { get; } = "SELECT NAME FROM SYS.DATABASES WHERE NAME NOT IN ('master', 'model', 'msdb', 'tempdb')";

			protected override string GenerateDatabaseSpecificInsertStatement(int batchSize)
			{
				/*   Generate a statement like
				 * INSERT INTO TESTTABLE (SIGNAL1, ...)
				 *   VALUES (@p1, ...), (@pk, ...)...
				 */
				var cols = TableDefinition.Columns;
				var nCols = cols.Count;
				var stmt = "INSERT INTO " + TableDefinition.Name + " (" + string.Join(",", cols.Select(c => NormalizeColumnName(c.Name))) + ") VALUES ";
				// With two columns and batchSize 2, the tuples are "(@p0,@p1)" and "(@p2,@p3)",
				// which is the numbering InsertWithPooling binds.
				var tuples = string.Join(",\n", Enumerable.Range(0, batchSize).
					Select(rowNum => "(" + string.Join(",", cols.Select((c, i) => ParamName(i + rowNum * nCols))) + ")"));
				return stmt + tuples;
			}

			/// <summary>
			/// Removes one level of existing "..." or [...] quoting and unescapes doubled quotes or
			/// brackets, then wraps the name in brackets with "]" doubled. "a]b" gives [a]]b], a
			/// double-quoted x gives [x], [y] stays [y], and an empty name gives [].
			/// </summary>
			public override string NormalizeColumnName(string rawValue)
			{
				if (string.IsNullOrEmpty(rawValue) || rawValue == "\"\"" || rawValue == "[]")
					return "[]";

				var processedValue = rawValue;
				if (processedValue[0] == '"' && processedValue[processedValue.Length - 1] == '"')
					processedValue = processedValue.Substring(1, processedValue.Length - 2).Replace("\"\"", "\"");
				else if (processedValue[0] == '[' && processedValue[processedValue.Length - 1] == ']')
					processedValue = processedValue.Substring(1, processedValue.Length - 2).Replace("]]", "]");
				return "[" + processedValue.Replace("]", "]]") + "]";
			}

			/// <summary>
			/// Text maps to NVARCHAR of the defined length, digital values to bit, double-requiring
			/// values to float(53), and everything else to real.
			/// </summary>
			public override bool GetDBDataType(DataType pdaType, out DBDataType dbType, out string sqlType)
			{
				if (pdaType.IsText()) //type must be NVARCHAR
				{
					var stringLength = pdaType.GetStringLength();
					dbType = DBDataTypeExt.CreateStringType(true, stringLength);
					sqlType = $"NVARCHAR({stringLength})";
					return true;
				}
				else if (pdaType.IsDigital())
				{
					dbType = DBDataType.dbBool;
					sqlType = "bit";
					return true;
				}
				else if (pdaType.RequiresDouble())
				{
					dbType = DBDataType.dbDouble;
					sqlType = "float(53)";
					return true;
				}
				else//float
				{
					dbType = DBDataType.dbFloat;
					sqlType = "real"; //float(24) is the same as the SQL-Server types real
					return true;
				}
			}

			/// <summary>
			/// Returns catalog, schema and name, each in brackets.
			/// </summary>
			protected override string GetQualifiedTableName(DataRow row)
			{
				return $"[{row["TABLE_CATALOG"]}].[{row["TABLE_SCHEMA"]}].[{row["TABLE_NAME"]}]";
			}
			/// <summary>
			/// Puts the stored database name in the second restriction slot of the "Tables"
			/// collection.
			/// </summary>
			protected override string[] GetTableSearchFilter()
			{
				return new string[] { null, database };
			}

			protected override string DefaultName(string schemaObjectName)
			{
				return schemaObjectName; //MS SQL quoted identifiers are case-sensitive by default, but default identifiers are case-insensitive
			}

			protected override string UnescapeSchemaObjectName(string schemaObjectName)
			{
				return schemaObjectName; //quoting has not to be escaped for MS SQL
			}

			/// <summary>
			/// A quoted part cannot contain its own quote or closing bracket, because the group
			/// stops at the first one.
			/// </summary>
			private static string PartRegexSqlServer(string part)
			{
				return "(\"(?<" + part + @"Quoted>[^""]+)""" +
					"|\\[(?<" + part + @"Quoted>[^\]]+)\]" +
					"|(?<" + part + "Default>[a-zA-Z0-9_]+))";
			}

			/// <summary>
			/// Catalog, schema and table restrictions for the "Columns" collection; null parts
			/// restrict nothing.
			/// </summary>
			protected override string[] CreateColumnsFilter(string database, string schema, string table)
			{
				return new string[] { database, schema, table };
			}




			/// <summary>
			/// The time column is looked up by its exact name and must be datetime or datetime2.
			/// DATETIME_PRECISION p gives a resolution of 10^-p seconds, which must not exceed
			/// Timebase. A datetime column reports 3, so a 1 ms timebase passes and a 0.5 ms one
			/// fails.
			/// </summary>
			protected override bool CheckTimeSeriesTableCompatibility(DataTable tableSchema, TimeSeriesTableDefinition timeSeriesDef, out string statusMessage)
			{				
				var i_timeRow = tableSchema.Rows.Cast<DataRow>().FirstOrDefault(r => r[SchemaColumnNameColumn].ToString() == timeSeriesDef.TimeColumnName);
				if (i_timeRow == null)
				{
					statusMessage = string.Format(Resources.TimeColumnMissing, timeSeriesDef.TimeColumnName);
					return false;
				}
				var i_timeType = i_timeRow["DATA_TYPE"].ToString();
				if (i_timeType == "datetime" || i_timeType == "datetime2")
				{
					if (int.TryParse(i_timeRow["DATETIME_PRECISION"].ToString(), out int precision))
					{
						var timeResolution = Math.Pow(10, -precision); //precision is the negative of the exponent
						if (timeSeriesDef.Timebase.TotalSeconds >= timeResolution)
						{
							statusMessage = "";
							return true;
						}
						else
						{
							statusMessage = Resources.TimePrecisionInsufficient;
							return false;
						}
					}
					else
					{
						statusMessage = Resources.NotEnoughInformationAboutDataType;
						return false;
					}
				}
				else
				{
					statusMessage = string.Format(Resources.ColumnDataTypeIncompatible, i_timeType, "TIMESTAMP");
					return false;
				}
			}

			/// <summary>
			/// Builds one IF EXISTS condition per column, followed by a single ALTER TABLE.
			/// Consecutive IF statements nest, so the ALTER runs only when every listed column
			/// exists. The names in the conditions are compared without normalization, with
			/// apostrophes doubled.
			/// </summary>
			protected override void DropColumns(string fullTableName, string databaseName, string schemaName, string tableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				//MS SQL Server requires a check whether column exists
				var commandScripts1 = string.Join("\n", columnDefinitions.Select(cd => $@"
IF EXISTS (
  SELECT 1
  FROM INFORMATION_SCHEMA.columns
  WHERE COLUMN_NAME = '{cd.Name.Replace("'", "''")}'
   AND TABLE_NAME = '{tableName.Replace("'", "''")}'
{(string.IsNullOrWhiteSpace(schemaName) ? "" : "AND TABLE_SCHEMA = '" + schemaName.Replace("'", "''") + "'")}
  )"));
				var commandScript2 = $"{commandScripts1}\nALTER TABLE {fullTableName} DROP COLUMN {string.Join(",", columnDefinitions.Select(cd => NormalizeColumnName(cd.Name)))}";
				Exec(commandScript2);
			}

			/// <summary>
			/// Sends one ALTER TABLE ADD with all the column clauses.
			/// </summary>
			protected override void AddColumns(string fullTableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				Exec($@"ALTER TABLE {fullTableName}
    ADD {string.Join(", ", columnDefinitions.Select(CreateColumnClause))}");
			}

			/// <summary>
			/// Sends one ALTER COLUMN statement per column, all on the same connection through
			/// Exec.
			/// </summary>
			protected override void ChangeColumns(string fullTableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				Exec(columnDefinitions.Select(cd => $"ALTER TABLE {fullTableName} ALTER COLUMN {CreateColumnClause(cd)}").ToArray());
			}

			protected override void CreateTable(TimeSeriesTableDefinition timeSeriesTableDefinition)
			{
				Exec($@"CREATE TABLE {timeSeriesTableDefinition.Name} (
    {string.Join(",\n    ", timeSeriesTableDefinition.Columns.Select(CreateColumnClause))}
)");
			}

			/// <summary>
			/// Drops the table only when INFORMATION_SCHEMA lists it, and also matches the schema
			/// when one is given.
			/// </summary>
			protected override void DropTableIfExists(string fullTableName, string databaseName, string schemaName, string tableName)
			{
				var command = $@"
IF EXISTS (
  SELECT 1
  FROM INFORMATION_SCHEMA.TABLES
  WHERE TABLE_NAME = '{tableName.Replace("'", "''")}'
{(string.IsNullOrWhiteSpace(schemaName) ? "" : "   AND TABLE_SCHEMA = '" + schemaName.Replace("'", "''") + "'")}
  )
DROP TABLE {fullTableName}";
				Exec(command);
			}

			/// <summary>
			/// Creates the database when DB_ID finds none, then runs USE and the schema script on
			/// one connection, so the schema is created inside that database. CREATE SCHEMA is
			/// wrapped in EXEC because T-SQL requires it to start its own batch, and the current
			/// user owns the new schema.
			/// </summary>
			protected override void CreateDatabaseAndSchemaIfNotExist(string databaseName, string schemaName)
			{
				//DB_ID and SCHEMA_ID are not parameterizable, at least not on tested MS SQL Express 2008 R2 and SQL Express 2012
				string command;
				string useCommand = null;
				if (databaseName != null)
				{
					var databaseLiteral = databaseName.Replace("'", "''");
					var quotedDatabaseName = "[" + databaseName.Replace("]", "]]") + "]";
					command = $"\r\nIF DB_ID('{databaseLiteral}') IS NULL\r\n\tCREATE DATABASE {quotedDatabaseName};";
					Exec(command);
					// Database must be in use when schema is created, otherwise it will be created in the majore db instead of the
					// current minor db
					command = $"\r\nUSE {quotedDatabaseName}; -- database must be in use to create the schema within it.";
					useCommand = command;
				}
				if (schemaName != null)
				{
					var schemaLiteral = schemaName.Replace("'", "''");
					var quotedSchemaLiteral = schemaName.Replace("]", "]]").Replace("'", "''");
					command = $@"
DECLARE @u VARCHAR(1000) = (SELECT USER);
IF SCHEMA_ID('{schemaLiteral}') IS NULL
	EXEC ('CREATE SCHEMA [{quotedSchemaLiteral}] AUTHORIZATION [' + @u +']')";
					if (useCommand != null)
						Exec(useCommand, command);
					else
						Exec(command);
				}
			}

			public override ColumnDefinition CreateTimeColumn()
			{
				return new ColumnDefinition("I_TIME", DBDataType.dbTimestamp, "datetime2");
			}

			public override ColumnDefinition CreateLocalTimeColumn()
			{
				return new ColumnDefinition("LOCAL_TIME", DBDataType.dbTimestamp, "datetime2");
			}

			/// <summary>
			/// Text columns must match width class and length as in the other adapters, and a NULL
			/// maximum length is read as 0, which asks for a change. Bool accepts bit and the
			/// integer types, and float accepts float or real. Double needs float or real with
			/// NUMERIC_PRECISION above 24; real reports 24, so it is marked for widening.
			/// Timestamps need datetime, datetime2 or timestamp with a precision of at least 6, so
			/// datetime, at 3, needs a change.
			/// </summary>
			protected override string CheckTableColumn(ColumnDefinition colDef, DataRow columnSchema, out bool bTypeOk, out bool bRequireChange)
			{
				bTypeOk = false; //many checks
				bRequireChange = false;
				var dataBaseType = columnSchema[SchemaDataTypeColumn].ToString();
				if (colDef.DataType.IsText())
				{
					if (colDef.DataType.IsWString() && dataBaseType.StartsWith("VARCHAR", StringComparison.InvariantCultureIgnoreCase))
						bTypeOk = false;
					else if (!colDef.DataType.IsWString() && dataBaseType.StartsWith("NVARCHAR", StringComparison.InvariantCultureIgnoreCase))
						bTypeOk = false;
					else
					{	//check the dataType length
						var l = columnSchema["CHARACTER_MAXIMUM_LENGTH"];
						int maximumcharacterlength = l == DBNull.Value ? 0 : Convert.ToInt32(l);
						int definedCharacterLength = colDef.DataType.GetStringLength();
						if (maximumcharacterlength < definedCharacterLength) //column is too small
							bRequireChange = true;
						else if (maximumcharacterlength > definedCharacterLength) //column length too big
							bTypeOk = false;
						else
							bTypeOk = true;
					}
				}
				else //numerical columns
				{
					switch (colDef.DataType)
					{
						case DBDataType.dbBool:
							//bit or numerical
							if (!(bTypeOk = Regex.IsMatch(dataBaseType, @"^(bit|(small|tiny|big|)int)$")))
								dataBaseType = "bit";
							break;
						case DBDataType.dbFloat:
							//real or float
							if (!(bTypeOk = Regex.IsMatch(dataBaseType, @"^(float|real)$")))
								dataBaseType = "real";
							break;
						case DBDataType.dbDouble:
							//float only
							if (!(bTypeOk = Regex.IsMatch(dataBaseType, @"^(float|real)$") && 24 < Convert.ToInt32(columnSchema["NUMERIC_PRECISION"])))
							{
								bRequireChange = Regex.IsMatch(dataBaseType, @"^(float|real)$"); //GDSN-1000
								dataBaseType = "float";
							}
							break;
						case DBDataType.dbTimestamp:
							//datetime and timestamp behave the same.
							if (Regex.IsMatch(dataBaseType, "^(datetime2?|timestamp)$"))
								if (Convert.ToInt16(columnSchema["DATETIME_PRECISION"]) >= 6) // any other value is not enough precision for cytaRio
									bTypeOk = true;
								else
									bRequireChange = true;
							if (!bTypeOk)
								dataBaseType = "datetime2"; //datetime columns are created as datetime2
							break;
					}
				}
				return dataBaseType;
			}

			/// <summary>
			/// Reads InstalledInstances from both the 32-bit and the 64-bit registry view and
			/// returns each instance as MACHINE\INSTANCE; any error gives an empty array.
			/// </summary>
			internal static string[] DiscoverDataSources()
			{
				try
				{
					string[] instances32 = null;
					var instanceKey32 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
						Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server");
					if (instanceKey32 != null)
						instances32 = instanceKey32.GetValue("InstalledInstances") as string[];
					if (instances32 == null)
						instances32 = new string[0];
					var instanceKey64 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine,
						Microsoft.Win32.RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server");
					var instances64 = (instanceKey64 == null ? null : instanceKey64.GetValue("InstalledInstances") as string[]) ?? new string[0];
					return instances32.Concat(instances64).Select(instance => Environment.MachineName + "\\" + instance).ToArray();
				}
				catch { return new string[0]; }
			}
		}

		//Oracle
		private class OracleDB : BaseDB
		{
			/// <summary>
			/// Oracle adapter built on the ODP.NET managed provider. Unquoted names are
			/// upper-cased, a missing schema falls back to the connecting user, inserts use INSERT
			/// ALL, and schemas are never created because they are database users.
			/// </summary>
			internal static DB CreateOracleDB()
			{
				const string dbProviderName = "Oracle.ManagedDataAccess.Client";
				if (!Factories.ContainsKey(dbProviderName))
					Factories[dbProviderName] = DbProviderFactories.GetFactory(dbProviderName);
				return new OracleDB(dbProviderName);
			}


			/// <summary>
			/// A name without a schema gets defaultSchema, which only the five-argument Connect
			/// sets; otherwise the schema stays null.
			/// </summary>
			protected override void ExtractTableNameParts(string tableName, out string database, out string schema, out string tbl)
			{
				base.ExtractTableNameParts(tableName, out database, out schema, out tbl);
				if (string.IsNullOrEmpty(schema))
					schema = string.IsNullOrEmpty(defaultSchema) ? null : defaultSchema;
			}

			/// <summary>
			/// For doubles, infinities pass through and other values are clamped to the range
			/// ODP.NET accepts: 1e200 becomes 9.99999999999999E+125, and 1e-320 becomes 0.
			/// </summary>
			protected override object ConvertToDbSpecificValue(object value, int columnNumber)
			{
				if (value is double)
				{
					double d = (double)value;
					if (double.IsInfinity(d))
						return d; //ODP.NET knows Infinity https://docs.oracle.com/cd/E51711_01/win.121/e17732/featOraNumber.htm#ODPNT279
					if (Math.Abs(d) <= 2.2250748585072E-308) //ODP.NET has Double.Epsilon -> too small values are interpreted as 0
						return 0.0;
					if (d >= 9.99999999999999E+125) //ODP.NET has Double.MaxValue -> too big values are not accepted
						return 9.99999999999999E+125;
					if (d <= -9.99999999999999E+125)
						return -9.99999999999999E+125;
				}
				if (value is float)
				{
					float f = (float)value;
					// ODP.NET treats Infinity correcty, but treats too small values same it does with 
					//  doubles (interpreting them as 0)
					// -> conversion only need for small values
					if (Math.Abs(f) < 1.17549E-38f)
						return 0f;
				}
				return base.ConvertToDbSpecificValue(value, columnNumber);
			}

			protected override string SelectCurrentTimestampQuery { get; } = "SELECT SYSDATE FROM DUAL";
			/// <summary>
			/// Returns no rows, so database discovery yields an empty list for Oracle.
			/// </summary>
			protected override string ListOfDatabasesQuery { get; } = "SELECT 'qualelia' FROM DUAL WHERE 1=0";

			/// <summary>
			/// An optional schema plus a table. Bare parts start with a letter or underscore and
			/// are 2 to 30 characters long, so a one-letter bare name does not match and is taken
			/// whole as the table name.
			/// </summary>
			private static readonly string oracleRegex = "^(" +
					PartRegexOracle("schema") + @"\.)?" +
					PartRegexOracle("tbl") + "$";

			protected sealed override Regex ColumnsFilterMatcher { get; } = new Regex(oracleRegex);

			protected override string SchemaColumnNameColumn { get; } = "COLUMN_NAME";
			/// <summary>
			/// ODP.NET reports the column type under DATATYPE.
			/// </summary>
			protected override string SchemaDataTypeColumn { get; } = "DATATYPE";


			/// <summary>
			/// The upper-cased user name recorded by OnConnecting; null until then.
			/// </summary>
			private string defaultSchema;
			//databaseName is ignored
			private OracleDB(string providerInvariantName) : base(providerInvariantName, DBType.Oracle, 1000, 1000)
			{ //limit from ODP.NET docs for version 12c, conservative values (65535 allowed) which allow for enough parameters for cytaRio
			}

			protected override void OnConnecting(string server, string user, string password, string database, IDbSpecificConfiguration extra)
			{
				defaultSchema = user.ToUpper();
			}

			protected override string TimeColumnSqlType() { return "TIMESTAMP(6)"; }

			/// <summary>
			/// Insert parameters are added in the same order as these placeholders appear in the
			/// statement.
			/// </summary>
			protected override string ParamName(int paramNumber) { return $":p{paramNumber}"; }

			protected override string GenerateDatabaseSpecificInsertStatement(int batchSize)
			{
				/*   Generate a statement like
				 * INSERT ALL
				 * INTO TESTTABLE ("SIGNAL1", ...) VALUES (:p1, ...)
				 * INTO TESTTABLE ("SIGNAL1", ...) VALUES (:pk, ...)
				 * ...
				 * SELECT 1 FROM DUAL   * can be anything, but has to contain at least one value -> When batchSize is 1, that one value will be inserted.
				 */
				if (batchSize == 1)
					return "INSERT " + string.Join("\n", GenerateInnerInsertCommand());
				return "INSERT ALL" + "\n" + string.Join("\n", GenerateInnerInsertCommand())
					+ "\nSELECT 1 FROM DUAL";

				// For two columns and batchSize 2, the text is "INSERT ALL", then "INTO T (A,B)
				// VALUES (:p0,:p1)" and "INTO T (A,B) VALUES (:p2,:p3)", then "SELECT 1 FROM
				// DUAL"; with batchSize 1 it is a plain INSERT INTO.
				IEnumerable<string> GenerateInnerInsertCommand()
				{
					var columnDefs = TableDefinition.Columns;
					var normalizedColumnNames = "INTO " + TableDefinition.Name + " (" +
						string.Join(",", columnDefs.Select(c => NormalizeColumnName(c.Name))) + ") VALUES (";
					var numParameters = columnDefs.Count;
					for (int i = 0; i < batchSize; ++i)
						yield return normalizedColumnNames +
							string.Join(",", Enumerable.Range(i * numParameters, numParameters).Select(ParamName)) + ")";
				}
			}

			private bool ValidIdentifierFirstChar(char c)
			{
				return 'A' <= c && c <= 'Z';
			}

			private bool ValidIdentifierChar(char c)
			{
				return ValidIdentifierFirstChar(c) || ('0' <= c && c <= '9') || c == '_';
			}

			/// <summary>
			/// Strips one pair of outer double quotes, then decides on quoting from the stripped
			/// name. Anything other than an upper-case letter followed by upper-case letters,
			/// digits and underscores is quoted. Embedded quotes become "_", and the name is cut to
			/// 30 characters before quoting: SPEED stays as it is, while Speed gets quotes.
			/// </summary>
			public override string NormalizeColumnName(string rawValue)
			{
				if (string.IsNullOrEmpty(rawValue))
					return "";
				string name = (rawValue.Length > 2 && rawValue[0] == '"' && rawValue[rawValue.Length - 1] == '"')
					? rawValue.Substring(1, rawValue.Length - 2) : rawValue;
				bool quoted = !ValidIdentifierFirstChar(name[0]) || name.ToCharArray().Any(c => !ValidIdentifierChar(c));
				name = name.Replace('"', '_');
				//dont worry about reserved words; it is perfectly legal to do CREATE TABLE "LAYER" (...);
				if (name.Length > 30)
					name = name.Substring(0, 30);
				if (!quoted)
					return name;
				return '"' + name + '"';
			}
			/// <summary>
			/// Text becomes NVARCHAR2 of the defined length, digital values NUMBER(1,0),
			/// double-requiring values BINARY_DOUBLE, and everything else BINARY_FLOAT.
			/// </summary>
			public override bool GetDBDataType(DataType pdaType, out DBDataType dbType, out string sqlType)
			{
				if (pdaType.IsText())
				{
					var stringLength = pdaType.GetStringLength();
					dbType = DBDataTypeExt.CreateStringType(true, stringLength);
					sqlType = $"NVARCHAR2({stringLength})";
					return true;
				}
				else if (pdaType.IsDigital())
				{
					dbType = DBDataType.dbBool;
					sqlType = "NUMBER(1,0)";
					return true;
				}
				else if (pdaType.RequiresDouble())
				{
					dbType = DBDataType.dbDouble;
					sqlType = "BINARY_DOUBLE";
					return true;
				}
				else
				{
					dbType = DBDataType.dbFloat;
					sqlType = "BINARY_FLOAT";
					return true;
				}
			}

			/// <summary>
			/// Normalizes owner and table, so the result has the same form as CheckFullTableName;
			/// this lets DropTableIfExists find a table by its full name.
			/// </summary>
			protected override string GetQualifiedTableName(DataRow row)
			{
				var schema = NormalizeColumnName(row["OWNER"].ToString());
				var table = NormalizeColumnName(row["TABLE_NAME"].ToString());
				return $"{schema}.{table}";
			}

			/// <summary>
			/// No restrictions, so every table the user can see is listed.
			/// </summary>
			protected override string[] GetTableSearchFilter()
			{
				return new string[0];
			}

			protected sealed override string DefaultName(string schemaObjectName)
			{
				return schemaObjectName.ToUpperInvariant(); //Oracle unquoted identifiers are case-insensitive by default, but treated as upper-case
			}

			protected sealed override string UnescapeSchemaObjectName(string schemaObjectName)
			{
				return schemaObjectName;
			}

			private static string PartRegexOracle(string part)
			{
				return "(\"(?<" + part + @"Quoted>[^""]+)""" +
					"|(?<" + part + "Default>[A-Za-z_][A-Za-z0-9_]{1,29}))";
			}

			/// <summary>
			/// Returns owner and table restrictions; the database part is ignored.
			/// </summary>
			protected override string[] CreateColumnsFilter(string database, string schema, string table)
			{
				return new string[] { schema, table };
			}

			/// <summary>
			/// DATE stores whole seconds, so it passes only when Timebase has no millisecond
			/// component: 60 s passes and 1.5 s fails. TIMESTAMP(p) passes when Timebase is at
			/// least 10^-p seconds, taking p from the SCALE column.
			/// </summary>
			protected override bool CheckTimeSeriesTableCompatibility(DataTable tableSchema, TimeSeriesTableDefinition timeSeriesDef, out string statusMessage)
			{
				var i_timeRow = tableSchema.Rows.Cast<DataRow>().FirstOrDefault(r => r[SchemaColumnNameColumn].ToString() == timeSeriesDef.TimeColumnName);
				if (i_timeRow == null)
				{
					statusMessage = string.Format(Resources.TimeColumnMissing, timeSeriesDef.TimeColumnName);
					return false;
				}
				var i_timeType = i_timeRow[SchemaDataTypeColumn].ToString();
				if (i_timeType == "DATE" && timeSeriesDef.Timebase.Milliseconds == 0) //data type date only has precision seconds
				{
					statusMessage = "";
					return true;
				}
				if (i_timeType.StartsWith("TIMESTAMP"))
				{
					if (int.TryParse(i_timeRow["SCALE"].ToString(), out int precision))
					{
						var timeResolution = Math.Pow(10, -precision); //precision is the negative of the exponent
						if (timeSeriesDef.Timebase.TotalSeconds >= timeResolution)
						{
							statusMessage = "";
							return true;
						}
						else
						{
							statusMessage = Resources.TimePrecisionInsufficient;
							return false;
						}
					}
					else
					{
						statusMessage = Resources.NotEnoughInformationAboutDataType;
						return false;
					}
				}
				else
				{
					statusMessage = string.Format(Resources.ColumnDataTypeIncompatible, i_timeType, "TIMESTAMP");
					return false;
				}
			}

			/// <summary>
			/// Sends one ALTER TABLE DROP with a parenthesized list of normalized names.
			/// </summary>
			protected override void DropColumns(string fullTableName, string databaseName, string schemaName, string tableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				Exec($@"ALTER TABLE {fullTableName}
    DROP ( {string.Join(", ", columnDefinitions.Select(cd => NormalizeColumnName(cd.Name)))} )");
			}

			protected override void AddColumns(string fullTableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				Exec($@"ALTER TABLE {fullTableName}
    ADD ( {string.Join(", ", columnDefinitions.Select(cd => CreateColumnClause(cd)))} )");
			}

			/// <summary>
			/// MODIFY gives the listed columns the types that CheckTableColumn wrote into their
			/// definitions.
			/// </summary>
			protected override void ChangeColumns(string fullTableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				Exec($@"ALTER TABLE {fullTableName}
    MODIFY ( {string.Join(", ", columnDefinitions.Select(cd => CreateColumnClause(cd)))} )");
			}

			/// <summary>
			/// Creates the table, then creates an index on I_TIME named after the table with dots
			/// replaced by underscores, so APP.DATA gets APP_DATA_IDX. Any old index with that name
			/// is dropped first, and a DbException from that drop is ignored.
			/// </summary>
			protected override void CreateTable(TimeSeriesTableDefinition timeSeriesTableDefinition)
			{
				var commandScript1 = $@"CREATE TABLE {timeSeriesTableDefinition.Name} (
    {string.Join(",\n    ", timeSeriesTableDefinition.Columns.Select(CreateColumnClause))})";
				Exec(commandScript1);
				var indexName = timeSeriesTableDefinition.Name.Replace('.', '_') + "_IDX";
				try
				{
					Exec($"DROP INDEX {indexName}"); //Table's dropped -> Delete index associated explicitly created
				}
				catch (DbException)
				{
					//Don't run into trouble when index doesn't exist
				}
				var commandScript2 = $"CREATE INDEX {indexName} ON {timeSeriesTableDefinition.Name} (I_TIME) NOLOGGING PARALLEL";
				Exec(commandScript2);
			}

			/// <summary>
			/// Drops the table only when GetTables lists the exact normalized full name; PURGE
			/// bypasses the recycle bin.
			/// </summary>
			protected override void DropTableIfExists(string fullTableName, string databaseName, string schemaName, string tableName)
			{
				if (GetTables().Contains(fullTableName))
					Exec($"DROP TABLE {fullTableName} PURGE");
			}

			/// <summary>
			/// Oracle schemas are users, so a missing schema cannot be created here. The check
			/// counts ALL_USERS rows with that name and throws NotSupportedException when there are
			/// none; a null schema needs no check.
			/// </summary>
			protected override void CreateDatabaseAndSchemaIfNotExist(string notUsed, string schemaName)
			{
				if (schemaName == null)
					return; //the database user is already a schema
				const string command = @"
SELECT
	COUNT(*) AS schema_exists
FROM
	SYS.ALL_USERS
WHERE
	USERNAME =:schemaName";
				using (var db = OpenConnectionFromPool())
				using (var cmd = db.CreateCommand())
				{
					cmd.CommandText = command;
					var p = Factories[ProviderInvariantName].CreateParameter();
					p.ParameterName = "schemaName";
					p.Value = schemaName;
					cmd.Parameters.Add(p);
					var schemaExists = cmd.ExecuteScalar();
					if (Convert.ToInt32(schemaExists) == 0)
						throw new NotSupportedException(Resources.OracleSchemaDoesntExist);
				}
			}

			public override ColumnDefinition CreateTimeColumn()
			{
				return new ColumnDefinition("I_TIME", DBDataType.dbTimestamp, "TIMESTAMP(6)");
			}

			public override ColumnDefinition CreateLocalTimeColumn()
			{
				return new ColumnDefinition("LOCAL_TIME", DBDataType.dbTimestamp, "TIMESTAMP(6)");
			}

			/// <summary>
			/// Unlike the other adapters, a mismatch here also writes the replacement type into
			/// colDef.DBDataType, so the later ADD or MODIFY uses it. Text length comes from
			/// LENGTHINCHARS. Bool accepts any NUMBER, float accepts either binary type, and double
			/// accepts only BINARY_DOUBLE, with BINARY_FLOAT marked for widening. Timestamps need
			/// DATETIME or TIMESTAMP with a precision of at least 6.
			/// </summary>
			protected override string CheckTableColumn(ColumnDefinition colDef, DataRow columnSchema, out bool bTypeOk, out bool bRequireChange)
			{
				bTypeOk = false; //many checks
				bRequireChange = false;
				var dataBaseType = columnSchema[SchemaDataTypeColumn].ToString();
				if (colDef.DataType.IsText())
				{
					bool wString = colDef.DataType.IsWString();
					int definedCharacterLength = colDef.DataType.GetStringLength();
					if (wString && dataBaseType.StartsWith("VARCHAR2"))
						bTypeOk = false;
					else if (!wString && dataBaseType.StartsWith("NVARCHAR2"))
						bTypeOk = false;
					else
					{	//check the dataType length
						//lengthInChars Gives the number of characters used to store the value, without regard to the underlying encodings
						int maximumcharacterlength = Convert.ToInt32(columnSchema["LENGTHINCHARS"]);
						if (maximumcharacterlength < definedCharacterLength) //column is too small
							bRequireChange = true;
						else if (maximumcharacterlength > definedCharacterLength) //column length too big
							bTypeOk = false;
						else
							bTypeOk = true;
					}
					if (!bTypeOk || bRequireChange)
						colDef.DBDataType = dataBaseType = (wString ? "N" : "") + 
							$"VARCHAR2({definedCharacterLength})";
				}
				else //numerical columns
				{
					switch (colDef.DataType)
					{
						case DBDataType.dbBool:
							//NUMBER and NUMBER(1,0) accepted.
							if (!(bTypeOk = dataBaseType.StartsWith("NUMBER"))) //char treated same as float32, m
								colDef.DBDataType = dataBaseType = "NUMBER(1,0)";
							break;
						case DBDataType.dbFloat:
							if (!(bTypeOk = Regex.IsMatch(dataBaseType, @"^BINARY_(FLOAT|DOUBLE)$")))//char treated same as float32
								colDef.DBDataType = dataBaseType = "BINARY_FLOAT";
							break;
						case DBDataType.dbDouble:
							if (!(bTypeOk = dataBaseType == "BINARY_DOUBLE"))
							{
								bRequireChange = dataBaseType == "BINARY_FLOAT";//GDSN-1000
								colDef.DBDataType = dataBaseType = "BINARY_DOUBLE";
							}
							break;
						case DBDataType.dbTimestamp:
							//DATE with NUMBER as the number of days and DATE with bTypeOk == false is dealt with by automatic recreation.
							//TIMESTAMP(9) CAN'T be caught, which is fine
							var matchTime = Regex.Match(dataBaseType, @"^(DATETIME|TIMESTAMP)(\((?<precision>\d+)\))?$");
							// A matching type without a usable precision, such as plain TIMESTAMP,
							// or with a precision below 6 is marked for change; a non-matching
							// type such as DATE stays Incompatible.
							if (matchTime.Success) //it's a kind of TIME SCHEMA TYPE
								if (int.TryParse(matchTime.Groups["precision"].Value, out int precision) && precision >= 6)
									bTypeOk = true;
								else
									bRequireChange = true;
							if (!bTypeOk)
								colDef.DBDataType = dataBaseType = "TIMESTAMP(6)"; //custom change
							break;
					}
				}
				return dataBaseType;
			}

			/// <summary>
			/// Caches the provider assembly version, followed by "|" and the first column of each
			/// data source the provider's enumerator finds, giving
			/// "&lt;version&gt;|&lt;source1&gt;|&lt;source2&gt;". An ArgumentException returns its
			/// message without caching, so the next call tries again.
			/// </summary>
			internal static string GetClientDllVersion()
			{
				//Get the Oracle client version from the Oracle settings in machine.config
				if (oracleClientVersion == null)
				{
					try
					{
						const string dataProvider = "Oracle.ManagedDataAccess.Client";

						//GDSN-870 GetSchema(DbMetaDataCollectionNames.DataSourceInformation) fails, when no Oracle server exists.
						//  no DllNotFoundException is thrown
						//  an ArgumentException  "Can not instantiate type:'DevartSqlDataSourceEnumerator'." is thrown
						//  treat this case ok

						DbProviderFactory instance = DbProviderFactories.GetFactory(dataProvider);
						oracleClientVersion = instance?.GetType()?.Assembly?.GetName()?.Version?.ToString();

						if (instance != null)
						{
							if (instance.CanCreateDataSourceEnumerator)
							{
								DataTable table = instance.CreateDataSourceEnumerator().GetDataSources();
                                StringBuilder sb = new StringBuilder(oracleClientVersion);
                                foreach (DataRow row in table.Rows)
                                {
                                    sb.Append('|');
                                    sb.Append(row[0]);
                                }
                                oracleClientVersion = sb.ToString();
							}
						}
					}
					catch (ArgumentException argEx)
					{
						//when no oracle server is installed/factory doesnt exist we get an ArgumentException
						return argEx.Message;
					}
				}

				return oracleClientVersion;
			}

			private static string oracleClientVersion = null;

		}

		//Postgres
		private class PostgresDB : BaseDB
		{

			/// <summary>
			/// PostgreSQL adapter built on Npgsql. The factory instance is registered under its
			/// namespace, and names are quoted only when they are not plain lower-case identifiers.
			/// Insert batches are separate INSERT statements in one command, and each insert
			/// command is prepared.
			/// </summary>
			internal static DB CreatePostgesDB()
			{
				//Npgsql specific:
				return new PostgresDB(
					EnsureDataProviderConfigured(Npgsql.NpgsqlFactory.Instance,
					"Npgsql Data Provider", ".Net Data Provider for PostgreSQL"));
			}

			protected override string SelectCurrentTimestampQuery { get; } = "select now()";
			protected override string ListOfDatabasesQuery { get; } = @"select * from pg_catalog.pg_database where not datistemplate and datname <> 'postgres'";


			/// <summary>
			/// Allows up to three parts. Quoted parts may contain doubled quotes, while bare parts
			/// may use only lower-case letters, digits and underscores, so "Public.T" does not
			/// match and is taken whole as one table name.
			/// </summary>
			private static readonly string postgresRegex = "^(" +
				"(" + PartRegexPostgres("db") + @"\.)?" +
				PartRegexPostgres("schema") + @"\.)?" +
				PartRegexPostgres("tbl") + "$";

			protected override Regex ColumnsFilterMatcher { get; } = new Regex(postgresRegex);

			protected override string SchemaColumnNameColumn { get; } = "column_name";
			protected override string SchemaDataTypeColumn { get; } = "data_type";

			/// <summary>
			/// Both limits are int.MaxValue, so InsertRows keeps each batch in a single command for
			/// PostgreSQL.
			/// </summary>
			internal PostgresDB(string providerInvariantName) : base(providerInvariantName, DBType.PostgreSQL, int.MaxValue, int.MaxValue)
			{
				explicitlyPrepare = true;
			}

			protected override string ParamName(int paramNumber) => $"@p{paramNumber}";
			protected override string TimeColumnSqlType() => "timestamp(6)";

			/// <summary>
			/// Bool columns are converted with Convert.ToBoolean, so 1.0 becomes true and 0 becomes
			/// false; other columns get the base NaN and null handling. The column type comes from
			/// TableDefinition, which PrepareInsertCommand must already have set.
			/// </summary>
			protected override object ConvertToDbSpecificValue(object value, int columnNumber)
			{
				if (value == null)
					return DBNull.Value;
				if (TableDefinition.Columns[columnNumber].DataType == DBDataType.dbBool)
					return Convert.ToBoolean(value); //ToBoolean deals with chars and numbers and whatever
				return base.ConvertToDbSpecificValue(value, columnNumber);
			}

			protected override string GenerateDatabaseSpecificInsertStatement(int batchSize)
			{
				/*   Generate a statement like
				 * INSERT INTO TESTTABLE (SIGNAL1, ...) VALUES (@p1, ...);
				 * INSERT INTO TESTTABLE (SIGNAL1, ...) VALUES (@pk, ...);
				 * ...
				 */
				IEnumerable<string> GenerateInnerInsertCommand()
				{
					var columnDefs = TableDefinition.Columns;
					var normalizedColumnNames = "INSERT INTO " + TableDefinition.Name + " (" +
						string.Join(",", columnDefs.Select(c => NormalizeColumnName(c.Name))) + ") VALUES (";
					var numParameters = columnDefs.Count;
					for (int i = 0; i < batchSize; ++i)
						yield return normalizedColumnNames +
							string.Join(",", Enumerable.Range(i * numParameters, numParameters).Select(ParamName)) + ");";
				}

				// For two rows of columns a and b, the text is "INSERT INTO t (a,b) VALUES
				// (@p0,@p1);" and "INSERT INTO t (a,b) VALUES (@p2,@p3);" joined by a line break.
				return string.Join("\n", GenerateInnerInsertCommand());
			}

			/// <summary>
			/// Strips one pair of outer quotes. The name is then quoted, with inner quotes doubled,
			/// when it contains a character other than a lower-case letter, digit or underscore, or
			/// when it starts with a digit: speed stays as it is, while Speed and 2x get quotes.
			/// </summary>
			public override string NormalizeColumnName(string rawValue)
			{
				string columnName = rawValue;
				if (rawValue.Length > 2 && rawValue[0] == '"'
					&& rawValue[rawValue.Length - 1] == '"')
					columnName = rawValue.Substring(1, rawValue.Length - 2);
				if (string.IsNullOrEmpty(columnName))
					return "";
				if (columnName.Any(c => !(('a' <= c && c <= 'z') || c == '_' || char.IsDigit(c)))
					|| char.IsDigit(columnName[0]))
					if (columnName[0] != '"' && columnName[columnName.Length - 1] != '"')
						return '"' + columnName.Replace("\"", "\"\"") + '"';
				return columnName;
			}

			private static readonly HashSet<char> identifierFirstChar = new HashSet<char>("abcdefghijklmnopqrstuvwxyz_");
			private static readonly HashSet<char> identifierLastChar = new HashSet<char>("abcdefghijklmnopqrstuvwxyz0123456789_$");

			/// <summary>
			/// Text maps to varchar of the defined length, digital values to boolean,
			/// double-requiring values to float8, and everything else to float4.
			/// </summary>
			public override bool GetDBDataType(DataType pdaType, out DBDataType dbType, out string sqlType)
			{
				if (pdaType.IsText())
				{
					var stringLength = pdaType.GetStringLength();
					dbType = DBDataTypeExt.CreateStringType(true, stringLength);
					sqlType = $"varchar({stringLength})";
					return true;
				}
				else if (pdaType.IsDigital())
				{
					dbType = DBDataType.dbBool;
					sqlType = "boolean";
					return true;
				}
				else if (pdaType.RequiresDouble())
				{
					dbType = DBDataType.dbDouble;
					sqlType = "float8";
					return true;
				}
				else//float
				{
					dbType = DBDataType.dbFloat;
					sqlType = "float4";
					return true;
				}
			}

			protected override string GetQualifiedTableName(DataRow row)
			{
				var schema = NormalizeColumnName(row["table_schema"].ToString());
				var table = NormalizeColumnName(row["table_name"].ToString());
				return $"{schema}.{table}";
			}

			/// <summary>
			/// Puts the stored database name in the second restriction slot.
			/// </summary>
			protected override string[] GetTableSearchFilter()
			{
				return new string[] { null, database };
			}

			protected override string[] CreateColumnsFilter(string database, string schema, string table)
			{
				return new string[] { database, schema, table };
			}

			protected override string DefaultName(string schemaObjectName)
			{
				return schemaObjectName; //PostgreSQL quoted identifiers are case-sensitive by default, but default identifiers are case-insensitive
			}

			/// <summary>
			/// Turns doubled quotes inside a quoted part back into single ones.
			/// </summary>
			protected override string UnescapeSchemaObjectName(string schemaObjectName)
			{
				return schemaObjectName.Replace("\"\"", "\""); //quotes within quotes are escaped by duplication
			}

			private static string PartRegexPostgres(string part)
			{
				return "(\"(?<" + part + @"Quoted>([^""]|"""")+)""" +
					"|(?<" + part + "Default>[a-z0-9_]+))";
			}

			/// <summary>
			/// Unlike SQL Server and MySQL, the time column is matched by normalized name. It must
			/// be a timestamp type whose datetime_precision p gives a resolution of 10^-p seconds
			/// that does not exceed Timebase.
			/// </summary>
			protected override bool CheckTimeSeriesTableCompatibility(DataTable tableSchema, TimeSeriesTableDefinition timeSeriesDef, out string statusMessage)
			{
				var i_timeRow = tableSchema.Rows.Cast<DataRow>().FirstOrDefault(r => NormalizeColumnName(r[SchemaColumnNameColumn].ToString()) == NormalizeColumnName(timeSeriesDef.TimeColumnName));
				if (i_timeRow == null)
				{
					statusMessage = string.Format(Resources.TimeColumnMissing, timeSeriesDef.TimeColumnName);
					return false;
				}
				var i_timeType = i_timeRow[SchemaDataTypeColumn].ToString();
				if (i_timeType.StartsWith("timestamp"))
				{
					if (int.TryParse(i_timeRow["datetime_precision"].ToString(), out int precision))
					{
						var timeResolution = Math.Pow(10, -precision); //precision is the negative of the exponent 
						if (timeSeriesDef.Timebase.TotalSeconds >= timeResolution)
						{
							statusMessage = "";
							return true;
						}
						else
						{
							statusMessage = Resources.TimePrecisionInsufficient;
							return false;
						}
					}
					else
					{
						statusMessage = Resources.NotEnoughInformationAboutDataType;
						return false;
					}
				}
				else
				{
					statusMessage = string.Format(Resources.ColumnDataTypeIncompatible, i_timeType, "TIMESTAMP");
					return false;
				}
			}

			/// <summary>
			/// Each column gets its own DROP COLUMN IF EXISTS clause within one ALTER TABLE.
			/// </summary>
			protected override void DropColumns(string fullTableName, string databaseName, string schemaName, string tableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				Exec($@"ALTER TABLE {fullTableName}
    {string.Join(", ", columnDefinitions.Select(cd => "DROP COLUMN IF EXISTS " + NormalizeColumnName(cd.Name)))}");
			}

			protected override void AddColumns(string fullTableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				Exec($@"ALTER TABLE {fullTableName}
    {string.Join(", ", columnDefinitions.Select(cd => "ADD COLUMN " + CreateColumnClause(cd)))}");
			}

			protected override void ChangeColumns(string fullTableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{   //PostgreSQL is the only one whose ALTER TABLE ALTER COLUMN isn't good enough for all purposes (Doesn't allow sub-types)
				// Each column is dropped and re-added in one statement, so its data is discarded
				// and it takes the new type from CreateColumnClause.
				Exec($@"ALTER TABLE {fullTableName}
    {string.Join(",\n    ", columnDefinitions.Select(cd => "DROP COLUMN IF EXISTS " + NormalizeColumnName(cd.Name)))},
    {string.Join(",\n    ", columnDefinitions.Select(cd => "ADD COLUMN " + CreateColumnClause(cd)))}");
			}

			protected override void CreateTable(TimeSeriesTableDefinition timeSeriesTableDefinition)
			{
				Exec($@"CREATE TABLE {timeSeriesTableDefinition.Name} (
    {string.Join(",\n    ", timeSeriesTableDefinition.Columns.Select(CreateColumnClause))}
)");
			}

			protected override void DropTableIfExists(string fullTableName, string databaseName, string schemaName, string tableName)
			{
				Exec($@"DROP TABLE IF EXISTS {fullTableName}");
			}

			protected override void CreateDatabaseAndSchemaIfNotExist(string databaseName, string schemaName)
			{ //database is impossible to create or to check the existence of via DDL, but a schema can be created
				if (schemaName == null)
					return;
				// Only the schema part is created; the database part is unused.
				var commandScript = $@"CREATE SCHEMA IF NOT EXISTS {NormalizeColumnName(schemaName)}";
				Exec(commandScript);
			}

			/// <summary>
			/// Lower-case names need no quoting in PostgreSQL.
			/// </summary>
			public override ColumnDefinition CreateTimeColumn()
			{
				return new ColumnDefinition("i_time", DBDataType.dbTimestamp, "timestamp");
			}

			public override ColumnDefinition CreateLocalTimeColumn()
			{
				return new ColumnDefinition("local_time", DBDataType.dbTimestamp, "timestamp");
			}

			/// <summary>
			/// Text columns are judged by character_maximum_length against the defined length:
			/// shorter needs a change, longer is Incompatible, and a failing column reports varchar
			/// of the defined length. Double accepts only float8 and marks float4 for widening,
			/// while timestamps accept any type whose name starts with timestamp.
			/// </summary>
			protected override string CheckTableColumn(ColumnDefinition colDef, DataRow columnSchema, out bool bTypeOk, out bool bRequireChange)
			{
				bTypeOk = false;
				bRequireChange = false;
				var dataBaseType = columnSchema[SchemaDataTypeColumn].ToString();
				if (colDef.DataType.IsText())
				{
					var definedCharacterLength = colDef.DataType.GetStringLength();
					if (!dataBaseType.StartsWith("varchar", StringComparison.InvariantCultureIgnoreCase))
						bTypeOk = false;
					//1 unicode codepoint can be maximum 3 characters in UTF-8 -> even for normal text cytaRio doesn't know the length in characters
					{	//check the dataType length
						int maximumcharacterlength = Convert.ToInt32(columnSchema["character_maximum_length"]);
						if (maximumcharacterlength < definedCharacterLength) //column is too small
							bRequireChange = true;
						else if (maximumcharacterlength > definedCharacterLength) //column length too big
							bTypeOk = false;
						else
							bTypeOk = true;
					}
					if (!bTypeOk)
						dataBaseType = $"varchar({definedCharacterLength})";
				}
				else //numerical columns
				{
					switch (colDef.DataType)
					{
						case DBDataType.dbBool:
							if (!(bTypeOk = dataBaseType == "bool"))
								dataBaseType = "boolean";
							break;
						case DBDataType.dbFloat: //PostgreSQL has only float4 and float8
							if (!(bTypeOk = dataBaseType.StartsWith("float")))
								dataBaseType = "float4";
							break;
						case DBDataType.dbDouble:
							if (!(bTypeOk = dataBaseType == "float8"))
							{
								bRequireChange = dataBaseType == "float4"; //GDSN-1000
								dataBaseType = "float8";
							}
							break;
						case DBDataType.dbTimestamp:
							if (!(bTypeOk = dataBaseType.StartsWith("timestamp")))
								//GDSN-557 can't be enforced, do as ordered
								dataBaseType = "timestamp";
							break;
					}
				}
				return dataBaseType;
			}

			/// <summary>
			/// Runs the synchronous ExecuteReader on a pool thread and waits timeoutSeconds. A late
			/// reader is abandoned by disposing the command through Kill, after which a
			/// TimeoutException is thrown; faults are unwrapped as in BaseDB.
			/// </summary>
			protected override async Task<DbDataReader> CreateReader(DbCommand command, int timeoutSeconds)
			{
				Stopwatch cmdStopWatch = Stopwatch.StartNew();
				System.TimeSpan timeout = System.TimeSpan.FromSeconds(timeoutSeconds + 1.5);
				using (var commandTimeoutTokenSource = new CancellationTokenSource(timeout))
				{
					CancellationToken token = commandTimeoutTokenSource.Token;
					try
					{
						var t = Task.Run(() => command.ExecuteReader(CommandBehavior.SingleResult));
						if (t.Wait(TimeSpan.FromSeconds(timeoutSeconds)))
						{
							return await t;
						}
						else
						{
							if (t.IsFaulted)
								throw t.Exception;
							else
							{
								try { Kill(command); }
								catch
								{
									t.GetAwaiter().OnCompleted(() => { Kill(command); });
								}
								throw new TimeoutException(Resources.SqlCommandTimedOut);
							}
						}
					}
					catch (AggregateException ex)
					{
						Kill(command);
						throw ex?.InnerException ?? ex;
					}
				}
			}
		}

		// MySQL/MariaDB
		private class MySqlDB : BaseDB
		{
			/// <summary>
			/// MySQL and MariaDB adapter built on MySqlConnector. The schema part of a name is the
			/// MySQL database, each name is backtick-quoted, and the column schema is read with
			/// SHOW statements instead of GetSchema.
			/// </summary>
			protected override string SelectCurrentTimestampQuery { get; } = @"select now()";
			/// <summary>
			/// Excludes information_schema from discovery.
			/// </summary>
			protected override string ListOfDatabasesQuery { get; } = @"select SCHEMA_NAME from information_schema.SCHEMATA where SCHEMA_NAME <> 'information_schema'";

			/// <summary>
			/// An optional database plus a table. Quoted parts use backticks, with doubled
			/// backticks inside; bare parts start with a letter.
			/// </summary>
			private static readonly string mysqlRegex =
				@"^(" + PartRegexMysql("schema") + @"\.)?" + PartRegexMysql("tbl") + "$";
			protected override System.Text.RegularExpressions.Regex ColumnsFilterMatcher { get; } = new Regex(mysqlRegex);
			protected override string SchemaColumnNameColumn { get; } = "COLUMN_NAME";
			protected override string SchemaDataTypeColumn { get; } = "DATA_TYPE";

			internal MySqlDB(string providerInvariantName) : base(providerInvariantName, DBType.MySql, int.MaxValue, 4096)
			{ //for MariaDB the column limit is 4096, instead of 1000
			}

			/// <summary>
			/// Registers the connector's singleton factory under its namespace and adds the
			/// configuration entry, then uses that namespace as the invariant name.
			/// </summary>
			internal static DB CreateMySqlDB()
			{
				var dbproviderType = typeof(MySqlConnector.MySqlConnectorFactory);
				var dbproviderName = dbproviderType.Namespace;
				if (!Factories.ContainsKey(dbproviderName))
					Factories[dbproviderName] = MySqlConnector.MySqlConnectorFactory.Instance;
				EnsureDataProviderConfigured(dbproviderType, "MySqlConnector", "MySqlConnector");
				return new MySqlDB(dbproviderType.Namespace);
			}
			protected override string ParamName(int paramNumber) => "@p" + paramNumber;
			protected override string ParamNameApplied(string paramName) => "@" + paramName;
			protected override string TimeColumnSqlType() { return "DATETIME(6)"; }

			protected override string GenerateDatabaseSpecificInsertStatement(int batchSize)
			{
				/*   Generate a statement like
				 * INSERT INTO TESTTABLE (SIGNAL1, ...)
				 *   VALUES (@p1, ...), (@pk, ...)...
				 */
				var cols = TableDefinition.Columns;
				var nCols = cols.Count;
				var stmt = "INSERT INTO " + TableDefinition.Name + " (" + string.Join(",", cols.Select(c => NormalizeColumnName(c.Name))) + ") VALUES\n";
				// With two columns and batchSize 2, the tuples are (@p0,@p1) and (@p2,@p3), one
				// per line.
				var tuples = string.Join(",\n", Enumerable.Range(0, batchSize).
					Select(i => "(" + 
					string.Join(",", Enumerable.Range(i * nCols, nCols).Select(ParamName)) + 
					")"));
				return stmt + tuples;
			}

			/// <summary>
			/// Infinite doubles and floats are stored as NULL; NaN and null are left to the base
			/// method.
			/// </summary>
			protected override object ConvertToDbSpecificValue(object value, int columnNumber)
			{   
				if (value is double)
				{
					double v = (double)value;
					if (double.IsInfinity(v))
						return DBNull.Value;
				}
				if (value is float)
				{
					float v = (float)value;
					if (float.IsInfinity(v))
						return DBNull.Value;
				}
				return base.ConvertToDbSpecificValue(value, columnNumber);
			}

			/// <summary>
			/// Strips one pair of outer backticks and wraps the name in backticks: Speed becomes
			/// `Speed`, and `x` stays `x`.
			/// </summary>
			public override string NormalizeColumnName(string rawValue)
			{
				string columnName = rawValue;
				if (rawValue.Length > 2 && rawValue[0] == '`'
					&& rawValue[rawValue.Length - 1] == '`')
					columnName = rawValue.Substring(1, rawValue.Length - 2);
				if (string.IsNullOrEmpty(columnName))
					return "";
				//all MySQL names can be used quoted, no need to do checks
				return '`' + columnName + '`';
			}

			/// <summary>
			/// Text maps to VARCHAR of the defined length with utf8, digital values to bit(1),
			/// double-requiring values to DOUBLE, and everything else to FLOAT.
			/// </summary>
			public override bool GetDBDataType(DataType pdaType, out DBDataType dbType, out string sqlType)
			{
				if (pdaType.IsText())
				{
					var stringLength = pdaType.GetStringLength();
					dbType = DBDataTypeExt.CreateStringType(true, stringLength);
					sqlType = $"VARCHAR({stringLength}) CHARSET utf8";
					return true;
				}
				else if (pdaType.IsDigital())
				{
					dbType = DBDataType.dbBool;
					sqlType = "bit(1)";
					return true;
				}
				else if (pdaType.RequiresDouble())
				{
					dbType = DBDataType.dbDouble;
					sqlType = "DOUBLE";
					return true;
				}
				else
				{
					dbType = DBDataType.dbFloat;
					sqlType = "FLOAT";
					return true;
				}
			}

			/// <summary>
			/// Builds, from SHOW statements, the column table that CheckTable and the checks below
			/// expect. columnsFilter[0] is the backtick-quoted name from CreateColumnsFilter. The
			/// table's existence is tested first, and an empty table is returned when it is absent,
			/// which CheckTable reports as Unavailable.
			/// </summary>
			protected override DataTable GetTableSchema(string[] columnsFilter)
			{
				DataTable resultCols = new DataTable("Columns");
				resultCols.Columns.Add(SchemaColumnNameColumn, typeof(String));
				resultCols.Columns.Add(SchemaDataTypeColumn, typeof(String));
				resultCols.Columns.Add("DATETIME_PRECISION", typeof(int));
				resultCols.Columns.Add("CHARACTER_MAXIMUM_LENGTH", typeof(int));

				using (var db = OpenConnectionFromPool())
				using (var cmd = db.CreateCommand())
				{
					// For `plant`.`data`, the outer backticks are stripped here, but the parsed
					// parts then replace the name with table data, searched in plant. For `data`,
					// the stripped name is searched in the connected database, or in the current
					// one when none was given.
					var tbl = UnescapeSchemaObjectName(columnsFilter[0]);
					if (tbl.Length > 2 && tbl[0] == '`' && tbl[tbl.Length - 1] == '`') //strip backticks
						tbl = tbl.Substring(1, tbl.Length - 2);
					// A filter with a database part is split, and the table is searched in that
					// database.
					string filterSchema, filterTable;
					ExtractTableNameParts(columnsFilter[0], out _, out filterSchema, out filterTable);
					if (filterSchema != null)
						tbl = filterTable;
					cmd.CommandText = filterSchema != null ?
						"SHOW TABLES IN " + NormalizeColumnName(filterSchema) + " LIKE @tableName" :
						string.IsNullOrWhiteSpace(database) ? 
						"SHOW TABLES LIKE @tableName" :
						"SHOW TABLES IN " + database + " LIKE @tableName";
					var tableNameParam = cmd.CreateParameter();
					tableNameParam.ParameterName = "@tableName";
					tableNameParam.Value = tbl;
					cmd.Parameters.Add(tableNameParam);
					bool found;
					using (var r = cmd.ExecuteReader())
					{
						found = r.Read();
					}
					if (found)
					{
						cmd.Parameters.Clear();
						cmd.CommandText = "SHOW COLUMNS IN " + columnsFilter[0];
						using (var r = cmd.ExecuteReader())
						{
							while (r.Read())
							{
								DataRow row = resultCols.NewRow();
								row[SchemaColumnNameColumn] = r.GetString(0);
								var type = r.GetString(1);
								row[SchemaDataTypeColumn] = type;
								// The number in the type's parentheses becomes both precision and
								// length: varchar(50) gives 50, datetime(6) gives 6, and double
								// gives 0.
								var match = System.Text.RegularExpressions.Regex.Match(type, @"[a-zA-Z]+\((\d+)\)");
								int length = match.Groups[1].Success && int.TryParse(match.Groups[1].Value, out int i) ? i : 0;
								row["DATETIME_PRECISION"] = length;
								row["CHARACTER_MAXIMUM_LENGTH"] = length;
								resultCols.Rows.Add(row);
							}
						}
					}
				}
				return resultCols;
			}
			/// <summary>
			/// Lists the bare table names of the current database, without qualification.
			/// </summary>
			public override List<string> GetTables()
			{
				var result = new List<string>();
				using (var db = OpenConnectionFromPool())
				using (var cmd = db.CreateCommand())
				{
					cmd.CommandText = $"SHOW TABLES";
					using (var r = cmd.ExecuteReader())
					{
						while (r.Read())
						{
							var n = r.GetString(0);
							result.Add(n);
						}
					}
				}
				return result;
			}

			/// <summary>
			/// Not used, because GetTables is overridden and does not read the schema collection;
			/// GetTableSearchFilter below throws for the same reason.
			/// </summary>
			protected override string GetQualifiedTableName(DataRow row)
			{
				throw new NotSupportedException();
			}

			protected override string[] GetTableSearchFilter()
			{
				throw new NotSupportedException();
			}

			protected override string DefaultName(string schemaObjectName)
			{
				return schemaObjectName; //MySQL quoted identifiers are case-sensitive by default, but default identifiers are case-insensitive
			}

			protected override string UnescapeSchemaObjectName(string schemaObjectName)
			{
				return schemaObjectName.Replace("``", "`"); //quotes within quotes are escaped by duplication
			}

			private static string PartRegexMysql(string part)
			{
				return "(`(?<" + part + @"Quoted>([^`]|``)+)`" +
					"|(?<" + part + "Default>[A-Za-z][A-Za-z0-9_]*))";
			}

			/// <summary>
			/// The parameters receive BaseDB's database, schema and table parts, and the schema
			/// part is the MySQL database. So "plant.data" gives the single filter `plant`.`data`,
			/// and "data" gives `data`.
			/// </summary>
			protected override string[] CreateColumnsFilter(string unused, string database, string table)
			{
				if (string.IsNullOrWhiteSpace(database))
					return new[] { "`" + table + "`" };
				return new[] { "`" + database + "`.`" + table + "`" };
			}

			/// <summary>
			/// Accepts datetime or timestamp columns, with the precision taken from the type's
			/// parentheses. Plain datetime gives 0, a resolution of one second, so any sub-second
			/// Timebase fails.
			/// </summary>
			protected override bool CheckTimeSeriesTableCompatibility(DataTable tableSchema, TimeSeriesTableDefinition timeSeriesDef, out string statusMessage)
			{
				var i_timeRow = tableSchema.Rows.Cast<DataRow>().FirstOrDefault(r => r[SchemaColumnNameColumn].ToString() == timeSeriesDef.TimeColumnName);
				if (i_timeRow == null)
				{
					statusMessage = string.Format(Resources.TimeColumnMissing, timeSeriesDef.TimeColumnName);
					return false;
				}
				var i_timeType = i_timeRow[SchemaDataTypeColumn].ToString();
				if (i_timeType.StartsWith("datetime") || i_timeType.StartsWith("timestamp"))
				{
					if (int.TryParse(i_timeRow["DATETIME_PRECISION"].ToString(), out int precision))
					{
						var timeResolution = Math.Pow(10, -precision); //precision is the negative of the exponent
						if (timeSeriesDef.Timebase.TotalSeconds >= timeResolution)
						{
							statusMessage = "";
							return true;
						}
						else
						{
							statusMessage = Resources.TimePrecisionInsufficient;
							return false;
						}
					}
					else
					{
						statusMessage = Resources.NotEnoughInformationAboutDataType;
						return false;
					}
				}
				else
				{
					statusMessage = string.Format(Resources.ColumnDataTypeIncompatible, i_timeType, "TIMESTAMP");
					return false;
				}
			}

			/// <summary>
			/// Each column gets its own DROP COLUMN clause within one ALTER TABLE.
			/// </summary>
			protected override void DropColumns(string fullTableName, string databaseName, string schemaName, string tableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				Exec($@"ALTER TABLE {fullTableName}
    {string.Join(", ", columnDefinitions.Select(cd => "DROP COLUMN " + NormalizeColumnName(cd.Name)))}");
			}

			protected override void AddColumns(string fullTableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				Exec($@"ALTER TABLE {fullTableName}
    {string.Join(", ", columnDefinitions.Select(cd => "ADD COLUMN " + CreateColumnClause(cd)))}");
			}

			/// <summary>
			/// CHANGE COLUMN keeps the name and applies the new type from CreateColumnClause.
			/// </summary>
			protected override void ChangeColumns(string fullTableName, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				Exec($@"ALTER TABLE {fullTableName}
    {string.Join(",\n    ", columnDefinitions.Select(cd => "CHANGE COLUMN " + NormalizeColumnName(cd.Name) + " " + CreateColumnClause(cd)))}");
			}

			/// <summary>
			/// The table is created with the utf8mb4 character set.
			/// </summary>
			protected override void CreateTable(TimeSeriesTableDefinition timeSeriesTableDefinition)
			{
				Exec($@"CREATE TABLE {timeSeriesTableDefinition.Name} (
    {string.Join(",\n    ", timeSeriesTableDefinition.Columns.Select(CreateColumnClause))}
) CHARACTER SET utf8mb4");
			}

			protected override void DropTableIfExists(string fullTableName, string databaseName, string schemaName, string tableName)
			{
				Exec($@"DROP TABLE IF EXISTS {fullTableName}");
			}

			/// <summary>
			/// As in CreateColumnsFilter, the second argument is the schema part, which MySQL
			/// treats as the database; it is created with utf8mb4 when absent.
			/// </summary>
			protected override void CreateDatabaseAndSchemaIfNotExist(string unused, string databaseName)
			{ //any database name other than "information_schema" can be used
				if (!string.IsNullOrEmpty(databaseName)) 
					Exec($@"CREATE DATABASE IF NOT EXISTS {NormalizeColumnName(databaseName)} DEFAULT CHARACTER SET utf8mb4");
			}

			public override ColumnDefinition CreateTimeColumn()
			{
				return new ColumnDefinition("I_TIME", DBDataType.dbTimestamp, "DATETIME(6)");
			}

			public override ColumnDefinition CreateLocalTimeColumn()
			{
				return new ColumnDefinition("LOCAL_TIME", DBDataType.dbTimestamp, "DATETIME(6)");
			}

			/// <summary>
			/// Text must be VARCHAR of the defined length, compared case-insensitively because SHOW
			/// COLUMNS reports lower case. Bool accepts bit types, float only float, and double
			/// only double, with float marked for widening. Timestamps need datetime or timestamp
			/// with a precision of at least 6. Failing columns report the type they would be given.
			/// </summary>
			protected override string CheckTableColumn(ColumnDefinition colDef, DataRow columnSchema, out bool bTypeOk, out bool bRequireChange)
			{
				bTypeOk = false; //many checks
				bRequireChange = false;
				var dataBaseType = columnSchema[SchemaDataTypeColumn].ToString();
				if (colDef.DataType.IsText())
				{
					var definedCharacterLength = colDef.DataType.GetStringLength();
					if (!dataBaseType.StartsWith("VARCHAR", StringComparison.InvariantCultureIgnoreCase))
						bTypeOk = false;
					else
					{	//check the dataType length
						int maximumcharacterlength = Convert.ToInt32(columnSchema["CHARACTER_MAXIMUM_LENGTH"]);
						if (maximumcharacterlength < definedCharacterLength) //column is too small
							bRequireChange = true;
						else if (maximumcharacterlength > definedCharacterLength) //column length too big. 
							bTypeOk = false;// But MySQL > 5.0.3 does Unicode normally, always check definition for equality.
						else
							bTypeOk = true;
					}
					if (!bTypeOk)
						dataBaseType = $"VARCHAR({definedCharacterLength}) CHARSET utf8"; //custom change
				}
				else //numerical columns
				{
					switch (colDef.DataType)
					{
						case DBDataType.dbBool:
							//bit(1) or numeric
							if (!(bTypeOk = dataBaseType.StartsWith("bit")))
								dataBaseType = "bit(1)";
							break;
						case DBDataType.dbFloat:
							//FLOAT only
							if (!(bTypeOk = dataBaseType == "float"))
								dataBaseType = "float";
							break;
						case DBDataType.dbDouble:
							//DOUBLE only
							if (!(bTypeOk = dataBaseType == "double"))
							{
								bRequireChange = dataBaseType == "float";//GDSN-1000
								dataBaseType = "double"; //custom change
							}
							break;
						case DBDataType.dbTimestamp:
							bTypeOk = (dataBaseType.StartsWith("timestamp")
								|| dataBaseType.StartsWith("datetime")) //datetime and timestamp behave the same.
								&& Convert.ToInt32(columnSchema["DATETIME_PRECISION"]) >= 6;
							if (!bTypeOk)
								dataBaseType = "timestamp(6)"; //custom change.
							break;
					}
				}
				return dataBaseType;
			}
		}
	}
}
