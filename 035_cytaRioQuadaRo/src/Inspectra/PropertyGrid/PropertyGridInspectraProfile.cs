/*
 * Adapts an InspectraSpectrumProfile for display in a property grid by exposing its settings as
 * properties of a wrapper that implements ICustomTypeDescriptor. Most properties forward straight
 * to the wrapped profile, and a few derive values from it and from an optional input timebase
 * source. GetProperties rebuilds the visible rows on every call. It wraps each reflected property
 * in a LocalizedPropertyDescriptor with a read-only flag, an optional converter, a bold-marking
 * predicate and a category offset, and it leaves out rows that the Display checks or the flags
 * exclude. The Update...Lock methods derive the lock flags from the profile; they run on
 * construction, when the profile is replaced, from ProfileUpdatedOutsidePropertyGrid, and when
 * certain properties are set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Design;
using cytaRio.Shared.Inspectra;
using System.Reflection;

namespace cytaRio.Shared.Gui.Inspectra.PropertyGrid
{
    /// <summary>
    /// Holds one profile reference plus display flags and stores no profile data of its own, so
    /// every edit made through these properties lands directly on the profile object passed in.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class PropertyGridInspectraProfile : ICustomTypeDescriptor, INumberOfSamples
    {
        #region Variables
        /// <summary>
        /// When true, GetProperties lists NumberOfLines2 with a dropdown of two values derived from
        /// NumberOfSamples; when false, it lists NumberOfLines1 with its limited editor.
        /// </summary>
        private bool bAllowAllLines;
        /// <summary>
        /// Controls whether GetProperties lists the read-only FrequencyResolution and MaxFrequency
        /// rows.
        /// </summary>
        private bool showInputSignalDependentFields;
        /// <summary>
        /// Wrapped profile; may be null, in which case GetProperties returns no rows, but the
        /// forwarding properties below dereference it and require it to be non-null.
        /// </summary>
        private InspectraSpectrumProfile inspectraProfile;
        /// <summary>
        /// Source of the input signal timebase used by FrequencyResolution; null makes that value
        /// 0.
        /// </summary>
        private IInputTimebase iInputTimebase;
        /// <summary>
        /// When true, GetProperties leaves out the two snapshot rows.
        /// </summary>
        private bool bHideSnapshots = false;
        /// <summary>
        /// Combined into the read-only flag of nearly every row; the band-function rows ignore it,
        /// and a few computed rows are read-only regardless.
        /// </summary>
        private bool lockAll = false; //lock all properties
        /// <summary>
        /// Read-only switch for SpectrumType; UpdateSpectrumTypeLock sets it to false on every
        /// call.
        /// </summary>
        private bool lockSpectrumType = false;

        /// <summary>
        /// Derived by UpdateLockNumberOfAveragesLock: true when the profile's averaging type is
        /// NONE, false otherwise or without a profile.
        /// </summary>
        private bool lockNumberOfAverages = false;

        /// <summary>
        /// Read-only switch for SensorUnit; UpdateSensorUnitLock sets it to false whenever a
        /// profile is present.
        /// </summary>
        private bool lockSensorUnit = false;

        /// <summary>
        /// Derived by UpdateAverageSignalsLock: true when the evaluation averaging type is anything
        /// other than None, which makes AverageSignals read-only.
        /// </summary>
        private bool lockAverageSignals = false;
        #endregion

        #region Constructors
        /// <summary>
        /// Fields are assigned before the lock updates because those updates read inspectraProfile.
        /// A null profile yields lockNumberOfAverages false and leaves the sensor-unit and
        /// average-signals locks at their initial false values.
        /// </summary>
        public PropertyGridInspectraProfile(InspectraSpectrumProfile inspectraProfile, IInputTimebase iInputTimebase, bool lockAll, bool showInputSignalDependentFields, bool bAllowAllLines)
        {
            this.inspectraProfile = inspectraProfile;
            this.lockAll = lockAll;
            this.showInputSignalDependentFields = showInputSignalDependentFields;
            this.iInputTimebase = iInputTimebase;
            this.bAllowAllLines = bAllowAllLines;

            UpdateLockNumberOfAveragesLock();
            UpdateSpectrumTypeLock();
            UpdateSensorUnitLock();
            UpdateAverageSignalsLock();
        }
        #endregion

        #region Properties
        public InspectraSpectrumProfile Profile
        {
            get
            {
                return inspectraProfile;
            }
            set
            {
                // Replacing the profile recomputes all four derived locks so that they describe
                // the new profile rather than the old one.
                inspectraProfile = value;
                UpdateLockNumberOfAveragesLock();
                UpdateSpectrumTypeLock();
                UpdateSensorUnitLock();
                UpdateAverageSignalsLock();
            }
        }
        /// <summary>
        /// Read only inside GetProperties, so a change takes effect the next time the property list
        /// is requested; the same holds for HideSnapshots and ShowInputSignalDependentFields.
        /// </summary>
        public bool LockAll
        {
            get
            {
                return lockAll;
            }
            set
            {
                lockAll = value;
            }
        }
        public bool HideSnapshots
        {
            get
            {
                return bHideSnapshots;
            }
            set
            {
                bHideSnapshots = value;
            }
        }
        public bool ShowInputSignalDependentFields
        {
            get
            {
                return showInputSignalDependentFields;
            }
            set
            {
                showInputSignalDependentFields = value;
            }
        }

        /// <summary>
        /// A value set here is overwritten whenever UpdateLockNumberOfAveragesLock runs: in the
        /// constructor, the Profile setter, the AveragingType setter and
        /// ProfileUpdatedOutsidePropertyGrid.
        /// </summary>
        public bool LockNumberOfAverages
        {
            get
            {
                return lockNumberOfAverages;
            }
            set
            {
                lockNumberOfAverages = value;
            }
        }
        #endregion

        #region Profile Updated Outside Property Grid
        /// <summary>
        /// Outside action
        /// </summary>
        public void ProfileUpdatedOutsidePropertyGrid()
        {
            // Re-derives the averages, spectrum-type and sensor-unit locks after the profile was
            // edited elsewhere. The average-signals lock is refreshed only by the constructor, the
            // Profile setter and the EvaluationAveragingType setter.
            UpdateLockNumberOfAveragesLock();
            UpdateSpectrumTypeLock();
            UpdateSensorUnitLock();
        }
        #endregion       

        #region Update Locks
        /// <summary>
        /// With no profile the lock is cleared; otherwise it follows the averaging type, so NONE
        /// gives true and any other type gives false.
        /// </summary>
        private void UpdateLockNumberOfAveragesLock()
        {
            if (inspectraProfile != null)
            {
                if (inspectraProfile.AveragingType == InspectraAveragingType.NONE)
                {
                    lockNumberOfAverages = true;
                }
                else
                {
                    lockNumberOfAverages = false;
                }
            }
            else
            {
                lockNumberOfAverages = false;
            }
        }

        /// <summary>
        /// Has no condition: the spectrum-type lock becomes false on every call, whether or not a
        /// profile is present.
        /// </summary>
        private void UpdateSpectrumTypeLock()
        {
            lockSpectrumType = false;
        }

        /// <summary>
        /// With a null profile this returns early and leaves the flag as it was; otherwise the flag
        /// is cleared.
        /// </summary>
        public void UpdateSensorUnitLock()
        {
            if (inspectraProfile == null)
            {
                return;
            }
            lockSensorUnit = false;
        }

        public void UpdateAverageSignalsLock()
        {
            if (inspectraProfile == null)
            {
                return;
            }
            // For example, EvaluationAveragingType None leaves AverageSignals editable, while RMS
            // makes it read-only.
            lockAverageSignals = (inspectraProfile.EvaluationAveragingType != InspectraEvaluationAveragingType.None);
        }
        #endregion

        #region Extra Properties
        /// <summary>
        /// The Allowed helpers feed the standard-value lists of the converters in GetProperties;
        /// without a profile they return an empty list rather than null.
        /// </summary>
        private List<Object> GetAllowedSpectrumTypeEnumValues()
        {
            if (inspectraProfile != null)
            {
                return inspectraProfile.GetAllowedSpectrumTypeEnumValues();
            }
            return new List<Object>();
        }
        private List<InspectraUnit> GetAllowedSpectrumUnitEnumValues()
        {
            if (inspectraProfile != null)
            {
                return inspectraProfile.GetAllowedSpectrumUnitEnumValues();
            }
            return new List<InspectraUnit>();
        }
        private List<InspectraUnit> GetAllowedSensorUnitEnumValues()
        {
            if (inspectraProfile != null)
            {
                return inspectraProfile.GetAllowedSensorUnitEnumValues();
            }
            return new List<InspectraUnit>();
        }
        /// <summary>
        /// Fixed list that does not depend on the profile; it becomes the dropdown of the
        /// SpeedSignalUnit row in GetProperties.
        /// </summary>
        private List<Object> GetAllowedSpeedSignalUnitEnumValues()
        {
            return new List<object>()
            {
                 InspectraUnit.Rpm,
                 InspectraUnit.Radps,
                 InspectraUnit.Degps,
                 InspectraUnit.Hz,
                 InspectraUnit.compm,
                 InspectraUnit.inpm,
                 InspectraUnit.mpmin
            };
        }
        /// <summary>
        /// Fixed list of length-related units, built fresh on each call like the speed list.
        /// </summary>
        private List<Object> GetAllowedLengthSignalUnitEnumValues()
        {
            return new List<object>()
            {
                 InspectraUnit.m,
                 InspectraUnit.rad,
                 InspectraUnit.deg,
                 InspectraUnit.mm,
                 InspectraUnit.cm
            };
        }
        #endregion

        #region shouldBeBold
        /// <summary>
        /// Each bold predicate ignores its obj argument and reads the wrapper's current values.
        /// Here a missing profile gives bold, and only a sensor unit held as the enum value Degree
        /// is not bold.
        /// </summary>
        public bool IsBoldSensorUnit(object obj)
        {
            if (inspectraProfile == null)
            {
                return true;
            }
            if (SensorUnit.IsEnumValue && SensorUnit.EnumValue == InspectraUnit.Degree)
            {
                return false;
            }
            return true;
        }
        public bool IsBoldSpectrumUnit(object obj)
        {
            if (inspectraProfile == null)
            {
                return true;
            }
            // A factor of exactly 1.0 is never bold, so every later branch runs only with a factor
            // other than 1.0.
            if (MultiplicationFactor == 1.0)
            {
                return false;
            }
            // An enum sensor unit with a free-text spectrum unit is bold; for example, factor 2.0
            // with spectrum unit text gives true.
            if (SensorUnit.IsEnumValue && MultiplicationFactor != 1.0 && SpectrumUnit.IsStringValue)
            {
                return true;
            }
            if (SensorUnit.IsStringValue && MultiplicationFactor == 1.0)
            {
                return false;
            }
            // A free-text sensor unit is bold whenever the factor is not 1.0, whatever the
            // spectrum unit.
            if (SensorUnit.IsStringValue && MultiplicationFactor != 1.0)
            {
                return true;
            }
            if (SpectrumUnit.IsStringValue)
            {
                return false;
            }

            // With both units held as enum values, the factor computed from the unit pair decides:
            // the row is bold only if the out flag equivalent is true and that computed factor
            // differs from 1.0.
            bool equivalent;
            bool result = SpectrumCalculationProperties.CalculateMultiplicationFactor(SensorUnit.EnumValue, SpectrumUnit.EnumValue, out equivalent) != 1.0;
            return equivalent && result;
        }

        /// <summary>
        /// Bold whenever the sensor type differs from Acceleration, the property's DefaultValue.
        /// </summary>
        public bool IsBoldSensorType(object obj)
        {
            return (SensorType != InspectraSensorType.Acceleration);
        }
        /// <summary>
        /// Compares the spectrum type with the one paired to the sensor type: acceleration and
        /// angular-acceleration sensors pair with AngularAcceleration, Force with Force, Position
        /// with Angle, and every other sensor with Acceleration. Any other spectrum type is bold;
        /// for example, a Force sensor with an Acceleration spectrum is bold.
        /// </summary>
        public bool IsBoldSpectrumType(object obj)
        {
            if (this.SensorType == InspectraSensorType.Acceleration || this.SensorType == InspectraSensorType.AngularAcceleration)
            {
                return (this.SpectrumType != InspectraSpectrumType.AngularAcceleration);
            }
            if (InspectraSensorType.Force == this.SensorType)
            {
                return (this.SpectrumType != InspectraSpectrumType.Force);
            }
            if (InspectraSensorType.Position == this.SensorType)
            {
                return (this.SpectrumType != InspectraSpectrumType.Angle);
            }
            return (this.SpectrumType != InspectraSpectrumType.Acceleration);
        }

        /// <summary>
        /// Order analysis is bold when enabled, while the order-mode and samples-per-revolution
        /// predicates never mark bold.
        /// </summary>
        public bool IsBoldOrderEnable(object obj)
        {
            return OrderEnable;
        }
        public bool IsBoldOrderMode(object obj)
        {
            return false;
        }
        /// <summary>
        /// A start length other than exactly 0.0 is bold, as are a non-Const speed type, a speed
        /// unit other than Rpm and a pulse count other than 1.
        /// </summary>
        public bool IsBoldStartLength(object obj)
        {
            return StartLength != 0.0;
        }
        public bool IsBoldSpeedType(object obj)
        {
            return this.SpeedType != InspectraSpeedType.Const;
        }
        public bool IsBoldSpeedSignalUnit(object obj)
        {
            return this.SpeedSignalUnit != InspectraUnit.Rpm;
        }
        public bool IsBoldOrderSamplesPerRevolution(object obj)
        {
            return false;
        }
        public bool IsBoldOrderPulsesPerRevolution(object obj)
        {
            return OrderPulsesPerRevolution != 1;
        }
        #endregion

        /// <summary>
        /// Decides whether OrderResolution is listed; GetProperties consults it only after
        /// OrderEnable is found true.
        /// </summary>
        public bool DisplayOrderResolution()
        {
            if (!OrderEnable)
            {
                return false;
            }
            // Length mode always shows the resolution, whatever the speed settings.
            if (OrderMode == InspectraOrderMode.Length)
            {
                return true;
            }
            // In any other mode a non-Const speed type hides it. With Const speed, Rpm shows it,
            // Radps and Degps hide it, and any other unit such as Hz shows it.
            if (SpeedType != InspectraSpeedType.Const)
            {
                return false;
            }
            if (SpeedSignalUnit == InspectraUnit.Rpm)
            {
                return true;
            }
            if (SpeedSignalUnit == InspectraUnit.Radps || SpeedSignalUnit == InspectraUnit.Degps)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Decides whether OrderSamplesPerRevolution is listed; it can be true only in Speed mode
        /// with order analysis on.
        /// </summary>
        public bool DisplayOrderSamplesPerRevolution()
        {
            if (!OrderEnable)
            {
                return false;
            }
            if (OrderMode != InspectraOrderMode.Speed)
            {
                return false;
            }
            // After the guards, the !OrderEnable and mode terms are both false, so this returns
            // true for a non-Const speed type or for Const speed with Radps, Degps or Rpm. For
            // example, Const speed in Hz gives false.
            return !OrderEnable || OrderMode != InspectraOrderMode.Speed || SpeedType != InspectraSpeedType.Const || SpeedSignalUnit == InspectraUnit.Radps || SpeedSignalUnit == InspectraUnit.Degps || SpeedSignalUnit == InspectraUnit.Rpm;
        }
        /// <summary>
        /// Pulses per revolution are listed only in Speed mode with a non-Const speed type, which
        /// is also a case where samples per revolution is listed.
        /// </summary>
        public bool DisplayOrderPulsesPerRevolution()
        {
            if (!OrderEnable)
            {
                return false;
            }
            if (OrderMode != InspectraOrderMode.Speed)
            {
                return false;
            }
            return SpeedType != InspectraSpeedType.Const;
        }
        /// <summary>
        /// The speed signal unit row appears only for a Const speed type.
        /// </summary>
        public bool DisplaySpeedSignalUnit()
        {
            if (SpeedType != InspectraSpeedType.Const)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// True only in Length order mode.
        /// </summary>
        public bool DisplayLengthSignalUnit()
        {
            return OrderMode == InspectraOrderMode.Length;
        }
        #region IcustomTypeDescriptor-based dynamic property metadata

        /// <summary>
        /// The parameterless form delegates with null attributes, so both overloads build the same
        /// rows.
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        // if the propertygrid has this object as selected object, then this is needed to show or color the properties
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Passing true makes TypeDescriptor skip this class's own ICustomTypeDescriptor and
            // reflect the public properties directly, which keeps it from recursing back into this
            // method.
            PropertyDescriptorCollection standardProperties = TypeDescriptor.GetProperties(this, attributes, true);

          
            // Built from scratch on each call, so row visibility, locks and converters reflect the
            // values at the time of the call; rows are added in display order.
            PropertyDescriptorCollection newprops = new PropertyDescriptorCollection(null);
            // No profile means no rows, so none of the forwarding properties, which dereference
            // the profile, is listed.
            if (inspectraProfile == null)
            {
                return newprops;
            }

            // Rows are looked up by property name as strings, so renaming a property requires
            // updating the matching name here.
            LocalizedPropertyDescriptor localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["SensorType"], lockAll);

            localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldSensorType);
            // Rows in one group share a MoveCategoryUp offset, and the offsets step down from 9
            // for the sensor rows to 0 for the snapshot rows.
            localizedPropertyDescriptor.MoveCategoryUp(9);
            newprops.Add(localizedPropertyDescriptor);

            
            PropertyDescriptor sensorUnitPropertyDescriptor = standardProperties["SensorUnit"];
            EnumOrStringConverter<InspectraUnit> xControlUnitTypeConverter = new EnumOrStringConverter<InspectraUnit>();
            // The sensor-unit dropdown lists the profile's allowed sensor units and is set
            // non-exclusive.
            xControlUnitTypeConverter.ChangeStandardValueCollection(GetAllowedSensorUnitEnumValues());
            xControlUnitTypeConverter.ChangeStandardValueCollectionExclusive(false);
            // Sensor unit is read-only when everything is locked or lockSensorUnit is set.
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(sensorUnitPropertyDescriptor, lockAll || lockSensorUnit, xControlUnitTypeConverter);
            localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldSensorUnit);
            localizedPropertyDescriptor.MoveCategoryUp(9);
            newprops.Add(localizedPropertyDescriptor);


            PropertyDescriptor spectrumTypePropertyDescriptor = standardProperties["SpectrumType"];
            InspectraEnumConverter xControlSpectrumTypeConverter = new InspectraEnumConverter(typeof(InspectraSpectrumType));
            xControlSpectrumTypeConverter.ChangeStandardValueCollection(GetAllowedSpectrumTypeEnumValues());
            // Spectrum type also honours lockSpectrumType, but UpdateSpectrumTypeLock always sets
            // that flag false, so only LockAll locks this row.
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(spectrumTypePropertyDescriptor, lockAll || lockSpectrumType, xControlSpectrumTypeConverter);
            localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldSpectrumType);
            localizedPropertyDescriptor.MoveCategoryUp(8);
            newprops.Add(localizedPropertyDescriptor);


            PropertyDescriptor multiplicationFactorPropertyDescriptor = standardProperties["MultiplicationFactor"];
            CustomDoubleConverter xControlMultiplicationFactorConverter = new CustomDoubleConverter();
            xControlMultiplicationFactorConverter.ForbidNegative = true;
            xControlMultiplicationFactorConverter.ForbidZero = true;
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(multiplicationFactorPropertyDescriptor, lockAll, xControlMultiplicationFactorConverter);
            // Bold only when the factor is not 1.0 and at least one of the two units is free text,
            // for example factor 1000 with a text sensor unit.
            localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(delegate (object obj)
            {
                return (MultiplicationFactor != 1.0 && (SensorUnit.IsStringValue || SpectrumUnit.IsStringValue));
            });
            localizedPropertyDescriptor.MoveCategoryUp(8);
            newprops.Add(localizedPropertyDescriptor);


            PropertyDescriptor spectrumUnitPropertyDescriptor = standardProperties["SpectrumUnit"];
            EnumOrStringConverter<InspectraUnit> unitTypeConverter = new EnumOrStringConverter<InspectraUnit>();
            // Spectrum unit becomes read-only when the sensor unit is free text, in addition to
            // the global lock.
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(spectrumUnitPropertyDescriptor, lockAll || SensorUnit.IsStringValue, unitTypeConverter);
            localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldSpectrumUnit);
            // The spectrum-unit dropdown lists the profile's allowed spectrum units and is set
            // exclusive, unlike the sensor-unit dropdown.
            unitTypeConverter.ChangeStandardValueCollectionExclusive(true);
            unitTypeConverter.ChangeStandardValueCollection(GetAllowedSpectrumUnitEnumValues());

            localizedPropertyDescriptor.MoveCategoryUp(8);
            newprops.Add(localizedPropertyDescriptor);


            PropertyDescriptor speedTypePropertyDescriptor = standardProperties["SpeedType"];
            InspectraEnumConverter speedTypeInspectraEnumConverter = new InspectraEnumConverter(typeof(InspectraSpeedType));
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(speedTypePropertyDescriptor, lockAll, speedTypeInspectraEnumConverter);
            localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldSpeedType);
            localizedPropertyDescriptor.MoveCategoryUp(7);
            newprops.Add(localizedPropertyDescriptor);


            // Speed signal unit is listed only for a Const speed type; see DisplaySpeedSignalUnit.
            if (DisplaySpeedSignalUnit())
            {
                PropertyDescriptor speedSignalUnitPropertyDescriptor = standardProperties["SpeedSignalUnit"];
                InspectraEnumConverter speedsignalUnitInspectraEnumConverter = new InspectraEnumConverter(typeof(InspectraUnit));
                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(speedSignalUnitPropertyDescriptor, lockAll, speedsignalUnitInspectraEnumConverter);
                speedsignalUnitInspectraEnumConverter.ChangeStandardValueCollection(GetAllowedSpeedSignalUnitEnumValues());
                localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldSpeedSignalUnit);
                localizedPropertyDescriptor.MoveCategoryUp(7);
                newprops.Add(localizedPropertyDescriptor);
            }

            //-----------------orderanalysis-----------------------------
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["OrderEnable"], lockAll);
            localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldOrderEnable);
            localizedPropertyDescriptor.MoveCategoryUp(6);
            newprops.Add(localizedPropertyDescriptor);
            // The OrderEnable row is always listed, while the order-mode row and its dependent
            // rows appear only while order analysis is enabled.
            if (OrderEnable)
            {
                PropertyDescriptor orderModePropertyDescriptor = standardProperties["OrderMode"];
                InspectraEnumConverter orderModeInspectraEnumConverter = new InspectraEnumConverter(typeof(InspectraOrderMode));
                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(orderModePropertyDescriptor, lockAll, orderModeInspectraEnumConverter);
                localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldOrderMode);
                localizedPropertyDescriptor.MoveCategoryUp(6);
                newprops.Add(localizedPropertyDescriptor);

                // Resolution and samples per revolution both use a g10 format converter, and each
                // is listed only when its Display check passes.
                if (DisplayOrderResolution())
                {
                    FormattedDoubleConverter orderResolutionConverter = new FormattedDoubleConverter("g10");
                    localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["OrderResolution"], lockAll, orderResolutionConverter);
                    localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldOrderSamplesPerRevolution);
                    localizedPropertyDescriptor.MoveCategoryUp(6);
                    newprops.Add(localizedPropertyDescriptor);
                }

                if (DisplayOrderSamplesPerRevolution())
                {
                    FormattedDoubleConverter orderSamplesPerRevolutionConverter = new FormattedDoubleConverter("g10");
                    localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["OrderSamplesPerRevolution"], lockAll, orderSamplesPerRevolutionConverter);
                    localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldOrderSamplesPerRevolution);
                    localizedPropertyDescriptor.MoveCategoryUp(6);
                    newprops.Add(localizedPropertyDescriptor);
                }

                // Pulses per revolution uses no custom converter, and its bold state marks any
                // count other than 1.
                if (DisplayOrderPulsesPerRevolution())
                {
                    localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["OrderPulsesPerRevolution"], lockAll);
                    localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(this.IsBoldOrderPulsesPerRevolution);
                    localizedPropertyDescriptor.MoveCategoryUp(6);
                    newprops.Add(localizedPropertyDescriptor);
                }

            }
            //-----------------end orderanalysis--------------------------

            if (showInputSignalDependentFields)
            {
                // Both input-signal rows pass true and are read-only regardless of LockAll; their
                // properties have getters only.
                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["FrequencyResolution"], true); //always readonly
                localizedPropertyDescriptor.MoveCategoryUp(5);
                newprops.Add(localizedPropertyDescriptor);


                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["MaxFrequency"], true); //always readonly
                localizedPropertyDescriptor.MoveCategoryUp(5);
                newprops.Add(localizedPropertyDescriptor);
            }

            // The sample-count row never shows bold, whatever its value.
            NumberOfSamplesIntegerDropdownConverter xControlNumberOfSamplesIntegerDropDownConverter = new NumberOfSamplesIntegerDropdownConverter(true);
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["NumberOfSamples"], lockAll, xControlNumberOfSamplesIntegerDropDownConverter);
            localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(delegate (object obj)
            {
                return false;
            });
            localizedPropertyDescriptor.MoveCategoryUp(5);
            newprops.Add(localizedPropertyDescriptor);

            // Both branches expose the same profile value, NumberOfLines, through different
            // properties: one with a limited editor, one with a two-entry dropdown.
            if (bAllowAllLines)
            {
                PropertyDescriptor numberOfLinesPropertDescriptor = standardProperties["NumberOfLines2"];
                // The dropdown entries derive from the sample count. For example, 1000 samples
                // give 500 and 390, since 1000 / 2.56 = 390.625 and the cast truncates toward
                // zero.
                IntegerDropdownConverter xControlNumberOfLinesConverter = new IntegerDropdownConverter(new int[] { NumberOfSamples / 2, (int)(NumberOfSamples / 2.56) });
                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(numberOfLinesPropertDescriptor, lockAll, xControlNumberOfLinesConverter);
            }
            else
            {
                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["NumberOfLines1"], lockAll);
            }
            localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(delegate (object obj)
            {
                return false;
            });
            localizedPropertyDescriptor.MoveCategoryUp(5);
            newprops.Add(localizedPropertyDescriptor);


            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["OverlapPercentage"], lockAll);
            localizedPropertyDescriptor.MoveCategoryUp(5);
            newprops.Add(localizedPropertyDescriptor);
         

            // Signal-processing options share category offset 4 and follow the global lock only.
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["SuppressDC"], lockAll);
            localizedPropertyDescriptor.MoveCategoryUp(4);
            newprops.Add(localizedPropertyDescriptor);
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["RemoveLinearTrend"], lockAll);
            localizedPropertyDescriptor.MoveCategoryUp(4);
            newprops.Add(localizedPropertyDescriptor);
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["WindowType"], lockAll);
            localizedPropertyDescriptor.MoveCategoryUp(4);
            newprops.Add(localizedPropertyDescriptor);

            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["Normalized"], lockAll);
            localizedPropertyDescriptor.MoveCategoryUp(4);
            newprops.Add(localizedPropertyDescriptor);

            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["SpectrumMethod"], lockAll);
            localizedPropertyDescriptor.MoveCategoryUp(4);
            newprops.Add(localizedPropertyDescriptor);

            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["RMSMethod"], lockAll);
            localizedPropertyDescriptor.MoveCategoryUp(4);
            newprops.Add(localizedPropertyDescriptor);

            // Band-function rows are listed only for profiles of type AnalogInput.
            if (inspectraProfile?.ProfileType == ProfileBaseType.AnalogInput)
            {
                InspectraEnumConverter orderModeInspectraEnumConverter = new InspectraEnumConverter(typeof(InspectraAnalogSignalFunction));
                // Casts the non-generic result to IEnumerable and copies its items into a
                // List<object>, which one converter instance then offers to all three
                // band-function rows.
                List<object> availableFunctions = new List<object>(from object calculationProperty in (IEnumerable)SpectrumBandFunctionList.GetAvailableFunctionsStatic() select calculationProperty);
                orderModeInspectraEnumConverter.ChangeStandardValueCollection(availableFunctions);

                // These rows pass false as the lock, so LockAll does not make them read-only.
                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["BandFunction1"], false, orderModeInspectraEnumConverter);
                localizedPropertyDescriptor.MoveCategoryUp(3);
                newprops.Add(localizedPropertyDescriptor);

                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["BandFunction2"], false, orderModeInspectraEnumConverter);
                localizedPropertyDescriptor.MoveCategoryUp(3);
                newprops.Add(localizedPropertyDescriptor);

                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["BandFunction3"], false, orderModeInspectraEnumConverter);
                localizedPropertyDescriptor.MoveCategoryUp(3);
                newprops.Add(localizedPropertyDescriptor);
            }

            // Averaging settings use offset 2 and evaluation settings offset 1.
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["AveragingType"], lockAll);
            localizedPropertyDescriptor.MoveCategoryUp(2);
            newprops.Add(localizedPropertyDescriptor);


            // NumberOfAverages is listed only while averaging is on; its lock combines LockAll
            // with lockNumberOfAverages.
            if (AveragingType != InspectraAveragingType.NONE)
            {
                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["NumberOfAverages"], lockAll || lockNumberOfAverages);
                localizedPropertyDescriptor.MoveCategoryUp(2);
                newprops.Add(localizedPropertyDescriptor);
            }

            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["EvaluationAveragingType"], lockAll);
            localizedPropertyDescriptor.MoveCategoryUp(1);
            newprops.Add(localizedPropertyDescriptor);

            // AverageSignals is read-only through lockAverageSignals while an evaluation averaging
            // type other than None is set.
            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["AverageSignals"], lockAll||lockAverageSignals);
            localizedPropertyDescriptor.MoveCategoryUp(1);
            newprops.Add(localizedPropertyDescriptor);

            localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["ExpressionTimebase"], lockAll);
            localizedPropertyDescriptor.MoveCategoryUp(1);
            newprops.Add(localizedPropertyDescriptor);

            // Snapshot rows are listed unless HideSnapshots is true.
            if (bHideSnapshots == false)
            {
                // The snapshot sample count is read-only regardless of LockAll, matching its
                // getter-only property.
                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["NumberOfSamplesSnapshots"], true);
                localizedPropertyDescriptor.ChangeShouldBeBoldInPropertyGridHandler(delegate (object obj)
                {
                    return false;
                });

                localizedPropertyDescriptor.MoveCategoryUp(0);
                newprops.Add(localizedPropertyDescriptor);

                NumberOfLinesIntegerDropdownConverter xControlNumberOfLinesIntegerDropDownConverter = new NumberOfLinesIntegerDropdownConverter(false);
                localizedPropertyDescriptor = new LocalizedPropertyDescriptor(standardProperties["NumberOfLinesSnapshots"], lockAll, xControlNumberOfLinesIntegerDropDownConverter);
                localizedPropertyDescriptor.MoveCategoryUp(0);
                newprops.Add(localizedPropertyDescriptor);
            }

       
            return newprops;
        }
        #endregion
        #region extra proterties
        /// <summary>
        /// The properties below carry the attributes that TypeDescriptor reflects into
        /// standardProperties; most forward straight to the profile and assume it is non-null.
        /// </summary>
        [LocalizedPropertyAttribute("Inspectra.SensorType")]
        [TypeConverter(typeof(InspectraEnumConverter))]
        [DefaultValue(InspectraSensorType.Acceleration)]
        [CopyGroup("Inspectra.SensorAndSpectrumUnit")]
        public InspectraSensorType SensorType
        {
            get
            {
                return inspectraProfile.SensorType;
            }
            set
            {
                // Setting the sensor type re-derives the spectrum-type and sensor-unit locks, and
                // both come out false while a profile is present.
                inspectraProfile.SensorType = value;
                UpdateSpectrumTypeLock();
                UpdateSensorUnitLock();
            }
        }

        [LocalizedPropertyAttribute("Inspectra.SensorUnit")]
        [TypeConverter(typeof(EnumOrStringConverter<InspectraUnit>))]
        [CopyGroup("Inspectra.SensorAndSpectrumUnit")]
        public EnumOrString<InspectraUnit> SensorUnit
        {
            get
            {
                return ((InspectraProfileBase)inspectraProfile).SensorUnit;
            }
            set
            {
                ((InspectraProfileBase)inspectraProfile).SensorUnit = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.SpectrumType")]
        [CopyGroup("Inspectra.SensorAndSpectrumUnit")]
        public InspectraSpectrumType SpectrumType
        {
            get
            {
                return inspectraProfile.SpectrumType;
            }
            set
            {
                inspectraProfile.SpectrumType = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.SpectrumUnit")]
        [TypeConverter(typeof(EnumOrStringConverter<InspectraUnit>))]
        [CopyGroup("Inspectra.SensorAndSpectrumUnit")]
        public EnumOrString<InspectraUnit> SpectrumUnit
        {
            get
            {
                return inspectraProfile.SpectrumUnit;
            }
            set
            {
                inspectraProfile.SpectrumUnit = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.FrequencyResolution")]
        public double FrequencyResolution
        {
            get
            {
                // Returns zero instead of dividing when there is no timebase source or when it
                // reports a timebase of zero or less.
                if (iInputTimebase == null)
                {
                    return 0;
                }

                int inputTimebase = iInputTimebase.GetInputSignalTimebase();

                if (inputTimebase <= 0)
                {
                    return 0;
                }
                // For example, a timebase of 1000 with 1000 samples gives 1.0E+7 / 1000 / 1000 =
                // 10. With 0 samples the double division yields positive infinity instead of
                // throwing.
                return 1.0E+7 / inputTimebase / NumberOfSamples;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.MultiplicationFactor")]
        [CopyGroup("Inspectra.SensorAndSpectrumUnit")]
        public double MultiplicationFactor
        {
            get
            {
                return inspectraProfile.MultiplicationFactor;
            }
            set
            {
                inspectraProfile.MultiplicationFactor = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.MaxFrequency")]
        public double MaxFrequency
        {
            get
            {
                // Uses the line count minus one: a resolution of 10 with 400 lines gives 10 * 399
                // = 3990, and a FrequencyResolution of 0 gives 0.
                return FrequencyResolution * (inspectraProfile.NumberOfLines - 1);
            }
        }

        /// <summary>
        /// NumberOfLines1 and NumberOfLines2 both read and write the profile's NumberOfLines;
        /// GetProperties lists exactly one of them, chosen by bAllowAllLines.
        /// </summary>
        [LocalizedPropertyAttribute("Inspectra.NumberOfLines")]
        [Editor(typeof(NumberOfLinesEditor_Limited), typeof(UITypeEditor))]
        public int NumberOfLines1
        {
            get
            {
                return inspectraProfile.NumberOfLines;
            }
            set
            {
                inspectraProfile.NumberOfLines = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.NumberOfLines")]
        public int NumberOfLines2
        {
            get
            {
                return inspectraProfile.NumberOfLines;
            }
            set
            {
                inspectraProfile.NumberOfLines = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.NumberOfSamples")]
        public int NumberOfSamples
        {
            get
            {
                return inspectraProfile.NumberOfSamples;
            }
            set
            {
                inspectraProfile.NumberOfSamples = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.OverlapPercentage")]
        [TypeConverter(typeof(DoublePercentageTypeConverter))]
        [DefaultValue(0.0)]
        public double OverlapPercentage
        {
            get
            {
                return inspectraProfile.OverlapPercentage;
            }
            set
            {
                inspectraProfile.OverlapPercentage = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.RemoveLinearTrend")]
        [DefaultValue(false)]
        public bool RemoveLinearTrend
        {
            get
            {
                return inspectraProfile.RemoveLinearTrend;
            }
            set
            {
                inspectraProfile.RemoveLinearTrend = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.SuppressDC")]
        [DefaultValue(false)]
        public bool SuppressDC
        {
            get
            {
                return inspectraProfile.SuppressDC;
            }
            set
            {
                inspectraProfile.SuppressDC = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.WindowType")]
        [TypeConverter(typeof(InspectraEnumConverter))]
        [DefaultValue(InspectraWindow.Hann)]
        public InspectraWindow WindowType
        {
            get
            {
                return inspectraProfile.WindowType;
            }
            set
            {
                inspectraProfile.WindowType = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.SpectrumMethod")]
        [TypeConverter(typeof(InspectraEnumConverter))]
        [DefaultValue(InspectraSpectrumMethod.Linear)]
        public InspectraSpectrumMethod SpectrumMethod
        {
            get
            {
                return inspectraProfile.SpectrumMethod;
            }
            set
            {
                inspectraProfile.SpectrumMethod = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.RMSMethod")]
        [TypeConverter(typeof(InspectraEnumConverter))]
        [DefaultValue(InspectraRMSMethod.Amplitude)]
        public InspectraRMSMethod RMSMethod
        {
            get
            {
                return inspectraProfile.RMSMethod;
            }
            set
            {
                inspectraProfile.RMSMethod = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.Normalized")]
        [DefaultValue(false)]
        public bool Normalized
        {
            get
            {
                return inspectraProfile.Normalized;
            }
            set
            {
                inspectraProfile.Normalized = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.AveragingType")]
        [TypeConverter(typeof(InspectraEnumConverter))]
        [DefaultValue(InspectraAveragingType.NONE)]
        [CopyGroup("Inspectra.AveragingType.Category")]
        public InspectraAveragingType AveragingType
        {
            get
            {
                return inspectraProfile.AveragingType;
            }
            set
            {
                // Changing the averaging type re-derives the NumberOfAverages lock, and
                // GetProperties also hides that row while the type is NONE.
                inspectraProfile.AveragingType = value;
                UpdateLockNumberOfAveragesLock();
            }
        }

        [LocalizedPropertyAttribute("Inspectra.NumberOfAverages")]
        [TypeConverter(typeof(NumberOfAveragesIntegerDropdownConverter))]
        [DefaultValue(0)]
        [CopyGroup("Inspectra.NumberOfAverages.Category")]
        public int NumberOfAverages
        {
            get
            {
                return inspectraProfile.NumberOfAverages;
            }
            set
            {
                inspectraProfile.NumberOfAverages = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.EvaluationAveragingType")]
        [TypeConverter(typeof(InspectraEnumConverter))]
        [DefaultValue(InspectraEvaluationAveragingType.RMS)]
        public InspectraEvaluationAveragingType EvaluationAveragingType
        {
            get
            {
                return inspectraProfile.EvaluationAveragingType;
            }
            set
            {
                inspectraProfile.EvaluationAveragingType = value;
                // Changing the evaluation averaging type re-derives the AverageSignals lock.
                UpdateAverageSignalsLock();
            }
        }

        [LocalizedPropertyAttribute("Inspectra.AverageSignals")]
        [DefaultValue(true)]
        public bool AverageSignals
        {
            get
            {
                return inspectraProfile.AverageSignals;
            }
            set
            {
                inspectraProfile.AverageSignals = value;
            }
        }

        [TypeConverter(typeof(InspectraTimebaseTypeConverter))]
        [LocalizedPropertyAttribute("Inspectra.ExpressionTimebase")]
        [DefaultValue(1000000)]
        public int ExpressionTimebase
        {
            get
            {
                return inspectraProfile.ExpressionTimebase;
            }
            set
            {
                inspectraProfile.ExpressionTimebase = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.NumberOfLinesSnapshots")]
        [DefaultValue(204800)]
        public int NumberOfLinesSnapshots
        {
            get
            {
                return inspectraProfile.NumberOfLinesSnapshots;
            }
            set
            {
                inspectraProfile.NumberOfLinesSnapshots = value;
            }
        }

        /// <summary>
        /// Getter only, so the value can be shown but not written through this wrapper.
        /// </summary>
        [LocalizedPropertyAttribute("Inspectra.NumberOfSamplesSnapshots")]
        public int NumberOfSamplesSnapshots
        {
            get
            {
                return inspectraProfile.NumberOfSamplesSnapshots;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.BandFunction1")]
        [DefaultValue(InspectraAnalogSignalFunction.MEAN)]
        public InspectraAnalogSignalFunction BandFunction1
        {
            get
            {
                // BandFunction1 to BandFunction3 map to ChosenFunctions entries 0 to 2, so these
                // accessors assume that list holds at least three entries.
                return inspectraProfile.CalculationProperties.BandFunctions.ChosenFunctions[0];
            }
            set
            {
                SetBandFunction(value, 0);
            }
        }

        [LocalizedPropertyAttribute("Inspectra.BandFunction2")]
        [DefaultValue(InspectraAnalogSignalFunction.MAX)]
        public InspectraAnalogSignalFunction BandFunction2
        {
            get
            {
                return inspectraProfile.CalculationProperties.BandFunctions.ChosenFunctions[1];
            }
            set
            {
                SetBandFunction(value, 1);
            }
        }

        [LocalizedPropertyAttribute("Inspectra.BandFunction3")]
        [DefaultValue(InspectraAnalogSignalFunction.MIN)]
        public InspectraAnalogSignalFunction BandFunction3
        {
            get
            {
                return inspectraProfile.CalculationProperties.BandFunctions.ChosenFunctions[2];
            }
            set
            {
                SetBandFunction(value, 2);
            }
        }

        /// <summary>
        /// Assigns a function to one slot and swaps instead of duplicating: if the new function
        /// already sits in another slot, that slot receives the old function. For example, [MEAN,
        /// MAX, MIN] with MIN set at slot 0 becomes [MIN, MAX, MEAN].
        /// </summary>
        private void SetBandFunction(InspectraAnalogSignalFunction value, int number)
        {
            // Setting a slot to the function it already holds changes nothing.
            if (inspectraProfile.CalculationProperties.BandFunctions.ChosenFunctions[number] != value)
            {
                // The index is looked up before the write, because afterwards the lookup could
                // find the slot just written.
                int indexOfExistingFunction = inspectraProfile.CalculationProperties.BandFunctions.ChosenFunctions.IndexOf(value);
                InspectraAnalogSignalFunction oldFunction = inspectraProfile.CalculationProperties.BandFunctions.ChosenFunctions[number];
                inspectraProfile.CalculationProperties.BandFunctions.ChosenFunctions[number] = value;
                // A negative index means the function was in no slot, so only the target slot
                // changes.
                if (indexOfExistingFunction >= 0)
                {
                   inspectraProfile.CalculationProperties.BandFunctions.ChosenFunctions[indexOfExistingFunction] = oldFunction;
                }
            }
        }

        //---------------------------Order Analysis--------------------------------
        [LocalizedPropertyAttribute("Inspectra.OrderEnable")]
        public bool OrderEnable
        {
            get
            {
                return inspectraProfile.OrderEnable;
            }
            set
            {
                inspectraProfile.OrderEnable = value;
            }
        }
        [LocalizedPropertyAttribute("Inspectra.SpeedType")]
        public InspectraSpeedType SpeedType
        {
            get
            {
                return inspectraProfile.SpeedType;
            }
            set
            {
                inspectraProfile.SpeedType = value;
            }
        }
        [LocalizedPropertyAttribute("Inspectra.SpeedSignalUnit")]
        public InspectraUnit SpeedSignalUnit
        {
            get
            {
                return inspectraProfile.SpeedSignalUnit;
            }
            set
            {
                inspectraProfile.SpeedSignalUnit = value;
            }
        }

        /// <summary>
        /// Neither LengthSignalUnit nor StartLength is among the rows GetProperties builds, though
        /// IsBoldStartLength reads StartLength.
        /// </summary>
        public InspectraUnit LengthSignalUnit
        {
            get
            {
                return inspectraProfile.LengthSignalUnit;
            }
            set
            {
                inspectraProfile.LengthSignalUnit = value;
            }
        }
        [LocalizedPropertyAttribute("Inspectra.OrderResolution")]
        public double OrderResolution
        {
            get
            {
                return inspectraProfile.OrderResolution;
            }
            set
            {
                inspectraProfile.OrderResolution = value;
            }
        }
        [LocalizedPropertyAttribute("Inspectra.OrderSamplesPerRevolution")]
        public double OrderSamplesPerRevolution
        {
            get
            {
                return inspectraProfile.OrderSamplesPerRevolution;
            }
            set
            {
                inspectraProfile.OrderSamplesPerRevolution = value;
            }
        }

        [LocalizedPropertyAttribute("Inspectra.OrderPulsesPerRevolution")]
        public int OrderPulsesPerRevolution
        {
            get
            {
                return inspectraProfile.OrderPulsesPerRevolution;
            }
            set
            {
                inspectraProfile.OrderPulsesPerRevolution = value;
            }
        }
        [LocalizedPropertyAttribute("Inspectra.OrderMode")]
        [Editor(typeof(OrderModeEditorIoManager), typeof(UITypeEditor))]
        public InspectraOrderMode OrderMode
        {
            get
            {
                return inspectraProfile.OrderMode;
            }
            set
            {
                inspectraProfile.OrderMode = value;
            }
        }

        public double StartLength
        {
            get
            {
                return inspectraProfile.StartLength;
            }
            set
            {
                inspectraProfile.StartLength = value;
            }
        }


        /// <summary>
        /// The remaining ICustomTypeDescriptor members defer to TypeDescriptor with
        /// noCustomTypeDesc set to true, giving the default reflection-based answers without
        /// calling back into this class.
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
        /// Every descriptor's owner is the wrapper itself, so values are read and written through
        /// the properties above, including the setters that refresh locks.
        /// </summary>
        public virtual object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion
    }
}
