namespace qualelia.Plugins
{
    // The designer field its InitializeComponent sets up but does not declare.
    public partial class FobSTeInterfaceLinkControl
    {
        private System.Windows.Forms.Label label31;
    }
}
