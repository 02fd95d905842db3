/*
 * Shows a top-most tool window that gathers content windows into tabs while the client is in
 * full-screen mode. Initialize reads descriptors from the docking service, builds one tab page per
 * qualifying descriptor into allPages and marks each descriptor as in full screen.
 * UpdateVisibility then shows only the pages whose descriptor is visible and flagged
 * ShowInFullScreen, keeps their tab order equal to allPages order, and shows or hides the form to
 * match. Shutdown removes and disposes the pages, saves placement and calls LeaveFullScreen on the
 * descriptors, so it pairs with an earlier Initialize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.View;
using qualelia.Utility;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.View
{
    public class FullScreenFloatingForm : Form
    {
        private ClientInstanceControl clientControl;
        private TabControl tabControl;
        private IContainer components;
        /// <summary>
        /// Every page built in Initialize, shown or not; its index order defines the tab sort
        /// order, and FindPage searches it by Tag.
        /// </summary>
        private readonly List<TabPage> allPages = new List<TabPage>();

        public FullScreenFloatingForm(ClientInstanceControl clientControl)
        {
            this.InitializeComponent();
            this.clientControl = clientControl;
        }

        private List<ContentDescriptor> ContentDescriptors
        {
            get
            {
                // When the service is missing or is not a DockingService, an empty list comes back
                // and every loop over descriptors does nothing.
                var service = this.clientControl.Services.GetService(typeof(IDockingService)) as DockingService;
                if (service == null)
                    return new List<ContentDescriptor>();
                return service.GetContentDescriptors();
            }
        }

        public void Initialize(Form owner)
        {
            this.Owner = owner;
            SuspendLayout();

            this.tabControl = new TabControl();
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.AllowDrop = false;
            this.tabControl.AllowDragReorder = false;
            this.Controls.Add(this.tabControl);

            //foreach ContentDescriptor (window), add a tabpage containing this window
            foreach (var desc in this.ContentDescriptors)
            {
                // A page is built only for descriptors that are hidden or docked; a descriptor
                // that is visible and not docked gets none here.
                if (!desc.IsVisible() || desc.Content.IsDocked)
                {
                    desc.EnterFullScreen(); // set inFullScreen

                    TabPage page = new TabPage(desc.Title);
                    page.Tag = desc;
                    // The page hosts the descriptor's own control, which is why RemoveAllPages
                    // sets page.Control to null before disposing each page.
                    page.Control = desc.Control;
                    this.allPages.Add(page);
                    // The page goes into allPages even when it starts hidden, so UpdatePages can
                    // insert it later.
                    ShowOrHidePage(page, desc.IsVisible() && desc.ShowInFullScreen);
                    desc.UpdateFullScreen();
                }
            }
            this.tabControl.Refresh();
            ResumeLayout();

            // select the current window
            UpdateVisibility(null);
        }

        public void Shutdown()
        {
            // Tabs are removed before pages are detached and disposed, and SaveFormState runs
            // before Hide because it saves only while the form is visible.
            RemoveAllPages();
            this.SaveFormState();

            foreach (var desc in ContentDescriptors)
            {
                desc.LeaveFullScreen(); // undo inFulLScreen
            }
            Hide();
            this.Dispose();
        }

        private void RemoveAllPages()
        {
            // Removing from the last index down keeps the remaining indices valid during the loop.
            for (int i = this.tabControl.TabPages.Count - 1; i >= 0; i--)
            {
                this.tabControl.TabPages.RemoveAt(i);
            }

            foreach (TabPage page in this.allPages)
            {
                page.Control = null;
                page.Dispose();
            }

        }

        /// <summary>
        /// Re-syncs the tabs first, then shows the form against Owner if any page qualifies,
        /// otherwise hides it; a null descriptor leaves the current selection unchanged.
        /// </summary>
        public void UpdateVisibility(ContentDescriptor descriptor)
        {
            UpdatePages();
            if (AnyWindowInFullScreen) //any of the windows visible in fullscreen?
            {
                if (!Visible)
                    this.Show(Owner);

                if (descriptor != null)
                {
                    //select the current desc
                    TabPage page = FindPage(descriptor);
                    this.tabControl.SelectedTab = page;
                }
            }
            else if (Visible)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Descriptors without a page are skipped, so a descriptor that was visible and undocked at
        /// Initialize never appears here.
        /// </summary>
        private void UpdatePages()
        {
            //(un)hide all tabpages
            foreach (var desc in ContentDescriptors)
            {
                TabPage page = FindPage(desc);
                if (page != null)
                    ShowOrHidePage(page, desc.IsVisible() && desc.ShowInFullScreen);
            }
            tabControl.Refresh();
        }

        /// <summary>
        /// Uses the same condition UpdatePages uses to show a page, so this is true exactly when at
        /// least one tab is shown.
        /// </summary>
        private bool AnyWindowInFullScreen
        {
            get
            {
                foreach (var desc in ContentDescriptors)
                {
                    TabPage page = FindPage(desc);
                    if (page != null && desc.ShowInFullScreen && desc.IsVisible())
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The client control gets first chance at each command key; when it reports the key
        /// handled, default processing is skipped.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (clientControl.ProcessShortcutKey(keyData))
                return true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A user close hides every descriptor and the form instead of closing it, so the form
            // stays alive for reuse; other close reasons go through normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true; //cancel closing, just hide it

                foreach (var desc in ContentDescriptors)
                    desc.Hide();
                Hide();
            }
            base.OnFormClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Owner is set in Initialize before the first Show, so its bounds are available here.
            Form parentForm = this.Owner;
            if (parentForm != null)
                PositionForm(parentForm);
        }

        public void SaveFormState()
        {
            // While hidden, the previously saved state is left as it was.
            if (this.Visible)
                ClientSettings.FullScreenFormState = FormStateSerializer.SaveSettingsToString(this);
        }

        private void PositionForm(Form owner) //position form at the top right of the owner
        {
            // A saved state takes priority over the default corner position.
            if (!string.IsNullOrEmpty(ClientSettings.FullScreenFormState))
            {
                FormStateSerializer.LoadSettingsFromString(this, ClientSettings.FullScreenFormState);
                return;
            }

            // Example: owner Right 1200, Top 100 and form Width 300 give (890, 110), 10 pixels
            // inside the owner's right edge and 10 below its top.
            Point location = new Point(owner.Right, owner.Top);
            location.Offset(-Width - 10, 10);

            Location = location;
        }

        private TabPage FindPage(ContentDescriptor descriptor)
        {
            foreach (TabPage page in this.allPages)
            {
                // Matches the descriptor by reference against the page's Tag; null when no page
                // was built for it.
                if (page.Tag == descriptor)
                    return page;
            }
            return null;
        }

        //show or hide the form depending whether it is in FullScreen
        private void ShowOrHidePage(TabPage page, bool show)
        {
            // The Contains checks stop a page being inserted twice or removed when absent.
            if (show)
            {
                if (this.tabControl.TabPages.Contains(page) == false)
                    InsertPageSorted(page);
            }
            else
            {
                if (this.tabControl.TabPages.Contains(page))
                    this.tabControl.TabPages.Remove(page);
            }
        }

        // Places the window in the safe position where should be always sorted
        private void InsertPageSorted(TabPage page)
        {
            if (this.tabControl.TabPages.Contains(page))
                return;

            // Inserts before the first shown page that sits later in allPages, else appends;
            // example: allPages A,B,C,D with A and C shown, B (index 1) goes before C (index 2),
            // giving A,B,C.
            int iExistingPosition = this.allPages.IndexOf(page);
            for (int i = 0; i < this.tabControl.TabPages.Count; i++)
            {
                TabPage existingPage = this.tabControl.TabPages[i];
                int iPosition = this.allPages.IndexOf(existingPage);
                if (iExistingPosition < iPosition)
                {
                    this.tabControl.TabPages.Insert(i, page);
                    return;
                }
            }
            this.tabControl.TabPages.Add(page);
        }

        //check existence of tabpage per descriptor
        public bool ContainsPage(ContentDescriptor descriptor)
        {
            // True only when the page exists and is currently shown as a tab.
            TabPage page = FindPage(descriptor);
            if (page == null)
                return false;
            return this.tabControl.TabPages.Contains(page);
        }

        //select tabpage corresponding to given descriptor
        public void SelectPage(ContentDescriptor descriptor)
        {
            TabPage page = FindPage(descriptor);
            if (page == null)
                return;

            // Selecting a hidden page is silently ignored.
            if (!this.tabControl.TabPages.Contains(page))
                return; //the page is not visible

            this.tabControl.SelectedTab = page;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FullScreenFloatingForm));
            SuspendLayout();
            // 
            // FullScreenFloatingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "FullScreenFloatingForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            TopMost = true;
            ResumeLayout(false);

        }
    }
}
