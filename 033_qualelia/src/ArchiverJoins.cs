// Names the client's join files gave to classes of the data store (archiver) pages, and the pieces of
// the client's missing classes that use those pages.

// The data store dialog (ibagn) builds its panels through ibagq.cs; each panel below is the
// readable class of the same page (same cache key / constructor / panel interfaces).
global using ibahp = cytaRio.ArchiverMLCtrl;                                // ML page, (ibaho page); ibad() from ibahk
global using ibain = qualelia.Client.Archiver.DatastoreWizard;              // (types, ds, maxDs, lite, maxLite); callers' ibaa = SelectedType
global using ibajg = qualeliaHd.Gui.Controls.Level_Configuration.MLWizard;  // (QdrLevelConfiguration); ibaa = Amount / ReferrenceML, ibab = a bool choice
global using ibahw = cytaRio.qualelia.PdaServer.DBTimeLevelCtrl;            // "DBTimeLevel" panel; static ibaa(config, owner) = CheckTable
global using ibaht = qualelia.Controls.ArchiverTriggerPoolCtrl;                 // "TriggerPool"
global using ibahh = qualelia.Controls.ArchiverLevelModeCtrl;                   // "Mode"
global using ibahm = qualelia.ArchiverLevelTechnostring;                        // "TechnoFields"
global using ibahu = qualelia.Client.Properties.ArchiverVideoTriggersCtrl;      // "Video"
global using ibahi = ArchiverLevelPost;                                         // "PostProc"
global using ibahn = cytaRio.ArchiverMeasuringLocationsCtrl;                    // "MeasuringLocations" (ibaa = help engine)
global using ibags = qualelia.UI.ArchiverImageTriggersCtrl;                     // "Image"
global using ibagw = qualelia.Client.Admin.ArchiverLevelFilesCtrl;              // "Files" (static ibaa = removeInvalidFilenameChars)
global using ibahe = cytaRio.Gui.Archiver.DBTimeLevelModeCtrl;                  // "DBTimeLevelModeCtrl"
global using ibaja = qualelia.Client.MindSphereLevelCtrl;                       // "MindSphereLevelCtrl"
global using ibaiq = qualelia.Client.HDArchiverLevelCtrl;                       // "HDLevel", (IHdReader)
global using ibahz = cytaRio.HDEventsCtrl2;                                     // HD events, (CIoConfig, IHdReader)
global using ibaij = qualelia.Client.qualeliaKafkaTimeTopicsCtrl;               // Kafka time topics
global using ibajj = qualelia.Client.MqttTimeTopicsCtrl;                        // MQTT topics
global using ibajh = cytaRio.Configuration.Controls.Devices.MqttTimeLevelCtrl;  // MQTT level
global using ibagv = cytaRio.Client.Controls.ArchiverConfig.ArchiverLevelCtrl;  // "Level"
global using ibagt = cytaRio.Client.Controls.ArchiverConfig.ArchiverLevelAdvanced; // "Advanced"
global using ibagu = cytaRio.Client.Controls.ArchiverConfig.ArchiverLevelCleanup;  // "Cleanup"
global using ibahs = qualelia.Server.GUI.Config.ArchiverQDRLevelCtrl;           // "QDRLevel"
// ML property pages handed to ibahp, one per ML type (ibagq.cs TreeItemDataML).
global using ibajb = qualelia.View.MLOffsetProperties;
global using ibajc = qualelia.View.MLPreWelderProperties;
global using ibajd = qualelia.View.MLReversingProperties;
global using ibaje = DeviceTasks.LevelConfiguration.MLDividingPreProperties;
global using ibajf = DeviceTasks.LevelConfiguration.MLStandardProperties;
// Kafka time level (ibaih) sub panels.
global using ibagj = qualelia.KafkaSSLSettingsCtrl;
global using ibaic = qualelia.KafkaEventHubSettingsCtrl;
// The HD event trigger editor (qualelia/HDEventTriggerCtrl.cs) on the HD events page (ibaia).
global using TriggeringControl = qualelia.HDEventTriggerCtrl;

global using ibahr = qualelia.Controls.ibahr;                                   // "Profiles"
global using ibaia = qualelia.Client.View.ibaia;                                // HD diagnostics
// The data store tree's node items: the readable classes of qualelia/Client/ibagq.cs, in the same
// order (the tree builds them in ibagn.BuildTree). The dialog calls them with ibaa = Data,
// ibbn() = CreateControl, ibbo(ref ibajp) = GetOfflineVisibility, ibbp() = GetHelpFile,
// ibbq() = GetState, ibal = LevelType.
global using ibajq = qualelia.Client.TreeItemData;
global using ibajr = qualelia.Client.TreeItemDataLevel;
global using ibajs = qualelia.Client.TreeItemDataMode;
global using ibajt = qualelia.Client.TreeItemDataTriggerPool;
global using ibaju = qualelia.Client.TreeItemDataAdvanced;
global using ibajv = qualelia.Client.TreeItemDataSignals;
global using ibajw = qualelia.Client.TreeItemDataBuffer;
global using ibajx = qualelia.Client.TreeItemDataHDTimeSignals;
global using ibajy = qualelia.Client.TreeItemDataVideo;
global using ibajz = qualelia.Client.TreeItemDataImage;
global using ibaka = qualelia.Client.TreeItemDataFiles;
global using ibakb = qualelia.Client.TreeItemDataStopPrevention;
global using ibakc = qualelia.Client.TreeItemDataProfiles;
global using ibakd = qualelia.Client.TreeItemDataTechnoFields;
global using ibake = qualelia.Client.TreeItemDataCleanup;
global using ibakf = qualelia.Client.TreeItemDataPostProc;
global using ibakg = qualelia.Client.TreeItemDataQDRLevel;
global using ibakh = qualelia.Client.TreeItemDataMeasuringLocations;
global using ibaki = qualelia.Client.TreeItemDataML;
global using ibakj = qualelia.Client.TreeItemDataProductFile;
global using ibakk = qualelia.Client.TreeItemDataHDLevel;
global using ibakl = qualelia.Client.TreeItemDataHDEvents;
global using ibakm = qualelia.Client.TreeItemDataHDLength;
global using ibakn = qualelia.Client.TreeItemDataHDLengthLevelSignals;
global using ibako = qualelia.Client.TreeItemDataDiag;
global using ibakp = qualelia.Client.TreeItemDataCertificates;
global using ibakq = qualelia.Client.TreeItemDataPerformance;
global using ibakr = qualelia.Client.TreeItemDataDBLevelBase;
global using ibaks = qualelia.Client.TreeItemDataDBTimeLevel;
global using ibakt = qualelia.Client.TreeItemDataDBTimeLevelMode;
global using ibaku = qualelia.Client.TreeItemDataDBTimeSignals;
global using ibakv = qualelia.Client.TreeItemDataKafkaLevelBase;
global using ibakw = qualelia.Client.TreeItemDataKafkaTimeLevel;
global using ibakx = qualelia.Client.TreeItemDataKafkaTimeTopics;
global using ibaky = qualelia.Client.TreeItemDataKafkaTimeTopic;
global using ibakz = qualelia.Client.TreeItemDataKafkaTimeLevelMode;
global using ibala = qualelia.Client.TreeItemDataMindSphereLevel;
global using ibalb = qualelia.Client.TreeItemDataMindSphereSignals;
global using ibalc = qualelia.Client.TreeItemDataMqttLevel;
global using ibald = qualelia.Client.TreeItemDataMqttTopics;
global using ibale = qualelia.Client.TreeItemDataMqttTopic;
global using ibalf = qualelia.Client.TreeItemDataMqttLevelMode;

namespace eldeRo
{
    /// <summary>
    /// The tree view that shows the image trigger panel: the panel renames (UpdateNodeText) and
    /// re-keys (UpdateNodeKey) the selected trigger node. The image trigger page of the data store
    /// settings is such a view.
    /// </summary>
    public abstract class ArchiverConfigView
    {
        public abstract void UpdateNodeText(string text);

        public abstract void UpdateNodeKey(string key);

        public static implicit operator ArchiverConfigView(qualelia.UI.ArchiverImageTriggersCtrl page)
        {
            return page == null ? null : new ImageTriggersPageView(page);
        }

        /// <summary>The image trigger page: its node text is the trigger name, its key the trigger id.</summary>
        private sealed class ImageTriggersPageView : ArchiverConfigView
        {
            private readonly qualelia.UI.ArchiverImageTriggersCtrl page;

            public ImageTriggersPageView(qualelia.UI.ArchiverImageTriggersCtrl page)
            {
                this.page = page;
            }

            public override void UpdateNodeText(string text)
            {
                page.UpdateTriggerName(text);
            }

            public override void UpdateNodeKey(string key)
            {
                page.ReselectTrigger(key);
            }
        }
    }
}

// The MQTT level page of the server settings: only the user management's server settings
// (UserManagementFormManager.cs) open it, and its certificate source is MqttLevel.cs.
namespace qualelia.Client
{
	using System.Windows.Forms;
	using global::qualelia.Server.Archiver;

	/// <summary>
	/// The MQTT level page of the server settings (opened through ServerSettingsForm.EditLevel for a
	/// level whose certificate needs attention): the level's SSL use and its broker and login
	/// certificates. The certificate boxes write the chosen thumbprint into the level at once.
	/// </summary>
	public class MQTTLevelSettingControl : UserControl
	{
		readonly CheckBox ckUseSSL = new CheckBox { AutoSize = true };
		readonly CertificateComboBox cbSslCert;
		readonly CertificateComboBox cbLoginCert;
		MqttLevelConfiguration level;

		public MQTTLevelSettingControl()
		{
			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			ckUseSSL.Text = ibalm.ibaa("MqttUseSSL");
			table.Controls.Add(ckUseSSL, 0, 0);
			table.SetColumnSpan(ckUseSSL, 2);
			ComboBox sslPlaceholder = new ComboBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
			ComboBox loginPlaceholder = new ComboBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
			table.Controls.Add(new Label { Text = ibalm.ibaa("MqttSSLCertificate"), AutoSize = true }, 0, 1);
			table.Controls.Add(sslPlaceholder, 1, 1);
			table.Controls.Add(new Label { Text = ibalm.ibaa("MqttLoginCertificate"), AutoSize = true }, 0, 2);
			table.Controls.Add(loginPlaceholder, 1, 2);
			Controls.Add(table);
			cbSslCert = CertificateComboBox.ReplaceComboBox(sslPlaceholder, "-SSL");
			cbLoginCert = CertificateComboBox.ReplaceComboBox(loginPlaceholder, "-Login");
			ckUseSSL.CheckedChanged += (s, e) =>
			{
				if (level != null && !level.Locked)
					level.Settings.UseSSL = ckUseSSL.Checked;
				cbSslCert.Enabled = ckUseSSL.Checked && level != null && !level.Locked;
			};
		}

		public MqttLevelConfiguration MqttLevel
		{
			get { return level; }
			set
			{
				level = null;
				cbSslCert.Unbind();
				cbLoginCert.Unbind();
				Enabled = value != null && !value.Locked;
				if (value == null)
					return;
				ckUseSSL.Checked = value.Settings.UseSSL;
				level = value;
				var source = new cytaRio.Configuration.Controls.Devices.ServerCertificateSource();
				cbSslCert.Bind(source, value.Settings.SSLCert);
				cbLoginCert.Bind(source, value.Settings.LoginCert);
				cbSslCert.Enabled = ckUseSSL.Checked && !value.Locked;
			}
		}
	}
}

// The signal boxes of the ML property pages and the data store level pages.
namespace cytaRio.Shared.Gui.Controls.LevelConfiguration
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Crownwood.DotNetMagic.Controls;
	using global::qualelia;
	using global::qualelia.IoConfiguration;
	using global::qualelia.View.Utility;
	using global::cytaRio.Shared.Gui.Controls.Tree;

    /// <summary>
    /// Signal box of the measuring location pages. Value is the chosen signal id (the base's text
    /// is still reachable as CustomCombo.Value); Tree is the page's signal tree, whose configuration
    /// the box lists.
    /// </summary>
    public class SignalSelector : cytaRio.Gui.SignalComboBase
    {
        private CSignalTreeEx tree;

        public static SignalSelector Create(Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText)
        {
            return Replace(new SignalSelector(), placeholder, filter, addUnassigned, unassignedText, 53);
        }

        public new SignalId Value
        {
            get { return CurrentId; }
            set { CurrentId = value; }
        }

        public CSignalTreeEx Tree
        {
            get { return tree; }
            set
            {
                tree = value;
                CurrentConfig = value?.Config;
            }
        }

        /// <summary>A fixed entry; the style is the index of its image in the signal tree images.</summary>
        public void Add(ulong compactNr, string text, StyleId style)
        {
            AddSpecialNode(compactNr, text, Convert.ToInt32(style));
        }
    }
}

namespace cytaRio.Shared.GuiTools
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Crownwood.DotNetMagic.Controls;
	using global::qualelia;
	using global::qualelia.IoConfiguration;
	using global::qualelia.View.Utility;
	using global::cytaRio.Shared.Gui.Controls.Tree;

    /// <summary>
    /// Puts a signal box (signal tree drop-down) in the place of a designer combo box and gives
    /// access to its configuration (Sigconfig) and chosen signal (Id).
    /// </summary>
    public class TreeHelper
    {
        private readonly cytaRio.Gui.SignalCombo combo;

        public TreeHelper(ComboBox placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText, Icons unassignedIcon)
        {
            combo = cytaRio.Gui.SignalCombo.Create(placeholder, filter, addUnassigned, unassignedText, Convert.ToInt32(unassignedIcon));
        }

        /// <summary>A fixed entry; the icon is the index of its image in the signal tree images.</summary>
        public void AddRow(ulong compactNr, string text, Icons icon)
        {
            combo.AddSpecialNode(compactNr, text, Convert.ToInt32(icon));
        }

        public CIoConfig Sigconfig
        {
            get { return combo.IoConfig; }
            set { combo.IoConfig = value; }
        }

        public SignalId Id
        {
            get { return combo.SignalId; }
            set { combo.SignalId = value; }
        }
    }
}
