using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The general page of the readable module pages that lay it out as a table (the parameter set module page):
    /// moduleGridControl fills the general page with mainTableLayoutPanel, whose rows hold the property grid
    /// (m_propertyGrid), the module grid (m_moduleGrid: the module's signals, listed each time the pages are laid out) and the panel the
    /// page adds. The layout is made the first time a page names one of its parts. m_source is the module shown, m_config
    /// its configuration document.
    /// </summary>
    public partial class ModuleControlBase
    {
        Panel gridPageControl;
        TableLayoutPanel gridPageTable;
        DataGridView moduleGrid;
        Panel embeddedPanel;
        Panel smallPanel;

        protected Panel moduleGridControl { get { BuildModuleGridLayout(); return gridPageControl; } }
        protected TableLayoutPanel mainTableLayoutPanel { get { BuildModuleGridLayout(); return gridPageTable; } }
        protected DataGridView m_moduleGrid { get { BuildModuleGridLayout(); return moduleGrid; } }
        protected Panel panelEmbedded { get { BuildModuleGridLayout(); return embeddedPanel; } }
        protected Panel mainSmallPanel { get { BuildModuleGridLayout(); return smallPanel; } }
        protected PropertyGrid m_propertyGrid { get { BuildModuleGridLayout(); return iomcx; } }

        /// <summary>The module shown.</summary>
        protected iocalv m_source => iomcz;

        /// <summary>The configuration document of the module shown.</summary>
        protected new iocagx m_config => iomcz?.iocc;

        /// <summary>The module grid lists the module's signals again (after its parameters changed), the pages follow.</summary>
        protected void FillSetPanel()
        {
            BuildModuleGridLayout();
            iomcx.Refresh();
            UpdateTabPages(false);
        }

        /// <summary>The pages are laid out: the module grid (once a page made it) lists the module's signals.</summary>
        protected override void UpdateTabPages(bool force)
        {
            base.UpdateTabPages(force);
            if (moduleGrid == null)
                return;
            moduleGrid.Rows.Clear();
            if (iomcz == null)
                return;
            foreach (iocbao signal in iomcz.iocj(iocahb.All, true))
                moduleGrid.Rows.Add(signal.Id.ToString(), signal.Name, signal.Active);
            foreach (iocbao signal in iomcz.iocl(iocahb.Digital, true))
                moduleGrid.Rows.Add(signal.Id.ToString(), signal.Name, signal.Active);
        }

        void BuildModuleGridLayout()
        {
            if (gridPageControl != null)
                return;
            gridPageControl = new Panel { Name = "moduleGridControl", Dock = DockStyle.Fill };
            gridPageTable = new TableLayoutPanel { Name = "mainTableLayoutPanel", Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
            gridPageTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            gridPageTable.RowStyles.Add(new RowStyle(SizeType.Percent, 60));
            gridPageTable.RowStyles.Add(new RowStyle(SizeType.Percent, 40));
            gridPageTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 40));
            moduleGrid = new DataGridView { Name = "moduleGrid", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
            moduleGrid.Columns.Add("Id", iomf.ioma("Id"));
            moduleGrid.Columns.Add("Name", iomf.ioma("Name"));
            moduleGrid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Active", HeaderText = iomf.ioma("Active") });
            embeddedPanel = new Panel { Name = "panelEmbedded", Dock = DockStyle.Fill };
            smallPanel = new Panel { Name = "mainSmallPanel", Dock = DockStyle.Fill };
            iomcw.Controls.Remove(iomcx);
            iomcx.Dock = DockStyle.Fill;
            gridPageTable.Controls.Add(iomcx, 0, 0);
            gridPageTable.Controls.Add(moduleGrid, 0, 1);
            gridPageControl.Controls.Add(gridPageTable);
            iomcw.Controls.Add(gridPageControl);
            gridPageControl.BringToFront();
        }
    }
}
