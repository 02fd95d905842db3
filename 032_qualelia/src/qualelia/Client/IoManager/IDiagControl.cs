using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>
    /// A device page of a network device (its versions, firmware update, factory reset and restart):
    /// the control shown, the device configuration it shows (SetNewConfig connects to the device) and
    /// OnDeActivate, which drops that connection when the page is left.
    /// </summary>
    public interface IDiagControl
    {
        Control Control { get; }
        void SetNewConfig(ModuleConfig cant);
        void OnDeActivate();
    }
}
