/*
 * Adds Inspectra-specific state to a profile: a list of placeholder definitions, the analog event
 * signal flag and the event mode. SaveToXml and LoadFromXml extend the base profile's XML with
 * these values, and loading placeholders raises ProfilePlaceholdersUpdated so listeners can react.
 * Subclasses override the virtual hooks for default values and placeholder renaming, which do
 * nothing here.
 */
using qualelia.Utility;
using System;
using System.Collections.Generic;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
	public abstract class InspectraProfileBase : ProfileBase
	{
		public event EventHandler ProfilePlaceholdersUpdated;

		protected bool bAnalogEventSignals;
		protected InspectraEventMode eventMode;

		public abstract EnumOrString<InspectraUnit> SensorUnit { get; set; }
		protected List<PlaceholderDefinition> placeholders;

		public InspectraProfileBase(ProfileBaseType profileType)
			: base(profileType)
		{
			placeholders = new List<PlaceholderDefinition>();
		}



		#region Getter Setter

		/// <summary>
		/// true to consider received qualelia package analog-event-signals as events. Default is false.
		/// </summary>
		public bool AnalogEventSignals
		{
			get { return bAnalogEventSignals; }
			set { bAnalogEventSignals = value; }
		}

		/// <summary>
		/// Event mode of Inspectra
		/// </summary>
		public virtual InspectraEventMode EventMode
		{
			get { return eventMode; }
			set { eventMode = value; }
		}

		/// <summary>
		/// Returns the live list, so callers that add or clear entries change the profile directly;
		/// ClonePlaceholders relies on this.
		/// </summary>
		public List<PlaceholderDefinition> Placeholders
		{
			get { return placeholders; }
		}

		#endregion

		public virtual bool IsDefaultPlaceholderValueSupported(PlaceholderDefinition pd)
		{
			return false;
		}

		/// <summary>
		/// Looks up the first definition with exactly that placeholder string; when none matches,
		/// null is passed to the overload, which returns false in this class.
		/// </summary>
		public bool IsDefaultPlaceholderValueSupported(string placeholderName)
		{
			PlaceholderDefinition pd = placeholders.Find(x => x.PlaceholderString == placeholderName);
			return IsDefaultPlaceholderValueSupported(pd);
		}

		/// <summary>
		/// Klont die Platzhalter des angegebenen Profils (sourceProfile) in das Zielprofil (targetProfile).
		/// </summary>
		public static void ClonePlaceholders(InspectraProfileBase sourceProfile, InspectraProfileBase targetProfile)
		{
			// The target list is cleared in place and refilled, each entry being a Clone() of the
			// matching source entry in the same order.
			List<PlaceholderDefinition> clonePlaceholders = targetProfile.Placeholders;
			clonePlaceholders.Clear();

			foreach (PlaceholderDefinition ph in sourceProfile.Placeholders)
			{
				clonePlaceholders.Add(ph.Clone());
			}
		}


		#region Save/Load Settings

		public override XmlElement SaveToXml(XmlDocument doc, bool bHash)
		{
			XmlElement e = base.SaveToXml(doc, bHash);

			XmlElement ePlaceholders = doc.CreateElement("Placeholders");
			foreach (PlaceholderDefinition pd in placeholders)
			{
				ePlaceholders.AppendChild(pd.SaveToXml(doc));
			}
			e.AppendChild(ePlaceholders);

			e.AddElement("AnalogEventSignals", bAnalogEventSignals);
			e.AddElement("EventMode", (int)eventMode);

			return e;
		}

		public override void LoadFromXml(XmlNode profileNode, bool bCreateNewInternalId)
		{
			base.LoadFromXml(profileNode, bCreateNewInternalId);

			LoadPlaceholdersFromXml(profileNode);

			this.bAnalogEventSignals = profileNode.LoadElementBool("AnalogEventSignals", false);
			// A missing EventMode element loads as the enum value with integer 0.
			this.eventMode = (InspectraEventMode)profileNode.LoadElementInt("EventMode", 0);
		}

		/// <summary>
		/// Always empties the list first; only children named Placeholder are read, each into a
		/// definition created as Any_DefaultValueNumeric before its XML is applied. The update
		/// event fires only when a Placeholders element exists, so a profile without one ends with
		/// an empty list and no notification.
		/// </summary>
		public virtual void LoadPlaceholdersFromXml(XmlNode profileNode)
		{
			XmlNode ePlaceholders = profileNode["Placeholders"];
			placeholders.Clear();
			if (ePlaceholders != null)
			{
				foreach (XmlNode ePlaceholder in ePlaceholders.ChildNodes)
				{
					if (ePlaceholder.Name.Equals("Placeholder"))
					{
						PlaceholderDefinition node_placeholder = new PlaceholderDefinition(PlaceholderValueType.Any_DefaultValueNumeric);
						node_placeholder.LoadFromXml(ePlaceholder);
						placeholders.Add(node_placeholder);
					}
				}
				UpdatePlaceholders();
			}
		}

		protected virtual void UpdatePlaceholders()
		{
			if (ProfilePlaceholdersUpdated != null)
			{
				ProfilePlaceholdersUpdated(this, EventArgs.Empty);
			}
		}

		#endregion

		public virtual void PerformPlaceholderNameChangesInProfile(Dictionary<string, string> nameChanges)
		{ }

		public virtual bool PlaceholderNameChangesRequired(Dictionary<string, string> placeholderNameChanges)
		{
			return false;
		}

	}
}
