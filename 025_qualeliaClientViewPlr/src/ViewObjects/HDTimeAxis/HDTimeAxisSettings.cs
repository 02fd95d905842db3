/*
 * Holds the persisted options of the time axis view: one visibility flag per button, the send
 * mode, and the ids of the views that receive commands. The defaults are all buttons visible, send
 * to all, and no targets. SaveToXml and LoadFromXml read and write these values inside one
 * HDTimeAxisSettings element.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors.Repository;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.HDTimeAxis
{
    internal class HDTimeAxisSettings
    {
        /// <summary>
        /// The XML element names for the visibility flags; their order defines the array index, and
        /// the array length sets the number of flags.
        /// </summary>
        private static readonly string[] buttonNames =
        {
            "ZoomOut", "ZoomIn", "Reset", "Play", "Pause",
            "PanLeftFast", "PanLeft", "PanRight", "PanRightFast",
            "DateTimePicker", "MarkerGrid", "ZoomAll"
        };

        public List<string> CommandedGUIDs; // this are the ViewIds of the receiving views 
        public bool[] ButtonVisibility;
        public bool SendToAll;

        public HDTimeAxisSettings()
        {
            CommandedGUIDs = new List<string>();
            ButtonVisibility = new bool[buttonNames.Length];
            for (int i = 0; i < ButtonVisibility.Length; i++)
            {
                ButtonVisibility[i] = true;
            }
            SendToAll = true;
        }

        /// <summary>
        /// Compares only the visibility flags and SendToAll, so two settings that differ only in
        /// CommandedGUIDs are equal. Both arrays come from the constructor with buttonNames.Length
        /// entries.
        /// </summary>
        public override bool Equals(object obj)
        {
            HDTimeAxisSettings other = obj as HDTimeAxisSettings;
            if (other == null)
                return false;

            for (int i = 0; i < ButtonVisibility.Length; ++i)
                if (ButtonVisibility[i] != other.ButtonVisibility[i])
                    return false;

            return other.SendToAll == SendToAll;
        }

        public override int GetHashCode()
        {
            // Combines the same fields that Equals compares, using 17 as the seed and 31 as the
            // multiplier, so equal objects get equal hashes.
            int hash = 17;
            foreach (bool visibility in ButtonVisibility)
            {
                hash = hash * 31 + visibility.GetHashCode();
            }
            hash = hash * 31 + SendToAll.GetHashCode();
            return hash;
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("HDTimeAxisSettings");

            xmlOut.WriteStartElement("ButtonVisibility");
            for (int i = 0; i < ButtonVisibility.Length; i++)
            {
                XmlHelper.AddElement(xmlOut, buttonNames[i], ButtonVisibility[i]);
            }
            xmlOut.WriteEndElement();

            // Settings for send modes
            XmlHelper.AddElement(xmlOut, "SendToAll", SendToAll); // Parameter for Send Mode of Command

            // GUIDs of elements which are receiving commands
            xmlOut.WriteStartElement("CommandedGUIDs"); // List of Path-GUIDs of elements which receive commands
            // Each id becomes its own GUID child element inside CommandedGUIDs.
            foreach (string ViewID in CommandedGUIDs)
            {
                XmlHelper.AddElement(xmlOut, "GUID", ViewID);
            }
            xmlOut.WriteEndElement();

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// If the HDTimeAxisSettings element is missing, all current values stay as they are. A
        /// missing flag or SendToAll element loads as true. Ids are appended to the current list
        /// rather than replacing it, and "descendant::GUID" matches GUID elements at any depth
        /// below CommandedGUIDs.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            XmlNode node = xmlIn["HDTimeAxisSettings"];
            if (node == null) return;

            XmlNode buttonVisibilityList = node["ButtonVisibility"];
            if (buttonVisibilityList != null)
            {
                for (int i = 0; i < ButtonVisibility.Length; i++)
                {
                    ButtonVisibility[i] = XmlHelper.LoadElementBool(buttonVisibilityList, buttonNames[i], true);
                }
            }

            SendToAll = XmlHelper.LoadElementBool(node, "SendToAll", true);

            XmlNode commandList = node["CommandedGUIDs"];
            if (commandList == null) return;

            foreach (XmlNode command in commandList.SelectNodes("descendant::GUID"))
            {
                CommandedGUIDs.Add(command.InnerText);
            }
        }
    }
}
