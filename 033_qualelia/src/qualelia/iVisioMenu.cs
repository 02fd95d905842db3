/*
 * A ToolStrip subclass whose constructor and SetVisibleCore override only call the base class, so
 * it behaves like a plain ToolStrip.
 */
using System.Windows.Forms;

namespace qualelia
{
    internal class iVisioMenu : ToolStrip
    {
        public iVisioMenu()
            : base()
        {
        }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
        }
    }
}
