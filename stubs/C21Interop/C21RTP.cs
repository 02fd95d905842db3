// Stand-in for the C21 camera system's recording server control (C21RTP COM library). There is no C21
// recording server here, so connecting always fails, as it does when none is reachable.
using System;
using System.Runtime.InteropServices;

namespace C21RTP
{
    public enum _STORAGE_STATUS
    {
        STOS_READY,
        STOS_PENDING,
        STOS_STANDBY,
    }

    public enum _SOURCE_STATUS
    {
        SOS_UNKNOWN,
        SOS_LIGHTOUT,
        SOS_VIDEOOK,
    }

    public struct STREAM_INFO
    {
        public int siWidth;
        public int siHeight;
        /// <summary>In 100 ns units.</summary>
        public long siFrameDuration;
    }

    public struct STREAM_STATISTICS
    {
        public int ssAvgFrameSize;
    }

    public struct SOURCE_ENTRY3
    {
        public string seName;
        public _STORAGE_STATUS seStorageStatus;
        public double seStorageInitStage;
        public _SOURCE_STATUS seSourceStatus;
        /// <summary>File times of the oldest and newest recorded image.</summary>
        public long seTempMinTime, seTempMaxTime;
        public long seProtectedMinTime, seProtectedMaxTime;
        public uint seSequenceCount;
        public STREAM_INFO seInfoCompressed;
        public STREAM_STATISTICS seStatistics;
    }

    public interface IC21SourceEnum3
    {
        void Next(uint celt, ref SOURCE_ENTRY3 rgelt, ref uint pceltFetched);
    }

    public interface IC21TRMControl
    {
        void Connect(string netRef, string options);
        void Ping(out string user);
        void GetSourceEnum3(out IC21SourceEnum3 sources);
    }

    /// <summary>Control of a recording server reached over the network.</summary>
    public class C21TRMControlClass : IC21TRMControl
    {
        private const int E_FAIL = unchecked((int)0x80004005);

        public virtual void Connect(string netRef, string options)
        {
            throw new COMException("No C21 recording server is reachable at '" + netRef + "'.", E_FAIL);
        }

        public void Ping(out string user)
        {
            throw NotConnected();
        }

        public void GetSourceEnum3(out IC21SourceEnum3 sources)
        {
            throw NotConnected();
        }

        private static Exception NotConnected()
        {
            return new COMException("Not connected to a C21 recording server.", E_FAIL);
        }
    }

    /// <summary>Control of the recording server on this machine ("(local)").</summary>
    public class C21TRMControlLocalClass : C21TRMControlClass
    {
        public override void Connect(string netRef, string options)
        {
            base.Connect("(local)", options);
        }
    }
}

namespace Interop.C21RTP
{
    // PanelGroups.cs and PanelHW.cs of part 032 import this namespace and take nothing from it.
    internal static class NamespaceHolder
    {
    }
}
