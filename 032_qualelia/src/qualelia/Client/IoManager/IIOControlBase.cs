using System.Windows.Forms;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A page that edits one object of the configuration (IIOConfigInstance): its host shows Control,
    /// hands it the object (SetData), has the edits written back (GetData) and locks it (SetReadOnly).
    /// </summary>
    public interface IIOControlBase
    {
        Control Control { get; }
        void SetData(IIOConfigInstance obj);
        void GetData();
        void SetReadOnly(bool readOnly);
    }
}
