/*
 * Describes a shift-register source: the techno string it reads, the signals that trigger and
 * reset it, and its depth (8 by default). IsEqual compares all four values. SaveToXml and
 * LoadFromXml write and read them as children of a ShiftRegisterTechno element under the given
 * node, with signals stored as SignalId text and read back through SignalId.Parse.
 */
using System;
using qualelia.Utility;
using System.Xml;

namespace qualelia.IoConfiguration
{
  [Serializable]
  public class CShiftRegisterTechnoConfig
  {
    public string SourceTechnostring;
    public SignalId TriggerSignal;
    public SignalId ResetSignal;
    public int Depth;

    public CShiftRegisterTechnoConfig()
    {
      SourceTechnostring = "";
      TriggerSignal = SignalId.Unassigned;
      ResetSignal = SignalId.Unassigned;
      Depth = 8;
    }

    /// <summary>
    /// Compares field by field. The argument's fields are read without a null check, so it must not
    /// be null.
    /// </summary>
    public bool IsEqual(CShiftRegisterTechnoConfig settings)
    {
      if (SourceTechnostring != settings.SourceTechnostring)
        return false;
      if (TriggerSignal != settings.TriggerSignal)
        return false;
      if (ResetSignal != settings.ResetSignal)
        return false;
      if (Depth != settings.Depth)
        return false;

      return true;
    }

    /// <summary>
    /// A new ShiftRegisterTechno element is appended on every call, so saving twice under one node
    /// leaves two elements, and LoadFromXml reads only the first of them.
    /// </summary>
    public void SaveToXml(XmlElement itfNode)
    {
      XmlDocument xmlDocument = itfNode.OwnerDocument;
      XmlElement eff = xmlDocument.CreateElement("ShiftRegisterTechno");
      itfNode.AppendChild(eff);

      XmlHelper.AddElement(eff, "SourceTechnostring", SourceTechnostring);
      XmlHelper.AddElement(eff, "TriggerSignal", TriggerSignal.ToString());
      XmlHelper.AddElement(eff, "ResetSignal", ResetSignal.ToString());
      XmlHelper.AddElement(eff, "Depth", Depth);
    }

    public void LoadFromXml(System.Xml.XmlElement itfNode)
    {
      // If the element is missing, all values stay as they are; each missing child likewise falls
      // back to the current value, which is passed as the default.
      XmlElement eff = itfNode.SelectSingleNode("ShiftRegisterTechno") as XmlElement;
      if (eff == null)
        return;

      SourceTechnostring = XmlHelper.LoadElementString(eff, "SourceTechnostring", SourceTechnostring);
      TriggerSignal = SignalId.Parse(XmlHelper.LoadElementString(eff, "TriggerSignal", TriggerSignal.ToString()));
      ResetSignal = SignalId.Parse(XmlHelper.LoadElementString(eff, "ResetSignal", ResetSignal.ToString()));
      Depth = XmlHelper.LoadElementInt(eff, "Depth", Depth);
    }

  }
}
