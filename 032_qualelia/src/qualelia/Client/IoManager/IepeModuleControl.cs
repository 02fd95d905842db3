/*
 * Adapts the shared sub-module setup control for Iepe modules. It caches the module's min/max
 * logging flag and appends ".MinMax" to analog column bindings while that flag is on. It also
 * decides, per cell, which grid fields get flagged through args.ioma. The cached flag is read in
 * iomax and compared on each analog grid change, so iomdd.iomg() runs only when the flag flips.
 * Selecting the digital tab reloads that grid's data.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using qualelia.Client;

using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client.IoManager
{
    internal class IepeModuleControl : PaduSitSubModuleControl
    {
        #region Variables and Constants

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Last seen value of the module's iocapl.ioca flag, so OnAnalogGridChanged can tell a real
        /// change from any other grid event.
        /// </summary>
        private bool logMinMax;

        #endregion Variables and Constants

        #region Constructor / Destructor

        public IepeModuleControl()
        {
            InitializeComponent();
            iomdd.iomh += new iomcc(OnAnalogGridChanged);
            iomcv.SelectionChanged += new SelectTabHandler(TabControl_SelectionChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(qualelia.Client.IoManager.PaduSitSubModuleWithResetControl));
            this.iomcv.SuspendLayout();
            this.iomcw.SuspendLayout();
            this.iomdb.SuspendLayout();
            this.iomdc.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.iomcv.Name = "tabControl1";
            this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
            // 
            // modTab
            // 
            this.iomcw.Name = "modTab";
            this.iomcw.Title = resources.GetString("modTab.Title");
            // 
            // propGrid
            // 
            this.iomcx.Name = "propGrid";
            // 
            // pictureBox1
            // 
            this.iomcy.Name = "pictureBox1";
            // 
            // analogTab
            // 
            this.iomdb.Name = "analogTab";
            this.iomdb.Title = resources.GetString("analogTab.Title");
            // 
            // digitalTab
            // 
            this.iomdc.Name = "digitalTab";
            this.iomdc.Title = resources.GetString("digitalTab.Title");
            // 
            // analogGrid
            // 
            this.iomdd.Name = "analogGrid";
            // 
            // digitalGrid
            // 
            this.iomde.Name = "digitalGrid";
            // 
            // IepeModuleControl
            // 
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "IepeModuleControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.iomcv.ResumeLayout(false);
            this.iomcw.ResumeLayout(false);
            this.iomdb.ResumeLayout(false);
            this.iomdc.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Constructor / Destructor

        #region Min/Max logging
        /// <summary>
        /// Reads the flag after the base call. If iomcz is not an iocapl, logMinMax keeps its
        /// previous value.
        /// </summary>
        public override void iomax(object newModule, object moduleInSetup)
        {
            base.iomax(newModule, moduleInSetup);
            iocapl analogLoggingInfo = iomcz as iocapl;
            if (analogLoggingInfo != null)
            {
                logMinMax = analogLoggingInfo.ioca;
            }
        }


        private void OnAnalogGridChanged(object sender, iomcd e)
        {
            iocapl analogLoggingInfo = iomcz as iocapl;
            // Example: the cache holds false and the user turns logging on. ioca is now true, so
            // the cache becomes true and iomg runs once. Later grid changes with the flag still
            // true do nothing.
            if (analogLoggingInfo != null && logMinMax != analogLoggingInfo.ioca)
            {
                logMinMax = analogLoggingInfo.ioca;
                iomdd.iomg();
            }
        }

        protected override void iomaz(iomcm column, iocahb channelType, bool option)
        {
            base.iomaz(column, channelType, option);

            iocapl analogLoggingInfo = iomcz as iocapl;
            if (analogLoggingInfo != null && analogLoggingInfo.ioca)
            {
                // Appended after the base call. With logging off, the column stays exactly as the
                // base configured it.
                column.wt += ".MinMax";
            }
        }
        #endregion Min/Max logging

        #region Overrides
        protected override bool ionn(bool a)
        {
            // Parameter a is ignored. The result is true only for a non-null Iepe module while
            // iomdf is the digital channel type.
            return iomcz != null && iomcz.iojn == ModuleType.Iepe && iomdf == iocahb.DigitalChannel;
        }

        protected override void iono(GridView view, iombz args)
        {
            // With no column there is nothing to decide, so args is left untouched.
            if (args.iomc == null)
            {
                return;
            }
            iocaqs analogSignal = view.GetRow(args.iomb) as iocaqs;
            if (analogSignal != null)
            {
                // For analog rows, iocb picks the flagged fields: Min and Max when set,
                // SensitivityString otherwise. Every other field keeps its incoming ioma.
                if (analogSignal.iocb)
                {
                    if (args.iomc.FieldName == "Min" || args.iomc.FieldName == "Max")
                    {
                        args.ioma = true;
                    }
                }
                else if (args.iomc.FieldName == "SensitivityString")
                {
                    args.ioma = true;
                }
                // Analog rows never fall through to the digital check.
                return;
            }
            iocaqt digitalSignal = view.GetRow(args.iomb) as iocaqt;
            if (digitalSignal != null)
            {
                // This assigns rather than only sets. For a digital row, ioma ends up false for
                // every field except Active, and Active is true only when ioca is false.
                args.ioma = (!digitalSignal.ioca && args.iomc.FieldName == "Active");
            }
        }
        #endregion Overrides
        private void TabControl_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl tabControl, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
        {
            // Only the digital tab triggers this, and its data is reloaded every time it is
            // selected.
            if (newPage == iomdc)
            {
                iomde.iomb.RefreshData();
            }
        }
    }
}
