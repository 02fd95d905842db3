/*
 * Hosts one tab control on the view with a page for each configured graph type; every page shows
 * the same grid control. Selecting a page sets the grid manager's active graph type, which
 * switches graph, table and layout. UpdateTabPages rebuilds the page list whenever the configured
 * types or titles may change. DoLayout places the tab control under the toolbar before laying out
 * the grid, and Print draws the tab header first and gives the rest of the rectangle to the grid
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

using Crownwood.DotNetMagic.Controls;

using qualelia.Data;
using qualelia.Plugins;
using qualelia.Utility;
using qualelia.View.Utility;



namespace PhasorDiagram
{
    class LayoutManager
    {
        private Manager manager;
        /// <summary>
        /// Tab pages carry their GraphType in Tag, which is how pages are matched, reused and
        /// looked up.
        /// </summary>
        private TabControl tabControl;


        /// <summary>
        /// Screen bounds and print bounds are kept apart so printing does not disturb the on-screen
        /// layout.
        /// </summary>
        private Rectangle bounds;
        private Rectangle printBounds;

        public LayoutManager(Manager manager)
        {
            this.manager = manager;
            
            tabControl = new TabControl();
            // Drag reordering is turned off, so page order always follows the configured graph
            // types.
            tabControl.AllowDragReorder = false;

        }

        public void InitTabControl()
        {
            GridManager gridManager = manager.GridManager;
            System.Windows.Forms.Control gridControl = gridManager.GridControl;

            // Pages are built before styling and adding the control to the view, and rebuilt again
            // once the selection handler is attached.
            UpdateTabPages();

            // Style
            manager.View.Host3.Style(tabControl);
            tabControl.BackColor = manager.View.BackColor;

            // Add Controls
            manager.View.Controls.Add(tabControl);

            tabControl.SelectionChanged += new SelectTabHandler(tabControl_SelectionChanged);

            UpdateTabPages();
        }

        public void UpdateTabPages()
        {
            System.Windows.Forms.Control gridControl = manager.GridManager.GridControl;

            // The old pages and the selection are captured before clearing, so matching pages can
            // be reused and the selection restored.
            List<TabPage> oldTabPages = new List<TabPage>();
            foreach (TabPage graphTabPage in tabControl.TabPages)
            {
                oldTabPages.Add(graphTabPage);
            }
            TabPage selectedTab = tabControl.SelectedTab;
            tabControl.TabPages.Clear();

            List<GraphType> supportedGraphTypes = manager.GridManager.GetConfiguredGraphTypes();
            for (int i = 0; i < supportedGraphTypes.Count; i++)
            {
                GraphType graphType = supportedGraphTypes[i];

                TabPage createTabPage = null;
                // A page whose Tag matches the configured type is reused and taken out of the old
                // list, which keeps it from being disposed below. For example, with old pages
                // Phasors and PowerAll and configured types Phasors and Symmetry, Phasors is
                // reused, Symmetry is created and PowerAll is discarded.
                for (int j = 0; j < oldTabPages.Count; j++)
                {
                    TabPage oldTabPage = oldTabPages[j];
                    if ((GraphType)oldTabPage.Tag == graphType)
                    {
                        createTabPage = oldTabPage;
                        oldTabPages.RemoveAt(j);
                        break;
                    }
                }

                if (createTabPage == null)
                {
                    createTabPage = CreateTabPage(graphType, gridControl);
                }
                tabControl.TabPages.Add(createTabPage);
            }
            for (int i = 0; i < oldTabPages.Count; i++)
            {
                // The shared grid control is detached from each leftover page before that page is
                // disposed.
                oldTabPages[i].Control = null;
                oldTabPages[i].Dispose();
            }

            // The previous tab is selected again only if it survived the rebuild.
            if (tabControl.TabPages.Contains(selectedTab))
            {
                tabControl.SelectedTab = selectedTab;
            }
            UpdateTabpageTitles();
        }

        private TabPage CreateTabPage(GraphType graphType, System.Windows.Forms.Control gridControl)
        {
            TabPage graphTabPage = new TabPage();
            // Every page points at the same grid control; the Tag tells which graph type the page
            // stands for.
            graphTabPage.Control = gridControl;
            graphTabPage.Tag = graphType;

            return graphTabPage;
        }

        void tabControl_SelectionChanged(TabControl sender, TabPage oldPage, TabPage newPage)
        {
            TabPage graphTabPage = tabControl.SelectedTab;

            if (graphTabPage == null) return;

            GridManager gridManager = manager.GridManager;
            if (gridManager == null) return;

            // Selecting a page switches the active graph type from the page's Tag.
            gridManager.ActiveGraphType = (GraphType)graphTabPage.Tag;
            // NOTE: ActiveGraphType property setter does all needed stuff
        }

        private TabPage GetTabPage(GraphType graphType)
        {
            foreach (TabPage graphTabPage in tabControl.TabPages)
            {
                if ((GraphType)graphTabPage.Tag == graphType)
                {
                    return graphTabPage;
                }
            }
            return null;
        }

        public void UpdateTabpageTitles()
        {
            // Titles are updated only while some tab is selected. Graph types without a page are
            // skipped.
            if (tabControl.SelectedTab == null) return;

            foreach (GraphManager graphManager in manager.GridManager.GraphManagers)
            {
                TabPage graphTabPage = GetTabPage(graphManager.GraphType);
                if (graphTabPage != null)
                {
                    graphTabPage.Title = graphManager.TabControlTitle;
                }
            }
        }

        #region Accessors

        public TabControl TabControl
        {
            get { return tabControl; }
        }



        /// <summary>
        /// While the view prints, the print bounds are read and written instead of the screen
        /// bounds. Setting them does not trigger a layout.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                if (manager.View.Printing) return printBounds;
                else return bounds;
            }
            set
            {
                if (UpdateBounds(value))
                {
                    this.DoLayout();
                }
            }
        }

        /// <summary>
        /// Returns true whenever screen bounds were stored, even if they did not change; print
        /// bounds always return false.
        /// </summary>
        private bool UpdateBounds(Rectangle newBounds)
        {
            if (manager.View.Printing)
            {
                printBounds = newBounds;
            }
            else
            {
                bounds = newBounds;
                return true;
            }
            return false;
        } // UpdateBounds

        #endregion


        #region Layout

        /// <summary>
        /// The tab control fills the view below the toolbar. For example, a view 400 high with a
        /// 25-high toolbar gives a tab control at y 25 that is 375 high. If the toolbar takes the
        /// whole height, nothing changes.
        /// </summary>
        public void DoLimitedLayout(Rectangle viewBounds)
        {
            int toolbarHeight = manager.View.ToolbarHeight;
            int tabControlHeight = viewBounds.Height - toolbarHeight;
            if (tabControlHeight <= 0) return;

            Rectangle tabControlBounds = new Rectangle(new Point(0, toolbarHeight), new Size(viewBounds.Width, tabControlHeight));

            UpdateBounds(tabControlBounds);
            tabControl.Bounds = tabControlBounds;

            manager.View.Invalidate();
        } // DoLimitedLayout


        public void DoLayout()
        {
            // The tab control is hidden while it and the grid are laid out, then shown again.
            manager.LayoutManager.TabControl.Visible = false;

            this.DoLimitedLayout(manager.View.Bounds);
            manager.GridManager.GridLayoutManager.DoLayout();

            manager.View.Invalidate();

            manager.LayoutManager.TabControl.Visible = true;
        } // DoLayout
        #endregion

        #region Print Support

        public void Print(Graphics gfx, Rectangle rect)
        {
            Rectangle leftOverRectGrid = this.PrintTabControl(gfx, rect);
            
            manager.GridManager.GridLayoutManager.Print(gfx, leftOverRectGrid);
        }

        private Rectangle PrintTabControl(Graphics gfx, Rectangle rect)
        {
            // Pens.DarkGray is a shared stock pen and is not disposed here. The two fonts are
            // created for this call and disposed after the header is drawn.
            Pen pen = Pens.DarkGray;
            Font normalFont = new Font("Arial", 8);
            Font boldFont = new Font(normalFont, FontStyle.Bold);

            Color backgroundSelected = Color.White;
            Color backgroundUnselected = Color.FromArgb(230, 230, 230);

            Rectangle leftOverRect = TabControlPrinter.PrintHeader(gfx, tabControl, normalFont, boldFont,
                                            backgroundSelected, backgroundUnselected, pen, rect);

            normalFont.Dispose();
            boldFont.Dispose();

            return leftOverRect;

        }
        #endregion
    }
}
