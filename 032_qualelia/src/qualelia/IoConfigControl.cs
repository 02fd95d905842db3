using System.Windows.Forms;

namespace qualelia
{
    /// <summary>A control that edits an I/O configuration document.</summary>
    public class IoConfigControl : UserControl
    {
        public object IoConfigDocument { get; set; }
    }
}
