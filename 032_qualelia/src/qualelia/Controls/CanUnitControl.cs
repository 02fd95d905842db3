using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;

using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Controls
{
    /// <summary>
    /// Page of a CAN unit (m_unit, ShowUnit): a tab control (m_tabControl) with the configuration tab
    /// (m_tabPageConfiguration: the unit's property grid m_propGrid under its validation light
    /// m_panelValidationLight), the bus tab (m_tabPageConf: one group per CAN bus, m_group1/m_group2)
    /// and the parameter tab (m_tabPageParameter: the unit's variables); derived pages add the init
    /// time-out tab and the validation tab (the COBs in use). A diagnose cycle (RequestDiagnose) is
    /// numbered (m_diagnoseRequestNr): answers to an older one are dropped.
    /// </summary>
    internal class CanUnitControl : UserControl
    {
        protected TabControl m_tabControl;
        protected TabPage m_tabPageConfiguration;
        protected TabPage m_tabPageConf;
        protected TabPage m_tabPageParameter;
        protected TabPage m_tabPageValidation;
        protected TabPage m_tabPageInitTimeOut;
        protected PropertyGrid m_propGrid;
        protected PictureBox m_panelValidationLight;
        protected CanBusGroup m_group1;
        protected CanBusGroup m_group2;
        protected IOCanUnit m_unit;
        protected int m_diagnoseRequestNr = -1;
        private readonly ListView m_listParameters;
        private ListView m_listValidation;
        private NumericUpDown m_numInitTimeOut;

        public CanUnitControl()
        {
            m_tabControl = new TabControl();
            m_tabControl.Dock = DockStyle.Fill;
            m_tabControl.ImageList = SignalTreeImageList.List;

            m_propGrid = new PropertyGrid();
            m_propGrid.Dock = DockStyle.Fill;
            m_propGrid.PropertyValueChanged += OnPropertyValueChanged;
            m_propGrid.EnabledChanged += PropGrid_EnabledChanged;
            m_panelValidationLight = new PictureBox();
            m_panelValidationLight.Dock = DockStyle.Top;
            m_panelValidationLight.Height = 6;
            m_panelValidationLight.BackColor = Color.DarkGray;
            m_tabPageConfiguration = new TabPage(Localizer.GetString("Configuration"));
            m_tabPageConfiguration.Controls.Add(m_propGrid);
            m_tabPageConfiguration.Controls.Add(m_panelValidationLight);

            m_group1 = new CanBusGroup(0);
            m_group2 = new CanBusGroup(1);
            m_group1.Dock = DockStyle.Top;
            m_group2.Dock = DockStyle.Top;
            m_tabPageConf = new TabPage(Localizer.GetString("CanBusses"));
            m_tabPageConf.Controls.Add(m_group2);
            m_tabPageConf.Controls.Add(m_group1);

            m_listParameters = NewList(Localizer.GetString("Name"), "Bus", "COB", Localizer.GetString("Direction"));
            m_tabPageParameter = new TabPage(Localizer.GetString("Parameters"), m_listParameters);

            m_tabControl.TabPages.Add(m_tabPageConfiguration);
            m_tabControl.TabPages.Add(m_tabPageConf);
            m_tabControl.TabPages.Add(m_tabPageParameter);
            Controls.Add(m_tabControl);
        }

        private static ListView NewList(params string[] columns)
        {
            ListView list = new ListView();
            list.View = System.Windows.Forms.View.Details;
            list.FullRowSelect = true;
            foreach (string column in columns)
                list.Columns.Add(column, 100);
            return list;
        }

        /// <summary>Shows the unit: its properties, busses and variables.</summary>
        public void ShowUnit(IOCanUnit unit)
        {
            m_unit = unit;
            m_propGrid.SelectedObject = unit;
            OnPropertyGridSelectionChanged(m_propGrid, unit);
        }

        /// <summary>The property grid shows another object: the bus groups and lists follow, the unit has to be validated again.</summary>
        public virtual void OnPropertyGridSelectionChanged(object sender, object e)
        {
            m_panelValidationLight.BackColor = Color.DarkGray;
            UpdateBusses();
            if (m_numInitTimeOut != null && m_unit != null)
                m_numInitTimeOut.Value = System.Math.Min(m_numInitTimeOut.Maximum, System.Math.Max(0, m_unit.InitTimeout));
            UpdateParameterList();
            if (m_listValidation != null)
                UpdateValidationList();
        }

        /// <summary>The bus groups show the unit's busses again.</summary>
        protected void UpdateBusses()
        {
            m_group1.ShowBus(m_unit);
            m_group2.ShowBus(m_unit);
        }

        /// <summary>The help topic of the shown item is its kind; derived pages refine it.</summary>
        protected virtual void UpdateHelpContext(HelpContext context, IOItem item, bool readOnly)
        {
            context.Topic = item?.GetType().Name ?? "";
        }

        protected virtual void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            OnPropertyGridSelectionChanged(m_propGrid, m_unit);
        }

        /// <summary>Leaving the page: answers to the diagnose requests sent so far are dropped.</summary>
        public virtual void FinishLogic()
        {
            m_diagnoseRequestNr = -1;
        }

        /// <summary>The bus groups that go with the property grid are enabled and disabled with it.</summary>
        private void PropGrid_EnabledChanged(object sender, System.EventArgs e)
        {
            foreach (CanBusGroup group in new CanBusGroup[] { m_group1, m_group2 })
                if (group.EnableWithPropertyGrid)
                    group.Enabled = m_propGrid.Enabled;
        }

        /// <summary>Adds the tab that sets how long the unit's start may take (InitTimeout, s).</summary>
        protected void AddInitTimeOutTab(int imageIndex)
        {
            if (m_tabPageInitTimeOut != null)
                return;
            m_numInitTimeOut = new NumericUpDown();
            m_numInitTimeOut.Maximum = 3600;
            m_numInitTimeOut.Location = new Point(8, 8);
            m_numInitTimeOut.ValueChanged += (s, e) =>
            {
                if (m_unit != null)
                    m_unit.InitTimeout = (int)m_numInitTimeOut.Value;
            };
            Panel panel = new Panel();
            panel.Controls.Add(m_numInitTimeOut);
            m_tabPageInitTimeOut = new TabPage(Localizer.GetString("InitTimeOut"), panel, m_tabControl.ImageList, imageIndex);
            m_tabControl.TabPages.Add(m_tabPageInitTimeOut);
        }

        protected void AddValidationTab()
        {
            AddValidationTab(false);
        }

        /// <summary>Adds (once) the validation tab, the COBs the unit uses per bus; select: show it.</summary>
        protected virtual void AddValidationTab(bool select)
        {
            if (m_tabPageValidation == null)
            {
                m_listValidation = NewList("Bus", "COB", Localizer.GetString("Received"), Localizer.GetString("Sent"));
                m_tabPageValidation = new TabPage(Localizer.GetString("Validation"), m_listValidation);
                m_tabControl.TabPages.Add(m_tabPageValidation);
            }
            UpdateValidationList();
            if (select)
                ShowValidationTab();
        }

        protected void ShowValidationTab()
        {
            if (m_tabPageValidation != null)
                m_tabControl.SelectedTab = m_tabPageValidation;
        }

        private void UpdateValidationList()
        {
            SortedDictionary<int, int[]> cobs = new SortedDictionary<int, int[]>();
            if (m_unit != null)
                foreach (IOCanLink link in m_unit.Links)
                {
                    Count(cobs, link.CanVariables, 0);
                    Count(cobs, link.CanOutputVariables, 1);
                }
            m_listValidation.BeginUpdate();
            m_listValidation.Items.Clear();
            foreach (KeyValuePair<int, int[]> cob in cobs)
                m_listValidation.Items.Add(new ListViewItem(new string[] { (cob.Key >> 16).ToString(), "0x" + (cob.Key & 0xFFFF).ToString("X"), cob.Value[0].ToString(), cob.Value[1].ToString() }));
            m_listValidation.EndUpdate();
        }

        private static void Count(SortedDictionary<int, int[]> cobs, List<IOCanVariable> variables, int column)
        {
            foreach (IOCanVariable v in variables)
            {
                int[] counts;
                if (!cobs.TryGetValue(v.BusNr << 16 | v.CobNr, out counts))
                    cobs.Add(v.BusNr << 16 | v.CobNr, counts = new int[2]);
                counts[column]++;
            }
        }

        /// <summary>Lists the unit's variables: name, bus, COB, received or sent.</summary>
        protected void UpdateParameterList()
        {
            m_listParameters.BeginUpdate();
            m_listParameters.Items.Clear();
            if (m_unit != null)
                foreach (IOCanLink link in m_unit.Links)
                {
                    foreach (IOCanVariable v in link.CanVariables)
                        m_listParameters.Items.Add(Row(v, Localizer.GetString("Received")));
                    foreach (IOCanVariable v in link.CanOutputVariables)
                        m_listParameters.Items.Add(Row(v, Localizer.GetString("Sent")));
                }
            m_listParameters.EndUpdate();
        }

        private static ListViewItem Row(IOCanVariable v, string direction)
        {
            return new ListViewItem(new string[] { v.Name, v.BusNr.ToString(), "0x" + v.CobNr.ToString("X"), direction });
        }

        /// <summary>
        /// One diagnose cycle: the page's requests (BeginDiagnoseRequest) go to the provider, whose
        /// answers for this cycle's number come to EndDiagnoseRequest. Returns when to ask again (ms, 0: not).
        /// </summary>
        public int RequestDiagnose(IDiagnoseProvider diagProvider)
        {
            List<DiagnoseRequest> requests = new List<DiagnoseRequest>();
            int returnTimer = 0;
            BeginDiagnoseRequest(diagProvider, requests, ref returnTimer);
            m_diagnoseRequestNr = requests.Count == 0 ? -1 : diagProvider.SetRequests(requests.ToArray(), returnTimer);
            return returnTimer;
        }

        /// <summary>The configuration and parameter tabs ask for the global status of the unit's CAN connection, once a second.</summary>
        protected virtual void BeginDiagnoseRequest(IDiagnoseProvider diagProvider, List<DiagnoseRequest> diagCommands, ref int returnTimer)
        {
            diagCommands.Add(new DiagnoseRequest(DiagnoseRequestType.CanTcpGlobalStatus, 0, 0, 0));
            returnTimer = 1000;
        }

        /// <summary>The status answer lights the validation light: green when the unit answered, red when not.</summary>
        public virtual void EndDiagnoseRequest(string reqId, int requestNr, object[] data)
        {
            if (requestNr != m_diagnoseRequestNr)
                return;
            m_panelValidationLight.BackColor = data != null && data.Length > 0 && data[0] != null ? Color.Lime : Color.Red;
        }
    }
}
