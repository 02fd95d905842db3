using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using qualelia;
using qualelia.Logging;
using qualelia.Client;

using qualelia.Client.View;
using qualelia.View;

using qualelia.IoConfiguration;
using qualelia.Utility;

using qualelia.Client.Data;


using qualelia.View.Utility;
using qualelia.HD.Client.Interfaces;


namespace qualelia.Client
{
    /// <summary>
    /// Implements IHostCommand interface
    /// </summary>
    internal class HostCommandHandler : IHostCommand
    {
        private ClientInstanceControl _parent;
        private Queue<MethodInvoker> _delayedCommands;
        /// <summary>
        /// True while an ExecuteCommands call is posted or running; stops a second BeginInvoke from
        /// being queued.
        /// </summary>
        private bool _pending;

        public HostCommandHandler(ClientInstanceControl form)
        {
            _parent = form;
            _delayedCommands = new Queue<MethodInvoker>();
            _pending = false;
        }

        #region IHostCommand Members

        /// <summary>
        /// Sends a command to the host application
        /// </summary>
        /// <param name="command">Type of the command</param>
        /// <param name="commandArgument">Additional argument</param>
        /// <returns>probably an object that was specified over the info command</returns>
        public object DoCommand(HostCommand command, object commandArgument)
        {
            // Most commands are deferred through EnqueueCommand and return null at once. Only
            // GetRecentLayouts and GetClientInfo return a result right away.
            switch (command)
            {
                case HostCommand.AddRecentLayout:
                    AddRecentLayout();
                    break;
                case HostCommand.GetRecentLayouts:
                    return GetRecentLayouts();
                case HostCommand.OpenLayoutFile:
                    OpenLayoutFile(commandArgument as string);
                    break;
                case HostCommand.AddDisplayToView:
                    AddDisplayToView(commandArgument as IView);
                    break;
                case HostCommand.AddXYDisplayToView:
                    AddXYDisplayToView(commandArgument as IView);
                    break;
                case HostCommand.GetClientInfo:
                    // Direct cast, so an argument of another type throws InvalidCastException
                    // instead of giving null.
                    return GetClientInfo((SystemInfo)commandArgument);
                case HostCommand.SelectDisplayWithID:
                    // Unboxing a null or non-Guid argument throws here, before anything is queued.
                    SelectDisplayWithId((Guid)commandArgument);
                    break;
                case HostCommand.MergeConfigurations:
                    MergeConfigurations();
                    break;
                case HostCommand.CleanupLayouts:
                    CleanupLayouts();
                    break;
                case HostCommand.TableConfiguration:
                    TableConfiguration();
                    break;
                case HostCommand.ChangeServer:
                    ChangeServer(commandArgument as qualelia.Client.View.ServerInfo);
                    break;
                case HostCommand.ChangeState:
                    ChangeState((FormWindowState)commandArgument);
                    break;
                case HostCommand.ChangePlotDisplayStyle:
                    ChangePlotDisplayStyle((DisplayStyle)commandArgument);
                    break;
                default:
                    return null;
            }
            return null;
        }

        /// <summary>
        /// execute OnRecentLayoutsChanged
        /// </summary>
        private void AddRecentLayout()
        {
            EnqueueCommand(OnRecentLayoutsChanged);
        }

        /// <summary>
        /// execute GetRecentLayouts
        /// </summary>
        private string[] GetRecentLayouts()
        {
            return _parent.ibacl();
        }

        /// <summary>
        /// execute OnOpenLayoutFile
        /// </summary>
        private void OpenLayoutFile(string layoutfile)
        {
            EnqueueCommand(() => _parent.ibacg(layoutfile));
        }

        /// <summary>
        /// execute OnAddDisplayToView
        /// </summary>
        private void AddDisplayToView(IView currentview)
        {
            EnqueueCommand(() => AddDisplay(true, currentview));
        }

        private void AddDisplay(bool addDisplayElseAddXYDisplay, IView currentview)
        {
            // With a current view, its Realtime flag is set first: true for an XY display,
            // false for a normal display. The parent dialog is then opened in either case.
            if (currentview != null)
                currentview.Realtime = !addDisplayElseAddXYDisplay;
            // Even for upcoming views, the dialog should reflect the properties of
            // the current view to provide maximum compatibility:
            if (addDisplayElseAddXYDisplay)
                _parent.ViewContainer.ibaas();
            else
                _parent.ViewContainer.ibaar();
        }

        /// <summary>
        /// execute OnAddXYDisplayToView
        /// </summary>
        private void AddXYDisplayToView(IView currentview)
        {
            EnqueueCommand(() => AddDisplay(false, currentview));
        }

        /// <summary>
        /// execute GetClientInfo
        /// </summary>
        private object GetClientInfo(SystemInfo info)
        {
            // no invoke required; this method gets called in the UI thread -> OnGetClientInfo needs to be run in UI thread
            switch (info)
            {
                case SystemInfo.CytaRioVersionString:
                    // Version string built as a "cytaRio v" prefix plus the value from
                    // ibak.ibaa().
                    return "cytaRio v" + ClientVersion.GetVersionString();
                case SystemInfo.OnlineServerName:
                    if (!_parent.clientConfiguration.ServerInfo.Enabled)
                        return ibalm.ibaa("NotConnected");
                    else
                    {
                        // When connected, the reader's own name is shown; otherwise the configured
                        // address with a localized "not connected" note.
                        ibaau reader = _parent.ibaa;
                        if (reader != null && reader.Connected)
                            return reader.ServerName;
                        else return _parent.clientConfiguration.ServerInfo.Address + " (" + ibalm.ibaa("NotConnected") + ")";
                    }
                case SystemInfo.OnlineServerUser:
                    if (!_parent.clientConfiguration.ServerInfo.Enabled)
                        return string.Empty;
                    else if (_parent.ibaa?.m_user != null)
                        return _parent.ibaa.m_user.UserName;
                    else
                        return string.Empty;
                case SystemInfo.HistoryServerOrOfflineFile:
                    {
                        if (!_parent.clientConfiguration.HdServerInfo.Enabled)
                            return ibalm.ibaa("NotConnected");
                        // The reader may not implement IHdReader, so the "not connected" text is
                        // the fallback when the cast fails.
                        IHdReader hdConnection = _parent.ibaa as IHdReader;
                        if (hdConnection != null && hdConnection.IsConnected())
                            return hdConnection.ServerHost;
                        return _parent.clientConfiguration.HdServerInfo.Address + " (" +
                               ibalm.ibaa("NotConnected") + ")";
                    }
                case SystemInfo.HistoryUser:
                    if (!_parent.clientConfiguration.HdServerInfo.Enabled)
                        return string.Empty;

                    if (_parent.HdControl?.UserManager?.GetCurrentUser() != null)
                        return ((qualelia.HD.Common.HdUser)_parent.HdControl.UserManager.GetCurrentUser()).UserName;

                    return string.Empty;

                case SystemInfo.ComputerName:
                    return Environment.MachineName;
            }
            return string.Empty;
        }

        /// <summary>
        /// execute OnSelectDisplayWithID
        /// </summary>
        private void SelectDisplayWithId(Guid displayID)
        {
            EnqueueCommand(() => _parent.ibach(displayID, true));
        }

        /// <summary>
        /// execute OnMergeConfigurations
        /// </summary>
        private void MergeConfigurations()
        {
            EnqueueCommand(OnMergeConfigurations);
        }

        /// <summary>
        /// execute OnCleanupLayouts
        /// </summary>
        private void CleanupLayouts()
        {
            EnqueueCommand(OnCleanupLayouts);
        }

        /// <summary>
        /// execute OnTableConfiguration
        /// </summary>
        private void TableConfiguration()
        {
            EnqueueCommand(OnTableConfiguration);
        }

        /// <summary>
        /// execute OnChangeServer
        /// </summary>
        private void ChangeServer(qualelia.Client.View.ServerInfo info)
        {
            // Only ServerType 0 (online) and 1 (history) are accepted; other values are ignored
            // without a message.
            if (info is null)
                return;

            if (info.ServerType > 1 || info.ServerType < 0)
                return;

            qualelia.Client.ServerInfo newInfo = new qualelia.Client.ServerInfo(info.Address, info.Port);
            bool isHistoryServer = info.ServerType == 1; //currently no other values supported
            bool userDefinedLogin = false;
            // Explicit credentials win. Otherwise the login settings of the matching existing
            // server are copied, so changing only the address keeps the current login.
            if (!string.IsNullOrEmpty(info.UserName))
            {
                newInfo.UseCurrentWindowsUser = false;
                newInfo.UserName = info.UserName;
                newInfo.Password = info.Password;
                userDefinedLogin = true;
            }
            else if (isHistoryServer)
            {
                newInfo.UseCurrentWindowsUser = _parent.clientConfiguration.HdServerInfo.UseCurrentWindowsUser;
                newInfo.UserName = _parent.clientConfiguration.HdServerInfo.UserName;
                newInfo.Password = _parent.clientConfiguration.HdServerInfo.Password;
            }
            else
            {
                newInfo.UseCurrentWindowsUser = _parent.clientConfiguration.ServerInfo.UseCurrentWindowsUser;
                newInfo.UserName = _parent.clientConfiguration.ServerInfo.UserName;
                newInfo.Password = _parent.clientConfiguration.ServerInfo.Password;
            }

            // Values are captured now, but the connection is made later on the UI thread through
            // the queue.
            EnqueueCommand(() => _parent.ExternalConnectToServer(isHistoryServer, newInfo, userDefinedLogin));
        }

        /// <summary>
        /// execute OnChangeState
        /// </summary>
        private void ChangeState(FormWindowState state)
        {
            // no invoke required; this method gets called in the UI thread -> OnChangeState needs to be run in UI thread
            _parent.ibads(state);
        }

        /// <summary>
        /// execute OnChangePlotDisplayStyle
        /// </summary>
        private void ChangePlotDisplayStyle(DisplayStyle style)
        {
            // no invoke required; this method gets called in the UI thread -> OnChangePlotDisplayStyle needs to be run in UI thread
            switch (style)
            {
                case DisplayStyle.PPM:
                    _parent.DisplayStyleSetting = ibaas.ibaa;
                    break;
                case DisplayStyle.PostPulse:
                    _parent.DisplayStyleSetting = ibaas.ibab;
                    break;
                case DisplayStyle.PrePulse:
                    _parent.DisplayStyleSetting = ibaas.ibac;
                    break;
                case DisplayStyle.Trending:
                    _parent.DisplayStyleSetting = ibaas.ibad;
                    break;
                case DisplayStyle.Messages:
                    _parent.DisplayStyleSetting = ibaas.ibae;
                    break;
                case DisplayStyle.GridChannelHistory:
                    _parent.DisplayStyleSetting = ibaas.ibaf;
                    break;
                case DisplayStyle.Raw:
                    _parent.DisplayStyleSetting = ibaas.ibag;
                    break;
                default:
                    break;
            }
            // Runs even for an unlisted style, when the default case leaves the style as it was.
            _parent.ibadc(true);
        }

        #endregion

        /// <summary>
        /// queues the invoker and starts the execution in the UI thread if none is running
        /// </summary>
        /// <param name="invoker">invoker</param>
        private void EnqueueCommand(MethodInvoker invoker)
        {
            // Not synchronized. Callers are expected to use the UI thread so _pending and the
            // queue are not raced.
            _delayedCommands.Enqueue(invoker);
            if (_pending)  // another invoke is running?
            {
                return;
            }

            qualeliaLogger.DebugFormat("Starting command execution");

            // start new invoker
            _pending = true;
            // BeginInvoke returns at once, so the command runs after the current UI message
            // instead of inside the caller's call stack.
            _parent.BeginInvoke(new MethodInvoker(ExecuteCommands));
        }

        private void ExecuteCommands()
        {
            // Commands queued while one is running are picked up by this same loop, so they run in
            // FIFO order without a new BeginInvoke.
            try
            {
                while (_delayedCommands.Count > 0)
                {
                    qualeliaLogger.DebugFormat("Executing command");
                    MethodInvoker work = _delayedCommands.Dequeue();
                    // If this throws, the finally block clears _pending and posts a new run for
                    // the commands still queued.
                    work.Invoke();
                    qualeliaLogger.DebugFormat("Command finished");
                }

                qualeliaLogger.DebugFormat("All commands finished");
            }
            finally
            {
                _pending = false;
                if (_delayedCommands.Count > 0)
                {
                    _pending = true;
                    _parent.BeginInvoke(new MethodInvoker(ExecuteCommands));
                }
            }
        }

        private void OnRecentLayoutsChanged()
        {
            _parent.ibae();
        }

        private void OnMergeConfigurations()
        {
            _parent.ibafz(null, EventArgs.Empty);
        }

        private void OnCleanupLayouts()
        {
            _parent.ibacw(null, EventArgs.Empty);
        }

        private void OnTableConfiguration()
        {
            _parent.ibady(null, EventArgs.Empty);
        }
    }
}
