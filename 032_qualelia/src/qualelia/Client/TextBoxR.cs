using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client
{
    /// <summary>A text box for values that are only read (versions, serial numbers): read-only, yet drawn on the window colour so it reads like a value, not like a disabled field.</summary>
    public class TextBoxR : TextBox
    {
        protected override void OnReadOnlyChanged(System.EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            if (ReadOnly)
                BackColor = SystemColors.Window;
        }
    }
}
