namespace qualelia.Client
{
    public partial class ClientInstanceControl : System.Windows.Forms.UserControl
    {
        private void AttachControlAdapter() {
            // Registers hj with an adapter wrapping the same hj instance, so both arguments must
            // refer to one control.
            this.RegisterControl(hj, new ControlAdapter(hj));
        }
    }
}
