// Names the client's files use for classes the tree already holds under another name (rule 1).
// Aliases only, no copies. Where the callers use obfuscated member names the readable class lacks,
// the gap is listed next to the alias.
global using ibaev = cytaRio.Client.View.ModuleIdProvider;                  // IModuleIdProvider, (ClientInstanceControl)
global using ibaeq = cytaRio.Client.View.InspectraProtectedSaveAndLoad;     // IProtectedSaveAndLoad
global using ibabf = cytaRio.ManageLayoutsForm;                             // (layout collection, current layout)
global using ibahp = cytaRio.ArchiverMLCtrl;                                // ML page, (ibaho page); ibad() from ibahk
global using DBMySqlConfigCtrl = ibahb;                                     // ibahb names itself "DBMySqlConfigCtrl"
global using ibain = qualelia.Client.Archiver.DatastoreWizard;              // (types, ds, maxDs, lite, maxLite); callers' ibaa = SelectedType
global using ibaaa = qualelia.Client.SelectUsersForm;                       // (title, prompt, operation); ibaa(list,sel) = SetUserPda, ibab(list,sel) = SetUserHd, ibab = HasHd
global using ibajg = qualeliaHd.Gui.Controls.Level_Configuration.MLWizard;  // (QdrLevelConfiguration); ibaa = Amount / ReferrenceML, ibab = a bool choice
global using ibahw = cytaRio.qualelia.PdaServer.DBTimeLevelCtrl;            // "DBTimeLevel" panel; static ibaa(config, owner) = CheckTable
global using ibaaz = qualelia.qualeliaLayoutCollection;                     // file qualelia/ibaaz.cs
global using ibaay = qualelia.Data.qualeliaLayout;                          // ibaa(e, i, n) = DrawLayouts, ibab() = Clone
// The readable files of the client (ClientInstanceControl.2.cs, PdaVectorChannelInfo.cs) name the
// server connection and its event arguments so; ibaau lacks their readable member names (see report).
global using PdaClient = ibaau;
global using ClientEventArgs = ibaam;                                       // (connection); Client = ibaa
global using CantHaveClientLicenseArgs = ibaaq;                             // no client licence left on the server
global using ibadj = qualelia.Client.View.MessageBoxForm;                   // (message, title, icon, buttons)
global using FolderShareProps = ArchiverLevelShareDlg;                     // shares dialog; callers' GetResult() = GetShares()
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
