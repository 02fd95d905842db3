using System.Windows.Forms;
using qualelia.Controls;
using qualelia.IoConfiguration;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// The module page as the page of a FLEX unit link sees it (the compact module page): the
    /// general page (m_tabInputs) with the grid of the unit's channels beside the property grid, the
    /// analog page (m_tabOutputs) and the binary page (m_tabAnalogIn) with the signals of the unit's
    /// analog link and binary link (m_analogGrid, m_digitalGrid). SetLink shows the link group the
    /// given link belongs to (m_CurLink: the link's owner, else the group given with it) and asks for
    /// the live values of the page shown (m_currentChannelType) through the diagnostics pane; the
    /// answers come under the id the requests got (m_diagnosticsReadID), UpdateDiagnosticsView shows
    /// them. The grids and the pane are made when the page first names them.
    /// </summary>
    public partial class ModuleControlBase
    {
        DataGridView channelGrid;
        LinkSignalGrid analogGrid, digitalGrid;
        DiagnosticsPane diagnosticsPane;
        bool requestsFollowPages;

        protected CTabPage m_tabInputs => iomcw;
        protected CTabPage m_tabOutputs => iomdb;
        protected CTabPage m_tabAnalogIn => iomdc;

        /// <summary>The unit's links (position, device) on the general page.</summary>
        protected DataGridView m_channelGrid
        {
            get
            {
                if (channelGrid == null)
                {
                    channelGrid = new DataGridView { Name = "channelGrid", ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
                    channelGrid.Location = new System.Drawing.Point(377, 180);
                    channelGrid.Size = new System.Drawing.Size(170, 300);
                    channelGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    channelGrid.Columns.Add("Position", iomf.ioma("Position"));
                    channelGrid.Columns.Add("Device", iomf.ioma("Device"));
                    iomcw.Controls.Add(channelGrid);
                }
                return channelGrid;
            }
        }

        protected LinkSignalGrid m_analogGrid => analogGrid ?? (analogGrid = SignalGrid(iomdb, "analogGrid"));
        protected LinkSignalGrid m_digitalGrid => digitalGrid ?? (digitalGrid = SignalGrid(iomdc, "digitalGrid"));

        static LinkSignalGrid SignalGrid(CTabPage page, string name)
        {
            LinkSignalGrid grid = new LinkSignalGrid { Name = name, Dock = DockStyle.Fill };
            page.Controls.Add(grid);
            return grid;
        }

        /// <summary>The link group shown.</summary>
        protected FlexUnitLink m_CurLink;

        protected DiagnosticsPane m_diagnosticsPane => diagnosticsPane ?? (diagnosticsPane = new DiagnosticsPane());

        /// <summary>The channel type of the page shown: Binary on the binary page, else Analog.</summary>
        protected ChannelType m_currentChannelType => iomcv.SelectedTab == iomdc ? ChannelType.Binary : ChannelType.Analog;

        /// <summary>The id the live value requests got (-1: none).</summary>
        protected int m_diagnosticsReadID => iomdh;

        /// <summary>The grids show the values of the signals again.</summary>
        protected void UpdateDiagnosticsView()
        {
            analogGrid?.RefreshValues();
            digitalGrid?.RefreshValues();
        }

        /// <summary>The property grid's name column is the given width (in pixels).</summary>
        protected void SplitterAdvPosition(int position)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
            // The .NET Framework's grid view moves its splitter to a position.
            object view = typeof(PropertyGrid).GetField("gridView", flags)?.GetValue(m_PropertyGrid);
            System.Reflection.MethodInfo move = view?.GetType().GetMethod("MoveSplitterTo", flags);
            if (move != null)
            {
                move.Invoke(view, new object[] { position });
                return;
            }
            // Mono's grid view keeps its splitter as a share of its width.
            Control monoView = typeof(PropertyGrid).GetField("property_grid_view", flags)?.GetValue(m_PropertyGrid) as Control;
            System.Reflection.PropertyInfo percent = monoView?.GetType().GetProperty("SplitterPercent", flags);
            if (percent != null && percent.CanWrite && monoView.Width > position)
                percent.SetValue(monoView, (double)position / monoView.Width);
        }

        /// <summary>The module type of the link changed (the page follows the new type).</summary>
        protected virtual void OnChangeType(ModuleLink link)
        {
        }

        /// <summary>
        /// Shows the link group of the link: the general page its links and devices and the group's
        /// settings, the analog and binary pages the signals of its analog and binary link; the live
        /// values of the page shown are asked for (again whenever another page is shown).
        /// </summary>
        public override void SetLink(object sender, object e)
        {
            Link link = sender as Link;
            m_CurLink = (link != null ? link.Owner as FlexUnitLink : null) ?? e as FlexUnitLink;
            m_PropertyGrid.SelectedObject = m_CurLink;
            m_channelGrid.Rows.Clear();
            UnitLink[] links = m_CurLink != null ? m_CurLink.Links : new UnitLink[0];
            foreach (UnitLink l in links)
                m_channelGrid.Rows.Add(l.Address.Position, l.Device);
            m_analogGrid.SetSignals(links.Length > 0 ? Signals(links[0]) : new DeviceSignal[0]);
            m_digitalGrid.SetSignals(links.Length > 1 ? Signals(links[1]) : new DeviceSignal[0]);
            if (m_CurLink != null)
                ionk();
            AddDiagnosticsPane(m_verticalDiagnostics);
            if (!requestsFollowPages)
            {
                requestsFollowPages = true;
                iomcv.SelectionChanged += (tabs, previous, current) => RequestLinkValues();
            }
            RequestLinkValues();
        }

        static DeviceSignal[] Signals(UnitLink link)
        {
            DeviceSignal[] analog = link.AnalogSignals, digital = link.DigitalSignals;
            DeviceSignal[] all = new DeviceSignal[analog.Length + digital.Length];
            analog.CopyTo(all, 0);
            digital.CopyTo(all, analog.Length);
            return all;
        }

        /// <summary>The live values of the link group shown are asked for (the module's own requests need a module, which this page has not).</summary>
        void RequestLinkValues()
        {
            if (m_CurLink != null && iomcz == null && DiagnoseProvider != null)
                RequestDiagnostics(DiagnoseProvider);
        }
    }
}
