/*
 * Holds a camera's source format (frame size, frame duration and GOP size) and three PTZ flags,
 * with XML save and load, a copy constructor and a comparison. The virtual members Import,
 * SettingsContentChanged and GetColorFormat are hooks whose base versions do nothing, return false
 * and return 0.
 */
using qualelia.CaptureCAM.Utility;
using System.Runtime.Serialization;
using System.Xml;

namespace qualelia.CaptureCAM {
  [DataContract]
  public class CameraSourceConfig : ICCConfiguration {
    protected string savedConfig;
    [DataMember]
    public int Width;
    [DataMember]
    public int Height;
    [DataMember]
    public long FrameDuration;
    [DataMember]
    public int GopSize;
    public bool EnablePDAControlPTZ;
    public bool DisablePTZ;
    public bool SupportedPTZ;

    public bool ReadOnly {
      get;
      set;
    }

    public CameraSourceConfig() {
      ReadOnly = false;
      savedConfig = string.Empty;
      // PTZ starts disabled and unsupported, and LoadFromXml uses the same values when the
      // elements are missing.
      DisablePTZ = true;
      SupportedPTZ = false;
    }

    /// <summary>
    /// Copies the seven settings; ReadOnly is left at its default of false.
    /// </summary>
    public CameraSourceConfig(CameraSourceConfig source) {
      Width = source.Width;
      Height = source.Height;
      FrameDuration = source.FrameDuration;
      GopSize = source.GopSize;
      EnablePDAControlPTZ = source.EnablePDAControlPTZ;
      DisablePTZ = source.DisablePTZ;
      SupportedPTZ = source.SupportedPTZ;
    }

    public virtual void EnableEditing() {
      ReadOnly = false;
    }

    /// <summary>
    /// Writes the fields whether or not ReadOnly is set; this base version never writes kept raw
    /// text.
    /// </summary>
    public virtual void SaveToXml(XmlWriter writer) {
      XmlHelper.AddElement(writer, "Width", Width);
      XmlHelper.AddElement(writer, "Height", Height);
      XmlHelper.AddElement(writer, "FrameDuration", FrameDuration);
      XmlHelper.AddElement(writer, "GopSize", GopSize);
      XmlHelper.AddElement(writer, "DisablePTZ", DisablePTZ);
      XmlHelper.AddElement(writer, "EnablePDAControlPTZ", EnablePDAControlPTZ);
      XmlHelper.AddElement(writer, "SupportedPTZ", SupportedPTZ);
    }

    public virtual void LoadFromXml(XmlNode root, bool bIsReadOnly) {
      Width = XmlHelper.LoadElementInt(root, "Width", Width);
      Height = XmlHelper.LoadElementInt(root, "Height", Height);
      FrameDuration = XmlHelper.LoadElementInt64(root, "FrameDuration", FrameDuration);
      GopSize = XmlHelper.LoadElementInt(root, "GopSize", GopSize);
      // Unlike the size fields, the PTZ flags fall back to fixed defaults rather than to their
      // current values.
      DisablePTZ = XmlHelper.LoadElementBool(root, "DisablePTZ", true);
      EnablePDAControlPTZ = XmlHelper.LoadElementBool(root, "EnablePDAControlPTZ", false);
      SupportedPTZ = XmlHelper.LoadElementBool(root, "SupportedPTZ", false);
      // ReadOnly simply mirrors the caller's flag, with no version check.
      ReadOnly = bIsReadOnly;
    }

    public virtual void Import(XmlNode camNode) {
      return;
    }

    public virtual bool SettingsContentChanged(CameraSourceConfig newConfig) {
      return false;
    }

    /// <summary>
    /// SettingsContentChanged runs first, and if it returns true the configs count as different.
    /// After that, size and the PTZ flags are compared, while FrameDuration and GopSize are not
    /// part of the test.
    /// </summary>
    public virtual bool IsSame(CameraSourceConfig newConfig) {
      if (SettingsContentChanged(newConfig) )
        return false;

      if (Width != newConfig.Width)
        return false;
      if (Height != newConfig.Height)
        return false;
      if (EnablePDAControlPTZ != newConfig.EnablePDAControlPTZ)
        return false;
      if (DisablePTZ != newConfig.DisablePTZ)
        return false;
      if (SupportedPTZ != newConfig.SupportedPTZ)
        return false;
      return true;
    }

    public virtual uint GetColorFormat() {
      return 0;
    }
  }
}
