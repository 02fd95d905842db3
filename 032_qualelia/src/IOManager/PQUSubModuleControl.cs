using System.Windows.Forms;
using cytaRio.Shared.PQU;
using CTabControl = Crownwood.DotNetMagic.Controls.TabControl;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace IOManager
{
    /// <summary>
    /// The page of a PQU sub-module item (m_operationalItem): its properties on the settings tab beside
    /// its picture (m_tabs), its aggregation signals on the analog tab and its flicker signals on the binary
    /// tab; a page adds the signal tabs it uses. OnInitModule shows an item; SetGridLayout binds the grids
    /// to it, UpdateModuleView shows their rows again, ResetTabs brings the settings tab to the front.
    /// </summary>
    class PQUSubModuleControl : PQUPropertyGrid
    {
        protected CTabControl mainTabControl;
        protected CTabPage tabSettings;
        protected CTabPage tabAnalog;
        protected CTabPage tabBinary;
        protected PictureBox m_tabs;
        protected PQUInformation m_operationalItem;

        public PQUSubModuleControl()
        {
            mainTabControl = new CTabControl { Dock = DockStyle.Fill };
            tabSettings = new CTabPage { Title = "General" };
            tabAnalog = new CTabPage { Title = "Analog" };
            tabBinary = new CTabPage { Title = "Binary" };
            m_tabs = new PictureBox { Size = new System.Drawing.Size(160, 160), SizeMode = PictureBoxSizeMode.Zoom };
            Controls.Clear();
            propertyGrid.Dock = DockStyle.None;
            propertyGrid.Location = new System.Drawing.Point(16, 10);
            propertyGrid.Size = new System.Drawing.Size(338, 480);
            propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            tabSettings.Controls.Add(propertyGrid);
            tabSettings.Controls.Add(m_tabs);
            m_aggregationsGrid.Dock = DockStyle.Fill;
            m_unitFlickerGrid.Dock = DockStyle.Fill;
            tabAnalog.Controls.Add(m_aggregationsGrid);
            tabBinary.Controls.Add(m_unitFlickerGrid);
            mainTabControl.TabPages.Add(tabSettings);
            Controls.Add(mainTabControl);
        }

        /// <summary>Shows an item of the module (args; sender: the node that shows it).</summary>
        public virtual void OnInitModule(object sender, object args)
        {
            m_operationalItem = args as PQUInformation;
            propertyGrid.SelectedObject = args;
            if (m_operationalItem != null)
                SetGridLayout();
        }

        /// <summary>The settings tab comes to the front.</summary>
        protected virtual void ResetTabs()
        {
            mainTabControl.SelectedTab = tabSettings;
        }

        /// <summary>The grids show the item's signals with the columns of their row type.</summary>
        internal virtual void SetGridLayout()
        {
            UpdateGridColumns(true);
        }

        /// <summary>Opens the property grid's nodes (a property's sub-properties).</summary>
        protected void ExpandPropertyNodes()
        {
            propertyGrid.ExpandAllGridItems();
        }

        /// <summary>Shows the item's signals again.</summary>
        protected void UpdateModuleView()
        {
            UpdateGridColumns(false);
        }
    }
}
