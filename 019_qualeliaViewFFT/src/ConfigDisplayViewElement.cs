/*
 * Turns one configuration parameter into a grid row and formats its value for each curve. The row
 * wraps a ConfigDisplayElement for its type, name and category, plus a shared list of
 * CurvePropertiesWrapper snapshots, one per curve. GetStringOfValue finds the snapshot by curve
 * Guid. Supported properties are read from the calculation settings through a property descriptor;
 * a few others come from text already stored in the wrapper. Blank results become "-".
 */
using System;
using System.Collections.Generic;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Gui.Inspectra.PropertyGrid;
using cytaRio.Shared.Gui.Inspectra;
using qualelia.View.FFT.Dialogs;

namespace qualelia.View.FFT
{
    [System.Reflection.Obfuscation]
    public class ConfigDisplayViewElement
    {
        private const string NotAvailableString = "-";
        private ConfigDisplayElement element;
        public ConfigDisplayElement Element
        {
            get
            {
                return element;
            }
            set
            {
                element = value;
            }
        }
        
        private List<CurvePropertiesWrapper> properties;
        public List<CurvePropertiesWrapper> Properties
        {
            get
            {
                return properties;
            }
            set
            {
                properties = value;
            }
        }

        public ConfigDisplayViewElement(ConfigDisplayElement element, List<CurvePropertiesWrapper> properties)
        {
            this.element = element;
            this.properties = properties;
        }

        public string GetStringOfValue(Guid curveId)
        {
            // Returns an empty string, not "-", when the row holds no snapshot for the curve.
            int curveWrapperIndex = this.properties.FindIndex((x) => { return x.CurveId == curveId; });
            if (curveWrapperIndex >= 0)
            {
                return GetStringOfValue(this.properties[curveWrapperIndex]);
            }
            return String.Empty;
        }
        /// <summary>
        /// Any out-of-range index, including the -1 from a failed FindIndex, maps to colour index
        /// 0.
        /// </summary>
        public int GetColorIndex(int index)
        {
            if (index < 0 || index >= this.properties.Count)
            {
                return 0;
            }
            return properties[index].ColorIndex;
        }

        public InspectraConfigProperty ConfigDisplayType
        {
            get
            {
                return element.ConfigDisplayType;
            }
        }

        public string Category
        {
            get
            {
                return element.Category;
            }
        }

        public bool Enabled
        {
            get
            {
                return element.Enabled;
            }
        }

        public string DisplayName
        {
            get
            {
                return element.DisplayName;
            }
        }


        public string GetStringOfValue(CurvePropertiesWrapper wrapper)
        {
            
            PropertyGridCalculationSettings settings = wrapper.Settings;

            
            // Supported properties are looked up by name in the settings' property descriptors and
            // converted to text by the descriptor's converter. This path returns "-" when the
            // descriptor is missing or the conversion gives null or empty.
            if (PropertyGridCalculationSettings.IsPropertySupported(ConfigDisplayType))
            {
                string propertyName = PropertyGridCalculationSettings.GetNameOfProperty(ConfigDisplayType, settings.InspectraUse);
                LocalizedPropertyDescriptorBase propertyDescriptor = settings.GetProperties()[propertyName] as LocalizedPropertyDescriptorBase;

                if (propertyDescriptor != null)
                {
                    object value = propertyDescriptor.GetValue(settings);

                   
                    return ApplyNotAvailableString(propertyDescriptor.Converter.ConvertTo(value, typeof(string)) as string);
                }
            }
            else
            {
                // These parameter types are not read from the settings; they use the texts stored
                // in the wrapper when the snapshot was built.
                if (ConfigDisplayType == InspectraConfigProperty.PreprocessingProfile)
                {
                    if (string.IsNullOrEmpty(wrapper.PreprocessingProfile))
                    {
                        return ApplyNotAvailableString(string.Empty);
                    }

                    return ApplyNotAvailableString(wrapper.PreprocessingProfile);
                }
                else if (ConfigDisplayType == InspectraConfigProperty.DeltaFrequency)
                {
                    return ApplyNotAvailableString(wrapper.DeltaFrequency);
                }
                else if (ConfigDisplayType == InspectraConfigProperty.MaxFrequency)
                {
                    return ApplyNotAvailableString(wrapper.MaxFrequency);
                }
                else if (ConfigDisplayType == InspectraConfigProperty.UpdateRate)
                {
                    return ApplyNotAvailableString(wrapper.VisualUpdateRate);
                }
            }
            
            // Reached for unsupported types with no matching branch, and when a supported property
            // has no descriptor.
            return ConfigDisplayViewElement.NotAvailableString;
        }
        public static string ApplyNotAvailableString(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return ConfigDisplayViewElement.NotAvailableString;
            }
            return str;
        }
        /// <summary>
        /// Zero is returned as "0". Values with magnitude below 0.01 or at least 1000 use
        /// scientific format with 5. Otherwise the whole-digit count is ceil(log10|d|), clamped at
        /// 0, and 6 minus that count is passed to FormatStandard. Examples: 123.4 gives
        /// ceil(2.09)=3, so 3 is passed; 0.5 gives 0, so 6 is passed.
        /// </summary>
        public string FormatDouble(double d)
        {
            if (d == 0)
            {
                return "0";
            }

            if (Math.Abs(d) < 0.01)
            {
                return ScaleDouble.FormatScientific(d, 5);
            }
            if (Math.Abs(d) >= 1000)
            {
                return ScaleDouble.FormatScientific(d, 5);
            }

            int wholeCharCount = Math.Max(0, (int)Math.Ceiling(Math.Log10(Math.Abs(d))));
            return ScaleDouble.FormatStandard(d, 6 - wholeCharCount);

        }
    }

    /// <summary>
    /// Per-curve snapshot built in UpdateDataSourceAndColumns. The string fields default to empty,
    /// which ApplyNotAvailableString shows as "-".
    /// </summary>
    public class CurvePropertiesWrapper
    {
        public PropertyGridCalculationSettings Settings;
        public Guid CurveId;
        public int ColorIndex;
        public string PreprocessingProfile = string.Empty;

        public string DeltaFrequency = string.Empty;
        public string MaxFrequency = string.Empty;
        public string VisualUpdateRate = string.Empty;
        public CurvePropertiesWrapper(PropertyGridCalculationSettings prop, Guid curveId, int colorIndex)
        {
            this.Settings = prop;
            this.CurveId = curveId;
            this.ColorIndex = colorIndex;
        }
    }
}
