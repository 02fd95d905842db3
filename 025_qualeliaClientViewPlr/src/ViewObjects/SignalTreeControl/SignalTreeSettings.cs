/*
 * Holds every option of the signal tree view and moves it between memory, the user profile and a
 * view's XML. Construction reads the profile values, so a new instance starts from what is stored
 * there. Clone builds such an instance and then overwrites every field. The two id lists are
 * stored as tab-separated strings, next to separate count fields that are saved and loaded but
 * never computed from the lists here. The registry and the XML use the same field names, except
 * that the XML nests each id list and its count under a per-provider element.
 */
namespace qualelia.Client.View.Plr.ViewObjects.SignalTreeControl
{
    using qualelia.View.Utility;
    using System.Collections.Generic;
    using System.Xml;

    internal class SignalTreeSettings
    {
        /// <summary>
        /// Source and signal-type switches; each maps to one provider flag or one filter flag when
        /// the view applies the settings.
        /// </summary>
        public bool UseSourcePda;
        public bool UseSourceHd;
        public bool UseSignalAnalog;
        public bool UseSignalDigital;
        public bool UseSignalTechnostring;
        public bool UseSignalVector;
        public bool UseSignalCamera;
        public bool UseSignalEvent;
        public SignalTreeDisplayMode SignalTreeDisplayMode;

        /// <summary>
        /// When false, the id lists are kept but the view applies no id filter.
        /// </summary>
        public bool UseSignalSelection;
        public int SelectedPdaIdsNo;
        public List<string> SelectedPdaIds;
        public int SelectedHdIdsNo;
        public List<string> SelectedHdIds;

        /// <summary>
        /// The lists are created first, then LoadFromRegistry replaces every field, including both
        /// lists.
        /// </summary>
        public SignalTreeSettings()
        {
            this.SelectedPdaIds = new List<string>();
            this.SelectedHdIds = new List<string>();
            this.LoadFromRegistry();
        }

        /// <summary>
        /// Both lists are copied item by item into new lists, so editing the copy's selection never
        /// changes the original. The profile values read by the constructor are fully overwritten.
        /// </summary>
        public SignalTreeSettings Clone()
        {
            var dst = new SignalTreeSettings();

            dst.UseSourcePda = this.UseSourcePda;
            dst.UseSourceHd = this.UseSourceHd;
            dst.UseSignalAnalog = this.UseSignalAnalog;
            dst.UseSignalDigital = this.UseSignalDigital;
            dst.UseSignalTechnostring = this.UseSignalTechnostring;
            dst.UseSignalVector = this.UseSignalVector;
            dst.UseSignalCamera = this.UseSignalCamera;
            dst.UseSignalEvent = this.UseSignalEvent;
            dst.SignalTreeDisplayMode = this.SignalTreeDisplayMode;

            dst.UseSignalSelection = this.UseSignalSelection;
            dst.SelectedPdaIdsNo = this.SelectedPdaIdsNo;
            dst.SelectedPdaIds = new List<string>(this.SelectedPdaIds.Count);
            foreach(var signalId in this.SelectedPdaIds)
                dst.SelectedPdaIds.Add(signalId);
            dst.SelectedHdIdsNo = this.SelectedHdIdsNo;
            dst.SelectedHdIds = new List<string>(this.SelectedHdIds.Count);
            foreach(var signalId in this.SelectedHdIds)
                dst.SelectedHdIds.Add(signalId);

            return dst;
        }

        private const string RegistrySection = "SignalTreeControl";
        /// <summary>
        /// Tab separator: an id that contains a tab would come back as two ids after a save and
        /// load.
        /// </summary>
        private const string Separator = "\t";

        /// <summary>
        /// Defaults when the profile has no value: both sources and all six signal types on,
        /// Toplevel display mode, selection off, both counts 0 and both lists empty.
        /// </summary>
        public void LoadFromRegistry()
        {
            var profiler = PlrViewPlugin.Profiler;
            this.UseSourcePda = profiler.ReadProfileBool(RegistrySection, "UseSourcePda", true);
            this.UseSourceHd = profiler.ReadProfileBool(RegistrySection, "UseSourceHd", true);
            this.UseSignalAnalog = profiler.ReadProfileBool(RegistrySection, "UseSignalAnalog", true);
            this.UseSignalDigital = profiler.ReadProfileBool(RegistrySection, "UseSignalDigital", true);
            this.UseSignalTechnostring = profiler.ReadProfileBool(RegistrySection, "UseSignalTechnostring", true);
            this.UseSignalVector = profiler.ReadProfileBool(RegistrySection, "UseSignalVector", true);
            this.UseSignalCamera = profiler.ReadProfileBool(RegistrySection, "UseSignalCamera", true);
            this.UseSignalEvent = profiler.ReadProfileBool(RegistrySection, "UseSignalEvent", true);
            // Display mode is stored as its integer value and cast back without a range check.
            this.SignalTreeDisplayMode = (SignalTreeDisplayMode)profiler.ReadProfileInt(RegistrySection, "SignalTreeDisplayMode", (int)SignalTreeDisplayMode.Toplevel);

            this.UseSignalSelection = profiler.ReadProfileBool(RegistrySection, "UseSignalSelection", false);
            this.SelectedPdaIdsNo = profiler.ReadProfileInt(RegistrySection, "SelectedPdaIdsNo", 0);
            var pdaIdsString = profiler.ReadProfileString(RegistrySection, "SelectedPdaIds", string.Empty);
            this.SelectedPdaIds = this.ConvertStringToList(pdaIdsString);
            this.SelectedHdIdsNo = profiler.ReadProfileInt(RegistrySection, "SelectedHdIdsNo", 0);
            var hdIdsString = profiler.ReadProfileString(RegistrySection, "SelectedHdIds", string.Empty);
            this.SelectedHdIds = this.ConvertStringToList(hdIdsString);
        }

        /// <summary>
        /// Writes the same keys that LoadFromRegistry reads, with each list first joined into a
        /// tab-separated string.
        /// </summary>
        public void SaveToRegistry()
        {
            var profiler = PlrViewPlugin.Profiler;
            profiler.WriteProfileBool(RegistrySection, "UseSourcePda", this.UseSourcePda);
            profiler.WriteProfileBool(RegistrySection, "UseSourceHd", this.UseSourceHd);
            profiler.WriteProfileBool(RegistrySection, "UseSignalAnalog", this.UseSignalAnalog);
            profiler.WriteProfileBool(RegistrySection, "UseSignalDigital", this.UseSignalDigital);
            profiler.WriteProfileBool(RegistrySection, "UseSignalTechnostring", this.UseSignalTechnostring);
            profiler.WriteProfileBool(RegistrySection, "UseSignalVector", this.UseSignalVector);
            profiler.WriteProfileBool(RegistrySection, "UseSignalCamera", this.UseSignalCamera);
            profiler.WriteProfileBool(RegistrySection, "UseSignalEvent", this.UseSignalEvent);
            profiler.WriteProfileInt(RegistrySection, "SignalTreeDisplayMode", (int)this.SignalTreeDisplayMode);

            profiler.WriteProfileBool(RegistrySection, "UseSignalSelection", this.UseSignalSelection);
            profiler.WriteProfileInt(RegistrySection, "SelectedPdaIdsNo", this.SelectedPdaIdsNo);

            var pdaIdsString = this.ConvertListToString(this.SelectedPdaIds);
            profiler.WriteProfileString(RegistrySection, "SelectedPdaIds", pdaIdsString);
            profiler.WriteProfileInt(RegistrySection, "SelectedHdIdsNo", this.SelectedHdIdsNo);
            var hdIdsString = this.ConvertListToString(this.SelectedHdIds);
            profiler.WriteProfileString(RegistrySection, "SelectedHdIds", hdIdsString);
        }

        /// <summary>
        /// Each read passes the field's current value as its default, so fields missing from the
        /// XML keep their current values. The id sections are optional: a missing SelectedPdaIds or
        /// SelectedHdIds element leaves that count and list untouched.
        /// </summary>
        public void LoadFromXml(IViewHost3 viewHost, XmlNode root)
        {
            this.UseSourcePda = XmlHelper.LoadElementBool(root, "UseSourcePda", this.UseSourcePda);
            this.UseSourceHd = XmlHelper.LoadElementBool(root, "UseSourceHd", this.UseSourceHd);
            this.UseSignalAnalog = XmlHelper.LoadElementBool(root, "UseSignalAnalog", this.UseSignalAnalog);
            this.UseSignalDigital = XmlHelper.LoadElementBool(root, "UseSignalDigital", this.UseSignalDigital);
            this.UseSignalTechnostring = XmlHelper.LoadElementBool(root, "UseSignalTechnostring", this.UseSignalTechnostring);
            this.UseSignalVector = XmlHelper.LoadElementBool(root, "UseSignalVector", this.UseSignalVector);
            this.UseSignalCamera = XmlHelper.LoadElementBool(root, "UseSignalCamera", this.UseSignalCamera);
            this.UseSignalEvent = XmlHelper.LoadElementBool(root, "UseSignalEvent", this.UseSignalEvent);
            this.SignalTreeDisplayMode = (SignalTreeDisplayMode)XmlHelper.LoadElementInt(root, "SignalTreeDisplayMode", (int)this.SignalTreeDisplayMode);

            this.UseSignalSelection = XmlHelper.LoadElementBool(root, "UseSignalSelection", this.UseSignalSelection);

            var pdaNode = root["SelectedPdaIds"];
            if (pdaNode != null)
            {
                // Inside a section that is present, the count and ids are read without a fallback
                // value.
                this.SelectedPdaIdsNo = XmlHelper.LoadElementInt(pdaNode, "SelectedIdsNo");
                var pdaIdsString = XmlHelper.LoadElementString(pdaNode, "SelectedIds");
                this.SelectedPdaIds = this.ConvertStringToList(pdaIdsString);
            }

            var hdNode = root["SelectedHdIds"];
            if (hdNode != null)
            {
                this.SelectedHdIdsNo = XmlHelper.LoadElementInt(hdNode, "SelectedIdsNo");
                var hdIdsString = XmlHelper.LoadElementString(hdNode, "SelectedIds");
                this.SelectedHdIds = this.ConvertStringToList(hdIdsString);
            }
        }

        /// <summary>
        /// Writes flat elements for the switches and the mode, then one nested element per provider
        /// holding SelectedIdsNo and SelectedIds, which is the layout LoadFromXml expects.
        /// </summary>
        public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
        {
            XmlHelper.AddElement(xmlOut, "UseSourcePda", this.UseSourcePda);
            XmlHelper.AddElement(xmlOut, "UseSourceHd", this.UseSourceHd);
            XmlHelper.AddElement(xmlOut, "UseSignalAnalog", this.UseSignalAnalog);
            XmlHelper.AddElement(xmlOut, "UseSignalDigital", this.UseSignalDigital);
            XmlHelper.AddElement(xmlOut, "UseSignalTechnostring", this.UseSignalTechnostring);
            XmlHelper.AddElement(xmlOut, "UseSignalVector", this.UseSignalVector);
            XmlHelper.AddElement(xmlOut, "UseSignalCamera", this.UseSignalCamera);
            XmlHelper.AddElement(xmlOut, "UseSignalEvent", this.UseSignalEvent);
            XmlHelper.AddElement(xmlOut, "SignalTreeDisplayMode", (int)this.SignalTreeDisplayMode);

            XmlHelper.AddElement(xmlOut, "UseSignalSelection", this.UseSignalSelection);
            xmlOut.WriteStartElement("SelectedPdaIds");
            XmlHelper.AddElement(xmlOut, "SelectedIdsNo", this.SelectedPdaIdsNo);
            XmlHelper.AddElement(xmlOut, "SelectedIds", this.ConvertListToString(this.SelectedPdaIds));
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("SelectedHdIds");
            XmlHelper.AddElement(xmlOut, "SelectedIdsNo", this.SelectedHdIdsNo);
            XmlHelper.AddElement(xmlOut, "SelectedIds", this.ConvertListToString(this.SelectedHdIds));
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Null or empty gives an empty list. Otherwise the string is split on tabs with empty
        /// parts kept, so "a", tab, "b" gives [a, b], and two tabs in a row between a and b give
        /// [a, "", b].
        /// </summary>
        private List<string> ConvertStringToList(string ids)
        {
            return string.IsNullOrEmpty(ids) ? new List<string>() : new List<string>(ids.Split(Separator.ToCharArray()));
        }

        /// <summary>
        /// Null gives an empty string. Joining [a, b] gives a, tab, b; an empty list and a list
        /// holding one empty string both give the empty string, which reads back as an empty list.
        /// </summary>
        private string ConvertListToString(List<string> ids)
        {
            if(ids == null)
            {
                return string.Empty;
            }
            
            return string.Join(Separator, ids);
        }
    }
}
