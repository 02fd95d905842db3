using System.Windows.Forms;

namespace qualelia.IoManagement
{
    /// <summary>
    /// The CPU name box of a connection page (a combo box whose text is the device's CPU name): it holds
    /// the name and whether it may be edited.
    /// </summary>
    internal class DummyCpuNamesHolder
    {
        private readonly ComboBox box;

        private DummyCpuNamesHolder(ComboBox box)
        {
            this.box = box;
        }

        public static DummyCpuNamesHolder Create(ComboBox box) => new DummyCpuNamesHolder(box);

        public string CpuName
        {
            get { return box.Text; }
            set { box.Text = value ?? ""; }
        }

        public bool Enabled
        {
            get { return box.Enabled; }
            set { box.Enabled = value; }
        }
    }
}
