using Crownwood.DotNetMagic.Controls;

namespace qualelia.Client.IoManager
{
    // The Wago page under the names the main window (iomjp, PdaForm) and its derived page iomtf call.
    partial class WagoModuleControl
    {
        /// <summary>Opens the coupler's parameter form (the tree's parameter node was clicked).</summary>
        public void iomb() => NavigateWagoParameterize();

        /// <summary>Shows the terminal's signals (the main window selected it).</summary>
        public void ioma(MapModule terminal) => Update(terminal);

        /// <summary>Lays the module tab and the signal tabs out again for the edited coupler.</summary>
        public virtual void iopm() => UpdatePropertyForm();

        /// <summary>True while the page updates itself (its re-entry guard).</summary>
        protected bool iomel => configLocked;

        /// <summary>The selected tab changed.</summary>
        protected virtual void iopl(TabControl control, TabPage oldPage, TabPage newPage) => OnTabSelectionChanged(control, oldPage, newPage);
    }
}
