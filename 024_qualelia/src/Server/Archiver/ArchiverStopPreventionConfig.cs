/*
 * Holds an optional lock signal and warning text for the archiver, read from and written to a
 * StopPreventionConfig XML element. The setting counts as enabled only when a lock signal is
 * assigned. IsSame treats any two disabled configurations as equal.
 */
using System.Xml;
using qualelia.IoConfiguration;
using qualelia.Utility;

namespace qualelia.Server.Archiver
{
    public class ArchiverStopPreventionConfig
    {
        public SignalId LockSignal;
        public string WarningText;

        public ArchiverStopPreventionConfig()
        {
            LockSignal = SignalId.Unassigned;
            WarningText = "";
        }
          /// <summary>
          /// SignalId.Unassigned, the constructor default, means the feature is off.
          /// </summary>
          public bool Enabled { get { return LockSignal != SignalId.Unassigned; } }

        public void LoadFromXml(XmlNode parentNode)
        {
            var stopNode = parentNode.SelectSingleNode("StopPreventionConfig");
            // A missing element leaves the current values, so a fresh instance stays disabled with
            // empty text.
            if (stopNode == null) return;
            
            LockSignal = stopNode.LoadElementSignalId("LockSignal", LockSignal);
            WarningText = stopNode.LoadElementString("WarningText", WarningText);           
        }

        public void SaveToXml(XmlWriter xmlOut)
        {
            xmlOut.WriteStartElement("StopPreventionConfig");

            xmlOut.AddElement("LockSignal", LockSignal);
            xmlOut.AddElement("WarningText", WarningText);

            xmlOut.WriteEndElement();
            
        }

        public bool IsSame(ArchiverStopPreventionConfig other)
        {
            if (Enabled != other.Enabled)
                return false;
            // Fields are compared only when enabled, so two disabled configurations with different
            // warning texts still count as the same.
            if (Enabled)
            {
                if (LockSignal != other.LockSignal)
                    return false;

                if (WarningText != other.WarningText)
                    return false;               
            }
            return true;
        }
    }
}
