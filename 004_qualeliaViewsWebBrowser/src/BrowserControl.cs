namespace qualelia.Views.WebBrowser
{
    using System;
    using System.IO;
    using CefSharp;
    using CefSharp.WinForms;
    using System.Drawing;
    using System.Windows.Forms;
    using qualelia.Logging;
    using qualelia.Client.View;

    /// <summary>
    /// Control that holds browser control and actual web view as single control. Displayed in browser view and in editable areas
    /// </summary>
    internal class BrowserControl : UserControl
    {
        #region Data Members

        private CefSharp.WinForms.ChromiumWebBrowser chromeBrowser = null;

        /// <summary>
        /// Label that is visible if address is incorrect and error message display is enabled
        /// </summary>
        Label errorLabel = null;

        /// <summary>
        /// Initial size of the control
        /// </summary>
        public static Size InitialSize = new Size(500, 300);

        /// <summary>
        /// initial address of newly created Chromium Browser control.
        /// </summary>
        public static string InitialAddress = "about:blank";

        /// <summary>
        /// Address to display notification that address is not set
        /// </summary>
        public static string NoAddressAvailable
        {
            get
            {
                return "http://" + qualelia.Views.WebBrowser.Properties.Resources.NoAddressAvailable + "/";
            }
        }

        ContextMenuStrip contextMenu;

        TextBox textbox;

        BrowserView view;

        /// <summary>
        /// Logically loaded address. Different from loaded address if step waiting is enabled
        /// </summary>
        string currentAddress = string.Empty;

        /// <summary>
        /// Last loaded address, from user input or otherwise
        /// </summary>
        public string CurrentAddress { get { return currentAddress; } }

        /// <summary>
        /// Gets error text if any
        /// </summary>
        string error;

        delegate void AddressChangedDelegate(string text);

        LoadedInfo loadedInfo = new LoadedInfo();

        /// <summary>
        /// Address that was last passed to the browser for loading
        /// </summary>
        public string LoadedAddress { get { return loadedInfo.Address; } }

        #endregion Data Members

        #region Constructors

        /// <summary>
        /// Loads control
        /// </summary>
        /// <param name="view">The view.</param>
        public BrowserControl(BrowserView view)
        {
            // Chromium must be initialized before any ChromiumWebBrowser is created in
            // InitChromeBrowser.
            CefSharpHandler.Initialize();
            this.view = view;
            // The address bar is built before the browser so it exists when the first address
            // change arrives.
            this.UpdateAddressBarVisibility(this.view.Settings.ShowAddressBar);
            this.InitChromeBrowser();
        }

        void InitChromeBrowser()
        {
            // create new content provider object
            chromeBrowser = new CefSharp.WinForms.ChromiumWebBrowser(InitialAddress);

            // fill the whole control
            chromeBrowser.Dock = DockStyle.Fill;

            // register context, request and file (download) handlers
            chromeBrowser.MenuHandler = new ContextMenuHandler(this.view);
            chromeBrowser.RequestHandler = new RequestHandler(this.view);
            chromeBrowser.DownloadHandler = new DownloadHandler(this.view);

            // The browser is not added to Controls here; UpdateChromiumBrowserParent adds it only
            // once the control sits under a client surface.
            chromeBrowser.BringToFront();
        }

        /// <summary>
        /// Releases resources used by this control
        /// </summary>
        /// <param name="disposing">True when managed resources should be released</param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose call from touching fields that were
            // already set to null.
            if (disposing && !this.IsDisposed)
            {
                if (this.Controls.Contains(chromeBrowser)) this.Controls.Remove(chromeBrowser);
                if (chromeBrowser != null)
                {
                    // Handlers are detached before disposing so a late Chromium callback cannot
                    // reach a control that is being torn down.
                    chromeBrowser.AddressChanged -= ChromeBrowser_AddressChanged;
                    chromeBrowser.LoadingStateChanged -= ChromeBrowser_LoadingStateChanged;
                    chromeBrowser.LoadError -= ChromeBrowser_LoadError;
                    chromeBrowser.Dispose();
                    chromeBrowser = null;
                }

                if (errorLabel != null)
                {
                    errorLabel.Dispose();
                    errorLabel = null;
                }

                if (contextMenu != null)
                {
                    contextMenu.Dispose();
                    contextMenu = null;
                }
            }

            base.Dispose(disposing);


        }

        #endregion Constructors

        #region Public Methods

        /// <summary>Gets the chromium browser object, </summary>
        public ChromiumWebBrowser ChromiumBrowser { get { return chromeBrowser; } }

        /// <summary>
        /// /Reloads current address
        /// </summary>
        public void ReloadCurrentAddres()
        {
            // An empty current address means nothing was ever shown, so there is nothing to
            // reload.
            if (!string.IsNullOrEmpty(currentAddress)) LoadAddress(currentAddress);
        }

        public bool CanLoadAddress()
        {
            //try to update only iff parent specified
            return this.chromeBrowser?.Parent != null;
        }

        /// <summary>
        /// Loads url, if different from current page
        /// </summary>
        /// <param name="address">Address to load.</param>
        public void LoadAddress(string address)
        {
            if (address == null) address = string.Empty;

            //additional logic, check whether path does not change
            //  - it may happen that path stays the same, but file has changed
            //check times and sizes
            long lastSize = -1, lastTime = -1;
            // Only an absolute file URI counts as a file; relative paths and web addresses skip
            // the size and time check.
            bool isFile = Uri.TryCreate(address, UriKind.RelativeOrAbsolute, out Uri uri) && uri.IsAbsoluteUri && uri.IsFile;
            if (isFile)
            {
                try
                {
                    // A missing or unreadable file leaves size and time at -1, which still differs
                    // from a recorded real file and so forces a load.
                    FileInfo fi = new FileInfo(uri.LocalPath);
                    lastSize = fi.Length;
                    lastTime = fi.LastWriteTimeUtc.Ticks;
                }
                catch (Exception) { }
            }

            // A web address is always reloaded because IsFile is false; a file reloads only when
            // its path, size or write time changed. For example, the same path with the size going
            // from 1200 to 1350 bytes loads again.
            if (address != loadedInfo.Address || !loadedInfo.IsFile || lastSize != loadedInfo.FileLastSize
                || lastTime != loadedInfo.FileLastModifiedTime)
            {
                // Without a parent the load is skipped and loadedInfo stays unchanged, so the next
                // call tries again.
                if (CanLoadAddress())
                {
                    //load address
                    try
                    {
                        chromeBrowser.Load(address);

                        //remember address, so it wont get reloaded next time unless the file has changed
                        loadedInfo.IsFile = isFile;
                        // loadedInfo is updated only after Load returned without throwing, so a
                        // failed load is retried next time.
                        loadedInfo.Address = address;
                        loadedInfo.FileLastSize = lastSize;
                        loadedInfo.FileLastModifiedTime = lastTime;
                    }
                    catch (Exception ex)
                    {
                        // log error e.g. when address can't be loaded
                        qualeliaLogger.DebugFormat(ex.ToString());
                    }
                }
            }
        }

        private static bool IsLocalPath(string p)
        {
            Uri uri = new Uri(p);
            return uri.IsFile;
        }
        #endregion Public Methods

        #region Event Handlers
        /// <summary>
        /// Remembers the current address and shows it in the address bar
        /// </summary>
        /// <param name="currentAddress">Current address.</param>
        private void UpdateCurrentAddress(string currentAddress)
        {
            this.currentAddress = currentAddress;
            if (textbox != null) textbox.Text = currentAddress;
        }

        /// <summary>
        /// initialize HTML control object
        /// </summary>
        /// <param name="e">Arguments</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //register events
            chromeBrowser.AddressChanged += ChromeBrowser_AddressChanged;
            chromeBrowser.LoadingStateChanged += ChromeBrowser_LoadingStateChanged;
            chromeBrowser.LoadError += ChromeBrowser_LoadError;

            // The refresher is told only after the handlers are attached, so the address change
            // caused by its forced update is seen.
            this.view.Refresher.OnLoad();
        }


        /// <summary>
        /// Execute after loading page, more isolated from view than AddressChanged
        /// </summary>
        private void ChromeBrowser_LoadingStateChanged(object sender, CefSharp.LoadingStateChangedEventArgs e)
        {
            if (this.IsDisposed) return;
            if (this.InvokeRequired)
            {
                // Chromium raises this event on its own thread, so the toolbar update is
                // marshalled to the UI thread.
                this.BeginInvoke(new LoadingStateChangedDelegate(OnLoadingStateChanged));
            }
            else
            {
                OnLoadingStateChanged();
            }
        }




        /// <summary>
        /// When HTML document is ready, update button enablement
        /// </summary>
        private void OnLoadingStateChanged()
        {
            if (this.view.Toolbar.Visible) this.view.UpdateToolbarButtons();
        }

        private delegate void LoadingStateChangedDelegate();

        /// <summary>
        /// Executes on navigation to different address, including go back/forth and dynamically, whenever page state changes
        /// </summary>
        private void ChromeBrowser_AddressChanged(object sender, CefSharp.AddressChangedEventArgs e)
        {
            if (this.IsDisposed) return;

            qualeliaLogger.DebugFormat(this.view.ViewName + ": Chromium informs on address change: " + e.Address);
            // A new address clears the previous error, so the error label is removed on the next
            // OnAddressChanged.
            error = string.Empty;

            //address has only single argument
            if (this.InvokeRequired)
            {
                // The address is passed as an argument because e may not be usable after the
                // Chromium callback returns.
                this.BeginInvoke(new AddressChangedDelegate(OnAddressChanged), e.Address);
            }
            else
            {
                OnAddressChanged(e.Address);
            }
        }

        private void ChromeBrowser_LoadError(object sender, CefSharp.LoadErrorEventArgs e)
        {
            if (this.IsDisposed) return;

            // Aborted loads usually come from a newer navigation replacing the current one, so
            // they must not show an error.
            if (e.ErrorCode == CefErrorCode.Aborted) return; //aborted operatin does not change anything
            error = e.ErrorText;

            // Refresh also when load error occures
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new AddressChangedDelegate(OnAddressChanged), e.FailedUrl);
            }
            else
            {
                OnAddressChanged(e.FailedUrl);
            }

            // Setting size to -1 makes the next LoadAddress of the same file differ from
            // loadedInfo and retry it.
            loadedInfo.FileLastSize = -1;
        }

        /// <summary>
        /// Shows a label with the error text over the browser, or removes it when there is no error
        /// </summary>
        /// <param name="errorText"></param>
        void UpdateErrorLabel(string errorText)
        {
            // We do not want to create an error label when the error text is empty
            if (string.IsNullOrEmpty(errorText))
            {
                // An empty error only removes the label; the label and its menu are kept for
                // reuse.
                if (this.errorLabel != null && this.Controls.Contains(errorLabel))
                {
                    this.Controls.Remove(errorLabel);
                }
                return;
            }

            if (this.errorLabel == null)
            {
                errorLabel = new Label();
                errorLabel.DoubleClick += OnShowProperties;

                contextMenu = new ContextMenuStrip();
                contextMenu.Items.Add(qualelia.Views.WebBrowser.Properties.Resources.Properties, null, OnShowProperties);
                errorLabel.ContextMenuStrip = contextMenu;
            }

            errorLabel.Text = qualelia.Views.WebBrowser.Properties.Resources.ErrorText + " (" + errorText + ")";
            //move within parent
            errorLabel.Location = chromeBrowser.Location;
            // The label covers exactly the browser area so the error hides the failed page.
            errorLabel.Bounds = chromeBrowser.Bounds;

            errorLabel.BackColor = Color.White;
            errorLabel.TextAlign = ContentAlignment.MiddleCenter;

            if (!this.Controls.Contains(errorLabel))
            {
                this.Controls.Add(errorLabel);
            }
            errorLabel.BringToFront();
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            this.view.ShowProperties(this.view.MainControl.FindForm());
        }

        void OnAddressChanged(string currentAddress)
        {
            // The refresher is notified first because reaching the initial blank page triggers its
            // pending load.
            this.view.Refresher.OnAddressChanged(currentAddress);
            bool hasError = !string.IsNullOrEmpty(error);
            if (textbox != null)
            {
                // The placeholder page shown for a missing address is not coloured as an error.
                textbox.BackColor = hasError && currentAddress != NoAddressAvailable
                    ? Color.LightCoral : Color.White;
            }

            UpdateErrorLabel(error);
            UpdateCurrentAddress(currentAddress);

            if (this.view.Toolbar.Visible) this.view.UpdateToolbarButtons();
        }

        #endregion Event Handlers

        #region Control-managing methods

        /// <summary>
        /// when this is changed address bar is added or removed
        /// </summary>
        /// <param name="bShowAddressBar"></param>
        public void UpdateAddressBarVisibility(bool bShowAddressBar)
        {
            if (bShowAddressBar && textbox == null)
            {
                //add address bar
                this.textbox = new TextBox();
                this.textbox.Dock = DockStyle.Top;
                this.textbox.KeyPress += Textbox_KeyPress;
                this.textbox.Text = this.currentAddress;
                this.textbox.ReadOnly = this.view.Settings.ReadOnlyAddressBar;
                this.Controls.Add(this.textbox);
                // SendToBack makes the top-docked address bar take its space before the
                // fill-docked browser.
                this.textbox.SendToBack();
            }
            else if (!bShowAddressBar && textbox != null)
            {
                this.Controls.Remove(this.textbox);
                this.textbox.Dispose();
                this.textbox = null;
            }
        }

        /// <summary>
        /// Updates control's parent
        /// </summary>
        /// <param name="bHideAnyway"></param>
        /// <returns>True if browser control was actually added to the displaying control</returns>
        public bool UpdateChromiumBrowserParent(bool bHideAnyway)
        {
            // The browser is removed whenever it may not be shown, so Chromium never renders into
            // a detached or designer surface.
            if (bHideAnyway || this.view.Disposing || this.view.IsDesigning()
                || !IsAttachedToClient())
            {
                //hide and return
                this.Controls.Remove(chromeBrowser);
                return false;
            }
            else
            {
                //show if not shown
                if (!this.Controls.Contains(chromeBrowser))
                {
                    this.Controls.Add(chromeBrowser);
                    // Re-adding the browser puts it in front; the address bar is sent back again
                    // so docking keeps it above the page.
                    textbox?.SendToBack();
                    return true;
                }
                else return false;
            }

        }

        private bool IsAttachedToClient()
        {
            //try detect whether surface has parent control that is different from .Net WindowManager
            // such stuff (WindowManager) happens when document is changing between windows
            // the idea is to find the surface and check if its parent is different from WindowManager
            if (this.Parent == null) return false;
            for (Control c = this.Parent; c != null; c = c.Parent)
            {
                if (c is ISurface)
                {
                    // A surface with fewer than three ancestors is treated as still held by the
                    // window manager during a move between windows.
                    if (c.Parent?.Parent?.Parent == null) return false;
                }
            }

            return true;
        }

        public void UpdateAddressBarReadOnlyState(bool bReadOnly)
        {
            if (this.textbox != null)
            {
                this.textbox.ReadOnly = bReadOnly;
            }
        }


        #endregion

        #region Event handlers



        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // This is needed to attach chromium close event when opening in separate window
            if (this.ParentForm != null)
            {
                // Called on every visibility change, so a move into a separate window also
                // attaches that window's form.
                CefSharpHandler.AttachParentForm(this.ParentForm);
            }

        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (this.view.IsDesigning())
            {
                // In design mode only a plain background is painted, since the browser is not
                // shown there.
                e.Graphics.FillRectangle(new SolidBrush(SystemColors.ButtonFace), e.ClipRectangle);
                return;
            }

            base.OnPaintBackground(e);
        }

        private void Textbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter loads the typed address; other keys just edit the text.
            if (e.KeyChar == '\r')
            {
                //a return, load the page!
                this.LoadAddress(this.textbox.Text);
            }
        }
        #endregion

        #region Browsing Controls
        /// <summary>
        /// Determines whether browser can navigate forwards in itself's history
        /// </summary>
        /// <returns>
        /// true if CanGoForward; otherwise, false.
        /// </returns>
        internal bool CanGoForward()
        {
            return chromeBrowser.CanGoForward;
        }



        /// <summary>
        /// Goes Forwards in browser history
        /// </summary>
        /// <param name="sender">Ignored</param>
        /// <param name="e">Ignored</param>
        internal void GoForward(object sender, EventArgs e)
        {
            if (this.CanGoForward())
                chromeBrowser.Forward();
        }

        /// <summary>
        /// Implements View.GoBack. Goes back in history
        /// </summary>
        internal void GoBack(object sender, EventArgs e)
        {
            if (this.CanGoBack())
                chromeBrowser.Back();
        }

        /// <summary>
        /// Determines whether this browser can go backwards in its own history
        /// </summary>
        /// <returns>
        /// true if CanGoBack; otherwise, false.
        /// </returns>
        internal bool CanGoBack()
        {
            return chromeBrowser.CanGoBack;
        }



        #endregion  Browsing Controls
    }

    /// <summary>
    /// Data class used when refreshing dynamic web pages
    /// </summary>
    class LoadedInfo
    {
        public LoadedInfo()
        {
            // Initial values never match a real load, so the first LoadAddress always reaches the
            // browser.
            Address = string.Empty;
            IsFile = false;
            FileLastSize = 0;
            FileLastModifiedTime = -1;
        }

        public string Address;
        public bool IsFile;
        public long FileLastSize;
        public long FileLastModifiedTime = -1;

    }
}
