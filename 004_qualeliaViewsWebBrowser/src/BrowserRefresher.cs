namespace qualelia.Views.WebBrowser
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using qualelia.Client.Data;
    using qualelia.View.Utility;
    using AdvanceInfo = qualelia.Client.View.AdvanceInfo;

    /// <summary>
    /// Handles data for placing placeholders in browser control (when monitoring is set to placeholders) or detects when monitored file changes
    /// and changes display content accordingly
    /// </summary>
    class BrowserRefresher
    {
        #region Data Members
        /// <summary>
        /// View whose browser control is using this refresher
        /// </summary>
        BrowserView view;

        /// <summary>
        /// File monitor  in case of monitored folder type
        /// </summary>
        FileMonitor fileMonitor;

        /// <summary>
        /// Info of subscribed channel that stores desired trigger signal. Used when refreshing on trigger
        /// </summary>
        IChannelInfo2 triggerInfo;

        /// <summary>
        /// Storage of subscribed infos used as browser address placeholders
        /// </summary>
        List<IChannelInfo2> placeholderInfos;

        /// <summary>
        /// Text data that appears in browser address when refreshing is triggered
        /// </summary>
        string[] placeholderValues;

        /// <summary>
        /// When refreshing by trigger, remembers source advance time
        /// </summary>
        long lastStamp;

        /// <summary>
        /// when refreshing on trigger, remembers previous state. Used for triggering only on up-front
        /// </summary>
        bool bLastTriggerVal;

        /// <summary>
        /// Remembers last update time when refreshing periodically, simply the time when tick/request for new value was issued
        /// </summary>
        long lastUpdateTime;

        /// <summary>
        /// Returns <c>true</c> if the address of the <see cref="BrowserControl"/> should get updated.
        /// </summary>
        bool bForceUpdate;

        /// <summary>
        /// Set after a monitored folder is configured so the first marked file loads even when
        /// TriggerOnEveryNew is off.
        /// </summary>
        bool bForceFileMarkedUpdate;

        Timer timer;
        #endregion Data Members

        #region Constructors

        /// <summary>
        /// Initializes <see cref="BrowserRefresher"/>
        /// </summary>
        /// <param name="view">View with refreshing settings and browser control</param>
        public BrowserRefresher(BrowserView view)
        {
            this.view = view;
            this.placeholderInfos = new List<IChannelInfo2>();
            this.placeholderValues = null;
            this.triggerInfo = null;
            this.fileMonitor = null;
            // Reset sets the -1 stamps that the refresh checks treat as a first pass.
            Reset();
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        public void Dispose()
        {
            // An empty id releases the trigger subscription held with the provider.
            UpdateChannelInfo(ref this.triggerInfo, string.Empty);
            for (int i = 0; i < this.placeholderInfos.Count; i++)
            {
                IChannelInfo2 info = this.placeholderInfos[i];
                // info is a local copy, which is fine here since the list is cleared right after.
                UpdateChannelInfo(ref info, string.Empty);
            }
            this.placeholderInfos.Clear();
            this.placeholderValues = null;
            if (fileMonitor != null)
            {
                fileMonitor.Stop();
                fileMonitor.FileMarked -= FileMonitor_FileMarked;
                fileMonitor = null;
            }

            if (timer != null)
            {
                timer.Enabled = false;
                timer.Tick -= Timer_Tick;
                timer.Dispose();
                timer = null;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the view that this refresher belongs to
        /// </summary>
        public BrowserView View { get { return view; } }

        /// <summary>
        /// Returns active refresh settings
        /// </summary>
        public BrowserRefreshSettings RefreshSettings { get { return view.Settings.RefreshSettings; } }

        /// <summary>
        /// Returns active monitoring settings
        /// </summary>
        public BrowserMonitorSettings MonitoringSettings { get { return view.Settings.MonitorSettings; } }

        /// <summary>
        /// Returns type of refresher that should get used
        /// </summary>
        public BrowserRefreshType RefreshType { get { return this.RefreshSettings.RefreshType; } }

        /// <summary>
        /// Returns available placeholders,
        /// </summary>
        List<AddressPlaceholder> Placeholders { get { return this.view.Settings.MonitorSettings.Placeholders; } }

        //placeholder values are placed to these positions in format
        /// <summary>
        /// Returns address format that placeholder values will be placed into
        /// </summary>
        string AddressBase { get { return this.view.Settings.MonitorSettings.AddressBase; } }

        /// <summary>
        /// Returns refresh interval in ticks
        /// </summary>
        long PeriodInTicks { get { return view.Settings.RefreshSettings.PeriodInSeconds * 1000L * 10000L; } }

        /// <summary>
        /// Applies view's settings to the refresher, in order to know which signal ids to look for when refreshing
        /// </summary>
        public void ApplySettings()
        {
            MonitoringType monMethod = this.MonitoringSettings.MonitoringType;

            //trigger info
            string triggerId = this.RefreshType == BrowserRefreshType.Trigger ? this.RefreshSettings.TriggerSignalId : string.Empty;
            UpdateChannelInfo(ref this.triggerInfo, triggerId);


            //placeholders
            //remove unused refences
            int N = monMethod == MonitoringType.Placeholder ? this.Placeholders.Count : 0;
            while (this.placeholderInfos.Count > N)
            {
                IChannelInfo2 info = this.placeholderInfos[this.placeholderInfos.Count - 1];
                UpdateChannelInfo(ref info, string.Empty);
                this.placeholderInfos.RemoveAt(this.placeholderInfos.Count - 1);
            }
            //add or update
            for (int n = 0; n < N; n++)
            {
                // Slots beyond the current list are new subscriptions; existing slots are
                // resubscribed only if their id changed.
                bool bAdd = n >= this.placeholderInfos.Count;
                IChannelInfo2 info = bAdd ? null : this.placeholderInfos[n];
                UpdateChannelInfo(ref info, this.Placeholders[n].SignalId);
                if (bAdd) this.placeholderInfos.Add(info);
                else this.placeholderInfos[n] = info;
            }

            //update what's wrong
            for (int n = 0; n < this.placeholderInfos.Count; n++)
            {
                IChannelInfo2 info = this.placeholderInfos[n];
                if (info != null && info.Id != this.Placeholders[n].signalId)
                {
                    UpdateChannelInfo(ref info, this.Placeholders[n].SignalId);
                    this.placeholderInfos[n] = info;
                }
            }

            // The value array is rebuilt to match the new subscription count, so stale values
            // cannot enter the address.
            ResetPlaceholderValues();

            //assign/remove filemonitor    
            if (monMethod == MonitoringType.MonitoredFolder)
            {
                if (this.fileMonitor == null)
                {
                    this.fileMonitor = new FileMonitor(this);
                    this.fileMonitor.FileMarked += FileMonitor_FileMarked;
                }
                this.fileMonitor.ApplyConfiguration(MonitoringSettings);

                // The address is reloaded right away, showing the placeholder page until the
                // monitor has a file.
                ReloadAddress();

                //update on next marked file
                bForceFileMarkedUpdate = true;
            }
            else
            {
                if (this.fileMonitor != null)
                {
                    this.fileMonitor.FileMarked -= FileMonitor_FileMarked;
                    this.fileMonitor.Stop();
                    this.fileMonitor = null;

                    ReloadAddress();
                }
                else
                {
                    ReloadAddress();
                }
            }
        }

        /// <summary>
        /// Updates channel info in refresher
        /// </summary>
        /// <param name="info">info to update</param>
        /// <param name="id">signal id to subscribe</param>
        void UpdateChannelInfo(ref IChannelInfo2 info, string id)
        {
            DelayProvider provider = this.view.Provider;
            if (info != null)
            {
                // The same id keeps the existing subscription so the provider is not asked to drop
                // and add it again.
                if (info.Id == id) return;  //ID is the same dont do anything
                provider.RemoveReferences(new string[] { info.Id }); //remove previous subscription only when something changed
                info = null;
            }

            IChannelInfo2[] result;
            // If the provider returns nothing, info stays null and callers treat that slot as
            // having no data.
            provider.AddReferencesEx(new string[] { id }, out result);
            if (result != null && result.Length > 0)
            {
                info = result[0];
            }
        }

        /// <summary>
        /// After advance arrives, refreshes HTML content if appropriate
        /// </summary>
        /// <param name="advanceInfos">Data pased with advance event</param>
        public  void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            long curTicks = DateTime.UtcNow.Ticks;
            // The start shift is the largest channel timebase, so values are read one sample step
            // behind the advance time.
            long backShift = GetMaxTimebase();

            // Check for needed refresh and get proper shift 
            bool bNeedsRefresh = false;
            switch (this.RefreshType)
            {
                case BrowserRefreshType.Trigger:
                    bNeedsRefresh = NeedsRefresh_Trigger(advanceInfos, ref backShift);
                    //also check if time passed since last update is larger than minimum time required
                    if (curTicks - lastUpdateTime < this.RefreshSettings.MinimumTicksBetweenLoads) bNeedsRefresh = false;
                    break;

                case BrowserRefreshType.Periodically:
                    bNeedsRefresh = NeedsRefresh_Periodic(curTicks, ref backShift);
                    break;

                case BrowserRefreshType.New:
                    bNeedsRefresh = NeedsRefresh_NewPlaceholders(advanceInfos, ref backShift);
                    break;
            }

            //assignment bForceUpdate overrules calculations above
            if (bForceUpdate)
            {
                bNeedsRefresh = true;
                bForceUpdate = false;
            }

            // Now execute actual address load
            if (!bNeedsRefresh) return;
            string address = string.Empty;
            if (this.MonitoringSettings.MonitoringType == MonitoringType.Placeholder)
            {
                UpdatePlaceholderValues(advanceInfos, backShift, placeholderValues);

                address = CalculateDynamicAddress();
            }
            else if (this.fileMonitor != null)
            {
                address = CalculateMonitoredAddress(fileMonitor.FileToLoad);
            }
            this.view.BrowserControl.LoadAddress(address);
            // The time is stored only when a load was requested, so the minimum gap counts from
            // the last real load.
            lastUpdateTime = curTicks;
        }

        private bool NeedsRefresh_Trigger(AdvanceInfo[] advanceInfos, ref long backShift)
        {
            if (this.triggerInfo == null) return false;
            // The advance array is indexed by provider id, so every subscribed provider must have
            // an entry.
            long newStamp = advanceInfos[this.triggerInfo.ProviderId].AdvanceTime;
            //first pass update
            if (lastStamp < 0)
            {
                lastStamp = newStamp;
                return false;
            }

            //backward pass
            if (lastStamp > newStamp)
            {
                Reset();
                return false;
            }

            if (this.triggerInfo.Data == null) return false;
            bool bFired = false;
            TimeRange range = new TimeRange(lastStamp, newStamp);
            IChannelDataIterator iterator = triggerInfo.Data.Read(ref range);
            //no data for whatsoever reason (e.g. getting data from db fails)
            if (iterator == null || range.IsEmpty) return false;
            
            iterator.GotoX(range.Begin);
            long baseShift = backShift;
            //iterate while advance time until signals advance time is reached
            while (!iterator.IsEob())
            {
                bool bVal = iterator.CurrentBool;
                //get rising front only
                if (bVal && !this.bLastTriggerVal)
                {
                    bFired = true;
                    // The shift grows by how far the edge lies behind the advance time, so
                    // placeholder values are read at the edge; with several edges the last one
                    // is used.
                    backShift = baseShift + (newStamp - iterator.CurrentX); //add shift
                }
                // The last value is kept across calls so an edge split between two advances is
                // still seen once.
                bLastTriggerVal = bVal;
                iterator.Next();
            }

            lastStamp = newStamp;
            return bFired;
        }

        private bool NeedsRefresh_Periodic(long curStamp, ref long backShift)
        {
            // This value represents initial update
            if (lastStamp < 0)
            {
                // clear time stamps
                lastStamp = curStamp;
                return false;
            }

            // Substract now the current analysis time from
            // the time stamp (iterate) until the current time stamp
            // is reached.
            long delta = curStamp - lastStamp;

            // If larger than the defined period, issue a trigger and store the remainder
            // of the difference as the new time stamp.
            if (delta >= PeriodInTicks)
            {
                // The remainder is carried over so the period does not drift. For example, a 10 s
                // period and 23 s elapsed gives a 3 s remainder, and the next period counts from 3
                // s back.
                long remainder = delta % PeriodInTicks;
                backShift += remainder;
                lastStamp = curStamp - remainder;

                return true;
            }
            return false;
        }

        private bool NeedsRefresh_NewPlaceholders(AdvanceInfo[] advanceInfos, ref long corr)
        {
            if (this.MonitoringSettings.MonitoringType != MonitoringType.Placeholder) return false;
            if (this.placeholderValues == null) return false;

            //read current values into temporary array
            string[] oldVallues = new string[this.placeholderValues.Length];
            //update values with backshift - it only makes sense when monitoring placeholders
            UpdatePlaceholderValues(advanceInfos, corr, oldVallues); 

            // Any change in any placeholder value, including one becoming empty, counts as new.
            return !oldVallues.SequenceEqual<string>(placeholderValues);
        }

        private void UpdatePlaceholderValues(AdvanceInfo[] advanceInfos, long backShift, string[] values)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            long maxTimeBase = GetMaxTimebase();

            for (int n = 0; n < this.placeholderInfos.Count; n++)
            {
                IChannelInfo2 placeHolder = placeholderInfos[n];
                string value = string.Empty;
                if (placeHolder != null && placeHolder.Valid)
                {
                    // Values are read at the advance time moved back by the shift, for the moment
                    // that caused the refresh.
                    long newt = advanceInfos[placeHolder.ProviderId].AdvanceTime - backShift;

                    ITextChannelData text = (placeHolder as ITextChannelInfo)?.GetTextData();
                    if (text != null)
                    {
                        value = text.GetValue(newt);
                    }
                    else if (placeHolder.Data != null)
                    {
                        // The read window spans one largest timebase on each side of the time, so
                        // a sample nearby is found.
                        TimeRange range = new TimeRange(newt - maxTimeBase, newt + maxTimeBase);
                        IChannelDataIterator iterator = placeHolder.Data.Read(ref range);
                        if (iterator != null && !range.IsEmpty)
                        {
                            iterator.GotoX(newt);
                            if (!iterator.IsEob())
                            {
                                // Invariant culture keeps the decimal point the same whatever the
                                // operator's locale, since the value goes into an address.
                                value = iterator.CurrentFloat.ToString(ci);
                            }
                        }
                    }
                }
                // Trailing whitespace is dropped so padded text values do not change the address
                // or count as new.
                values[n] = value == null ? string.Empty : value.TrimEnd();
            }
        }

        private long GetCorrectedTimeRef(long timeRef)
        {
            return timeRef - GetMaxTimebase();
        }

        private long GetMaxTimebase()
        {
            Int64 maxtb = 0;

            var ai = this.triggerInfo;
            if (ai?.Channel != null && ai.Valid) maxtb = Math.Max(maxtb, (long)ai.Channel.Timebase);
            foreach (var ils in this.placeholderInfos)
            {
                if (ils != null && ils.Valid && ils.Channel != null) maxtb = Math.Max(maxtb, (long)ils.Channel.Timebase);

            }
            return maxtb;
        }

        private string CalculateDynamicAddress()
        {
            string loaded = AddressBase;
            for (int n = 0; n < this.Placeholders.Count; n++)
            {
                // Placeholder n replaces every "{n}" in the base address; a missing value leaves
                // an empty string there.
                loaded = loaded.Replace("{" + n + "}", placeholderValues[n]);
            }
            return loaded;
        }

        private string CalculateMonitoredAddress(string fileName)
        {
            return fileName;
        }

        public void ReloadAddress()
        {
            // Reset clears trigger history and pending forced updates before a new address is
            // chosen.
            this.Reset();
            if (this.MonitoringSettings.MonitoringType == MonitoringType.Placeholder)
            {
                if (!this.view.Settings.MonitorSettings.DependsOnPlaceholders)
                {
                    //dont do anything with address just assign it, no address formats will get displayed
                    this.view.BrowserControl.LoadAddress(this.AddressBase);
                }
                else
                {
                    ForceUpdate();
                }
            }
            else if (this.fileMonitor != null)
            {
                // With no file found yet a placeholder page is shown instead of an empty address.
                if (!string.IsNullOrEmpty(this.fileMonitor.FileToLoad)) ForceUpdate();
                else
                {
                    this.view.BrowserControl.LoadAddress(BrowserControl.NoAddressAvailable);
                }
            }
        }

        public void OnLoad()
        {
            ForceUpdate();
        }

        private void FileMonitor_FileMarked()
        {
            // Only events from other threads are handled; a call already on the UI thread is
            // ignored.
            if (this.view.BrowserControl.InvokeRequired)
            {
                this.view.BrowserControl.BeginInvoke(new FileMarkedHandler(OnMarkedFileChanged));
            }
        }

        private void OnMarkedFileChanged()
        {
            // && binds tighter than ||, so a pending first-file update fires whatever the
            // settings.
            if (this.RefreshSettings.TriggerOnEveryNew && this.MonitoringSettings.MonitoringType == MonitoringType.MonitoredFolder || bForceFileMarkedUpdate)
            {
                ForceUpdate();
                bForceFileMarkedUpdate = false;
            }
        }

        private void ForceUpdate()
        {
            bForceUpdate = true;

            //dont update rigth now, update after some time in case size or visibility changes
            if (timer == null)
            {
                timer = new Timer();
                // A 500 ms delay lets size and visibility settle before loading; restarting during
                // the wait does not stretch it.
                timer.Interval = 500;
                timer.Tick += Timer_Tick;
            }
            if (!timer.Enabled)
            {
                timer.Start();
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (timer == null) return;
            if (!timer.Enabled) return;
            // While a page is loading the timer keeps running and tries again on the next tick.
            if (this.view.BrowserControl.ChromiumBrowser.IsLoading)
            {
                return;
            }
            timer.Stop();

            //update
            if (bForceUpdate)
            {
                ExecuteForcedUpdate();
            }
        }

        public void OnAddressChanged(string currentAddress)
        {
            // Reaching the initial blank page means the browser is ready, so a pending load runs
            // now rather than waiting for the timer.
            if (currentAddress == BrowserControl.InitialAddress)
            {
                ExecuteForcedUpdate();
            }
        }

        private void ExecuteForcedUpdate()
        {
            string addr = string.Empty;
            if (MonitoringSettings.MonitoringType == MonitoringType.MonitoredFolder)
            {
                addr = CalculateMonitoredAddress(fileMonitor?.FileToLoad);
            }
            else
            {
                //dynamic or placeholders - try first address
                addr = CalculateDynamicAddress();
            }

            this.view.BrowserControl.LoadAddress(addr);
            bForceUpdate = false;
        }

        /// <summary>
        /// Refreshes control (button)
        /// </summary>
        public void DoRefresh(object sender, EventArgs e)
        {
            if (this.MonitoringSettings.MonitoringType == MonitoringType.Placeholder)
            {
                if (!this.view.Settings.MonitorSettings.DependsOnPlaceholders)
                {
                    this.view.BrowserControl.ReloadCurrentAddres();
                }
                else
                {
                    ForceUpdate();
                }
            }
            else if (this.fileMonitor != null)
            {
                // A manual refresh loads the current file directly; LoadAddress still skips it if
                // the file is unchanged.
                this.view.BrowserControl.LoadAddress(fileMonitor.FileToLoad);
            }
        }

        private void Reset()
        {
            lastStamp = -1;
            bLastTriggerVal = false;
            lastUpdateTime = -1;
            ResetPlaceholderValues();

            bForceUpdate = false;
            bForceFileMarkedUpdate = false;
            timer?.Stop();
        }

        private void ResetPlaceholderValues()
        {
            // Values start empty and sized to the subscriptions, so the first real values always
            // count as new.
            this.placeholderValues = new string[this.placeholderInfos.Count];
            for (int n = 0; n < this.placeholderValues.Length; n++)
            {
                this.placeholderValues[n] = string.Empty;
            }
        }
        #endregion
    }
}
