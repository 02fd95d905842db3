/*
 * Connects over net.tcp to a user-management service and forwards each contract call to the WCF
 * channel. A timer pings the service every five seconds. A failed ping, or a faulted or closed
 * channel, leads to SafeClose, which stops the timer, tries to log out, closes or aborts the
 * channel and raises OnChannelClosed. The last successful login is kept so that a client built
 * from an older one can log in again. RetrieveMappedDomainGroups matches the user's Active
 * Directory groups against the groups mapped on the server and writes their SIDs into the
 * LoginData.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.ServiceModel;
using System.Xml;
using System.Timers;
using System.Threading;

using System.Linq;

using qualelia.Logging;

using qualelia.CaptureCAM.Utility.AD;
using qualelia.CaptureCAM.Utility;

namespace qualelia.CaptureCAM
{
    public class CCUserManagementClient : ClientBase<ICCUserManagement3>, ICCUserManagement3
    {
        /// <summary>
        /// Shared by every instance and configured once in the static constructor.
        /// </summary>
        static NetTcpBinding binding;
        static string endpoint;

        static CCUserManagementClient()
        {
            // No transport or message security, and reliable sessions are requested off.
            binding = new NetTcpBinding(SecurityMode.None, false);
            binding.OpenTimeout = TimeSpan.FromSeconds(5.0);
            //elongate in case there is a discovery inbetween
            binding.SendTimeout = TimeSpan.FromSeconds(20.0);
            binding.ReceiveTimeout = TimeSpan.FromSeconds(20.0);

            // 20 * 1024 * 1024 = 20,971,520 bytes; in the default buffered transfer mode, WCF
            // requires MaxBufferSize to equal MaxReceivedMessageSize.
            binding.MaxReceivedMessageSize = 20L * 1024L * 1024L;
            binding.MaxBufferSize = 20 * 1024 * 1024;
            binding.MaxBufferPoolSize = 4L * 1024L * 1024L;

            // Lifts the reader limits on string length, array length, depth and name table size.
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;

            binding.ListenBacklog = 100;
            binding.MaxConnections = 100;

            //must not used, we rely on timeouts!
            if (binding.ReliableSession != null) // Mono leaves it null when reliable sessions are off
                binding.ReliableSession.Enabled = false;

            endpoint = "net.tcp://{0}:14809/CCUserManagement";
        }


        System.Timers.Timer tmrPing;
        /// <summary>
        /// Starts signaled so that SafeClose does not block when no ping has run yet.
        /// </summary>
        ManualResetEvent evTimerStopped = new ManualResetEvent(true); 
        /// <summary>
        /// Used both as the ping interval and as the longest time SafeClose waits for a running
        /// ping.
        /// </summary>
        const int pingTimerTimeoutMSecs = 5 * 1000;

        public CCUserManagementClient() : this("localhost") { }
        public CCUserManagementClient(string address)
            : base(binding, new EndpointAddress(string.Format(endpoint, address)))
        {
            // Must run before the channel is used, because it changes the serializer behaviors of
            // the factory's operations.
            SetMaxItemsInObjectGraph(this.ChannelFactory, 5000000);
            ((ICommunicationObject)Channel).Faulted += new EventHandler(OnChannelClose);
            ((ICommunicationObject)Channel).Closed += new EventHandler(OnChannelClose);

            // The first ping happens five seconds after construction; the handler stops and
            // restarts the timer around each ping.
            tmrPing = new System.Timers.Timer(pingTimerTimeoutMSecs);
            tmrPing.Elapsed+=new ElapsedEventHandler(tmrPing_Elapsed);
            tmrPing.Start();


        }

        /// <summary>
        /// CurrentUser is private, but it can be read here because both objects are of the same
        /// class; the login is replayed on the new channel.
        /// </summary>
        public CCUserManagementClient(string address, CCUserManagementClient old) : this(address)
        {
            if (old != null)
                Reconnect(old.CurrentUser);
        }

        /// <summary>
        /// Operations that have no DataContractSerializerOperationBehavior keep their default
        /// limit.
        /// </summary>
        private void SetMaxItemsInObjectGraph(ChannelFactory factory, int maxItems)
        {
            System.ServiceModel.Description.DataContractSerializerOperationBehavior dataContractBehavior = null;
            foreach (System.ServiceModel.Description.OperationDescription op in factory.Endpoint.Contract.Operations)
            {
                dataContractBehavior = op.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>() as System.ServiceModel.Description.DataContractSerializerOperationBehavior;
                if (dataContractBehavior != null)
                {
                    dataContractBehavior.MaxItemsInObjectGraph = maxItems;
                }
            }
        }

        public event EventHandler OnChannelClosed;

        /// <summary>
        /// Both the Faulted and the Closed events are routed here.
        /// </summary>
        private void OnChannelClose(object sender, EventArgs e)
        {
            SafeClose();
        }

        public void SafeClose()
        {
            // Exchanging iPingState for 2 marks the client as closing, so later timer ticks fail
            // their 0-to-1 CompareExchange and return; a previous value of 1 means a ping is
            // running, so this waits up to five seconds for it to finish.
            try
            {
                //we will wait to not stop in the middle of ping, 
                //which started just before the tmrPing.stop() command now executed...
                if ( Interlocked.Exchange(ref iPingState, 2) == 1)
                    evTimerStopped.WaitOne(pingTimerTimeoutMSecs);

                if (tmrPing != null)
                {
                    tmrPing.Stop();
                    // Removal works with a new delegate because delegate equality compares the
                    // target and the method.
                    tmrPing.Elapsed -= new ElapsedEventHandler(tmrPing_Elapsed);
                    tmrPing.Dispose();
                    tmrPing = null;
                }

                ((ICommunicationObject)Channel).Faulted -= new EventHandler(OnChannelClose);
                ((ICommunicationObject)Channel).Closed -= new EventHandler(OnChannelClose);

                //try logout
                LoginData loggedInUser = currentUser;
                try
                {
                    Logout();
                }
                catch (Exception)
                {
                }
                // Logout sets currentUser to null, so it is restored here; a client built from
                // this one can then still reconnect with these credentials.
                currentUser = loggedInUser;

                // The Faulted and Closed handlers were removed above, so closing here does not
                // call SafeClose again; Close is skipped for a faulted channel because only Abort
                // applies there.
                if (InnerChannel.State != CommunicationState.Faulted)
                    InnerChannel.Close();
                else
                    InnerChannel.Abort();
            }
            catch (CommunicationException)
            {
                InnerChannel.Abort();
            }
            catch (TimeoutException)
            {
                InnerChannel.Abort();
            }
            catch (Exception ex)
            {
                InnerChannel.Abort();
                qualeliaLogger.DebugFormat("Unexpected exception in CCUserManagementClient::SafeClose: {0}", ex);
            }
            finally
            {
                // Runs whatever the outcome; copying to a local keeps a concurrent unsubscribe
                // from causing a null call.
                EventHandler onChClosed = OnChannelClosed;
                if (onChClosed != null)
                    onChClosed(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// SafeClose also sets this field to 2, which means closing; only the 0-to-1 and 1-to-0
        /// transitions are made by the ping path.
        /// </summary>
        int iPingState = 0; //0 = stop, 1 = in call



        void tmrPing_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Goes on only when idle, which drops overlapping ticks and any tick after SafeClose
            // has started.
            if (Interlocked.CompareExchange(ref iPingState, 1, 0) != 0)
                return;

            // From here on, SafeClose waits until this ping ends.
            evTimerStopped.Reset();

            try
            {
                //was set to 2?
                if (iPingState != 1 || tmrPing == null)
                    return;

                // Stopped during the ping because a send can take up to 20 seconds, far longer
                // than the interval, and ticks would otherwise pile up.
                tmrPing.Stop();

                Ping();
                // Restarts only if the state is still 1; if SafeClose set it to 2 in the meantime,
                // the timer stays stopped.
                if (Interlocked.CompareExchange(ref iPingState, 0, 1) == 1)
                    tmrPing.Start();
            }
            catch (Exception ex)
            {
                // A ping timeout or any other failure closes the whole client.
                Utility.Logging.HandleSilent(ex, "CCUserManagementClient tmrPing_Elapsed");
                SafeClose();
            }
            finally
            {
                // Signals on every path, including the early return, so SafeClose never waits the
                // full timeout needlessly.
                evTimerStopped.Set();
            }

        }

        #region ICCUserManagement Members

        public void Ping()
        {
            Channel.Ping();
        }

        public bool IsUserManagementOn()
        {
            return Channel.IsUserManagementOn();
        }


        /// <summary>
        /// Set by a successful Login or LoginV4 and cleared by Logout; Reconnect replays it.
        /// </summary>
        LoginData currentUser = null;

        private LoginData CurrentUser
        {
            get { return currentUser; }
        }

        public CUserOperationResult Login(string username, string password)
        {
            CUserOperationResult result =  Channel.Login(username, password);
            if ( result != null && result.Successful )
            {
                // Only the user name and password are kept; a LoginData from the V4 path carries
                // more fields.
                currentUser = new LoginData(username, password);
            }
            return result;
        }

        /// <summary>
        /// Any exception from LoginV4 falls back to the plain Login call; in that case currentUser
        /// is rebuilt from the name and password only.
        /// </summary>
        public CUserOperationResult LoginV4(LoginData loginData)
        {          
            try
            {
                CUserOperationResult result = Channel.LoginV4(loginData);
                if (result != null && result.Successful)
                {
                    currentUser = loginData;
                }
                return result;
            }
            catch (Exception)
            {
                return Login(loginData.UserName, loginData.Pwd);
            }
        }

        public void Logout()
        {
            // Cleared before the remote call, so it stays null even if the call throws.
            currentUser = null;
            Channel.Logout();
        }

        public string GetListOfUsers()
        {
            return Channel.GetListOfUsers();
        }

        public CUserOperationResult ApplyUsers(string listOfUsers, Guid sessionId)
        {
            return Channel.ApplyUsers(listOfUsers, sessionId);
        }

        public CUserOperationResult SetPassword(string username, string password, Guid sessionId)
        {
            return Channel.SetPassword(username, password, sessionId);
        }

        public List<MappedAdGroup> GetMappedAdGroups()
        {
            return Channel.GetMappedAdGroups();
        }

        public void SendLoginLogging(List<CCUserManagementLog> loggings)
        {
            Channel.SendLoginLogging(loggings);
        }

        public CUserOperationResult ChangePassword(LoginData logindata)
        {
            return Channel.ChangePassword(logindata);
        }
        /// <summary>
        /// A null login does nothing, and failures are only logged, so the constructor that calls
        /// this still succeeds.
        /// </summary>
        void Reconnect(LoginData loginData)
        {
            if (loginData == null)
                return;

            try
            {                    
                LoginV4(loginData);     
            }
            catch (Exception ex)
            {
                Utility.Logging.HandleSilent(ex, "CCUserManagementClient Reconnect");
            }
        }

        #endregion


        /// <summary>
        /// The result is unsuccessful when the server list is null or AD raises an AdException; it
        /// is Successful even when no group matched.
        /// </summary>
        public CUserOperationResult RetrieveMappedDomainGroups(LoginData loginData, CCUserManagementLogging logger, List<MappedAdGroup> mappedGroupsOnServer)
        {
            if (logger != null)
                logger.AddLog(string.Format("There exist {0} AD groups on the server.", mappedGroupsOnServer != null ? mappedGroupsOnServer.Count : 0));
            // Reset first, so an early failure return leaves both lists empty, not holding stale
            // values.
            loginData.MappedAdGroupSids = new List<byte[]>();
            loginData.MappedAdGroupNames = new List<string>();
            if (mappedGroupsOnServer != null)
            {
                try
                {
                    Dictionary<int, SecurityIdentifier> sids = null;
                    SecurityIdentifier userSID = null;
                    // Keeps the server's order, so each key in the returned dictionary can index
                    // back into mappedGroupsOnServer.
                    List<ADHelper.ADGroup> grps = mappedGroupsOnServer.Select(grp => new ADHelper.ADGroup(grp.Name, grp.Domain, grp.SID)).ToList();
                    Action<string> additionalLog = null;

                    if (logger != null)
                        additionalLog = msg => { logger.AddLog(msg); };

                    if (ADHelper.TryGetGroupMembership(loginData.Domain,
                                                       loginData.DomainUserName,
                                                       loginData.Pwd,
                                                       grps,
                                                       additionalLog,
                                                      out sids, out userSID))
                    {
                        if (logger != null)
                            logger.AddLog(string.Format("{0} mapped groups found", sids.Count));
                        foreach (KeyValuePair<int, SecurityIdentifier> kvp in sids)
                        {
                            byte[] sidBytes = null;
                            SecurityIdentifier sid = kvp.Value;
                            // The key is a position in mappedGroupsOnServer, given by the order of
                            // grps.
                            MappedAdGroup adGroup = mappedGroupsOnServer[kvp.Key];
                            if (sid != null && ADHelper.TryGetSidBytes(sid, out sidBytes))
                            {
                                byte[] userSIDBytes = null;
                                // Set once for each parsed group, always with the same value, so
                                // UserSID stays unset when no group SID parses.
                                if (ADHelper.TryGetSidBytes(userSID, out userSIDBytes))
                                    loginData.UserSID = userSIDBytes;
                                loginData.MappedAdGroupSids.Add(sidBytes);
                                loginData.MappedAdGroupNames.Add(adGroup.Name);
                            }
                            else
                            {
                                if (logger != null)
                                    logger.AddLog(string.Format("Could not parse SID <<{0}>>", sid));
                            }
                        }
                    }
                    else
                    {
                        if (logger != null)
                            logger.AddLog("No mapped groups found");
                    }
                }
                catch (AdException adEx)
                {
                    // The AD error code and the joined domain are passed back, and the domain goes
                    // in the User field.
                    return new CUserOperationResult { Successful = false, ErrorCode = (int)adEx.ErrorCode, Message = null, User = adEx.JoinedDomain };
                }
            }
            else
                return new CUserOperationResult { Successful = false, Message = Properties.Resources.AdNotSupported };
            return new CUserOperationResult { Successful = true};


        }
    }

}
