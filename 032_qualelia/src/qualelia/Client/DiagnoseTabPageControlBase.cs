using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>
    /// Base of a module's diagnostics tab page that shows the module's signals in a grid (gridControl,
    /// there from the constructor on, so a page can hook its handlers before InitComponent lays it out).
    /// IsDataModified tells whether the page holds edits not yet taken over.
    /// A page of a module (SetModule: moduleObject) may also have tabs (innerTabControl), the module's
    /// settings (propertyGrid) and the diagnose settings (diagSettingsControl); it asks for its diagnose
    /// (GetDiagnoseRequest), takes the answers (UpdateDiagram, HandleDiagnoseData) and follows the module.
    /// </summary>
    public class DiagnoseTabPageControlBase : UserControl
    {
        protected DiagnoseGridControl gridControl;
        private Crownwood.DotNetMagic.Controls.TabControl tabs;
        private DiagSettingsControl diagSettings;
        private PropertyGrid settingsGrid;

        /// <summary>The diagnose settings (made when first used).</summary>
        protected DiagSettingsControl diagSettingsControl => diagSettings ?? (diagSettings = new DiagSettingsControl());

        /// <summary>The module's settings (made when first used).</summary>
        protected PropertyGrid propertyGrid
        {
            get
            {
                if (settingsGrid == null)
                {
                    settingsGrid = new PropertyGrid();
                    settingsGrid.PropertyValueChanged += (s, e) => propertiesValueChanged(s, e);
                }
                return settingsGrid;
            }
        }
        /// <summary>The module the page shows; null: none.</summary>
        protected iocalv moduleObject;
        /// <summary>The request type of the page's own diagnose (GetDiagnoseRequest).</summary>
        protected int requestTypeDiagnose = (int)DiagnoseRequestType.InspectraDiagnose;

        public DiagnoseTabPageControlBase()
        {
            gridControl = new DiagnoseGridControl();
        }

        /// <summary>Puts the grid onto the page, filling it (unless the page's tabs hold it).</summary>
        protected void InitComponent()
        {
            SuspendLayout();
            if (gridControl.Parent == null)
            {
                gridControl.Dock = DockStyle.Fill;
                Controls.Add(gridControl);
            }
            ResumeLayout(false);
        }

        /// <summary>The page's tabs, made when first used: the grid on the first, the page's own after it.</summary>
        protected Crownwood.DotNetMagic.Controls.TabControl innerTabControl
        {
            get
            {
                if (tabs == null)
                {
                    tabs = new Crownwood.DotNetMagic.Controls.TabControl { Dock = DockStyle.Fill };
                    var signals = new Crownwood.DotNetMagic.Controls.TabPage { Title = iomf.ioma("Signals") };
                    gridControl.Dock = DockStyle.Fill;
                    signals.Controls.Add(gridControl);
                    tabs.TabPages.Add(signals);
                    Controls.Add(tabs);
                }
                return tabs;
            }
        }

        public virtual bool IsDataModified => false;

        /// <summary>Shows the module (null: none): its settings in the property grid, its signals in the grid.</summary>
        public void SetModule(iocalv module)
        {
            if (moduleObject != null)
                clearModuleControl();
            moduleObject = module;
            propertyGrid.SelectedObject = module;
            ReAddModuleSignals();
            if (module != null)
                updateModuleControl();
        }

        /// <summary>Takes the answers of the requests made with the provider.</summary>
        public virtual void UpdateDiagram(IDiagnoseProvider diagProvider)
        {
        }

        /// <summary>The request of the page's own diagnose; null: none.</summary>
        public virtual DiagnoseRequest GetDiagnoseRequest()
        {
            return null;
        }

        /// <summary>Takes one diagnose answer of the request type.</summary>
        public virtual void HandleDiagnoseData(string xml, int requestType, object[] objects)
        {
        }

        /// <summary>Called once the page shows a module.</summary>
        protected virtual void updateModuleControl()
        {
        }

        /// <summary>Called before the page stops showing its module.</summary>
        protected virtual void clearModuleControl()
        {
        }

        /// <summary>Puts the page's own tabs from the index on.</summary>
        protected virtual void reorderTab(int tabIndex)
        {
        }

        /// <summary>Called when a signal of the module was received edited.</summary>
        protected virtual void EditReceivedSignal()
        {
        }

        /// <summary>Called after an edit of the module was taken over.</summary>
        protected virtual void HandleAfterEdit()
        {
        }

        /// <summary>A setting of the module changed in the property grid.</summary>
        protected virtual void propertiesValueChanged(object s, PropertyValueChangedEventArgs e)
        {
        }

        /// <summary>Shows the module's signals in the grid anew.</summary>
        protected void ReAddModuleSignals()
        {
            gridControl.MainView.DataSource = moduleObject == null ? null : moduleObject.iocl(iocahb.Input, true);
        }
    }

    /// <summary>The diagnose settings of a diagnostics page; the page gives the type of the encoder settings' signal grid (EncoderSettingsBtnFunc).</summary>
    public class DiagSettingsControl : UserControl
    {
        public event System.Func<object, System.Type> EncoderSettingsBtnFunc;
    }
}
