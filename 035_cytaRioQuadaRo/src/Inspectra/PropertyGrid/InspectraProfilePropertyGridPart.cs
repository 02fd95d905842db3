using cytaRio.Shared.Inspectra;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace cytaRio.Shared.Gui.Inspectra.PropertyGrid
{
	/// <summary>
	/// Attribute keyed by a localizable string path; two instances compare equal when their paths
	/// resolve to the same localized text, even if the paths differ.
	/// </summary>
	public class CopyGroupAttribute : Attribute
	{
		public string LocalizableStringPath;
		public CopyGroupAttribute(string localizableStringPath)
		{
			LocalizableStringPath = localizableStringPath;
		}
		public override bool Equals(object obj)
		{
			var objAsPart = obj as CopyGroupAttribute;
			if (objAsPart == null)
			{
				return false;
			}
			return EnumUtilityShared.GetStringById(objAsPart.LocalizableStringPath) == EnumUtilityShared.GetStringById(LocalizableStringPath);
		}

		/// <summary>
		/// Hashes the raw path while Equals compares resolved text, so two attributes that are
		/// equal under different paths can still hash differently.
		/// </summary>
		public override int GetHashCode()
		{
			return LocalizableStringPath.GetHashCode();
		}
	}

	/// <summary>
	/// Part of a <seealso cref="ITeachProfile"/> instance that hooks up to a PropertyGrid for visualizing and editing general properties of a <see cref="ITeachProfile"/>
	/// </summary>
	[Obfuscation]
	public class PropertyGridInspectraTeachProfilePart : ICustomTypeDescriptor
	{
		/// <summary>
		/// Apply default sorting
		/// </summary>
		/// <returns>Default sorting algorithm</returns>
		public virtual PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}
		bool lockAll;
		/// <summary>
		/// Creates Part of a <seealso cref="ITeachProfile"/> instance that hooks up to a PropertyGrid for visualizing and editing general properties of a <see cref="ITeachProfile"/>
		/// </summary>
		/// <param name="teachProfile">The <seealso cref="ITeachProfile"/> to adapt</param>
		/// <param name="bLockAll">Lock all properties</param>
		public PropertyGridInspectraTeachProfilePart(ITeachProfile teachProfile, bool bLockAll)
		{
			this.teachProfile = teachProfile;
			this.lockAll = bLockAll;
		}

        public ITeachProfile Profile
        {
            get { return teachProfile; }
            set { teachProfile = value; }
        }
		private ITeachProfile teachProfile;

		public InspectraSpectrumTeachProfile SpectrumTeachProfile => teachProfile as InspectraSpectrumTeachProfile;

		/// <summary>
		/// Apply sorting to PropertiesCollection using the criteria of the <paramref name="attributes"/>  
		/// </summary>
		/// <param name="attributes">An array of type Attribute object that describes the sorting 
		/// criteria to use on the component instance.</param>
		/// <see cref="GetProperties()"/>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// Reads the reflected properties of this adapter, with custom type descriptors
			// bypassed, so the lookup does not recurse back into this method.
			var typeProps = TypeDescriptor.GetProperties(this, attributes, true);
			PropertyDescriptorCollection ordProps = new PropertyDescriptorCollection(null);

			// With no profile, an empty collection is returned so the grid shows nothing instead
			// of the getters failing on a null profile.
			if (teachProfile == null)
			{
				return ordProps;
			}

			// Only the four properties added below are exposed; NrBands, LearningAveragingType and
			// LearningMode are public but are not put into the returned collection.
			var propDescr = typeProps["EventStatusSignals"];
			var propDescrOrd = new LocalizedPropertyDescriptor(
				propDescr,
				lockAll,
				new InspectraEnumConverter(typeof(AnalogDigital)));
			// The numbers passed to MoveCategoryUp set category placement; the two event
			// properties share 11 so they land together, ahead of averaging (12) and monitoring
			// (13).
			propDescrOrd.MoveCategoryUp(11);
			ordProps.Add(propDescrOrd);

			propDescr = typeProps["EventMode"];
			propDescrOrd = new LocalizedPropertyDescriptor(
				propDescr,
				lockAll,
				new InspectraEnumConverter(typeof(InspectraEventMode)));
			propDescrOrd.MoveCategoryUp(11);
			ordProps.Add(propDescrOrd);

			propDescr = typeProps["FixedNrAverages"];
			propDescrOrd = new LocalizedPropertyDescriptor(
				propDescr,
				lockAll);
			propDescrOrd.MoveCategoryUp(12);
			ordProps.Add(propDescrOrd);
			propDescr = typeProps["MonitoringMode"];

			// The monitoring mode choices come from the profile rather than the full enum, so the
			// drop-down lists only the modes this profile defines.
			var converter = new InspectraEnumConverter(typeof(InspectraTeachMonitoringMode));
			var definitions = teachProfile.GetMonitoringModes();
			// The standard value list must be set from the definition keys before the names are
			// overruled, so each listed mode carries the profile's own display name.
			converter.ChangeStandardValueCollection(definitions.Select(x => x.Key).Cast<object>().ToList());
			foreach (var definition in definitions)
			{ //override names from monitoring modes definitions
				converter.OverruleEnumName(definition.Key, definition.Value);
			}

			propDescrOrd = new LocalizedPropertyDescriptor(propDescr, lockAll, converter);
			propDescrOrd.MoveCategoryUp(13);
			ordProps.Add(propDescrOrd);

			return ordProps;
		}


		[Serializable]
		[Obfuscation]
		public enum CompleteSpectrumEnum
		{
			[System.ComponentModel.Description("CompleteSpectrum")]
			CompleteSpectrum
		}

		/// <summary>
		/// Changing the band count also rebuilds the bands, but only when the profile is a spectrum
		/// profile.
		/// </summary>
		[LocalizedProperty("Inspectra.NrBands")]
		public int NrBands
		{
			get { return teachProfile.NumberOfBands; }
			set
			{
				teachProfile.NumberOfBands = value;
				(teachProfile as InspectraSpectrumTeachProfile)?.UpdateBands();
			}
		}

		[LocalizedProperty("Inspectra.EventStatusSignals")]
		public AnalogDigital EventStatusSignals
		{
			// Maps the profile's boolean to the enum: true is Analog, false is Digital.
			get { return teachProfile.AnalogEventSignals ? AnalogDigital.Analog : AnalogDigital.Digital; }
			set { teachProfile.AnalogEventSignals = value == AnalogDigital.Analog; }
		}

		[LocalizedProperty("Inspectra.EventMode")]
		public InspectraEventMode EventMode
		{
			get { return teachProfile.EventMode; }
			set { teachProfile.EventMode = value; }
		}

		[LocalizedProperty("Inspectra.LearningAveragingType")]
		public InspectraAveragingType LearningAveragingType
		{
			get { return teachProfile.LearningAveragingType; }
			set { teachProfile.LearningAveragingType = value; }
		}

		[LocalizedProperty("Inspectra.LearningMode")]
		public InspectraTeachLearningMode LearningMode
		{
			get { return teachProfile.LearningMode; }
			set { teachProfile.LearningMode = value; }
		}

		[LocalizedProperty("Inspectra.FixedNrAverages")]
		public int FixedNrAverages
		{
			get { return teachProfile.FixedNrAverages; }
			set { teachProfile.FixedNrAverages = value; }
		}

		[LocalizedProperty("Inspectra.MonitoringMode")]
		public InspectraTeachMonitoringMode MonitoringMode
		{
			get { return teachProfile.MonitoringMode; }
			// A monitoring mode change rebuilds the bands of a spectrum profile right away, so the
			// grid and the band list stay in step.
			set
			{
				teachProfile.MonitoringMode = value;
				SpectrumTeachProfile?.UpdateBands();
			}
		}

		/// <summary>
		/// Adapter method, directly call TypeDescriptor to determine a class name
		/// </summary>
		/// <returns>type name</returns>
		public virtual String GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}
		/// <summary>
		/// Adapter method, directly call TypeDescriptor to determine class attributes
		/// </summary>
		/// <returns>AttributeCollection of type attribute</returns>
		public virtual AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}
		/// <summary>
		/// Adapter method, directly call TypeDescriptor to determine a component name
		/// </summary>
		/// <returns>Component name</returns>
		public virtual String GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}
		/// <summary>
		/// Adapter method, directly call TypeDescriptor to determine a component's type converter. 
		/// </summary>
		/// <returns>TypeConverter for the component</returns>
		public virtual TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}
		/// <summary>
		/// Adapter method, directly call TypeDescriptor to determine a component's default event
		/// </summary>
		/// <returns>Event descriptor for the default event on the component.</returns>
		public virtual EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}
		/// <summary>
		/// Adapter method, directly call TypeDescriptor to determine a component's default property
		/// </summary>
		/// <returns>PropertyDescriptor for the default property on the component.</returns>
		public virtual PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		/// <summary>
		/// Adapter method, directly call TypeDescriptor to determine a component editor of a given type.
		/// </summary>
		/// <param name="editorBaseType">A type that represents the editor for the component.</param>
		/// <returns>An instance of the requested editor type, or a null reference</returns>
		public virtual object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		/// <summary>
		/// Adapter method, directly call TypeDescriptor to determine a given component's events, using a specified attribute array as a filter.
		/// </summary>
		/// <returns>An array of type Attribute that is used as a filter.</returns>
		/// <see cref="GetEvents()"/>
		public virtual EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		/// <summary>
		/// Adapter method, directly call TypeDescriptor to determines a given component's events.
		/// </summary>
		/// <returns>An EventDescriptorCollection that represents the events for this component instance.</returns>
		public virtual EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// GetPropertyOwner
		/// </summary>
		/// <param name="pd">property descriptor</param>
		/// <returns>The object that contains a specified property.</returns>
		public virtual object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}


        public void ProfileUpdatedOutsidePropertyGrid()
        {
            //Not needed
		}
	}
}
