/*
 * Defines the spectrum-profile model pieces that expressions refer to: bands tied to an
 * analog-signal function or to a position, named calculation properties with an identifier,
 * placeholder definitions with typed default values, and contexts that look up a profile's bands,
 * markers or computations by number. New bands are made by static AddBandWithDelta factories,
 * which number each band by the band count before appending it to the profile and then store its
 * delta as expression text. Bands and placeholder definitions copy themselves by saving to a fresh
 * XmlDocument and loading that element into another instance, so a field survives a copy only if
 * SaveToXml writes it and LoadFromXml reads it back. A PlaceholderDefinition owns a StaticValue,
 * and the ValueType setter keeps that value's runtime type in line with the placeholder type
 * through ValueTypeConverter. Bracketed names such as {name} are matched, renamed, scaled or
 * replaced as plain text inside expression strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

using qualelia.Utility;

using System.Xml;
using System.ComponentModel;
using System.Reflection;

namespace cytaRio.Shared.Inspectra
{
    #region CInspectraBandWithFunction
    /// <summary>
    /// A band bound to one InspectraAnalogSignalFunction. The function comes from the constructor
    /// or from LoadFromXml, and Function has no setter, so an existing band's function is not
    /// changed through the public members here except by loading.
    /// </summary>
    [Serializable]
    [Obfuscation]
    public class CInspectraBandWithFunction : CInspectraBand, IBandWithFunction
    {
        /// <summary>
        /// Set by the constructor and by LoadFromXml, and written to XML as its integer value.
        /// </summary>
        protected InspectraAnalogSignalFunction function;

        //for deserialization
        public CInspectraBandWithFunction() : base()
        {
        }

        /// <summary>
        /// The base gets an empty name. The function and band number are stored as given.
        /// </summary>
        public CInspectraBandWithFunction(InspectraAnalogSignalFunction function, int bandNumber, InspectraEventMode eventMode)
            : base(string.Empty, bandNumber, eventMode)
        {
            this.function = function;
            this.bandNumber = bandNumber;
        }

        /// <summary>
        /// Read-only view of the stored function. It is virtual, so a subclass may return something
        /// else.
        /// </summary>
        public virtual InspectraAnalogSignalFunction Function
        {
            get
            {
                return this.function;
            }
        }

        //returns the new band
        public static CInspectraBandWithFunction AddBandWithDelta(InspectraSpectrumProfile profile, InspectraAnalogSignalFunction function, double delta)
        {
            // The count is read before the Add, so the new band's number equals the index it lands
            // at. With bands at indexes 0 to 2, the new band gets number 3 and becomes the fourth
            // entry.
            BindingList<CInspectraBand> bands = profile.ProfileBands;

            CInspectraBandWithFunction newBand = new CInspectraBandWithFunction(function, bands.Count, profile.EventMode);

            profile.ProfileBands.Add(newBand);

            // Formatted with the invariant culture so 2.5 becomes "2.5" rather than "2,5" under a
            // comma-decimal culture, which keeps the expression text the same on every machine.
            newBand.DeltaExpressionInfo.Expression = delta.ToString(CultureInfo.InvariantCulture);

            return newBand;
        }

        public static CInspectraBandWithFunction AddBandWithDelta(InspectraSpectrumProfile profile, InspectraAnalogSignalFunction function, string deltaExprString)
        {
            return AddBandWithDelta(profile, function, deltaExprString, string.Empty);
        }

        /// <summary>
        /// The delta text is stored as given, with no parsing or checking here. The band is already
        /// in the profile's list before its name and delta are set.
        /// </summary>
        public static CInspectraBandWithFunction AddBandWithDelta(InspectraSpectrumProfile profile, InspectraAnalogSignalFunction function, string deltaExprString, string bandName)
        {
            BindingList<CInspectraBand> bands = profile.ProfileBands;

            CInspectraBandWithFunction newBand = new CInspectraBandWithFunction(function, bands.Count, profile.EventMode);

            profile.ProfileBands.Add(newBand);

            // A null name and an empty name both leave BandName as the empty string, so this
            // factory never sets it to null.
            if (!String.IsNullOrEmpty(bandName))
            {
                newBand.BandName = bandName;
            }
            else
            {
                newBand.BandName = string.Empty;
            }

            newBand.DeltaExpressionInfo.Expression = deltaExprString;

            return newBand;
        }

        /// <summary>
        /// Scans the profile's bands in list order and returns the first band of this subtype whose
        /// function matches, or null if none does. Bands of other types fail the as-cast and are
        /// skipped.
        /// </summary>
        public static CInspectraBandWithFunction GetFirstBandWithFunction(InspectraSpectrumProfile profile, InspectraAnalogSignalFunction function)
        {
            //band function property not allowed to set:
            foreach (CInspectraBand candidate in profile.ProfileBands)
            {
                CInspectraBandWithFunction candidateCast = candidate as CInspectraBandWithFunction;

                if (candidateCast != null && candidateCast.Function == function)
                {
                    return candidateCast;
                }
            }

            return null;
        }

        #region XML-Save/Load
        /// <summary>
        /// The base writes its element first, and the function is added as an int child named
        /// Function. LoadFromXml reads that same name, so the two must be changed together.
        /// </summary>
        public override XmlElement SaveToXml(XmlDocument pDoc)
        {
            XmlElement root = base.SaveToXml(pDoc);

            XmlHelper.AddElement(root, "Function", (int)function);

            return root;
        }

        public override void LoadFromXml(XmlNode bandsNode)
        {
            base.LoadFromXml(bandsNode);

            // A missing Function element gives enum value 0.
            function = (InspectraAnalogSignalFunction)XmlHelper.LoadElementInt(bandsNode, "Function", 0);
        }

        /// <summary>
        /// Copies by round-tripping through XML. A band from the parameterless constructor is
        /// filled by LoadFromXml from this band's saved element, so the copy holds only what
        /// SaveToXml writes.
        /// </summary>
        public override CInspectraBand Clone()
        {
            CInspectraBandWithFunction copy = new CInspectraBandWithFunction();

            XmlDocument doc = new XmlDocument();
            XmlNode node = this.SaveToXml(doc);
            copy.LoadFromXml(node);

            return copy;
        }
        #endregion
    }
    #endregion

    #region CInspectraBandWithPosition
    /// <summary>
    /// Same pattern as the function band, but keyed by a BandPosition. Static helpers map positions
    /// to sideband functions and to fixed names.
    /// </summary>
    [Serializable]
    public class CInspectraBandWithPosition : CInspectraBand, IBandWithPosition
    {
        /// <summary>
        /// Set by the constructor and by LoadFromXml, and written to XML as its integer value.
        /// </summary>
        protected BandPosition position;

        //for deserialization
        public CInspectraBandWithPosition()
            : base()
        {
        }

        public CInspectraBandWithPosition(BandPosition position, int bandNumber, InspectraEventMode eventMode)
            : base(string.Empty, bandNumber, eventMode)
        {
            this.position = position;
            this.bandNumber = bandNumber;
        }

        /// <summary>
        /// Read-only. A position only changes through construction or LoadFromXml.
        /// </summary>
        public virtual BandPosition Position
        {
            get
            {
                return this.position;
            }
        }

        //returns the new band
        public static CInspectraBandWithPosition AddBandWithDelta(InspectraSpectrumProfile profile, BandPosition position, double delta)
        {
            // The number is taken from the count before Add, as in the function band factory.
            BindingList<CInspectraBand> bands = profile.ProfileBands;

            CInspectraBandWithPosition newBand = new CInspectraBandWithPosition(position, bands.Count, profile.EventMode);

            profile.ProfileBands.Add(newBand);

            // The invariant culture keeps the decimal separator a point whatever the current
            // culture is.
            newBand.DeltaExpressionInfo.Expression = delta.ToString(CultureInfo.InvariantCulture);

            return newBand;
        }

        public static CInspectraBandWithPosition AddBandWithDelta(InspectraSpectrumProfile profile, BandPosition position, string deltaExprString)
        {
            return AddBandWithDelta(profile, position, deltaExprString, string.Empty);
        }

        /// <summary>
        /// Appends first, then names the band and stores the raw delta text. A null or empty
        /// bandName leaves the name empty.
        /// </summary>
        public static CInspectraBandWithPosition AddBandWithDelta(InspectraSpectrumProfile profile, BandPosition position, string deltaExprString, string bandName)
        {
            BindingList<CInspectraBand> bands = profile.ProfileBands;

            CInspectraBandWithPosition newBand = new CInspectraBandWithPosition(position, bands.Count, profile.EventMode);

            profile.ProfileBands.Add(newBand);

            if (!String.IsNullOrEmpty(bandName))
            {
                newBand.BandName = bandName;
            }
            else
            {
                newBand.BandName = string.Empty;
            }

            newBand.DeltaExpressionInfo.Expression = deltaExprString;

            return newBand;
        }

        /// <summary>
        /// Returns the first band of this subtype at the given position in list order, or null.
        /// Other band types are skipped by the as-cast.
        /// </summary>
        public static CInspectraBandWithPosition GetFirstBandWithPosition(InspectraSpectrumProfile profile, BandPosition position)
        {
            //band function property not allowed to set:
            foreach (CInspectraBand candidate in profile.ProfileBands)
            {
                CInspectraBandWithPosition candidateCast = candidate as CInspectraBandWithPosition;

                if (candidateCast != null && candidateCast.Position == position)
                {
                    return candidateCast;
                }
            }

            return null;
        }

        /// <summary>
        /// Center, Left and Right each map to their sideband peak function. Any other position
        /// falls through to Minimum.
        /// </summary>
        public static InspectraAnalogSignalFunction GetSidebandPeakFunction(BandPosition position)
        {
            if (position == BandPosition.Center)
                return InspectraAnalogSignalFunction.SidebandCenterPeak;
            else if (position == BandPosition.Left)
                return InspectraAnalogSignalFunction.SidebandLeftPeak;
            else if (position == BandPosition.Right)
                return InspectraAnalogSignalFunction.SidebandRightPeak;
            else
                return InspectraAnalogSignalFunction.Minimum;
        }

        /// <summary>
        /// Same mapping as GetSidebandPeakFunction, but to the RMS functions. Unknown positions
        /// again give Minimum.
        /// </summary>
        public static InspectraAnalogSignalFunction GetSidebandRMSFunction(BandPosition position)
        {
            if (position == BandPosition.Center)
                return InspectraAnalogSignalFunction.SidebandCenterRMS;
            else if (position == BandPosition.Left)
                return InspectraAnalogSignalFunction.SidebandLeftRMS;
            else if (position == BandPosition.Right)
                return InspectraAnalogSignalFunction.SidebandRightRMS;
            else
                return InspectraAnalogSignalFunction.Minimum;
        }

        /// <summary>
        /// Inclusive range test on the function's integer value: 17 and 22 return true, while 16
        /// and 23 return false.
        /// </summary>
        public static bool IsBandWithPosition(InspectraAnalogSignalFunction function)
        {
            int val = (int)function;
            int lower = 17;
            int upper = 22;
            return val >= lower && val <= upper;
        }

        /// <summary>
        /// Returns fixed English text instead of a resource lookup, so the result does not depend
        /// on UI language. An unmatched position gives an empty string.
        /// </summary>
        public static string GetBandPositionNameNotLocalized(BandPosition position)
        {
            if (position == BandPosition.Center)
                return "Center";
            else if (position == BandPosition.Left)
                return "Left";
            else if (position == BandPosition.Right)
                return "Right";
            else
                return string.Empty;
        }

        #region XML-Save/Load
        public override XmlElement SaveToXml(XmlDocument pDoc)
        {
            XmlElement root = base.SaveToXml(pDoc);

            // Written as an int under Position, and read back under the same name in LoadFromXml.
            XmlHelper.AddElement(root, "Position", (int)position);

            return root;
        }

        public override void LoadFromXml(XmlNode bandsNode)
        {
            base.LoadFromXml(bandsNode);

            // A missing Position element falls back to enum value 2.
            position = (BandPosition)XmlHelper.LoadElementInt(bandsNode, "Position", 2);
        }

        /// <summary>
        /// Same XML round-trip copy as the function band, so the copy carries exactly what
        /// SaveToXml writes.
        /// </summary>
        public override CInspectraBand Clone()
        {
            CInspectraBandWithPosition copy = new CInspectraBandWithPosition();

            XmlDocument doc = new XmlDocument();
            XmlNode node = this.SaveToXml(doc);
            copy.LoadFromXml(node);

            return copy;
        }
        #endregion
    }

    #endregion

    #region InspectraSpectrumCalculationProperties
    /// <summary>
    /// class defining the properties of the spectrum calculation specific to CM configuration.
    /// </summary>
    [Serializable()]
    [Obfuscation]
    public class InspectraSpectrumCalculationProperties : InspectraSpectrumCalculationPropertiesBase, IProtectableElement
    {
        /// <summary>
        /// Empty after construction. It is written to and read from the Name element of the
        /// calculation properties.
        /// </summary>
        protected string name;

        protected bool bUnlocked;

        /// <summary>
        /// Each constructor gives a new Guid, so two fresh instances never share an identifier
        /// until one is copied or loaded over.
        /// </summary>
        protected Guid internalId;

        /// <summary>
        /// Same as the bool constructor with false passed to the base.
        /// </summary>
        public InspectraSpectrumCalculationProperties() : base(false)
        {
            this.name = string.Empty;
            this.internalId = Guid.NewGuid();
        }

        public InspectraSpectrumCalculationProperties(bool bUseAllBins) : base(bUseAllBins)
        {
            this.name = string.Empty;
            this.internalId = Guid.NewGuid();
        }

        #region XML-Save/Load

        /// <summary>
        /// Saves the spectrum calculation properties to the corresponding
        /// XmlNode in the configuration file, and optionally calculates a
        /// hash value.
        /// </summary>
        /// <param name="pDoc"> The XmlDocument used for saving</param>
        /// <param name="bHash"> Calculate the saved hash value? </param>
        /// <returns> The saved XmlNode as an XmlElement </returns>
        public override XmlElement SaveToXml(XmlDocument pDoc, bool bHash)
        {
            // The base builds the element and handles bHash. Name and the Guid, in its default
            // hyphenated text form, are then appended to that element.
            XmlElement el = base.SaveToXml(pDoc, bHash);
            XmlHelper.AddElement(el, "Name", this.name);
            XmlHelper.AddElement(el, "InternalId", this.internalId.ToString());
            return el;
        }

        /// <summary>
        /// Loads the spectrum calculation properties from the corresponding
        /// XmlNode in the configuration
        /// </summary>
        /// <param name="profileNode"> The XmlNode to load from</param>
        /// <exception cref="AlviTroException">
        /// No Xml node found where to load from.
        /// </exception>
        public override void LoadFromXml(XmlNode profileNode)
        {
            base.LoadFromXml(profileNode);
            XmlNode node = profileNode["CalculationProperties"]; //make sure profileNode is not null and is an XmlElement

            // By the time this throws, the base load has already run on profileNode.
            if (node == null)
                throw new AlviTroException("InvalidIoConfigFile");

            // A missing Name element gives an empty name.
            this.Name = XmlHelper.LoadElementString(node, "Name", string.Empty);
            // InternalId and Name are both read from the CalculationProperties child; without an
            // id there, the id of profileNode is taken, as before. A missing or unparseable id
            // gets a fresh Guid, so a loaded element always has one.
            if (!Guid.TryParse(XmlHelper.LoadElementString(node, "InternalId", XmlHelper.LoadElementString(profileNode, "InternalId", string.Empty)), out this.internalId))
                this.internalId = Guid.NewGuid();
        }
        #endregion

        #region IClonable
        /// <summary>
        /// Copies through CopyEverythingTo with the id, so the clone reports the same Identifier as
        /// this instance.
        /// </summary>
        public override SpectrumCalculationProperties Clone()
        {
            InspectraSpectrumCalculationProperties copy = new InspectraSpectrumCalculationProperties();
            this.CopyEverythingTo(copy);
            return copy;
        }

        /// <summary>
        /// With bCreateNewId true the id is not copied, so the copy keeps the fresh Guid its
        /// constructor made. With false it gets this instance's id.
        /// </summary>
        public virtual SpectrumCalculationProperties Clone(bool bCreateNewId)
        {
            InspectraSpectrumCalculationProperties copy = new InspectraSpectrumCalculationProperties();
            this.CopyEverythingTo(copy, !bCreateNewId);
            return copy;
        }

        /// <summary>
        /// The base-signature overload always copies the id.
        /// </summary>
        public override void CopyEverythingTo(SpectrumCalculationProperties scp)
        {
            this.CopyEverythingTo(scp, true);
        }

        /// <summary>
        /// The base fields are copied first. Name, and the id when bCopyId is set, are copied only
        /// when the target is this subtype, so any other target gets just the base part.
        /// </summary>
        public virtual void CopyEverythingTo(SpectrumCalculationProperties scp, bool bCopyId)
        {
            base.CopyEverythingTo(scp);
            InspectraSpectrumCalculationProperties iscp = scp as InspectraSpectrumCalculationProperties;
            if (iscp != null)
            {
                iscp.Name = this.Name;
                if (bCopyId)
                {
                    iscp.internalId = this.internalId;
                }
            }
        }
        #endregion

        #region Properties
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public bool Unlocked
        {
            get
            {
                return this.bUnlocked;
            }
            set
            {
                this.bUnlocked = value;
            }
        }

        /// <summary>
        /// Gets If this element is protectable, which type it is.
        /// </summary>
        /// <value></value>
        /// <returns>Protection element type.</returns>
        public ProtectionElementType ProtectionType
        {
            get
            {
                // Every instance reports the same protection type.
                return ProtectionElementType._InspectraCalculationConfiguration_;
            }
        }

        public Guid Identifier
        {
            get
            {
                return this.internalId;
            }
            set
            {
                this.internalId = value;
            }
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Renames placeholders inside expression text by replacing each bracketed old name with the
    /// bracketed new name.
    /// </summary>
    public class ExpressionPlaceholderNameChanger
    {
        public static string ChangePlaceholderNames(string expression, Dictionary<string, string> nameChanges)
        {
            // Null, empty and the literal "0" come back unchanged, because they hold no
            // placeholder to rename.
            if (string.IsNullOrEmpty(expression) || expression == "0")
            {
                return expression;
            }

            // Keys are applied one at a time, each over the result of the previous one, in
            // dictionary enumeration order. So with renames a to b and b to c, whether {a} ends as
            // {b} or {c} depends on that order. ReplacePlaceholders does the same kind of change
            // in a single pass. Matching is ordinal and case-sensitive.
            foreach (string oldPlaceholderName in nameChanges.Keys)
            {
                string newPlaceholderName = nameChanges[oldPlaceholderName];

                expression = expression.Replace(PlaceholderDefinition.GetPlaceholderStringWithBrackets(oldPlaceholderName), PlaceholderDefinition.GetPlaceholderStringWithBrackets(newPlaceholderName));
            }

            return expression;
        }

        /// <summary>
        /// Returns true as soon as any old bracketed name occurs (ordinal, case-sensitive), using
        /// the same guard as ChangePlaceholderNames. Callers can use it to find out if a rewrite
        /// would change anything.
        /// </summary>
        public static bool PlaceholderNameChangedRequired(string expression, Dictionary<string, string> nameChanges)
        {
            if (string.IsNullOrEmpty(expression) || expression == "0")
            {
                return false;
            }

            foreach (string oldPlaceholderName in nameChanges.Keys)
            {
                string newPlaceholderName = nameChanges[oldPlaceholderName];

                if (expression.Contains(PlaceholderDefinition.GetPlaceholderStringWithBrackets(oldPlaceholderName)))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Decides whether a placeholder's declared value type accepts a value of a given static type.
    /// </summary>
    public class PlaceholderValueTypeChecker
    {
        public static bool Allows(PlaceholderValueType settings, StaticValueType currentType)
        {
            // The three Any_ settings accept every value type. The suffix only chooses what kind
            // of default value they start with.
            if (settings == PlaceholderValueType.Any_DefaultValueDigital || settings == PlaceholderValueType.Any_DefaultValueNumeric || settings == PlaceholderValueType.Any_DefaultValueText)
            {
                return true;
            }
            else if (settings == PlaceholderValueType.Digital)
            {
                return currentType == StaticValueType.Digital;
            }
            else if (settings == PlaceholderValueType.Numeric)
            {
                return currentType == StaticValueType.Numeric;
            }
            else
            {
                // Any setting not matched above accepts only Text.
                return currentType == StaticValueType.Text;
            }
        }

        /// <summary>
        /// Turns the two flags into a static type. A non-analog value counts as Digital whatever
        /// bText is, so bAnalog false with bText true is checked as Digital. Analog with text is
        /// Text, and analog without text is Numeric.
        /// </summary>
        public static bool Allows(PlaceholderValueType settings, bool bAnalog, bool bText)
        {
            StaticValueType valueType;
            if (bAnalog)
            {
                if (bText)
                {
                    valueType = StaticValueType.Text;
                }
                else
                {
                    valueType = StaticValueType.Numeric;
                }
            }
            else
            {
                valueType = StaticValueType.Digital;
            }

            return Allows(settings, valueType);
        }
    }

    public static class ValueTypeConverter
    {
        /// <summary>
        /// Numeric and Any_DefaultValueNumeric give Numeric, and the two digital settings give
        /// Digital. Everything else, including Any_DefaultValueText, gives Text.
        /// </summary>
        public static StaticValueType GetStaticValueType(PlaceholderValueType t)
        {
            if (t == PlaceholderValueType.Numeric || t == PlaceholderValueType.Any_DefaultValueNumeric)
            {
                return StaticValueType.Numeric;
            }
            else if (t == PlaceholderValueType.Digital || t == PlaceholderValueType.Any_DefaultValueDigital)
            {
                return StaticValueType.Digital;
            }
            else
            {
                return StaticValueType.Text;
            }
        }
    }

    /// <summary>
    /// A named placeholder used in expressions as {name}. It carries a comment, a unit, a declared
    /// value type and a default StaticValue whose runtime type follows that declared type.
    /// </summary>
    [Obfuscation]
    public class PlaceholderDefinition
    {
        public const PlaceholderValueType DefaultPlaceholderType = PlaceholderValueType.Any_DefaultValueNumeric;

        /// <summary>
        /// Writing this field directly skips the default-value update that the ValueType setter
        /// does.
        /// </summary>
        public PlaceholderValueType valueType;

        string placeholderString;

        string comment;

        StaticValue defaultValue;

        string unit;

        /// <summary>
        /// The default value starts as the zero value of the mapped static type: 0.0, false or an
        /// empty string. The name, comment and unit all start empty.
        /// </summary>
        public PlaceholderDefinition(PlaceholderValueType type)
        {
            valueType = type;

            defaultValue = new StaticValue(type);
            comment = "";
            placeholderString = "";
            unit = "";
        }

        public StaticValue DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                this.defaultValue = value;
            }
        }

        public PlaceholderValueType ValueType
        {
            get
            {
                return valueType;
            }
            set
            {
                // Only a real change does anything. The default value is reset only when the
                // mapped static type differs. Going from Numeric to Any_DefaultValueNumeric keeps
                // the current number, while going from Numeric to Digital resets the default to
                // false.
                if (valueType != value)
                {
                    valueType = value;

                    StaticValueType newType = ValueTypeConverter.GetStaticValueType(value);
                    if (newType != defaultValue.ValueType)
                    {
                        defaultValue.Initialize(newType);
                    }
                }
            }
        }

        /// <summary>
        /// Virtual, so a subclass can show text other than the bare placeholder name.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                return PlaceholderString;
            }
        }

        public string PlaceholderString
        {
            get
            {
                return placeholderString;
            }
            set
            {
                placeholderString = value;
            }
        }

        public string PlaceholderStringWithBrackets
        {
            get
            {
                return GetPlaceholderStringWithBrackets(PlaceholderString);
            }
        }

        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
            }
        }

        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
            }
        }

        /// <summary>
        /// Always includes fmax.
        /// </summary>
        public static PlaceholderDefinition[] GetSpecialPlaceholders()
        {
            return GetSpecialPlaceholders(true);
        }

        public static PlaceholderDefinition[] GetSpecialPlaceholders(bool bIncludeFMax)
        {
            // The array has length 2 with fmax first, or length 1 without it. Speed is always the
            // last entry: passing false gives just [speed].
            PlaceholderDefinition[] result = new PlaceholderDefinition[bIncludeFMax ? 2 : 1];
            if (bIncludeFMax)
            {
                // Each call builds new definitions, so callers can change the returned objects
                // without affecting later calls.
                PlaceholderDefinition firstSpecial = new PlaceholderDefinition(PlaceholderValueType.Numeric);
                firstSpecial.PlaceholderString = FMaxPlaceholderName;
                firstSpecial.Comment = cytaRio.Shared.Properties.Resources.FMaxPlaceholderComment;

                result[0] = firstSpecial;
            }

            PlaceholderDefinition secondSpecial = GetSpecialSpeedPlaceholder();

            result[bIncludeFMax ? 1 : 0] = secondSpecial;

            return result;
        }

        public static bool IsSpecialPlaceholder(string name)
        {
            // Matching ignores case, so "FMAX" and "Speed" both count as special.
            PlaceholderDefinition[] specialPlaceholders = PlaceholderDefinition.GetSpecialPlaceholders();

            foreach (PlaceholderDefinition specialPlaceholder in specialPlaceholders)
            {
                if (string.Compare(specialPlaceholder.PlaceholderString, name, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static PlaceholderDefinition GetSpecialSpeedPlaceholder()
        {
            return new PlaceholderDefinition(PlaceholderValueType.Numeric) { PlaceholderString = SpeedPlaceholderName, Comment = cytaRio.Shared.Properties.Resources.SpeedPlaceholderComment };
        }

        /// <summary>
        /// No checking is done: "a" becomes "{a}" and an empty name becomes "{}".
        /// </summary>
        public static string GetPlaceholderStringWithBrackets(string placeholderString)
        {
            return "{" + placeholderString + "}";
        }

        /// <summary>
        /// Replaces each key of replacements (a bracketed placeholder) by its value in one pass, so
        /// a replaced text is not rewritten again by a later key: renumbering {2} to {3} and {3} to
        /// {4} keeps the two references apart.
        /// </summary>
        public static string ReplacePlaceholders(string expression, Dictionary<string, string> replacements)
        {
            // Keys are escaped so the braces match literally, then joined into one alternation.
            // Each match is looked up by its exact text. replacements needs at least one key: with
            // none, the pattern is empty, matches the empty string and the lookup of "" throws
            // KeyNotFoundException.
            var escapedKeys = new List<string>();
            foreach (string key in replacements.Keys)
            {
                escapedKeys.Add(Regex.Escape(key));
            }
            return Regex.Replace(expression, String.Join("|", escapedKeys), m => replacements[m.Value]);
        }

        /// <summary>
        /// Compared without regard to case wherever this class checks names against it.
        /// </summary>
        public static string FMaxPlaceholderName = "fmax";

        public static string SpeedPlaceholderName = "speed";

        /// <summary>
        /// The checks run in order: an empty name fails, fmax and speed pass only when their flags
        /// allow them, and band or marker names pass when that flag is set. Anything left falls to
        /// the custom-name rule, which rejects fmax and speed. So "fmax" with
        /// validateFmaxPlaceholder false is invalid.
        /// </summary>
        public static bool IsValidPlaceholderName(string name, InspectraSpectrumProfile profile, bool validateBandOrMarkerPlaceholders, bool validateFmaxPlaceholder, bool validateSpeedPlaceholder)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            if (validateFmaxPlaceholder && string.Compare(name, FMaxPlaceholderName, true) == 0)
            {
                return true;
            }

            if (validateSpeedPlaceholder && string.Compare(name, SpeedPlaceholderName, true) == 0)
            {
                return true;
            }

            if (
                validateBandOrMarkerPlaceholders && 
                BandPlaceholderDefinition.IsBandPlaceholder(name, profile, false)
                )
            {
                return true;
            }

            if (
                validateBandOrMarkerPlaceholders && 
                MarkerPlaceholderDefinition.IsMarkerPlaceholder(name, profile)
                )
            {
                return true;
            }

            return IsValidCustomPlaceholderName(name);
        }

        /// <summary>
        /// Rejects braces, square brackets, colons and the two reserved names in any case. An empty
        /// string passes this check; only null fails it.
        /// </summary>
        public static bool IsValidCustomPlaceholderName(string name)
        {
            return name != null
                    && !name.Contains("{")
                    && !name.Contains("}")
                    && !name.Contains("[")
                    && !name.Contains("]")
                    && !name.Contains(":")
                    && string.Compare(name, PlaceholderDefinition.FMaxPlaceholderName, true) != 0
                    && string.Compare(name, PlaceholderDefinition.SpeedPlaceholderName, true) != 0;
        }

        /// <summary>
        /// Compares only the placeholder string with ordinal string equality and ignores comment,
        /// unit, type and default value. A null argument gives false.
        /// </summary>
        public bool EqualsNotOverride(PlaceholderDefinition otherPlaceholderDefinition)
        {
            if (otherPlaceholderDefinition == null)
            {
                return false;
            }

            return this.placeholderString == otherPlaceholderDefinition.PlaceholderString;
        }

        #region XML-Save/Load

        public virtual XmlElement SaveToXml(XmlDocument pDoc)
        {
            // LoadFromXml reads these same child names. The default value is added to this element
            // by StaticValue.SaveToXml under its own element name.
            XmlElement el = pDoc.CreateElement("Placeholder");
            XmlHelper.AddElement(el, "Name", this.placeholderString);
            XmlHelper.AddElement(el, "Comment", this.comment);
            XmlHelper.AddElement(el, "Type", (int)this.valueType);
            XmlHelper.AddElement(el, "Unit", this.unit);
            defaultValue.SaveToXml(el);
            return el;
        }

        public virtual void LoadFromXml(XmlNode placeholderNode)
        {
            this.placeholderString = XmlHelper.LoadElementString(placeholderNode, "Name", string.Empty);
            this.comment = XmlHelper.LoadElementString(placeholderNode, "Comment", string.Empty);

            // A missing Type gives Any_DefaultValueNumeric. The field is set directly, so the
            // default value is not reset here and is loaded from XML just after.
            this.valueType = (PlaceholderValueType)XmlHelper.LoadElementInt(placeholderNode, "Type", (int)DefaultPlaceholderType);

            // A missing Unit keeps the current unit instead of clearing it, unlike Name and
            // Comment, which fall back to empty.
            this.unit = XmlHelper.LoadElementString(placeholderNode, "Unit", this.unit);

            // The default value's runtime type follows whichever default-value element is present,
            // not the Type just read.
            defaultValue.LoadFromXml(placeholderNode);
        }

        #endregion

        /// <summary>
        /// Removes every colon, or maps "speed" in any case to "speed_custom". Anything else comes
        /// back unchanged: "a:b" becomes "ab" and "Speed" becomes "speed_custom".
        /// </summary>
        public static string AdaptInvalidPlaceholderName(string invalidPlaceholderName)
        {
            if (invalidPlaceholderName.Contains(":"))
            {
                return invalidPlaceholderName.Replace(":", "");
            }
            else if (string.Compare(invalidPlaceholderName, PlaceholderDefinition.SpeedPlaceholderName, true) == 0)
            {
                return PlaceholderDefinition.SpeedPlaceholderName + "_" + "custom";
            }
            else
            {
                return invalidPlaceholderName;
            }
        }

        public static bool IsValidNameInSpecialPlaceholder(string name)
        {
            int number;
            // Rejects anything int.TryParse accepts, such as "12", "-3" or " 7" with surrounding
            // spaces.
            if (int.TryParse(name, out number))
            {
                //number not allowed
                return false;
            }

            // Also rejects empty names, brackets, colons and any name holding "fmax" as a
            // case-sensitive substring: "myfmax" fails but "FMax" passes.
            return
                !string.IsNullOrEmpty(name)
                && !name.Contains("{")
                && !name.Contains("}")
                && !name.Contains("[")
                && !name.Contains("]")
                && !name.Contains(":")
                && !name.Contains(FMaxPlaceholderName);
        }

        /// <summary>
        /// Appends fmax and speed unless a definition with exactly that name, compared
        /// case-sensitively, is already in the list. An existing "speed" is kept and not
        /// duplicated, but "Speed" does not block adding another one.
        /// </summary>
        public static void AddSpecialPlaceholdersStatic(List<PlaceholderDefinition> placeholders)
        {
            PlaceholderDefinition[] specialPlaceholders = PlaceholderDefinition.GetSpecialPlaceholders();

            for (int i = 0; i < specialPlaceholders.Length; i++)
            {
                bool found = false;

                foreach (PlaceholderDefinition pd in placeholders)
                {
                    if (pd.PlaceholderString == specialPlaceholders[i].PlaceholderString)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    placeholders.Add(specialPlaceholders[i]);
                }
            }
        }

        public static ExpressionInfo AddScalingFactorToPlaceholder(string placeholderName, ExpressionInfo expressionInfo, double scalingFactor, bool bCloneExpressionInfo)
        {
            //setting a cloned copy is important for undo purpose

            if (scalingFactor == 1)
            {
                // A factor of exactly 1 returns the very same object untouched, with no clone
                // made.
                return expressionInfo;
            }

            string newExpressionString = AddScalingFactorToPlaceholder(placeholderName, expressionInfo.Expression, scalingFactor);

            // Only a changed text is set: on a clone if the caller asked for one, else on the given object.
            if (expressionInfo.Expression != newExpressionString)
            {
                ExpressionInfo newExpressionInfo = bCloneExpressionInfo ? expressionInfo.Clone() : expressionInfo;
                newExpressionInfo.Expression = newExpressionString;
                return newExpressionInfo;
            }
            else
            {
                return expressionInfo;
            }
        }

        /// <summary>
        /// Appends " * factor" after every bracketed occurrence of the name, ignoring case, with
        /// the factor in invariant format. For example, "{a} + {A}" with 0.5 becomes "{a} * 0.5 +
        /// {A} * 0.5".
        /// </summary>
        public static string AddScalingFactorToPlaceholder(string placeholderName, string expression, double scalingFactor)
        {
            if (scalingFactor == 1)
            {
                return expression;
            }

            string placeholderStringWithBrackets = GetPlaceholderStringWithBrackets(placeholderName);
            string scalingFactorString = scalingFactor.ToString(CultureInfo.InvariantCulture);

            string sb = expression;

            // The search runs from the end backwards, so each insertion only shifts text that has
            // already been handled. An empty expression starts at -1 and skips the loop.
            int indexStart = expression.Length - 1;

            while(indexStart >= 0)
            {
                // Backward LastIndexOf only finds matches that lie wholly within positions 0 to
                // indexStart.
                int index = sb.LastIndexOf(placeholderStringWithBrackets, indexStart, StringComparison.InvariantCultureIgnoreCase);

                if (index < 0)
                {
                    break;
                }
                else
                {
                    sb = sb.Remove(index, placeholderStringWithBrackets.Length);

                    sb = sb.Insert(index, placeholderStringWithBrackets + " * " + scalingFactorString);

                    // The next search starts just before this match, so the inserted text is never
                    // searched again and an occurrence is scaled only once.
                    indexStart = index - 1;
                }
            }

            return sb;
        }

        public PlaceholderDefinition Clone()
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = this.SaveToXml(doc);
            // Built with the current ValueType so defaultValue exists before LoadFromXml fills
            // every field from the saved element.
            PlaceholderDefinition copy = new PlaceholderDefinition(ValueType);
            copy.LoadFromXml(node);

            return copy;
        }

        /// <summary>
        /// Overwrites the target's name, comment, type, unit and default value with this
        /// definition's values through an XML round-trip.
        /// </summary>
        public void CopyTo(PlaceholderDefinition placeholderDefintion)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = this.SaveToXml(doc);
            placeholderDefintion.LoadFromXml(node);
        }
    }

    /// <summary>
    /// Holds one value that is a double, a bool or a string. Its type is read from the runtime type
    /// of that value, not stored separately.
    /// </summary>
    public class StaticValue
    {
        private object value;

        public StaticValue(StaticValueType type)
        {
            this.Initialize(type);
        }

        public StaticValue(PlaceholderValueType type)
        {
            // The placeholder type is mapped first, so the Any_ types start as the zero value of
            // their default kind.
            this.Initialize(ValueTypeConverter.GetStaticValueType(type));
        }

        public StaticValue(double v)
        {
            value = v;
        }

        public StaticValue(bool v)
        {
            value = v;
        }

        public StaticValue(string t)
        {
            // A null string leaves value null, which ValueType then reports as Numeric.
            value = t;
        }


        public object Value
        {
            get
            {
                return this.value;
            }
        }

        /// <summary>
        /// Sets the zero value of the type. Any type other than the three listed throws
        /// ArgumentException.
        /// </summary>
        public void Initialize(StaticValueType type)
        {
            if (type == StaticValueType.Numeric)
            {
                this.value = 0.0;
            }
            else if (type == StaticValueType.Text)
            {
                this.value = string.Empty;
            }
            else if (type == StaticValueType.Digital)
            {
                this.value = false;
            }
            else
            {
                throw new ArgumentException("The Any type is not allowed here");
            }
        }

        public StaticValueType ValueType
        {
            get
            {
                // Anything that is neither string nor bool, including null, counts as Numeric.
                if (value is string)
                {
                    return StaticValueType.Text;
                }
                else if (value is bool)
                {
                    return StaticValueType.Digital;
                }
                else
                {
                    return StaticValueType.Numeric;
                }
            }
        }

        /// <summary>
        /// The target takes this value as it is, so the target's type changes to match this one.
        /// </summary>
        public void CopyTo(StaticValue v)
        {
            v.value = this.value;
        }

        /// <summary>
        /// Only string, double and bool are kept. Anything else, such as an int 5, a float or a
        /// null, becomes 0.0.
        /// </summary>
        public void SetValue(object v)
        {
            if (v is string)
            {
                this.value = v as string;
            }
            else if (v is double)
            {
                this.value = (double)v;
            }
            else if (v is bool)
            {
                this.value = (bool)v;
            }
            else
                this.value = 0.0;
        }

        public string TextValue
        {
            get
            {
                // Non-text values read as an empty string.
                string text = value as string;
                if (text != null)
                    return text;
                else
                    return string.Empty;
            }
        }

        public bool DigitalValue
        {
            get
            {
                // True only when the value is the bool true. Numbers and text read as false.
                bool digital = value is bool && (bool)value;
                return digital;
            }
        }

        public double NumericValue
        {
            get
            {
                if (value is double)
                {
                    return (double)value;
                }
                else if (value is bool)
                {
                    // A bool reads as 1 or 0. Text and null read as 0.0.
                    return DigitalValue ? 1 : 0;
                }
                return 0.0;
            }
        }

        public void SaveToXml(XmlElement e)
        {
            // Writes one of three element names chosen by type. LoadFromXml tells the types apart
            // by which of these names is present. A null value writes nothing.
            if (value is double)
            {
                XmlHelper.AddElement(e, "DefaultValue", (double)value);
            }
            else if (value is bool)
            {
                XmlHelper.AddElement(e, "DefaultValueBool", (bool)value);
            }
            else if (value is string)
            {
                XmlHelper.AddElement(e, "DefaultValueText", (string)value);
            }
        }

        public void LoadFromXml(XmlNode n)
        {
            // The child axis limits the test to direct children. The bool element is checked
            // first, then the text element. Otherwise DefaultValue is read as a number, and a
            // missing one gives Numeric 0.0.
            if (n.SelectSingleNode("child::DefaultValueBool") != null)
            {
                value = XmlHelper.LoadElementBool(n, "DefaultValueBool", false);
            }
            else if (n.SelectSingleNode("child::DefaultValueText") != null)
            {
                value = XmlHelper.LoadElementString(n, "DefaultValueText", string.Empty);
            }
            else
            {
                value = XmlHelper.LoadElementDouble(n, "DefaultValue", 0.0);
            }
        }

        public string ToStringForExpression()
        {
            if (this.ValueType == StaticValueType.Text)
            {
                // The text is wrapped in double quotes as it stands.
                return "\"" + this.TextValue + "\"";
            }
            else if (this.ValueType == StaticValueType.Digital)
            {
                // bool.ToString gives "True" or "False", so true is emitted as "True()".
                return this.DigitalValue.ToString() + "()";
            }
            else
            {
                return NumericValue.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Unlike ToStringForExpression, a number here uses the current culture, and a bool shows
        /// as plain "True" or "False".
        /// </summary>
        public override string ToString()
        {
            if (this.ValueType == StaticValueType.Text)
            {
                return TextValue;
            }
            else
            {
                return value.ToString();
            }
        }

        #region EqualsNotOverride
        public bool EqualsNotOverride(StaticValue other)
        {
            if (other == null)
            {
                return false;
            }

            // object.Equals compares the boxed values by type and value: 1.0 equals 1.0, but true
            // does not equal 1.0.
            return object.Equals(this.value, other.Value);
        }
        #endregion

        #region Clone
        public StaticValue Clone()
        {
            // Created with the same type, and then given this value.
            StaticValue clone = new StaticValue(this.ValueType);
            this.CopyTo(clone);
            return clone;
        }
        #endregion
    }

    /// <summary>
    /// Base for resolving numbered elements of a profile when special placeholders are handled.
    /// Profile must be set before any lookup. Each subclass casts it to the profile type it needs
    /// and returns null, or an empty list, when the cast fails.
    /// </summary>
    public abstract class SpecialContext
    {
        public InspectraProfileBase Profile;

        public bool ExcludeResultPlaceholders = false;

        public string ElementName = "";

        public abstract INameAndNumber GetElement(int number, SpecialPlaceholderType specialPlaceholderType);

        public abstract List<INameAndNumber> GetElements();

    }

    /// <summary>
    /// Adds the abbreviation used for the center placeholder kind.
    /// </summary>
    public abstract class SpecialContext2 : SpecialContext
    {
        public string CenterAbbreviation;

        public SpecialContext2(string centerAbbreviation)
            : base()
        {
            this.CenterAbbreviation = centerAbbreviation;
        }

    }

    /// <summary>
    /// Holds one abbreviation for each band placeholder kind alongside the center one. Lookups
    /// resolve bands of a spectrum profile.
    /// </summary>
    public class SpecialBandContext : SpecialContext2
    {
        public string DeltaAbbreviation;
        public string PeakAbbreviation;
        public string PeakFrequencyAbbreviation;
        public string RMSAbbreviation;
        public string PeakPhaseAbbreviation;
        public string CrestAbbreviation;

        public SpecialBandContext(string centerAbbreviation, string deltaAbbreviation, string peakAbbreviation, string rmsAbbreviation, string peakFrequenyAbbreviation, string peakPhaseAbbreviation, string crestAbbreviation)
            : base(centerAbbreviation)
        {
            this.DeltaAbbreviation = deltaAbbreviation;
            this.PeakAbbreviation = peakAbbreviation;
            this.PeakFrequencyAbbreviation = peakFrequenyAbbreviation;
            this.RMSAbbreviation = rmsAbbreviation;
            this.PeakPhaseAbbreviation = peakPhaseAbbreviation;
            this.CrestAbbreviation = crestAbbreviation;
        }

        /// <summary>
        /// Null when Profile is unset or is not a spectrum profile.
        /// </summary>
        private InspectraSpectrumProfile SpectrumProfile
        {
            get
            {
                return Profile as InspectraSpectrumProfile;
            }
        }

        public override INameAndNumber GetElement(int number, SpecialPlaceholderType specialPlaceholderType)
        {
            // Every band placeholder kind resolves to the same band for a given number. The kind
            // only filters which requests are answered, and any other kind gives null.
            if (specialPlaceholderType == SpecialPlaceholderType.Center
                || specialPlaceholderType == SpecialPlaceholderType.Delta
                || specialPlaceholderType == SpecialPlaceholderType.Peak
                || specialPlaceholderType == SpecialPlaceholderType.PeakFrequency
                || specialPlaceholderType == SpecialPlaceholderType.RMS
                || specialPlaceholderType == SpecialPlaceholderType.PeakPhase
                || specialPlaceholderType == SpecialPlaceholderType.Crest
                )
            {
                return SpectrumProfile?.GetBand(number);
            }

            return null;
        }

        public override List<INameAndNumber> GetElements()
        {
            // Returns the bands in profile order. If there is no spectrum profile, the list is
            // empty rather than null.
            List<INameAndNumber> result = new List<INameAndNumber>();

            if (SpectrumProfile == null)
            {
                return result;
            }

            foreach (CInspectraBand band in SpectrumProfile?.ProfileBands)
            {
                result.Add(band);
            }

            return result;
        }
    }

    /// <summary>
    /// Resolves markers of a spectrum profile, and only for the center placeholder kind.
    /// </summary>
    public class SpecialMarkerContext : SpecialContext2
    {
        public SpecialMarkerContext(string centerAbbreviation)
            : base(centerAbbreviation)
        {
        }

        private InspectraSpectrumProfile SpectrumProfile
        {
            get
            {
                return Profile as InspectraSpectrumProfile;
            }
        }

        public override INameAndNumber GetElement(int number, SpecialPlaceholderType specialPlaceholderType)
        {
            // Only Center finds a marker. Other kinds, or a missing spectrum profile, give null.
            if (specialPlaceholderType == SpecialPlaceholderType.Center)
            {
                return SpectrumProfile?.GetMarker(number);
            }

            return null;
        }

        public override List<INameAndNumber> GetElements()
        {
            // Returns the markers in profile order, or an empty list when Profile is not a
            // spectrum profile.
            List<INameAndNumber> result = new List<INameAndNumber>();

            if (SpectrumProfile == null)
            {
                return result;
            }

            foreach (CInspectraMarker marker in SpectrumProfile.ProfileMarkers)
            {
                result.Add(marker);
            }

            return result;
        }
    }

    /// <summary>
    /// Resolves analog and digital computations of a computation profile. The bool flag chooses
    /// between the two kinds.
    /// </summary>
    public class SpecialComputationContext : SpecialContext
    {
        public SpecialComputationContext()
            : base()
        {
        }

        /// <summary>
        /// Gives the result abbreviation for analog or digital computations.
        /// </summary>
        public string GetAbbreviation(bool bAnalog)
        {
            if (bAnalog)
            {
                return ComputationPlaceholderDefinition.ResultAbbreviationAnalog;
            }
            else
            {
                return ComputationPlaceholderDefinition.ResultAbbreviationDigital;
            }
        }

        public SpecialPlaceholderType GetSpecialPlaceholderType(bool bAnalog)
        {
            if (bAnalog)
            {
                return SpecialPlaceholderType.AnalogSignal;
            }
            else
            {
                return SpecialPlaceholderType.DigitalSignal;
            }
        }

        private InspectraComputationProfile ComputationProfile
        {
            get
            {
                return Profile as InspectraComputationProfile;
            }
        }

        public override INameAndNumber GetElement(int number, SpecialPlaceholderType specialPlaceholderType)
        {
            // The analog or digital kind becomes the bool passed to GetComputation. Any other
            // kind, or a profile of another type, gives null.
            if (specialPlaceholderType == SpecialPlaceholderType.AnalogSignal)
            {
                return ComputationProfile?.GetComputation(true, number);
            }
            else if (specialPlaceholderType == SpecialPlaceholderType.DigitalSignal)
            {
                return ComputationProfile?.GetComputation(false, number);
            }
            return null;
        }

        public override List<INameAndNumber> GetElements()
        {
            // Analog computations come first, then digital ones, each in profile order. The list
            // is empty when Profile is not a computation profile.
            List<INameAndNumber> result = new List<INameAndNumber>();

            if (ComputationProfile == null)
            {
                return result;
            }

            foreach (Computation computation in ComputationProfile.AnalogComputations)
            {
                result.Add(computation);
            }
            foreach (Computation computation in ComputationProfile.DigitalComputations)
            {
                result.Add(computation);
            }

            return result;
        }
    }
}
