using System.Runtime.Serialization;

namespace qualelia.CaptureCAM
{
    /// <summary>Size and frame duration (100 ns units) of a video stream.</summary>
    [DataContract]
    public class VideoFormat
    {
        [DataMember] public int Width;
        [DataMember] public int Height;
        [DataMember] public long FrameDuration;
    }

    /// <summary>Which live stream a client asks for: the camera's main stream, a smaller one, or as the server decides.</summary>
    [DataContract]
    public enum StreamMode
    {
        [EnumMember] Auto = 0,
        [EnumMember] Main = 1,
        [EnumMember] Alternative = 2
    }

    /// <summary>How a network camera sends its video.</summary>
    public enum NetworkProtocol
    {
        UnicastRTP = 0,
        MulticastRTP,
        RTPOverRTSP,
        RTPOverRTSPOverHTTP,
        RTPOverRTSPOverHTTPS
    }

    /// <summary>RTSP keep-alive of a camera stream; Undefined is not written to the settings.</summary>
    public enum RtspKeepAliveState
    {
        Undefined = 0,
        KeepAlive = 1,
        SkipKeepAlive = 2
    }

    public enum ServerRunState
    {
        Stopped = 0,
        Starting,
        Running,
        Stopping
    }
}
