/*
 * Describes a server's streaming setup for data-contract transfer: status, error text, replay and
 * live ports, multicast and IPv6 options, server version, live-stream licensing and the list of
 * live streams.
 */
using System.Runtime.Serialization;

namespace qualelia.CaptureCAM {
  [DataContract]
  public class CCStreamingInfo {
    [DataMember]
    public CameraStatus Status;
    [DataMember]
    public string ErrorMessage;

    [DataMember]
    public int StreamPortNr;
    [DataMember]
    public int LiveStreamPortNr;

    [DataMember]
    public bool LiveMulticast;
    [DataMember]
    public string MulticastAddress;
    [DataMember]
    public int MulticastPortNr;

    [DataMember]
    public bool LiveIPv6;

    [DataMember]
    public int ServerVersion;

    [DataMember]
    public bool? IsLicensedForLiveStream;

    [DataMember]
    public CCLiveStreamData[] LiveStreams;

    /// <summary>
    /// Needed for serialization
    /// </summary>
    public CCStreamingInfo() {
    }

    /// <summary>
    /// Sets only the message; every other member keeps its default, so LiveStreams stays null.
    /// </summary>
    public CCStreamingInfo(string error) {
      ErrorMessage = error;
    }
  };
}
