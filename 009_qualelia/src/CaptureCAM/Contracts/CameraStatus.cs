using System;
using System.Runtime.Serialization;

namespace qualelia.CaptureCAM
{
    /// <summary>State of one camera as the camera server reports it. Times are UTC file times (100 ns since 1601).</summary>
    [DataContract]
    public class CameraStatus
    {
        [DataMember] public string Id;
        [DataMember] public string Name;
        [DataMember] public CameraState State;
        [DataMember] public string Error;
        /// <summary>Progress of storage initialisation, 0..1.</summary>
        [DataMember] public double StorageInit;
        [DataMember] public long ContinuousBegin;
        [DataMember] public long ContinuousEnd;
        [DataMember] public long ProtectedBegin;
        [DataMember] public long ProtectedEnd;
        [DataMember] public int NrSequences;
        [DataMember] public VideoFormat Format;
        [DataMember] public double ActualFps;
        /// <summary>kbit/s</summary>
        [DataMember] public double ActualBitRate;
    }

    /// <summary>Converts the camera server's UTC file times.</summary>
    public static class CCTimeConverter
    {
        public static DateTime ConvertToLocal(long fileTimeUtc)
        {
            return DateTime.FromFileTimeUtc(fileTimeUtc).ToLocalTime();
        }
    }

    /// <summary>A client connected to a camera server (its fields are read by no caller yet).</summary>
    [DataContract]
    public class ClientConnectionInfo
    {
    }
}
