/*
 * Lookup-table profile holding a default text and a list of rows with a numeric key, a text key
 * and a text value, plus the LookupKeyIsText setting. UpdateValues resizes the row list. The XML
 * pair writes each row as a "Value" child element with attributes and reads the rows back after
 * the base profile data and the two settings.
 */
namespace cytaRio.Shared
{
  using System.Collections.Generic;
  using System.Reflection;
  using System.Xml;

  using qualelia.Utility;

  [Obfuscation]
  public class LookupValue
  {
    #region Public Fields
    /// <summary>
    /// if the input value is between this value and the next one, the resulting value
    /// of this lookup will be used
    /// </summary>
    public double NumericKey;

    public string TextKey;

    public string TextValue;

    /// <summary>
    /// New rows start with key 0 and empty texts. The loader falls back to these same defaults for
    /// missing attributes.
    /// </summary>
    public LookupValue()
    {
      this.NumericKey = 0;
      this.TextKey = string.Empty;
      this.TextValue = string.Empty;
    }
    #endregion
  }
  
  public class LookupTableProfile : ProfileBase
  {
    public LookupTableProfile()
      : base(ProfileBaseType.LookupTable)
    {
      this.DefaultValue = string.Empty;
      this.LookupValues = new List<LookupValue>();
      this.LookupKeyIsText = false;
    }

    #region profile settings
    public string DefaultValue { get; set; }

    public bool LookupKeyIsText { get; set; }


    #endregion

    public List<LookupValue> LookupValues;

    /// <summary>
    /// Removes rows from the end or appends blank rows until the count matches. With 5 rows,
    /// nrValues 3 drops the last two and nrValues 7 adds two blank rows.
    /// </summary>
    public void UpdateValues(int nrValues)
    {
      while (this.LookupValues.Count > nrValues)
      {
        this.LookupValues.RemoveAt(this.LookupValues.Count - 1);
      }
      while (this.LookupValues.Count < nrValues)
      {
        this.LookupValues.Add(new LookupValue());
      }
    }

    public override string ToString()
    {
      // A null name prints as an empty string. Any other name is trimmed.
      return (Name == null ? "" : Name.Trim());
    }

    #region Xml
    public override XmlElement SaveToXml(XmlDocument doc, bool bHash)
    {
      XmlElement root = base.SaveToXml(doc, bHash);


      XmlHelper.AddElement(root, "DefaultValue", this.DefaultValue);
      XmlHelper.AddElement(root, "LookupKeyIsText", this.LookupKeyIsText);

      foreach (LookupValue v in LookupValues)
      {
        XmlNode node = doc.CreateElement("Value");
        root.AppendChild(node);
        // Attributes that equal the defaults are left out of the XML. Loading restores them from
        // the same defaults, so a row with key 0 still reads back the same.
        if (!string.IsNullOrEmpty(v.TextKey))
        {
          XmlHelper.WriteAttribute(node, "TextKey", v.TextKey);
        }
        if (v.NumericKey != 0d)
        {
          XmlHelper.WriteAttribute(node, "NumericKey", v.NumericKey);
        }
        if (!string.IsNullOrEmpty(v.TextValue))
        {
          XmlHelper.WriteAttribute(node, "TextValue", v.TextValue);
        }
      }

      return root;
    }

    /// <summary>
    /// loads the profile from an xml node.
    /// </summary>
    /// <param name="profileNode">The node which should get loaded.</param>
    public override void LoadFromXml(XmlNode profileNode, bool bCreateNewInternalId)
    {
      base.LoadFromXml(profileNode, bCreateNewInternalId);
      DefaultValue = XmlHelper.LoadElementString(profileNode, "DefaultValue", this.DefaultValue);
      LookupKeyIsText = XmlHelper.LoadElementBool(profileNode, "LookupKeyIsText", this.LookupKeyIsText);

      // Only direct children named "Value" become rows, in document order. They are appended to
      // whatever LookupValues already holds.
      foreach (XmlNode child in profileNode.ChildNodes)
      {
        if (child.Name != "Value")
        {
          continue;
        }

        LookupValue lut = new LookupValue();
        lut.TextKey = XmlHelper.LoadAttributeString(child, "TextKey", lut.TextKey);
        lut.NumericKey = XmlHelper.LoadAttributeDouble(child, "NumericKey", lut.NumericKey);
        lut.TextValue = XmlHelper.LoadAttributeString(child, "TextValue", lut.TextValue);
        this.LookupValues.Add(lut);
      }
    }

    #endregion

    /// <summary>
    /// Supplies a new LookupTableProfile with an empty row list and default settings.
    /// </summary>
    protected override ProfileBase CreateNewProfile()
    {
      return new LookupTableProfile();
    }
  }
}
