using System;
using System.Globalization;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace qualelia
{
	/// <summary>Marks an archiver level page whose editors follow the level's Locked flag (each page has its own lock method).</summary>
	public interface ILockableControl
	{
	}

	/// <summary>Level page of the archiver configuration: Set loads the page data, Get writes the edits back.</summary>
	public interface IBaseControl
	{
		void Set(object data);
		void Get();
	}

	/// <summary>Level page whose Active check box can be toggled from the level list.</summary>
	public interface IActiveToggle
	{
		void ToggleActive();
	}

	/// <summary>Level configuration page of the archiver dialog.</summary>
	public interface IArchiverLevelConfUserControl
	{
		void LockVisuals();
	}

	/// <summary>Page that stores its level setup (buffer sizes) into the level.</summary>
	public interface ILevelSetupControl
	{
		void AdjustLevelSetupData();
	}

	/// <summary>Settings page of a level: loads its data object and saves the edits.</summary>
	public interface ISettingsControl
	{
		void LoadData(object a);
		void SaveData();
	}

	/// <summary>Owner of the image trigger editor: whether its server is connected, and the tree text of the trigger being renamed.</summary>
	public interface IImageTriggerOwner
	{
		bool IsConnected { get; }
		void UpdateTriggerName(string name);
	}

	/// <summary>What the image server page asks its owner: the server connection, the login kind and the recorder of a camera server.</summary>
	public interface garreNixSettings
	{
		PdaServerConnection ServerConnection { get; }
		bool UsesADCredentials { get; }
		string GetTriggerRecorderName(ImageTriggerServerConfig config);
	}

	/// <summary>Data handed to a level settings page: the I/O configuration and the level shown.</summary>
	public class ArchiverLevelData
	{
		public CIoConfig IoConfig;
		public ArchiverLevelConfiguration LevelConfig;

		public ArchiverLevelData(CIoConfig ioConfig, ArchiverLevelConfiguration levelConfig)
		{
			IoConfig = ioConfig;
			LevelConfig = levelConfig;
		}
	}

	/// <summary>The archiver configuration pages (QDR level and others) are filled from its Data.</summary>
	public class ArchiverMfcConfigCtrl : UserControl
	{
		/// <summary>Page data: the archiver configuration being edited.</summary>
		public class Data
		{
			public ArchiverConfiguration config;

			public Data(ArchiverConfiguration config)
			{
				this.config = config;
			}
		}
	}

	/// <summary>
	/// A level of the history server dialog; only the configuration of its kind is set
	/// (flex, conditional, HD, MQTT or a plain level).
	/// </summary>
	public class ArchLevelType
	{
		public IArchiverLevelWithBufferConfiguration ArchiveConfFlex;
		public IArchiverLevelWithBufferConfiguration ArchiveConfCond;
		public HDArchiverLevelConfiguration ArchiveConfHd;
		public MqttLevelConfiguration ArchiveConfMqtt;
		public IArchiverLevelConfiguration ArchiveConf;
	}

	/// <summary>
	/// Level setup page of the history server: the FIFO size of the level's buffer. Subclasses say
	/// which server manager and owner form the page works with.
	/// </summary>
	public abstract class DlgHistoryServerLevel : UserControl
	{
		protected NumericUpDown FifoSizeUpDown;

		protected DlgHistoryServerLevel()
		{
			FifoSizeUpDown = new NumericUpDown { Minimum = 1, Maximum = 1000000, Value = 1000, Dock = DockStyle.Top };
			Label label = new Label { Text = "FIFO size", Dock = DockStyle.Top, AutoSize = true };
			Controls.Add(FifoSizeUpDown);
			Controls.Add(label);
		}

		protected abstract IPdaServerManager2 GetPdaServerManager();
		protected abstract Form GetOwnerForm();

		/// <summary>Takes over a value still being typed in the spinner before the setup is stored.</summary>
		public virtual void AdjustLevelSetupData()
		{
			FifoSizeUpDown.Validate();
		}
	}

	/// <summary>
	/// Week number of a time as year * 100 + week (e.g. 202431), by the given week rule and first
	/// day of week; a day starts at the given offset after midnight, so earlier times count to
	/// the day before.
	/// </summary>
	public class WeekCalculator
	{
		private readonly CalendarWeekRule rule;
		private readonly DayOfWeek firstDay;
		private readonly TimeSpan startOfDay;

		public WeekCalculator(CalendarWeekRule rule, DayOfWeek firstDay, TimeSpan startOfDay)
		{
			this.rule = rule;
			this.firstDay = firstDay;
			this.startOfDay = startOfDay;
		}

		public int GetWeek(DateTime time)
		{
			DateTime day = (time - startOfDay).Date;
			Calendar calendar = CultureInfo.InvariantCulture.Calendar;
			int week = calendar.GetWeekOfYear(day, rule, firstDay);
			int year = day.Year;
			// Days early in January may belong to the last week of the year before, days late in
			// December to week 1 of the next year.
			if (week >= 52 && day.Month == 1)
				year--;
			else if (week == 1 && day.Month == 12)
				year++;
			return year * 100 + week;
		}
	}

	/// <summary>The client's connection to a server as the archiver file pages use it: its name, state and archiver.</summary>
	public class PdaServerConnection
	{
		private readonly ibaau connection;

		public PdaServerConnection(ibaau connection)
		{
			this.connection = connection;
		}

		public string ServerName { get { return connection.ServerName; } }

		/// <summary>The archiver of the server (paths, shares).</summary>
		public IArchiver Manager { get { return connection.Archiver; } }

		public bool IsDisconnected()
		{
			return !connection.Connected;
		}
	}
}
