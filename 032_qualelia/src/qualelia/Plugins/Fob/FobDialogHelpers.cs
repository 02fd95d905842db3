namespace qualelia.Plugins.Fob
{
    /// <summary>The FOB dialogs' views of the selected item (ModuleCtrlItem, the fibre-optic link iocxh).</summary>
    internal static class FobDialogHelpers
    {
        /// <summary>A FOB module's link: its link number is the id the diagnose requests address it with.</summary>
        internal sealed class MCI_fobm
        {
            private readonly iocxh link;

            private MCI_fobm(iocxh link)
            {
                this.link = link;
            }

            public int LinkNr { get { return link.ioca; } }

            public static explicit operator MCI_fobm(iocxh link)
            {
                return link == null ? null : new MCI_fobm(link);
            }
        }
    }
}
