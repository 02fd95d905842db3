using System.Collections.Generic;
using qualelia;
using qualelia.Server.Archiver;

/// <summary>An editing panel of the data store dialog: besides taking and committing its data (iomeg) it follows the lock state.</summary>
public interface ibagl : iomeg
{
    /// <summary>Enables or disables the editors after the locked state of the shown level changed.</summary>
    void ibaby();
}

/// <summary>A data store panel that shows diagnose results of the archiver.</summary>
public interface ibagm
{
    /// <summary>Hands the panel the archiver's diagnose provider it sends its requests to.</summary>
    void ibat(IArchiverDiagnoseProvider provider);
    /// <summary>A diagnose result arrived: source text, request id or code, and the result values.</summary>
    void ibau(string text, int value, object[] args);
}

/// <summary>A data store panel that counts licensed items; it commits pending changes before the licence bar is recounted.</summary>
public interface ibagp
{
    void ibav();
}

/// <summary>
/// The signals of a level while they are edited, kept sorted by signal id so a signal is found
/// by binary search. A signal belongs to one profile only.
/// </summary>
public class ibahl : List<ArchiverSignal>
{
    /// <summary>Sorts by signal id (then profile name).</summary>
    public void ibbf()
    {
        Sort();
    }

    /// <summary>Index of the signal with this id, or -1.</summary>
    public int ibab(SignalId id)
    {
        int lo = 0, hi = Count - 1;
        while (lo <= hi)
        {
            int mid = (lo + hi) / 2;
            int c = this[mid].SignalId.CompareTo(id);
            if (c == 0)
                return mid;
            if (c < 0)
                lo = mid + 1;
            else
                hi = mid - 1;
        }
        return -1;
    }

    /// <summary>Adds the signal at its sorted place; an entry of the same signal (other profile) is replaced.</summary>
    public void ibaa(ArchiverSignal signal)
    {
        int index = ibab(signal.SignalId);
        if (index >= 0)
        {
            this[index] = signal;
            return;
        }
        int pos = 0;
        while (pos < Count && this[pos].SignalId.CompareTo(signal.SignalId) < 0)
            pos++;
        Insert(pos, signal);
    }
}

/// <summary>The type specific part of a measuring location page (ArchiverMLCtrl shows it above the signals).</summary>
public interface ibaho
{
    /// <summary>The page's own control, placed into the location page.</summary>
    System.Windows.Forms.Control ibai { get; }
    /// <summary>The name box of the location.</summary>
    System.Windows.Forms.TextBox ibaj { get; }
    /// <summary>The location's name.</summary>
    string ibak { get; set; }
    /// <summary>Shows the location of the node; readOnly locks the editors.</summary>
    void ibbi(ibagr config, bool readOnly);
    /// <summary>Writes the edits back into the location.</summary>
    void ibbj();
}

/// <summary>Editor of the type specific settings of an archiver profile.</summary>
public interface ibahq
{
    /// <summary>Shows the profile.</summary>
    void ibbk(Profile profile);
    /// <summary>Writes the edits back into the profile.</summary>
    void ibbl(Profile profile);
}

/// <summary>
/// Editor of process data profiles (ibahr: ProcessData with compression, ParallelProcessing as
/// batch without): the time profile editor qualelia.Client.Docking.ProfileCtrl under the names the
/// profiles page calls.
/// </summary>
internal class ibajm : qualelia.Client.Docking.ProfileCtrl, ibahq
{
    public ibajm(bool batch)
        : base(batch)
    {
    }

    public void ibbk(Profile profile)
    {
        ProfileToUI(profile);
    }

    public void ibbl(Profile profile)
    {
        UIToProfile(profile);
    }
}

/// <summary>
/// Editor of OPC UA history access profiles: their settings are the time reduction of
/// ProfileCtrl; ibahr hands over its I/O configuration, which these settings do not use.
/// </summary>
internal class ibajl : qualelia.Client.Docking.ProfileCtrl, ibahq
{
    public ibajl(qualelia.IoConfiguration.CIoConfig ioConfig)
        : base(false)
    {
    }

    public void ibbk(Profile profile)
    {
        ProfileToUI(profile);
    }

    public void ibbl(Profile profile)
    {
        UIToProfile(profile);
    }
}
