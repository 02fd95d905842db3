/*
 * Holds an orbit measurement profile whose settings all live in a separate calculation-properties
 * object, exposed here through pass-through properties. Setters of the seven configurable values
 * (angles, offsets, clearance diameter, key phasor angle, direction) call UpdatePlaceholders. That
 * method keeps the placeholder list in step: each value currently holding an enum value rather
 * than a number gets a placeholder definition, and definitions for the others are dropped. The
 * calculation properties' Identifier is set to the profile's Identifier on construction, on
 * internal id change, on assignment through CalculationProperties, and after loading with a new
 * id. Saving appends the calculation properties under the base profile node, and loading reads
 * them back and then rebuilds the placeholders.
 */
using System.Collections.Generic;
using System.Xml;
using System;

namespace cytaRio.Shared.Inspectra
{
    public class InspectraOrbitProfile : InspectraProfileBase
    {
        public InspectraOrbitProfile() : base(ProfileBaseType.Orbit)
        {
            // Created before UpdatePlaceholders runs below, because every value it inspects is
            // read through this object.
            calculationProperties = new InspectraOrbitCalculationProperties();
            calculationProperties.Identifier = this.Identifier;
            this.UpdatePlaceholders();
        }

       
        protected override void OnInternalIdChanged()
        {
            base.OnInternalIdChanged();
            // Runs after the base class changes the id, so the calculation properties carry the
            // same identifier as the profile.
            calculationProperties.Identifier = this.Identifier;
        }
        protected override ProfileBase CreateNewProfile()
        {
            return new InspectraOrbitProfile();
        }

        protected InspectraOrbitCalculationProperties calculationProperties;
        public InspectraOrbitCalculationProperties CalculationProperties
        {
            get { return calculationProperties; }
            // Assigning a new object re-stamps it with this profile's Identifier, but placeholders
            // are not rebuilt here, unlike the individual value setters; a null value throws on
            // the Identifier assignment.
            set { calculationProperties = value; calculationProperties.Identifier = this.Identifier; }
        }
        #region parameters

        /// <summary>
        /// Writes through without touching placeholders.
        /// </summary>
        public override EnumOrString<InspectraUnit> SensorUnit
        {
            get { return calculationProperties.SensorUnit; }
            set 
            { 
                calculationProperties.SensorUnit = value;
            }
        }

        /// <summary>
        /// This and the six setters below write through and then call UpdatePlaceholders, so
        /// switching a value between a number and an enum value adds or removes its placeholder
        /// definition at once.
        /// </summary>
        public EnumOrDouble<ConfigureFromOutsideEnum> AngleX 
        {
            get { return calculationProperties.AngleX; }
            set 
            { 
                calculationProperties.AngleX = value;
                this.UpdatePlaceholders();
            }
        }
        public EnumOrDouble<ConfigureFromOutsideEnum> AngleY
        {
            get { return calculationProperties.AngleY; }
            set
            {
                calculationProperties.AngleY = value;
                this.UpdatePlaceholders();
            }
        }
        public EnumOrDouble<ConfigureFromOutsideEnum> OffsetX
        {
            get { return calculationProperties.OffsetX; }
            set
            {
                calculationProperties.OffsetX = value;
                this.UpdatePlaceholders();
            }
        }
        public EnumOrDouble<ConfigureFromOutsideEnum> OffsetY
        {
            get { return calculationProperties.OffsetY; }
            set
            {
                calculationProperties.OffsetY = value;
                this.UpdatePlaceholders();
            }
        }
        public EnumOrDouble<ConfigureFromOutsideEnum> ClearanceDiameter
        {
            get { return calculationProperties.ClearanceDiameter; }
            set
            {
                calculationProperties.ClearanceDiameter = value;
                this.UpdatePlaceholders();
            }
        }
        public EnumOrDouble<ConfigureFromOutsideEnum> AngleKeyPhasor
        {
            get { return calculationProperties.AngleKeyPhasor; }
            set
            {
                calculationProperties.AngleKeyPhasor = value;
                this.UpdatePlaceholders();
            }
        }
        public EnumOrDouble<ConfigureFromOutsideEnum> Direction
        {
            get { return calculationProperties.Direction; }
            set
            {
                calculationProperties.Direction = value;
                this.UpdatePlaceholders();
            }
        }

        /// <summary>
        /// Maps a placeholder type to its matching property; any type not listed returns null,
        /// which UpdatePlaceholders treats as needing no placeholder.
        /// </summary>
        public EnumOrDouble<ConfigureFromOutsideEnum> GetOrbitPlaceholder(OrbitPlaceholderType type)
        {
            if(type == OrbitPlaceholderType.OffsetX) return this.OffsetX;
            if (type == OrbitPlaceholderType.OffsetY) return this.OffsetY;
            if (type == OrbitPlaceholderType.AngleX) return this.AngleX;
            if (type == OrbitPlaceholderType.AngleY) return this.AngleY;
            if (type == OrbitPlaceholderType.AngleKeyPhasor) return this.AngleKeyPhasor;
            if (type == OrbitPlaceholderType.ClearanceDiameter) return this.ClearanceDiameter;
            if (type == OrbitPlaceholderType.Direction) return this.Direction;

            return null;
        }
        /// <summary>
        /// Linear search returning the first definition of that type, or null; UpdatePlaceholders
        /// only adds a definition when this returns null.
        /// </summary>
        public OrbitPlaceholderDefinition GetPlaceholderDefinition(OrbitPlaceholderType type)
        {
            foreach(OrbitPlaceholderDefinition def in this.placeholders)
            {
                if (def.PlaceholderType == type)
                    return def;
            }
            return null;
        }
        /// <summary>
        /// These counting and mode settings write through without updating placeholders.
        /// </summary>
        public int NrPulsesPerRevolution 
        {
            get { return calculationProperties.NrPulsesPerRevolution; }
            set { calculationProperties.NrPulsesPerRevolution = value; } 
        }
        public int NrOrbitsPerCalculation
        {
            get { return calculationProperties.NrOrbitsPerCalculation; }
            set { calculationProperties.NrOrbitsPerCalculation = value; }
        }
        public int NrSamplesPerRevolution
        {
            get { return calculationProperties.NrSamplesPerRevolution; }
            set { calculationProperties.NrSamplesPerRevolution = value; }
        }
        public OrbitShaftPosition ShaftHomePosition
        {
            get { return calculationProperties.ShaftHomePosition; }
            set { calculationProperties.ShaftHomePosition = value; }
        }
        public InspectraAveragingType AveragingType
        {
            get { return calculationProperties.AveragingType; }
            set { calculationProperties.AveragingType = value; }
        }
        #endregion
        

        /// <summary>
        /// Builds a new list on each call, so callers may change it freely.
        /// </summary>
        public static List<InspectraUnit> GetSupportedSensorUnits()
        {
            return new List<InspectraUnit>() { InspectraUnit.UnitOfInputSignal, InspectraUnit.micrometer, InspectraUnit.mm, InspectraUnit.m, InspectraUnit.mils, InspectraUnit.inch };
        }
        public void OverruleCalculationProperties(InspectraOrbitCalculationProperties prop)
        {
            // Unlike the CalculationProperties setter, this swaps the object without setting its
            // Identifier or rebuilding placeholders.
            this.calculationProperties = prop;
        }
        
        #region xml
        public override XmlElement SaveToXml(XmlDocument doc, bool bHash)
        {
            // The base builds the profile node first; the calculation properties become its child.
            XmlElement profileNode = base.SaveToXml(doc, bHash);
            
            //add the calculation properties
            profileNode.AppendChild(this.calculationProperties.SaveToXml(doc, bHash));
            return profileNode;
        }
        public override void LoadFromXml(XmlNode profileNode, bool bCreateNewInternalId)
        {
            base.LoadFromXml(profileNode, bCreateNewInternalId);

            //load the calculation properties
            this.calculationProperties.LoadFromXml(profileNode);
            // Re-stamped only when a new internal id was requested; otherwise the calculation
            // properties keep whatever identifier they hold after loading.
            if (bCreateNewInternalId)
                calculationProperties.Identifier = this.Identifier;
            // Rebuilds placeholders from the loaded values, so existing definitions stay only for
            // values that are enum values and missing ones are created.
            this.UpdatePlaceholders();
        }

        public override void LoadFromXmlWithReuse(System.Xml.XmlNode profileNode)
        {
            // Reuse here means loading without requesting a new internal id.
            LoadFromXml(profileNode, false);
        }

        public override void LoadPlaceholdersFromXml(System.Xml.XmlNode profileNode)
        {
            XmlNode listPlaceholdersNode = profileNode["Placeholders"];

            // Cleared even when there is no Placeholders element, leaving an empty list; only
            // children named Placeholder are read and others are skipped.
            this.placeholders.Clear();

            if (listPlaceholdersNode != null)
            {
                foreach (XmlNode placeholder in listPlaceholdersNode.ChildNodes)
                {
                    if (placeholder.Name.Equals("Placeholder"))
                    {
                        OrbitPlaceholderDefinition ob = new OrbitPlaceholderDefinition();
                        ob.LoadFromXml(placeholder);
                        this.placeholders.Add(ob);
                    }
                }
            }
        }
        #endregion
        protected override void UpdatePlaceholders()
        {
            //go through all availabe types, and check if the value is enumvalue, if yes also make sure there is a placeholderdefinition in the list
            Array values = Enum.GetValues(typeof(OrbitPlaceholderType));
            // Copies the untyped Array into a typed array so each entry can be passed to
            // GetOrbitPlaceholder.
            OrbitPlaceholderType[] types = new OrbitPlaceholderType[values.Length];
            for(int i = 0; i < types.Length; ++i)
            {
                types[i] = (OrbitPlaceholderType)values.GetValue(i);
            }
            List<PlaceholderDefinition> validPlaceholders = new List<PlaceholderDefinition>();
            for(int i = 0; i <  types.Length; ++i)
            {
                OrbitPlaceholderType type = types[i];
                EnumOrDouble<ConfigureFromOutsideEnum> obj = this.GetOrbitPlaceholder(type);
                OrbitPlaceholderDefinition def = this.GetPlaceholderDefinition(type);
                // Example: if AngleX holds an enum value and no definition exists, a new one is
                // made whose PlaceholderString is the prefix plus the type's integer value, so a
                // type with value 2 gives "OrbitPlaceholder_2".
                if (obj != null && obj.IsEnumValue)
                {
                    if (def == null)
                    {
                        //placeholder has to be added
                        def = new OrbitPlaceholderDefinition();
                        def.PlaceholderType = type;
                        def.PlaceholderString = OrbitPlaceholderStringPrefix + ((int)type).ToString();
                        this.placeholders.Add(def);
                    }
                    validPlaceholders.Add(def);
                }
            }
            //remove all placeholders that are no longer in valid placeholders
            for(int i = this.placeholders.Count -1; i >= 0; --i)
            {
                // Walks backward so RemoveAt does not shift entries not yet visited; definitions
                // for numeric values or unmapped types are removed.
                if (!validPlaceholders.Contains(this.placeholders[i]))
                {
                    this.placeholders.RemoveAt(i);
                }
            }
            // Called last so the base logic sees the pruned list.
            base.UpdatePlaceholders();
        }

        /// <summary>
        /// Combined with the placeholder type's integer value to form each new PlaceholderString.
        /// </summary>
        private static string OrbitPlaceholderStringPrefix = "OrbitPlaceholder_";
    }
}
