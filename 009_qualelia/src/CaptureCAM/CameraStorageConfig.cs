/*
 * Models where a camera's storage lives and how much of it may be used, in two forms.
 * CameraStorageConfig keeps the volume and protected shares as whole percentages, along with the
 * directory, file size, writer-queue time, day limits and an on/off switch. CameraStorageConfigV4
 * adds a StorageData pair whose amounts may be in percent, MB or GB. It writes them as Kind-tagged
 * StorageData elements and reads them back, falling back to the plain percentages when they are
 * missing. StorageData turns MB or GB amounts into bytes, and StorageErrorCodes names why that
 * conversion can be refused.
 */
using qualelia.CaptureCAM.Utility;
using System;
using System.Collections.Generic;
using System.Xml;

namespace qualelia.CaptureCAM {

  /// <summary>
  /// Configuration class for the settings of a camera server.
  /// </summary>
  public class CameraStorageConfig : ICameraStorageConfig {
    /// <summary>
    /// Equals 1024 × 1024; each new config starts FileSize at this value.
    /// </summary>
    public static int DefaultFileSize = 1048576;
    protected string savedConfig;
    private string directory;
    public int VolumePercentage;
    public int ProtectedPercentage;
    /// <summary>
    /// Exposed so the CameraStorageConfigV4 copy constructor can carry the kept XML text over.
    /// </summary>
    public string SavedConfig {
      get {
        return savedConfig;
      }
    }
    public bool ReadOnly {
      get;
      protected set;
    }

    public CameraStorageConfig() {
      VolumePercentage = 1;
      ProtectedPercentage = 75;

      FileSize = DefaultFileSize;
      LegacyProtectedDatabase = null;

      MaxTimeInWriterQueue = 10;
      MaxDays = MaxDaysProtected = -30;
      Enabled = true;
      UseConfigV4 = false;
    }


    /// <summary>
    /// Reads as empty whenever storage is disabled, yet the stored path is kept, because SaveToXml
    /// writes the private field and not this property.
    /// </summary>
    public string Directory {
      get {
        return Enabled ? directory : string.Empty;
      }
      set {
        directory = value;
      }
    }

    public string OldDirectory {
      get;
      set;
    }

    public int FileSize {
      get;
      set;
    }

    public int OriginalFileSize {
			get;
			set;
		}

    public string LegacyProtectedDatabase {
      get;
      set;
    }

    public int MaxTimeInWriterQueue {
      get;
      set;
    }

    /// <summary>
    /// Max older days to be kept
    /// </summary>
    public int MaxDays {
      get;
      set;
    }

    /// <summary>
    /// Max older days to be kept for protected database
    /// </summary>
    public int MaxDaysProtected {
      get;
      set;
    }

    /// <summary>
    /// Whether to enable storage at all
    /// </summary>
    public bool Enabled {
      get;
      set;
    }

    /// <summary>
    /// Whether to use the config v4
    /// </summary>
    public bool UseConfigV4 {
      get;
      protected set;
    }

    /// <summary>
    /// The base form always reports whole percentages, widened to double.
    /// </summary>
    public virtual double GetVolume(out StorageDataUnit unit) {
      unit = StorageDataUnit.Pct;
      return (double)VolumePercentage;
    }

    public virtual double GetProtected(out StorageDataUnit unit) {
      unit = StorageDataUnit.Pct;
      return (double)ProtectedPercentage;
    }

    /// <summary>
    /// Only a Pct amount above 0 and up to 100 is kept, truncated, so 12.7 gives 12. An amount of 0
    /// or 150, or any MB or GB amount, resets it to 1.
    /// </summary>
    public virtual void SetVolume(double amount, StorageDataUnit unit) {
      //set to default
      if (unit == StorageDataUnit.Pct && amount > 0 && amount <= 100)
        VolumePercentage = (int)amount;
      else {
        VolumePercentage = 1;
      }      
    }

    /// <summary>
    /// Same rule as SetVolume, except that 0 is allowed and the fallback is 75.
    /// </summary>
    public virtual void SetProtected(double amount, StorageDataUnit unit) {
      if (unit == StorageDataUnit.Pct && amount >= 0 && amount <= 100)
        ProtectedPercentage = (int)amount;
      else {
        ProtectedPercentage = 75;
      }
    }

    /// <summary>
    /// Requires the exact runtime type, so a CameraStorageConfigV4 never equals a plain one, even
    /// when the fields match.
    /// </summary>
    public virtual bool IsSame(ICameraStorageConfig other) {
      if (other == null || other.GetType() != typeof(CameraStorageConfig))
        return false;
      return Compare((CameraStorageConfig)other);
    }

    public void EnableEditing() {
      ReadOnly = false;
    }

    /// <summary>
    /// When UseConfigV4 is set the percentage elements are left out, and the V4 form writes
    /// StorageData elements for these amounts instead.
    /// </summary>
    public virtual void SaveToXml(XmlWriter writer) {
      XmlHelper.AddElement(writer, "Directory", directory);
      if (!UseConfigV4) {
        XmlHelper.AddElement(writer, "VolumePercentage", VolumePercentage);
        XmlHelper.AddElement(writer, "ProtectedPercentage", ProtectedPercentage);
      }
      XmlHelper.AddElement(writer, "FileSize", FileSize);
      XmlHelper.AddElement(writer, "MaxTimeInWriterQueue", MaxTimeInWriterQueue);
      XmlHelper.AddElement(writer, "MaxDays", MaxDays);
      XmlHelper.AddElement(writer, "MaxDaysProtected", MaxDaysProtected);
      XmlHelper.AddElement(writer, "Enabled", Enabled);
    }

    /// <summary>
    /// Byte sizes exist only in the V4 form; this version always fails with PreV4Version and 0
    /// bytes.
    /// </summary>
    public virtual bool TryGetStorageBytes(bool forVolume, out ulong storagebytes, out int errorcode) {
      errorcode = StorageErrorCodes.PreV4Version;
      storagebytes = 0;
      return false;
    }

    /// <summary>
    /// Percent is the only unit offered here, and GetUnit maps any text to Pct.
    /// </summary>
    public virtual List<string> GetUnits() {
      return new List<string> { "%" };
    }

    public virtual string GetUnitText(StorageDataUnit unit) {
      return "%";
    }

    public virtual StorageDataUnit GetUnit(string text) {
      return StorageDataUnit.Pct;
    }

    /// <summary>
    /// Every element defaults to the current value, and read-only handling is left to the V4
    /// override.
    /// </summary>
    public virtual void LoadFromXml(XmlNode root, bool bIsReadOnly) {
      Directory = XmlHelper.LoadElementString(root, "Directory", directory);
      VolumePercentage = XmlHelper.LoadElementInt(root, "VolumePercentage", VolumePercentage);
      ProtectedPercentage = XmlHelper.LoadElementInt(root, "ProtectedPercentage", ProtectedPercentage);
      FileSize = XmlHelper.LoadElementInt(root, "FileSize", FileSize);
      // Clamped to the range 1 to 1000: a stored 0 becomes 1 and 5000 becomes 1000.
      MaxTimeInWriterQueue = Math.Max(1, Math.Min(1000, XmlHelper.LoadElementInt(root, "MaxTimeInWriterQueue", MaxTimeInWriterQueue)));

      MaxDays = XmlHelper.LoadElementInt(root, "MaxDays", MaxDays);
      // Falls back to the MaxDays just loaded rather than to the old MaxDaysProtected, so this
      // line must stay after the one above.
      MaxDaysProtected = XmlHelper.LoadElementInt(root, "MaxDaysProtected", MaxDays);
      Enabled = XmlHelper.LoadElementBool(root, "Enabled", Enabled);
    }

    /// <summary>
    /// The directory text compares case-insensitively, while LegacyProtectedDatabase compares
    /// exactly. The first difference ends the check.
    /// </summary>
    protected bool Compare(CameraStorageConfig newConfig) {
      if (Enabled != newConfig.Enabled) return false;
      if (!string.Equals(directory, newConfig.Directory, StringComparison.OrdinalIgnoreCase)) return false;
      if (VolumePercentage != newConfig.VolumePercentage) return false;
      if (ProtectedPercentage != newConfig.ProtectedPercentage) return false;
      if (FileSize != newConfig.FileSize) return false;
      if (MaxDays != newConfig.MaxDays) return false;
      if (MaxDaysProtected != newConfig.MaxDaysProtected) return false;
      if (MaxTimeInWriterQueue != newConfig.MaxTimeInWriterQueue) return false;
      if (LegacyProtectedDatabase != newConfig.LegacyProtectedDatabase) return false;
      return true;
    }
  }

  /// <summary>
  /// Storage settings whose amounts can be given in percent, MB or GB; its save and load overrides
  /// handle ReadOnly and the Version check.
  /// </summary>
  public class CameraStorageConfigV4 : CameraStorageConfig {
    /// <summary>
    /// Saved as the Version element. On load, a missing element reads as 1, and any value other
    /// than 2 makes the instance read-only.
    /// </summary>
    private const int Version = 2;
    //note here "Percentage" - unit is only in db and layout
    public CameraStorageConfigV4() {
      ReadOnly = false;
      savedConfig = string.Empty;
      VolumeStorageData = new StorageData();
      ProtectedStorageData = new StorageData(75);
      UseConfigV4 = true;
    }

    /// <summary>
    /// Throws on null. Otherwise it copies every setting and the kept XML text, sets UseConfigV4,
    /// and seeds both StorageData amounts in Pct from the old percentages, subject to the
    /// StorageData constructor's range rule.
    /// </summary>
    public CameraStorageConfigV4(CameraStorageConfig config) {
      if (config == null)
        throw new Exception("Unreferenced CameraStorageConfig in CameraStorageConfigV4 ctor");

      ReadOnly = config.ReadOnly;
      savedConfig = config.SavedConfig;
      VolumePercentage = config.VolumePercentage;
      ProtectedPercentage = config.ProtectedPercentage;
      FileSize = config.FileSize;
      LegacyProtectedDatabase = config.LegacyProtectedDatabase;
      MaxTimeInWriterQueue = config.MaxTimeInWriterQueue;
      MaxDays = config.MaxDays;
      MaxDaysProtected = config.MaxDaysProtected;
      Enabled = config.Enabled;
      UseConfigV4 = true;
      Directory = config.Directory;
      VolumeStorageData = new StorageData(config.VolumePercentage);
      ProtectedStorageData = new StorageData(config.ProtectedPercentage);
    }

    public StorageData VolumeStorageData {
      get;
      set;
    }

    public StorageData ProtectedStorageData {
      get;
      set;
    }

    /// <summary>
    /// Returns the amount in whatever unit it was set or loaded with, which need not be percent.
    /// </summary>
    public override double GetVolume(out StorageDataUnit unit) {
      unit = VolumeStorageData.Unit;
      return VolumeStorageData.StorageAmount;
    }

    public override double GetProtected(out StorageDataUnit unit) {
      unit = ProtectedStorageData.Unit;
      return ProtectedStorageData.StorageAmount;
    }

    /// <summary>
    /// Percent amounts keep the base range rule but are not truncated, so 12.7 stays 12.7; MB and
    /// GB amounts are taken as given. The unit is stored after the amount.
    /// </summary>
    public override void SetVolume(double amount, StorageDataUnit unit) {
      //set to default
      if (unit == StorageDataUnit.Pct) {
        if (amount > 0 && amount <= 100)
          VolumeStorageData.StorageAmount = amount;
        else {
          VolumeStorageData.StorageAmount = 1;
        }
      } else {
        VolumeStorageData.StorageAmount = amount;
      }
      VolumeStorageData.Unit = unit;
    }

    /// <summary>
    /// Mirrors SetVolume with the protected range of 0 to 100 and a fallback of 75.
    /// </summary>
    public override void SetProtected(double amount, StorageDataUnit unit) {
      if (unit == StorageDataUnit.Pct) {
        if (amount >= 0 && amount <= 100)
          ProtectedStorageData.StorageAmount = amount;
        else {
          ProtectedStorageData.StorageAmount = 75;
        }
      } else {
        ProtectedStorageData.StorageAmount = amount;
      }
      ProtectedStorageData.Unit = unit;
    }

    /// <summary>
    /// Requires the exact V4 type, then compares the shared base fields, then both StorageData
    /// pairs.
    /// </summary>
    public override bool IsSame(ICameraStorageConfig other) {
      if (other == null || other.GetType() != typeof(CameraStorageConfigV4))
        return false;
      CameraStorageConfigV4 newConfig = (CameraStorageConfigV4)other;
      if (!Compare(newConfig)) return false;
      if (!VolumeStorageData.IsSame(newConfig.VolumeStorageData)) return false;
      if (!ProtectedStorageData.IsSame(newConfig.ProtectedStorageData)) return false;
      return true;
    }

    /// <summary>
    /// Delegates to the chosen StorageData, so an amount in percent fails with UsePercentage.
    /// </summary>
    public override bool TryGetStorageBytes(bool forVolume, out ulong storagebytes, out int errorcode) {
      if (forVolume)
        return VolumeStorageData.TryGetStorageBytes(out storagebytes, out errorcode);
	  return ProtectedStorageData.TryGetStorageBytes(out storagebytes, out errorcode);
    }

    public override List<string> GetUnits() {
      return unitTexts;
    }

    /// <summary>
    /// The enum's integer value indexes unitTexts, so their orders must match. An index past the
    /// end, such as 7, falls back to "%".
    /// </summary>
    public override string GetUnitText(StorageDataUnit unit) {
      int index = (int)unit;
      return index < unitTexts.Count ? unitTexts[index] : unitTexts[0];
    }

    /// <summary>
    /// A reverse lookup by exact, case-sensitive text. "GB" at index 2 is returned if 2 is a
    /// defined StorageDataUnit value, while unknown text such as "gb" gives Pct.
    /// </summary>
    public override StorageDataUnit GetUnit(string text) {
      for (int i = 0; i < unitTexts.Count; ++i) {
        if (text == unitTexts[i] && Enum.IsDefined(typeof(StorageDataUnit), i))
          return (StorageDataUnit)i;
      }
      return StorageDataUnit.Pct;
    }

    /// <summary>
    /// Read-only instances write the kept XML back unchanged. Otherwise Version, the base elements
    /// and the two Kind-tagged StorageData elements are written, in that order.
    /// </summary>
    public override void SaveToXml(XmlWriter writer) {
      if (ReadOnly) {
        writer.WriteRaw(savedConfig);
        return;
      }
      XmlHelper.AddElement(writer, "Version", Version);
      base.SaveToXml(writer);
      WriteStorageData(writer, "Volume", VolumeStorageData);
      WriteStorageData(writer, "Protected", ProtectedStorageData);
    }

    /// <summary>
    /// Sets read-only before anything else so the StorageData loads below receive the final
    /// ReadOnly value; base.LoadFromXml then fills the shared fields.
    /// </summary>
    public override void LoadFromXml(XmlNode root, bool bIsReadOnly) {
      if (bIsReadOnly || XmlHelper.LoadElementInt(root, "Version", 1) != Version) {
        ReadOnly = true;
        savedConfig = XmlHelper.Serialize(root);
      }
      base.LoadFromXml(root, bIsReadOnly);
      bool bIsVolumeStorage = false;
      bool bIsProtectedStorage = false;
      // Scans the direct children for StorageData elements, matching Kind exactly and stopping
      // once both kinds are found. Other elements and unknown kinds are skipped.
      foreach (XmlNode node in root.ChildNodes) {
        if (node.Name != "StorageData") continue;
        var s = XmlHelper.LoadAttributeString(node, "Kind", "");
        if (s == "Volume") {
          VolumeStorageData.LoadFromXml(node, ReadOnly);
          bIsVolumeStorage = true;
        } else if (s == "Protected") {
          ProtectedStorageData.LoadFromXml(node, ReadOnly);
          bIsProtectedStorage = true;
        }
        if (bIsVolumeStorage && bIsProtectedStorage) break;
      }
      //fallback to base class (<Version> == 1)
      if (!bIsVolumeStorage || !bIsProtectedStorage) {
        // Any kind not found takes its amount from the matching percentage field, in Pct. For XML
        // with no StorageData at all, a VolumePercentage of 5 gives a volume of 5 %.
        base.LoadFromXml(root, bIsReadOnly);
        if (!bIsVolumeStorage) {
          VolumeStorageData.Unit = StorageDataUnit.Pct;
          VolumeStorageData.StorageAmount = VolumePercentage;
        }
        if (!bIsProtectedStorage) {
          ProtectedStorageData.Unit = StorageDataUnit.Pct;
          ProtectedStorageData.StorageAmount = ProtectedPercentage;
        }
      }
    }

    /// <summary>
    /// Produces a StorageData element with a Kind attribute wrapped around the amount and unit
    /// elements, which is the shape LoadFromXml scans for.
    /// </summary>
    private void WriteStorageData(XmlWriter writer, string kind, StorageData data) {
      writer.WriteStartElement("StorageData");
      writer.WriteStartAttribute("Kind");
      writer.WriteValue(kind);
      writer.WriteEndAttribute();
      data.SaveToXml(writer);
      writer.WriteEndElement(); //StorageData
    }

    /// <summary>
    /// Each position in this list stands for a StorageDataUnit integer value in GetUnitText and
    /// GetUnit.
    /// </summary>
    private static List<string> unitTexts = new List<string> {"%", "MB", "GB"};
  }

  /// <summary>
  /// One storage amount with its unit, saved as StorageAmount and Unit elements.
  /// </summary>
  public class StorageData : ICCConfiguration {
    private int defaultpct;
    public double StorageAmount { get; set; }

    public StorageDataUnit Unit { get; set; }

    public StorageData()
      : this(1) {
    }

    /// <summary>
    /// Always starts in Pct. A pct from 1 to 99 is kept and anything else gives 1, so
    /// StorageData(75) starts at 75 and StorageData(0) starts at 1.
    /// </summary>
    public StorageData(int pct) {
      this.Unit = StorageDataUnit.Pct;
      if (pct > 0 && pct < 100)
        defaultpct = pct;
      else {
        defaultpct = 1;
      }

      this.StorageAmount = defaultpct;
    }

    public void SaveToXml(XmlWriter writer) {
      XmlHelper.AddElement(writer, "StorageAmount", StorageAmount);
      XmlHelper.AddElement(writer, "Unit", (int) Unit);
    }

    /// <summary>
    /// Missing elements give an amount of 0 and a unit value of 0. An integer that is not a defined
    /// StorageDataUnit falls back to Pct.
    /// </summary>
    public void LoadFromXml(XmlNode root, bool bIsReadOnly) {
      StorageAmount = XmlHelper.LoadElementDouble(root, "StorageAmount", 0);
      int unit = XmlHelper.LoadElementInt(root, "Unit", 0);
      if (Enum.IsDefined(typeof(StorageDataUnit), unit))
        Unit = (StorageDataUnit)unit;
      else {
        Unit = StorageDataUnit.Pct;
      }
    }

    public bool IsSame(StorageData other) {
      if (other == null) return false;
      if (StorageAmount != other.StorageAmount) return false;
      if (Unit != other.Unit) return false;
      return true;
    }

    /// <summary>
    /// Transform the storage data to bytes
    /// </summary>
    /// <param name="storagebytes"></param>
    /// <param name="errorcode"></param>
    /// <returns></returns>
    public bool TryGetStorageBytes(out ulong storagebytes, out int errorcode) {
      // Percent amounts cannot be turned into bytes here and report UsePercentage. A unit that is
      // neither MB nor GB leaves step at 0 and reports UnknownUnit.
      if (Unit == StorageDataUnit.Pct) {
        storagebytes = 0;
        errorcode = StorageErrorCodes.UsePercentage;
        return false;
      }
      ulong step = 0;
      if (Unit == StorageDataUnit.MB)
        step = 1048576;//1024*1024
      else if (Unit == StorageDataUnit.GB)
        step = 1073741824; //1024*1024*1024

      if (step == 0) {
        storagebytes = 0;
        errorcode = StorageErrorCodes.UnknownUnit;
        return false;
      }

      errorcode = StorageErrorCodes.None;
      // Uses binary multiples, and the cast truncates any fraction: 2.5 MB gives 2,621,440 bytes
      // and 1.5 GB gives 1,610,612,736.
      storagebytes = (ulong)(StorageAmount * step);
      return true;
    }
  }


  /// <summary>
  /// Error codes when requesting storage bytes
  /// </summary>
  public static class StorageErrorCodes {
    /// <summary>
    /// None marks success; the other codes give the reason TryGetStorageBytes returned false.
    /// </summary>
    public static int None = -1;
    public static int UsePercentage = 0;
		public static int UnknownUnit = 1;
		public static int PreV4Version = 2;
	}

}
