/*
 * Supplies the data object behind each node of a configuration tree. Each node wraps a shared
 * controller (ibagn) and a model object (ibagr), and provides the node's editing panel, help page,
 * offline menu visibility flags, display state and level type. Panels are created on first request
 * and stored in the controller's PanelCache under a fixed key per node kind, so nodes of the same
 * kind share one panel instance. The HD events node may instead connect to an HD server on a
 * background task, return null at first, and hand its panel to the controller's ShowPanel once the
 * connection attempt finishes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using qualelia.HD.Client.Interfaces;

namespace qualelia.Client
{
    /// <summary>
    /// Base node data holding the defaults that subclasses override only where they differ: a new
    /// blank Control, unchanged offline flags, no help page, state derived from the level
    /// configuration, and level type ibago.ibaa.
    /// </summary>
    internal class TreeItemData
    {
        /// <summary>
        /// Controller shared by all nodes; subclasses use its PanelCache and other members, so it
        /// must be non-null for any override that touches it.
        /// </summary>
        protected ibagn configControl = null;
        /// <summary>
        /// Model object for this node; overrides read its sub-objects (ibab, ibac, ibaf and so on)
        /// without null checks, so each node kind relies on the matching sub-object being present.
        /// </summary>
        protected ibagr data = null;

        public ibagr Data
        {
            get { return data; }
        }

        public TreeItemData(ibagn control, ibagr m)
        {
            configControl = control;
            data = m;
        }

        /// <summary>
        /// Unlike the overrides, this returns a fresh, uncached Control on every call.
        /// </summary>
        public virtual Control CreateControl()
        {
            return new Control();
        }

        /// <summary>
        /// The flags are passed by ref so overrides can either replace the caller's value with "="
        /// or add bits with "|="; this base version leaves the incoming value as it is.
        /// </summary>
        public virtual void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
        }

        /// <summary>
        /// An empty string means the node has no help page of its own.
        /// </summary>
        public virtual string GetHelpFile()
        {
            return "";
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure wins: version incompatibility (iomc),
        /// then store-type licence, then DB-type licence (both iomd), then lock (iomb), and
        /// otherwise ioma. For example, a DB level that is both version-incompatible and unlicensed
        /// reports iomc, because the version check comes first.
        /// </summary>
        public virtual iomx GetState()
        {
            // The null-conditional makes a missing model behave like a model without a level
            // configuration.
            var levelConfig = data?.ibaa();
            if (levelConfig != null)
            {
                if (!levelConfig.IsVersionCompatible)
                    return iomx.iomc;
                if (!ibagn.Instance.IsStoreTypeLicensed(levelConfig.StoreType))
                    return iomx.iomd;
                // Only DB-level configurations get the extra database-type licence check; for
                // other levels the cast yields null and the check is skipped.
                var dbLevelConfig = levelConfig as qualelia.Server.Archiver.DBLevelConfiguration;
                if (dbLevelConfig != null && !ibagn.Instance.IsDbTypeLicensed(dbLevelConfig.DbType))
                    return iomx.iomd;
                if (levelConfig.Locked)
                    return iomx.iomb;
                return iomx.ioma;
            }
            else if (data?.ibab != null && !data.ibab.IsVersionCompatible)
            {
                return iomx.iomc;
            }
            return iomx.ioma;
        }

        public virtual ibago LevelType
        {
            get { return ibago.ibaa; }
        }
    }

    /// <summary>
    /// Node for a plain archive level; its panel, help page, offline flags and level type all
    /// differ from the base.
    /// </summary>
    internal class TreeItemDataLevel : TreeItemData
    {
        public TreeItemDataLevel(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            // A null result means no usable panel is cached yet. The panel is then created once
            // and stored, so every later selection of a Level node reuses the same instance.
            Control newControl = configControl.PanelCache["Level"] as Control;
            if (newControl == null)
            {
                newControl = new ibagv();
                configControl.PanelCache["Level"] = newControl;
            }

            return newControl;
        }

        /// <summary>
        /// Replaces the caller's flags instead of adding to them: ibab and ibad are always set, and
        /// ibac is added only while the level in data.ibac is not locked.
        /// </summary>
        public override void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
            offlineVisibility = ibajp.ibab
                              | ibajp.ibad;

            if (!data.ibac.Locked)
                offlineVisibility |= ibajp.ibac;
        }

        public override string GetHelpFile()
        {
            return "875.htm";
        }

        public override ibago LevelType
        {
            get { return ibago.ibab; }
        }
    }

    /// <summary>
    /// Node showing the mode panel; it keeps the base state and offline behaviour.
    /// </summary>
    internal class TreeItemDataMode : TreeItemData
    {
        public TreeItemDataMode(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            // Same lazy, cached creation as the other nodes, under its own cache key.
            Control newControl = configControl.PanelCache["Mode"] as Control;
            if (newControl == null)
            {
                newControl = new ibahh();
                configControl.PanelCache["Mode"] = newControl;
            }

            return newControl;
        }

        public override string GetHelpFile()
        {
            return "879.htm";
        }
    }

    /// <summary>
    /// Trigger pool node; only the panel differs from the base.
    /// </summary>
    internal class TreeItemDataTriggerPool : TreeItemData
    {
        public TreeItemDataTriggerPool(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["TriggerPool"] as Control;
            if (newControl == null)
            {
                newControl = new ibaht();
                configControl.PanelCache["TriggerPool"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Advanced settings node; only the panel differs from the base.
    /// </summary>
    internal class TreeItemDataAdvanced : TreeItemData
    {
        public TreeItemDataAdvanced(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["Advanced"] as Control;
            if (newControl == null)
            {
                newControl = new ibagt();
                configControl.PanelCache["Advanced"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Signals node; it shares its help page with the HD time signals node.
    /// </summary>
    internal class TreeItemDataSignals : TreeItemData
    {
        public TreeItemDataSignals(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["Signals"] as Control;
            if (newControl == null)
            {
                newControl = new ibahk();
                configControl.PanelCache["Signals"] = newControl;
            }

            return newControl;
        }

        public override string GetHelpFile()
        {
            return "887.htm";
        }
    }

    /// <summary>
    /// Buffer node; only the panel differs from the base.
    /// </summary>
    internal class TreeItemDataBuffer : TreeItemData
    {
        public TreeItemDataBuffer(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["Buffer"] as Control;
            if (newControl == null)
            {
                newControl = new ibahy();
                configControl.PanelCache["Buffer"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// HD time signals node, with the same help page as TreeItemDataSignals.
    /// </summary>
    internal class TreeItemDataHDTimeSignals : TreeItemData
    {
        public TreeItemDataHDTimeSignals(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["HDTimeSignals"] as Control;
            if (newControl == null)
            {
                newControl = new ibaiv();
                configControl.PanelCache["HDTimeSignals"] = newControl;
            }

            return newControl;
        }

        public override string GetHelpFile()
        {
            return "887.htm";
        }
    }

    /// <summary>
    /// Video node; only the panel differs from the base.
    /// </summary>
    internal class TreeItemDataVideo : TreeItemData
    {
        public TreeItemDataVideo(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["Video"] as Control;
            if (newControl == null)
            {
                newControl = new ibahu();
                configControl.PanelCache["Video"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Image node; the help engine is handed to its panel.
    /// </summary>
    internal class TreeItemDataImage : TreeItemData
    {
        /// <summary>
        /// Read only when the panel is first created.
        /// </summary>
        ibaau helpEngine = null;
        public TreeItemDataImage(ibagn control, ibagr m, ibaau helpEngine)
            : base(control, m)
        {
            this.helpEngine = helpEngine;
        }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["Image"] as Control;
            if (newControl == null)
            {
                newControl = new ibags();
                configControl.PanelCache["Image"] = newControl;
                ((ibags)newControl).ibaa = helpEngine;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Files node; like the image node, it gives its help engine to the panel at creation only.
    /// </summary>
    internal class TreeItemDataFiles : TreeItemData
    {
        ibaau helpEngine = null;
        public TreeItemDataFiles(ibagn control, ibagr m, ibaau helpEngine)
            : base(control, m)
        {
            this.helpEngine = helpEngine;
        }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["Files"] as Control;
            if (newControl == null)
            {
                newControl = new ibagw();
                configControl.PanelCache["Files"] = newControl;
                ((ibagw)newControl).ibaa = helpEngine;
            }

            return newControl;
        }

        public override string GetHelpFile()
        {
            return "891.htm";
        }
    }

    /// <summary>
    /// Node for the global stop-prevention panel; the cache key is its own string and is unrelated
    /// to the class name.
    /// </summary>
    internal class TreeItemDataStopPrevention : TreeItemData
    {
        public TreeItemDataStopPrevention(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["ArchiverGlobalStopPreventionControl"] as Control;
            if (newControl == null)
            {
                newControl = new ibagz();
                configControl.PanelCache["ArchiverGlobalStopPreventionControl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Profiles node, whose state ignores licensing and locks.
    /// </summary>
    internal class TreeItemDataProfiles : TreeItemData
    {
        public TreeItemDataProfiles(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["Profiles"] as Control;
            if (newControl == null)
            {
                newControl = new ibahr();
                configControl.PanelCache["Profiles"] = newControl;
            }

            return newControl;
        }

        public override string GetHelpFile()
        {
            return "602.htm";
        }

        /// <summary>
        /// Unlike the base, only ibab's version compatibility decides: ioma when compatible, iomc
        /// otherwise. The result is never iomd or iomb, and ibab must not be null.
        /// </summary>
        public override iomx GetState()
        {
            return (data.ibab.IsVersionCompatible) ? iomx.ioma : iomx.iomc;
        }
    }

    /// <summary>
    /// Node with its own panel and help page and otherwise base behaviour.
    /// </summary>
    internal class TreeItemDataTechnoFields : TreeItemData
    {
        public TreeItemDataTechnoFields(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["TechnoFields"] as Control;
            if (newControl == null)
            {
                newControl = new ibahm();
                configControl.PanelCache["TechnoFields"] = newControl;
            }

            return newControl;
        }

        public override string GetHelpFile()
        {
            return "1112.htm";
        }
    }

    /// <summary>
    /// Cleanup node; its constructor takes a help engine like the image and files nodes.
    /// </summary>
    internal class TreeItemDataCleanup : TreeItemData
    {
        ibaau helpEngine = null;
        public TreeItemDataCleanup(ibagn control, ibagr m, ibaau helpEngine)
            : base(control, m)
        {
            this.helpEngine = helpEngine;
        }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["Cleanup"] as Control;
            if (newControl == null)
            {
                newControl = new ibagu();
                configControl.PanelCache["Cleanup"] = newControl;
            }

            return newControl;
        }

        public override string GetHelpFile()
        {
            return "1113.htm";
        }
    }

    /// <summary>
    /// Post-processing node; its panel and help page differ from the base.
    /// </summary>
    internal class TreeItemDataPostProc : TreeItemData
    {
        public TreeItemDataPostProc(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["PostProc"] as Control;
            if (newControl == null)
            {
                newControl = new ibahi();
                configControl.PanelCache["PostProc"] = newControl;
            }

            return newControl;
        }

        public override string GetHelpFile()
        {
            return "1114.htm";
        }
    }

    /// <summary>
    /// Node for the QDR level, with level type ibago.ibac.
    /// </summary>
    internal class TreeItemDataQDRLevel : TreeItemData
    {
        public TreeItemDataQDRLevel(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["QDRLevel"] as Control;
            if (newControl == null)
            {
                newControl = new ibahs();
                configControl.PanelCache["QDRLevel"] = newControl;
            }

            return newControl;
        }

        /// <summary>
        /// Replaces the caller's flags with ibab alone; ibac is added while ibab.QdrLevel is
        /// unlocked. Unlike the plain level node, ibad is not offered here.
        /// </summary>
        public override void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
            offlineVisibility = ibajp.ibab;
            if (!data.ibab.QdrLevel.Locked)
                offlineVisibility |= ibajp.ibac;
        }

        public override ibago LevelType
        {
            get { return ibago.ibac; }
        }
    }

    /// <summary>
    /// Measuring-locations container node; it passes its help engine to the panel at creation, as
    /// the image node does.
    /// </summary>
    internal class TreeItemDataMeasuringLocations : TreeItemData
    {
        ibaau helpEngine = null;
        public TreeItemDataMeasuringLocations(ibagn control, ibagr m, ibaau helpEngine)
            : base(control, m)
        {
            this.helpEngine = helpEngine;
        }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["MeasuringLocations"] as Control;
            if (newControl == null)
            {
                newControl = new ibahn();
                configControl.PanelCache["MeasuringLocations"] = newControl;
                ((ibahn)newControl).ibaa = helpEngine;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Node for a single measuring location. Its panel depends on the location's MLType.
    /// </summary>
    internal class TreeItemDataML : TreeItemData
    {
        public TreeItemDataML(ibagn control, ibagr m)
            : base(control, m)
        { }

        /// <summary>
        /// Each MLType has its own cache key, and its panel is an ibahp built around a
        /// type-specific helper object. For example, MLType.Dividing gives key "MLDividing" with
        /// ibaje. Any type not listed, including values added later, falls to the default key "ML"
        /// with ibajf. Panels for different types therefore coexist in the cache.
        /// </summary>
        public override Control CreateControl()
        {
            Control newControl;
            // The cast assumes data.ibac is an MLConfiguration; MLType is read from it without a
            // null check.
            qualelia.Server.Archiver.MLConfiguration mlConfig = (data.ibac as qualelia.Server.Archiver.MLConfiguration);
            switch (mlConfig.MLType)
            {
                case (qualelia.Server.Archiver.MLType.Offset):
                    newControl = configControl.PanelCache["MLOffset"] as Control;
                    if (newControl == null)
                    {
                        newControl = new ibahp(new ibajb());
                        configControl.PanelCache["MLOffset"] = newControl;
                    }
                    break;
                case (qualelia.Server.Archiver.MLType.PreWelder):
                    newControl = configControl.PanelCache["MLPreWelder"] as Control;
                    if (newControl == null)
                    {
                        newControl = new ibahp(new ibajc());
                        configControl.PanelCache["MLPreWelder"] = newControl;
                    }
                    break;
                case (qualelia.Server.Archiver.MLType.Reversing):
                    newControl = configControl.PanelCache["MLReversing"] as Control;
                    if (newControl == null)
                    {
                        newControl = new ibahp(new ibajd());
                        configControl.PanelCache["MLReversing"] = newControl;
                    }
                    break;
                case (qualelia.Server.Archiver.MLType.Dividing):
                    newControl = configControl.PanelCache["MLDividing"] as Control;
                    if (newControl == null)
                    {
                        newControl = new ibahp(new ibaje());
                        configControl.PanelCache["MLDividing"] = newControl;
                    }
                    break;
                default:
                    newControl = configControl.PanelCache["ML"] as Control;
                    if (newControl == null)
                    {
                        newControl = new ibahp(new ibajf());
                        configControl.PanelCache["ML"] = newControl;
                    }
                    break;
            }

            return newControl;
        }

        /// <summary>
        /// Adds to the caller's flags instead of replacing them. When the parent QDR level is
        /// locked, nothing is added. Otherwise ibae is added for every type except PreWelder, and
        /// ibac is added only if the controller allows this location to be removed.
        /// </summary>
        public override void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
            if (data.ibab.QdrLevel.Locked)
                return;

            qualelia.Server.Archiver.MLType mlType = (data.ibac as qualelia.Server.Archiver.MLConfiguration).MLType;
            if (mlType != qualelia.Server.Archiver.MLType.PreWelder)
                offlineVisibility |= ibajp.ibae;
            if (configControl.CanRemoveMeasuringLocation(data.ibac as qualelia.Server.Archiver.MLConfiguration))
                offlineVisibility |= ibajp.ibac;
        }

        /// <summary>
        /// Version compatibility of the location itself (data.ibac) is checked first (iomc when
        /// incompatible). After that, the lock state of the parent QDR level, not of the location,
        /// decides between ioma and iomb.
        /// </summary>
        public override iomx GetState()
        {
            if (data.ibac.IsVersionCompatible)
            {
                if (!data.ibab.QdrLevel.Locked)
                    return iomx.ioma;
                else
                    return iomx.iomb;
            }
            else
                return iomx.iomc;
        }
    }

    /// <summary>
    /// Product file node; editing depends on the lock of the QDR level that owns it.
    /// </summary>
    internal class TreeItemDataProductFile : TreeItemData
    {
        public TreeItemDataProductFile(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["ProductFileControl"] as Control;
            if (newControl == null)
            {
                newControl = new ibagy();
                configControl.PanelCache["ProductFileControl"] = newControl;
            }

            return newControl;
        }

        /// <summary>
        /// When the QDR level is unlocked, the caller's flags are replaced with ibac alone. When it
        /// is locked, the incoming value is left as it was, not cleared.
        /// </summary>
        public override void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
            if (!data.ibab.QdrLevel.Locked)
                offlineVisibility = ibajp.ibac;
        }

        /// <summary>
        /// Mirrors the offline rule: unlocked gives ioma, locked gives iomb. Version compatibility
        /// is not considered.
        /// </summary>
        public override iomx GetState()
        {
            if (!data.ibab.QdrLevel.Locked)
                return iomx.ioma;
            else
                return iomx.iomb;
        }
    }

    /// <summary>
    /// HD level node; its panel needs the shared HD reader.
    /// </summary>
    class TreeItemDataHDLevel : TreeItemData
    {
        IHdReader hdReader = null;
        public TreeItemDataHDLevel(ibagn control, ibagr m, IHdReader hdReader)
            : base(control, m)
        {
            this.hdReader = hdReader;
        }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["HDLevel"] as Control;
            if (newControl == null)
            {
                // The reader goes only to the first panel created. Later HD level nodes reuse that
                // panel along with the reader it holds.
                newControl = new ibaiq(hdReader);
                configControl.PanelCache["HDLevel"] = newControl;
            }

            return newControl;
        }

        /// <summary>
        /// Same scheme as the plain level node, but the lock comes from data.ibaf.
        /// </summary>
        public override void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
            offlineVisibility = ibajp.ibab
                              | ibajp.ibad;

            if (!data.ibaf.Locked)
                offlineVisibility |= ibajp.ibac;
        }
    }

    /// <summary>
    /// HD events node. Its panel needs a live HD reader connection that matches the level's server
    /// and credentials.
    /// </summary>
    class TreeItemDataHDEvents : TreeItemData
    {
        IHdReader hdReader = null;
        public TreeItemDataHDEvents(ibagn control, ibagr m, IHdReader hdReader)
            : base(control, m)
        {
            this.hdReader = hdReader;
        }

        /// <summary>
        /// When the reader is already connected with matching settings, the panel is built at once.
        /// Otherwise a connection is started on a background task and null is returned. The panel
        /// is then delivered later through configControl.ShowPanel on the thread whose
        /// synchronization context was current here, so this method is expected to run on the UI
        /// thread.
        /// </summary>
        public override Control CreateControl()
        {
            // Cast without a null check; data.ibaf must be an HDEventArchiverLevelConfiguration.
            qualelia.Server.Archiver.HDEventArchiverLevelConfiguration config = data.ibaf as qualelia.Server.Archiver.HDEventArchiverLevelConfiguration;
            string exMessage = "";
            // A connection to a different host, port, user or password is dropped, so the
            // reconnect below uses this level's settings.
            if (hdReader.IsConnected())
            {
                if (hdReader.ServerHost != config.HDStoreServerAddress
                    || hdReader.ServerPort != config.HDStoreServerPort
                    || hdReader.UserLoginInfo.UserName != config.HDUserName
                    || hdReader.UserLoginInfo.Password != config.HDPassword)
                    hdReader.Disconnect();
            }
            // Credentials are copied into the reader before any connection attempt. Saving the
            // password is switched off and cannot be turned on from the login prompt.
            hdReader.UserLoginInfo.UserName = config.HDUserName;
            hdReader.UserLoginInfo.Password = config.HDPassword;
            hdReader.UserLoginInfo.Parent = configControl;
            hdReader.UserLoginInfo.SavePassword = false;
            hdReader.UserLoginInfo.AllowSavePassword = false;

            if (!hdReader.IsConnected())
            {
                // The controller's cancellation source for element selection; cancelling it (for
                // example, when another node is chosen) stops this node from showing its panel.
                CancellationToken token = configControl.ElementSelectCancellation.Token;
                // If the selection was already cancelled, no task is started and no panel is
                // shown.
                if (token.IsCancellationRequested)
                    return null;

                Task<string> connectionTask = Task.Factory.StartNew<string>(() =>
                {
                    // Ok and Canceled both leave exMessage empty. Any other result takes the
                    // reader's ConnectionError text, which HandleHdEvents will then show in the
                    // diagnostics panel.
                    switch (hdReader.ConnectEx(config.HDStoreServerAddress, config.HDStoreServerPort))
                    {
                        case HdConnectResult.Ok:
                            break;
                        case HdConnectResult.Canceled:
                            break;
                        default:
                            exMessage = hdReader.ConnectionError;
                            break;
                    }

                    // Throwing on the same token that was passed to StartNew puts the task in the
                    // Canceled state, which the continuation uses to skip showing a stale panel.
                    token.ThrowIfCancellationRequested();

                    return exMessage;
                }, token);
                // The continuation runs on the captured UI context, so building the panel and
                // calling ShowPanel touch WinForms controls on the right thread.
                connectionTask.ContinueWith((task) =>
                {
                    if (!task.IsCanceled)
                    {
                        Control newControl = HandleHdEvents(task.Result, config);
                        configControl.ShowPanel(this, newControl, null);
                    }

                }, TaskScheduler.FromCurrentSynchronizationContext());

                // Null tells the caller the panel arrives asynchronously.
                return null;
            }
            else
                return HandleHdEvents("", config);
        }

        /// <summary>
        /// Validates the connected reader for this level and returns either the events panel or a
        /// diagnostics panel. An empty exMessage on entry means the connection succeeded. The store
        /// must exist as an event store, and the current user must have read rights when user
        /// management is active. Only if both checks pass is computed-value support queried and
        /// stored in the configuration.
        /// </summary>
        public Control HandleHdEvents(string exMessage, qualelia.Server.Archiver.HDEventArchiverLevelConfiguration config)
        {
            // Without the controller's shared instance, no panel is produced at all.
            if (ibagn.Instance == null)
                return null;

            try
            {
                // A connection error passed in skips all store checks; the diagnostics panel is
                // chosen below because exMessage is non-empty.
                if (String.IsNullOrEmpty(exMessage))
                {
                    // Find returns null when no store has that name. A store with that name that
                    // is not an EventReaderStore is reported the same way.
                    if (hdReader.Stores.Find(store => store.Id.StoreName == config.HDStoreName) is qualelia.HD.Common.EventReaderStore == false)
                        exMessage = String.Format(Client.Properties.Resources.HDEventStore_Err_StoreUnknown, config.HDStoreName);
                    // The rights check runs only when the store check passed and user management
                    // is active. A current user that is not a PdaClientUser counts as having no
                    // right.
                    if (String.IsNullOrEmpty(exMessage) && hdReader.UserManager.IsActive())
                    {
                        qualelia.HD.Common.PdaClientUser pdaUser = hdReader.UserManager.GetCurrentUser() as qualelia.HD.Common.PdaClientUser;
                        if (pdaUser == null || !pdaUser.HasRight(qualelia.HD.Common.PdaClientUser.StoreFlags.Read, config.HDStoreName))
                            exMessage = String.Format(Client.Properties.Resources.HDEventStore_Err_NoRight, config.HDStoreName);
                    }
                    // bSupportComputedValues is updated only after all checks pass. When a check
                    // fails, it keeps its earlier value, which does not matter because the error
                    // already selects the diagnostics panel.
                    if (string.IsNullOrEmpty(exMessage))
                        config.bSupportComputedValues = hdReader.Supports(new List<HD.Common.ReaderFeature>() { qualelia.HD.Common.ReaderFeature.ComputedValue });
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks is logged, and the user sees a generic error
                // message instead of the exception text.
                qualelia.Logging.qualeliaLogger.LogFormat(qualelia.Logging.Level.Exception, "TreeItemDataHDEvents CreateControl Exception occurred: {0}", ex.Message);
                exMessage = Client.Properties.Resources.HDEventStore_Err_Exception;
            }

            if (!String.IsNullOrEmpty(exMessage))
            {
                // After any error the reader is disconnected, and failures of that disconnect are
                // ignored, so the panel is still produced.
                try
                {
                    if (hdReader.IsConnected())
                        hdReader.Disconnect();
                }
                catch { }
            }

            // A single cache slot holds either the diagnostics panel or the events panel. When the
            // cached panel is the other kind, it is disposed and replaced.
            Control newControl = configControl.PanelCache["HDEvents"] as Control;
            // If a check failed or reader server doesn't support computed values, show warning/error in the UI instead of events
            if (!String.IsNullOrEmpty(exMessage) || !config.bSupportComputedValues)
            {
                ibaia newdiagnosticsControl = newControl as ibaia;
                if (newdiagnosticsControl == null)
                {
                    newControl?.Dispose();
                    newdiagnosticsControl = new ibaia(data.amk, hdReader);
                }
                // exMessage is empty here when the only reason for the diagnostics panel is a
                // missing computed-value feature.
                newdiagnosticsControl.SetAuthorized(exMessage);
                newControl = newdiagnosticsControl;
            }
            else
            {
                ibahz newEventsControl = newControl as ibahz;
                if (newEventsControl == null)
                {
                    newControl?.Dispose();
                    newEventsControl = new ibahz(data.amk, hdReader);
                }
                newControl = newEventsControl;
            }
            // Written back every time, because the panel kind may have changed since the last
            // selection.
            configControl.PanelCache["HDEvents"] = newControl;

            return newControl;
        }
    }

    /// <summary>
    /// HD length node; only the panel differs from the base.
    /// </summary>
    class TreeItemDataHDLength : TreeItemData
    {
        public TreeItemDataHDLength(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["HDLengthCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibaiu();
                configControl.PanelCache["HDLengthCtrl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Signals node of an HD length level; editing follows the lock of data.ibaf.
    /// </summary>
    class TreeItemDataHDLengthLevelSignals : TreeItemData
    {
        public TreeItemDataHDLengthLevelSignals(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["HDLengthLevelSignalsCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibaim();
                configControl.PanelCache["HDLengthLevelSignalsCtrl"] = newControl;
            }

            return newControl;
        }

        /// <summary>
        /// When locked, the caller's flags are left untouched. Otherwise they are replaced with
        /// ibac alone.
        /// </summary>
        public override void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
            if (data.ibaf.Locked)
                return;

            offlineVisibility = ibajp.ibac;
        }

        /// <summary>
        /// Lock state alone decides: ioma when unlocked, iomb when locked. Version and licence are
        /// not checked.
        /// </summary>
        public override iomx GetState()
        {
            if (!data.ibaf.Locked)
                return iomx.ioma;
            else
                return iomx.iomb;
        }
    }

    /// <summary>
    /// Diagnostics node; only the panel differs from the base.
    /// </summary>
    class TreeItemDataDiag : TreeItemData
    {
        public TreeItemDataDiag(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["DiagControl"] as Control;
            if (newControl == null)
            {
                newControl = new ibagk();
                configControl.PanelCache["DiagControl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Certificates node; its panel is a CertificatesControl built with a fixed string and a new
    /// ibagh.
    /// </summary>
    class TreeItemDataCertificates : TreeItemData
    {
        public TreeItemDataCertificates(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            // Cache key for the certificates panel; the constructor arguments below are used only
            // when the panel is first created.
            string CONTROL_NAME = "CertificatesControl";

            Control newControl = configControl.PanelCache[CONTROL_NAME] as Control;
            if (newControl == null)
            {
                newControl = new CertificatesControl("cytaRio", new ibagh());
                configControl.PanelCache[CONTROL_NAME] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Performance node; only the panel differs from the base.
    /// </summary>
    class TreeItemDataPerformance : TreeItemData
    {
        public TreeItemDataPerformance(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["PerformanceControl"] as Control;
            if (newControl == null)
            {
                newControl = new ibagx();
                configControl.PanelCache["PerformanceControl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Shared base for database levels. It has no panel of its own, so it inherits the blank,
    /// uncached control unless a subclass overrides CreateControl.
    /// </summary>
    class TreeItemDataDBLevelBase : TreeItemData
    {
        public TreeItemDataDBLevelBase(ibagn control, ibagr m)
            : base(control, m)
        { }

        /// <summary>
        /// Replaces the caller's flags with ibab and ibad, and adds ibac while the DB level in
        /// data.ibah is unlocked.
        /// </summary>
        public override void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
            offlineVisibility = ibajp.ibab
                              | ibajp.ibad;

            if (!data.ibah.Locked)
                offlineVisibility |= ibajp.ibac;
        }

        /// <summary>
        /// Maps the five listed database types to their own level types. Any other DbType falls
        /// back to ibago.ibaa, the base default.
        /// </summary>
        public override ibago LevelType
        {
            get
            {
                switch (data.ibah.DbType)
                {
                    case qualelia.Server.Archiver.DBType.MsSqlServer:
                        return ibago.ibad;
                    case qualelia.Server.Archiver.DBType.InfluxDB:
                        return ibago.ibah;
                    case qualelia.Server.Archiver.DBType.PostgreSQL:
                        return ibago.ibai;
                    case qualelia.Server.Archiver.DBType.MindSphere:
                        return ibago.ibaj;
                    case qualelia.Server.Archiver.DBType.Kafka:
                        return ibago.ibak;
                }
                return ibago.ibaa;
            }
        }
    }

    /// <summary>
    /// Time-based database level; it adds only its panel to TreeItemDataDBLevelBase.
    /// </summary>
    class TreeItemDataDBTimeLevel : TreeItemDataDBLevelBase
    {
        public TreeItemDataDBTimeLevel(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["DBTimeLevel"] as Control;
            if (newControl == null)
            {
                newControl = new ibahw();
                configControl.PanelCache["DBTimeLevel"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Derives directly from TreeItemData, so it uses the base state, level type and offline
    /// behaviour rather than the DB-level ones.
    /// </summary>
    class TreeItemDataDBTimeLevelMode : TreeItemData
    {
        public TreeItemDataDBTimeLevelMode(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["DBTimeLevelModeCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibahe();
                configControl.PanelCache["DBTimeLevelModeCtrl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Database time signals node; only the panel differs from the base.
    /// </summary>
    class TreeItemDataDBTimeSignals : TreeItemData
    {
        public TreeItemDataDBTimeSignals(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["DBTimeSignals"] as Control;
            if (newControl == null)
            {
                newControl = new ibaig();
                configControl.PanelCache["DBTimeSignals"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Shared base for Kafka levels. It has no panel override and reports the fixed level type
    /// ibae, independent of the DbType mapping in TreeItemDataDBLevelBase.
    /// </summary>
    class TreeItemDataKafkaLevelBase : TreeItemData
    {
        public TreeItemDataKafkaLevelBase(ibagn control, ibagr m)
            : base(control, m)
        { }

        /// <summary>
        /// Same replace-then-add scheme as the DB base, with the lock taken from data.ibaj.
        /// </summary>
        public override void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
            offlineVisibility = ibajp.ibab
                              | ibajp.ibad;

            if (!data.ibaj.Locked)
                offlineVisibility |= ibajp.ibac;
        }

        public override ibago LevelType
        {
            get { return ibago.ibae; }
        }
    }

    /// <summary>
    /// Kafka time level; it adds only its panel to TreeItemDataKafkaLevelBase.
    /// </summary>
    class TreeItemDataKafkaTimeLevel : TreeItemDataKafkaLevelBase
    {
        public TreeItemDataKafkaTimeLevel(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["KafkaTimeLevelCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibaih();
                configControl.PanelCache["KafkaTimeLevelCtrl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Kafka topics list node; only the panel differs from the base.
    /// </summary>
    class TreeItemDataKafkaTimeTopics : TreeItemData
    {
        public TreeItemDataKafkaTimeTopics(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["KafkaTimeTopicsCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibaij();
                configControl.PanelCache["KafkaTimeTopicsCtrl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Single Kafka topic node. All topic nodes share one cached panel, so the panel must load the
    /// selected topic itself.
    /// </summary>
    class TreeItemDataKafkaTimeTopic : TreeItemData
    {
        public TreeItemDataKafkaTimeTopic(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["KafkaTimeTopicCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibaii();
                configControl.PanelCache["KafkaTimeTopicCtrl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Kafka level mode node; it derives from TreeItemData, not from the Kafka level base.
    /// </summary>
    class TreeItemDataKafkaTimeLevelMode : TreeItemData
    {
        public TreeItemDataKafkaTimeLevelMode(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["KafkaTimeLevelModeCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibahf();
                configControl.PanelCache["KafkaTimeLevelModeCtrl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// MindSphere level node; editing follows the lock of data.ibai.
    /// </summary>
    class TreeItemDataMindSphereLevel : TreeItemData
    {
        public TreeItemDataMindSphereLevel(ibagn control, ibagr m)
            : base(control, m)
        { }

        /// <summary>
        /// Replaces the caller's flags with ibab and ibad, and adds ibac while data.ibai is
        /// unlocked.
        /// </summary>
        public override void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
            offlineVisibility = ibajp.ibab
                              | ibajp.ibad;

            if (!data.ibai.Locked)
                offlineVisibility |= ibajp.ibac;

        }

        /// <summary>
        /// Returns ibago.ibaf only when data.ibai really is a MindSphere database; any other DbType
        /// reports the base default ibaa.
        /// </summary>
        public override ibago LevelType
        {
            get
            {
                if (data.ibai.DbType == qualelia.Server.Archiver.DBType.MindSphere)
                    return ibago.ibaf;
                else
                    return ibago.ibaa;
            }
        }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["MindSphereLevelCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibaja();
                configControl.PanelCache["MindSphereLevelCtrl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// MindSphere signals node; only the panel differs from the base.
    /// </summary>
    class TreeItemDataMindSphereSignals : TreeItemData
    {
        public TreeItemDataMindSphereSignals(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["MindSphereSignals"] as Control;
            if (newControl == null)
            {
                newControl = new ibaie();
                configControl.PanelCache["MindSphereSignals"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// MQTT level node, with level type ibago.ibag and editing that follows the lock of data.ibal.
    /// </summary>
    class TreeItemDataMqttLevel : TreeItemData
    {
        public TreeItemDataMqttLevel(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["MqttLevelCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibajh();
                configControl.PanelCache["MqttLevelCtrl"] = newControl;
            }

            return newControl;
        }

        /// <summary>
        /// Replaces the caller's flags with ibab and ibad, and adds ibac while data.ibal is
        /// unlocked.
        /// </summary>
        public override void GetOfflineVisibility(ref ibajp offlineVisibility)
        {
            offlineVisibility = ibajp.ibab
                              | ibajp.ibad;

            if (!data.ibal.Locked)
                offlineVisibility |= ibajp.ibac;
        }

        public override ibago LevelType
        {
            get { return ibago.ibag; }
        }
    }

    /// <summary>
    /// MQTT topics list node; only the panel differs from the base.
    /// </summary>
    class TreeItemDataMqttTopics : TreeItemData
    {
        public TreeItemDataMqttTopics(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["MqttTopicsCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibajj();
                configControl.PanelCache["MqttTopicsCtrl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// Single MQTT topic node. As with Kafka topics, one cached panel serves every topic node.
    /// </summary>
    class TreeItemDataMqttTopic : TreeItemData
    {
        public TreeItemDataMqttTopic(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["MqttTopicCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibaji();
                configControl.PanelCache["MqttTopicCtrl"] = newControl;
            }

            return newControl;
        }
    }

    /// <summary>
    /// MQTT level mode node; it derives from TreeItemData and so keeps the base state and offline
    /// behaviour.
    /// </summary>
    class TreeItemDataMqttLevelMode : TreeItemData
    {
        public TreeItemDataMqttLevelMode(ibagn control, ibagr m)
            : base(control, m)
        { }

        public override Control CreateControl()
        {
            Control newControl = configControl.PanelCache["MqttLevelModeCtrl"] as Control;
            if (newControl == null)
            {
                newControl = new ibahg();
                configControl.PanelCache["MqttLevelModeCtrl"] = newControl;
            }

            return newControl;
        }
    }
}
