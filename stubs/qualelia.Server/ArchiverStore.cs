// Stand-in for the acquisition server's archiver (data store) configuration: it holds the configuration
// last applied to it, kept in a file beside the stand-in and read at its start, validates a new one (a data
// base level must reach its data base; levels need unique names) and answers the data base questions of the
// client's level editors (tables, data bases) through part 012. It records nothing: every level is reported
// without a licence, because the stand-in refuses every licence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using qualelia.DBCloud;
using qualelia.DBCloud.Commands;
using qualelia.Server.Archiver;
using qualelia.Utility;

namespace qualelia.Server.Host
{
	public class ArchiverStore
	{
		static ArchiverStore s_instance;

		readonly ServerState m_state;
		readonly string m_path;
		readonly object m_lock = new object();
		ArchiverConfiguration m_config;
		object m_editor;

		ArchiverStore(ServerState state, string path)
		{
			m_state = state;
			m_path = path;
			DBLevelConfiguration.ProvideDbLevelConfigurationService(new DbConfigurationService());
			// the passwords of the configuration travel and are kept encoded as the client decodes them
			CryptBase64.Install();
			try
			{
				if (File.Exists(path))
					m_config = ArchiverConfiguration.LoadFromXml(path);
			}
			catch (Exception ex)
			{
				state.Log("Archiver configuration " + path + " not read: " + ex.Message, qualeliaMessageType.Error);
			}
			if (m_config == null)
				m_config = new ArchiverConfiguration(state.IoConfig);
		}

		/// <summary>The archiver of the server: its configuration file lies beside the stand-in.</summary>
		public static ArchiverStore Get(ServerState state)
		{
			lock (typeof(ArchiverStore))
			{
				if (s_instance == null)
					s_instance = new ArchiverStore(state, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "qualelia.Server.Archiver.xml"));
				return s_instance;
			}
		}

		public ArchiverConfiguration Configuration
		{
			get { lock (m_lock) return m_config; }
		}

		/// <summary>Checks a configuration as applying it would; reports each message to the callback.</summary>
		public bool Validate(ArchiverConfiguration config, IValidateCallback callback)
		{
			var messages = new List<ValidationMessage>();
			var names = new HashSet<string>();
			foreach (IArchiverLevelConfiguration level in config.EnumerateArchiverLevels())
			{
				string name = level.Name;
				if (string.IsNullOrWhiteSpace(name))
					messages.Add(new ValidationMessage(0, qualeliaMessageType.Error, "A data store has no name.", 0));
				else if (!names.Add(name))
					messages.Add(new ValidationMessage(0, qualeliaMessageType.Error, string.Format("Two data stores are named \"{0}\".", name), 0));
			}
			foreach (DBLevelConfiguration level in config.DBLevels ?? new List<DBLevelConfiguration>())
			{
				if (!level.Active)
					continue;
				string error = TestConnection(level.CreateConnectArgs(), out _, out _);
				if (error != null)
					messages.Add(new ValidationMessage(0, qualeliaMessageType.Error, string.Format("{0}: the data base at {1} does not answer: {2}", level.Name, level.DbAddress, error), 0));
				else
					messages.Add(new ValidationMessage(0, qualeliaMessageType.Info, string.Format("{0}: the data base at {1} answers.", level.Name, level.DbAddress), 0));
			}
			foreach (IArchiverLevelConfiguration level in config.EnumerateArchiverLevels())
				messages.Add(new ValidationMessage(0, qualeliaMessageType.Warning, string.Format("{0}: no data store licence, the level records nothing.", level.Name), 0));
			if (messages.Count > 0)
				callback?.Report(messages.ToArray());
			return !messages.Any(m => m.type == qualeliaMessageType.Error);
		}

		/// <summary>Validates the configuration; when it holds no error, it becomes the server's and is saved.</summary>
		public bool Apply(ref ArchiverConfiguration config, IValidateCallback callback, string initiator)
		{
			if (!Validate(config, callback))
				return false;
			lock (m_lock)
			{
				m_config = config;
				// written beside and moved over the old file, so a failed save leaves the last one whole
				string written = m_path + ".new";
				try
				{
					config.SaveToXml(written);
					File.Delete(m_path);
					File.Move(written, m_path);
				}
				catch (Exception ex)
				{
					File.Delete(written);
					m_state.Log("Archiver configuration not saved to " + m_path + ": " + ex.Message, qualeliaMessageType.Warning);
				}
			}
			m_state.Log("Archiver configuration applied by " + initiator, qualeliaMessageType.Info);
			m_state.NotifyArchiverConfigChanged(initiator);
			return true;
		}

		/// <summary>Only one archiver (client) edits at a time.</summary>
		public bool StartEditing(object editor, out string errorMsg)
		{
			lock (m_lock)
			{
				errorMsg = null;
				if (m_editor != null && m_editor != editor)
				{
					errorMsg = "Another client edits the data store configuration.";
					return false;
				}
				m_editor = editor;
				return true;
			}
		}

		public void StopEditing(object editor)
		{
			lock (m_lock)
			{
				if (m_editor == editor)
					m_editor = null;
			}
		}

		/// <summary>The file, HD and data base levels of the configuration, none of them recording.</summary>
		public void FillStatus(ArchStatus status)
		{
			ArchiverConfiguration config = Configuration;
			status.Levels = (config.Levels ?? new ArchiverLevelConfiguration[0]).Select(level => new ArchiverLevelStatus
			{
				Name = level.Name,
				Active = level.Active,
				UnconditionalStart = level.UnconditionalStart,
				UnconditionalStop = level.UnconditionalStop,
				Files = new ArchiverFileStatus[0],
			}).ToArray();
			status.HDLevels = (config.HDLevels ?? new List<HDArchiverLevelConfiguration>()).Select(level => new HDArchiverLevelStatus
			{
				Name = level.Name,
				Active = level.Active,
			}).ToArray();
			status.DBLevels = (config.DBLevels ?? new List<DBLevelConfiguration>()).Select(level => new DBArchiverLevelStatus
			{
				Name = level.Name,
				Active = level.Active,
				DataStoreType = level.StoreType,
				DbType = level.DbType,
				DbAddress = level.DbAddress,
				DbTable = (level as DBTimeLevelConfiguration)?.TableName,
				RecordingStatus = ArchiverFileStatusEnum.Stopped,
				ErrorMsg = "No data store licence",
			}).ToArray();
		}

		/// <summary>Answers the diagnose commands of the level editors that reach a data base.</summary>
		public object DoCommand(ArchiverDiagCommandType command, object args)
		{
			switch (command)
			{
				case ArchiverDiagCommandType.HasNonAutoUpdateDataStores:
					return false;
				case ArchiverDiagCommandType.GetDBTables:
				{
					string error = TestConnection(args as DBConnectArgs, out List<string> tables, out string version);
					if (error != null)
						return new DBTablesList(error);
					return new DBTablesList { TableNames = tables, ServerVersion = version };
				}
				case ArchiverDiagCommandType.GetManualTriggerServers:
					// the file levels a client may start and stop by hand: those not started or stopped unconditionally
					return (Configuration.Levels ?? new ArchiverLevelConfiguration[0]).Select((level, index) => new ArchiverManualTriggerDiag(level.Name)
					{
						AllowStart = !level.UnconditionalStart,
						AllowStop = !level.UnconditionalStop,
						LevelIndex = index,
					}).ToList();
				case ArchiverDiagCommandType.GetKafkaLibraryVersion:
					// the Kafka level page shows the server's Kafka client library: the stand-in has none
					return null;
				case ArchiverDiagCommandType.GetOsUserDomain:
					// the Oracle level page shows the domain of the server's OS user (for OS authentication)
					return Environment.UserDomainName;
				case ArchiverDiagCommandType.DiscoverSqlDatabases:
					return args is DiscoverDatabaseRequest request ? DB.DiscoverDatabases(request) : new string[0];
				default:
					throw new NotSupportedException(string.Format("The stand-in server does not answer the archiver command {0}.", command));
			}
		}

		static string TestConnection(DBConnectArgs args, out List<string> tables, out string version)
		{
			tables = null;
			version = null;
			if (args == null)
				return "No connection given.";
			try
			{
				DB db = DB.CreateDB(args.DbType == DBType.MariaDb ? DBType.MySql : args.DbType);
				try
				{
					db.Connect(args.ConnectionString, args.ConnectionTimeout);
					tables = db.GetTables();
					version = db.GetServerVersion();
				}
				finally
				{
					db.Disconnect();
				}
				return null;
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}
	}

	public partial class ArchiverObject : IArchiverCompressedXml
	{
		ArchiverStore Store
		{
			get { return ArchiverStore.Get(m_state); }
		}

		public bool SetNewArchiverConfiguration(ref ArchiverConfiguration newConfig, IValidateCallback callback)
		{
			return Store.Apply(ref newConfig, callback, m_state.ServerName);
		}

		public bool ValidateArchiverConfiguration(ref ArchiverConfiguration newConfig, IValidateCallback callback)
		{
			return Store.Validate(newConfig, callback);
		}

		public CompressedXml GetArchiverConfigXmlCompressed()
		{
			return Store.Configuration.Compress();
		}

		public bool SetNewArchiverConfigCompressed(ref CompressedXml newConfig, IValidateCallback callback)
		{
			ArchiverConfiguration config = ArchiverConfiguration.Uncompress(newConfig);
			bool applied = SetNewArchiverConfiguration(ref config, callback);
			newConfig = Store.Configuration.Compress();
			return applied;
		}

		public bool StartEditing(out string errorMsg)
		{
			return Store.StartEditing(this, out errorMsg);
		}

		public void StopEditing()
		{
			Store.StopEditing(this);
		}

		public object DoCommandEx(ArchiverDiagCommandType command, object commandArgs)
		{
			return Store.DoCommand(command, commandArgs);
		}

		public IArchiverDiagnoseProvider CreateDiagnoseProvider()
		{
			return new ArchiverDiagnose(Store);
		}

		public void DeleteDiagnoseProvider()
		{
		}
	}

	/// <summary>The archiver's diagnose provider: no performance requests are answered, the commands are.</summary>
	public class ArchiverDiagnose : MarshalByRefObject, IArchiverDiagnoseProvider
	{
		readonly ArchiverStore m_store;

		public ArchiverDiagnose(ArchiverStore store)
		{
			m_store = store;
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void ClearRequests() { }
		public int SetRequests(ArchiverDiagnoseRequest[] requests, int updateTime) { return 0; }
		public void Advise(IArchiverDiagnoseEventHandler eventHandler) { }
		public void Unadvise(IArchiverDiagnoseEventHandler eventHandler) { }

		public object DoCommandEx(ArchiverDiagCommandType command, object commandArgs)
		{
			return m_store.DoCommand(command, commandArgs);
		}
	}
}
