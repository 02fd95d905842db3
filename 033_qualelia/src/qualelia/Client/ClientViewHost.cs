/*
 * Adapts a ClientInstanceControl to the view host interfaces. The constructor builds a table of
 * service objects, and GetService answers requests first from a few hard-wired types and then from
 * that table. The nested HostDataProvider is registered under several data and time interfaces. It
 * forwards each call to _parent.DriverInterface only while _parent.ibaa is non-null; otherwise
 * time conversions return their input unchanged and reference adds return nothing. BlockReferences
 * sets a flag in that provider that stops later reference adds and removes, and ReleaseServices
 * tears down the writer and docking services.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using qualelia.Client.View;
using qualelia.Client.Data;
using qualelia.IoConfiguration;
using qualelia.HD.Client.Interfaces;

namespace qualelia.Client
{
    using TimeRange = qualelia.Client.Data.TimeRange;

    /// <summary>
    /// This class glues implementations of the client API
    /// to the client.
    /// </summary>
    internal partial class ClientViewHost : IViewHost3, IViewHost2, IViewHost, IViewHostNameProvider
    {
        private ClientInstanceControl _parent;
        private HostDataProvider _dataProvider;
        private ibafg idFactory;
        /// <summary>
        /// Keys are the full type names from Type.ToString(), so lookups match by name, not by Type
        /// identity. Values are the service objects themselves, and a value may be null, as with
        /// the IHdReader entry.
        /// </summary>
        private Dictionary<string, object> services; // maps a Type to an IServiceProvider

        #region construction
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each interface can be registered only once.
        /// One object may still back several keys: idFactory serves IChannelIdParser and
        /// IChannelIdParser2, and clientInstance.ibaa serves IShortcutManager and IViewRetriever.
        /// </summary>
        public ClientViewHost(ClientInstanceControl clientInstance)
        {
            _parent = clientInstance;
            _dataProvider = new HostDataProvider(clientInstance);
            idFactory = new ibafg(clientInstance);
            services = new Dictionary<string, object>();

            services.Add(typeof(IChannelIdParser).ToString(), idFactory);
            services.Add(typeof(IPrinter).ToString(), ibacg.ibaa);
            services.Add(typeof(IHostCommand).ToString(), new HostCommandHandler(clientInstance));
            services.Add(typeof(IChannelPropertiesProvider).ToString(), new ibafb(clientInstance));
            services.Add(typeof(IChannelDataWriter).ToString(), new ibafa(clientInstance));
            services.Add(typeof(IHdReader).ToString(), clientInstance.HdReader); // NOTE: can be null if the HDServer is not present.
            services.Add(typeof(IViewCommander).ToString(), new ClientViewCommander(clientInstance.ViewContainer));
            services.Add(typeof(IShortcutManager).ToString(), clientInstance.ibaa);
            services.Add(typeof(IInspectraInfoProvider).ToString(), new ibaey(clientInstance));
            services.Add(typeof(ILayoutFileBackupSaving).ToString(), clientInstance.LayoutBackupSaving);
            services.Add(typeof(ILayoutFileBackupStorage).ToString(), new ClientLayoutBackupStorage(clientInstance.ibaa));
            services.Add(typeof(IViewLayoutManager).ToString(), new ibacw(clientInstance));
            services.Add(typeof(IUserInfoProvider).ToString(), new ibacr(clientInstance));
            services.Add(typeof(IJoystickManager).ToString(), new JoystickViewManager(clientInstance.ViewContainer));
            services.Add(typeof(IModuleNumberProvider).ToString(), new ibaeu(clientInstance));
            services.Add(typeof(IModuleIdProvider).ToString(), new ibaev(clientInstance));
            services.Add(typeof(IModuleChannelsProvider).ToString(), new ibaew(clientInstance));
            services.Add(typeof(IPQUInfoProvider).ToString(), new ibaex(clientInstance));
            services.Add(typeof(IWagoInfoProvider).ToString(), new ibafx(clientInstance));
            services.Add(typeof(IClientPath).ToString(), new ibach());
            services.Add(typeof(IViewHostNameProvider).ToString(), this);
            services.Add(typeof(IUserStringDictionary).ToString(), new ibadl());
            services.Add(typeof(ILanguageManager).ToString(), new LanguageManager(clientInstance));
            services.Add(typeof(IDockingService).ToString(), new ibaci(clientInstance));
            services.Add(typeof(IProtectedSaveAndLoad).ToString(), new ibaeq());
            services.Add(typeof(IViewRetriever).ToString(), clientInstance.ibaa);
            
            // IDataProvider2 and the others go in here:
            services.Add(typeof(IDataProvider2).ToString(), _dataProvider);
            // This is the same instance the DataProvider and TimeSynchronizer properties return,
            // so the old and new interfaces share its ReferencesBlocked state.
            services.Add(typeof(ITimeSynchronizer2).ToString(), _dataProvider);
            services.Add(typeof(IChannelIdParser2).ToString(), idFactory);

            services.Add(typeof(IEncryptionService).ToString(), new ClientEncryptionService());
        }
        #endregion

        #region IViewHost Members

        public ITimeSynchronizer TimeSynchronizer
        {
            get { return _dataProvider; }
        }

        public IDataProvider DataProvider
        {
            get { return _dataProvider; }
        }

        public ImageList GetChannelImageList()
        {
            return SignalTreeImageList.List;
        }


        public string GetChannelIdFromClipboard(System.Windows.Forms.IDataObject clip)
        {
            // Only the first id of a dragged channel set is returned. Null comes back when the
            // data holds no ChannelDragObject or its Ids array is empty.
            if (clip.GetDataPresent("qualelia.Client.View.ChannelDragObject"))
            {
                ChannelDragObject cdo = (ChannelDragObject)clip.GetData("qualelia.Client.View.ChannelDragObject");
                if (cdo.Ids.Length > 0)
                    return cdo.Ids[0];
            }
            return null;
        }

        public void Style(object control)
        {
            // Only Crownwood TabControl instances are passed to ibaly.ibaa; any other control, or
            // null, is ignored.
            Crownwood.DotNetMagic.Controls.TabControl tabControl = control as Crownwood.DotNetMagic.Controls.TabControl;
            if (tabControl != null)
            {
                ibaly.ibaa(tabControl);
            }
        }

        public string HelpNamespace
        {
            get { return _parent.HelpNamespace; }
        }

        public IChannelTree CreateChannelTree()
        {
            return new ClientChannelTree(_parent, true);
        }

        /// <summary>
        /// Hard-wired checks run before the table lookup. ITimeSynchronizer and IDataProvider
        /// resolve to _dataProvider, and the server-connection and view-container interfaces
        /// resolve to _parent.ibaa. IChannelTree2 gets a new ClientChannelTree on every call. Any
        /// other type falls through to TryGetValue, so an unregistered type yields null rather than
        /// an exception.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(ITimeSynchronizer))
                return this.TimeSynchronizer;

            if (serviceType == typeof(IDataProvider))
                return this.DataProvider;

            if (serviceType == typeof(IServerConnectedProvider) || serviceType == typeof(IServerConnectedProvider2))
            {
                return _parent.ibaa;
            }

            if (serviceType == typeof(IViewContainer))
                return _parent.ibaa;

            if (serviceType == typeof(IChannelTree2))
            {
                return CreateChannelTree();
            }

            object ret = null;
            services.TryGetValue(serviceType.ToString(), out ret);
            return ret;
        }

        #endregion

        /// <summary>
        /// After this call, AddReferences and AddReferencesEx return empty arrays and
        /// RemoveReferences does nothing. Nothing in this class sets the flag back to false.
        /// </summary>
        public void BlockReferences()
        {
            _dataProvider.ReferencesBlocked = true;
        }

        #region IViewHostNameProvider Members

        public string GetHostName()
        {
            // A fixed name, independent of the client instance. The host registers itself under
            // IViewHostNameProvider, so callers reach this method through GetService.
            return "PDA";
        }

        #endregion

        /// <summary>
        /// The writer's ibaa runs before its entry is removed, so GetService returns null for
        /// IChannelDataWriter afterwards. The docking service is disposed if it implements
        /// IDisposable, but its entry stays in the table.
        /// </summary>
        public void ReleaseServices()
        {
            ibafa writer = services[typeof(IChannelDataWriter).ToString()] as ibafa;
            if (writer != null)
            {
                writer.ibaa();
                services.Remove(typeof(IChannelDataWriter).ToString());
            }

            IDisposable idisp = services[typeof(IDockingService).ToString()] as IDisposable;
            if (idisp != null)
                idisp.Dispose();
        }

        /// <summary>
        /// forwards data and time conversion requests to the client
        /// </summary>
        private class HostDataProvider : IDataProvider2, IDataProvider, ITimeSynchronizer2, ITimeSynchronizer
        {
            private ClientInstanceControl _parent;
            /// <summary>
            /// Checked at the start of every reference add and remove, and set by BlockReferences.
            /// </summary>
            public bool ReferencesBlocked;

            public HostDataProvider(ClientInstanceControl parent)
            {
                _parent = parent;
                ReferencesBlocked = false;
            }

            /// <summary>
            /// Delegates to AddReferencesEx and returns its IChannelInfo2 array as IChannelInfo[]
            /// through array covariance. The result is therefore empty whenever references are
            /// blocked or _parent.ibaa is null.
            /// </summary>
            public IChannelInfo[] AddReferences(string[] ids)
            {
                IChannelInfo2[] infos;
                AddReferencesEx(ids, out infos);
                IChannelInfo[] ret = infos;
                return ret;
            }

            public void RemoveReferences(string[] ids)
            {
                // Removal is skipped without notice when references are blocked or _parent.ibaa is
                // null. Otherwise DriverInterface.ibaaz runs before the ids are passed on.
                if (!ReferencesBlocked && _parent.ibaa != null)
                {
                    if (_parent.ibaa != null)
                        _parent.DriverInterface.ibaaz();
                    _parent.DriverInterface.RemoveReferences(ids);
                }
            }

            public bool IsDigital(string id)
            {
                // Without _parent.ibaa the id is parsed locally instead, and an id that fails to
                // parse counts as not digital.
                if (_parent.ibaa != null)
                    return _parent.ibaa.IsDigital(id);

                bool parsed = false;
                SignalId signalId = SignalId.Parse(id, out parsed);
                return parsed && signalId.Digital;
            }

            public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos)
            {
                // The blocked or disconnected path returns a new empty array rather than null, so
                // callers can iterate infos without a null check.
                if (ReferencesBlocked || _parent.ibaa == null)
                {
                    infos = new IChannelInfo2[0];
                    return;
                }

                if (_parent.ibaa != null)
                    _parent.DriverInterface.ibaaz();
                _parent.DriverInterface.AddReferencesEx(ids, out infos);
            }

            /// <summary>
            /// All eight conversion overloads share this pattern: forward to DriverInterface while
            /// _parent.ibaa is set, otherwise return the input unchanged. For example,
            /// SystemToSample(1000, 5) with no connection yields 1000, and the timebase is ignored.
            /// </summary>
            public TimeRange SystemToSample(TimeRange range)
            {
                if (_parent.ibaa != null)
                    return _parent.DriverInterface.SystemToSample(range);
                return range;
            }

            public long SystemToSample(long time)
            {
                if (_parent.ibaa != null)
                    return _parent.DriverInterface.SystemToSample(time);
                return time;
            }

            public TimeRange SampleToSystem(TimeRange range)
            {
                if (_parent.ibaa != null)
                    return _parent.DriverInterface.SampleToSystem(range);
                return range;
            }

            public long SampleToSystem(long time)
            {
                if (_parent.ibaa != null)
                    return _parent.DriverInterface.SampleToSystem(time);
                return time;
            }

            public TimeRange SystemToSample(TimeRange range, int timebase)
            {
                if (_parent.ibaa != null)
                    return _parent.DriverInterface.SystemToSample(range, timebase);
                return range;
            }

            public long SystemToSample(long time, int timebase)
            {
                if (_parent.ibaa != null)
                    return _parent.DriverInterface.SystemToSample(time, timebase);
                return time;
            }

            public TimeRange SampleToSystem(TimeRange range, int timebase)
            {
                if (_parent.ibaa != null)
                    return _parent.DriverInterface.SampleToSystem(range, timebase);
                return range;
            }

            public long SampleToSystem(long time, int timebase)
            {
                if (_parent.ibaa != null)
                    return _parent.DriverInterface.SampleToSystem(time, timebase);
                return time;
            }
        }
    }
}
