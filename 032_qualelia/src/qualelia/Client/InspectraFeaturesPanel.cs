using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Gui.Inspectra.Controls.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client
{
    /// <summary>The window a profile dialog is opened from; it hears when the dialog changed the configuration.</summary>
    public interface IIOManagerMain : IWin32Window
    {
        void OnConfigurationChanged();
    }

    /// <summary>One computation of the computation profile, as a feature candidate of the panel's grid.</summary>
    public class ComputationItem
    {
        public ComputationItem(Computation computation)
        {
            Computation = computation;
        }

        [Browsable(false)]
        public Computation Computation { get; private set; }

        public string Name => Computation.Name;
        public string Expression => Computation.ExpressionInfo.Expression;
        public string Unit => Computation.Unit;
        public bool Analog => Computation.Analog;

        /// <summary>The computation's expression has an error (after CompileExpressions).</summary>
        [Browsable(false)]
        public bool HasCompilationErrors => Computation.ExpressionInfo.Errorpos >= 0;

        [Browsable(false)]
        public string ToolTipText => HasCompilationErrors ? (Computation.ExpressionInfo.CompileError ?? Computation.ExpressionInfo.Expression) : Computation.ExpressionInfo.Expression;
    }

    public class ComputationList : BindingList<ComputationItem> { }

    /// <summary>The grid of the feature candidates: the computations of the computation profile.</summary>
    public class CandidatesCalculationGrid : UserControl
    {
        public CandidatesCalculationGrid()
        {
            CandidatesGrid = new GridControl { Dock = DockStyle.Fill, Name = "candidatesGrid" };
            GetGridView = new GridView(CandidatesGrid);
            CandidatesGrid.MainView = GetGridView;
            Controls.Add(CandidatesGrid);
        }

        public GridControl CandidatesGrid { get; private set; }

        public GridView GetGridView { get; private set; }
    }

    /// <summary>
    /// The features panel of Inspectra data: its properties, the link to its computation profile, the
    /// feature candidates (the profile's computations, compiled against the configuration) and the messages
    /// of its diagnose provider.
    /// </summary>
    public class InspectraFeaturesPanel : UserControl, IIOManagerMain
    {
        protected IInspectraData m_infoSource;
        protected Crownwood.DotNetMagic.Controls.TabControl m_tabControl;
        protected PropertyGrid m_grid;
        protected Button m_configureButton;
        protected LinkLabel m_calculationLinkLabel;
        protected ListView m_messages;
        protected CandidatesCalculationGrid Grid_CandidatesCalculation;
        private readonly ComputationList m_candidates = new ComputationList();

        /// <summary>Raised when the panel changed the configuration.</summary>
        public event EventHandler ConfigurationChanged;

        public InspectraFeaturesPanel()
        {
            m_grid = new PropertyGrid { Dock = DockStyle.Top, Height = 200, Name = "grid", ToolbarVisible = false };
            m_grid.PropertyValueChanged += Grid_PropertyValueChanged;
            m_calculationLinkLabel = new LinkLabel { Dock = DockStyle.Top, Name = "calculationLinkLabel", AutoSize = false, Height = 20 };
            m_calculationLinkLabel.LinkClicked += (s, e) => OnCalculationLinkClicked(s, e);
            m_configureButton = new Button { Dock = DockStyle.Top, Name = "configureButton", Text = IOManagerResources.CalcDialog };
            m_configureButton.Click += (s, e) => OnCalculationLinkClicked(s, new LinkLabelLinkClickedEventArgs(null));
            Grid_CandidatesCalculation = new CandidatesCalculationGrid { Dock = DockStyle.Fill };
            m_messages = new ListView { Dock = DockStyle.Bottom, Height = 60, View = System.Windows.Forms.View.List, Name = "messages" };
            m_tabControl = new Crownwood.DotNetMagic.Controls.TabControl { Dock = DockStyle.Bottom, Height = 24, Name = "tabControl" };
            Controls.Add(Grid_CandidatesCalculation);
            Controls.Add(m_tabControl);
            Controls.Add(m_messages);
            Controls.Add(m_configureButton);
            Controls.Add(m_calculationLinkLabel);
            Controls.Add(m_grid);
        }

        /// <summary>The data the panel shows and edits.</summary>
        public IInspectraData InfoSource
        {
            get { return m_infoSource; }
            set
            {
                m_infoSource = value;
                m_grid.SelectedObject = value;
                InitializeFeaturesAndFormulas();
            }
        }

        /// <summary>Shows the candidates (bound to the computations of the data's computation profile).</summary>
        protected void InitCandidatesGrid()
        {
            GridView view = Grid_CandidatesCalculation.GetGridView;
            view.Columns.Clear();
            view.Columns.AddVisible("Name", "Name");
            view.Columns.AddVisible("Expression", "Expression");
            view.Columns.AddVisible("Unit", "Unit");
            GridColumn events = view.Columns.AddVisible("Analog", "Analog");
            EventsRepositoryItemButtonEdit edit = new EventsRepositoryItemButtonEdit();
            Grid_CandidatesCalculation.CandidatesGrid.RepositoryItems.Add(edit);
            events.ColumnEdit = edit;
            foreach (GridColumn column in view.Columns)
                column.OptionsColumn.AllowEdit = false;
            Grid_CandidatesCalculation.CandidatesGrid.DataSource = m_candidates;
        }

        /// <summary>Fills the candidates from the computation profile, compiled against the data's configuration.</summary>
        protected void InitializeFeaturesAndFormulas()
        {
            m_candidates.Clear();
            InspectraComputationProfile profile = m_infoSource?.FilledProfile.ComputationProfile;
            if (profile != null)
            {
                if (m_infoSource.Configuration != null)
                {
                    CExpressionCompilerBase compiler = m_infoSource.Configuration.CreateCompiler(true);
                    compiler.Profile = profile;
                    foreach (Computation computation in profile.AnalogComputations.Concat(profile.DigitalComputations))
                        computation.Compile(compiler);
                    compiler.Profile = null;
                }
                foreach (Computation computation in profile.AnalogComputations.Concat(profile.DigitalComputations))
                    m_candidates.Add(new ComputationItem(computation));
            }
            Grid_CandidatesCalculation.CandidatesGrid.RefreshDataSource();
            SizeLinkLabel();
        }

        /// <summary>Shows the computation profile's name in the link and fits the link to it.</summary>
        protected void SizeLinkLabel()
        {
            InspectraComputationProfile profile = m_infoSource?.FilledProfile.ComputationProfile;
            m_calculationLinkLabel.Text = IOManagerResources.CalcDialog + ": " + (profile != null ? profile.Name : "-");
            m_calculationLinkLabel.Height = TextRenderer.MeasureText(m_calculationLinkLabel.Text, m_calculationLinkLabel.Font, new Size(Math.Max(Width, 1), 0), TextFormatFlags.WordBreak).Height + 4;
        }

        private void Grid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem.Value is InspectraProfileBase || e.OldValue is InspectraProfileBase)
                OnFilledProfileChanged(m_grid, e.OldValue as InspectraProfileBase, e.ChangedItem.Value as InspectraProfileBase, e.ChangedItem.Parent?.GridItems.Cast<GridItem>().ToList().IndexOf(e.ChangedItem) ?? -1);
            OnDataChanged();
        }

        /// <summary>A property of the data changed in the property grid.</summary>
        protected virtual void OnDataChanged()
        {
            SizeLinkLabel();
        }

        /// <summary>A profile of the data changed: its features are those of the new profile.</summary>
        protected virtual void OnFilledProfileChanged(object sender, InspectraProfileBase oldProfile, InspectraProfileBase newProfile, int index)
        {
            InitializeFeaturesAndFormulas();
        }

        /// <summary>The calculation link (or the configure button) was clicked.</summary>
        protected virtual void OnCalculationLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_calculationLinkLabel.LinkVisited = true;
        }

        /// <summary>The computation profile was changed in its dialog.</summary>
        protected virtual void OnProfileUpdated()
        {
            InitializeFeaturesAndFormulas();
        }

        public void OnConfigurationChanged()
        {
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void DiagnoseProvider_Changed(IDiagnoseProvider provider) { }

        public virtual void DiagnoseProvider_Changing(string propertyName, int index, object[] propertyNames) { }

        /// <summary>Adds the provider's last error to the messages.</summary>
        protected void UpdateMessages(IDiagnoseProvider provider)
        {
            string error = provider?.GetLastDriverError();
            if (!string.IsNullOrEmpty(error))
                m_messages.Items.Add(error);
        }

        /// <summary>Marks the messages naming the property that is changing (the index-th of the names).</summary>
        protected void UpdateMessageColors(string propertyName, int index, object[] propertyNames)
        {
            string name = propertyNames != null && index >= 0 && index < propertyNames.Length ? Convert.ToString(propertyNames[index]) : propertyName;
            foreach (ListViewItem item in m_messages.Items)
                item.ForeColor = !string.IsNullOrEmpty(name) && item.Text.Contains(name) ? Color.Red : m_messages.ForeColor;
        }
    }
}
