using System;
using System.Linq;
using System.Xml;
using qualelia.Utility;
using System.ServiceModel;
using qualelia.IoConfiguration;

namespace qualelia.Server.Archiver
{
  /// <summary>
  /// Profile for DBTime type
  /// </summary>
  public class DBTimeProfile : Profile
  {
    /// <summary>
    /// Whether to copy profile value for assigning ID column
    /// </summary>
    public DBIdColumnValue IdColumnValue;
    
    /// <summary>
    /// For TechnoColumn Name of column
    /// </summary>
    public string IdColumnText;

    /// <summary>
    /// Holds a legacy technological reference read from older files, until ConvertTechnostrings
    /// maps it to IdColumnSignal and resets it to null.
    /// </summary>
    private string oldIdColumnTechnoRef = null;

    /// <summary>
    /// Signal to fill the ID column
    /// </summary>
    public SignalId IdColumnSignal;

    /// <summary>
    /// Maximum length of column for ID column (only used when creating/altering the table)
    /// </summary>
    public int IdColumnSize;

    /// <summary>
    /// Whether to use Signal name or technological string for value column
    /// </summary>
    public DBValueColumnName ValueColumnName;

    /// <summary>
    /// If ValueColumnName is technological string, this string is used
    /// </summary>
    public string ValueColumnText;

    /// <summary>
    /// Maximum length of column for value column (only used when creating/altering the table)
    /// </summary>
    public int ValueColumnSize;

    /// <summary>
    /// Add utc+local time to the value (column name DataTime) - required for some DB stuff
    /// </summary>
    public bool AddLocalTime;

    /// <summary>
    /// constructor
    /// Make sure to initialize all variables, even if the default 
    /// values are 0 and false
    /// </summary>
    /// <param name="name"></param>
    internal DBTimeProfile(string name)
      : base(name, ProfileType.DBTime, false)
    {
      // A time-based profile always writes with absolute timing and no filtering unless a loaded
      // file sets FilterMode.
      TimeBased = true;
      TimeMode = TimingMode.Absolute;
      FilterMode = FilteringMode.None;

      // Every field gets an explicit default, because LoadPropertiesFromXml passes the current
      // value as the fallback for each missing element.
      IdColumnValue = DBIdColumnValue.None;
      IdColumnText = "ID";
      IdColumnSignal = SignalId.Unassigned;
      oldIdColumnTechnoRef = null;
      IdColumnSize = 16;

      ValueColumnName = DBValueColumnName.SignalName;
      ValueColumnText = "I_VALUE";
      ValueColumnSize = 128;

      AddLocalTime = false;
    }

    /// <summary>
    /// Save profile to XML, use helper classes as much as possible
    /// </summary>
    /// <param name="xmlOut"></param>
    protected override void SavePropertiesToXml(XmlWriter xmlOut)
    {
      // always use XmlHelper! 
      // It makes care of RegionalSettings on different platforms
      // adding an element will crash if the element value is null !!!!

      // FilteringMode
      XmlHelper.AddElement(xmlOut, "FilterMode", (int)FilterMode);

      // Enums are written as their int values, so reordering DBIdColumnValue or DBValueColumnName
      // would change the meaning of existing files.
      XmlHelper.AddElement(xmlOut, "IdColumnValue", (int)IdColumnValue);
      // IdColumnText must not be null here, since adding an element with a null value fails.
      XmlHelper.AddElement(xmlOut, "IdColumnText", IdColumnText);
      XmlHelper.AddElement(xmlOut, "IdColumnSignal", IdColumnSignal);
      XmlHelper.AddElement(xmlOut, "IdColumnSize", IdColumnSize);

      XmlHelper.AddElement(xmlOut, "ValueColumnName", (int)ValueColumnName);
      // ValueColumnText must not be null here, for the same reason as IdColumnText.
      XmlHelper.AddElement(xmlOut, "ValueColumnText", ValueColumnText);
      XmlHelper.AddElement(xmlOut, "ValueColumnSize", ValueColumnSize);

      XmlHelper.AddElement(xmlOut, "AddLocalTime", AddLocalTime);
    }

    /// <summary>
    /// Load profile from XML.
    /// Use helper classes as much as possible.
    /// </summary>
    /// <param name="profileNode"></param>
    /// <param name="version"></param>
    protected override void LoadPropertiesFromXml(XmlNode profileNode, int version)
    {
      // Each element falls back to the current field value, so a file lacking an element keeps the
      // constructor default.
      FilterMode = (FilteringMode)XmlHelper.LoadElementInt(profileNode, "FilterMode", (int)FilterMode);

      IdColumnValue = (DBIdColumnValue)XmlHelper.LoadElementInt(profileNode, "IdColumnValue", (int)IdColumnValue);
      IdColumnText = XmlHelper.LoadElementString(profileNode, "IdColumnText", IdColumnText);
      // Older files carry IdColumnTechnoRef instead of IdColumnSignal; in that case IdColumnSignal
      // keeps its default until ConvertTechnostrings resolves the stored reference.
      if (profileNode["IdColumnTechnoRef"] != null)
        oldIdColumnTechnoRef = XmlHelper.LoadElementString(profileNode, "IdColumnTechnoRef", oldIdColumnTechnoRef);
      else
        IdColumnSignal = XmlHelper.LoadElementSignalId(profileNode, "IdColumnSignal", IdColumnSignal);
      IdColumnSize = XmlHelper.LoadElementInt(profileNode, "IdColumnSize", IdColumnSize);

      ValueColumnName = (DBValueColumnName)XmlHelper.LoadElementInt(profileNode, "ValueColumnName", (int)ValueColumnName);
      ValueColumnText = XmlHelper.LoadElementString(profileNode, "ValueColumnText", ValueColumnText);
      ValueColumnSize = XmlHelper.LoadElementInt(profileNode, "ValueColumnSize", ValueColumnSize);

      AddLocalTime = XmlHelper.LoadElementBool(profileNode, "AddLocalTime", AddLocalTime);
    }

    /// <summary>
    /// Convert selected signalids according to a converter function (please only convert if oldId and newId are not the same)
    /// </summary>
    /// <param name="convert">convert function</param>
    public override void ConvertTechnostrings(ConvertTechnostringFunc convert)
    {
      // Only a profile loaded from an older file has a pending reference; otherwise this method
      // does nothing.
      if (oldIdColumnTechnoRef != null)
      {
        // Converts a single string and takes the first result, so the converter must return at
        // least one entry for one input.
        IdColumnSignal = convert(IEnumerableExt.ToEnumerable(oldIdColumnTechnoRef), false)[0];
        // Cleared so that a second call does not overwrite IdColumnSignal again.
        oldIdColumnTechnoRef = null;
      }
    }

    /// <summary>
    /// checks for equality of properties that are unique for the profile type
    /// </summary>
    /// <param name="prof"></param>
    /// <returns></returns>
    protected override bool ArePropertiesTheSame(Profile prof)
    {
      // Assumes the caller has already matched the profile type; a profile of another type yields
      // null here and fails on the first comparison.
      DBTimeProfile profile = prof as DBTimeProfile;

      if (this.FilterMode != profile.FilterMode) return false;
      if (this.IdColumnValue != profile.IdColumnValue) return false;
      // String comparison is by value and case-sensitive.
      if (this.IdColumnText != profile.IdColumnText) return false;
      if (this.IdColumnSignal != profile.IdColumnSignal) return false;
      if (this.IdColumnSize != profile.IdColumnSize) return false;
      if (this.ValueColumnName != profile.ValueColumnName) return false;
      if (this.ValueColumnText != profile.ValueColumnText) return false;
      if (this.ValueColumnSize != profile.ValueColumnSize) return false;
      if (this.AddLocalTime != profile.AddLocalTime) return false;

      return true;
    }
  }
}
