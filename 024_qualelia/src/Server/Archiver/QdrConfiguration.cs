using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.Utility;
using qualelia.IoConfiguration;


namespace qualelia.Server.Archiver
{
  /// <summary>
  /// Configuration storage for the Qdr level
  /// </summary>
  [Serializable]
  public class QdrLevelConfiguration : IArchiverLevelConfiguration
  {
    /// <summary>
    /// Whether Qdr is active
    /// </summary>
    bool active;

    /// <summary>
    /// Locked is copied to every measuring location through the Locked property.
    /// </summary>
    bool locked;
    /// <summary>
    /// Runtime-only flag; SaveToXml never writes it.
    /// </summary>
    bool tempDisabled;

    string name;

    float minEcLength;

    List<MLConfiguration> mls;

    string ecBaseDirectory;

    int ecDaysToKeep;
    int ecQuota;

    bool cutOnlyWhenSynchronized;

    float productFileMinLength;

    /// <summary>
    /// The sign holds the enabled state: positive ticks mean line-stop detection is on, negative
    /// ticks mean off while the duration is kept.
    /// </summary>
    TimeSpan lineStopTime;

    /// <summary>
    /// The maximum allowed length difference between L_In and L_Out for measurements > 100.
    /// </summary>
    float maxLengthDiff;

    /// <summary>
    /// When jitter detection is active, a warning is sent when jitter is above this level (proportional to output length)
    /// </summary>
    float jitterWarningLevel;

    /// <summary>
    /// When jitter detection is active and non-zero, a new EC is triggered when jitter is above this level (proportional to output length)
    /// </summary>
    float jitterErrorLevel;

    /// <summary>
    /// The constructor sets -30; what a negative count means is decided outside this class.
    /// </summary>
    int maxEntryCoils;

    int maxEntryCoilsKeepOld;

    bool ignoreJitter;

    bool debugMode;
    
    int maxNrLogFiles;

    bool parallelProcessing;

    /// <summary>
    /// Enables or disables the Qdr level of the Archiver
    /// </summary>
    public bool Active
    {
      get { return active; }
      set { active = value; }
    }

    /// <summary>
    /// When true, the level can not be edited (qualeliaAnalyzer only)
    /// </summary>
    public bool Locked
    {
      get { return locked; }
      set 
      { 
        // Propagated so every measuring location carries the same lock state as the level;
        // locations added to mls later are not updated until Locked is set again.
        locked = value;
        foreach (MLConfiguration ml in mls)
          ml.Locked = locked;
      }
    }

    /// <summary>
    /// The display name of the Qdr level
    /// </summary>
    public string Name
    {
      get { return name; }
      set { name = value; }
    }
    /// <summary>
    /// The storage system to which the Qdr level will save its signals.
    /// </summary>
    public DataStoreType StoreType
    {
      get { return DataStoreType.Qdr; }
    }
    /// <summary>
    /// The list of MLs.
    /// </summary>
    public List<MLConfiguration> MLs
    {
      get { return mls; }
    }

    /// <summary>
    /// Base directory of the entry coil files
    /// </summary>
    public string ECBaseDirectory
    {
      get { return ecBaseDirectory; }
      set { ecBaseDirectory = value; }
    }
    /// <summary>
    /// Days to keep the entry coil files
    /// </summary>
    public int ECDaysToKeep
    {
      get { return ecDaysToKeep; }
      set { ecDaysToKeep = value; }
    }
    /// <summary>
    /// Quota of disk space for entry coil files
    /// </summary>
    public int ECQuota
    {
      get { return ecQuota; }
      set { ecQuota = value; }
    }

    /// <summary>
    /// Temporarily disables this level (do not save to Xml)
    /// </summary>
    public bool TempDisabled
    {
      get { return tempDisabled; }
      set { tempDisabled = value; }
    }

    /// <summary>
    /// The minimum length of the product files in meters. Negative means offset from minimum entry coil length.
    /// </summary>
    public float ProductFileMinLength
    {
      get { return productFileMinLength; }
      set { productFileMinLength = value; }
    }

    /// <summary>
    /// When true, the product file will only be cut if the entry coil is also cut
    /// </summary>
    public bool CutOnlyWhenSynchronized
    {
      get { return cutOnlyWhenSynchronized; }
      set { cutOnlyWhenSynchronized = value; }
    }

    /// <summary>
    /// The minimum length of a valid entry coil
    /// </summary>
    public float MinEcLength
    {
      get { return minEcLength;  }
      // Clamped to at least 1, so a loaded value of 0.2 becomes 1.
      set { minEcLength = Math.Max(1f, value); }
    }

    /// <summary>
    /// The maximum allowed length difference between L_In and L_Out for measurements > 100.
    /// </summary>
    public float MaxLengthDiff
    {
      get { return maxLengthDiff; }
      // Clamped to at least 1, as MinEcLength is.
      set { maxLengthDiff = Math.Max(1f, value); }
    }

    /// <summary>
    /// When jitter detection is active, a warning is sent when jitter is above this level (proportional to output length)
    /// </summary>
    public float JitterWarningLevel
    {
      get { return jitterWarningLevel; }
      // The lower bound is 0.1, which is lower than the bound on the error level, so a warning
      // level of 0.5 is kept.
      set { jitterWarningLevel = Math.Max(0.1f, value); }
    }

    /// <summary>
    /// When jitter detection is active and non-zero, a new EC is triggered when jitter is above this level (proportional to output length)
    /// </summary>
    public float JitterErrorLevel
    {
      get { return jitterErrorLevel; }
      // Clamped to at least 1, so a loaded value of 0.5 becomes 1.
      set { jitterErrorLevel = Math.Max(1f, value); }
    }

    /// <summary>
    /// Jitter detection is completely ignored when true. 
    /// The Archiver behaves as if jitter feature hasn't been built.
    /// </summary>
    public bool IgnoreJitter
    {
      get { return ignoreJitter; }
      set { ignoreJitter = value; }
    }

    /// <summary>
    /// When true, the files will be saved containing extra debugging information.
    /// </summary>
    public bool DebugMode
    {
      get { return debugMode; }
      set { debugMode = value;}
    }

    /// <summary>
    /// Maximum number of daily log files.
    /// </summary>
    public int MaxNrLogFiles
    {
      get { return maxNrLogFiles; }
      // Kept within 2..1000; for example 0 becomes 2 and 5000 becomes 1000.
      set { maxNrLogFiles = Math.Max(2, Math.Min(1000, value)); }
    }

    public bool IsLineStopEnabled
    {
      // Zero ticks count as disabled, and changing the setter cannot enable it, because negating
      // zero leaves zero.
      get { return lineStopTime.Ticks > 0; }
      set
      {
        // Enabling or disabling only flips the sign, so -50 minutes becomes +50 minutes and the
        // duration survives a toggle.
        if (value && lineStopTime.Ticks < 0 || // disable --> enable
            !value && lineStopTime.Ticks > 0)  // enable --> disable
        {
          lineStopTime = lineStopTime.Negate(); //will change sign
        }
      }
    }

    public TimeSpan LineStopTime
    {
      get { return lineStopTime; }
      set
      {
        // Stored as given, so the sign of the value also sets IsLineStopEnabled.
        lineStopTime = value;
      }
    }

    /// <summary>
    /// Maximum number of entry coil files to store before old ones start getting discarded.
    /// </summary>
    public int MaxEntryCoils
    {
      get { return maxEntryCoils; }
      set { maxEntryCoils = value; }
    }

    /// <summary>
    /// When MaxEntryCoils is reached either discard the oldest or the newest entry coil files.
    /// </summary>
    public int MaxEntryCoilsKeepOld
    {
      get { return maxEntryCoilsKeepOld; }
      set { maxEntryCoilsKeepOld = value; }
    }

    public bool ParallelProcessing
    {
      get { return parallelProcessing; }
      set
      {
        parallelProcessing = value;
        // Propagated to every existing measuring location; locations added later do not inherit
        // the value.
        foreach (var ml in mls)
        {
          ml.ParallelProcessing = value;
        }
      }
    }

    /// <summary>
    /// Set to false during loading when the file needs a newer version than this code supports.
    /// </summary>
    public bool IsVersionCompatible { get; set; }

    public ArchiverStopPreventionConfig StopPrevention { get; }
    

    /// <summary>
    /// Creates a default configuration for the Qdr level.
    /// </summary>
    public QdrLevelConfiguration()
    {
      name = "qualeliaQDR";
      active = true;
      locked = false;
      tempDisabled = false;

      minEcLength = 5;

      ecBaseDirectory = @"C:\dat\EntryCoils";
      ecDaysToKeep = 3;
      ecQuota = 5000;

      cutOnlyWhenSynchronized = true;
      productFileMinLength = -2; //offset from minimum entry coil length

      // Negative means line-stop detection starts disabled with a 50-minute duration.
      lineStopTime = TimeSpan.FromMinutes(-50);

      mls = new List<MLConfiguration>();
      mls.Add(new MLConfiguration(0));
      mls.Add(new MLConfiguration(1));
      // The last measuring location gets the default product file marked as last, which makes it
      // always leaving.
      mls[mls.Count - 1].AddProductFile(true);

      maxLengthDiff = 10;
      jitterWarningLevel = .5f;
      jitterErrorLevel = 10;

      // A negative default; its interpretation lies with the consumer of MaxEntryCoils.
      maxEntryCoils = -30;
      maxEntryCoilsKeepOld = 0;

      debugMode = false;
      maxNrLogFiles = 15;

      IsVersionCompatible = true;

      StopPrevention = new ArchiverStopPreventionConfig();

      // Set through the property so the flag also reaches the measuring locations created above.
      ParallelProcessing = true;
    }

    /// <summary>
    /// Saves to xml.
    /// </summary>
    /// <param name="xmlOut">The output stream.</param>
    /// <param name="bFull">If true, stores everything. If false stores only information necessary for the watchdog.</param>
    /// <param name="config">The <see cref="ArchiverConfiguration"/> containing this instance.</param>
    public void SaveToXml(XmlWriter xmlOut, bool bFull, ArchiverConfiguration config)
    {
      xmlOut.WriteStartElement("QdrLevelConfiguration");
      xmlOut.WriteAttributeString("Name", name);
      // The compatibility number is written only for full saves; a watchdog-only file omits it,
      // and loading then reads 0, which always passes the check.
      if (bFull)
        xmlOut.WriteAttributeString("VersionCompat", GetVersionCompatibilityNumber(false).ToString());
      xmlOut.WriteElementString("Active", active ? "1" : "0");
      xmlOut.WriteElementString("Locked", locked ? "1" : "0");

      xmlOut.WriteStartElement("MeasuringLocations");
      xmlOut.WriteAttributeString("Count", mls.Count.ToString());
      // The element name of each location records its type, and LoadFromXml chooses the class from
      // that name.
      foreach (MLConfiguration ml in mls)
        ml.SaveToXml(xmlOut, bFull, config, bFull);
      xmlOut.WriteEndElement();

      xmlOut.WriteElementString("ECBaseDirectory", ecBaseDirectory);
      xmlOut.WriteElementString("ECDaysToKeep", ecDaysToKeep.ToString());
      xmlOut.WriteElementString("ECQuota", ecQuota.ToString());
      xmlOut.WriteElementString("CutOnlyWhenSynchronized", cutOnlyWhenSynchronized ? "1" : "0");
      // Floats are written in XmlHelper.numberFormat so they read back the same under any regional
      // setting.
      xmlOut.WriteElementString("ProductFileMinLength", productFileMinLength.ToString(XmlHelper.numberFormat));
      xmlOut.WriteElementString("MinEcLength", minEcLength.ToString(XmlHelper.numberFormat));
      xmlOut.WriteElementString("MaxLengthDiff", MaxLengthDiff.ToString(XmlHelper.numberFormat));
      xmlOut.WriteElementString("JitterWarningLevel", jitterWarningLevel.ToString(XmlHelper.numberFormat));
      xmlOut.WriteElementString("JitterErrorLevel", jitterErrorLevel.ToString(XmlHelper.numberFormat));
      xmlOut.WriteElementString("MaxEntryCoils", maxEntryCoils.ToString());
      xmlOut.WriteElementString("MaxEntryCoilsKeepOld", maxEntryCoilsKeepOld.ToString());
      XmlHelper.AddElement(xmlOut, "IgnoreJitter", ignoreJitter);
      xmlOut.WriteElementString("DebugMode", debugMode ? "1" : "0");
      xmlOut.WriteElementString("MaxNrLogFiles", maxNrLogFiles.ToString());
      // Saved as raw ticks, which keeps the sign and with it the enabled state.
      xmlOut.WriteElementString("LineStopTime", LineStopTime.Ticks.ToString());
      StopPrevention.SaveToXml(xmlOut);
      XmlHelper.AddElement(xmlOut, "ParallelProcessing", ParallelProcessing);

      xmlOut.WriteEndElement();
    }
    /// <summary>
    /// Load settings from xml file
    /// </summary>
    /// <param name="archConfig">The <see cref="ArchiverConfiguration"/> containing this instance.</param>
    /// <param name="qdrNode">The root node of the settings.</param>
    /// <param name="version">The version of the Xml format to load</param>
    /// <returns>a configured <see cref="QdrLevelConfiguration"/></returns>
    public static QdrLevelConfiguration LoadFromXml(ArchiverConfiguration archConfig, XmlNode qdrNode, int version, bool bCheckVersionCompatibility)
    {
      // From here on qdrNode is the QdrLevelConfiguration element; if that element is missing, the
      // reads below fail.
      qdrNode = qdrNode["QdrLevelConfiguration"];

      // Starts from the defaults, so elements absent from the file keep the constructor values.
      QdrLevelConfiguration result = new QdrLevelConfiguration();
      // A file stamped with a number above what this code can load is flagged but still loaded.
      if (bCheckVersionCompatibility && XmlHelper.LoadAttributeInt(qdrNode, "VersionCompat", 0) > result.GetVersionCompatibilityNumber(true))
        result.IsVersionCompatible = false;
      result.Active = XmlHelper.LoadElementBool(qdrNode, "Active", result.Active);

      // Removes the default measuring locations so only those in the file remain.
      result.MLs.Clear();
      XmlNode mls = qdrNode["MeasuringLocations"];
      for (int i = 0; i < mls.ChildNodes.Count; ++i)
      {
        MLConfiguration ml;
        switch (mls.ChildNodes[i].Name)
        {
          case "MLConfiguration":
            // The child position is used as the index, so unknown children that are skipped still
            // take an index.
            ml = new MLConfiguration(i);
            break;
          case "MLOffsetConfiguration":
            ml = new MLOffsetConfiguration(i);
            break;
          case "MLPreWelderConfiguration":
            ml = new MLPreWelderConfiguration(i);
            break;
          case "MLReversingConfiguration":
            ml = new MLReversingConfiguration(i);
            break;
          case "MLDividingConfiguration":
            ml = new MLDividingConfiguration(i);
            break;
          default:
            // An unknown location type is skipped, and with checking on the whole level is marked
            // incompatible.
            if (bCheckVersionCompatibility)
              result.IsVersionCompatible = false;
            ml = null;
            break;
        }
        if (ml != null)
        {
          XmlNode mlNode = mls.ChildNodes[i];
          // Loaded before the location's own compatibility check, so an incompatible location is
          // still read and kept.
          ml.LoadFromXml(archConfig, mlNode, version, bCheckVersionCompatibility);
          result.MLs.Add(ml);
          if (bCheckVersionCompatibility && XmlHelper.LoadAttributeInt(mlNode, "VersionCompat", 0) > ml.GetVersionCompatibilityNumber(true))
          {
            ml.IsVersionCompatible = false;
            result.IsVersionCompatible = false;
          }
        }
      }

      // Applied after the locations are added, so the Locked setter passes the loaded lock state
      // to each of them.
      result.Locked = XmlHelper.LoadElementBool(qdrNode, "Locked", result.Locked);
      result.ECBaseDirectory = XmlHelper.LoadElementString(qdrNode, "ECBaseDirectory", result.ECBaseDirectory);
      result.ECDaysToKeep = XmlHelper.LoadElementInt(qdrNode, "ECDaysToKeep", result.ECDaysToKeep);
      result.ECQuota = XmlHelper.LoadElementInt(qdrNode, "ECQuota", result.ECQuota);
      //for compatibility with old config files
      archConfig.UnitOfLength = XmlHelper.LoadElementString(qdrNode, "UnitOfLength", archConfig.UnitOfLength);
      // Older files may store UnitOfLength at this level, and the line above carries it into the
      // parent configuration.
      result.CutOnlyWhenSynchronized = XmlHelper.LoadElementBool(qdrNode, "CutOnlyWhenSynchronized", result.CutOnlyWhenSynchronized);
      result.ProductFileMinLength = (float)XmlHelper.LoadElementDouble(qdrNode, "ProductFileMinLength", result.ProductFileMinLength);
      // The setters apply their clamps here, so out-of-range values in a file are corrected while
      // loading.
      result.MinEcLength = (float)XmlHelper.LoadElementDouble(qdrNode, "MinEcLength", result.MinEcLength);
      result.MaxLengthDiff = (float)XmlHelper.LoadElementDouble(qdrNode, "MaxLengthDiff", result.MaxLengthDiff);
      result.JitterWarningLevel = (float)XmlHelper.LoadElementDouble(qdrNode, "JitterWarningLevel", result.JitterWarningLevel);
      result.JitterErrorLevel = (float)XmlHelper.LoadElementDouble(qdrNode, "JitterErrorLevel", result.JitterErrorLevel);
      result.MaxEntryCoils = XmlHelper.LoadElementInt(qdrNode, "MaxEntryCoils", result.MaxEntryCoils);
      result.MaxEntryCoilsKeepOld = XmlHelper.LoadElementInt(qdrNode, "MaxEntryCoilsKeepOld", result.MaxEntryCoilsKeepOld);
      result.IgnoreJitter = XmlHelper.LoadElementBool(qdrNode, "IgnoreJitter", result.IgnoreJitter);
      result.DebugMode = XmlHelper.LoadElementBool(qdrNode, "DebugMode", result.DebugMode);
      result.MaxNrLogFiles = XmlHelper.LoadElementInt(qdrNode, "MaxNrLogFiles", result.MaxNrLogFiles);

      // The stored sign is kept, so a file can hold a disabled duration.
      result.LineStopTime = XmlHelper.LoadElementTimeSpan(qdrNode, "LineStopTime", result.LineStopTime);

      // Before version 19 product file settings were stored at level scope; they are moved to a
      // product file on the last measuring location.
      if (version < 19 && result.MLs.Count > 0)
      { //redistribute the product file config
        MLConfiguration ml = result.MLs[result.MLs.Count - 1];
        // The file's measuring locations have no product files in the older format, so this
        // becomes the last, always-leaving file.
        QdrProductFileConfig pfConfig = ml.AddProductFile(true);

        pfConfig.TriggerSignal = XmlHelper.LoadElementSignalId(qdrNode, "Shear1Signal", SignalId.Unassigned);
        pfConfig.FileConfig.LoadFromXml(qdrNode["FileConfiguration"], version, FileConfigModeEnum.Full);
        pfConfig.FileConfig.ReuseTechnoFileName = true;

        // Entry product files exist only from version 13 on, and they are placed first in the
        // list.
        if (version > 12 && XmlHelper.LoadElementBool(qdrNode, "EntryProductFilesActive", false))
        {
          QdrProductFileConfig entryPFConfig = ml.AddProductFile(false);
          entryPFConfig.Name = "Entry product file";
          entryPFConfig.TriggerSignal = QdrProductFileConfig.TriggerOnEntryCoil;
          entryPFConfig.FileConfig.LoadFromXml(qdrNode["EntryProductFileConfiguration"], version, FileConfigModeEnum.Full);
        }
      }

      result.StopPrevention.LoadFromXml(qdrNode);

      // A missing element means false, not the constructor default of true, so older files load
      // with parallel processing off.
      result.ParallelProcessing = XmlHelper.LoadElementBool(qdrNode, "ParallelProcessing", false);

      return result;
    }

    /// <summary>
    /// Convert selected signalids according to a converter function (please only convert if oldId and naewId are not the same)
    /// </summary>
    /// <param name="convert">convert function</param>
    public void ConvertTechnostrings(ConvertTechnostringFunc convert)
    {
      foreach (MLConfiguration ml in MLs)
        ml.ConvertTechnostrings(convert);
    }

    /// <summary>
    /// Compares field by field, including the locations in order and the stop-prevention settings;
    /// TempDisabled and IsVersionCompatible are not compared.
    /// </summary>
    public bool IsSame(QdrLevelConfiguration level)
    {
      if (level == null)
        return false;
      if (Name != level.Name)
        return false;
      if (Active != level.Active)
        return false;
      if (Locked != level.Locked)
        return false;
      // Exact float comparison, which works because both sides pass through the same clamps and
      // parsing.
      if (MinEcLength != level.MinEcLength)
        return false;
      if (ECBaseDirectory != level.ECBaseDirectory)
        return false;
      if (ECDaysToKeep != level.ECDaysToKeep)
        return false;
      if (ECQuota != level.ECQuota)
        return false;
      if (CutOnlyWhenSynchronized != level.CutOnlyWhenSynchronized)
        return false;
      if (ProductFileMinLength != level.ProductFileMinLength)
        return false;
      if (MaxLengthDiff != level.MaxLengthDiff)
        return false;
      if (JitterWarningLevel != level.JitterWarningLevel)
        return false;
      if (JitterErrorLevel != level.JitterErrorLevel)
        return false;
      if (MaxEntryCoils != level.MaxEntryCoils)
        return false;
      if (MaxEntryCoilsKeepOld != level.MaxEntryCoilsKeepOld)
        return false;
      if (IgnoreJitter != level.IgnoreJitter)
        return false;
      if (DebugMode != level.DebugMode)
        return false;
      if (MaxNrLogFiles != level.MaxNrLogFiles)
        return false;
      if (LineStopTime != level.LineStopTime)
        return false;
      if (ParallelProcessing != level.ParallelProcessing)
        return false;

      // The order of the locations matters: equal sets in a different order count as different.
      if (mls.Count != level.MLs.Count)
        return false;
      for (int i = 0; i < mls.Count; ++i)
      {
        MLConfiguration ml1 = mls[i];
        MLConfiguration ml2 = level.MLs[i];
        if (!ml1.IsSame(ml2))
          return false;
      }

      if (!StopPrevention.IsSame(level.StopPrevention)) return false;

      return true;
    }

    public override string ToString()
    {
      return name;
    }

    /// <summary>
    /// When loading, this gives the highest number the code accepts; when saving, the lowest
    /// version able to read the current settings.
    /// </summary>
    int GetVersionCompatibilityNumber(bool bLoading)
    {
      if (bLoading)
        return VersionCompatibility.CreateNumber(7, 3, 1);

      int res = VersionCompatibility.CreateNumber(7, 0, 1);

      // Each feature in use raises the required version, so a file using neither can still be read
      // by readers at 7.0.1.
      if (StopPrevention.Enabled) res = VersionCompatibility.UpdateNumber(res, 7, 1, 0);
      if (ParallelProcessing) res = VersionCompatibility.UpdateNumber(res, 7, 3, 1);

      return res;
    }
  }

  /// <summary>
  /// Configuration storage for Measuring Locations
  /// </summary>
  [Serializable]
  public class MLConfiguration : ArchiverLevelConfiguration
  {
    /// <summary>
    /// Input length measurement
    /// </summary>
    protected SignalId l_in;

    /// <summary>
    /// output length measurement
    /// </summary>
    protected SignalId l_out;

    /// <summary>
    /// Id of the entry coil
    /// </summary>
    protected SignalId coilId;

    /// <summary>
    /// Signal that can indicate whether the ML is in use
    /// </summary>
    protected SignalId enable;

    /// <summary>
    /// Material elongation factor to estimate L_Out compared to L_In
    /// </summary>
    protected int estimatedElongation;

    /// <summary>
    /// The product file configurations.
    /// </summary>
    protected List<QdrProductFileConfig> productFiles;

    /// <summary>
    /// Special values for Enable: AlwaysEnable keeps the location active whatever the temporary
    /// flag says, and NeverEnable disables it.
    /// </summary>
    public static readonly SignalId AlwaysEnable = new SignalId(0xffffffff);
    public static readonly SignalId NeverEnable = new SignalId(0x000ffffffffffffe);

    public SignalId L_In
    {
      get { return l_in; }
      set { l_in = value; }
    }
    public SignalId L_Out
    {
      get { return l_out; }
      set { l_out = value; }
    }
    public SignalId CoilId
    {
      get { return coilId; }
      set { coilId = value; }
    }
    public SignalId Enable
    {
      get { return enable; }
      set { enable = value; }
    }

    public int EstimatedElongation
    {
      get { return estimatedElongation;}
      // Negative elongation is clamped to 0.
      set { estimatedElongation = Math.Max(0, value);}
    }

    /// <summary>
    /// Number of sub-measuring locations.
    /// </summary>
    public virtual int NrSubMLs { get { return 1; } }

    /// <summary>
    /// Configurations of the product files
    /// </summary>
    public List<QdrProductFileConfig> ProductFiles
    {
      get { return productFiles; }
    }

    /// <summary>
    /// AlwaysEnable takes priority over both the temporary flag and NeverEnable.
    /// </summary>
    public virtual bool IsDisabled { get { return enable != AlwaysEnable && (TempDisabled || enable == NeverEnable); } }

    public override bool TempDisabled
    {
      // The stored flag is ignored while Enable is AlwaysEnable.
      get { return tempDisabled && enable != AlwaysEnable; }
      set { tempDisabled = value; }
    }

    /// <summary>
    /// The type of the MLConfiguration (used for saving to file)
    /// </summary>
    public virtual MLType MLType
    {
      get { return MLType.Standard; }
    }

    public MLConfiguration(int index) : base(index)
    {
      name = "ML" + index;
      l_in = SignalId.Unassigned;
      l_out = SignalId.Unassigned;
      coilId = SignalId.Unassigned;
      enable = AlwaysEnable;
      estimatedElongation = 0;
      productFiles = new List<QdrProductFileConfig>(2);
    }

    public override void SaveToXml(XmlWriter xmlOut, bool bFull, ArchiverConfiguration config, bool bAddVersionCompat)
    {
      xmlOut.WriteStartElement("MLConfiguration");
      if (bAddVersionCompat) AddVersionCompatibility(xmlOut);
      xmlOut.WriteElementString("L_In", l_in.ToString());
      xmlOut.WriteElementString("L_Out", l_out.ToString());
      xmlOut.WriteElementString("CoilId", coilId.ToString());
      xmlOut.WriteElementString("Enable", enable.ToString());
      xmlOut.WriteElementString("EstimatedElongation", estimatedElongation.ToString());
      // The ProductFiles element is left out when the list is empty, and loading treats its
      // absence as an empty list.
      if (productFiles.Count > 0)
      {
        xmlOut.WriteStartElement("ProductFiles");
        foreach (QdrProductFileConfig prodFile in productFiles)
        {
          xmlOut.WriteStartElement("ProductFile");
          prodFile.SaveToXml(xmlOut, bFull, config);
          xmlOut.WriteEndElement();
        }
        xmlOut.WriteEndElement();
      }

      // The base settings are written as a nested element, which LoadFromXml reads back from
      // "ArchiverLevelConfiguration".
      base.SaveToXml(xmlOut, bFull, config, false);
      xmlOut.WriteEndElement();
    }

    public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode mlNode, int version, bool bCheckVersionCompatibility)
    {
      // No default is given, so how a missing element behaves depends on LoadElementString and
      // SignalId.Parse.
      L_In = SignalId.Parse(XmlHelper.LoadElementString(mlNode, "L_In"));
      L_Out = SignalId.Parse(XmlHelper.LoadElementString(mlNode, "L_Out"));
      CoilId = SignalId.Parse(XmlHelper.LoadElementString(mlNode, "CoilId"));
      Enable = SignalId.Parse(XmlHelper.LoadElementString(mlNode, "Enable"));
      EstimatedElongation = XmlHelper.LoadElementInt(mlNode, "EstimatedElongation", EstimatedElongation);

      XmlNode pfs = mlNode["ProductFiles"];
      if (pfs != null)
      {
        foreach (XmlNode pfNode in pfs)
        {
          QdrProductFileConfig pf = new QdrProductFileConfig();
          pf.LoadFromXml(pfNode, version);
          // Appended to whatever the list already holds, so loading into an instance that already
          // has product files adds to them.
          productFiles.Add(pf);
        }
      }

      base.LoadFromXml(archConfig, mlNode["ArchiverLevelConfiguration"], version, bCheckVersionCompatibility);
    }

    public override void ConvertTechnostrings(ConvertTechnostringFunc convert)
    {
      base.ConvertTechnostrings(convert);
      foreach (var prodFile in productFiles)
        prodFile.FileConfig.ConvertTechnostrings(convert);
    }

    public override bool IsSame(ArchiverLevelConfiguration level)
    {
      MLConfiguration ML = level as MLConfiguration;
      if (ML == null)
        return false;
      if (L_In != ML.L_In)
        return false;
      if (L_Out != ML.L_Out)
        return false;
      if (CoilId != ML.CoilId)
        return false;
      if (Enable != ML.Enable)
        return false;
      if (EstimatedElongation != ML.EstimatedElongation)
        return false;
      if (productFiles.Count != ML.productFiles.Count)
        return false;
      for (int i = 0; i < productFiles.Count; ++i)    
        if (!productFiles[i].IsSame(ML.productFiles[i])) return false;
      return base.IsSame(level);
    }

    /// <summary>
    /// The last product file is marked always leaving and added at the end; any other product file
    /// is inserted at the front.
    /// </summary>
    public QdrProductFileConfig AddProductFile(bool bLast)
    {
      QdrProductFileConfig prodFile = new QdrProductFileConfig();
      if (bLast)
      {
        productFiles.Add(prodFile);
        prodFile.LeaveSignal = QdrProductFileConfig.AlwaysLeaving;
      }
      else
        productFiles.Insert(0, prodFile);
      return prodFile;
    }

    /// <summary>
    /// Returns the smallest length base among the length-based signal profiles, or 1000 when there
    /// are none.
    /// </summary>
    public int GetSmallestLengthBase()
    {
      int result = Int32.MaxValue;
      foreach (ArchiverSignal s in Signals)
        if (s.Profile.LengthBased && s.Profile.Lengthbase < result)
          result = s.Profile.Lengthbase;
      if (result != Int32.MaxValue)
        return result;
      return 1000;
    }
  }

  [Serializable]
  public class MLOffsetConfiguration: MLConfiguration
  {
    /// <summary>
    /// Clamped to at least 1 by the Offset setter.
    /// </summary>
    protected float offset;
    public MLOffsetConfiguration(int index) : base(index)
    {
      offset = 1;
    }

    public float Offset
    {
      get { return offset; }
      set { offset = Math.Max(1, value); }
    }

    /// <summary>
    /// Ignores NeverEnable; only the temporary flag, which AlwaysEnable still overrides, can
    /// disable it.
    /// </summary>
    public override bool IsDisabled { get { return TempDisabled; } }

    public override MLType MLType { get { return MLType.Offset; } }

    public override void SaveToXml(XmlWriter xmlOut, bool bFull, ArchiverConfiguration config, bool bAddVersionCompat)
    {
      // Wraps the base element, so the standard settings sit inside as a nested "MLConfiguration".
      xmlOut.WriteStartElement("MLOffsetConfiguration");
      if (bAddVersionCompat) AddVersionCompatibility(xmlOut);
      xmlOut.WriteElementString("Offset", offset.ToString(XmlHelper.numberFormat));
      base.SaveToXml(xmlOut, bFull, config, false);
      xmlOut.WriteEndElement();
    }

    public override void LoadFromXml(ArchiverConfiguration archConfig, XmlNode mlNode, int version, bool bCheckVersionCompatibility)
    {
      // The offset is read before the nested base data, and values below 1 are raised to 1.
      Offset = (float)XmlHelper.LoadElementDouble(mlNode, "Offset");
      base.LoadFromXml(archConfig, mlNode["MLConfiguration"], version, bCheckVersionCompatibility);
    }

    public override bool IsSame(ArchiverLevelConfiguration level)
    {
      MLOffsetConfiguration ML = level as MLOffsetConfiguration;
      if (ML == null)
        return false;
      if (Offset != ML.Offset)
        return false;
      return base.IsSame(level);
    }
  }
}
