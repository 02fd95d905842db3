/*
 * Defines a profile that checks process conditions on a list of condition parameters, each
 * identified by an InputIndex, and keeps one numeric placeholder per parameter named after that
 * parameter. The parameters live in a BindingList. Loading replaces the contents of that list
 * rather than the list itself, and every change path that rebuilds the list, namely LoadFromXml
 * and ForceUpdatePlaceholders, ends with UpdatePlaceholders so the placeholders follow the
 * parameters again. The code assumes that each parameter's InputIndex equals its position in the
 * list: switching and removing parameters keep that true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using qualelia.Utility;

namespace cytaRio.Shared.Inspectra
{
    public class InspectraProcessConditionProfile : InspectraProfileBase
    {
        public const int GlobalMaxNumberOfParameters = 4;

        /// <summary>
        /// The list reference never changes, so anything bound to Parameters keeps seeing the same
        /// instance across loads.
        /// </summary>
        protected readonly BindingList<ConditionParameter> parameters = new BindingList<ConditionParameter>();
        public BindingList<ConditionParameter> Parameters => parameters;

        protected override ProfileBase CreateNewProfile()
        {
            return new InspectraProcessConditionProfile();
        }

        public InspectraProcessConditionProfile() : base(ProfileBaseType.ProcessCondition)
        {
            UpdatePlaceholders();
        }

        public int GetNrConditionParameters()
        {
           return Parameters.Count;
        }

        /// <summary>
        /// A linear search that returns the first placeholder with a matching InputIndex, or null.
        /// The foreach casts every entry to ProcessConditionPlaceholderDefinition, so the
        /// placeholders list must hold only that type.
        /// </summary>
        public ProcessConditionPlaceholderDefinition GetPlaceholderDefinition(int inputIndex)
        {
            foreach (ProcessConditionPlaceholderDefinition placeholderDef in this.placeholders)
            {
                if (placeholderDef.InputIndex == inputIndex)
                {
                    return placeholderDef;
                }
            }

            return null;
        }

        public override EnumOrString<InspectraUnit> SensorUnit
        {
            // the Process Condition analysis takes its values from the input signal and does not do anything with it,
            // so displaying the input unit as a Unit will be more userfriendly.
            get { return new EnumOrString<InspectraUnit>(InspectraUnit.UnitOfInputSignal); }
            set { }
        }

        /// <summary>
        /// True for an empty parameter list; otherwise true only when every parameter reports valid
        /// min and max values.
        /// </summary>
        public bool ValidMinMaxValues
        {
            get
            {
                foreach (ConditionParameter cp in Parameters)
                {
                    if (!cp.ValidMinMaxValues)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Same rule as ValidMinMaxValues but for custom values: an empty list counts as valid.
        /// </summary>
        public bool ValidCustomValues
        {
            get
            {
                foreach (ConditionParameter cp in Parameters)
                {
                    if (!cp.ValidCustomValues)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// nb1 and nb2 are used both as InputIndex values and as list positions. For example,
        /// switching 0 and 2 gives the parameter from position 0 InputIndex 2 and moves it to
        /// position 2. If either index is out of range, nothing changes.
        /// </summary>
        public void SwitchParameters(int nb1, int nb2)
        {
            ConditionParameter p1 = GetParameter(nb1);
            ConditionParameter p2 = GetParameter(nb2);

            if (p1 == null || p2 == null)
            {
                return;
            }

            p1.InputIndex = nb2;
            p2.InputIndex = nb1;

            parameters[nb2] = p1;
            parameters[nb1] = p2;
        }

        public ConditionParameter GetParameter(int inputIndex)
        {
            if (inputIndex < 0 || inputIndex >= parameters.Count)
            {
                return null;
            }

            return parameters[inputIndex];
        }

        /// <summary>
        /// After removal, every later parameter is renumbered to its new position. For example,
        /// removing index 1 out of 4 turns the old indices 2 and 3 into 1 and 2. An out-of-range
        /// index makes RemoveAt throw, and placeholders are not refreshed here.
        /// </summary>
        public void RemoveParameter(int inputIndex)
        {
            parameters.RemoveAt(inputIndex);

            if (inputIndex < parameters.Count)
            {
                for (int i = inputIndex; i < parameters.Count; i++)
                {
                    parameters[i].InputIndex = i;
                }
            }
        }

        /// <summary>
        /// Writes one p element per parameter, in list order, under a ConditionParameters element
        /// that follows the base profile content.
        /// </summary>
        public override XmlElement SaveToXml(XmlDocument doc, bool bHash)
        {
            XmlElement node = base.SaveToXml(doc, bHash);

            XmlElement pNode = doc.CreateElement("ConditionParameters");
            node.AppendChild(pNode);

            foreach (ConditionParameter p in parameters)
            {
                XmlElement pnode = doc.CreateElement("p");
                XmlHelper.AddElement(pnode, "InputIndex", p.InputIndex);
                XmlHelper.AddElement(pnode, "Name", p.Name);
                XmlHelper.AddElement(pnode, "Min", p.Min);
                XmlHelper.AddElement(pnode, "Max", p.Max);
                XmlHelper.AddElement(pnode, "NrZones", p.NrZones);
                XmlHelper.AddElement(pnode, "Tolerance", p.Tolerance);
                XmlHelper.AddElement(pnode, "EnableLowerZone", p.EnableLowerZone);
                XmlHelper.AddElement(pnode, "EnableUpperZone", p.EnableUpperZone);
                XmlHelper.AddElement(pnode, "EnableCustomZoneBorders", p.EnableCustomZoneBorders);
                XmlHelper.AddElement(pnode, "CustomZoneBorders", p.CustomZoneBorders.ToList());
                pNode.AppendChild(pnode);
            }

            return node;
        }

        /// <summary>
        /// Throws AlviTroException when ConditionParameters is missing. Otherwise the list is
        /// cleared and rebuilt from the p children, and missing fields fall back to defaults:
        /// InputIndex -1, NrZones 10, zeros and false. The placeholders are then realigned to the
        /// new parameters.
        /// </summary>
        public override void LoadFromXml(XmlNode profileNode, bool bCreateNewInternalId)
        {
            base.LoadFromXml(profileNode, bCreateNewInternalId);

            XmlElement pNode = profileNode["ConditionParameters"];
            if (pNode == null)
            {
                throw new AlviTroException("InvalidIoConfigFile");
            }
            parameters.Clear();
            XmlNodeList nodelist = pNode.SelectNodes("child::p");
            foreach (XmlNode pnode in nodelist)
            {
                ConditionParameter p = new ConditionParameter();
                p.InputIndex = XmlHelper.LoadElementInt(pnode, "InputIndex", -1);
                p.Name = XmlHelper.LoadElementString(pnode, "Name", "");
                p.Min = XmlHelper.LoadElementDouble(pnode, "Min", 0);
                p.Max = XmlHelper.LoadElementDouble(pnode, "Max", 0);
                p.NrZones = XmlHelper.LoadElementInt(pnode, "NrZones", 10);
                p.Tolerance = XmlHelper.LoadElementDouble(pnode, "Tolerance", 0);
                p.EnableLowerZone = XmlHelper.LoadElementBool(pnode, "EnableLowerZone", false);
                p.EnableUpperZone = XmlHelper.LoadElementBool(pnode, "EnableUpperZone", false);
                p.EnableCustomZoneBorders = XmlHelper.LoadElementBool(pnode, "EnableCustomZoneBorders", false);
                var customZoneBorders = XmlHelper.LoadElementDoubleList(pnode, "CustomZoneBorders");
                p.UpdateCustomZoneBorders(customZoneBorders);
                parameters.Add(p);
            }
            UpdatePlaceholders();
        }

        public override void LoadFromXmlWithReuse(XmlNode profileNode)
        {
            LoadFromXml(profileNode, false);
        }

        /// <summary>
        /// The existing placeholders are always cleared first, so a missing Placeholders node
        /// leaves none. Only children named Placeholder are loaded.
        /// </summary>
        public override void LoadPlaceholdersFromXml(XmlNode profileNode)
        {
            XmlNode placeholdersNode = profileNode["Placeholders"];
            placeholders.Clear();

            if (placeholdersNode != null)
            {
                foreach (XmlNode childNode in placeholdersNode.ChildNodes)
                {
                    if (childNode.Name.Equals("Placeholder"))
                    {
                        ProcessConditionPlaceholderDefinition placeholderDef;
                        placeholderDef = new ProcessConditionPlaceholderDefinition();
                        placeholderDef.LoadFromXml(childNode);
                        this.placeholders.Add(placeholderDef);
                    }
                }
            }
        }

        /// <summary>
        /// For each parameter, finds its placeholder by InputIndex or creates one, then sets the
        /// placeholder text to the parameter name. Any placeholder not matched is then removed, for
        /// example one left for index 5 when only indices 0 and 1 exist. The base update runs last.
        /// </summary>
        protected override void UpdatePlaceholders()
        {
            var found = new List<PlaceholderDefinition>();

            for (int i = 0; i < GetNrConditionParameters(); i++)
            {
                ConditionParameter cp = Parameters[i];
                ProcessConditionPlaceholderDefinition placeholderDef = GetPlaceholderDefinition(cp.InputIndex);
                if (placeholderDef == null)
                {
                    placeholderDef = new ProcessConditionPlaceholderDefinition {InputIndex = i};
                    this.placeholders.Add(placeholderDef);
                }
                placeholderDef.PlaceholderString = cp.Name;
                found.Add(placeholderDef);
            }

            // Iterates backwards so that RemoveAt does not shift entries that have not been
            // checked yet.
            for (int i = this.placeholders.Count - 1; i >= 0; i--)
            {
                if (!found.Contains(this.placeholders[i]))
                {
                    this.placeholders.RemoveAt(i);
                }
            }

            base.UpdatePlaceholders();
        }

        public void ForceUpdatePlaceholders()
        {
            UpdatePlaceholders();
        }
    }

    /// <summary>
    /// A numeric placeholder that belongs to the condition parameter with the same InputIndex.
    /// </summary>
    public class ProcessConditionPlaceholderDefinition : PlaceholderDefinition
    {
        public int InputIndex;

        public ProcessConditionPlaceholderDefinition() : base(PlaceholderValueType.Numeric)
        {
        }

        public override XmlElement SaveToXml(XmlDocument pDoc)
        {
            XmlElement node = base.SaveToXml(pDoc);

            XmlHelper.AddElement(node, "InputIndex", InputIndex);

            return node;
        }

        /// <summary>
        /// When the InputIndex element is absent, the placeholder gets index 0.
        /// </summary>
        public override void LoadFromXml(XmlNode placeholderNode)
        {
            base.LoadFromXml(placeholderNode);

            InputIndex = XmlHelper.LoadElementInt(placeholderNode, "InputIndex", 0);
        }
    }
}
