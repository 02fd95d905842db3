/*
 * Models values that are either a fixed static value or a reference to a signal, plus a
 * TypeConverter for properties that hold an enum member or free text. SpecialSignalValues defines
 * reserved SignalIds. StaticOrSignalValue encodes its mode in signalId, treating the unassigned
 * and default ids as static. StaticOrDynamicValue serialises both modes to a StaticOrDynamicValue
 * XML element through abstract hooks that the subclass supplies. EnumOrStringConverterShared maps
 * enum members to their localised Description text and back, keeping unmatched text as a free
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using qualelia;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared
{
    /// <summary>
    /// Reserved signal ids and their string forms, computed once when the type is initialised, so
    /// later comparisons are plain string equality.
    /// </summary>
    public class SpecialSignalValues
    {
        public static SignalId AlwaysId = new SignalId(0xFFFE, 259542, false);
        public static SignalId StaticValueId = new SignalId(0xFFFD, 259542, false);
        public static SignalId DefaultValueId = new SignalId(0xFFFC, 259542, false);
        public static SignalId UnassignedId = SignalId.Unassigned;

        public static string AlwaysIdString = AlwaysId.ToString();
        public static string StaticValueIdString = StaticValueId.ToString();
        public static string DefaultValueIdString = DefaultValueId.ToString();
        public static string UnassignedIdString = UnassignedId.ToString();

        /// <summary>
        /// Returns false when id equals any of the four reserved strings, and true for every other
        /// string, including null.
        /// </summary>
        public static bool IsSpecialSignalId(string id)
        {
            if (id == AlwaysIdString ||
                id == StaticValueIdString ||
                id == UnassignedIdString ||
                id == DefaultValueIdString)
                return false;
            else
                return true;
        }
    }


    /// <summary>
    /// Base for values that hold their own StaticValue alongside a mode decided by the subclass.
    /// The static value is kept even while the value is dynamic, and it is saved in both modes.
    /// </summary>
    [Serializable]
    public abstract class StaticOrDynamicValue
    {
        protected cytaRio.Shared.Inspectra.StaticValue staticValue = new cytaRio.Shared.Inspectra.StaticValue(cytaRio.Shared.Inspectra.StaticValueType.Numeric);
        public abstract string IdAsString { get; }

        /// <summary>
        /// SetToStatic is virtual and runs before any subclass constructor body, so a new instance
        /// starts static and not default.
        /// </summary>
        public StaticOrDynamicValue()
        {
            SetToStatic(false);
        }
        public cytaRio.Shared.Inspectra.StaticValue StaticValue { get { return staticValue; } }

        public abstract bool IsStatic();
        public abstract bool IsDefault();
        protected abstract void SetToStatic(bool bDefault);

        /// <summary>
        /// Switches to static first, then copies value into the owned staticValue, so later changes
        /// to the argument do not affect this object.
        /// </summary>
        public void SetStatic(cytaRio.Shared.Inspectra.StaticValue value, bool bDefault)
        {
            SetToStatic(bDefault);
            value.CopyTo(staticValue);
        }

        /// <summary>
        /// Keeps the current default flag while replacing the value.
        /// </summary>
        public void SetStatic(cytaRio.Shared.Inspectra.StaticValue value)
        {
            SetStatic(value, this.IsDefault());
        }

        /// <summary>
        /// Static mode writes Type Static plus the static value. Dynamic mode writes Type Dynamic,
        /// the subclass's dynamic string under Value, and the static value as well. A Default flag
        /// is added when IsDefault holds.
        /// </summary>
        public virtual System.Xml.XmlElement SaveToXml(System.Xml.XmlDocument pDoc)
        {
            System.Xml.XmlElement pSelf = pDoc.CreateElement("StaticOrDynamicValue");
            if (IsStatic())
            {
                qualelia.Utility.XmlHelper.AddElement(pSelf, "Type", "Static");
            }
            else
            {
                qualelia.Utility.XmlHelper.AddElement(pSelf, "Type", "Dynamic");
                qualelia.Utility.XmlHelper.AddElement(pSelf, "Value", this.SaveDynamicValueString());
            }
            SaveStaticValue(pSelf);
            return pSelf;
        }

        public virtual void LoadFromXml(System.Xml.XmlNode node)
        {
            // GetElementsByTagName searches all descendants, so the first StaticOrDynamicValue
            // anywhere under node is used; node must be an XmlElement.
            System.Xml.XmlNode pSelf = (node as System.Xml.XmlElement).GetElementsByTagName("StaticOrDynamicValue")[0];

            if (qualelia.Utility.XmlHelper.LoadElementString(pSelf, "Type").Equals("Static"))
            {
                LoadStaticValue(pSelf, true);
            }
            else
            {
                // In dynamic mode Value holds the dynamic string, so the static value is looked up
                // under StaticValue instead.
                string val = qualelia.Utility.XmlHelper.LoadElementString(pSelf, "Value");
                this.LoadDynamicValueString(val);

                LoadStaticValue(pSelf, false);
            }
            // Default is applied only if the object counts as static at this point.
            if (IsStatic() && qualelia.Utility.XmlHelper.LoadElementBool(pSelf, "Default", false))
                SetToStatic(true);
        }

        protected abstract string SaveDynamicValueString();
        protected abstract void LoadDynamicValueString(string s);

        void SaveStaticValue(System.Xml.XmlElement element)
        {
            staticValue.SaveToXml(element);
            if (IsDefault())
                qualelia.Utility.XmlHelper.AddElement(element, "Default", true);
        }

        /// <summary>
        /// If a child named Value or StaticValue exists, it is read as a double; otherwise
        /// StaticValue.LoadFromXml parses the node itself.
        /// </summary>
        void LoadStaticValue(System.Xml.XmlNode staticOrDynValueNode, bool bReallyStatic)
        {
            string staticName = bReallyStatic ? "Value" : "StaticValue";
            if (staticOrDynValueNode.SelectSingleNode("child::" + staticName) != null)
            {
                double saveValue = qualelia.Utility.XmlHelper.LoadElementDouble(staticOrDynValueNode, staticName);
                staticValue.SetValue(saveValue);
            }
            else
            {
                staticValue.LoadFromXml(staticOrDynValueNode);
            }
        }
    }

    /// <summary>
    /// Static-or-signal value whose mode lives entirely in signalId: Unassigned means static,
    /// DefaultValueId means static and default, and any other id is a signal reference.
    /// </summary>
    [Serializable]
    public class StaticOrSignalValue : StaticOrDynamicValue
    {
        protected SignalId signalId;
        public StaticOrSignalValue() : base()
        {
        }

        public SignalId SignalId { get { return signalId; } }

        public override string IdAsString
        {
            get
            {
                return signalId.ToString();
            }
        }

        public override bool IsStatic()
        {
            return signalId.Equals(SignalId.Unassigned) || signalId.Equals(SpecialSignalValues.DefaultValueId);
        }
        public override bool IsDefault()
        {
            return signalId.Equals(SpecialSignalValues.DefaultValueId);
        }
        protected override void SetToStatic(bool bDefault)
        {
            if (bDefault)
                signalId = SpecialSignalValues.DefaultValueId;
            else
                signalId = SpecialSignalValues.UnassignedId;
        }

        /// <summary>
        /// Any id is stored as given; passing Unassigned or DefaultValueId puts the value back into
        /// static mode.
        /// </summary>
        public void SetDynamic(SignalId s) { signalId = s; }

        public override string ToString()
        {
            if (IsStatic())
                return staticValue.ToString();
            else
                return signalId.ToString();
        }

        /// <summary>
        /// Like ToString, except that the static value is formatted with ToStringForExpression for
        /// use in expressions.
        /// </summary>
        public string ToInvariantString()
        {
            if (IsStatic())
                return staticValue.ToStringForExpression();
            else
                return signalId.ToString();
        }

        protected override string SaveDynamicValueString()
        {
            return signalId.IdString;
        }
        protected override void LoadDynamicValueString(string s)
        {
            signalId = SignalId.Parse(s, false);
        }

        /// <summary>
        /// Static values compare by static value and default flag; dynamic values compare by signal
        /// id only, ignoring the stored static value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            StaticOrSignalValue sos = obj as StaticOrSignalValue;
            if (sos == null)
                return false;

            if (IsStatic())
            {
                if (sos.IsStatic() && sos.staticValue == this.staticValue
                    && sos.IsDefault() == IsDefault())
                    return true;
                return false;
            }
            else
            {
                if (sos.IsStatic() == false &&
                    sos.signalId == this.signalId)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// In static mode signalId is one of the two reserved ids, so adding its hash separates
        /// default from non-default static values.
        /// </summary>
        public override int GetHashCode()
        {
            if (IsStatic())
                return staticValue.GetHashCode() + signalId.GetHashCode();
            else
                return signalId.GetHashCode();
        }

        /// <summary>
        /// The static value is cloned so the copy does not share it; signalId is assigned directly.
        /// </summary>
        public StaticOrSignalValue Clone()
        {
            return new StaticOrSignalValue() { signalId = this.signalId, staticValue = this.staticValue.Clone() };
        }

        /// <summary>
        /// Copies the static value and default flag, then, if this value is not static, switches to
        /// dynamic using the signal id's string form.
        /// </summary>
        public StaticOrStringValue ConvertToStaticOrStringValueWithBrackets()
        {
            StaticOrStringValue sosv = new StaticOrStringValue();
            sosv.SetStatic(staticValue, IsDefault());

            if(IsStatic()==false)
                sosv.SetDynamic(signalId.ToString());

            return sosv;
        }



    }

    /// <summary>
    /// Converts between EnumOrString&lt;EnumType&gt; and display text. Text equal to an enum
    /// member's localised Description becomes that member; other text is kept as a free string.
    /// </summary>
    public class EnumOrStringConverterShared<EnumType> : TypeConverter
    {
        private Type _enumType;
        /// <summary>
        /// Optional restriction of the members offered and accepted; null means every member of
        /// EnumType.
        /// </summary>
        private List<EnumType> standardValues;
        private bool exclusiveStandardValues;

        public EnumOrStringConverterShared()
        {
            _enumType= typeof(EnumType);
        }

        #region TypeConverterr

        // Override the CanConvertTo method of TypeConverter.
        // The ITypeDescriptorContext interface provides the context for the
        // conversion. Typically, this interface is used at design time to 
        // provide information about the design-time container.
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            // if destType is string, we convert from enum type
            return destType == typeof(string);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            // if srcType is string, we convert to enum type
            return srcType == typeof(string);
        }

        /// <summary>
        /// String values pass through unchanged; enum values are shown through
        /// EnumUtilityShared.GetStringByEnum.
        /// </summary>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
        {
            var localVal = value as EnumOrString<EnumType>;
            if (localVal != null)
            {
                if(localVal.IsStringValue)
                    return localVal.StringValue;
                else
                    return EnumUtilityShared.GetStringByEnum(localVal.EnumValue);
            }
            else
			    return base.ConvertTo(context, culture, value, destType);
        }

        // Override the ConvertFrom method of TypeConverter.
        public override object ConvertFrom(ITypeDescriptorContext context,
           System.Globalization.CultureInfo culture, object value)
        {
            // check if value is one of the enums
            var result = new EnumOrString<EnumType>();
            // Looks up each field's Description with EnumUtilityShared first and the shared
            // resources second, then compares it to value, which must be a string.
            foreach (var fi in _enumType.GetFields())
            {
                var dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));
                if (dna != null)
                {
                    var styteName = EnumUtilityShared.GetStringById(dna.Description);
                    if (styteName == null)
                        styteName = cytaRio.Shared.Properties.Resources.ResourceManager.GetString(dna.Description);
                    if ((string)value == styteName)
                    {
                        var enumValue = (EnumType)fi.GetValue(_enumType);
                        // A matching member outside standardValues is kept as free text rather
                        // than as the enum. Example: with standardValues {A}, the text of B yields
                        // StringValue set and no enum value.
                        if (standardValues != null && !standardValues.Contains(enumValue))
                        {
                            // enumstring is not valid
                            result.StringValue = (string) value;
                        }
                        else
                        {
                            result.StringValue = null;
                            result.EnumValue = enumValue;
                        }
                        return result;
                    }
                }
            }
            // check if it is a free string
            string strLocal = (string)value;
            if (strLocal != null)
            {
                result.StringValue = strLocal;
                return result;
            }
            // Reached only for a null value.
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Lists standardValues if set, otherwise every member of EnumType, each as an enum-only
        /// EnumOrString.
        /// </summary>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var enumObjects = new List<EnumOrString<EnumType>>();
            if (standardValues == null)
            {
                foreach (var value in Enum.GetValues(_enumType))
                {
                    var localEnumOrString = new EnumOrString<EnumType>();
                    localEnumOrString.EnumValue = (EnumType)value;
                    localEnumOrString.StringValue = null;
                    enumObjects.Add(localEnumOrString);
                }
            }
            else
            {
                foreach (var value in standardValues)
                {
                    var localEnumOrString = new EnumOrString<EnumType>();
                    localEnumOrString.EnumValue = (EnumType) value;
                    localEnumOrString.StringValue = null;
                    enumObjects.Add(localEnumOrString);
                }
            }
            return new StandardValuesCollection(enumObjects);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// False until ChangeStandardValueCollectionExclusive is called, so by default the editor
        /// accepts free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return exclusiveStandardValues;
        }

        public void ChangeStandardValueCollection(List<EnumType> enumObjects)
        {
            standardValues = enumObjects;
        }

        public void ChangeStandardValueCollectionExclusive(bool exclusiveStandardValues)
        {
            this.exclusiveStandardValues = exclusiveStandardValues;
        }

        #endregion
    }


}
