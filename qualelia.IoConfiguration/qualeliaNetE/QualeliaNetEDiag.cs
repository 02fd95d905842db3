/*
 * Plain serializable records. A device diagnosis holds an input connection, an output connection
 * and a list of connection records. Each connection record carries its counters, reaction and
 * drift times, plus a drift-calculation block and last-image info. Only the connection record has
 * behaviour: an ordinal ordering by module, type, source and destination, so a sorted list keeps
 * the same row order between refreshes.
 */
using System;
using System.Collections.Generic;

// Diagnostic state of a qualeliaNetE device and its connections, as the diagnose provider hands it to
// the I/O manager (module diagnostics, connection grid, debug signals).
namespace qualelia.IoConfiguration.qualeliaNetE
{
    /// <summary>
    /// Only two phases are named; any other numeric value still fits the enum and shows as its
    /// number.
    /// </summary>
    public enum IBANETE_CONNPHASE
    {
        IBANETE_CONNPHASE_INVALID = 0,
        IBANETE_CONNPHASE_CYCLIC = 1,
    }

    [Serializable]
    public class QualeliaNetE_DriftCalc
    {
        public double ClockDriftPPB;
        public double DeviationAvg;
        public double PIOutput;
        public uint PILimitCounter;
    }

    [Serializable]
    public class QualeliaNetE_ImgInfo
    {
        public uint MaskedFrameCounter;
    }

    [Serializable]
    public class QualeliaNetE_ConnDiag : IComparable<QualeliaNetE_ConnDiag>
    {
        /// <summary>
        /// Strings start empty rather than null, so a new record compares and displays without null
        /// checks; CompareOrdinal orders a later-assigned null before any string.
        /// </summary>
        public string Module = "";
        public string Source = "";
        public string Destination = "";
        public uint Type;
        public IBANETE_CONNPHASE Phase;
        public bool Connected;
        public bool Synchronizing;
        public ulong MsgCounter;
        public ulong MsgCounterSinceConn;
        public uint ConnectionOk;
        public uint ConnectionTries;
        public uint Disconnects;
        public uint Retransmissions;
        public uint LostImages;
        public uint AsyncRecDuplicateImg;
        public uint AsyncRecSkipImg;
        public double ReactionTimeAct;
        public double ReactionTimeMin;
        public double ReactionTimeMax;
        public double ReactionTimeThreshold;
        public double TimeOffsetAct;
        public double DriftTimeDiffSender;
        public double DriftTimeDiffCalc;
        /// <summary>
        /// The nested blocks are created with the record, so their fields can be read without
        /// testing for null.
        /// </summary>
        public QualeliaNetE_DriftCalc DriftCalc = new QualeliaNetE_DriftCalc();
        public QualeliaNetE_ImgInfo LastImg = new QualeliaNetE_ImgInfo();

        /// <summary>Orders by module, type, source and destination, so a connection keeps its row.</summary>
        public int CompareTo(QualeliaNetE_ConnDiag other)
        {
            // A null other sorts first, because this record counts as greater.
            if (other == null) return 1;
            int c = string.CompareOrdinal(Module, other.Module);
            // Ties fall through key by key. For example, two records of module "A" with types 2
            // and 1 order by type, type 1 first, before source or destination are looked at.
            if (c == 0) c = Type.CompareTo(other.Type);
            if (c == 0) c = string.CompareOrdinal(Source, other.Source);
            if (c == 0) c = string.CompareOrdinal(Destination, other.Destination);
            return c;
        }
    }

    [Serializable]
    public class QualeliaNetE_DeviceDiag
    {
        /// <summary>
        /// These two start null, unlike Connections, which starts as an empty list.
        /// </summary>
        public QualeliaNetE_ConnDiag InputConnection;
        public QualeliaNetE_ConnDiag OutputConnection;
        public List<QualeliaNetE_ConnDiag> Connections = new List<QualeliaNetE_ConnDiag>();
    }
}
