// The data store dialog (ibagn.ShowPanel) hands each page the tree node's data (ibagr) through its panel
// interface ibagl/iomeg: the level pages name that data and interface otherwise. LevelConfigData (the
// file level's I/O configuration, level and file settings) and DBLevelsControlValue (a data base level
// and the configuration holding it) are ibagr; the pages' LevelChanged/SetControlValue, LevelGui2Config/
// GetControlValue and EnableControls/ControlEditLockState are iomax, iomay and ibaby.
global using LevelConfigData = ibagr;
global using DBLevelsControlValue = ibagr;
global using LinkedInfo = ibagr;                    // the info fields page: Fileconf, Group, Tree, Archiver
global using UpdateParam = ibagr;                   // the data base level's mode page: Config, Dbtle, Mindsphere
global using TimeLevelsCtrlInitArguments = ibagr;   // the MQTT level page: tl (its level), cfg
// The data base level page's editors of the SQL Server, MySQL and Oracle connection are the pages ibaha, ibahb and
// ibahc (their designer names them DBSqlConfigCtrl, DBMySqlConfigCtrl and DBOracleConfigCtrl): SetControlValue hands
// them the level.
global using DBSqlConfigCtrl = ibaha;
global using DBMySqlConfigCtrl = ibahb;
global using DBOracleConfigCtrl = ibahc;

using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

// The file level's Files page reads it as IToClientData: the file settings, the level (recording
// unconditionally when it starts without trigger) and the I/O configuration.
public partial class ibagr : qualelia.IToClientData
{
    public ArchiverFileConfiguration Configuration => ibad;
    public bool Unconditional => ibac != null && ibac.UnconditionalStart;
    public CIoConfig DefaultSignals => amk;
    public CIoConfig Cfg => amk;
    public ArchiverLevelConfiguration Level => ibac;
    public ArchiverFileConfiguration File => ibad;
    public DBLevelConfiguration LevelConfig => ibah;
    public ArchiverConfiguration LevelConfigs => ibab;
    public CIoConfig Config => amk;
    public ArchiverFileConfiguration Fileconf => ibad;
    public ArchiverLevelConfiguration Group => ibac;
    public CIoConfig Tree => amk;
    /// <summary>The info fields are edited in the data store (archiver) dialog, whose timing of them is fixed.</summary>
    public bool Archiver => true;
    /// <summary>A data base level's node (a MindSphere level is one too, but its page takes it as Mindsphere).</summary>
    public DBLevelConfiguration Dbtle => ibai == null ? ibah : null;
    public MindSphereLevelConfiguration Mindsphere => ibai;
    public object tl => ibal;
    public ArchiverConfiguration cfg => ibab;
}

partial class ibaha : cytaRio.qualelia.PdaServer.IPSEdit
{
    public void SetControlValue(object o) => iomax(o);
    public void GetControlValue() => iomay();
    public void ControlEditLockState() => ibaby();
}

partial class ibahb : cytaRio.qualelia.PdaServer.IPSEdit
{
    public void SetControlValue(object o) => iomax(o);
    public void GetControlValue() => iomay();
    public void ControlEditLockState() => ibaby();
}

partial class ibahc : cytaRio.qualelia.PdaServer.IPSEdit
{
    public void SetControlValue(object o) => iomax(o);
    public void GetControlValue() => iomay();
    public void ControlEditLockState() => ibaby();
}

namespace cytaRio.Client.Controls.ArchiverConfig
{
    partial class ArchiverLevelCtrl : ibagl
    {
        void iomeg.iomax(object data) => LevelChanged(data);
        void iomeg.iomay() => LevelGui2Config();
        void ibagl.ibaby() => EnableControls();
    }

    partial class ArchiverLevelAdvanced : ibagl
    {
        void iomeg.iomax(object data) => LevelChanged(data);
        void iomeg.iomay() => LevelGui2Config();
        void ibagl.ibaby() => EnableControls();
    }

    partial class ArchiverLevelCleanup : ibagl
    {
        void iomeg.iomax(object data) => LevelChanged(data);
        void iomeg.iomay() => LevelGui2Config();
        void ibagl.ibaby() => EnableControls();
    }
}

namespace cytaRio.Configuration.Controls.Devices
{
    partial class MqttTimeLevelCtrl : ibagl
    {
        void iomeg.iomax(object data) => SetData(data);
        void iomeg.iomay() => StoreData();
        void ibagl.ibaby() => Reset();
    }
}

namespace qualelia.Client
{
    partial class MindSphereLevelCtrl : ibagl
    {
        void iomeg.iomax(object data) => LoadData(new DbLevelNodeData(((ibagr)data).ibab, ((ibagr)data).ibai));
        void iomeg.iomay() => SaveData();
        void ibagl.ibaby() => UpdateLockState();
    }
}

namespace cytaRio.Gui.Archiver
{
    partial class DBTimeLevelModeCtrl : ibagl
    {
        void iomeg.iomax(object data) => OnUpdateIoConfig(data);
        void iomeg.iomay() => OnGetIoConfig();
        void ibagl.ibaby() => OnUpdateDbConfig();
    }
}

namespace qualelia.Client.Admin
{
    partial class ArchiverLevelFilesCtrl : ibagl
    {
        void iomeg.iomax(object data) => AddToDialog(data);
        void iomeg.iomay() => GetSettings();
        void ibagl.ibaby() => ToggleFireability();
    }
}

// The pages that take their data in a wrapper of their own get it made from the node data.
namespace qualelia.Client
{
    partial class qualeliaKafkaTimeTopicsCtrl : ibagl
    {
        void iomeg.iomax(object data) => LoadConfiguration(new qualeliaCommonConfigurationProxyItem(((ibagr)data).ibaj));
        void iomeg.iomay() => SaveConfiguration();
        void ibagl.ibaby() => UpdateLockState();
    }

    partial class MqttTimeTopicsCtrl : ibagl
    {
        void iomeg.iomax(object data) => SetObject(new MqttLevelItem(((ibagr)data).ibal));
        void iomeg.iomay() => GetObject();
        void ibagl.ibaby() => UpdateEnabledState();
    }

    partial class HDArchiverLevelCtrl : ibagl
    {
        void iomeg.iomax(object data) => RefreshData(new HDArchiverLevelTreeData(((ibagr)data).ibab, ((ibagr)data).ibaf));
        void iomeg.iomay() => SaveDataToMemory();
        void ibagl.ibaby() => SetLayoutEnabled();
    }
}

namespace qualelia.Server.GUI.Config
{
    partial class ArchiverQDRLevelCtrl : ibagl
    {
        void iomeg.iomax(object data) => Set(new ArchiverMfcConfigCtrl.Data(((ibagr)data).ibab));
        void iomeg.iomay() => Get();
        void ibagl.ibaby() => UpdateGuiLock();
    }
}

namespace qualelia.UI
{
    partial class ArchiverImageTriggersCtrl : ibagl
    {
        void iomeg.iomax(object data) => LoadData(new ArchiverLevelData(((ibagr)data).amk, ((ibagr)data).ibac));
        void iomeg.iomay() => SaveData();
        void ibagl.ibaby() => LockControls();
    }
}

namespace cytaRio.qualelia.PdaServer
{
    partial class DBTimeLevelCtrl : ibagl
    {
        void iomeg.iomax(object data) => SetControlValue(data);
        void iomeg.iomay() => GetControlValue();
        void ibagl.ibaby() => ControlEditLockState();
    }
}
