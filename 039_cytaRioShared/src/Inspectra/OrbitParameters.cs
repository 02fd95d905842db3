/*
 * Resolves each orbit placeholder of an orbit profile into either a fixed number or a signal that
 * is read at a position: offsets, sensor angles, keyphasor angle, clearance diameter and
 * direction. COrbitParameters.Configure must run first. It builds one OrbitParameter for every
 * OrbitPlaceholderType value and adds a validation message for each one it cannot resolve.
 * CreateValues then updates every parameter at x and copies the numbers into a new
 * COrbitParameterValues, which OrbitCalculation and RawCycle_Orbit read.
 */
using System;
using System.Collections.Generic;
using cytaRio.Shared.Properties;
using qualelia.Expressions.Data;

namespace cytaRio.Shared.Inspectra
{
    public class OrbitParameter
    {
        /// <summary>
        /// Holds either the fixed value or the last value read from the signal. It stays 0 if the
        /// placeholder could not be resolved.
        /// </summary>
        public double CurrentValue = 0;

        protected IChannelDataIterator rawData;

        public OrbitParameter()
        {
        }

        /// <summary>
        /// A placeholder holding a double becomes a fixed value. An enum placeholder is looked up
        /// by its placeholder string in namesToValues: a static entry gives a number, and any other
        /// entry is searched as a signal by its StringId. Returns true only when a value or a
        /// signal was found, and CurrentValue stays unchanged otherwise.
        /// </summary>
        public bool Configure(InspectraOrbitProfile orbitProfile, Dictionary<string, StaticOrStringValue> namesToValues, OrbitPlaceholderType type, ISignalSearcher signals)
        {
            var toolAngleParam = orbitProfile.GetOrbitPlaceholder(type);

            if (toolAngleParam != null)
            {
                if (toolAngleParam.IsDoubleValue)
                {
                    CurrentValue = toolAngleParam.DoubleValue;
                    return true;
                }
                else if (toolAngleParam.IsEnumValue)
                {
                    var phDef = orbitProfile.GetPlaceholderDefinition(type);
                    StaticOrStringValue val;
                    if (phDef != null && namesToValues.TryGetValue(phDef.PlaceholderString, out val) )
                    {
                        if (val.IsStatic())
                        {
                            CurrentValue = val.StaticValue.NumericValue;
                            return true;
                        }
                        else
                        {
                            rawData = signals.Search(val.StringId);
                            return (rawData != null);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the signal at x. A fixed value is left as it is.
        /// </summary>
        public void Update(long x)
        {
            if (rawData != null)
            {
                rawData.GotoX(x);
                this.CurrentValue = rawData.CurrentDouble;
            }
        }
    }

    public class COrbitParameters : RepetitiveParameters
    {
        protected Dictionary<OrbitPlaceholderType, OrbitParameter> parameters = new Dictionary<OrbitPlaceholderType, OrbitParameter>();

        public COrbitParameters()
        {
            
        }

        public override Validation Configure(ProfileBase profile, Dictionary<string, StaticOrStringValue> namesToValues, ISignalSearcher rawDataList)
        {
            Validation validation = new Validation();

            // A profile that is not an orbit profile yields an empty validation and leaves the
            // parameters unchanged.
            if (!(profile is InspectraOrbitProfile ))
                return validation;

            var values = Enum.GetValues(typeof(OrbitPlaceholderType));
            var parameterTypes = new OrbitPlaceholderType[values.Length];
            for (int i = 0; i < parameterTypes.Length; i++)
                parameterTypes[i] = (OrbitPlaceholderType)values.GetValue(i);

            for (int i = 0; i < parameterTypes.Length; i++)
            {
                OrbitPlaceholderType type = parameterTypes[i];
                OrbitParameter parameter = new OrbitParameter();
                // The entry is stored even when configuration fails, so CreateValues still reports
                // that placeholder, with a value of 0. Configuring again replaces the entries by
                // type.
                parameters[type] = parameter;

                if (!parameter.Configure(profile as InspectraOrbitProfile, namesToValues, type, rawDataList))
                {

                    validation.AddValidationMessage(string.Format(Resources.MessageInvalidSignal, EnumUtilityShared.GetStringByEnum(type)));
                }
            }

            return validation;
        }

        /// <summary>
        /// Each call returns a new values object, so values handed out earlier keep their numbers.
        /// </summary>
        public override RepetitiveParameterValues CreateValues(long x)
        {
            COrbitParameterValues values = new COrbitParameterValues();
            foreach (var keyValue in parameters)
            {
                keyValue.Value.Update(x);
                values.SetCurrentValue(keyValue.Key, keyValue.Value.CurrentValue);
            }
            
            return values;
        }
    }

    public class COrbitParameterValues : RepetitiveParameterValues
    {
        public double OffsetX;
        public double OffsetY;
        public double AngleX;
        public double AngleY;
        public double ClearanceDiameter;
        public double AngleKeyphasor;
        public double Direction;

        /// <summary>
        /// Maps each placeholder type to its field. A type not listed here reads as 0 and is
        /// ignored by SetCurrentValue.
        /// </summary>
        public double GetCurrentValue(OrbitPlaceholderType type)
        {
            if (type == OrbitPlaceholderType.OffsetX)
                return OffsetX;
            if (type == OrbitPlaceholderType.OffsetY)
                return OffsetY;
            if (type == OrbitPlaceholderType.AngleX)
                return AngleX;
            if (type == OrbitPlaceholderType.AngleY)
                return AngleY;
            if (type == OrbitPlaceholderType.AngleKeyPhasor)
                return AngleKeyphasor;
            if (type == OrbitPlaceholderType.ClearanceDiameter)
                return ClearanceDiameter;
            if (type == OrbitPlaceholderType.Direction)
                return Direction;
                
            return 0;
        }

        public void SetCurrentValue(OrbitPlaceholderType type, double value)
        {
            if (type == OrbitPlaceholderType.OffsetX)
                OffsetX = value;
            else if (type == OrbitPlaceholderType.OffsetY)
                OffsetY = value;
            else if (type == OrbitPlaceholderType.AngleX)
                AngleX = value;
            else if (type == OrbitPlaceholderType.AngleY)
                AngleY = value;
            else if (type == OrbitPlaceholderType.AngleKeyPhasor)
                AngleKeyphasor = value;
            else if (type == OrbitPlaceholderType.ClearanceDiameter)
                ClearanceDiameter = value;
            else if (type == OrbitPlaceholderType.Direction)
                Direction = value;
        }
    }
}
