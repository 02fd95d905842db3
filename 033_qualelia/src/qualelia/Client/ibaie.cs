/*
 * Edits the signal list of a MindSphereLevelConfiguration, using the ibahk editor with its
 * selection panels hidden and the signal tree limited to analog, binary, server and expert
 * signals. UpdateLevel binds the editor to a level and reloads its signals. iomay pushes the
 * edited list back with SyncSignalLists after the base call, but not while ibav is running.
 */
using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls.Tree;

namespace qualelia.Client
{
    internal class ibaie : ibahk
    {
        protected Server.Archiver.MindSphereLevelConfiguration levelConfig;
        /// <summary>
        /// True only during ibav, so an iomay triggered by the refresh does not sync signals back
        /// into the level.
        /// </summary>
        private bool inRefresh = false;
        /// <summary>
        /// Holds a pending modification across calls. If iomay runs inside a refresh, the change
        /// waits here until the next iomay outside one.
        /// </summary>
        private bool modified = false;

        #region construction and init

        public ibaie()
            : base()
        {
            ibaae.Visible = false;
            ibai.Visible = false;
            signalSelectionPanel.Visible = false;
            ibat = true;
            showProfileSelection = false;
            ibau = false;
            showActiveColumn = false;
            showProfileDescription = false;
        }

        protected override void CreateSignalTree()
        {
            base.CreateSignalTree();
            signalTree.Filter = SignalTreeFilter.Analog | SignalTreeFilter.Binary |
                SignalTreeFilter.Server | SignalTreeFilter.Expert;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ibaie));
            this.iban.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibas)).BeginInit();
            this.SuspendLayout();
            // 
            // MindSphereLevelSignalsCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "MindSphereLevelSignalsCtrl";
            this.iban.ResumeLayout(false);
            this.iban.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibas)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion construction and init

        /// <summary>
        /// ibaaj is copied into modified before base.iomay runs, so the pending change is kept even
        /// if ibaaj changes during that call.
        /// </summary>
        public override void iomay()
        {
            // LockMaster can Lock only when there is drop and dragging and mouse up at the same time
            // so there must be an modification to be saved
            if (ibaaj)
                modified = true;

            base.iomay();
            if (!inRefresh && modified)
            {
                modified = false;
                ibaaj = false;
                // Relies on UpdateLevel having set levelConfig first; both flags are cleared so
                // the same change is not synced twice.
                levelConfig.SyncSignalLists(editedSignals);
            }
        }

        public override void ibav()
        {
            inRefresh = true;
            base.ibav();
            inRefresh = false;
        }

        /// <summary>
        /// m is in/out: the caller's value is kept, and it is forced true when the level object
        /// changes or the level is locked. Example: same unlocked level and m false, so signals are
        /// not reloaded.
        /// </summary>
        protected override void UpdateLevel(ibagr a, ref bool m)
        {
            qualelia.Server.Archiver.MindSphereLevelConfiguration lc = a.ibai;
            if (levelConfig != lc)
            {
                levelConfig = lc;
                m = true;
            }
            // A locked level always reloads its signals from the configuration.
            ibaai = levelConfig.Locked;
            m |= ibaai;
            if (m)
            {
                ibaac = levelConfig.Signals;
                ibae();
            }
        }

        /// <summary>
        /// Levels of this kind have no default profile, so the getter returns null and the setter
        /// ignores values.
        /// </summary>
        protected override bool SupportsDefaultProfile
        {
            get
            {
                return false;
            }
        }

        protected override Server.Archiver.Profile DefaultProfile
        {
            get { return null; }
            set { }
        }
    }
}
