/*
 * Holds one camera's display settings (rotation, flip, colour adjustments, zoom and privacy mask)
 * and carries them through data-contract serialization and XML. LoadFromXml reads each element
 * with the current value as its default. If the caller asks for read-only, or the stored Version
 * is not 3, it also keeps the serialized input node. SaveToXml then writes that kept text back
 * unchanged instead of the fields, until EnableEditing clears ReadOnly. IsSame compares every
 * setting that SaveToXml writes and uses the effective horizontal zoom.
 */
using qualelia.CaptureCAM.Utility;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml;

namespace qualelia.CaptureCAM {
  /// <summary>
  /// The display setting of a camera
  /// </summary>
  [DataContract]
  public class CameraDisplayConfig : ICCConfiguration {
    /// <summary>
    /// Written as the Version element. On load, any other stored value counts as foreign data to
    /// keep verbatim, and so does a missing element, which reads as 2.
    /// </summary>
    private const int Version = 3;
    /// <summary>
    /// Holds the serialized input node when loading switched to read-only; SaveToXml writes it back
    /// as raw text.
    /// </summary>
    protected string savedConfig;

    [DataMember]
    public int Rotation;
    [DataMember]
    public bool Flip;
    [DataMember]
    public double Contrast;
    [DataMember]
    public double Brightness;
    [DataMember]
    public double Saturation;
    [DataMember]
    public double Hue;
    [DataMember]
    public Point ZoomCenter;
    [DataMember]
    public double ZoomFactor;

    //Version 3: Add horizontal zoom factor. Deserialization will set to ZoomFactor if no valid value found
    [DataMember]
    private double zoomFactorH;
    [DataMember]
    public bool Enabled;
    //Version 3: Privacy Mask
    [DataMember]
    public bool PrivacyMaskEnabled;
    private string privacyMask;
    

    public bool ReadOnly {
      get;
      set;
    }

    /// <summary>
    /// Horizontal zoom factor
    /// </summary>
    public double ZoomFactorH {
      get {
        // A value of zero or less marks "unset", for example data from before version 3. It is replaced
        // by ZoomFactor on first read and kept from then on.
        if (zoomFactorH <= 0)
          zoomFactorH = ZoomFactor;
        return zoomFactorH;
      }
      set {
        zoomFactorH = value;
      }
    }

    /// <summary>
    /// Blurring privacy mask in xml format
    /// </summary>
    [DataMember]
    public string PrivacyMask {
      get {
        return privacyMask;
      }
      set {
        privacyMask = value ?? "";
      }
    }

    /// <summary>
    /// True only when the flag is set and a mask is present. The setter already turns a null mask
    /// into an empty string, so both cases read false.
    /// </summary>
    public bool IsPrivacyMaskEnabled {
      get {
        return PrivacyMaskEnabled && !string.IsNullOrEmpty(PrivacyMask);
      }
    }

    public CameraDisplayConfig() {
      ReadOnly = false;
      savedConfig = string.Empty;

      Rotation = 0;
      Flip = false;
      Contrast = 0;
      Brightness = 0;
      Saturation = 0;
      Hue = 0;
			ZoomCenter = Point.Empty;
      ZoomFactor = 1;
      // A negative value marks the horizontal factor as unset, so the first read of ZoomFactorH
      // adopts whatever ZoomFactor holds at that moment.
      zoomFactorH = -1;
      Enabled = true;
      PrivacyMaskEnabled = false;
      PrivacyMask = "";
    }

    public virtual void EnableEditing() {
      ReadOnly = false;
    }

    public void SaveToXml(XmlWriter writer) {
      if (ReadOnly) {
        // Read-only data goes out exactly as it came in, so edits made to the fields since loading
        // are not written.
        writer.WriteRaw(savedConfig);
        return;
      }
      XmlHelper.AddElement(writer, "Version", Version);
      XmlHelper.AddElement(writer, "Rotation", Rotation);
      XmlHelper.AddElement(writer, "Flip", Flip);
      XmlHelper.AddElement(writer, "Contrast", Contrast);
      XmlHelper.AddElement(writer, "Brightness", Brightness);
      XmlHelper.AddElement(writer, "Saturation", Saturation);
      XmlHelper.AddElement(writer, "Hue", Hue);
      XmlHelper.AddElement(writer, "ZoomCenter", ZoomCenter);
      XmlHelper.AddElement(writer, "ZoomFactor", ZoomFactor);
      XmlHelper.AddElement(writer, "ZoomFactorH", ZoomFactorH);
      XmlHelper.AddElement(writer, "Enabled", Enabled);
      XmlHelper.AddElement(writer, "PrivacyMaskEnabled", PrivacyMaskEnabled);
      XmlHelper.AddElement(writer, "PrivacyMask", PrivacyMask);
    }

    public void LoadFromXml(XmlNode root, bool bIsReadOnly) {
      // The fields are still loaded below when read-only, so callers see the stored values. This
      // method only ever sets ReadOnly and never clears it; EnableEditing does that.
      if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", 2) != Version) {
        ReadOnly = true;
        savedConfig = XmlHelper.Serialize(root);
      }

      Rotation = XmlHelper.LoadElementInt(root, "Rotation", Rotation);
      Flip = XmlHelper.LoadElementBool(root, "Flip", Flip);
      Contrast = XmlHelper.LoadElementDouble(root, "Contrast", Contrast);
      Brightness = XmlHelper.LoadElementDouble(root, "Brightness", Brightness);
      Saturation = XmlHelper.LoadElementDouble(root, "Saturation", Saturation);
      Hue = XmlHelper.LoadElementDouble(root, "Hue", Hue);
      ZoomCenter = XmlHelper.LoadElementPoint(root, "ZoomCenter", ZoomCenter);
      ZoomFactor = XmlHelper.LoadElementDouble(root, "ZoomFactor", ZoomFactor);
      // The default is the ZoomFactor just read, so this line must follow the one above. A stored
      // value of zero or less is still replaced by ZoomFactor on the next read of the property.
      ZoomFactorH = XmlHelper.LoadElementDouble(root, "ZoomFactorH", ZoomFactor);
      Enabled = XmlHelper.LoadElementBool(root, "Enabled", Enabled);
      PrivacyMaskEnabled = XmlHelper.LoadElementBool(root, "PrivacyMaskEnabled", PrivacyMaskEnabled);
      PrivacyMask = XmlHelper.LoadElementString(root, "PrivacyMask", PrivacyMask);
    }

    /// <summary>
    /// Compares field by field with exact floating-point equality. ZoomFactorH goes through its
    /// getter on both sides, so an unset value counts as equal to ZoomFactor. newConfig must not be
    /// null.
    /// </summary>
    public virtual bool IsSame(CameraDisplayConfig newConfig) {
      return Rotation == newConfig.Rotation
             && Flip == newConfig.Flip
             && Contrast == newConfig.Contrast
             && Brightness == newConfig.Brightness
             && Saturation == newConfig.Saturation
             && Hue == newConfig.Hue
             && ZoomCenter == newConfig.ZoomCenter
             && ZoomFactor == newConfig.ZoomFactor
             && ZoomFactorH == newConfig.ZoomFactorH
             && Enabled == newConfig.Enabled
             && PrivacyMaskEnabled == newConfig.PrivacyMaskEnabled
             && PrivacyMask == newConfig.PrivacyMask;
    }
  } //CameraDisplayConfig
}
