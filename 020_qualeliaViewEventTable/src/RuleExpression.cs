/*
 * Holds one match rule that compares a single field of EventReaderData with a string value, and
 * gives it localized display text and XML persistence. AppliesTo chooses the field by RuleField,
 * and the Custom case looks the field up by FieldName. Because it is a struct, assignment copies
 * it, so changes to a copy do not reach the original.
 */
using qualelia.HD.Common;

using qualelia.View.Utility;
using System;
using System.Xml;
using qualelia.View.EventTable.Properties;

namespace qualelia.View.EventTable
{
  internal struct RuleExpression
  {
    public string Value;
    public RuleField Field;

    public string SignalId;
    public string FieldName;

    /// <summary>
    /// A null value is stored as empty, so comparisons and XML output never see null; SignalId and
    /// FieldName start empty.
    /// </summary>
    public RuleExpression(RuleField field, string value)
    {
      Field = field;
      Value = value ?? string.Empty;
      SignalId = string.Empty;
      FieldName = string.Empty;
    }

    /// <summary>
    /// A text result is compared exactly with Value. Otherwise, a non-NaN number is compared with
    /// Value parsed in the current culture, and an unparsable Value gives false. The byte output is
    /// not consulted, and a field with neither text nor number gives false.
    /// </summary>
    private bool TestCustomField(EventReaderData data)
    {
      float numValue;
      string textValue;
      byte[] data2;

      bool result = false;
      data.GetFieldValue(FieldName, out textValue, out numValue, out data2);
      if (textValue != null)
        result = textValue == Value;
      else if (!Single.IsNaN(numValue))
      {
        float numVal = 0;
        if (Single.TryParse(Value, out numVal))
          result = numValue == numVal;
      }
      return result;
    }

    /// <summary>
    /// Comparisons are exact and case-sensitive, and Priority is compared through its ToString. For
    /// Trigger and Ack, "0" stands for trigger-in and acknowledged: Value "0" matches an
    /// acknowledged event, and any other value matches an unacknowledged one. A field without a
    /// case gives false.
    /// </summary>
    public bool AppliesTo(EventReaderData data)
    {
      bool result = false;
      switch (Field)
      {
        case RuleField.Event:
          result = data.Text.Name == Value;
          break;
        case RuleField.Store:
          result = data.Store == Value;
          break;
        case RuleField.Folder:
          result = data.Folder == Value;
          break;
        case RuleField.Comment1:
          result = data.Text.Comment1 == Value;
          break;
        case RuleField.Comment2:
          result = data.Text.Comment2 == Value;
          break;
        case RuleField.Priority:
          result = data.Priority.ToString() == Value;
          break;
        case RuleField.Trigger:
          result = data.TriggerIn == (Value == "0");
          break;
        case RuleField.Ack:
          result = data.Ack ? 1 == (Value == "0" ? 1 : 0) : 0 == (Value == "0" ? 1 : 0);
          break;
        case RuleField.Custom:
          result = TestCustomField(data);
          break;
      }
      return result;
    }

    /// <summary>
    /// Produces "[label] = value". Custom uses FieldName as its label, and Trigger and Ack
    /// translate "0" the same way AppliesTo does.
    /// </summary>
    public override string ToString()
    {
      string result = string.Empty;
      switch (Field)
      {
        case RuleField.Event:
          result = string.Format("[{0}] = {1}", Resources.Event, Value);
          break;
        case RuleField.Store:
          result = string.Format("[{0}] = {1}", Resources.Store, Value);
          break;
        case RuleField.Folder:
          result = string.Format("[{0}] = {1}", Resources.Folder, Value);
          break;
        case RuleField.Comment1:
          result = string.Format("[{0}] = {1}", Resources.Comment1, Value);
          break;
        case RuleField.Comment2:
          result = string.Format("[{0}] = {1}", Resources.Comment2, Value);
          break;
        case RuleField.Priority:
          result = string.Format("[{0}] = {1}", Resources.Priority, Value);
          break;
        case RuleField.Custom:
          result = string.Format("[{0}] = {1}", FieldName, Value);
          break;
        case RuleField.Trigger:
          result = string.Format("[{0}] = {1}", Resources.Trigger, Value == "0" ? Resources.TriggerIn : Resources.TriggerOut);
          break;
        case RuleField.Ack:
          result = string.Format("[{0}] = {1}", Resources.Acknowledged, Value == "0" ? Resources.True : Resources.False);
          break;
      }
      return result;
    }

    /// <summary>
    /// outerTag wraps the fields in an Expression element. Field is written as an integer, so
    /// renumbering RuleField changes the meaning of saved rules; an empty FieldName or SignalId is
    /// left out.
    /// </summary>
    public void SaveToXml(XmlTextWriter xmlOut, bool outerTag)
    {
      if (outerTag)
        xmlOut.WriteStartElement("Expression");

      XmlHelper.AddElement(xmlOut, "Value", Value);
      XmlHelper.AddElement(xmlOut, "Field", (int)Field);
      if (!String.IsNullOrEmpty(FieldName))
        XmlHelper.AddElement(xmlOut, "Custom", FieldName);
      if (!String.IsNullOrEmpty(SignalId))
        XmlHelper.AddElement(xmlOut, "CustomId", SignalId);

      if (outerTag)
        xmlOut.WriteEndElement();
    }

    /// <summary>
    /// A missing node yields a Custom rule with an empty value. Value and Field are read with the
    /// constructor's values passed as fallbacks, and an absent Custom or CustomId element leaves
    /// FieldName or SignalId empty.
    /// </summary>
    public static RuleExpression LoadFromXml(XmlNode xmlIn, bool outerTag)
    {
      if (outerTag)
        xmlIn = xmlIn["Expression"];

      RuleExpression result = new RuleExpression(RuleField.Custom, string.Empty);

      if (xmlIn == null)
        return result;

      result.Value = XmlHelper.LoadElementString(xmlIn, "Value", result.Value);
      result.Field = (RuleField)XmlHelper.LoadElementInt(xmlIn, "Field", (int)result.Field);

      XmlNode node = xmlIn["Custom"];
      if (node != null)
        result.FieldName = node.InnerText;

      node = xmlIn["CustomId"];
      if (node != null)
        result.SignalId = node.InnerText;

      return result;
    }
  }
}
