using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.HD.Common;
using qualelia.Server.Archiver;

namespace qualelia.HD.Client.Interfaces
{
    /// <summary>
    /// The trigger panel of the event editor: shows and stores the trigger of a local event and
    /// reports each change through PropertyChanged.
    /// </summary>
    public interface IEventTrigger : INotifyPropertyChanged
    {
        bool Active { get; }
        /// <summary>0 disabled, 1 all editable, above 1 only the Active check box.</summary>
        void SetEnabled(int level);
        void SetActive(bool active);
        void LoadSignal(LocalEventData data);
        LocalEventData StoreSignal(LocalEventData data);
    }

    /// <summary>Creates local events from signals the user picks; null or empty when cancelled.</summary>
    public interface IEventWizard
    {
        List<EventSignalConfig> CreateEvents(IWin32Window owner, int firstId);
    }

    /// <summary>Reads the signal ids out of data dragged from a signal tree.</summary>
    public interface ISignalDragDropHandler
    {
        string[] GetSignalIds(IDataObject data);
    }

    /// <summary>Checks a user's password; the owner of a password dialog provides it.</summary>
    public interface IUserPasswordCheck
    {
        bool CheckUserPassword(string userName, string password);
    }
}
