/*
 * Keeps a camera's server-side stream endpoints: the replay and live port numbers and an optional
 * live multicast address, port and local address. It has XML save and load and a comparison.
 * Multicast counts as enabled only when its flag is set and an address is present, and that
 * effective value is what gets saved and compared. A load that is read-only, or that finds a
 * Version other than 1, keeps the serialized node, and SaveToXml writes it back unchanged until
 * EnableEditing is called.
 */
using qualelia.CaptureCAM.Utility;
using System.Xml;

namespace qualelia.CaptureCAM {

  /// <summary>
  /// The server-dependent constant settings of a class derived from 
  /// ICameraSrcCapture.
  /// </summary>
  public class CameraStreamConfig : ICCConfiguration {
    public const int DefaultReplayStreamPortNr = 24950;
    public const int DefaultLiveStreamPortNr = 25950;

    private const int Version = 1;

    private string savedConfig;

    /// <summary>
    /// The raw flag behind EnableLiveMulticast; the property adds the address check.
    /// </summary>
    protected bool bEnable;

    public string LiveMulticastAddress;
    public int LiveMulticastPortNr;
    public string LiveMulticastLocalAddress;

    public int ReplayStreamPortNr;
    public int LiveStreamPortNr; // not used for regular live streaming, only for direct access

    public bool ReadOnly {
      get;
      private set;
    }

    public CameraStreamConfig() {
      ReadOnly = false;
      savedConfig = string.Empty;
      EnableLiveMulticast = false;
      LiveMulticastAddress = "";
      LiveMulticastPortNr = 0;
      LiveMulticastLocalAddress = "";
      ReplayStreamPortNr = DefaultReplayStreamPortNr;
      LiveStreamPortNr = -DefaultLiveStreamPortNr;
    }

    /// <summary>
    /// Flag designating whether multicast of the live is enabled, 
    /// only supported by LVCameraSrcCapture
    /// </summary>
    public bool EnableLiveMulticast {
      get {
        // For example, setting true while LiveMulticastAddress is empty reads back false, and
        // supplying an address later turns multicast on without another set.
        return bEnable && !string.IsNullOrEmpty(LiveMulticastAddress);
      }
      set {
        bEnable = value;
      }
    }

    public void EnableEditing() {
      ReadOnly = false;
    }

    public void SaveToXml(System.Xml.XmlWriter writer) {
      if (ReadOnly) {
        writer.WriteRaw(savedConfig);
        return;
      }
      XmlHelper.AddElement(writer, "Version", Version);
      XmlHelper.AddElement(writer, "EnableLiveMulticast", EnableLiveMulticast);
      XmlHelper.AddElement(writer, "LiveMulticastAddress", LiveMulticastAddress);
      XmlHelper.AddElement(writer, "LiveMulticastPortNr", LiveMulticastPortNr);
      XmlHelper.AddElement(writer, "LiveMulticastLocalAddress", LiveMulticastLocalAddress);
      XmlHelper.AddElement(writer, "ReplayStreamPortNr", ReplayStreamPortNr);
      XmlHelper.AddElement(writer, "LiveStreamPortNr", LiveStreamPortNr);
    }

    public void LoadFromXml(XmlNode root, bool bIsReadOnly) {
      // A missing Version defaults to 1, the current value, so XML without the element loads as
      // editable unless the caller asks for read-only.
      if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", 1) != Version) {
        ReadOnly = true;
        savedConfig = XmlHelper.Serialize(root);
      }
      // Each element defaults to the current value, so absent elements leave the constructor
      // defaults in place.
      EnableLiveMulticast = XmlHelper.LoadElementBool(root, "EnableLiveMulticast", EnableLiveMulticast);
      LiveMulticastAddress = XmlHelper.LoadElementString(root, "LiveMulticastAddress", LiveMulticastAddress);
      LiveMulticastPortNr = XmlHelper.LoadElementInt(root, "LiveMulticastPortNr", LiveMulticastPortNr);
      LiveMulticastLocalAddress = XmlHelper.LoadElementString(root, "LiveMulticastLocalAddress", LiveMulticastLocalAddress);
      ReplayStreamPortNr = XmlHelper.LoadElementInt(root, "ReplayStreamPortNr", ReplayStreamPortNr);
      LiveStreamPortNr = XmlHelper.LoadElementInt(root, "LiveStreamPortNr", LiveStreamPortNr);
    }

    /// <summary>
    /// Port numbers compare as integers and the address strings compare exactly and
    /// case-sensitively. newConfig must not be null.
    /// </summary>
    public bool IsSame(CameraStreamConfig newConfig) {
      if (LiveStreamPortNr != newConfig.LiveStreamPortNr)
        return false;
      if (ReplayStreamPortNr != newConfig.ReplayStreamPortNr)
        return false;
      if (LiveMulticastPortNr != newConfig.LiveMulticastPortNr)
        return false;
      if (LiveMulticastLocalAddress != newConfig.LiveMulticastLocalAddress)
        return false;
      if (LiveMulticastAddress != newConfig.LiveMulticastAddress)
        return false;
      if (EnableLiveMulticast != newConfig.EnableLiveMulticast)
        return false;
      return true;
    }
  } //CameraStreamConfig
}
