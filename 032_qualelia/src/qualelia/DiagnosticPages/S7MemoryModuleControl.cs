using System.Windows.Forms;
using qualelia.IoConfiguration;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.DiagnosticPages
{
    /// <summary>
    /// Diagnostic page of an S7 driver module: the module page (tp_main: General with the module's properties,
    /// its analog and digital signals) to which the subclass adds its diagnostic pages once (AddDiagnosticPages),
    /// when the first module is shown. The main window hands it the diagnose provider (DiagProviderChanged) and the
    /// provider's answers (DiagProviderItem); a change of tab (SelectedTreeviewPageChanged) or of a property
    /// (OnPropertyGridChanged) is passed on to the subclass. HasMemoryAccess tells whether the module's memory can be
    /// read; no page of the tree reads it, so the base adds no memory page.
    /// </summary>
    internal class S7MemoryModuleControl : GenericModuleControl, iomih
    {
        bool diagnosticPagesAdded;

        public S7MemoryModuleControl()
        {
            tp_main.SelectionChanged += (sender, oldPage, newPage) => SelectedTreeviewPageChanged(sender, oldPage, newPage);
            propertyGrid.PropertyValueChanged += (s, e) => OnPropertyGridChanged(s, e);
        }

        /// <summary>The module shown, with the signals its requests read.</summary>
        protected ConfigPageModule DiagModule => IoConfigPage;

        /// <summary>The module's property grid.</summary>
        protected PropertyGrid moduleProperties => propertyGrid;

        public virtual bool HasMemoryAccess
        {
            get { return true; }
        }

        public override void DoSetModule(object module, object gs)
        {
            base.DoSetModule(module, gs);
            if (!diagnosticPagesAdded)
            {
                diagnosticPagesAdded = true;
                AddDiagnosticPages(false);
            }
        }

        protected virtual void AddDiagnosticPages(bool useDedicatedDiagnosticsThread)
        {
        }

        public virtual void DiagProviderChanged(IDiagnoseProvider diagProvider)
        {
        }

        public virtual void DiagProviderItem(string name, int handle, object[] values)
        {
        }

        protected virtual void SelectedTreeviewPageChanged(TabControl sender, TabPage oldPage, TabPage newPage)
        {
        }

        protected virtual void OnPropertyGridChanged(object s, PropertyValueChangedEventArgs e)
        {
        }

        void iomih.ionl(IDiagnoseProvider provider) => DiagProviderChanged(provider);

        void iomih.iomac(string name, int id, object[] results) => DiagProviderItem(name, id, results);
    }
}
