using System.Collections.Generic;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
    /// <summary>
    /// Module page of the readable module controls (the lookup module page): the generic module page (tabs
    /// General/Analog/Binary, property grid, module picture) under its readable names, whose analog grid is a
    /// ListGridBase (m_ListGridBase). ModuleConfiguration is the module shown, m_LocalConfig its configuration
    /// document. Each time the pages are laid out, the grid's layout is reported (OnGridLayoutChanged, which loads
    /// the page's cell editors in LoadGridLayout); a changed property of the General grid reaches
    /// PropertiesOnPropertyValueChanged.
    /// </summary>
    public class LORDERELBaseControl : ModuleControl
    {
        protected Crownwood.DotNetMagic.Controls.TabPage tabPageGeneral => iomcw;
        protected Crownwood.DotNetMagic.Controls.TabPage tabPageAnalog => iomdb;
        protected Crownwood.DotNetMagic.Controls.TabPage tabPageBinary => iomdc;
        protected PropertyGrid properties => iomcx;

        /// <summary>The grid of the module's analog signals.</summary>
        protected ListGridBase m_ListGridBase => (ListGridBase)iomdd;

        /// <summary>The grid of the module's binary signals.</summary>
        protected ListGridBase m_ListGridBaseBinary => (ListGridBase)iomde;

        /// <summary>The page puts the analog page into the tabs itself.</summary>
        public LORDERELBaseControl()
        {
            iomcv.TabPages.Remove(iomdb);
        }

        /// <summary>The module shown.</summary>
        public iocalv ModuleConfiguration => iomcz;

        /// <summary>The configuration document of the module shown.</summary>
        protected LocalConfiguration m_LocalConfig => new LocalConfiguration(iomcz?.iocc);

        protected override z ionf(bool digital)
        {
            return new ListGridBase();
        }

        protected override void UpdateTabPages(bool force)
        {
            base.UpdateTabPages(force);
            UpdateConfigTabPage();
            OnGridLayoutChanged(GridEditType.KeySelector.ToString(), 0, null);
        }

        protected override void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            PropertiesOnPropertyValueChanged(s, e);
        }

        /// <summary>A property of the General grid changed (the grid and the tree already follow it).</summary>
        protected virtual void PropertiesOnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
        }

        /// <summary>The columns of the grid were built: the page puts its cell editors into them.</summary>
        public virtual void LoadGridLayout(object sender, object e)
        {
        }

        /// <summary>The layout of a grid of the page changed: its cell editors are loaded again.</summary>
        public virtual void OnGridLayoutChanged(string gridType, int index, object[] addInfos)
        {
            LoadGridLayout(this, gridType);
        }

        /// <summary>The grid reads the module's signals again.</summary>
        protected void UpdateDataSource()
        {
            if (iomcz != null)
                m_ListGridBase.iombw();
        }

        /// <summary>The General grid shows the module's settings again (also each time the pages are laid out; pages fill their grids here).</summary>
        internal virtual void UpdateConfigTabPage()
        {
            iomcx.Refresh();
        }

        /// <summary>The grids build their columns, with their cell editors, again (after a setting that changes them).</summary>
        protected void UpdateGridEditors()
        {
            m_ListGridBase.ioml();
            m_ListGridBaseBinary.ioml();
        }

        /// <summary>The configuration document of the page: its modules, its profiles and the configuration the signal selectors browse.</summary>
        protected class LocalConfiguration
        {
            private readonly iocagx document;

            public LocalConfiguration(iocagx document)
            {
                this.document = document;
            }

            public IEnumerable<iocalv> ModuleConfigurations => document == null ? new List<iocalv>() : document.ioccm;

            public ProfileManagerBase Profiles => document?.iocdh;

            public iocagx CreateConfiguration() => document;
        }
    }
}
