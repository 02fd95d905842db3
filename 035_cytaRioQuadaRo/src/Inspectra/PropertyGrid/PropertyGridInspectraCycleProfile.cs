/*
 * Wraps an InspectraCycleProfile so a property grid can edit it. The class implements
 * ICustomTypeDescriptor, and GetProperties builds a new descriptor list on every call from the
 * profile's current values. Each public property forwards straight to the wrapped profile or to
 * its CalculationProperties, so grid edits change the profile itself. The list depends on that
 * state: an InspectraCycleAIProfile gets a read-only samples entry and no subcycle or band
 * entries, UseSubCycles picks the samples label and adds NrSubCycles, NrCyclesPerCalculation above
 * 1 adds AveragingType, and a non-Fixed band configuration adds BandFunctions. The IsBold methods
 * are handed to the descriptors as callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Drawing.Design;
using cytaRio.Shared.Inspectra;
using cytaRio.QuadaRo.Properties;

namespace cytaRio.Shared.Gui.Inspectra.PropertyGrid
{
    [ObfuscationAttribute(Exclude = true, Feature = "renaming")]
    public class PropertyGridInspectraCycleProfile : ICustomTypeDescriptor
    {
        /// <summary>
        /// Every property accessor reads through this reference; it may be null, and GetProperties
        /// then returns an empty list.
        /// </summary>
        private InspectraCycleProfile inspectraProfile = null;

        public PropertyGridInspectraCycleProfile(InspectraCycleProfile inspectraProfile)
        {
            this.inspectraProfile = inspectraProfile;
        }



        /// <summary>
        /// True for an InspectraCycleAIProfile or a subtype of it; false for any other profile and
        /// for null, because `is` fails on null.
        /// </summary>
        private bool IsAIProfile
        {
            get
            {
                ///In case of an AIprofile we only show the properties that are used for the task of extracting the metadata,
                /// because the number of cycles depend on the surrounding computational models and if we extract this cycle property then this can conflict with the computational model.    
                return (inspectraProfile is InspectraCycleAIProfile);
            }
        }

        /// <summary>
        /// Typed view of the same profile; it is null whenever IsAIProfile is false, which
        /// NrSamplesPerCycleReadOnly checks before using it.
        /// </summary>
        private InspectraCycleAIProfile InspectraCycleAIProfile => inspectraProfile as InspectraCycleAIProfile;

        /// <summary>
        /// A new profile is used by every accessor at once, and by the descriptor list from the
        /// next GetProperties call on.
        /// </summary>
        public InspectraCycleProfile Profile
        {
            get { return inspectraProfile; }
            set { inspectraProfile = value; }
        }


        public void ProfileUpdatedOutsidePropertyGrid()
        {
        }


        #region extra methods
        /// <summary>
        ///  This property (of object with same name) determines 
        /// if a property should be shown in bold.
        /// </summary>
        private bool IsBoldAveragingType(object o)
        {
            // Bold whenever averaging is set to anything other than the enum's zero value; the
            // argument is ignored, as in the other IsBold methods.
            bool retVal = (AveragingType != default(InspectraAveragingType));
            return retVal;
        }

        private bool IsBoldUseSubCycles(object o)
        {
            return UseSubCycles;
        }

        /// <summary>
        /// Bold only for non-AI profiles with a value other than 1: 3 gives true, 1 gives false,
        /// and an AI profile gives false whatever the value.
        /// </summary>
        private bool IsBoldNrCyclesPerCalculation(object o)
        {
            return !IsAIProfile && !(NrCyclesPerCalculation == 1);
        }

        /// <summary>
        /// Only LevelTrigger is shown bold; every other trigger mode is plain.
        /// </summary>
        private bool IsBoldTriggerMode(object o)
        {
            return TriggerMode == InspectraTriggerMode.LevelTrigger;
        }

        private bool IsBoldBandConfigurationType(object o)
        {
            return BandConfigurationType != IncycleBandConfigurationType.Event && BandConfigurationType != IncycleBandConfigurationType.Fixed;
        }


        #endregion



        #region IcustomTypeProvider implementation


        /// <summary>
        /// Delegates with null attributes, so both overloads return the same list.
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }


        // custom stuff
        public PropertyDescriptorCollection GetProperties(
            Attribute[] attributes)
        {

            // Passing true makes TypeDescriptor skip this class's own ICustomTypeDescriptor
            // implementation and reflect the real public properties; without it the call would
            // come back into this method.
            PropertyDescriptorCollection defaultCollection = TypeDescriptor.GetProperties(this, attributes, true);

            // Only descriptors added below reach the grid; a public property left out stays
            // hidden.
            PropertyDescriptorCollection collection = new PropertyDescriptorCollection(null);
           
            // A null profile gives an empty grid instead of letting the accessors dereference
            // null.
            if (inspectraProfile == null)
                return collection;

            


            LocalizedPropertyDescriptor pd = null;

            // SensorUnit
            PropertyDescriptor sensorUnitDescriptor = defaultCollection["SensorUnit"];
            // A new converter is built on each call, given the three units from
            // GetAllowedSensorUnitEnumValues as standard values, with false passed to the
            // exclusivity setting.
            EnumOrStringConverterShared<InspectraUnit> sensorUnitConverter = new EnumOrStringConverterShared<InspectraUnit>();
            sensorUnitConverter.ChangeStandardValueCollection(GetAllowedSensorUnitEnumValues());
            sensorUnitConverter.ChangeStandardValueCollectionExclusive(false);
            pd = new LocalizedPropertyDescriptor(sensorUnitDescriptor, false, sensorUnitConverter);
            pd.ChangeShouldBeBoldInPropertyGridHandler(new ShouldBeBoldInPropertyGridHandler(IsBoldSensorUnit));
            pd.MoveCategoryUp(7);
            collection.Add(pd);






            // Non-AI profiles get the int property with an IntegerRangeConverter bounded 2 to
            // 10000; AI profiles get the string property NrSamplesPerCycleReadOnly with true as
            // the second argument.
            if (!IsAIProfile)
            {
                // Because of the new subcycles functionality (A and B patterns) the value of a different property name has to be shown
                PropertyDescriptor samplesPerCycleDescriptor = defaultCollection[UseSubCycles ? "NrSamplesPerSubcycle" : "NrSamplesPerCycle"];
                // Both candidate names read the same NrSamplesPerSubCycle value, so the choice
                // changes only the localized label: UseSubCycles true picks NrSamplesPerSubcycle,
                // false picks NrSamplesPerCycle.
                IntegerRangeConverter samplesPerCycleConverter = new IntegerRangeConverter(2, 10000);
                pd = new LocalizedPropertyDescriptor(samplesPerCycleDescriptor, false, samplesPerCycleConverter);
                pd.MoveCategoryUp(7);
                collection.Add(pd);
            }
            else
            {
                // The string property lets the grid show a message instead of a number when the AI
                // model is invalid.
                pd = new LocalizedPropertyDescriptor(defaultCollection["NrSamplesPerCycleReadOnly"], true);
                pd.MoveCategoryUp(7);
                collection.Add(pd);
            }





            // Subcycle settings are left out for AI profiles. NrSubCycles is listed only while
            // UseSubCycles is true, so toggling it changes the list only when the grid asks for
            // properties again.
            if (!IsAIProfile)
            {

                pd = new LocalizedPropertyDescriptor(defaultCollection["UseSubCycles"], false);
                pd.ChangeShouldBeBoldInPropertyGridHandler(new ShouldBeBoldInPropertyGridHandler(IsBoldUseSubCycles));
                pd.MoveCategoryUp(7);
                collection.Add(pd);

                // subcycles
                if (UseSubCycles)
                {
                    PropertyDescriptor numberOfSubCyclesDescriptor = defaultCollection["NrSubCycles"];
                    // The converter bounds NrSubCycles to 2 to 100.
                    IntegerRangeConverter numberOfSubCyclesConverter = new IntegerRangeConverter(2, 100);
                    pd = new LocalizedPropertyDescriptor(numberOfSubCyclesDescriptor, false, numberOfSubCyclesConverter);
                    pd.MoveCategoryUp(7);
                    collection.Add(pd);
                }
            }


            // Listed for every profile type, including AI, with a 1 to 500 range; for AI profiles
            // IsBoldNrCyclesPerCalculation never returns true.
            PropertyDescriptor nrcyclesDescriptor = defaultCollection["NrCyclesPerCalculation"];
            IntegerRangeConverter nrCyclesConverter = new IntegerRangeConverter(1, 500);
            pd = new LocalizedPropertyDescriptor(nrcyclesDescriptor, false, nrCyclesConverter);
            pd.ChangeShouldBeBoldInPropertyGridHandler(new ShouldBeBoldInPropertyGridHandler(IsBoldNrCyclesPerCalculation));
            pd.MoveCategoryUp(5);
            collection.Add(pd);

            //Averaging
            if (NrCyclesPerCalculation > 1)
            {
                // AveragingType is offered only when NrCyclesPerCalculation exceeds 1: 2 shows it
                // and 1 hides it. Its standard values are limited to NoAveraging, AveragingOfShape
                // and AveragingOfResidual.
                PropertyDescriptor averagingTypeDescriptor = defaultCollection["AveragingType"];
                InspectraEnumConverter averagingConverter = new InspectraEnumConverter(typeof(InspectraAveragingType));
                averagingConverter.ChangeStandardValueCollection(new List<object>() { InspectraAveragingType.NoAveraging, InspectraAveragingType.AveragingOfShape, InspectraAveragingType.AveragingOfResidual });
                pd = new LocalizedPropertyDescriptor(averagingTypeDescriptor, false, averagingConverter);
                pd.ChangeShouldBeBoldInPropertyGridHandler(new ShouldBeBoldInPropertyGridHandler(IsBoldAveragingType));
                pd.MoveCategoryUp(5);
                collection.Add(pd);
            }


            //TriggerMode
            PropertyDescriptor triggerModeDescriptor = defaultCollection["TriggerMode"];
            // TriggerMode is listed for every profile; no restricted value list is set on its
            // converter, unlike averaging.
            InspectraEnumConverter triggerModeConverter = new InspectraEnumConverter(typeof(InspectraTriggerMode));
            pd = new LocalizedPropertyDescriptor(triggerModeDescriptor, false, triggerModeConverter);
            pd.ChangeShouldBeBoldInPropertyGridHandler(new ShouldBeBoldInPropertyGridHandler(IsBoldTriggerMode));
            pd.MoveCategoryUp(4);
            collection.Add(pd);

            //Output
            

            if (!IsAIProfile)
            {

                // BandFunctions is shown for non-AI profiles unless the band configuration is
                // Fixed; reading BandConfigurationType throws InvalidCastException if
                // CalculationProperties is not a CycleCalculationProperties.
                if (BandConfigurationType != IncycleBandConfigurationType.Fixed)
                {
                    pd = new LocalizedPropertyDescriptor(defaultCollection["BandFunctions"], false);
                    pd.MoveCategoryUp(3);
                    collection.Add(pd);
                }


            }

            return collection;
        }

        /// <summary>
        /// Returns a new three-entry list on each call; other InspectraUnit members are not given
        /// as standard values.
        /// </summary>
        List<InspectraUnit> GetAllowedSensorUnitEnumValues()
        {
            return new List<InspectraUnit>()
            {
                InspectraUnit.Automatic,
                InspectraUnit.Volt,
                InspectraUnit.MilliPascal
            };
        }

        /// <summary>
        ///  This property (of object with same name) determines 
        /// if a property should be shown in bold.
        /// </summary>
        public bool IsBoldSensorUnit(object obj)
        {
            // A null profile counts as bold. Otherwise only the enum value Automatic is plain; any
            // other enum member, or a value that is not an enum, is bold.
            if (inspectraProfile == null)
                return true;

            if (SensorUnit.IsEnumValue && SensorUnit.EnumValue == InspectraUnit.Automatic)
                return false;

            return true;
        }



        /// <summary>
        /// SensorUnit
        /// </summary>
        [LocalizedPropertyAttribute("InspectraSensorUnit")]
        [TypeConverter(typeof(EnumOrStringConverterShared<InspectraUnit>))]
        public EnumOrString<InspectraUnit> SensorUnit
        {
            // An EnumOrString holds either an InspectraUnit member, tested through IsEnumValue, or
            // a value that is not an enum member.
            get { return ((InspectraProfileBase)inspectraProfile).SensorUnit; }
            set { ((InspectraProfileBase)inspectraProfile).SensorUnit = value; }
        }

        [LocalizedPropertyAttribute("Inspectra.NrSamplesPerCycle")]

        public int NrSamplesPerCycle
        {
            get
            {
                // Same backing value as NrSamplesPerSubcycle; only the localized label differs.
                return inspectraProfile.NrSamplesPerSubCycle;
            }
            set
            {
                inspectraProfile.NrSamplesPerSubCycle = value;
            }
        }

        /// <summary>
        /// For an AI profile the count is returned only when ModelWithMetadata.Valid is true; a
        /// non-AI profile always gets the plain count.
        /// </summary>
        [LocalizedPropertyAttribute("Inspectra.NrSamplesPerCycle")]
        public string NrSamplesPerCycleReadOnly
        {
            get
            {
                // Will never be invoked by GUI, since in GUI it can only be "AI"
                if (InspectraCycleAIProfile == null)
                    return NrSamplesPerCycle.ToString();
                // If model is invalid, write resource-string UnknownNoONNX
                // on one line: the grid shows it in a one-line text box, where under Mono a line break overruns libgdiplus's heap
                if (!InspectraCycleAIProfile.ModelWithMetadata.Valid)
                    return string.Join(" ", Resources.UnknownNoONNX.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
                // else returns string
                else 
                    return NrSamplesPerCycle.ToString();
            }
        }

        /// <summary>
        /// NrSamplesPerSubcycle
        /// </summary>
        [LocalizedPropertyAttribute("Inspectra.NrSamplesPerSubCycle")]
        public int NrSamplesPerSubcycle
        {
            get
            {
                return inspectraProfile.NrSamplesPerSubCycle;
            }
            set
            {
                inspectraProfile.NrSamplesPerSubCycle = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.UseSubCycles")]
        public bool UseSubCycles
        {
            // Changing this changes which descriptors GetProperties returns, so the grid sees the
            // difference only after it fetches properties again.
            get
            {
                return inspectraProfile.UseSubCycles;
            }
            set
            {
                inspectraProfile.UseSubCycles = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.NrSubCycles")]
        public int NrSubCycles
        {
            get
            {
                return inspectraProfile.NrSubCycles;
            }
            set
            {
                inspectraProfile.NrSubCycles = value;
            }
        }


        [LocalizedPropertyAttribute("Inspectra.NrCyclesPerCalculation")]
        public int NrCyclesPerCalculation
        {
            get
            {
                // Drives both bold display and whether AveragingType is listed.
                return inspectraProfile.NrCyclesPerCalculation;
            }
            set
            {
                inspectraProfile.NrCyclesPerCalculation = value;
            }
        }

        [LocalizedPropertyAttribute("InspectraCycle.AveragingType")]
        public InspectraAveragingType AveragingType
        {
            get
            {
                return inspectraProfile.AveragingType;
            }
            set
            {
                inspectraProfile.AveragingType = value;
            }

        }

        /// <summary>
        /// TriggerMode
        /// </summary>
        [LocalizedPropertyAttribute("Inspectra.TriggerMode")]
        public InspectraTriggerMode TriggerMode
        {
            get { return inspectraProfile.TriggerMode; }
            set { inspectraProfile.TriggerMode = value; }
        }

        /// <summary>
        /// BandConfigurationType
        /// </summary>
        [LocalizedPropertyAttribute("Incycle.BandConfigurationType")]
        public IncycleBandConfigurationType BandConfigurationType
        {
            // Reaches through CalculationProperties, which must be a CycleCalculationProperties or
            // the cast throws; FixedNumberOfBands and BandFunctions use the same cast.
            get { return ((CycleCalculationProperties)inspectraProfile.CalculationProperties).BandConfigurationType; }
            set { ((CycleCalculationProperties)inspectraProfile.CalculationProperties).BandConfigurationType = value; }
        }

        /// <summary>
        /// FixedNumberOfBands
        /// </summary>
        [LocalizedPropertyAttribute("Incycle.FixedNumberOfBands")]
        public int FixedNumberOfBands
        {
            get { return ((CycleCalculationProperties)inspectraProfile.CalculationProperties).FixedNumberOfBands; }
            set { ((CycleCalculationProperties)inspectraProfile.CalculationProperties).FixedNumberOfBands = value; }
        }

        /// <summary>
        /// BandFunctions
        /// </summary>
        [LocalizedPropertyAttribute("Incycle.AreaResults")]
        [EditorAttribute(typeof(InspectraFunctionCheckedListboxEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CycleBandFunctionList BandFunctions
        {
            // Edited through InspectraFunctionCheckedListboxEditor, declared by the Editor
            // attribute; the setter replaces the whole list object.
            get { return ((CycleCalculationProperties)inspectraProfile.CalculationProperties).BandFunctions; }
            set { ((CycleCalculationProperties)inspectraProfile.CalculationProperties).BandFunctions = value; }
        }

        #endregion

        #region Implementation of ICustomTypeDescriptor

        /// <summary>
        /// These members pass true so TypeDescriptor answers from reflection instead of calling
        /// back into this class.
        /// </summary>
        public virtual string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public virtual AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public virtual string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public virtual TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public virtual EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public virtual PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public virtual object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public virtual EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public virtual EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Descriptors act on this wrapper, whose properties forward to the profile.
        /// </summary>
        public virtual object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }





        #endregion



    }
}
