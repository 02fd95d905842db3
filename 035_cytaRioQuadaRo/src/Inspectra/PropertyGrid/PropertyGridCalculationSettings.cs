/*
 * Wraps a SpectrumCalculationProperties object so that a property grid can edit it. Every public
 * property reads and writes the wrapped object, and ICustomTypeDescriptor.GetProperties decides
 * which entries appear, in what order, and with which converter, lock flag and bold handler.
 * Setters for sensor type, sensor unit, spectrum type, spectrum unit, multiplication factor and
 * spectrum method start a cascade of Update methods that keep units, spectrum type and factor
 * consistent, partly by assigning back through these same setters. Four private lock fields are
 * derived from the wrapped object and must be refreshed before GetProperties reads them; the
 * constructor, the Properties setter, ProfileUpdatedOutsidePropertyGrid and a few setters do this.
 * Static helpers map InspectraConfigProperty values to property names and, through reflection and
 * the resource manager, to localized display names and categories.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Inspectra.PropertyGrid
{
   /// <summary>
   /// The class keeps no copy of the settings: every getter reads spectrumCalculationProperties.
   /// Two wrappers over one backing object therefore see each other's writes, but not each other's
   /// lock fields.
   /// </summary>
   public class PropertyGridCalculationSettings : ICustomTypeDescriptor, INumberOfSamples
   {
      #region members

      /// <summary>
      /// Backing object for every public property. Getters and setters use it without a null check,
      /// so it must be non-null before the grid reads any property. The lock updates and
      /// allowed-value helpers do check for null.
      /// </summary>
      private SpectrumCalculationProperties spectrumCalculationProperties = null;
      /// <summary>
      /// Passed as the lock flag of the SpectrumType descriptor. updateSpectrumTypeLock sets it to
      /// false whenever a backing object exists.
      /// </summary>
      private bool lockSpectrumType = false;
      /// <summary>
      /// True while AveragingType is Off. It can also be written through LockNumberOfAverages, but
      /// the next updateLockNumberOfAveragesLock call overwrites that value.
      /// </summary>
      private bool lockNumberOfAverages = false;
      /// <summary>
      /// Lock flag for the SensorUnit descriptor. UpdateSensorUnitLock sets it to false whenever a
      /// backing object exists.
      /// </summary>
      private bool lockSensorUnit = false;
      /// <summary>
      /// True when EvaluationAveragingType is not the enum's zero value; handed to the
      /// AverageSignals descriptor.
      /// </summary>
      private bool lockAverageSignals = false;
      /// <summary>
      /// Set only in the constructor. When true, GetProperties leaves out RMSMethod and all of the
      /// evaluation-averaging and snapshot entries.
      /// </summary>
      private bool bOfflineUse = false;
      /// <summary>
      /// Selects the plain or the Inspectra variant of SpeedType, OrderMode and NumberOfSamples in
      /// GetProperties. It starts false and changes only through InspectraUse.
      /// </summary>
      private bool bInspectraUse = false;

      #endregion

      #region constructors

      /// <summary>
      /// Stores the backing object and derives all four locks from it. A null object is accepted
      /// here because each lock update checks for null, but every later property access throws
      /// until Properties is given a value.
      /// </summary>
      public PropertyGridCalculationSettings(SpectrumCalculationProperties spectrumCalculationProperties, bool bOfflineUse)
      {
         this.spectrumCalculationProperties = spectrumCalculationProperties;
         this.bOfflineUse = bOfflineUse;

         // The locks are derived once here. Later changes made directly on the backing object are
         // not reflected until ProfileUpdatedOutsidePropertyGrid or a relevant setter runs.
         updateLockNumberOfAveragesLock();
         updateSpectrumTypeLock();
         UpdateSensorUnitLock();
         UpdateAverageSignalsLock();
      }

      #endregion

      #region public helpers

      // static helpers
      public static bool IsPropertySupported(InspectraConfigProperty configDisplayType)
      {
         // Range check on the enum's underlying values: any value numerically between SensorType
         // and NumberOfAverages, inclusive, counts as supported. The result therefore depends on
         // the declaration order of InspectraConfigProperty, and a value added inside that range
         // is supported without further change here.
         if ((configDisplayType >= InspectraConfigProperty.SensorType) && (configDisplayType <= InspectraConfigProperty.NumberOfAverages))
         {
            return true;
         }
         return false;
      }

      public static string GetNameOfProperty(InspectraConfigProperty configDisplayType, bool bInspectra)
      {
         // Gives the name of the public property of this class that shows the setting; the two
         // reflection lookups below use it. NotSupported and any value without a branch return an
         // empty string. bInspectra matters only for SpeedType and OrderMode; NumberOfSamples maps
         // to the plain property either way.
         string result = string.Empty;

         if (configDisplayType == InspectraConfigProperty.NotSupported)
         {
            result = string.Empty;
         }
         else if (configDisplayType == InspectraConfigProperty.SensorType)
         {
            result = "SensorType";
         }
         else if (configDisplayType == InspectraConfigProperty.SensorUnit)
         {
            result = "SensorUnit";
         }
         else if (configDisplayType == InspectraConfigProperty.SpectrumType)
         {
            result = "SpectrumType";
         }
         else if (configDisplayType == InspectraConfigProperty.MultiplicationFactor)
         {
            result = "MultiplicationFactor";
         }
         else if (configDisplayType == InspectraConfigProperty.SpectrumUnit)
         {
            result = "SpectrumUnit";
         }
         else if (configDisplayType == InspectraConfigProperty.SpeedType)
         {
            // SpeedType and SpeedTypeInspectra read and write the same backing SpeedType and
            // differ only in their Editor attribute.
            if (bInspectra)
               result = "SpeedTypeInspectra";
            else
               result = "SpeedType";
         }
         else if (configDisplayType == InspectraConfigProperty.SpeedSignalUnit)
         {
            result = "SpeedSignalUnit";
         }
         else if (configDisplayType == InspectraConfigProperty.OrderEnable)
         {
            result = "OrderEnable";
         }
         else if (configDisplayType == InspectraConfigProperty.OrderMode)
         {
            // Same split as SpeedType: both OrderMode properties share one backing value, each
            // with its own editor.
            if (bInspectra)
               result = "OrderModeInspectra";
            else
               result = "OrderMode";
         }
         else if (configDisplayType == InspectraConfigProperty.OrderResolution)
         {
            result = "OrderResolution";
         }
         else if (configDisplayType == InspectraConfigProperty.OrderSamplesPerRevolution)
         {
            result = "OrderSamplesPerRevolution";
         }
         else if (configDisplayType == InspectraConfigProperty.OrderPulsesPerRevolution)
         {
            result = "OrderPulsesPerRevolution";
         }
         else if (configDisplayType == InspectraConfigProperty.NumberOfSamples)
         {
            result = "NumberOfSamples";
         }
         else if (configDisplayType == InspectraConfigProperty.NumberOfLines)
         {
            result = "NumberOfLines";
         }
         else if (configDisplayType == InspectraConfigProperty.OverlapPercentage)
         {
            result = "OverlapPercentage";
         }
         else if (configDisplayType == InspectraConfigProperty.SuppressDC)
         {
            result = "SuppressDC";
         }
         else if (configDisplayType == InspectraConfigProperty.RemoveLinearTrend)
         {
            result = "RemoveLinearTrend";
         }
         else if (configDisplayType == InspectraConfigProperty.WindowType)
         {
            result = "WindowType";
         }
         else if (configDisplayType == InspectraConfigProperty.Normalized)
         {
            result = "Normalized";
         }
         else if (configDisplayType == InspectraConfigProperty.SpectrumMethod)
         {
            result = "SpectrumMethod";
         }
         else if (configDisplayType == InspectraConfigProperty.AveragingType)
         {
            result = "AveragingType";
         }
         else if (configDisplayType == InspectraConfigProperty.NumberOfAverages)
         {
            result = "NumberOfAverages";
         }

         //for the rest we don't have localized strings

         return result;
      }

      /// <summary>
      /// Resolves the display name in three steps. First the enum value becomes a property name,
      /// then reflection finds the PropertyInfo, and finally the LocalizedPropertyAttribute
      /// BaseName plus ".DisplayName" is looked up as a resource string. An empty string is
      /// returned when no public property matches or it has no such attribute. A missing resource
      /// key gives null, as ResourceManager.GetString returns for unknown names.
      /// </summary>
      public static string GetDisplayNameOfProperty(InspectraConfigProperty configDisplayType, bool bInspectra)
      {
         string propName = GetNameOfProperty(configDisplayType, bInspectra);

         PropertyInfo propInfo = typeof(PropertyGridCalculationSettings).GetProperty(propName);
         if (propInfo != null)
         {
            var attribute = propInfo.GetCustomAttribute(typeof(LocalizedPropertyAttribute)) as LocalizedPropertyAttribute;
            if (attribute != null)
            {
               // SpeedType and SpeedTypeInspectra are both declared with the attribute argument
               // "InspectraSpeedType", and likewise for the two OrderMode properties, so the
               // bInspectra choice does not change the argument the key is built from.
               string stringName = attribute.BaseName + ".DisplayName";

               return cytaRio.QuadaRo.Properties.Resources.ResourceManager.GetString(stringName);
            }
         }

         return String.Empty;
      }

      /// <summary>
      /// Same lookup as GetDisplayNameOfProperty but with the ".Category" suffix. Renaming a
      /// property or changing its attribute affects both lookups.
      /// </summary>
      public static string GetCategoryOfProperty(InspectraConfigProperty configDisplayType, bool bInspectra)
      {
         string propName = GetNameOfProperty(configDisplayType, bInspectra);

         PropertyInfo propInfo = typeof(PropertyGridCalculationSettings).GetProperty(propName);
         if (propInfo != null)
         {
            var attribute = propInfo.GetCustomAttribute(typeof(LocalizedPropertyAttribute)) as LocalizedPropertyAttribute;
            if (attribute != null)
            {
               string stringName = attribute.BaseName + ".Category";

               return cytaRio.QuadaRo.Properties.Resources.ResourceManager.GetString(stringName);
            }
         }

         return String.Empty;
      }

      #endregion

      #region ICustomTypeDescriptor implementation

      #region customtypedescriptor non default implementation

      public bool InspectraUse
      {
         // GetProperties reads this on every call to pick the variant descriptors, so it has to be
         // set before the grid first asks for properties.
         get { return bInspectraUse; }
         set { bInspectraUse = value; }
      }

      public SpectrumCalculationProperties Properties
      {
         // Replaces the backing object by reference. Only the number-of-averages and spectrum-type
         // locks are refreshed, so lockSensorUnit and lockAverageSignals keep values derived from
         // the previous object until their own update runs.
         get { return spectrumCalculationProperties; }
         set 
         { 
            spectrumCalculationProperties = value;

             updateLockNumberOfAveragesLock();
             updateSpectrumTypeLock();
         }
      }

      public bool LockNumberOfAverages
      {
         // A value written here lasts only until updateLockNumberOfAveragesLock runs again, for
         // example on the next AveragingType assignment or Properties replacement.
         get { return lockNumberOfAverages; }
         set { lockNumberOfAverages = value; }
      }

      public void ProfileUpdatedOutsidePropertyGrid()
      {
         // Call this after the backing object was changed other than through this wrapper, so the
         // locks handed to GetProperties match it. Three locks are refreshed here;
         // lockAverageSignals is recomputed only by the constructor and the
         // EvaluationAveragingType setter.
         updateLockNumberOfAveragesLock();
         updateSpectrumTypeLock();
         UpdateSensorUnitLock();
      }

      private void updateLockNumberOfAveragesLock()
      {
         // Without a backing object the lock is cleared. Otherwise AveragingType Off gives true
         // and any other value gives false. Since GetProperties adds NumberOfAverages only when
         // averaging is not Off, the flag it passes is false unless the lock was set by hand or
         // not refreshed.
         if (null != spectrumCalculationProperties)
         {
            if (spectrumCalculationProperties.AveragingType == InspectraAveragingType.Off)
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

      private void updateSpectrumTypeLock()
      {
         // With no backing object the lock keeps its previous value; otherwise it is cleared.
         if (null == spectrumCalculationProperties)
            return;

         lockSpectrumType = false;
      }

      public void UpdateSensorUnitLock()
      {
         // Same pattern for the sensor unit lock: untouched without a backing object, false
         // otherwise.
         if (null == spectrumCalculationProperties)
            return;

         lockSensorUnit = false;
      }

      public void UpdateAverageSignalsLock()
      {
         if (null == spectrumCalculationProperties)
            return;

         // Compares against default(InspectraEvaluationAveragingType), the enum's zero value, so
         // any non-zero evaluation averaging type locks AverageSignals.
         lockAverageSignals = (spectrumCalculationProperties.EvaluationAveragingType != default(InspectraEvaluationAveragingType));
      }

      #endregion

      #region customtypedescriptor Helpers
      private System.Collections.Generic.List<object> getAllowedSpectrumTypeEnumValues()
      {
         // Allowed spectrum types depend on the current SensorUnit and SensorType, read through
         // this wrapper. GetProperties hands the list to the SpectrumType converter, and an empty
         // list comes back when there is no backing object.
         if (null == spectrumCalculationProperties)
            return new System.Collections.Generic.List<object>();

         return SpectrumCalculationProperties.GetAllowedSpectrumTypeEnumValues(SensorUnit, SensorType);
      }

      private System.Collections.Generic.List<InspectraUnit> getAllowedSpectrumUnitEnumValues()
      {
         // Needs four inputs: sensor unit, sensor type, spectrum type and spectrum method. The
         // result becomes the exclusive value set of the SpectrumUnit dropdown.
         if (null == spectrumCalculationProperties)
            return new System.Collections.Generic.List<InspectraUnit>();

         return SpectrumCalculationProperties.GetAllowedSpectrumUnitEnumValues(SensorUnit, SensorType, SpectrumType, SpectrumMethod);
      }

      private System.Collections.Generic.List<InspectraUnit> getAllowedSensorUnitEnumValues()
      {
         // UpdateSensorUnits uses this list both to test whether the current unit is still allowed
         // and to choose its replacement. GetProperties uses it as the non-exclusive sensor unit
         // dropdown.
         if (null == spectrumCalculationProperties)
            return new System.Collections.Generic.List<InspectraUnit>();

         return SpectrumCalculationProperties.GetAllowedSensorUnitEnumValues(SensorType, SpectrumType);

      }

      private System.Collections.Generic.List<object> getAllowedSpeedSignalUnitEnumValues()
      {
         // Fixed list of seven units for the SpeedSignalUnit dropdown: three speed units, Hz and
         // three angular frequency units. It does not depend on the backing object.
         return new System.Collections.Generic.List<object>{ InspectraUnit.Speed_kph, InspectraUnit.Speed_mph, InspectraUnit.Speed_ms, 
           InspectraUnit.Frequency_Hz, InspectraUnit.AngularFrequency_rad_s, InspectraUnit.AngularFrequencyRPM_rpm, InspectraUnit.AngularFrequencyRPS_rps };
      }

      public bool IsBoldSensorUnit(object obj)
      {
         // Bold handler for SensorUnit. The result is true when there is no backing object, false
         // only for the enum value Undefined, and true for any text unit.
         if (null == spectrumCalculationProperties)
            return true;

         if (SensorUnit.IsEnumValue && SensorUnit.EnumValue == InspectraUnit.Undefined)
            return false;

         return true;
      }

      public bool IsBoldSpectrumUnit(object obj)
      {
         if (null == spectrumCalculationProperties)
            return true;
         // A factor of exactly 1 is never bold. With any other factor, a text sensor unit or a
         // text spectrum unit makes the entry bold. When both units are enums the factor is
         // recomputed from them, and bold then needs a successful calculation with a result other
         // than 1. So a stored factor of 2 between two enum units whose computed factor is 1 shows
         // normal.
         if (MultiplicationFactor == 1)
            return false;

         if (SensorUnit.IsEnumValue && MultiplicationFactor != 1 && SpectrumUnit.IsStringValue)
            return true;
         if (SensorUnit.IsStringValue && MultiplicationFactor == 1)
            return false;
         if (SensorUnit.IsStringValue && MultiplicationFactor != 1)
            return true;
         if (SpectrumUnit.IsStringValue)
            return false;

         bool success;
         double result = SpectrumCalculationProperties.CalculateMultiplicationFactor(SensorUnit.EnumValue, SpectrumUnit.EnumValue, out success);

         return success ? (result != 1) : false;
      }

      public bool IsBoldSensorType(object obj)
      {
         // Bold for every sensor type except Generic, which is also the DefaultValue declared on
         // SensorType.
         if (SensorType != InspectraSensorType.Generic)
         {
            return true;
         }

         return false;
      }

      public bool IsBoldSpectrumType(object obj)
      {
         // Bold when the spectrum type differs from the one UpdateSpectrumType chooses for the
         // sensor type: Lin for Generic, A for Microphone, Velocity for Vibration and Acceleration
         // for every other sensor type.
         if (SensorType == InspectraSensorType.Generic)
         {
            return SpectrumType != InspectraSpectrumType.Lin;
         }
         else if (InspectraSensorType.Microphone == SensorType)
         {
            return SpectrumType != InspectraSpectrumType.A;
         }
         else if (InspectraSensorType.Vibration == SensorType)
         {
            return SpectrumType != InspectraSpectrumType.Velocity;
         }
         else
            return SpectrumType != InspectraSpectrumType.Acceleration;
      }

      public bool IsBoldOrderEnable(object obj)
      {
         // Bold follows the flag itself, so enabled order analysis is shown bold.
         return OrderEnable;
      }

      public bool IsBoldOrderMode(object obj)
      {
         return false;
      }

      public bool IsBoldSpeedType(object obj)
      {
         // Bold for any speed source other than InternalDAQSpeedSystem.
         if (SpeedType != InspectraSpeedType.InternalDAQSpeedSystem)
         {
            return true;
         }
         return false;
      }

      public bool IsBoldSpeedSignalUnit(object obj)
      {
         // Bold for every speed signal unit except Speed_kph.
         if (SpeedSignalUnit == InspectraUnit.Speed_kph)
         {
            return false;
         }

         return true;
      }

      public bool IsBoldOrderSamplesPerRevolution(object obj)
      {
         return false;
      }

      public bool IsBoldOrderPulsesPerRevolution(object obj)
      {
         // Bold unless exactly one pulse per revolution is set; 0 and 2 are both bold.
         if (OrderPulsesPerRevolution == 1)
         {
            return false;
         }

         return true;
      }

      public bool IsBoldNumberOfLines(object obj)
      {
         return false;
      }


      #endregion

      #region PropertyVisibility functions

      public bool DisplayOrderResolution()
      {
         // Decides whether OrderResolution is listed. UseSpeedSignal mode always shows it. In any
         // other mode, a speed type other than InternalDAQSpeedSystem hides it. With the internal
         // system it is shown for Speed_kph and for non-speed units such as Frequency_Hz, and
         // hidden for Speed_ms and Speed_mph.
         if (OrderMode == InspectraOrderMode.UseSpeedSignal)
         {
            return true;
         }

         if (SpeedType != InspectraSpeedType.InternalDAQSpeedSystem)
         {
            return false;
         }

         if (SpeedSignalUnit == InspectraUnit.Speed_kph)
         {
            return true;
         }
         else if (SpeedSignalUnit == InspectraUnit.Speed_ms || SpeedSignalUnit == InspectraUnit.Speed_mph)
         {
            return false;
         }

         return true;
      }

      public bool DisplayOrderSamplesPerRevolution()
      {
         // Only UseDTSignal mode can show samples per revolution.
         if (OrderMode != InspectraOrderMode.UseDTSignal)
            return false;

         // In UseDTSignal mode the entry appears when the speed type is not
         // InternalDAQSpeedSystem, or when it is and the unit is Speed_ms, Speed_mph or Speed_kph.
         // The internal system combined with a frequency or angular unit hides it.
         if (OrderMode != InspectraOrderMode.UseDTSignal || SpeedType != InspectraSpeedType.InternalDAQSpeedSystem ||
            SpeedSignalUnit == InspectraUnit.Speed_ms || SpeedSignalUnit == InspectraUnit.Speed_mph || SpeedSignalUnit == InspectraUnit.Speed_kph)
         {
            return true;
         }

         return false;
      }

      public bool DisplayOrderPulsesPerRevolution()
      {
         // Pulses per revolution appear only in UseDTSignal mode with a speed type other than
         // InternalDAQSpeedSystem. For example, UseDTSignal with the internal system and Speed_ms
         // shows samples per revolution but not pulses.
         if (OrderMode != InspectraOrderMode.UseDTSignal)
            return false;

         if (SpeedType != InspectraSpeedType.InternalDAQSpeedSystem)
         {
            return true;
         }

         return false;
      }

      public bool DisplaySpeedSignalUnit()
      {
         // The speed unit is listed only for InternalDAQSpeedSystem. DisplayOrderResolution and
         // DisplayOrderSamplesPerRevolution look at the unit only for that speed type.
         if (SpeedType != InspectraSpeedType.InternalDAQSpeedSystem)
         {
            return false;
         }

         return true;
      }


      #endregion

      #region control independent help functions

      protected void UpdateSensorUnits()
      {
         // Keeps an enum sensor unit inside the list allowed for the current sensor type and
         // spectrum type; text units are left alone. An unit that is no longer allowed is replaced
         // by the first allowed entry, or becomes an empty text value if nothing is allowed. The
         // change is made on the EnumOrString object rather than through the SensorUnit setter, so
         // spectrum unit and factor are not recomputed here. The SensorType setter calls
         // UpdateSpectrumUnits right after for that.
         if (SensorUnit.IsEnumValue)
         {
            var unitList = getAllowedSensorUnitEnumValues();
            if (!unitList.Contains(SensorUnit.EnumValue))
            {
               if (unitList.Count > 0)
               { 
                  SensorUnit.EnumValue = unitList[0];
               }
               else
               {
                  SensorUnit.StringValue = "";
               }
            }
         }
      }

      /// <summary>
      /// used for sensor unit set and factor set
      /// </summary>
      public void UpdateSpectrumUnits()
      {
         // Derives the spectrum unit from the sensor unit and the integration or differentiation
         // count reported by the backing object. It also uses whether SpectrumMethod is
         // TimeFHT_Threaded, which is treated as a power spectrum, and the multiplication factor.
         // A non-empty text sensor unit yields a text spectrum unit; an empty one yields an empty
         // spectrum unit.
         bool bIsPowerSpectrum = SpectrumMethod == InspectraSpectrumMethod.TimeFHT_Threaded;

         if (SensorUnit.IsStringValue && !string.IsNullOrEmpty(SensorUnit.StringValue))
         {
            string result = "";
            result = SpectrumCalculationProperties.SensorUnitToSpectrumUnit(SensorUnit.StringValue,
            spectrumCalculationProperties.GetNumberOfTimesToIntegrateOrDifferentiate(),
            SpectrumMethod == InspectraSpectrumMethod.TimeFHT_Threaded, MultiplicationFactor);

            // Assigning through the SpectrumUnit setter runs UpdateMultiplicationFactor, which
            // leaves the factor alone because the new unit is text.
            SpectrumUnit = new EnumOrString<InspectraUnit>(result);
         }
         else if (SensorUnit.IsStringValue && string.IsNullOrEmpty(SensorUnit.StringValue))
         {
            SpectrumUnit = new EnumOrString<InspectraUnit>("");
         }
         else if (SensorUnit.IsEnumValue)
         {
            // Enum sensor unit: the code first checks whether the current spectrum unit already
            // fits, then tries the unit reached by the current number of steps, then a unit
            // matching the current factor, and finally falls back to text.
            int numberOfDifOrInt = spectrumCalculationProperties.GetNumberOfTimesToIntegrateOrDifferentiate();

            // if the user chooses to manipulate the signals with differentiation etc we set spectrum units accordingly
            int numberOfDifOrIntPreviouslyUsed;

            // A text spectrum unit counts as not a power unit. It also fails the first clause of
            // the check below, so it is always recomputed.
            bool bIsPowerUnit = SpectrumUnit.IsStringValue ? false : SpectrumCalculationProperties.IsPowerUnit(SpectrumUnit.EnumValue);

            // Returns early only when three things hold. The spectrum unit is an enum, its
            // power-ness matches the method, and it is reached from the sensor unit by exactly the
            // current number of steps. An already consistent unit is kept unchanged.
            if (!SpectrumUnit.IsStringValue && bIsPowerSpectrum == bIsPowerUnit
                && SpectrumCalculationProperties.ConnectedThroughDiffOrInt(SensorUnit.EnumValue, SpectrumUnit.EnumValue, out numberOfDifOrIntPreviouslyUsed)
                && numberOfDifOrIntPreviouslyUsed == numberOfDifOrInt) // then we have already correct units
            {
               return;
            }

            // we only compute possible units with a maximum of 2 units away.
            // the one that would be nice to have is the signal that agrees with the current sensor type (also taking integrations and differentiations into account)
            InspectraUnit unitAfterDiffOrInt = default(InspectraUnit);
            // If this or the factor calculation fails, a plain Exception is thrown. The setter
            // that led here has already written its own value to the backing object, so that value
            // stays in place while the exception propagates.
            bool success = SpectrumCalculationProperties.GetUnitAfterDiffOrInt(SensorUnit.EnumValue, numberOfDifOrInt, out unitAfterDiffOrInt, bIsPowerSpectrum);
            if (!success)
            {
               throw new Exception("Very complex error in the inspectra module updateSpectrumUnits");
            }
            bool bNoErrors;
            // Factor between the sensor unit and the unit after the steps. For instance, if it is
            // 1 and MultiplicationFactor is 1, unitAfterDiffOrInt becomes the spectrum unit with
            // no further search.
            double resultingFactor = SpectrumCalculationProperties.CalculateMultiplicationFactor(SensorUnit.EnumValue, unitAfterDiffOrInt, out bNoErrors);
            if (!bNoErrors)
            {
               throw new Exception("Very complex error in the inspectra module updateSpectrumUnits 2");
            }
            // now we have a spectrum type that matches by size.

            if (resultingFactor == MultiplicationFactor)
            {
               // then we are fine already, and no need to go further.
               SpectrumUnit.StringValue = null;
               // The unit is edited on the object, not through the SpectrumUnit setter, so the
               // factor, which already matches, is not recomputed.
               SpectrumUnit.EnumValue = unitAfterDiffOrInt;
               return;
            }

            InspectraUnit possibleUnit = default(InspectraUnit);
            // Otherwise the code looks for a unit whose factor to the sensor unit, over the same
            // number of steps, equals the current MultiplicationFactor. For a power spectrum, the
            // power unit belonging to the match is stored instead.
            if (SpectrumCalculationProperties.GetUnitWithFactorBetweenUnitEqualTo(SensorUnit.EnumValue, MultiplicationFactor, numberOfDifOrInt, out possibleUnit))
            {
               SpectrumUnit.StringValue = null;
               SpectrumUnit.EnumValue = bIsPowerSpectrum ? SpectrumCalculationProperties.GetPowerBelongingUnit(possibleUnit) : possibleUnit;
            }
            else
            {
               // No unit fits the factor, so the spectrum unit becomes text built from the sensor
               // unit's string form, the step count, the power flag and the factor.
               SpectrumUnit.StringValue = SpectrumCalculationProperties.SensorUnitToSpectrumUnit(SensorUnit.ToString(), numberOfDifOrInt, bIsPowerSpectrum, MultiplicationFactor);
            }

         }
      }

      /// <summary>
      /// compute everything that is related to spectrum type checks
      /// should be called as soon as spectrum type is changed
      /// </summary>
      protected void UpdateSpectrumType()
      {

         // Makes SpectrumType agree with SensorType. For Generic, A, Velocity and Acceleration are
         // replaced by Lin and any other type is kept. Any other sensor type keeps A, Velocity or
         // Acceleration, so a Microphone with Velocity stays Velocity. Anything else is replaced
         // by the default for that sensor type.
         if (SensorType == InspectraSensorType.Generic)
         {
            // if generic we can only use the unkown spectrum type
            if (SpectrumType == InspectraSpectrumType.Acceleration || SpectrumType == InspectraSpectrumType.Velocity || SpectrumType == InspectraSpectrumType.A)
            {
               // Assigning through the SpectrumType setter recomputes the factor and the spectrum
               // units for the corrected type.
               SpectrumType = InspectraSpectrumType.Lin;
               return;
            }
         }
         else
         {
            if (SpectrumType != InspectraSpectrumType.A && SpectrumType != InspectraSpectrumType.Velocity && SpectrumType != InspectraSpectrumType.Acceleration)
            {
               if (SensorType == InspectraSensorType.Microphone)
               {
                  SpectrumType = InspectraSpectrumType.A;
               }
               else if (SensorType == InspectraSensorType.Vibration)
               {
                  SpectrumType = InspectraSpectrumType.Velocity;
               }
               else
               {
                  SpectrumType = InspectraSpectrumType.Acceleration;
               }
            }
         }
      }

      /// <summary>
      /// Computes multiplacation factor if sensor unit and spectrum unit are enum types
      /// </summary>
      protected void UpdateMultiplicationFactor()
      {
         // computes the multiplication factor only if the spectrumunit and the sensorunit are no strings
         if (SensorUnit.IsEnumValue && SpectrumUnit.IsEnumValue)
         {
            bool success;
            // A factor is computed only when both units are enums, and a failed calculation keeps
            // the old factor. On success the value goes through the MultiplicationFactor setter,
            // so UpdateSpectrumUnitBasedOnFactor runs as well.
            var x = SpectrumCalculationProperties.CalculateMultiplicationFactor(SensorUnit.EnumValue, SpectrumUnit.EnumValue, out success);
            if (success)
            {
               MultiplicationFactor = x;
            }
         }
      }


      /// <summary>
      /// computes the spectrum unit based on the multiplication factor
      /// </summary>
      protected void UpdateSpectrumUnitBasedOnFactor()
      {
         // cycle through all units and try to find one which's with the factor in between so that for example the factor is 9.81  N/m^2/V/m , then the unit would be N/m^2/V
         int timesToDiffOrInt = spectrumCalculationProperties.GetNumberOfTimesToIntegrateOrDifferentiate();
         // The factor drives the unit here: with an enum sensor unit, the search finds a unit
         // whose factor to the sensor unit equals MultiplicationFactor over the current step
         // count. The step count is read from the backing object without a null check.
         bool bIsPowerSpectrum = SpectrumMethod == InspectraSpectrumMethod.TimeFHT_Threaded;

         InspectraUnit possibleUnit = default(InspectraUnit);
         if (SensorUnit.IsEnumValue && SpectrumCalculationProperties.GetUnitWithFactorBetweenUnitEqualTo(SensorUnit.EnumValue, MultiplicationFactor, timesToDiffOrInt, out possibleUnit))
         {
            // The unit is written on the object and the factor stored straight into the backing
            // object, bypassing the wrapper setters, so this does not re-enter
            // UpdateMultiplicationFactor or itself. The stored factor is the one computed from the
            // unit that was found.
            SpectrumUnit.EnumValue = bIsPowerSpectrum ? SpectrumCalculationProperties.GetPowerBelongingUnit(possibleUnit) : possibleUnit;
            SpectrumUnit.StringValue = null;

            bool success;
            spectrumCalculationProperties.MultiplicationFactor = SpectrumCalculationProperties.CalculateMultiplicationFactor(SensorUnit.EnumValue, SpectrumUnit.EnumValue, out success);
         }
         else
         {
            string result = "";

            // Text fallback: an enum sensor unit is first turned into its string via
            // EnumUtilityShared. Assigning the result through the SpectrumUnit setter calls
            // UpdateMultiplicationFactor, which does nothing because the unit is now text.
            string sensorUnit = SensorUnit.IsStringValue ? SensorUnit.StringValue : EnumUtilityShared.GetStringByEnum(SensorUnit.EnumValue);
            bool bIsPowerSpectrumTemp = SpectrumMethod == InspectraSpectrumMethod.TimeFHT_Threaded;

            result = SpectrumCalculationProperties.SensorUnitToSpectrumUnit(sensorUnit, timesToDiffOrInt, bIsPowerSpectrumTemp, MultiplicationFactor);

            SpectrumUnit = new EnumOrString<InspectraUnit>(result);
         }
      }

      #endregion

      public virtual PropertyDescriptorCollection GetProperties()
      {
         // Unfiltered form; passes null so that every reflected property is available to the
         // overload below.
         return GetProperties(null);
      }

      #region IcustomTypeDescriptor function GetProperties

      // dynamically add properties to our propertycollection and create new typeconverters on the fly
      public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
      {
         // Passing true skips this class's own ICustomTypeDescriptor, so the call returns the
         // plain reflected descriptors instead of recursing into this method. Each needed
         // descriptor is then wrapped and added in a fixed order. Anything not added never reaches
         // the grid, including the variant of SpeedType, OrderMode and NumberOfSamples that
         // InspectraUse does not select.
         PropertyDescriptorCollection descriptorCollection = TypeDescriptor.GetProperties(this, attributes, true);

         // The descriptors are rebuilt on every call. Converters, lock flags, dropdown values and
         // visibility therefore reflect the state at that moment, and a change that affects them
         // shows only once the grid asks for properties again.
         PropertyDescriptorCollection returnCollection = new PropertyDescriptorCollection(null);

         PropertyDescriptor pd;
         LocalizedPropertyDescriptor localizedPD;

         pd = descriptorCollection["SensorType"];
         EnumConverterShared sensorTypeConverter = new EnumConverterShared(typeof(InspectraSensorType));
         localizedPD = new LocalizedPropertyDescriptor(pd, false, sensorTypeConverter);
         localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldSensorType);
         localizedPD.MoveCategoryUp(8);
         returnCollection.Add(localizedPD);

         pd = descriptorCollection["SensorUnit"];
         EnumOrStringConverterShared<InspectraUnit> sensorUnitConverter = new EnumOrStringConverterShared<InspectraUnit>();
         // The dropdown offers the allowed sensor units but is not exclusive, so a text unit can
         // still be typed.
         sensorUnitConverter.ChangeStandardValueCollection(getAllowedSensorUnitEnumValues());
         sensorUnitConverter.ChangeStandardValueCollectionExclusive(false);
         localizedPD = new LocalizedPropertyDescriptor(pd, lockSensorUnit, sensorUnitConverter);
         localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldSensorUnit);
         localizedPD.MoveCategoryUp(8);
         returnCollection.Add(localizedPD);

         pd = descriptorCollection["SpectrumType"];
         EnumConverterShared spectrumTypeConverter = new EnumConverterShared(typeof(InspectraSpectrumType));
         // Spectrum type choices are narrowed to those the current sensor unit and type allow.
         spectrumTypeConverter.ChangeStandardValueCollection(getAllowedSpectrumTypeEnumValues());
         localizedPD = new LocalizedPropertyDescriptor(pd, lockSpectrumType, spectrumTypeConverter);
         localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldSpectrumType);
         localizedPD.MoveCategoryUp(7);
         returnCollection.Add(localizedPD);

         pd = descriptorCollection["MultiplicationFactor"];
         // Zero and negative factors are rejected by the converter, so
         // UpdateSpectrumUnitBasedOnFactor is not reached with such a factor typed into the grid.
         CustomDoubleConverter multFactorConverter = new CustomDoubleConverter();
         multFactorConverter.ForbidNegative = true;
         multFactorConverter.ForbidZero = true;
         localizedPD = new LocalizedPropertyDescriptor(pd, false, multFactorConverter);
         localizedPD.ChangeShouldBeBoldInPropertyGridHandler(
            delegate
            {
               // Bold when the factor is not 1 and either unit is text, meaning the factor cannot
               // be derived from two enum units.
               return MultiplicationFactor != 1 && (SensorUnit.IsStringValue || SpectrumUnit.IsStringValue);
            });
         localizedPD.MoveCategoryUp(7);
         returnCollection.Add(localizedPD);

         pd = descriptorCollection["SpectrumUnit"];
         EnumOrStringConverterShared<InspectraUnit> spectrumUnitConverter = new EnumOrStringConverterShared<InspectraUnit>();
         // The spectrum unit is locked while the sensor unit is text, because UpdateSpectrumUnits
         // then builds the spectrum unit as text from the sensor unit. Its dropdown is exclusive
         // and limited to the allowed enum units.
         localizedPD = new LocalizedPropertyDescriptor(pd, SensorUnit.IsStringValue, spectrumUnitConverter);
         localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldSpectrumUnit);
         spectrumUnitConverter.ChangeStandardValueCollectionExclusive(true);
         spectrumUnitConverter.ChangeStandardValueCollection(getAllowedSpectrumUnitEnumValues());
         localizedPD.MoveCategoryUp(7);
         returnCollection.Add(localizedPD);

         // Only one of the two SpeedType properties is listed; both edit the same backing value
         // and differ in the editor.
         pd = descriptorCollection[InspectraUse ? "SpeedTypeInspectra" : "SpeedType"];
         EnumConverterShared speedTypeConverter = new EnumConverterShared(typeof(InspectraSpeedType));
         localizedPD = new LocalizedPropertyDescriptor(pd, false, speedTypeConverter);
         localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldSpeedType);
         localizedPD.MoveCategoryUp(6);
         returnCollection.Add(localizedPD);

         // The speed unit row depends on the speed type, and its choices are the fixed seven-unit
         // list.
         if (DisplaySpeedSignalUnit())
         {
            pd = descriptorCollection["SpeedSignalUnit"];
            EnumConverterShared speedSignalUnitConverter = new EnumConverterShared(typeof(InspectraUnit));
            localizedPD = new LocalizedPropertyDescriptor(pd, false, speedSignalUnitConverter);
            speedSignalUnitConverter.ChangeStandardValueCollection(getAllowedSpeedSignalUnitEnumValues());
            localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldSpeedSignalUnit);
            localizedPD.MoveCategoryUp(6);
            returnCollection.Add(localizedPD);
         }

         // OrderEnable and OrderMode are always listed. Resolution, samples per revolution and
         // pulses per revolution follow only if their Display checks pass.
         localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["OrderEnable"], false);
         localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldOrderEnable);
         localizedPD.MoveCategoryUp(5);
         returnCollection.Add(localizedPD);

         pd = descriptorCollection[InspectraUse ? "OrderModeInspectra" : "OrderMode"];
         EnumConverterShared orderModeConverter = new EnumConverterShared(typeof(InspectraOrderMode));
         localizedPD = new LocalizedPropertyDescriptor(pd, false, orderModeConverter);
         localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldOrderMode);
         localizedPD.MoveCategoryUp(5);
         returnCollection.Add(localizedPD);

         if (DisplayOrderResolution())
         {
            // The "g10" format shows the double with up to ten significant digits.
            FormattedDoubleConverter orderResolutionConverter = new FormattedDoubleConverter("g10");
            localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["OrderResolution"], false, orderResolutionConverter);
            localizedPD.ChangeShouldBeBoldInPropertyGridHandler(delegate { return false; });
            localizedPD.MoveCategoryUp(5);
            returnCollection.Add(localizedPD);
         }

         if (DisplayOrderSamplesPerRevolution())
         {
            FormattedDoubleConverter orderSPRConverter = new FormattedDoubleConverter("g10");
            localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["OrderSamplesPerRevolution"], false, orderSPRConverter);
            localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldOrderSamplesPerRevolution);
            localizedPD.MoveCategoryUp(5);
            returnCollection.Add(localizedPD);
         }

         if (DisplayOrderPulsesPerRevolution())
         {
            localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["OrderPulsesPerRevolution"], false);
            localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldOrderPulsesPerRevolution);
            localizedPD.MoveCategoryUp(5);
            returnCollection.Add(localizedPD);
         }

         var numberOfSamplesConverter = new NumberOfSamplesIntegerDropdownConverter(true);
         // The two NumberOfSamples properties differ only in their Editor attribute; both write
         // the same backing sample count.
         localizedPD = new LocalizedPropertyDescriptor(descriptorCollection[InspectraUse? "NumberOfSamplesInspectra": "NumberOfSamples"], false, numberOfSamplesConverter);
         localizedPD.ChangeShouldBeBoldInPropertyGridHandler(delegate { return false; });
         localizedPD.MoveCategoryUp(4);
         returnCollection.Add(localizedPD);

         // The lines dropdown offers two values computed from the current sample count: half of
         // it, and the count divided by 2.56, truncated. For 4096 samples that gives 2048 and
         // 1600; for 1000 it gives 500 and 390.
         var numberOfLinesConverter = new IntegerDropdownConverter(new int[] { NumberOfSamples / 2, (int)(NumberOfSamples / 2.56) });
         localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["NumberOfLines"], false, numberOfLinesConverter);
         localizedPD.ChangeShouldBeBoldInPropertyGridHandler(IsBoldNumberOfLines);
         localizedPD.MoveCategoryUp(4);
         returnCollection.Add(localizedPD);

         localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["OverlapPercentage"], false, new DoublePercentageTypeConverter());
         localizedPD.MoveCategoryUp(4);
         returnCollection.Add(localizedPD);

         localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["SuppressDC"], false);
         localizedPD.MoveCategoryUp(3);
         returnCollection.Add(localizedPD);

         localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["RemoveLinearTrend"], false);
         localizedPD.MoveCategoryUp(3);
         returnCollection.Add(localizedPD);

         pd = descriptorCollection["WindowType"];
         EnumConverterShared windowTypeConverter = new EnumConverterShared(typeof(InspectraWindow));
         localizedPD = new LocalizedPropertyDescriptor(pd, false, windowTypeConverter);
         localizedPD.MoveCategoryUp(3);
         returnCollection.Add(localizedPD);

         localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["Normalized"], false);
         localizedPD.MoveCategoryUp(3);
         returnCollection.Add(localizedPD);

         localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["SpectrumMethod"], false); ;
         localizedPD.MoveCategoryUp(3);
         returnCollection.Add(localizedPD);
         // RMSMethod is listed only when not in offline use.
         if (!bOfflineUse)
         {
            localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["RMSMethod"], false);
            localizedPD.MoveCategoryUp(3);
            returnCollection.Add(localizedPD);
         }
         localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["AveragingType"], false);
         localizedPD.MoveCategoryUp(2);
         returnCollection.Add(localizedPD);
         // NumberOfAverages is listed only while averaging is on, with lockNumberOfAverages as its
         // lock flag.
         if (AveragingType != InspectraAveragingType.Off)
         {
            localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["NumberOfAverages"], lockNumberOfAverages, new NumberOfAveragesIntegerDropdownConverter());
            localizedPD.MoveCategoryUp(2);
            returnCollection.Add(localizedPD);
         }
         // Evaluation averaging, signal averaging, timebase and both snapshot settings are listed
         // only when not in offline use.
         if (!bOfflineUse)
         {
            localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["EvaluationAveragingType"], false);
            localizedPD.MoveCategoryUp(1);
            returnCollection.Add(localizedPD);
            // AverageSignals is locked while a non-zero evaluation averaging type is chosen.
            localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["AverageSignals"], lockAverageSignals);
            localizedPD.MoveCategoryUp(1);
            returnCollection.Add(localizedPD);
            localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["ExpressionTimebase"], false);
            localizedPD.MoveCategoryUp(1);
            returnCollection.Add(localizedPD);
            NumberOfLinesIntegerDropdownConverter numberOfLinesSnapshotsConverter = new NumberOfLinesIntegerDropdownConverter(false);
            localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["NumberOfLinesSnapshots"], false, numberOfLinesSnapshotsConverter);
            localizedPD.MoveCategoryUp(0);
            returnCollection.Add(localizedPD);
            // NumberOfSamplesSnapshots has only a getter, and its descriptor is created with the
            // lock flag set.
            localizedPD = new LocalizedPropertyDescriptor(descriptorCollection["NumberOfSamplesSnapshots"], true);
            localizedPD.ChangeShouldBeBoldInPropertyGridHandler(delegate { return false; });
            localizedPD.MoveCategoryUp(0);
            returnCollection.Add(localizedPD);
         }

         return returnCollection;
      }
      #endregion

      #region INumberOfSamples Member
      // the following annotations can be created more easily, when using the inspectra dll for native cpp programming

      // these are all properties which will be returned

      #region LocalizablePropertyDefinitions

      // typeconverter is needed to create a dropdown list with selectable contents
      // default values are normally part of the configuration so from the swig interface

      [LocalizedPropertyAttribute(@"InspectraSensorType"), TypeConverter(typeof(EnumConverterShared))]
      [DefaultValue(InspectraSensorType.Generic)]
      public InspectraSensorType SensorType
      {
         get
         {
            return spectrumCalculationProperties.SensorType;
         }
         set
         {
            // The backing value is written first, then two locks are refreshed, the sensor unit is
            // pulled into the allowed list, spectrum units are recomputed and the spectrum type is
            // corrected last. That correction goes through the SpectrumType setter, which
            // recomputes factor and units once more. Each helper reads the new sensor type, so
            // this write has to stay first.
            spectrumCalculationProperties.SensorType = value;
            updateSpectrumTypeLock();
            UpdateSensorUnitLock();
            UpdateSensorUnits();
            UpdateSpectrumUnits();
            UpdateSpectrumType();
         }
      }

      [LocalizedPropertyAttribute(@"InspectraSensorUnit")]
      [TypeConverter(typeof(EnumOrStringConverterShared<InspectraUnit>))] // combine everything for a dropdown list and an edit box
      public EnumOrString<InspectraUnit> SensorUnit
      {
         get
         {
            return spectrumCalculationProperties.SensorUnit;
         }
         set
         {
            // Spectrum units are derived from the new sensor unit before the factor is recomputed.
            // When both units are enums, the factor setter then also runs
            // UpdateSpectrumUnitBasedOnFactor.
            spectrumCalculationProperties.SensorUnit = value;
            UpdateSpectrumUnits();
            UpdateMultiplicationFactor();
         }
      }

      [LocalizedPropertyAttribute(@"InspectraSpectrumType")]
      public InspectraSpectrumType SpectrumType 
      {
         get {
            return spectrumCalculationProperties.SpectrumType;  
         }
         set {
            // With the new type stored, the factor is recomputed from the current units.
            // UpdateSpectrumUnits then checks the spectrum unit against the step count the backing
            // object now reports.
            spectrumCalculationProperties.SpectrumType = value;
            UpdateMultiplicationFactor();
            UpdateSpectrumUnits();
         }
      }

      [LocalizedPropertyAttribute(@"InspectraSpectrumUnit")]
      [TypeConverter(typeof(EnumOrStringConverterShared<InspectraUnit>))] // combine everything for a dropdown list and an edit box
      public EnumOrString<InspectraUnit> SpectrumUnit
      {
         get
         {
            return spectrumCalculationProperties.SpectrumUnit;
         }
         set
         {
            // A new spectrum unit only updates the factor, and only if both units are enums;
            // otherwise the factor is kept.
            spectrumCalculationProperties.SpectrumUnit = value;
            UpdateMultiplicationFactor();
         }
      }

      [LocalizedPropertyAttribute(@"InspectraMultiplicationFactor")]
      public double MultiplicationFactor
      {
         get
         {
            return spectrumCalculationProperties.MultiplicationFactor;
         }
         set
         {
            // A typed factor rewrites the spectrum unit through UpdateSpectrumUnitBasedOnFactor,
            // which may also store the factor computed from the unit it finds.
            spectrumCalculationProperties.MultiplicationFactor = value;
            UpdateSpectrumUnitBasedOnFactor();
         }
      }

      [LocalizedPropertyAttribute(@"InspectraNumberOfLines")]
      public int NumberOfLines
      {
         get
         {
            return spectrumCalculationProperties.NumberOfLines;
         }
         set
         {
            // Stored as given. The grid proposes half or 1/2.56 of NumberOfSamples, but nothing
            // here ties the two values together.
            spectrumCalculationProperties.NumberOfLines = value;
         }
      }
      
      /// <summary>
      /// Listed when InspectraUse is false and edited with NumberOfSamplesEditor_Limited; it shares
      /// its backing value with NumberOfSamplesInspectra.
      /// </summary>
      [LocalizedPropertyAttribute(@"InspectraNumberOfSamples")]
      [Editor(typeof(NumberOfSamplesEditor_Limited), typeof(UITypeEditor))]
      public int NumberOfSamples
      {
         get
         {
            return spectrumCalculationProperties.NumberOfSamples;
         }
         set
         {
            spectrumCalculationProperties.NumberOfSamples = value;
         }
      }

      /// <summary>
      /// Listed when InspectraUse is true and edited with NumberOfSamplesEditor_All.
      /// </summary>
      [LocalizedPropertyAttribute(@"InspectraNumberOfSamples")]
      [Editor(typeof(NumberOfSamplesEditor_All), typeof(UITypeEditor))]
      public int NumberOfSamplesInspectra
      {
         get
         {
            return spectrumCalculationProperties.NumberOfSamples;
         }
         set
         {
            spectrumCalculationProperties.NumberOfSamples = value;
         }
      }


      [LocalizedPropertyAttribute(@"InspectraOverlapPercentage"), DefaultValue(0.0)]
      public double OverlapPercentage
      {
         get
         {
            return spectrumCalculationProperties.OverlapPercentage;
         }
         set
         {
            spectrumCalculationProperties.OverlapPercentage = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraRemoveLinearTrend"), DefaultValue(false)]
      public bool RemoveLinearTrend
      {
         get
         {
            return spectrumCalculationProperties.RemoveLinearTrend;
         }
         set
         {
            spectrumCalculationProperties.RemoveLinearTrend = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraSuppressDC"), DefaultValue(false)]
      public bool SuppressDC
      {
         get
         {
            return spectrumCalculationProperties.SuppressDC;
         }
         set
         {
            spectrumCalculationProperties.SuppressDC = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraWindowType"), TypeConverter(typeof(EnumConverterShared)), DefaultValue(InspectraWindow.RECTANGLE)]
      public InspectraWindow WindowType
      {
         get
         {
            return spectrumCalculationProperties.WindowType;
         }
         set
         {
            spectrumCalculationProperties.WindowType = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraSpectrumMethod"), TypeConverter(typeof(EnumConverterShared)), DefaultValue(InspectraSpectrumMethod.Frequency_STFT_Threaded)]
      public InspectraSpectrumMethod SpectrumMethod
      {
         get
         {
            return spectrumCalculationProperties.SpectrumMethod;
         }
         set
         {
            // Switching to or from TimeFHT_Threaded changes whether spectrum units are treated as
            // power units, so the spectrum units are recomputed. The factor setter is not called
            // here.
            spectrumCalculationProperties.SpectrumMethod = value;
            UpdateSpectrumUnits();
         }
      }

      [LocalizedPropertyAttribute(@"InspectraRMSMethod"), TypeConverter(typeof(EnumConverterShared)), DefaultValue(InspectraRMSMethod.Peak)]
      public InspectraRMSMethod RMSMethod
      {
         get
         {
            return spectrumCalculationProperties.RMSMethod;
         }
         set
         {
            spectrumCalculationProperties.RMSMethod = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraNormalized"), DefaultValue(false)]
      public bool Normalized
      {
         get
         {
            return spectrumCalculationProperties.Normalized;
         }
         set
         {
            spectrumCalculationProperties.Normalized = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraAveragingType"), TypeConverter(typeof(EnumConverterShared)), DefaultValue(InspectraAveragingType.Off)]
      public InspectraAveragingType AveragingType
      {
         get
         {
            return spectrumCalculationProperties.AveragingType;
         }
         set
         {
            // Refreshes the NumberOfAverages lock; GetProperties also hides NumberOfAverages while
            // averaging is Off.
            spectrumCalculationProperties.AveragingType = value;
            updateLockNumberOfAveragesLock();
         }
      }
 
      [LocalizedPropertyAttribute(@"InspectraNumberOfAverages"), TypeConverter(typeof(NumberOfAveragesIntegerDropdownConverter)), DefaultValue(0)]
      public int NumberOfAverages
      {
         get
         {
            return spectrumCalculationProperties.NumberOfAverages;
         }
         set
         {
            spectrumCalculationProperties.NumberOfAverages = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraEvaluationAveragingType"), TypeConverter(typeof(EnumConverterShared)), DefaultValue(InspectraEvaluationAveragingType.NoAveraging)]
      public InspectraEvaluationAveragingType EvaluationAveragingType
      {
         get
         {
            return spectrumCalculationProperties.EvaluationAveragingType;
         }
         set
         {
            // The AverageSignals lock follows this value immediately, without
            // ProfileUpdatedOutsidePropertyGrid.
            spectrumCalculationProperties.EvaluationAveragingType = value;
            UpdateAverageSignalsLock();
         }
      }
      
      [LocalizedPropertyAttribute(@"InspectraAverageSignals"), DefaultValue(true)]
      public bool AverageSignals
      {
         get
         {
            return spectrumCalculationProperties.AverageSignals;
         }
         set
         {
            spectrumCalculationProperties.AverageSignals = value;
         }
      }

      [TypeConverter(typeof(InspectraTimebaseTypeConverter)), LocalizedPropertyAttribute(@"InspectraExpressionTimebase"), DefaultValue(1000000)]
      public int ExpressionTimebase
      {
         get
         {
            return spectrumCalculationProperties.ExpressionTimebase;
         }
         set
         {
            spectrumCalculationProperties.ExpressionTimebase = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraNumberOfLinesSnapshots"), DefaultValue(204800)]
      public int NumberOfLinesSnapshots
      {
         get
         {
            return spectrumCalculationProperties.NumberOfLinesSnapshots;
         }
         set
         {
            spectrumCalculationProperties.NumberOfLinesSnapshots = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraNumberOfSamplesSnapshots")]
      public int NumberOfSamplesSnapshots
      {
         get
         {
            // Read-only here; the value comes entirely from the backing object.
            return spectrumCalculationProperties.NumberOfSamplesSnapshots;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraOrderEnable")]
      public bool OrderEnable
      {
         get
         {
            return spectrumCalculationProperties.OrderEnable;
         }
         set
         {
             spectrumCalculationProperties.OrderEnable = value;
         }
      }
      
      /// <summary>
      /// Listed when InspectraUse is false; it shares the backing OrderMode with
      /// OrderModeInspectra.
      /// </summary>
      [LocalizedPropertyAttribute(@"InspectraOrderMode"), Editor(typeof(OrderModeEditorClient), typeof(UITypeEditor))]
      public InspectraOrderMode OrderMode
      {
         get
         {
            return spectrumCalculationProperties.OrderMode;
         }
         set
         {
             spectrumCalculationProperties.OrderMode = value;
         }
      }

      /// <summary>
      /// Listed when InspectraUse is true, with OrderModeEditorIoManager as the editor.
      /// </summary>
      [LocalizedPropertyAttribute(@"InspectraOrderMode"), Editor(typeof(OrderModeEditorIoManager), typeof(UITypeEditor))]
      public InspectraOrderMode OrderModeInspectra
      {
         get
         {
            return spectrumCalculationProperties.OrderMode;
         }
         set
         {
            spectrumCalculationProperties.OrderMode = value;
         }
      }
 
      [LocalizedPropertyAttribute(@"InspectraSpeedType"), Editor(typeof(SpeedTypeEditorClient), typeof(UITypeEditor))]
      public InspectraSpeedType SpeedType
      {
         get
         {
            return spectrumCalculationProperties.SpeedType  ;
         }
         set
         {
             // No visibility update happens here. The speed unit and order rows are re-evaluated
             // when the grid next calls GetProperties.
             spectrumCalculationProperties.SpeedType = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraSpeedType"), Editor(typeof(SpeedTypeEditorIoManager), typeof(UITypeEditor))]
      public InspectraSpeedType SpeedTypeInspectra
      {
         get
         {
            return spectrumCalculationProperties.SpeedType  ;
         }
         set
         {
             spectrumCalculationProperties.SpeedType = value;
         }
      }


      [LocalizedPropertyAttribute(@"InspectraSpeedSignalUnit")]
      public InspectraUnit SpeedSignalUnit 
      {
         get
         {
            return spectrumCalculationProperties.SpeedSignalUnit;
         }
         set
         {
             spectrumCalculationProperties.SpeedSignalUnit = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraOrderResolution")]
      public double OrderResolution
      {
         get
         {
            return spectrumCalculationProperties.OrderResolution;
         }
         set
         {
             spectrumCalculationProperties.OrderResolution = value;
         }
      }
      
      [LocalizedPropertyAttribute(@"InspectraOrderSamplesPerRevolution")]
      public double OrderSamplesPerRevolution 
      {
         get
         {
            return spectrumCalculationProperties.OrderSamplesPerRevolution;
         }
         set
         {
             spectrumCalculationProperties.OrderSamplesPerRevolution = value;
         }
      }

      [LocalizedPropertyAttribute(@"InspectraOrderPulsesPerRevolution")]
      public int OrderPulsesPerRevolution
      {
         get
         {
            return spectrumCalculationProperties.OrderPulsesPerRevolution;
         }
         set
         {
             spectrumCalculationProperties.OrderPulsesPerRevolution = value;
         }
      }
      #endregion
      #endregion

      #region rest of the default implementations
      /// <summary>
      /// The remaining ICustomTypeDescriptor members defer to TypeDescriptor with noCustomTypeDesc
      /// set to true. That returns the standard reflected answers without calling back into this
      /// class.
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

      public virtual object GetPropertyOwner(PropertyDescriptor pd)
      {
         // Grid writes through the descriptors land on this wrapper. Edits therefore pass through
         // its setters and their update cascades instead of going straight to the backing object.
         return this;
      }
      #endregion

      #endregion

   }
}
