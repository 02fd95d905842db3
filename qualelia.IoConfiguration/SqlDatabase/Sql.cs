using System.Collections.Generic;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.SqlDatabase;
using qualelia.Server.Archiver;

namespace qualelia.IoConfiguration.SqlDatabase
{
    /// <summary>A parameter of an SQL statement: the signal (compact number) that feeds it and the value a test uses.</summary>
    public class SqlParameterMapping
    {
        public string SqlParameter { get; set; } = "";
        public ulong SignalId { get; set; } = qualelia.SignalId.Unassigned.CompactNr;
        public object TestValue { get; set; }
    }
}

/// <summary>
/// A module that runs an SQL statement on a database connection: a query whose result cells are its
/// signals (ioca iomb) or a command fed by its parameters (iomc) with its buffer (iocg). The
/// statement (iocb), its parameters (iocc), the index of the connection (iocd, -1: none),
/// the command timeout in seconds; ioch: signal values were edited, live values are not fetched.
/// </summary>
public partial class iocbmn : iocalv
{
    public new iocahb ioca { get; set; } = iocahb.iomb;
    public new string iocb { get; set; } = "";
    public new List<SqlParameterMapping> iocc { get; } = new List<SqlParameterMapping>();
    public new int iocd { get; set; } = -1;
    public int CommandTimeout { get; set; }
    public bool ioch { get; set; }
    public ArchiverBufferConfiguration iocg { get; set; } = new ArchiverBufferConfiguration();

    /// <summary>Number of result cells read as analog signals; more adds empty cells, fewer drops the last.</summary>
    public int NrAnalogSignals
    {
        get { return iocj(iocahb.All, true).Length; }
        set
        {
            iocals link = ResultLink();
            link.iocag = Resize(link, link.iocag, value, () => new iocbmi());
        }
    }

    /// <summary>Number of result cells read as digital signals (as NrAnalogSignals).</summary>
    public int NrDigitalSignals
    {
        get { return iocl(iocahb.Digital, true).Length; }
        set
        {
            iocals link = ResultLink();
            link.iocah = Resize(link, link.iocah, value, () => new iocbmj { Digital = true });
        }
    }

    /// <summary>The link that holds the result cells; made when the module has none.</summary>
    private iocals ResultLink()
    {
        if (Links.Length == 0)
            Links = new[] { new iocals { ioca = this, iocc = iocahb.Input, iocd = iojn } };
        return Links[0];
    }

    private static T[] Resize<T>(iocals link, T[] signals, int count, System.Func<T> create) where T : iocbao
    {
        T[] result = new T[System.Math.Max(0, count)];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = i < signals.Length ? signals[i] : create();
            result[i].Link = link;
            result[i].SignalNr = i;
        }
        return result;
    }
}
