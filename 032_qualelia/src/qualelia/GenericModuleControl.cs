using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using qualelia.IoConfiguration;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia
{
    /// <summary>
    /// The module page of a module kind that has no page of its own (TreeViewPresenters' GenericPresenter) and the base of
    /// the module pages that add to it (SimolinkModuleControl): tabs General (the module's settings in the property grid,
    /// below it an area of BalanceDynamicAreaHeight pixels for the page's own controls), Analog inputs and Digital inputs
    /// (the signals of the module's links: of every link, or only of those assigned to an interface; RefreshDiag).
    /// The main window hands it the module of the selected node (iomid) and what the node edits (the node's link, else the
    /// module); the property grid edits it at once.
    /// </summary>
    internal partial class GenericModuleControl : UserControl, iomid
    {
        protected TabControl tp_main;
        protected TabPage tpdg_general;
        protected TabPage tpdg_analogInputs;
        protected TabPage tpdg_digitalInputs;
        protected PropertyGridControl propertyGrid;
        protected Panel panelEverything;
        private readonly DataGridView analogGrid;
        private readonly DataGridView digitalGrid;
        private int dynamicAreaHeight;
        private OrganizeStyle organizeStyle = OrganizeStyle.ByLink;
        private GroupingType grouping = GroupingType.None;
        private GroupingType sortType = GroupingType.None;

        public GenericModuleControl()
        {
            SuspendLayout();
            tp_main = new TabControl { Dock = DockStyle.Fill, Name = "tp_main" };
            tpdg_general = new TabPage(global::iomf.ioma("General")) { Name = "tpdg_general" };
            tpdg_analogInputs = new TabPage(global::iomf.ioma("Analog")) { Name = "tpdg_analogInputs" };
            tpdg_digitalInputs = new TabPage(global::iomf.ioma("Digital")) { Name = "tpdg_digitalInputs" };
            panelEverything = new Panel { Name = "panelEverything", Dock = DockStyle.Fill };
            propertyGrid = new PropertyGridControl { Name = "propertyGrid", ToolbarVisible = false, Location = new Point(0, 0) };
            tpdg_general.Controls.Add(propertyGrid);
            tpdg_general.Controls.Add(panelEverything);
            tpdg_general.Resize += (s, e) => LayoutGeneral();
            analogGrid = SignalGrid("analogGrid");
            digitalGrid = SignalGrid("digitalGrid");
            tpdg_analogInputs.Controls.Add(analogGrid);
            tpdg_digitalInputs.Controls.Add(digitalGrid);
            tp_main.TabPages.Add(tpdg_general);
            tp_main.TabPages.Add(tpdg_analogInputs);
            tp_main.TabPages.Add(tpdg_digitalInputs);
            // laid out at the size the pages place and anchor their own controls for (a General tab of about 370 x 540)
            Size = new Size(372, 560);
            Controls.Add(tp_main);
            Name = "GenericModuleControl";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>The module shown (null before the window hands one).</summary>
        protected ConfigPageModule IoConfigPage { get; private set; }

        void iomid.iomax(object data, object context)
        {
            DoSetModule(context as iocalv ?? data as iocalv, data);
        }

        void iomid.iomay()
        {
            // the property grid writes each edit to the module at once
        }

        /// <summary>Shows a module (gs: the object its settings are edited on, else the module itself); the same module keeps its page.</summary>
        public virtual void DoSetModule(object module, object gs)
        {
            iocalv shown = module as iocalv;
            if (IoConfigPage == null || IoConfigPage.Module != shown)
                IoConfigPage = shown == null ? null : new ConfigPageModule(shown);
            if (IoConfigPage != null)
                IoConfigPage.IsSelected = gs == null || gs == module; // the module's own page, not one of its links'
            propertyGrid.SelectedObject = gs ?? module;
            ShowLayout(organizeStyle, grouping, sortType);
        }

        /// <summary>Gives the page's own controls an area of the given height below the property grid on the General tab.</summary>
        protected void BalanceDynamicAreaHeight(int height)
        {
            dynamicAreaHeight = Math.Max(0, height);
            LayoutGeneral();
        }

        private void LayoutGeneral()
        {
            propertyGrid.Width = tpdg_general.ClientSize.Width;
            propertyGrid.Height = Math.Max(0, tpdg_general.ClientSize.Height - dynamicAreaHeight);
            propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
        }

        /// <summary>Fills the signal tabs again: the signals of every link (showLinks), else of the links assigned to an interface.</summary>
        internal virtual void RefreshDiag()
        {
            RefreshDiag(true);
        }

        protected void RefreshDiag(bool showLinks)
        {
            List<iocals> links = IoConfigPage == null ? new List<iocals>() : IoConfigPage.Links.Where(l => showLinks || l.ioch != null).ToList();
            Fill(analogGrid, links.SelectMany(l => l.iocag.Cast<iocbao>()));
            Fill(digitalGrid, links.SelectMany(l => l.iocah));
        }

        /// <summary>Lays the signal tabs out: by link (in link order) or all signals by number; sorted by name or number.</summary>
        protected virtual void ShowLayout(OrganizeStyle organizeStyle, GroupingType grouping, GroupingType sortType)
        {
            this.organizeStyle = organizeStyle;
            this.grouping = grouping;
            this.sortType = sortType;
            RefreshDiag();
        }

        private void Fill(DataGridView grid, IEnumerable<iocbao> signals)
        {
            IEnumerable<iocbao> rows = organizeStyle == OrganizeStyle.ByLink ? signals : signals.OrderBy(s => s.SignalNr);
            if (sortType == GroupingType.ByName)
                rows = rows.OrderBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase);
            grid.Rows.Clear();
            foreach (iocbao s in rows)
                grid.Rows.Add(s.Link == null ? "" : s.Link.Name ?? s.Link.iocb.ToString(), s.SignalNr, s.Name, s.Active, s.Comment1);
        }

        private static DataGridView SignalGrid(string name)
        {
            DataGridView grid = new DataGridView
            {
                Name = name,
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            };
            grid.Columns.Add("Link", global::iomf.ioma("Link"));
            grid.Columns.Add("Nr", "Nr");
            grid.Columns.Add("Name", global::iomf.ioma("Name"));
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Active", HeaderText = global::iomf.ioma("Active") });
            grid.Columns.Add("Comment", global::iomf.ioma("Comment"));
            return grid;
        }
    }
}
