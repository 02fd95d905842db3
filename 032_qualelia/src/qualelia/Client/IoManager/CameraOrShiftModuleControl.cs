using CTabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Module page of camera and shift register modules: the module page (general, analog and digital
    /// tabs with their grids) that shows a module through ShowModule and keeps in iOManager whether the
    /// shift register's actions apply to the module shown.
    /// </summary>
    internal class CameraOrShiftModuleControl : ModuleControl
    {
        /// <summary>What the page does for the module shown.</summary>
        internal class PageActions
        {
            /// <summary>The module shown is a shift register: its signals follow their source signal texts.</summary>
            public bool doShiftRegisterActions;
        }

        protected readonly PageActions iOManager = new PageActions();

        protected CTabPage digitalTab => iomdc;

        protected z digitalGrid => iomde;

        /// <summary>The module's data and its module (the tree node's object) are shown.</summary>
        public override void Initialize(object obj, object obj2)
        {
            ShowModule(obj, obj2);
        }

        public virtual void ShowModule(object module, object module_type)
        {
            base.Initialize(module, module_type);
        }
    }
}
