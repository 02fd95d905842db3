/*
 * Hosts a Chromium-based browser control as a view plugin. The constructor puts the browser
 * control and a toolbar into one container control, and starts a 100 ms UI timer for downloads.
 * Settings go out through CreateSettings as a clone, are edited in the properties dialog, and come
 * back through ApplySettings. ApplySettings updates the toolbar and address bar, and hands
 * monitoring or refresh changes to the refresher. Designing, ancestor and disposal events
 * re-parent the Chromium browser through UpdateChromiumBrowserParent, and the view reloads when
 * that call returns true. Download updates can arrive off the timer's thread through
 * OnDownloadUpdate; they are queued, then drained on the timer tick into one DownloadForm per
 * download id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CefSharp;
using qualelia.Client.View;
using qualelia.View.Utility;
using qualelia.Views.WebBrowser.Properties;

namespace qualelia.Views.WebBrowser
{
    internal class BrowserView : IMultiSourceView, IView, IDisposable, IViewWithProperties2, IViewWithProperties, IPrintable, IBrowserView, IDesigningChanged, IInteractiveView
    {
        /// <summary>
        /// Returned by ViewType as the identifier of this kind of view.
        /// </summary>
        public const string PluginViewType = "WebBrowser";

        private readonly IViewHost3 host;
        private readonly DelayProvider provider;
        private readonly BrowserControl browserControl;
        private readonly Control mainControl;
        /// <summary>
        /// Replaced in ApplySettings by newSettings.Clone() rather than assigned the caller's
        /// object.
        /// </summary>
        private BrowserSettings settings;
        private readonly BrowserRefresher browserRefresher;

        private string name = Resources.WebBrowser;
        private bool locked = false;
        private bool bAllowInteraction = false;
        private bool hidden = false;
        private bool realTime = true;
        /// <summary>
        /// Set once by OnBeforeDisposing. Once true, OnDesigningChanged stops re-parenting and
        /// OnDownloadUpdate rejects further updates.
        /// </summary>
        public bool Disposing = false;


        private ViewPropertiesForm propForm;
        /// <summary>
        /// Working copy that the properties page edits while the dialog is open. OnApplyProperties
        /// applies it on each Save.
        /// </summary>
        private BrowserSettings propSettings;

        private readonly TimeSpan updateTime = TimeSpan.FromMilliseconds(100);

        protected ToolStrip toolBar;
        protected ToolStripButton btGoForward;
        protected ToolStripButton btGoBack;
        protected ToolStripButton btRefresh;

        /// <summary>
        /// Drains itemQueue on the UI thread every 100 ms, so download forms are only touched from
        /// that thread.
        /// </summary>
        private System.Windows.Forms.Timer downloadTimer;
        /// <summary>
        /// Download id to its open form. It is guarded by a lock because OnDownloadUpdate reads it
        /// from the caller's thread while the timer tick adds to it.
        /// </summary>
        private Dictionary<int, DownloadForm> pendingDownloads;
        private ConcurrentQueue<DownloadItem> itemQueue;

        /// <summary>
        /// browserControl and browserRefresher must exist before InitializeToolbar runs, because
        /// the toolbar buttons bind to their GoBack, GoForward and DoRefresh methods.
        /// </summary>
        public BrowserView(IViewHost3 host)
        {
            this.host = host;

            settings = new BrowserSettings();
            browserRefresher = new BrowserRefresher(this);
            mainControl = new Control();

            pendingDownloads = new Dictionary<int, DownloadForm>();
            itemQueue = new ConcurrentQueue<DownloadItem>();

            downloadTimer = new System.Windows.Forms.Timer();
            downloadTimer.Interval = 100;
            downloadTimer.Tick += OnDownloadTimerTick;
            downloadTimer.Start();

            browserControl = new BrowserControl(this);
            browserControl.Dock = DockStyle.Fill;
            // When the browser control is disposed, BrowserControl_Disposed stops the download
            // timer and closes any open download forms.
            browserControl.Disposed += BrowserControl_Disposed;
            mainControl.Controls.Add(browserControl);
            // Attaching the container to a parent, or removing it from one, reruns the designing
            // logic.
            mainControl.ParentChanged += MainControl_ParentChanged;
            mainControl.Size = BrowserControl.InitialSize;
            
            provider = new DelayProvider(host);

            InitializeToolbar();
        }

        public DelayProvider Provider
        {
            get { return provider; }
        }

        public BrowserSettings Settings
        {
            get { return settings; }
        }

        public IViewHost3 Host
        {
            get { return host; }
        }

        public BrowserControl BrowserControl
        {
            get { return browserControl; }
        }
        public BrowserRefresher Refresher 
        {
            get { return browserRefresher; }
        }
        public ToolStrip Toolbar
        {
            get { return toolBar; }
        }
        /// <summary>
        /// If the host offers no IDesigningProvider, the view is treated as being designed.
        /// </summary>
        internal bool IsDesigning()
        {
            if (!(host.GetService(typeof(IDesigningProvider)) is IDesigningProvider designing)) return true;
            return designing.IsDesigning(true);
        }

        public void OnDesigningChanged(IViewContainer plrView)
        {
            // Returns early when this view is among the sub-views that GetAllSubViews reports for
            // plrView.
            if (ContainedView.GetAllSubViews(null, false, plrView).Select((x) => x.View).Contains(this)) return;
            if (Disposing) return;//When disposing the form is removed again -> but we cant destroy the webcontrol

            OnDesigningChangedInternal();
        }

        private void MainControl_ParentChanged(object sender, EventArgs e)
        {
            OnDesigningChangedInternal();
        }

        /// <summary>
        /// A container with no parent is treated as designing. The refresher reloads the address
        /// only when UpdateChromiumBrowserParent returns true.
        /// </summary>
        private void OnDesigningChangedInternal()
        {
            bool designing = mainControl.Parent == null;

            if (browserControl.UpdateChromiumBrowserParent(designing))
            {
                browserRefresher.ReloadAddress();
            }
        }


        /// <summary>
        /// Safe to call repeatedly. Disposing is set before re-parenting so that the ParentChanged
        /// and designing notifications raised during teardown return early.
        /// </summary>
        public void OnBeforeDisposing()
        {
            if (Disposing) return;

            Disposing = true;
            browserControl.UpdateChromiumBrowserParent(true);
        }

        /// <summary>
        /// Always re-parents as not designing. Unlike the designing path, it reloads through the
        /// browser control, not the refresher.
        /// </summary>
        public void OnAncestorsChanged()
        {
            if (browserControl.UpdateChromiumBrowserParent(false))
            {
                browserControl.ReloadCurrentAddres();
            }
        }

        public BrowserSettings CreateSettings()
        {
            return settings.Clone();
        }

        /// <summary>
        /// The live settings are always replaced, but side effects depend on comparisons. Toolbar
        /// and address bar visibility are updated only if EqualsNotOverride reports old and new as
        /// different. The read-only state here is locked OR ReadOnlyAddressBar.
        /// </summary>
        public void ApplySettings(BrowserSettings newSettings)
        {
            var old = settings;
            settings = newSettings.Clone();
            if (!old.EqualsNotOverride(newSettings))
            {
                UpdateToolbarVisibility();
                browserControl.UpdateAddressBarVisibility(settings.ShowAddressBar);
                browserControl.UpdateAddressBarReadOnlyState(locked || settings.ReadOnlyAddressBar);
            }
            //Apply immediately if not just override setting changed
            if (!old.MonitorSettings.EqualsNotOverride(settings.MonitorSettings)
                || !old.RefreshSettings.EqualsNotOverride(settings.RefreshSettings)
                || old.MonitorSettings.AddressBase != settings.MonitorSettings.AddressBase
                || !BrowserMonitorSettings.EqualAddressPlaceholders(old.MonitorSettings, settings.MonitorSettings)
                || settings.MonitorSettings.DependsOnPlaceholders)
            {
                // Because of the DependsOnPlaceholders term, placeholder-dependent monitoring
                // re-applies on every call, even when nothing was compared as changed.
                browserRefresher.ApplySettings();
            }
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;
        /// <summary>
        /// Order: BeforePropertiesShown is raised, propSettings is cloned, a node is added whose
        /// ControlGeneral page is created lazily over propSettings, then PropertiesShown is raised
        /// with that node. The dialog is modal, so Save handlers run before ShowDialog returns.
        /// Events pass null as sender and this view as the second argument.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            var beforeShown = BeforePropertiesShown;
            if (beforeShown != null)
            {
                beforeShown(null, this);
            }

            propSettings = CreateSettings();

            GenericViewProperties prop = new GenericViewProperties();
            var genNode = prop.AddNode(
                Resources.WebBrowser,
                Resources.internetconnection16,
                null,
                () => new ControlGeneral(propSettings, host, false),
                false);

            var shown = PropertiesShown;
            if (shown != null)
            {
                shown(genNode, this);
            }

            // Save is subscribed only while the dialog is open and is removed after the form is
            // disposed.
            prop.Save += OnApplyProperties;
            propForm = new ViewPropertiesForm(prop);
            propForm.Size = new Size(1024, 768);
            propForm.ShowDialog(parent);
            propForm.Dispose();
            propForm = null;
            prop.Save -= OnApplyProperties;
        }

        /// <summary>
        /// ApplySettings clones propSettings, so edits made after this Save do not reach the live
        /// settings until the next Save.
        /// </summary>
        public void OnApplyProperties(object sender, EventArgs e)
        {
            ApplySettings(propSettings);
            var applied = PropertiesApplied;
            if (applied != null)
            {
                applied(null, this);
            }
        }
        /// <summary>
        /// Buttons are added with empty text, so they show icons only. Each click handler calls
        /// straight into the browser control or the refresher.
        /// </summary>
        protected virtual void InitializeToolbar()
        {
            toolBar = new ToolStrip();

            toolBar.Dock = DockStyle.Top;
            toolBar.Location = new Point(0, 0);
            toolBar.ImageScalingSize = new Size(24, 24);
            toolBar.GripStyle = ToolStripGripStyle.Hidden;
            toolBar.AutoSize = true;

            
            btGoBack = (ToolStripButton)toolBar.Items.Add(string.Empty, Properties.Resources.arrowLeft, browserControl.GoBack);
            btGoBack.ToolTipText = Resources.Backward;
            btGoForward = (ToolStripButton)toolBar.Items.Add(string.Empty, Properties.Resources.arrowRight, browserControl.GoForward);
            btGoForward.ToolTipText = Resources.Forward;

            btRefresh = (ToolStripButton)toolBar.Items.Add(string.Empty, Properties.Resources.arrowRefresh, browserRefresher.DoRefresh);
            btRefresh.ToolTipText = Resources.Refresh;

            UpdateToolbarVisibility();

            mainControl.Controls.Add(toolBar);
            // In WinForms docking, the control at the back of the z-order docks first. The toolbar
            // therefore claims the top edge, and the fill-docked browser takes the rest.
            toolBar.SendToBack();

        }

        /// <summary>
        /// The toolbar is disabled whenever the view is locked. Button states are recomputed only
        /// while the toolbar is visible.
        /// </summary>
        private void UpdateToolbarVisibility()
        {   
            toolBar.Visible = settings.ShowToolbar;
            toolBar.Enabled = !locked;
            if (toolBar.Visible)
            {
                UpdateToolbarButtons();
            }
        }

        public void UpdateToolbarButtons()
        {
            // Back and forward enablement follows the browser's own history. Refresh is always
            // enabled.
            btGoBack.Enabled = browserControl.CanGoBack();
            btGoForward.Enabled = browserControl.CanGoForward();
            btRefresh.Enabled = true;
        }


        public TimeSpan UpdateTime
        {
            get
            {
                return updateTime;
            }
        }

        public Control MainControl
        {
            get
            {
                return mainControl;
            }
        }

        public string ViewType
        {
            get
            {
                return PluginViewType;
            }
        }

        public string ViewName
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                locked = value;
                // Example: locked true, AllowInteraction true, ReadOnlyAddressBar false gives an
                // editable address bar. The toolbar's Enabled state is not changed here; it
                // follows locked only when UpdateToolbarVisibility runs.
                bool setReadonly = (locked && !bAllowInteraction) || settings.ReadOnlyAddressBar;
                browserControl.UpdateAddressBarReadOnlyState(setReadonly);
            }
        }
        public bool AllowInteraction
        {
            get
            {
                return bAllowInteraction;
            }
            set
            {
                bAllowInteraction = value;
                // Reassigns Locked to itself so the read-only state is recomputed with the new
                // interaction flag.
                Locked = locked;
            }
        }

        public bool Hidden
        {
            get
            {
                return hidden;
            }
            set
            {
                hidden = false;
            }
        }

        public bool Realtime
        {
            get
            {
                return realTime;
            }
            set
            {
                realTime = value;
            }
        }

        public void HandleBeginDrag()
        {
        }

        public void HandleEndDrag()
        {
        }

        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // The refresher handles time advances; the overload below ignores them.
            browserRefresher.AdvanceTime(advanceInfos);
        }

        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
        }

        public void OnChannelsUpdated()
        {
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // Any serialization exception is caught and discarded, so saving the surrounding
            // layout continues.
            try
            {
                settings.SaveToXml(xmlOut);
            }
            catch (Exception)
            {
            }
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            try
            {
                // Parsing into a fresh object means a load failure leaves the current settings in
                // place, unless the failure happens inside ApplySettings itself.
                var node = new BrowserSettings();
                node.LoadFromXml(xmlIn);
                ApplySettings(node);
            }
            catch (Exception)
            {
            }
        }

        public void AddChannel(string id)
        { 
            
        }

        public void GetChannels(List<string> channels)
        {

        }

        public void Dispose()
        {
            // Disposing the browser control raises its Disposed event, which stops the download
            // timer and closes download forms before the refresher is disposed.
            browserControl.Dispose();
            browserRefresher.Dispose();
        }

        public event EventHandler BeginDrag
        {
            add { }
            remove { }
        }

        public event EventHandler EndDrag
        {
            add { }
            remove { }
        }

        public void Print(Graphics printGfx, Rectangle printRect)
        {
            // The snapshot of the whole container, toolbar included, is scaled to fill printRect.
            printGfx.DrawImage(BrowserControlPrinter.Snapshot(mainControl), printRect);
        }

        public Size PixelSize
        {
            get
            {
                if (mainControl != null)
                {
                    return mainControl.Size;
                }
                return Size.Empty;
            }
        }

        internal bool ShowFileSaveDialog(ref string fileName)
        {
            // Called from a non-UI thread, it re-enters itself on the UI thread through Invoke.
            // The ref argument travels in args, and the possibly changed name is read back from
            // args.
            if (MainControl.InvokeRequired)
            {
                object[] args = new object[] { fileName };
                bool res = (bool)MainControl.Invoke(new ShowFileSaveDialogDelegate(ShowFileSaveDialog), args);
                fileName = (string)args.First();
                return res;
            }
            // In monitored-folder mode no dialog is shown and false is returned.
            if (settings.MonitorSettings.MonitoringType == MonitoringType.MonitoredFolder)
                return false;
            using (var sfd = new SaveFileDialog())
            {
                sfd.FileName = fileName;
                // Filter example: "report.pdf" gives "*.pdf|*.pdf|" followed by AllFilesFilter and
                // "|*.*". A name without an extension gets only the all-files entry.
                StringBuilder sb = new StringBuilder();
                string ext = Path.GetExtension(fileName);
                if (!string.IsNullOrEmpty(ext))
                {
                    sb.AppendFormat("*{0}|*{0}|", ext);
                }
                sb.Append(Resources.AllFilesFilter);
                sb.Append("|*.*");
                sfd.Filter = sb.ToString();
                if (sfd.ShowDialog(MainControl) == DialogResult.OK)
                {
                    fileName = sfd.FileName;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private delegate bool ShowFileSaveDialogDelegate(ref string fileName);

        /// <summary>
        /// Every update is queued, even for a download whose form was cancelled. The return value
        /// is false while disposing or after the user cancelled that download's form, and true
        /// otherwise.
        /// </summary>
        internal bool OnDownloadUpdate(DownloadItem item)
        {
            if (Disposing) return false;
            itemQueue.Enqueue(item);
            DownloadForm form;
            bool found;
            lock (pendingDownloads)
            {
                found = pendingDownloads.TryGetValue(item.Id, out form);
            }
            if (found)
            {
                if (form.IsCancelled) return false; //Do not further process download
            }
            return true;
        }

        /// <summary>
        /// Drains the whole queue on each tick. The first update for an id creates its form, the
        /// form appears only once some bytes have arrived, and each update refreshes it.
        /// </summary>
        private void OnDownloadTimerTick(object sender, EventArgs e)
        {
            while (itemQueue.TryDequeue(out DownloadItem item))
            {
                DownloadForm form;
                lock (pendingDownloads)
                {
                    if (!pendingDownloads.TryGetValue(item.Id, out form))
                    {
                        // A cancelled update with no form yet is dropped, so no form is ever
                        // created for it.
                        if (item.IsCancelled) continue;
                        form = new DownloadForm(item.Id);
                        form.FormClosed += OnDownloadFormClosed;
                        pendingDownloads.Add(item.Id, form);
                    }
                }
                if (item.IsCancelled)
                {
                    // Closing raises FormClosed, and OnDownloadFormClosed then removes the id from
                    // pendingDownloads.
                    form.Close();
                    continue;
                }
                // Show with browserControl as owner, done once, when the first non-zero byte count
                // arrives.
                if (item.ReceivedBytes != 0 && !form.Visible)
                {
                    form.Show(browserControl);
                }
                form.UpdateItem(item);
            }
        }

        /// <summary>
        /// Removing the id means a later update with the same id creates a new form.
        /// </summary>
        private void OnDownloadFormClosed(object sender, FormClosedEventArgs e)
        {
            if (sender is DownloadForm form)
            {
                form.FormClosed -= OnDownloadFormClosed;
                lock (pendingDownloads)
                {
                    pendingDownloads.Remove(form.Id);
                }
            }
        }

        private void BrowserControl_Disposed(object sender, EventArgs e)
        {
            // Nulling the timer makes a second Disposed notification skip this step.
            if (downloadTimer != null)
            {
                downloadTimer.Stop();
                downloadTimer.Dispose();
                downloadTimer = null;
            }

            lock (pendingDownloads)
            if (pendingDownloads.Count > 0)
            {
                foreach (var f in pendingDownloads.Values)
                {
                    // The handler is detached before Close, so OnDownloadFormClosed cannot remove
                    // entries from the dictionary while it is being enumerated. The lock covers
                    // the whole if block.
                    f.FormClosed -= OnDownloadFormClosed;
                    f.Close();
                }
                pendingDownloads.Clear();
            }
        }
    }
}
