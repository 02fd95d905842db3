/*
 * Wraps an InspectraOrbitProfile for a property grid in one of two modes. In normal mode the grid
 * lists sensor unit, angle, offset, key phasor, direction, clearance and shaft home entries; in
 * calculation mode it lists samples per revolution, the derived OrbitResolution, orbits per
 * calculation and averaging. GetProperties builds a new descriptor list on each call: it first
 * takes the reflected properties, then wraps the chosen ones in LocalizedPropertyDescriptor with
 * converters. Every property forwards to the wrapped profile, so grid edits go straight to it.
 * LockAll is passed into each descriptor built here, so setting it affects only lists built after
 * the change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Drawing.Design;
using cytaRio.Shared.Inspectra;
using System.Xml.Serialization;

namespace cytaRio.Shared.Gui.Inspectra.PropertyGrid
{
    /// <summary>
    /// Selects which group of settings GetProperties lists. NotCurrent and Current are aliases with
    /// the same values as normal and calculation, so a comparison against normal also matches
    /// NotCurrent.
    /// </summary>
    public enum PropertyGridOrbitMode
    {
        normal,
        calculation,
        // the names 032's orbit profile editor gives its signals grid and its calculations grid
        NotCurrent = normal,
        Current = calculation
    }


    [ObfuscationAttribute(Exclude = true, Feature = "renaming")]
    public class PropertyGridInspectraOrbitProfile : ICustomTypeDescriptor
    {
        /// <summary>
        /// May be null; GetProperties then returns an empty list.
        /// </summary>
        private InspectraOrbitProfile inspectraProfile = null;
        /// <summary>
        /// Has no setter, so switching mode needs a new wrapper.
        /// </summary>
        private PropertyGridOrbitMode propertyGridmode;
        /// <summary>
        /// Read only inside GetProperties, as the second argument of every descriptor built there
        /// except OrbitResolution, which always gets true; it starts as false.
        /// </summary>
        private bool lockAll = false;

        /// <summary>
        /// The mode is fixed here; a null profile is accepted.
        /// </summary>
        public PropertyGridInspectraOrbitProfile(
            InspectraOrbitProfile inspectraProfile,
            PropertyGridOrbitMode propertyGridmode)
        {
            this.inspectraProfile = inspectraProfile;
            this.propertyGridmode = propertyGridmode;
        }


        /// <summary>
        /// A new profile is used by every accessor at once, and by the descriptor list from the
        /// next GetProperties call on.
        /// </summary>
        public InspectraOrbitProfile Profile
        {
            get { return inspectraProfile; }
            set { inspectraProfile = value; }
        }

        public bool LockAll
        {
            get { return lockAll; }
            set { lockAll = value; }
        }


        public void ProfileUpdatedOutsidePropertyGrid()
        {
        }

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


            // Passing true bypasses this class's ICustomTypeDescriptor implementation, which would
            // otherwise lead TypeDescriptor back into this method.
            PropertyDescriptorCollection defaultCollection = TypeDescriptor.GetProperties(this, attributes, true);
            PropertyDescriptorCollection collection = new PropertyDescriptorCollection(null);

            if (inspectraProfile == null)
                return collection;


            LocalizedPropertyDescriptor pd = null;

            // Any other mode value, calculation or its alias Current, falls to the else branch.
            if (propertyGridmode == PropertyGridOrbitMode.normal)
            {
                // SensorUnit
                PropertyDescriptor sensorUnitDescriptor = defaultCollection["SensorUnit"];
                // Unlike the cycle wrapper, this uses EnumOrStringConverter rather than the Shared
                // variant, takes its list from InspectraOrbitProfile.GetSupportedSensorUnits, and
                // passes true to the exclusivity setting.
                var sensorUnitConverter = new EnumOrStringConverter<InspectraUnit>();
                sensorUnitConverter.ChangeStandardValueCollectionExclusive(true);
                sensorUnitConverter.ChangeStandardValueCollection(InspectraOrbitProfile.GetSupportedSensorUnits());
                pd = new LocalizedPropertyDescriptor(sensorUnitDescriptor, lockAll, sensorUnitConverter);
                pd.MoveCategoryUp(8);
                collection.Add(pd);

                //ConfigureFromOutsideEnum based DOUBLE
                List<ConfigureFromOutsideEnum> exceptConfigureList = new List<ConfigureFromOutsideEnum>();
                // exceptConfigureList holds one entry, ConfigureFromOutsideEnum.Configure, and
                // becomes the standard value list of offsetAngleConv, with false passed to its
                // exclusivity setting.
                exceptConfigureList.Add(ConfigureFromOutsideEnum.Configure);


                // One converter instance is shared by AngleX, OffsetX, AngleY and OffsetY, so any
                // change to its value list applies to all four.
                EnumOrDoubleConverter<ConfigureFromOutsideEnum> offsetAngleConv = new EnumOrDoubleConverter<ConfigureFromOutsideEnum>();
                offsetAngleConv.ChangeStandardValueCollection(exceptConfigureList);
                offsetAngleConv.ChangeStandardValueCollectionExclusive(false);

                pd = new LocalizedPropertyDescriptor(defaultCollection["AngleX"], lockAll, offsetAngleConv);
                pd.MoveCategoryUp(10);
                
                collection.Add(pd);

                pd = new LocalizedPropertyDescriptor(defaultCollection["OffsetX"], lockAll, offsetAngleConv);
                pd.MoveCategoryUp(10);
               
                collection.Add(pd);

                pd = new LocalizedPropertyDescriptor(defaultCollection["AngleY"], lockAll, offsetAngleConv);
                pd.MoveCategoryUp(10);
                collection.Add(pd);

                pd = new LocalizedPropertyDescriptor(defaultCollection["OffsetY"], lockAll, offsetAngleConv);
                pd.MoveCategoryUp(10);
                collection.Add(pd);

                // AngleKeyPhasor, Direction, ClearanceDiameter and ShaftHomePosition get no
                // converter argument, unlike the four fields above.
                pd = new LocalizedPropertyDescriptor(defaultCollection["AngleKeyPhasor"], lockAll);
                pd.MoveCategoryUp(10);
                collection.Add(pd);



                pd = new LocalizedPropertyDescriptor(defaultCollection["Direction"], lockAll);
                pd.MoveCategoryUp(10);
                collection.Add(pd);

                pd = new LocalizedPropertyDescriptor(defaultCollection["ClearanceDiameter"], lockAll);
                pd.MoveCategoryUp(11);
                collection.Add(pd);

                pd = new LocalizedPropertyDescriptor(defaultCollection["ShaftHomePosition"], lockAll);
                pd.MoveCategoryUp(11);
                collection.Add(pd);
            }
            else
            {
                // The converter bounds samples per revolution to 2 to 1800.
                PropertyDescriptor samplesPerRevDescriptor = defaultCollection["NrSamplesPerRevolution"];
                IntegerRangeConverter samplesPerRevConverter = new IntegerRangeConverter(2, 1800);
                pd = new LocalizedPropertyDescriptor(samplesPerRevDescriptor, lockAll, samplesPerRevConverter);
                pd.MoveCategoryUp(8);
                collection.Add(pd);

                // OrbitResolution has no setter, and true is passed here whatever LockAll holds.
                pd = new LocalizedPropertyDescriptor(defaultCollection["OrbitResolution"], true);
                pd.MoveCategoryUp(8);
                collection.Add(pd);

                // NrOrbitsPerCalculation gets no range converter, unlike samples per revolution.
                pd = new LocalizedPropertyDescriptor(defaultCollection["NrOrbitsPerCalculation"], lockAll);
                pd.MoveCategoryUp(9);
                collection.Add(pd);

                //Averaging
                InspectraEnumConverter averagingConverter = new InspectraEnumConverter(typeof(InspectraAveragingType));
                // Only NoAveraging and AveragingOfShape are offered, and AveragingType is listed
                // whatever NrOrbitsPerCalculation holds; both differ from the cycle wrapper.
                averagingConverter.ChangeStandardValueCollection(new List<object>() { InspectraAveragingType.NoAveraging, InspectraAveragingType.AveragingOfShape });
                pd = new LocalizedPropertyDescriptor(defaultCollection["AveragingType"], lockAll, averagingConverter);
                pd.MoveCategoryUp(9);
                collection.Add(pd);

            }




            return collection;


        }



        [LocalizedPropertyAttribute("CInspectraOrbitModule.SensorUnit")]
        [TypeConverter(typeof(EnumOrStringConverter<InspectraUnit>))]
        public EnumOrString<InspectraUnit> SensorUnit
        {
            get { return ((InspectraProfileBase)inspectraProfile).SensorUnit; }
            set { ((InspectraProfileBase)inspectraProfile).SensorUnit = value; }
        }

        [LocalizedPropertyAttribute("CInspectraOrbitModule.AngleX")]
        [TypeConverter(typeof(EnumOrDoubleConverter<ConfigureFromOutsideEnum>))]
        public EnumOrDouble<ConfigureFromOutsideEnum> AngleX
        {
            get { return inspectraProfile.AngleX; }
            set { inspectraProfile.AngleX = value; }
        }

        [LocalizedPropertyAttribute("CInspectraOrbitModule.AngleY")]
        [TypeConverter(typeof(EnumOrDoubleConverter<ConfigureFromOutsideEnum>))]
        public EnumOrDouble<ConfigureFromOutsideEnum> AngleY
        {
            get { return inspectraProfile.AngleY; }
            set { inspectraProfile.AngleY = value; }
        }

        [LocalizedPropertyAttribute("CInspectraOrbitModule.OffsetX")]
        [TypeConverter(typeof(EnumOrDoubleConverter<ConfigureFromOutsideEnum>))]
        public EnumOrDouble<ConfigureFromOutsideEnum> OffsetX
        {
            get { return inspectraProfile.OffsetX; }
            set { inspectraProfile.OffsetX = value; }
        }

        [LocalizedPropertyAttribute("CInspectraOrbitModule.OffsetY")]
        [TypeConverter(typeof(EnumOrDoubleConverter<ConfigureFromOutsideEnum>))]
        public EnumOrDouble<ConfigureFromOutsideEnum> OffsetY
        {
            get { return inspectraProfile.OffsetY; }
            set { inspectraProfile.OffsetY = value; }
        }

        [LocalizedPropertyAttribute("CInspectraOrbitModule.AngleKeyPhasor")]
        [TypeConverter(typeof(EnumOrDoubleConverter<ConfigureFromOutsideEnum>))]
        public EnumOrDouble<ConfigureFromOutsideEnum> AngleKeyPhasor
        {
            get { return inspectraProfile.AngleKeyPhasor; }
            set { inspectraProfile.AngleKeyPhasor = value; }
        }

        [LocalizedPropertyAttribute("CInspectraOrbitModule.Direction")]
        [TypeConverter(typeof(EnumOrDoubleConverter<ConfigureFromOutsideEnum>))]
        public EnumOrDouble<ConfigureFromOutsideEnum> Direction
        {
            get { return inspectraProfile.Direction; }
            set { inspectraProfile.Direction = value; }
        }

        [LocalizedPropertyAttribute("CInspectraOrbitModule.ClearanceDiameter")]
        [TypeConverter(typeof(EnumOrDoubleConverter<ConfigureFromOutsideEnum>))]
        public EnumOrDouble<ConfigureFromOutsideEnum> ClearanceDiameter
        {
            get { return inspectraProfile.ClearanceDiameter; }
            set { inspectraProfile.ClearanceDiameter = value; }
        }



        [LocalizedPropertyAttribute("CInspectraOrbitModule.NrSamplesPerRevolution")]

        public int NrSamplesPerRevolution
        {
            get
            {
                return inspectraProfile.NrSamplesPerRevolution;
            }
            set
            {
                inspectraProfile.NrSamplesPerRevolution = value;
            }
        }

        [LocalizedPropertyAttribute("CInspectraOrbitModule.NrOrbitsPerCalculation")]

        public int NrOrbitsPerCalculation
        {
            get
            {
                return inspectraProfile.NrOrbitsPerCalculation;
            }
            set
            {
                inspectraProfile.NrOrbitsPerCalculation = value;
            }
        }

        [LocalizedPropertyAttribute("CInspectraOrbitModule.NrPulsesPerRevolution")]

        public int NrPulsesPerRevolution
        {
            get
            {
                return inspectraProfile.NrPulsesPerRevolution;
            }
            set
            {
                inspectraProfile.NrPulsesPerRevolution = value;
            }
        }


        [LocalizedPropertyAttribute("CInspectraOrbitModule.ShaftHomePosition")]

        public OrbitShaftPosition ShaftHomePosition
        {
            get
            {
                return inspectraProfile.ShaftHomePosition;
            }
            set
            {
                inspectraProfile.ShaftHomePosition = value;
            }
        }

        [LocalizedPropertyAttribute("CInspectraOrbitModule.AveragingType")]
        [DefaultValue(InspectraAveragingType.NoAveraging)]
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

        [LocalizedPropertyAttribute("CInspectraOrbitModule.OrbitResolution")]
        public double OrbitResolution
        {
            get
            {
                // Angle per sample, rounded to three decimals: 720 samples give 360/720 = 0.5, and
                // 7 give 51.428571… rounded to 51.429. A count of zero or below returns 0 instead
                // of an infinite or negative angle.
                if (NrSamplesPerRevolution > 0)
                    return Math.Round(360.0 / inspectraProfile.NrSamplesPerRevolution, 3);
                else
                    return 0;
            }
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
