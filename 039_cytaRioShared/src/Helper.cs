/*
 * Two generic holders that each carry either an enum member or one other value: a string for
 * EnumOrString, a nullable double for EnumOrDouble. A null in the other value means the holder is
 * in enum mode. Both print themselves, copy and compare field by field, and write to XML as a
 * named element with either an "enumInt" child holding the integer or a child holding the other
 * value. Loading reverses this, and a non-negative enumInt selects enum mode. Small static helpers
 * read and write the child elements.
 */
namespace cytaRio.Shared
{
  using System;
  using System.Xml;
  using System.Xml.Serialization;

  // by this class only a string value or one of EnumType is available
  [Serializable]
  public class EnumOrString<EnumType>
  {
    /// <summary>
    /// Only meaningful while stringValue is null.
    /// </summary>
    protected EnumType enumValue;

    protected string stringValue;

    public EnumOrString()
    {
      stringValue = null;
      // Takes the first entry Enum.GetValues returns as the starting value. An enum with no
      // members keeps the type default.
      Array values = Enum.GetValues(typeof (EnumType));
      if (values.Length > 0)
      {
        enumValue = (EnumType) values.GetValue(0);
      }
    }

    public EnumOrString(string stringValue)
    {
      // enumValue keeps its type default, and that value is used again if the string is later set
      // to null.
      this.stringValue = stringValue;
    }
    
    public EnumOrString(EnumType enumValue)
    {
      this.enumValue = enumValue;
      stringValue = null;
    }

    #region Properties

    public string StringValue
    {
      get { return stringValue; }
      set { stringValue = value; }
    }
    
    public bool IsStringValue
    {
      get { return (stringValue != null); }
    }

    public bool IsEnumValue
    {
      get { return (stringValue == null); }
    }

    public EnumType EnumValue
    {
      get { return enumValue; }
      // Setting this does not clear stringValue, so an instance in string mode stays in string
      // mode.
      set { enumValue = value; }
    }

    public string EnumString 
    {
      // Reads the same field as StringValue, so it is null in enum mode.
      get {return stringValue;}
    }

    #endregion

    #region utilities

    public override string ToString()
    {
      if (stringValue != null)
      {
        return stringValue;
      }
      else
      {
        // The conversion of the enum to text is left to EnumUtilityShared.
        return EnumUtilityShared.GetStringByEnum(enumValue as Enum);
      }
    }

    public EnumOrString<EnumType> Clone()
    {
      // Both fields are copied, so the clone keeps the same mode and also the hidden enum value of
      // a string-mode instance.
      return new EnumOrString<EnumType>
      {
        StringValue = StringValue,
        EnumValue = EnumValue
      };
    }

    public bool EqualsNotOverride(Object other)
    {
      EnumOrString<EnumType> e = (EnumOrString<EnumType>)other;
      if (e == null)
      {
        return false;
      }
      // Strings compare by value here. Two enum-mode instances both have null and pass this test,
      // so their enum values decide the result.
      if (e.StringValue != StringValue)
      {
        return false;
      }
      return e.EnumValue.Equals(EnumValue);
    }

    #endregion // utilities
    
    #region xml

    public virtual XmlElement SaveToXml(XmlDocument pDoc, string name)
    {
      XmlElement m_pSignal = pDoc.CreateElement(name);

      if (stringValue != null)
      {
        AddElement(m_pSignal, "string", stringValue);
      }
      else
      {
        // The double cast unboxes the enum as int, which works only for enums whose underlying
        // type is int.
        AddElement(m_pSignal, "enumInt", (int)(object)enumValue);
      }
      return m_pSignal;
    }

    public virtual void LoadFromXml(XmlNode node, string name)
    {
      XmlNode m_nCurrent;

      // If there is no child with this name, the object keeps its current state.
      m_nCurrent = node.SelectSingleNode("child::" + name);
      if (m_nCurrent != null)
      {
        // -1 is the default when enumInt is missing or not a number. Any negative result switches
        // to string mode.
        int nType = LoadElementInt(m_nCurrent, "enumInt", -1);
        if (nType >= 0)
        {
          enumValue = (EnumType)(object)nType;
          stringValue = null;
        }
        else
        {
          // If neither child is present, the value becomes an empty string and the holder is still
          // in string mode.
          stringValue = LoadElementString(m_nCurrent, "string", "");
        }
      }
    }
    
    private static XmlNode AddElement(XmlNode pParent, string name, string val)
    {
      // create the element
      XmlElement pEle = pParent.OwnerDocument.CreateElement(name);

      // put in value, if specified
      pEle.InnerText = val;

      // append it to the parent
      pParent.AppendChild(pEle);
      return pEle;
    }

    public static XmlNode AddElement(XmlNode pParent, string name, int val)
    {
      return AddElement(pParent, name, val.ToString());
    }
    
    public static int LoadElementInt(XmlNode pParent, string name)
    {
        return LoadElementInt(pParent, name, 0);
    }

    public static int LoadElementInt(XmlNode pParent, string name, int defaultValue)
    {
      int nValue = defaultValue;

      // get the child node
      XmlNode pNode = pParent[name];
      if (pNode != null)
      {
        // Unparsable text falls back to the default, because TryParse would otherwise leave 0 in
        // nValue.
        if (!Int32.TryParse(pNode.InnerText, out nValue))
          nValue = defaultValue;
      }

      return nValue;
    }
    
    public static string LoadElementString(XmlNode pParent, string name)
    {
      return LoadElementString(pParent, name, string.Empty);
    }

    public static string LoadElementString(XmlNode pParent, string name, string defaultValue)
    {
      string val = defaultValue;

      // get the child node
      XmlNode pNode = pParent[name];
      // An element that is present but empty gives an empty string, not the default.
      if (pNode != null)
        val = pNode.InnerText;

      return val;
    }
    
    #endregion
  }

  [Serializable]
  public class EnumOrDouble<EnumType>
  {
    protected EnumType enumValue;

    /// <summary>
    /// null means enum mode. A NaN is never stored, because both the setter and the loader turn NaN
    /// into null.
    /// </summary>
    protected double? doubleValue;

    public EnumOrDouble()
    {
      doubleValue = null;
      Array values = Enum.GetValues(typeof (EnumType));
      if (values.Length > 0)
      {
        enumValue = (EnumType) values.GetValue(0);
      }
    }

    public EnumOrDouble(double doubleValue)
    {
      // enumValue stays at its type default.
      this.doubleValue = doubleValue;
    }

    public EnumOrDouble(EnumType enumValue)
    {
      this.enumValue = enumValue;
      doubleValue = null;
    }


    #region Properties

    public bool IsDoubleValue
    {
      get { return doubleValue.HasValue; }
    }

    public bool IsEnumValue
    {
      get { return !doubleValue.HasValue; }
    }

    public EnumType EnumValue
    {
      get { return enumValue; }
      set
      {
        // Setting an enum value switches to enum mode by dropping any double.
        enumValue = value;
        doubleValue = null;
      }
    }

    public double DoubleValue
    {
      get
      {
        if (!doubleValue.HasValue)
        {
          // NaN tells callers that read the double that the holder is in enum mode. For example,
          // an instance built from an enum returns NaN here.
          return double.NaN;
        }
        return doubleValue.Value;
      }
      set
      {
        if (double.IsNaN(value))
        {
          doubleValue = null;  
        }
        else
        {
          doubleValue = value;
        }
      }
    }
    #endregion

    #region utilities

    public override string ToString()
    {
      if (doubleValue.HasValue)
      {
        return doubleValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
      }
      else
      {
        return EnumUtilityShared.GetStringByEnum(enumValue as Enum);
      }
    }

    public EnumOrDouble<EnumType> Clone()
    {
      // The object initializer sets the protected fields directly, so a null double is copied as
      // null and does not pass through the NaN handling of the setter.
      return new EnumOrDouble<EnumType>
      {
        doubleValue = doubleValue,
        enumValue = EnumValue
      };
    }

    public bool EqualsNotOverride(Object other)
    {
      EnumOrDouble<EnumType> e = (EnumOrDouble<EnumType>)other;
      if (e == null)
      {
        return false;
      }
      // Compares the nullable field, so two enum values (both without a double) compare equal here.
      if (e.doubleValue != doubleValue)
      {
        return false;
      }
      return e.EnumValue.Equals(EnumValue);
    }

    #endregion // utilities
    
    #region xml

    public virtual XmlElement SaveToXml(XmlDocument pDoc, string name)
    {
      XmlElement root = pDoc.CreateElement(name);

      if (doubleValue != null)
      {
        // "G17" writes enough digits to read back the exact same double. For example, 0.1 is
        // written as 0.10000000000000001.
        AddElement(root, "double", doubleValue.Value.ToString("G17", System.Globalization.CultureInfo.InvariantCulture));
      }
      else
      {
        AddElement(root, "enumInt", (int)(object)enumValue);
      }
      return root;
    }

    public virtual void LoadFromXml(XmlNode node, string name, double defaultValue)
    {
      XmlNode m_nCurrent;

      m_nCurrent = node.SelectSingleNode("child::" + name);
      if (m_nCurrent != null)
      {
        int nType = LoadElementInt(m_nCurrent, "enumInt", -1);
        if (nType >= 0)
        {
          enumValue = (EnumType) (Object)nType;
          doubleValue = null;
        }
        else
        {
          // An unreadable double takes defaultValue. A NaN default, or the text "NaN", then puts
          // the holder into enum mode.
          doubleValue = LoadElementDouble(m_nCurrent, "double", defaultValue);
          if (double.IsNaN(doubleValue.Value))
          {
            doubleValue = null;
          }
        }
      }
    }

    public virtual void LoadFromXml(XmlNode node, string name)
    {
      // This overload uses 0.0 for unreadable doubles.
      LoadFromXml(node, name, 0.0);
    }

    private static XmlNode AddElement(XmlNode pParent, string name, string val)
    {
      // create the element
      XmlElement pEle = pParent.OwnerDocument.CreateElement(name);

      // put in value, if specified
      pEle.InnerText = val;

      // append it to the parent
      pParent.AppendChild(pEle);
      return pEle;
    }

    public static XmlNode AddElement(XmlNode pParent, string name, int val)
    {
      return AddElement(pParent, name, val.ToString());
    }

    public static int LoadElementInt(XmlNode pParent, string name)
    {
      return LoadElementInt(pParent, name, 0);
    }

    public static int LoadElementInt(XmlNode pParent, string name, int defaultValue)
    {
      int nValue = defaultValue;

      // get the child node
      XmlNode pNode = pParent[name];
      if (pNode != null)
      {
        if (!Int32.TryParse(pNode.InnerText, out nValue))
          nValue = defaultValue;
      }

      return nValue;
    }

    public static string LoadElementString(XmlNode pParent, string name, string defaultValue)
    {
      string val = defaultValue;

      // get the child node
      XmlNode pNode = pParent[name];
      if (pNode != null)
        val = pNode.InnerText;

      return val;
    }

    public static double LoadElementDouble(XmlNode pParent, string name, double defaultValue)
    {
      double val;
      XmlNode pNode = pParent[name];
      // The Float style with invariant culture accepts a point and an exponent but no thousands
      // separator. So "1,5" fails to parse and yields defaultValue.
      if ((pNode.InnerText == null) || 
        (!Double.TryParse(pNode.InnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out val)))
      {
        val = defaultValue;
      }
      return val;
    }

    #endregion
  }

}
