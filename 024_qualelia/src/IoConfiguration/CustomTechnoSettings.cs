/*
 * Holds the ordered list of CustomTechnoField entries that make up a custom techno string, kept
 * untyped in an ArrayList. IsEqual compares two lists entry by entry, in order. SaveToXml writes
 * each field as a Field element under a new CustomTechnoSettings element, and LoadFromXml appends
 * the fields it reads back, accepting Field elements that carry only a Format.UseAsCharacter flag
 * instead of Format.FormatType.
 */
using System;
using System.Text;
using System.Collections;
using qualelia.Utility;
using System.Xml;

namespace qualelia.IoConfiguration
{
  [Serializable]
  public class CustomTechnoSettings
  {
    /// <summary>
    /// Each element must be a CustomTechnoField, because IsEqual and SaveToXml cast every entry and
    /// would throw InvalidCastException on anything else.
    /// </summary>
    public ArrayList TechnoFields;

    public CustomTechnoSettings()
    {
      TechnoFields = new ArrayList();
    }

    /// <summary>
    /// Order matters, so the same fields in another order compare unequal. Beyond type, length and
    /// source, format details count only where they set the output: the format string for Number
    /// and the swap mode for String. Ascii, Binary and Hex fields compare no further format
    /// details.
    /// </summary>
    public bool IsEqual(CustomTechnoSettings settings)
    {
      if (this.TechnoFields.Count != settings.TechnoFields.Count)
        return false;

      for(int i = 0; i < TechnoFields.Count; i++)
      {
        CustomTechnoField myfield = (CustomTechnoField) TechnoFields[i];
        CustomTechnoField setfield = (CustomTechnoField) settings.TechnoFields[i];

        if (myfield.Type != setfield.Type)
          return false;
        if (myfield.Length != setfield.Length)
          return false;
        // Source yields only the value that matches Type, so hidden text or section values behind
        // a Signal field are not compared.
        if (myfield.Source != setfield.Source)
          return false;

        if (myfield.Format.FormatType != setfield.Format.FormatType)
          return false;

        if (myfield.Format.FormatType == CustomTechnoFormatType.Number)
        {
          if (myfield.Format.FormatString != setfield.Format.FormatString)
            return false;
        }

        if (myfield.Format.FormatType == CustomTechnoFormatType.String )
        {
          if(myfield.Format.SwapMode != setfield.Format.SwapMode)
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// The signal, section and text values are all written whatever the Type, so all three survive
    /// a round trip. Format.UseAsCharacter is written next to FormatType, and LoadFromXml falls
    /// back to it when FormatType is absent. Each call appends another CustomTechnoSettings
    /// element.
    /// </summary>
    public void SaveToXml(XmlElement itfNode)
    {
      XmlDocument xmlDocument = itfNode.OwnerDocument;
      XmlElement eff = xmlDocument.CreateElement("CustomTechnoSettings");
      itfNode.AppendChild(eff);

      foreach (CustomTechnoField field in TechnoFields)
      {
        XmlElement el = xmlDocument.CreateElement("Field");
        eff.AppendChild(el);
        XmlHelper.AddElement(el, "Type", (int)field.Type);
        XmlHelper.AddElement(el, "Signal", field.signal.ToString());
        XmlHelper.AddElement(el, "TechnoSection", field.technoSection);
        XmlHelper.AddElement(el, "Text", field.text);
        XmlHelper.AddElement(el, "Format.NrDigits", field.Format.NrDigits);
        XmlHelper.AddElement(el, "Format.NrDecimals", field.Format.NrDecimals);
        XmlHelper.AddElement(el, "Format.PlusSign", (int)field.Format.PlusSign);
        XmlHelper.AddElement(el, "Format.UseAsCharacter", field.Format.FormatType == CustomTechnoFormatType.Ascii);
        XmlHelper.AddElement(el, "Format.FormatType", (int)field.Format.FormatType);
        XmlHelper.AddElement(el, "Format.SwapMode", field.Format.SwapMode);
        XmlHelper.AddElement(el, "Length", field.Length);
      }
    }

    /// <summary>
    /// Fields are appended to the current list instead of replacing it, so loading into a non-empty
    /// instance keeps the entries already there.
    /// </summary>
    public void LoadFromXml(System.Xml.XmlElement itfNode)
    {
      XmlElement eff = itfNode.SelectSingleNode("CustomTechnoSettings") as XmlElement;
      if (eff == null)
        return;

      foreach (XmlElement el in eff.GetElementsByTagName("Field"))
      {
        CustomTechnoField field = new CustomTechnoField();
        // Each value falls back to the freshly constructed field's value when its element is
        // absent.
        field.Type = (CustomTechnoType)XmlHelper.LoadElementInt(el, "Type", (int)field.Type);
        field.signal = SignalId.Parse(XmlHelper.LoadElementString(el, "Signal", field.signal.ToString()));
        field.technoSection = XmlHelper.LoadElementString(el, "TechnoSection", field.technoSection);
        field.text = XmlHelper.LoadElementString(el, "Text", field.text);
        // Going through the setters clamps the values (at least 1 digit, at least 0 decimals) and
        // rebuilds the format string.
        field.Format.NrDigits = XmlHelper.LoadElementInt(el, "Format.NrDigits", field.Format.NrDigits);
        field.Format.NrDecimals = XmlHelper.LoadElementInt(el, "Format.NrDecimals", field.Format.NrDecimals);
        field.Format.PlusSign = (CustomTechnoPlusSign)XmlHelper.LoadElementInt(el, "Format.PlusSign", (int)field.Format.PlusSign);
        // The indexer gives null when no such child element exists. The bool flag then picks only
        // between Ascii and Number, so no String field comes from that path.
        if (el["Format.FormatType"] != null)
          field.Format.FormatType = (CustomTechnoFormatType)XmlHelper.LoadElementInt(el, "Format.FormatType", (int)field.Format.FormatType);
        else
          field.Format.FormatType = XmlHelper.LoadElementBool(el, "Format.UseAsCharacter", false) ? CustomTechnoFormatType.Ascii : CustomTechnoFormatType.Number;
        field.Format.SwapMode = XmlHelper.LoadElementInt(el, "Format.SwapMode", field.Format.SwapMode);
        // The Length setter raises values below 1 to 1.
        field.Length = XmlHelper.LoadElementInt(el, "Length", field.Length);
        TechnoFields.Add(field);
      }
    }

  }
}
