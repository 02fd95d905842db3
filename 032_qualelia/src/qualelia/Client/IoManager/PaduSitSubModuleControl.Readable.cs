using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.IoConfiguration;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The PADU-SIT sub-module page under the readable names its variants (the reset, frequency,
    /// UCO and IEPE pages) were written against: each widget name is the page's widget, the channel
    /// grids are reset grids (ResetGrid, the page's grid factory ionf), and each hook is called by
    /// the page's own handling (showing a module, laying out the pages, a changed property, another
    /// tab, a cell about to be edited). The base versions do nothing a variant would have to undo.
    /// </summary>
    internal partial class PaduSitSubModuleControl
    {
        bool readableHooked;

        protected CTabControl _tabControl => iomcv;
        protected CTabControl modTab => iomcv;
        protected CTabPage _modTab => iomcw;
        protected CTabPage modTabPage => iomcw;
        protected PropertyGrid propGrid => iomcx;
        protected PictureBox pictureBox1 => iomcy;
        protected PictureBox groupBoxPicture => iomcy;
        protected CTabPage analogTab => iomdb;
        protected ResetGrid analogGrid => iomdd as ResetGrid;
        protected new ResetGrid digitalGrid => iomde as ResetGrid;

        /// <summary>The channel grids of the page are reset grids.</summary>
        protected override z ionf(bool digital)
        {
            return new ResetGrid();
        }

        /// <summary>The sub-module shown as the reset page sees it (null: none).</summary>
        protected IoModuleSubModule curModule => IoModuleSubModule.For(iomcz);

        /// <summary>The module shown as the frequency and UCO pages see it (null: no PADU unit's module).</summary>
        protected UscModule _uscModule => iomcz as UscModule;

        /// <summary>What the page shows of the module: its signals, or the reset signals of its errors.</summary>
        protected displayMode curTab = displayMode.Signals;

        /// <summary>How the module's inputs are used: a PADU unit's Mode (acquired, Acq, for any other module).</summary>
        protected InputTypeMode _inputMode => (iomcz as UnitConfiguration)?.Mode ?? InputTypeMode.Acq;

        /// <summary>The number of channels of the module shown (its analog and binary signals).</summary>
        protected int ChannelCount => iomcz == null ? 0 : iomcz.iocj(iocahb.All, true).Length + iomcz.iocl(iocahb.Digital, true).Length;

        /// <summary>Lays the channel grids out again for a module of that many channels.</summary>
        protected void ApplyShowColumns(int channelCount)
        {
            ResetGrid analog = analogGrid;
            if (analog != null)
                analog.ResizeGrid();
            ResetGrid digital = digitalGrid;
            if (digital != null)
                digital.ResizeGrid();
        }

        public override void ShowModule(object selectedObject, object module)
        {
            HookReadable();
            base.ShowModule(selectedObject, module);
            // A locked sub-module (its settings come from the unit) lets only the cells through that the page allows.
            iocapd sub = iomcz as iocapd;
            bool locked = sub != null && sub.ioca;
            if (analogGrid != null) analogGrid.Locked = locked;
            if (digitalGrid != null) digitalGrid.Locked = locked;
            Init(true);
            ShowControlCollection(selectedObject, module);
        }

        void HookReadable()
        {
            if (readableHooked)
                return;
            readableHooked = true;
            iomcv.SelectionChanged += (tabs, previous, current) => modTab_TabIndexChanged(tabs, EventArgs.Empty);
            if (analogGrid != null)
                analogGrid.FilteringApplied += (view, args) => modTab_SelectionChanging(view, args);
            if (digitalGrid != null)
                digitalGrid.FilteringApplied += (view, args) => modTab_SelectionChanging(view, args);
        }

        /// <summary>The pages of the module are laid out; a variant puts its own tabs in place.</summary>
        protected virtual void Init(bool fillControls)
        {
        }

        /// <summary>The page is given up: a variant lets the editors of its own grids go (the channel grids keep none).</summary>
        public virtual void ReleaseResources()
        {
        }

        /// <summary>Another tab of the page was selected.</summary>
        public virtual void modTab_TabIndexChanged(object sender, object e)
        {
        }

        /// <summary>Whether the analog tab of a SIT sub-module is shown (analogGridNeeded: the module has analog channels).</summary>
        protected virtual bool NeedAnalogTab(bool analogGridNeeded)
        {
            return analogGridNeeded;
        }

        /// <summary>A cell of a locked sub-module is about to be edited: setting Continue lets the edit through.</summary>
        protected virtual void modTab_SelectionChanging(GridView sender, GridRowCellRowArgs rcrArgs)
        {
        }

        protected override void modControl_ModControlChangedEvent(object sender, PropertyValueChangedEventArgs e)
        {
            base.modControl_ModControlChangedEvent(sender, e);
            PropertyGrid_PropertyValueChanged(sender, e);
        }

        /// <summary>A property of the module changed in the property grid.</summary>
        protected virtual void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
        }

        protected override void iomag(bool flag = false)
        {
            base.iomag(flag);
            // A SIT sub-module's page decides whether its analog tab is shown.
            if (curModule is IoModuleSubModuleSit)
            {
                bool shown = iomcv.TabPages.Contains(iomdb);
                bool need = NeedAnalogTab(shown);
                if (shown && !need)
                    iomcv.TabPages.Remove(iomdb);
                else if (!shown && need)
                    iomcv.TabPages.Insert(Math.Min(1, iomcv.TabPages.Count), iomdb);
            }
            RefreshTab(flag);
        }

        /// <summary>Lays out the pages again (after a setting that shows or hides channels).</summary>
        protected void RefreshTab()
        {
            iomag(false);
        }

        /// <summary>The pages were laid out: a variant adds or removes its own tabs.</summary>
        protected virtual void RefreshTab(bool updateGraphic)
        {
        }

        /// <summary>Shows the signals and the module picture again.</summary>
        public virtual void RefreshGridsAndGraphic()
        {
            if (analogGrid != null) analogGrid.ResizeGrid();
            if (digitalGrid != null) digitalGrid.ResizeGrid();
        }

        /// <summary>The module's signals changed: the grids show them anew.</summary>
        public virtual void Signals_Changed(object s, object args)
        {
            iomai();
        }

        /// <summary>Whether the signal collection grids (sine/cosine inputs) are shown.</summary>
        protected virtual bool ShowSignalCollectionGrids(bool isSin)
        {
            return false;
        }

        /// <summary>A cell of a signal collection grid is drawn: setting Disabled greys it out.</summary>
        protected virtual void OnCollectionDataGridFormatCondition(GridView view, FormatConditionEventArgs e)
        {
        }

        /// <summary>The properties of the module are shown again in the property grid.</summary>
        protected void DisplayModuleProperties()
        {
            iomcx.SelectedObject = iomcx.SelectedObject;
            iomcx.Refresh();
        }

        /// <summary>A multi-line cell of a reset grid changed its height: the rows are laid out again.</summary>
        protected void OnResetGridTextBoxMultilineChanged(object sender, EventArgs e)
        {
            ResetGrid grid = sender as ResetGrid;
            if (grid != null)
                grid.View.LayoutChanged();
        }
    }
}
