using System.Windows.Forms;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Plugins
{
    /// <summary>
    /// Page of a control module (a device module with its own connection, e.g. a scanCONTROL scanner): the module
    /// page's tabs (tcConfig) with its general page, a documentation page (mDocuPage: the module's description in
    /// mComments, whose IsReadOnly tells whether the module may be edited) and a hardware page (mHardwarePage).
    /// Showing a module calls SelectionChanged, ShowModuleProperties and EnableDocView; leaving or applying it
    /// calls FinalizeChanges. The status and download buttons stay hidden unless a subclass shows them; no file
    /// says what they do for a module, so they are shown disabled.
    /// </summary>
    public class ControlModuleControl : ModuleControl
    {
        protected readonly CTabPage mDocuPage;
        protected readonly CTabPage mHardwarePage;
        protected readonly DocumentationBox mComments = new DocumentationBox();
        protected readonly Button bnShowStatus = new Button { Name = "bnShowStatus", Text = global::iomf.ioma("ShowStatus"), Visible = false, Enabled = false, Location = new System.Drawing.Point(377, 180), Width = 160 };
        protected readonly Button bnDownload = new Button { Name = "bnDownload", Text = global::iomf.ioma("Download"), Visible = false, Enabled = false, Location = new System.Drawing.Point(377, 210), Width = 160 };

        public ControlModuleControl()
        {
            mDocuPage = new CTabPage(global::iomf.ioma("Documentation"), mComments) { Name = "mDocuPage" };
            mHardwarePage = new CTabPage(global::iomf.ioma("Hardware")) { Name = "mHardwarePage" };
            mGeneralPage.Controls.Add(bnShowStatus);
            mGeneralPage.Controls.Add(bnDownload);
        }

        protected CTabControl tcConfig => iomcv;

        protected CTabPage mGeneralPage => iomcw;

        /// <summary>The window holding the module tree: refreshed when the module's name changed.</summary>
        protected Control ndMods => (Control)FindForm() ?? this;

        public override void SetModule(object selectedObject, object module)
        {
            base.SetModule(selectedObject, module);
            SelectionChanged(this, module);
            ShowModuleProperties(true);
            EnableDocView();
        }

        public override void ResetModule()
        {
            FinalizeChanges();
            base.ResetModule();
        }

        /// <summary>Another module is shown: its description goes to the documentation page.</summary>
        public virtual void SelectionChanged(object sender, object newobj)
        {
            iocalv module = newobj as iocalv;
            mComments.Text = module == null ? "" : module.DisplayName + "\r\n" + module.iojn;
        }

        /// <summary>Shows the module's pages: the documentation page when asked, after the module's own pages.</summary>
        protected virtual void ShowModuleProperties(bool show_doc)
        {
            if (show_doc && !tcConfig.TabPages.Contains(mDocuPage))
                tcConfig.TabPages.Add(mDocuPage);
            else if (!show_doc && tcConfig.TabPages.Contains(mDocuPage))
                tcConfig.TabPages.Remove(mDocuPage);
        }

        /// <summary>The documentation follows the read-only state of the module shown.</summary>
        protected virtual void EnableDocView()
        {
            mComments.IsReadOnly = iomcz == null || iomcz.IsReadOnly;
        }

        /// <summary>The page's edits are written into the module (when it is left or applied).</summary>
        public virtual void FinalizeChanges()
        {
        }

        /// <summary>The module's description; IsReadOnly: the module shown may not be edited.</summary>
        public class DocumentationBox : TextBox
        {
            public DocumentationBox()
            {
                Multiline = true;
                ReadOnly = true;
                Dock = DockStyle.Fill;
                Name = "mComments";
            }

            public bool IsReadOnly { get; set; }
        }
    }
}
