/*
 * Holds the tunable settings from which teach limits are derived, and shows them in a property
 * editor. TeachLimitPercentages keeps five settings for each of the lower, upper, alert and alarm
 * limits: a percentage, an offset, a standard-deviation percentage, a range factor and a
 * distance-to-average factor. It copies and clones them, and writes them to and reads them from
 * XML elements with fixed names. TeachLimitPercentagesDescriptor adds an IEventModeGetter and
 * implements ICustomTypeDescriptor, so the editor sees only two entries at a time: in Simple mode
 * two editable values picked by event mode and offset style, and in any other mode two read-only
 * formula strings built by GetAdvancedFormulaString. The event mode is read from the getter on
 * each call, so the visible set follows it without any refresh here.
 */
using System;
using System.ComponentModel;
using System.Xml;
using qualelia.Utility;

namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// Saving, loading, copy, and property display for TeachLimitPercentages
	/// </summary>
	public class TeachLimitPercentages
	{
		/// <summary>
		/// Percentage defaults are relative to the reference value, where 100 leaves it unchanged.
		/// LoadFromXml always falls back to these, while the constructor uses them only when fixed
		/// offsets are off.
		/// </summary>
		public const double LowerLimitPercentageDefault = 75;
		public const double UpperLimitPercentageDefault = 125;
		public const double AlertLimitPercentageDefault = 120;
		public const double AlarmLimitPercentageDefault = 140;

		/// <summary>
		/// Standard-deviation percentages default to 0, which GetAdvancedFormulaString treats as no
		/// std term at all.
		/// </summary>
		public const int LowerStdPercentageDefault = 0;
		public const double UpperStdPercentageDefault = 0;
		public const double AlertStdPercentageDefault = 0;
		public const double AlarmStdPercentageDefault = 0;

		/// <summary>
		/// Offset, range factor and distance-to-average factor each share one zero default across
		/// all four limits.
		/// </summary>
		public const double LimitOffsetDefault = 0;
		public const double LimitRangeFactorDefault = 0;
		public const double LimitDistanceToAverageFactorDefault = 0;

		

		public const double ReferenceNoiseLevelForLimitAlertAlarmCalculationDefault = 0;

		/// <summary>
		/// Per-limit settings, grouped by kind; the names lower, upper, alert and alarm recur in
		/// every group. A field added here needs matching lines in CopyTo, SaveToXml, LoadFromXml
		/// and the formula properties.
		/// </summary>
		protected double alarmLimitPercentage;
		protected double alertLimitPercentage;

		protected double lowerLimitPercentage;
		protected double upperLimitPercentage;
		protected double lowerStdPercentage;
		protected double upperStdPercentage;
		protected double alertStdPercentage;
		protected double alarmStdPercentage;

		/// <summary>
		/// Offsets are absolute amounts added to or subtracted from the reference, not percentages.
		/// </summary>
		protected double lowerLimitOffset;
		protected double upperLimitOffset;
		protected double alertLimitOffset;
		protected double alarmLimitOffset;

		/// <summary>
		/// Range factors appear in the formula strings as multipliers of (max - min).
		/// </summary>
		protected double lowerLimitRangeFactor;
		protected double upperLimitRangeFactor;
		protected double alertLimitRangeFactor;
		protected double alarmLimitRangeFactor;

		/// <summary>
		/// Distance-to-average factors appear in the formula strings as multipliers of (max - avg).
		/// </summary>
		protected double lowerDistanceToAverageFactor;
		protected double upperDistanceToAverageFactor;
		protected double alertDistanceToAverageFactor;
		protected double alarmDistanceToAverageFactor;

		/// <summary>
		/// Stored in XML under the shorter names ReferenceNoiseLevelForLimitCalculation and
		/// ReferenceNoiseLevelForLimitCalculationEnabled, so element names and property names
		/// differ.
		/// </summary>
		protected double referenceNoiseLevelForAlertAlarmLimitCalculation;
		protected bool bReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled;

		/// <summary>
		/// Simple makes the descriptor show editable values; every other mode shows read-only
		/// formula strings instead.
		/// </summary>
		public TeachLimitMode Mode = TeachLimitMode.Simple;

		/// <summary>
		/// Chooses between offsets and percentages in Simple mode, and also picks which formula
		/// style is shown in other modes. It is set only by the constructor and CopyTo, never from
		/// XML.
		/// </summary>
		public bool UseFixedOffsetForSimpleMode;

		/// <summary>
		/// The flag sets the starting percentages. With fixed offsets all four start at 100, so the
		/// percentage adds nothing and the offset fields carry the limit; otherwise the
		/// 75/125/120/140 defaults apply.
		/// </summary>
		public TeachLimitPercentages(bool bUseFixedOffsetForSimpleMode)
		{
			this.UseFixedOffsetForSimpleMode = bUseFixedOffsetForSimpleMode;
			if (!this.UseFixedOffsetForSimpleMode)
			{
				this.alertLimitPercentage  = AlertLimitPercentageDefault;
				this.alarmLimitPercentage  = AlarmLimitPercentageDefault;
				this.lowerLimitPercentage  = LowerLimitPercentageDefault;
				this.upperLimitPercentage  = UpperLimitPercentageDefault;
			}
			else
			{
				// 100 makes GetAdvancedFormulaString skip the |ref| term in its ref-plus-offset
				// form, because that term is only appended when the percentage differs from 100.
				this.alertLimitPercentage = 100;
				this.alarmLimitPercentage = 100;
				this.lowerLimitPercentage = 100;
				this.upperLimitPercentage = 100;
			}
		}

		/// <summary>
		/// Cloning method
		/// </summary>
		/// <returns>the cloned instance as a TeachLimitPercentages object</returns>
		public virtual TeachLimitPercentages Clone()
		{
			// The constructor's defaults are overwritten at once by CopyTo, so only the flag
			// passed here must match the source.
			TeachLimitPercentages l = new TeachLimitPercentages(this.UseFixedOffsetForSimpleMode);
			
			// CopyTo is virtual, so a subclass can add its own fields; this base Clone always
			// creates a plain TeachLimitPercentages.
			this.CopyTo(l);

			return l;
		}

		/// <summary>
		/// Copies the properties of this object to the target object
		/// </summary>
		protected virtual void CopyTo(TeachLimitPercentages target)
		{
			// Every field is copied by value. A field left out here would keep its constructor
			// default in clones.
			target.alarmLimitPercentage = this.alarmLimitPercentage;
			target.alertLimitPercentage = this.alertLimitPercentage;

			target.lowerLimitPercentage = this.lowerLimitPercentage;
			target.upperLimitPercentage = this.upperLimitPercentage;
			target.lowerStdPercentage = this.lowerStdPercentage;
			target.upperStdPercentage = this.upperStdPercentage;
			target.alertStdPercentage = this.alertStdPercentage;
			target.alarmStdPercentage = this.alarmStdPercentage;

			target.lowerLimitOffset = this.lowerLimitOffset;
			target.upperLimitOffset = this.upperLimitOffset;
			target.alertLimitOffset = this.alertLimitOffset;
			target.alarmLimitOffset = this.alarmLimitOffset;

			target.lowerLimitRangeFactor = this.lowerLimitRangeFactor;
			target.upperLimitRangeFactor = this.upperLimitRangeFactor;
			target.alertLimitRangeFactor = this.alertLimitRangeFactor;
			target.alarmLimitRangeFactor = this.alarmLimitRangeFactor;

			target.lowerDistanceToAverageFactor = this.lowerDistanceToAverageFactor;
			target.upperDistanceToAverageFactor = this.upperDistanceToAverageFactor;
			target.alertDistanceToAverageFactor = this.alertDistanceToAverageFactor;
			target.alarmDistanceToAverageFactor = this.alarmDistanceToAverageFactor;

			target.bReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled = this.bReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled;
			target.referenceNoiseLevelForAlertAlarmLimitCalculation = this.referenceNoiseLevelForAlertAlarmLimitCalculation;

			// Mode and the flag are copied too, so a clone shows the same set of properties in the
			// descriptor.
			target.Mode = this.Mode;
			target.UseFixedOffsetForSimpleMode = this.UseFixedOffsetForSimpleMode;
		}

		public override string ToString()
		{
			// The display text depends only on Mode, not on any of the numeric settings.
			return EnumUtilityShared.GetStringByEnum(Mode);
		}

		#region Properties for description
		[LocalizedProperty("CInspectraTeachModule.LowerLimitPercentage")]
		[DefaultValue(100d)]
		public double LowerLimitPercentage
		{
			get { return lowerLimitPercentage; }
			set { lowerLimitPercentage = value; }
		}

		[LocalizedProperty("CInspectraTeachModule.UpperLimitPercentage")]
		[DefaultValue(100d)]
		public double UpperLimitPercentage
		{
			get { return upperLimitPercentage; }
			set { upperLimitPercentage = value; }
		}

		[LocalizedProperty("CInspectraTeachModule.AlertLimitPercentage")]
		[DefaultValue(100d)]
		public double AlertLimitPercentage
		{
			get { return alertLimitPercentage; }
			set { alertLimitPercentage = value; }
		}

		[LocalizedProperty("CInspectraTeachModule.AlarmLimitPercentage")]
		[DefaultValue(100d)]
		public double AlarmLimitPercentage
		{
			get { return alarmLimitPercentage; }
			set { alarmLimitPercentage = value; }
		}

		[LocalizedProperty("CInspectraTeachModule.LowerLimitOffset")]
		[DefaultValue(0d)]
		public double LowerLimitOffset
		{
			get { return lowerLimitOffset; }
			set { lowerLimitOffset = value; }
		}

		[LocalizedProperty("CInspectraTeachModule.UpperLimitOffset")]
		[DefaultValue(0d)]
		public double UpperLimitOffset
		{
			get { return upperLimitOffset; }
			set { upperLimitOffset = value; }
		}

		[LocalizedProperty("CInspectraTeachModule.AlertLimitOffset")]
		[DefaultValue(0d)]
		public double AlertLimitOffset
		{
			get { return alertLimitOffset; }
			set { alertLimitOffset = value; }
		}

		[LocalizedProperty("CInspectraTeachModule.AlarmLimitOffset")]
		[DefaultValue(0d)]
		public double AlarmLimitOffset
		{
			get { return alarmLimitOffset; }
			set { alarmLimitOffset = value; }
		}

		/// <summary>
		/// These properties carry no LocalizedProperty attribute, unlike the ones above. In the
		/// descriptor they appear only inside the read-only formula strings.
		/// </summary>
		public double LowerStdPercentage
		{
			get { return lowerStdPercentage; }
			set { lowerStdPercentage = value; }
		}

		public double UpperStdPercentage
		{
			get { return upperStdPercentage; }
			set { upperStdPercentage = value; }
		}

		public double AlertStdPercentage
		{
			get { return alertStdPercentage; }
			set { alertStdPercentage = value; }
		}

		public double AlarmStdPercentage
		{
			get { return alarmStdPercentage; }
			set { alarmStdPercentage = value; }
		}

		public double LowerLimitRangeFactor
		{
			get { return lowerLimitRangeFactor; }
			set { lowerLimitRangeFactor = value; }
		}

		public double UpperLimitRangeFactor
		{
			get { return upperLimitRangeFactor; }
			set { upperLimitRangeFactor = value; }
		}

		public double AlertLimitRangeFactor
		{
			get { return alertLimitRangeFactor; }
			set { alertLimitRangeFactor = value; }
		}

		public double AlarmLimitRangeFactor
		{
			get { return alarmLimitRangeFactor; }
			set { alarmLimitRangeFactor = value; }
		}

		public double LowerDistanceToAverageFactor
		{
			get { return lowerDistanceToAverageFactor; }
			set { lowerDistanceToAverageFactor = value; }
		}

		public double UpperDistanceToAverageFactor
		{
			get { return upperDistanceToAverageFactor; }
			set { upperDistanceToAverageFactor = value; }
		}

		public double AlertDistanceToAverageFactor
		{
			get { return alertDistanceToAverageFactor; }
			set { alertDistanceToAverageFactor = value; }
		}

		public double AlarmDistanceToAverageFactor
		{
			get { return alarmDistanceToAverageFactor; }
			set { alarmDistanceToAverageFactor = value; }
		}

		public bool ReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled
		{
			get { return bReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled; }
			set { bReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled = value; }
		}

		public double ReferenceNoiseLevelForAlertAlarmLimitCalculation
		{
			get { return referenceNoiseLevelForAlertAlarmLimitCalculation; }
			set { referenceNoiseLevelForAlertAlarmLimitCalculation = value; }
		}
		#endregion

		#region XML Save/Load
		/// <summary>
		/// Writes one child element per setting to n. LoadFromXml reads the same names, so renaming
		/// an element here needs the same change there, or stored files no longer load their
		/// values.
		/// </summary>
		public void SaveToXml(XmlNode n)
		{
			XmlHelper.AddElement(n, "LowerLimitPercentage", this.LowerLimitPercentage);
			XmlHelper.AddElement(n, "AlertLimitPercentage", this.AlertLimitPercentage);
			XmlHelper.AddElement(n, "UpperLimitPercentage", this.UpperLimitPercentage);
			XmlHelper.AddElement(n, "AlarmLimitPercentage", this.AlarmLimitPercentage);

			XmlHelper.AddElement(n, "LowerStdPercentage", this.LowerStdPercentage);
			XmlHelper.AddElement(n, "AlertStdPercentage", this.AlertStdPercentage);
			XmlHelper.AddElement(n, "UpperStdPercentage", this.UpperStdPercentage);
			XmlHelper.AddElement(n, "AlarmStdPercentage", this.AlarmStdPercentage);

			XmlHelper.AddElement(n, "LowerLimitOffset", this.LowerLimitOffset);
			XmlHelper.AddElement(n, "UpperLimitOffset", this.UpperLimitOffset);
			XmlHelper.AddElement(n, "AlertLimitOffset", this.AlertLimitOffset);
			XmlHelper.AddElement(n, "AlarmLimitOffset", this.AlarmLimitOffset);

			XmlHelper.AddElement(n, "LowerLimitRangeFactor", this.lowerLimitRangeFactor);
			XmlHelper.AddElement(n, "UpperLimitRangeFactor", this.upperLimitRangeFactor);
			XmlHelper.AddElement(n, "AlertLimitRangeFactor", this.alertLimitRangeFactor);
			XmlHelper.AddElement(n, "AlarmLimitRangeFactor", this.alarmLimitRangeFactor);

			XmlHelper.AddElement(n, "LowerDistanceToAverageFactor", this.lowerDistanceToAverageFactor);
			XmlHelper.AddElement(n, "UpperDistanceToAverageFactor", this.upperDistanceToAverageFactor);
			XmlHelper.AddElement(n, "AlertDistanceToAverageFactor", this.alertDistanceToAverageFactor);
			XmlHelper.AddElement(n, "AlarmDistanceToAverageFactor", this.alarmDistanceToAverageFactor);

			XmlHelper.AddElement(n, "ReferenceNoiseLevelForLimitCalculationEnabled", this.bReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled);
			XmlHelper.AddElement(n,  "ReferenceNoiseLevelForLimitCalculation", this.referenceNoiseLevelForAlertAlarmLimitCalculation);

			// The mode is stored as its integer value and cast back in LoadFromXml, so reordering
			// TeachLimitMode members changes the meaning of stored files.
			XmlHelper.AddElement(n, "TeachLimitMode", (int)this.Mode);
		}

		/// <summary>
		/// Reads every setting through the property setters and passes the matching *Default
		/// constant for each element. The percentages always get 75/125/120/140 here, whatever
		/// UseFixedOffsetForSimpleMode is.
		/// </summary>
		public void LoadFromXml(XmlNode pModNode)
		{
			LowerLimitPercentage = XmlHelper.LoadElementDouble(pModNode, "LowerLimitPercentage", LowerLimitPercentageDefault);
			AlertLimitPercentage = XmlHelper.LoadElementDouble(pModNode, "AlertLimitPercentage", AlertLimitPercentageDefault);
			UpperLimitPercentage = XmlHelper.LoadElementDouble(pModNode, "UpperLimitPercentage", UpperLimitPercentageDefault);
			AlarmLimitPercentage = XmlHelper.LoadElementDouble(pModNode, "AlarmLimitPercentage", AlarmLimitPercentageDefault);

			LowerStdPercentage = XmlHelper.LoadElementDouble(pModNode, "LowerStdPercentage", LowerStdPercentageDefault);
			AlertStdPercentage = XmlHelper.LoadElementDouble(pModNode, "AlertStdPercentage", AlertStdPercentageDefault);
			UpperStdPercentage = XmlHelper.LoadElementDouble(pModNode, "UpperStdPercentage", UpperStdPercentageDefault);
			AlarmStdPercentage = XmlHelper.LoadElementDouble(pModNode, "AlarmStdPercentage", AlarmStdPercentageDefault);

			LowerLimitOffset = XmlHelper.LoadElementDouble(pModNode, "LowerLimitOffset", LimitOffsetDefault);
			UpperLimitOffset = XmlHelper.LoadElementDouble(pModNode, "UpperLimitOffset", LimitOffsetDefault);
			AlertLimitOffset = XmlHelper.LoadElementDouble(pModNode, "AlertLimitOffset", LimitOffsetDefault);
			AlarmLimitOffset = XmlHelper.LoadElementDouble(pModNode, "AlarmLimitOffset", LimitOffsetDefault);

			LowerLimitRangeFactor = XmlHelper.LoadElementDouble(pModNode, "LowerLimitRangeFactor", LimitRangeFactorDefault);
			UpperLimitRangeFactor = XmlHelper.LoadElementDouble(pModNode, "UpperLimitRangeFactor", LimitRangeFactorDefault);
			AlertLimitRangeFactor = XmlHelper.LoadElementDouble(pModNode, "AlertLimitRangeFactor", LimitRangeFactorDefault);
			AlarmLimitRangeFactor = XmlHelper.LoadElementDouble(pModNode, "AlarmLimitRangeFactor", LimitRangeFactorDefault);

			LowerDistanceToAverageFactor = XmlHelper.LoadElementDouble(pModNode, "LowerDistanceToAverageFactor", LimitDistanceToAverageFactorDefault);
			UpperDistanceToAverageFactor = XmlHelper.LoadElementDouble(pModNode, "UpperDistanceToAverageFactor", LimitDistanceToAverageFactorDefault);
			AlertDistanceToAverageFactor = XmlHelper.LoadElementDouble(pModNode, "AlertDistanceToAverageFactor", LimitDistanceToAverageFactorDefault);
			AlarmDistanceToAverageFactor = XmlHelper.LoadElementDouble(pModNode, "AlarmDistanceToAverageFactor", LimitDistanceToAverageFactorDefault);

			// Uses the same shorter element names that SaveToXml writes for the noise level and
			// its flag.
			ReferenceNoiseLevelForAlertAlarmLimitCalculationEnabled = XmlHelper.LoadElementBool(pModNode, "ReferenceNoiseLevelForLimitCalculationEnabled", false);
			ReferenceNoiseLevelForAlertAlarmLimitCalculation = XmlHelper.LoadElementDouble(pModNode, "ReferenceNoiseLevelForLimitCalculation", ReferenceNoiseLevelForLimitAlertAlarmCalculationDefault);

			// The fallback passed is Simple's integer value.
			Mode = (TeachLimitMode)XmlHelper.LoadElementInt(pModNode, "TeachLimitMode", (int)TeachLimitMode.Simple);
		}
		#endregion
	}

	/// <summary>
	/// Derives from TeachLimitPercentages and provides visibility control for advanced TeachLimitPercentages
	/// </summary>
	public class TeachLimitPercentagesDescriptor : TeachLimitPercentages, ICustomTypeDescriptor
	{
		/// <summary>
		/// Supplies the current event mode and read-only state. Clone and CopyTo share this
		/// reference rather than creating a new getter.
		/// </summary>
		private IEventModeGetter eventModeGetter;

		public TeachLimitPercentagesDescriptor(IEventModeGetter eventModeGetter, bool bUseFixedOffsetForSimpleMode) : base (bUseFixedOffsetForSimpleMode)
		{
			this.eventModeGetter = eventModeGetter;
		}

		/// <summary>
		/// True only for InspectraEventMode.LowerUpper; any other event mode shows the alert and
		/// alarm pair instead of lower and upper.
		/// </summary>
		private bool LowerAndUpper
		{
			get { return eventModeGetter.EventMode == InspectraEventMode.LowerUpper; }
		}

		public InspectraEventMode EventMode
		{
			get {return eventModeGetter.EventMode; }
			
		}
		/// <summary>
		/// Replaces the type's public properties with exactly two entries for the editor. Example:
		/// Mode Simple, fixed offsets off and event mode LowerUpper gives LowerLimitPercentage and
		/// UpperLimitPercentage with a percentage converter. The same settings with any other event
		/// mode give AlertLimitPercentage and AlarmLimitPercentage.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The final true tells TypeDescriptor to ignore this ICustomTypeDescriptor
			// implementation and reflect the real properties; without it this call would come back
			// into GetProperties and recurse.
			PropertyDescriptorCollection originalProperties = 
				TypeDescriptor.GetProperties(this, attributes, true);

			// Starts empty; only the properties added below are visible.
			PropertyDescriptorCollection filteredProperties = 
				new PropertyDescriptorCollection(new PropertyDescriptor[]{});

			PropertyDescriptor d;

			if (this.Mode == TeachLimitMode.Simple)
			{
				// Visible values according to the event configuration and the selected teach limit mode
				if (this.UseFixedOffsetForSimpleMode)
				{
					DoubleRangeTypeConverter fconverter = new DoubleRangeTypeConverter(-10000000, 10000000);
					// Properties are looked up by name, so these strings must match the property
					// names exactly.
					d = originalProperties[this.LowerAndUpper ? "LowerLimitOffset" : "AlertLimitOffset"];
					// Whether the entry is editable follows eventModeGetter.IsReadOnly at the time
					// of this call.
					filteredProperties.Add(new LocalizedPropertyDescriptor(d, eventModeGetter.IsReadOnly, fconverter));

					d = originalProperties[this.LowerAndUpper ? "UpperLimitOffset" : "AlarmLimitOffset"];
					filteredProperties.Add(new LocalizedPropertyDescriptor(d, eventModeGetter.IsReadOnly, fconverter));
				}
				else
				{
					DoublePercentageTypeConverter converter = new DoublePercentageTypeConverter(-10000000, 10000000);
					d = originalProperties[this.LowerAndUpper ? "LowerLimitPercentage" : "AlertLimitPercentage"];
					filteredProperties.Add(new LocalizedPropertyDescriptor(d, eventModeGetter.IsReadOnly, converter));

					d = originalProperties[this.LowerAndUpper ? "UpperLimitPercentage" : "AlarmLimitPercentage"];
					filteredProperties.Add(new LocalizedPropertyDescriptor(d, eventModeGetter.IsReadOnly, converter));
				}
				
			}
			else
			{
				// Read-only advanced formula strings according to the event configuration and the selected teach limit mode
				if (this.LowerAndUpper)
				{
					// With fixed offsets on, the non-_Abs strings are shown, which
					// GetAdvancedFormulaString builds as "ref" plus offset. With fixed offsets
					// off, the _Abs strings are shown, built as a multiple of ref.
					d = originalProperties[this.UseFixedOffsetForSimpleMode ? "AdvancedFormulaStringLower" : "AdvancedFormulaStringLower_Abs"];
					// These entries are always read-only, since the text is derived from the
					// stored settings.
					filteredProperties.Add(new LocalizedPropertyDescriptor(d, true));

					d = originalProperties[this.UseFixedOffsetForSimpleMode ? "AdvancedFormulaStringUpper" : "AdvancedFormulaStringUpper_Abs"];
					filteredProperties.Add(new LocalizedPropertyDescriptor(d, true));
				}
				else
				{
					d = originalProperties[this.UseFixedOffsetForSimpleMode ? "AdvancedFormulaStringAlert" : "AdvancedFormulaStringAlert_Abs"];
					filteredProperties.Add(new LocalizedPropertyDescriptor(d, true));
					
					d = originalProperties[this.UseFixedOffsetForSimpleMode ? "AdvancedFormulaStringAlarm" : "AdvancedFormulaStringAlarm_Abs"];
					filteredProperties.Add(new LocalizedPropertyDescriptor(d, true));
				}
			}
			
			return filteredProperties;
		}

		public override TeachLimitPercentages Clone()
		{
			// The clone gets the same event mode getter object, so it follows the same event mode
			// as the source.
			TeachLimitPercentagesDescriptor l = new TeachLimitPercentagesDescriptor(eventModeGetter, UseFixedOffsetForSimpleMode);

			this.CopyTo(l);

			return l;
		}

		/// <summary>
		/// Calls the base copy first, then copies the getter. The cast check lets a descriptor copy
		/// into a plain TeachLimitPercentages, which then receives only the base fields.
		/// </summary>
		protected override void CopyTo(TeachLimitPercentages target)
		{
			base.CopyTo(target);

			TeachLimitPercentagesDescriptor targetD = target as TeachLimitPercentagesDescriptor;
			if (targetD != null)
			{
				targetD.eventModeGetter = this.eventModeGetter;
			}
		}

		/// <summary>
		/// Uses the current culture's number format, so the decimal separator in formula strings
		/// depends on it.
		/// </summary>
		private string FormatDouble(double d)
		{
			return d.ToString();
		}

		[LocalizedProperty("LowerLimit")]
		public string AdvancedFormulaStringLower_Abs
		{
			// false selects the multiple-of-ref form. The lower strings pass the sign "-" and all
			// other limits "+".
			get { return GetAdvancedFormulaString(false, "-", lowerLimitPercentage, lowerLimitOffset, lowerStdPercentage, lowerLimitRangeFactor, lowerDistanceToAverageFactor); }
		}

		[LocalizedProperty("LowerLimit")]
		public string AdvancedFormulaStringLower
		{
			get { return GetAdvancedFormulaString(true, "-", lowerLimitPercentage, lowerLimitOffset, lowerStdPercentage, lowerLimitRangeFactor, lowerDistanceToAverageFactor); }
		}

		[LocalizedProperty("UpperLimit")]
		public string AdvancedFormulaStringUpper_Abs
		{
			get { return GetAdvancedFormulaString(false, "+", upperLimitPercentage, upperLimitOffset, upperStdPercentage, upperLimitRangeFactor, upperDistanceToAverageFactor); }
		}

		[LocalizedProperty("UpperLimit")]
		public string AdvancedFormulaStringUpper
		{
			get { return GetAdvancedFormulaString(true, "+", upperLimitPercentage, upperLimitOffset, upperStdPercentage, upperLimitRangeFactor, upperDistanceToAverageFactor); }
		}

		[LocalizedProperty("AlertLimit")]
		public string AdvancedFormulaStringAlert_Abs
		{
			get { return GetAdvancedFormulaString(false, "+", alertLimitPercentage, alertLimitOffset, alertStdPercentage, alertLimitRangeFactor, alertDistanceToAverageFactor); }
		}

		[LocalizedProperty("AlertLimit")]
		public string AdvancedFormulaStringAlert
		{
			get { return GetAdvancedFormulaString(true, "+", alertLimitPercentage, alertLimitOffset, alertStdPercentage, alertLimitRangeFactor, alertDistanceToAverageFactor); }
		}

		[LocalizedProperty("AlarmLimit")]
		public string AdvancedFormulaStringAlarm_Abs
		{
			get { return GetAdvancedFormulaString(false, "+", alarmLimitPercentage, alarmLimitOffset, alarmStdPercentage, alarmLimitRangeFactor, alarmDistanceToAverageFactor); }
		}

		[LocalizedProperty("AlarmLimit")]
		public string AdvancedFormulaStringAlarm
		{
			get { return GetAdvancedFormulaString(true, "+", alarmLimitPercentage, alarmLimitOffset, alarmStdPercentage, alarmLimitRangeFactor, alarmDistanceToAverageFactor); }
		}

		/// <summary>
		/// Appends one signed term, " ± [number] [* subject]". A negative value flips the printed
		/// sign and prints its magnitude, so sign "-" with -5 gives " + 5". With a subject, a
		/// magnitude of exactly 1 omits the number and the "*": sign "+" with 1 and "ref" gives " +
		/// ref", while 0.5 gives " + 0.5 * ref".
		/// </summary>
		private void AppendStringHelp(System.Text.StringBuilder b, string sign, double value, string subject = null)
		{
			b.Append(" ");
			if (sign == "-" && value < 0)
			{
				b.Append("+");

				// The number is omitted only when there is a subject that can stand alone.
				if (Math.Abs(value) != 1 || String.IsNullOrEmpty(subject))
				{
					b.Append(" ");
					b.Append(FormatDouble(Math.Abs(value)));
				}
			}
			else if (sign == "+" && value < 0)
			{
				b.Append("-");

				if (Math.Abs(value) != 1 || String.IsNullOrEmpty(subject))
				{
					b.Append(" ");
					b.Append(FormatDouble(Math.Abs(value)));
				}
			}
			else
			{
				b.Append(sign);

				if (Math.Abs(value) != 1 || String.IsNullOrEmpty(subject))
				{
					b.Append(" ");
					b.Append(FormatDouble(value));
				}
			}

			// Without a subject the term is a bare number, such as an offset.
			if (!String.IsNullOrEmpty(subject))
			{
				if (Math.Abs(value) != 1)
				{
					b.Append(" *");
				}

				b.Append(" ");
				b.Append(subject);
			}
		}

		/// <summary>
		/// Builds a read-only formula text from one limit's settings. With bDislayAbsoluteValue
		/// true it starts at "ref", then adds the offset and the percentage above 100 as a multiple
		/// of |ref|. Otherwise it starts with the percentage as a multiple of ref and always adds
		/// the offset. Range, average and std terms then follow in both forms, in that order, each
		/// skipped when zero.
		/// </summary>
		public string GetAdvancedFormulaString(bool bDislayAbsoluteValue, string sign, double percentage, double offset, double stdPercentage, double rangeFactor, double averageFactor)
		{
			System.Text.StringBuilder b = new System.Text.StringBuilder();

			if (bDislayAbsoluteValue)
			{
				b.Append("ref");

				if (offset != 0)
				{
					AppendStringHelp(b, sign, offset);
				}

				if (percentage != 100)
				{
					// Example: sign "+", percentage 120 and offset 5 give "ref + 5", then factor
					// 0.2, so "ref + 5 + 0.2 * |ref|". Percentage 80 gives factor -0.2 and the
					// term " - 0.2 * |ref|".
					double factor = (percentage - 100) / 100;
					// The percentage term always passes "+", so the factor's own sign decides,
					// even on the lower limit.
					AppendStringHelp(b, "+", factor, "|ref|");
				}
			}
			else
			{
				if (percentage != 0)
				{
					// Example: lower limit, sign "-", percentage 75 and offset 0 give factor 0.75
					// and " - 0.75 * ref - 0". Percentage 100 gives factor 1 and " - ref".
					double factor = percentage / 100;
					AppendStringHelp(b, sign, factor, "ref");
				}

				// Appended even when zero, unlike in the ref-plus-offset form.
				AppendStringHelp(b, sign, offset);
			}
			

			// Range and average terms use the limit's own sign, so on the lower limit a positive
			// factor is subtracted.
			if (rangeFactor != 0)
			{
				AppendStringHelp(b, sign, rangeFactor, "(max - min)");
			}

			if (averageFactor != 0)
			{
				AppendStringHelp(b, sign, averageFactor, "(max - avg)");
			}

			if (stdPercentage != 0)
			{
				// Std percentages are divided by 100, so 150 shows as " + 1.5 * std" with sign
				// "+".
				AppendStringHelp(b, sign, stdPercentage / 100, "std");
			}

			string s = b.ToString();

			return String.IsNullOrEmpty(s) ? "0" : s;
		}

		#region ICustomTypeDescriptor implementation

		public virtual string  GetClassName()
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
		/// Property descriptors act on this object itself.
		/// </summary>
		public virtual object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		/// <summary>
		/// Null attributes means no attribute filtering, so this shows the same two entries as the
		/// other overload.
		/// </summary>
		public PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		#endregion
	}
}
