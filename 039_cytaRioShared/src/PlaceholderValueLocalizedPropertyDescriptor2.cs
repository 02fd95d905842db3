/*
 * Property descriptor for a placeholder value. It tells which kinds of values the placeholder
 * accepts, based on its PlaceholderValueType. It also tells whether the placeholder's current
 * entry in the name-to-value dictionary is the default. The placeholder name is passed to the base
 * and read back as its key.
 */
using System.Collections.Generic;
using System.ComponentModel;
using cytaRio.Shared.Inspectra;
using qualelia.Utility;

namespace cytaRio.Shared
{
	public class PlaceholderValueLocalizedPropertyDescriptor2: SpecialLocalizedPropertyDescriptor2
	{
		public PlaceholderValueType placeholderValueType;
		public StaticValue DefaultValue;

		public PlaceholderValueLocalizedPropertyDescriptor2(string forcedDisplayName, string forcedDescription, Dictionary<string, StaticOrStringValue> namesToValues, string placeholderName, PlaceholderValueType placeholderValueType, StaticValue defaultValue, PropertyDescriptor baseProp, bool readOnly, TypeConverter converter)
			: 
			base(AlviTroLocalizer.instance, "PlaceholderValue", forcedDisplayName, forcedDescription, namesToValues, placeholderName, baseProp, readOnly, converter)
		{
			this.placeholderValueType = placeholderValueType;
			this.DefaultValue = defaultValue;
		}

		/// <summary>
		/// The three Any_ types accept every kind, so type Any_DefaultValueText still makes
		/// AllowAnalog and AllowDigital true, while type Digital makes only AllowDigital true.
		/// </summary>
		private bool AllowAny
		{
			get
			{
				return this.placeholderValueType == PlaceholderValueType.Any_DefaultValueNumeric ||
					this.placeholderValueType == PlaceholderValueType.Any_DefaultValueText ||
					this.placeholderValueType == PlaceholderValueType.Any_DefaultValueDigital;
			}
		}

		public bool AllowAnalog
		{
			get { return this.AllowAny || this.placeholderValueType == PlaceholderValueType.Numeric; }
		}

		public bool AllowDigital
		{
			get { return this.AllowAny || this.placeholderValueType == PlaceholderValueType.Digital; }
		}

		public bool AllowText
		{
			get { return this.AllowAny || this.placeholderValueType == PlaceholderValueType.Text; }
		}

		public string PlaceholderName
		{
			get { return this.key; }
		}

		/// <summary>
		/// A placeholder missing from the dictionary counts as not default.
		/// </summary>
		public bool ValueIsDefault
		{
			get
			{
                if (this.namesToValues.TryGetValue(this.key, out StaticOrStringValue val))
                    return val.IsDefault();

                return false;
			}
		}
	}
}
