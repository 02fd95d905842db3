using System;
using System.Windows.Forms;
using qualelia.Server.Archiver;

namespace qualelia.Client
{
	/// <summary>Settings control of an archiver level: filled from the tree node's data, saved back into the level.</summary>
	public interface IArchiverConfigControl
	{
		void RefreshData(object dataSource);
		void SaveDataToMemory();
	}

	/// <summary>Archiver settings controls that enable their fields from the lock and connection state.</summary>
	public interface IArchiverConfigControl2
	{
		void SetLayoutEnabled();
	}

	/// <summary>Archiver level controls whose active switch can be toggled from outside (tree, menu).</summary>
	public interface IArchiverSwitch
	{
		void SwitchLockState();
	}

	/// <summary>Tree node data of an HD archiver level.</summary>
	public class HDArchiverLevelTreeData
	{
		public HDArchiverLevelTreeData(ArchiverConfiguration archiverData, HDArchiverLevelConfiguration level)
		{
			ArchiverData = archiverData;
			Level = level;
		}

		public ArchiverConfiguration ArchiverData { get; }
		public HDArchiverLevelConfiguration Level { get; }
	}

	/// <summary>A view of a database archiver level.</summary>
	public interface IDbLevelView
	{
		void LoadData(object config);
	}

	/// <summary>A settings control that is loaded from a configuration object and saves into it.</summary>
	public interface IConfigurationCtrl
	{
		void LoadData(object config);
		void SaveData();
	}

	/// <summary>A control that shows the diagnostics and log messages of its archiver level.</summary>
	public interface IDiagnoseInfoCtrl
	{
		void UpdateDiagnostics(IArchiverDiagnoseProvider provider);
		void OnLogMessage(string message, int level, object[] args);
	}

	/// <summary>Level controls that follow the level's lock and toggle its active state.</summary>
	public interface ILockableLevelCtrl
	{
		void UpdateLockState();
		void ToggleActive();
	}

	/// <summary>
	/// Tree node data of a database level: the level and the archiver configuration holding it. The
	/// client's database level views edit MindSphere levels (MindSphereLevelCtrl), so Level is typed so.
	/// </summary>
	public class DbLevelNodeData
	{
		public DbLevelNodeData(ArchiverConfiguration archiverConfig, MindSphereLevelConfiguration level)
		{
			ArchiverConfig = archiverConfig;
			Level = level;
		}

		public ArchiverConfiguration ArchiverConfig { get; }
		public MindSphereLevelConfiguration Level { get; }
	}

	/// <summary>An element of a level's settings: filled from an object and written back to it.</summary>
	public interface IElem
	{
		void SetObject(object obj);
		void GetObject();
	}

	/// <summary>An element that enables its fields from its object's state (e.g. the level lock).</summary>
	public interface IEnabledStateElem
	{
		void UpdateEnabledState();
	}

	/// <summary>Tree item of an MQTT level.</summary>
	public class MqttLevelItem
	{
		public MqttLevelItem(MqttLevelConfiguration level)
		{
			Level = level;
		}

		public MqttLevelConfiguration Level { get; }
	}

	/// <summary>
	/// Edits the connection security of a Kafka level (SSL and SASL settings) in the server settings;
	/// KafkaLevel loads the level into the controls.
	/// </summary>
	public class KafkaLevelSettingControl : UserControl
	{
		private readonly KafkaSSLSettingsCtrl ssl = new KafkaSSLSettingsCtrl { Dock = DockStyle.Top };
		private readonly KafkaSASLSettingsCtrl sasl = new KafkaSASLSettingsCtrl { Dock = DockStyle.Top };
		private KafkaLevelConfiguration level;

		public KafkaLevelSettingControl()
		{
			Controls.Add(sasl);
			Controls.Add(ssl);
		}

		public KafkaLevelConfiguration KafkaLevel
		{
			get { return level; }
			set
			{
				level = value;
				var security = level?.ConnectionConfig?.ClusterSecurity;
				Enabled = security != null;
				if (security == null)
					return;
				ssl.Init(security.SSLConfig);
				sasl.Init(security.SASLConfig);
			}
		}
	}
}
