using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A signal of a link as a FLEX module page compares it: its id, where it is read from (its source, else its
    /// address in the module's memory) and its value (NaN: none). A row of the shown module writes the value into
    /// the signal; a row of the module description keeps what was read.
    /// </summary>
    public class IoLinksSignal
    {
        readonly iocbao signal;
        readonly SignalId id;
        readonly string source;
        double value;

        /// <summary>A row of the shown module: id and source follow the signal, the value goes into it.</summary>
        public IoLinksSignal(iocbao signal)
        {
            this.signal = signal;
        }

        /// <summary>A row of the module description: the signal's id and source when it was asked for, the value read.</summary>
        public IoLinksSignal(iocbao signal, double value)
        {
            id = signal.Id;
            source = SourceOf(signal);
            this.value = value;
        }

        public SignalId Id { get { return signal != null ? signal.Id : id; } }

        public string Source { get { return signal != null ? SourceOf(signal) : source; } }

        public double CurrentValue
        {
            get { return signal != null ? ToDouble(signal.CurrentValue) : value; }
            set
            {
                if (signal != null)
                    signal.CurrentValue = double.IsNaN(value) ? null : value;
                else
                    this.value = value;
            }
        }

        static string SourceOf(iocbao signal)
        {
            if (!string.IsNullOrEmpty(signal.Source))
                return signal.Source;
            if (signal is iocbav bit)
                return bit.Address + "." + bit.BitNr;
            if (signal is iocbau address)
                return address.Address.ToString();
            return "";
        }

        internal static double ToDouble(object value)
        {
            try { return value == null ? double.NaN : Convert.ToDouble(value); }
            catch (FormatException) { return double.NaN; }
            catch (InvalidCastException) { return double.NaN; }
        }
    }

    /// <summary>
    /// The module page of a FLEX module (FlexModuleControl(true): with a diagnostics page, whose control the page
    /// makes in InitDiagControl): the generic module page with the FLEX signal grids (GridSignal), the module's
    /// links as the page compares them (m_oModuleConfig: the shown module; m_oModuleDesc: the module description,
    /// the signals as they were asked for with the values read for them), the link the module is read over
    /// (m_linkType: the SNMP link, when only the module's second link is assigned, else the FLEX link), and the
    /// diagnostics control on its own page; it is the host the diagnostics control polls the module through.
    /// While the module is shown the values of its links are asked for (ReadModuleData per link); the answer
    /// becomes the module description and the values go to the shown signals (UpdateLinkedSignals).
    /// </summary>
    public class FlexModuleControl : ModuleControl, IDiagControlHost
    {
        /// <summary>A link's input signals as the page compares them.</summary>
        public class LinkSignals
        {
            public IoLinksSignal[] AnalogInputSignals { get; internal set; } = new IoLinksSignal[0];
            public IoLinksSignal[] DigitalInputSignals { get; internal set; } = new IoLinksSignal[0];
        }

        /// <summary>The links of a module (the shown one or its description).</summary>
        public class ModuleSignals
        {
            public LinkSignals[] Links { get; internal set; } = new LinkSignals[0];
        }

        /// <summary>The diagnostics control (made in InitDiagControl), shown on the diagnostics page.</summary>
        protected Control m_diagControl;

        /// <summary>The page that shows the diagnostics control.</summary>
        protected CTabPage diagTab;

        /// <summary>The module description: the links as last asked for, with the values read.</summary>
        protected ModuleSignals m_oModuleDesc = new ModuleSignals();

        List<iocals> askedLinks = new List<iocals>();
        int firstAnswer;

        public FlexModuleControl(bool withDiagnostics)
        {
            if (!withDiagnostics)
                return;
            InitDiagControl();
            if (m_diagControl == null)
                return;
            diagTab = new CTabPage { Name = "diagTab", Title = iomf.ioma("Diagnostics") };
            m_diagControl.Dock = DockStyle.Fill;
            diagTab.Controls.Add(m_diagControl);
            tabControl1.TabPages.Add(diagTab);
        }

        /// <summary>Makes the diagnostics control (m_diagControl); the base makes none.</summary>
        protected virtual void InitDiagControl()
        {
        }

        /// <summary>The signal grids of the page.</summary>
        protected new GridSignal analogGrid => iomdd as GridSignal;
        protected new GridSignal digitalGrid => iomde as GridSignal;

        protected override z ionf(bool digital)
        {
            GridSignal grid = new GridSignal();
            grid.CellValueNeeded += (sender, e) => Grid_CellValueNeeded(sender, e);
            return grid;
        }

        /// <summary>The grid asks for the text of a cell (e: the iomck of the cell).</summary>
        public virtual void Grid_CellValueNeeded(object sender, object e)
        {
        }

        /// <summary>The module shown (IDiagControlHost).</summary>
        public iocalv Module => iomcz;

        IDiagnoseProvider handedProvider;

        /// <summary>The provider the window handed the page, which its diagnostics are asked through too (null: none).</summary>
        public IDiagnoseProvider3 DiagnoseProvider3 => handedProvider as IDiagnoseProvider3;

        public override void ionl(IDiagnoseProvider provider)
        {
            handedProvider = provider;
            base.ionl(provider);
        }

        /// <summary>The link the module is read over: SNMP when only its second link is assigned, else its FLEX link.</summary>
        protected IoLinkType m_linkType
        {
            get
            {
                iocals[] links = iomcz != null ? iomcz.Links : new iocals[0];
                return links.Length > 1 && links[1].iock && !links[0].iock ? IoLinkType.Snmp : IoLinkType.Flex;
            }
        }

        /// <summary>The links of the shown module; their rows write the values into the signals.</summary>
        protected ModuleSignals m_oModuleConfig
        {
            get
            {
                ModuleSignals config = new ModuleSignals();
                if (iomcz != null)
                    config.Links = iomcz.Links.Select(l => new LinkSignals
                    {
                        AnalogInputSignals = l.iocc == iocahb.Output ? new IoLinksSignal[0] : l.iocag.Select(s => new IoLinksSignal(s)).ToArray(),
                        DigitalInputSignals = l.iocc == iocahb.Output ? new IoLinksSignal[0] : l.iocah.Select(s => new IoLinksSignal(s)).ToArray(),
                    }).ToArray();
                return config;
            }
        }

        /// <summary>The grids show the module's own signal kind (its columns: e.g. the address in the module's memory).</summary>
        public override void onActivated(object sender, object module)
        {
            base.onActivated(sender, module);
            m_oModuleDesc = new ModuleSignals();
            if (iomcz == null || iomcz.Links.Length == 0)
                return;
            analogGrid?.SetRowType(iomcz.Links[0].iocag.GetType().GetElementType());
            digitalGrid?.SetRowType(iomcz.Links[0].iocah.GetType().GetElementType());
        }

        /// <summary>The grids show a signal's place in the module's memory (address; the data type of an analog one, the bit of a digital one) beside its name, unit and value.</summary>
        protected override void iomaz(iomcm layout, iocahb direction, bool analog)
        {
            base.iomaz(layout, direction, analog);
            List<iocbbi> columns = new List<iocbbi>
            {
                new iocbbi("Active", "Active", GridEditType.CheckBox, 0.06f),
                new iocbbi("Name", "Name", GridEditType.Text, 0.34f),
                new iocbbi("Address", "Address", GridEditType.Text, 0.12f),
            };
            if (analog)
                columns.Add(new iocbbi("RawDataTypeString", "DataType", GridEditType.ReadOnly, 0.12f));
            else
                columns.Add(new iocbbi("BitNr", "Bit", GridEditType.Text, 0.08f));
            columns.Add(new iocbbi("Unit", "Unit", GridEditType.Text, 0.1f));
            columns.Add(new iocbbi("CurrentValue", "Value", GridEditType.ReadOnly, 0.18f));
            layout.ioma(columns.ToArray());
        }

        /// <summary>Asks for the values of the module's links (ReadModuleData per link), after the base page's requests.</summary>
        protected override void AddDiagnoseRequests(IDiagnoseProvider diag, List<DiagnoseRequest> requests, ref int updateTime)
        {
            base.AddDiagnoseRequests(diag, requests, ref updateTime);
            askedLinks.Clear();
            firstAnswer = requests.Count;
            if (iomcz == null)
                return;
            foreach (iocals link in iomcz.Links)
            {
                askedLinks.Add(link);
                requests.Add(new DiagnoseRequest(DiagnoseRequestType.ReadModuleData, iomcz.ModuleNr, link.iocb, 0));
            }
        }

        /// <summary>
        /// The values arrived (per link its analog values, then its digital ones): they make the module description
        /// of the signals as they were asked for, the shown signals take them and the grids show them.
        /// </summary>
        public override void DiagnoseResponse(string networkId, int diagId, object[] data)
        {
            base.DiagnoseResponse(networkId, diagId, data);
            if (data == null || askedLinks.Count == 0)
                return;
            List<LinkSignals> links = new List<LinkSignals>();
            for (int i = 0; i < askedLinks.Count; i++)
            {
                object[] values = firstAnswer + i < data.Length ? data[firstAnswer + i] as object[] : null;
                iocals link = askedLinks[i];
                int k = 0;
                Func<iocbao, IoLinksSignal> read = s => new IoLinksSignal(s, values != null && k < values.Length ? IoLinksSignal.ToDouble(values[k++]) : double.NaN);
                IoLinksSignal[] analog = link.iocag.Select(read).ToArray();
                IoLinksSignal[] digital = link.iocah.Select(read).ToArray();
                links.Add(link.iocc == iocahb.Output ? new LinkSignals() : new LinkSignals { AnalogInputSignals = analog, DigitalInputSignals = digital });
            }
            m_oModuleDesc = new ModuleSignals { Links = links.ToArray() };
            UpdateLinkedSignals();
            analogGrid?.iomby();
            digitalGrid?.iomby();
        }

        /// <summary>The shown signals take the values of the module description; the base takes none.</summary>
        protected virtual void UpdateLinkedSignals()
        {
        }
    }
}
