/*
 * Extends the orbit calculation settings with a name, a lock flag and an identifier so the
 * settings can take part in element protection. SaveToXml writes the inherited values plus the
 * name and identifier under a CalculationProperties element. LoadFromXml reads them back, with
 * defaults for absent values. Clone and CopyEverythingTo copy the inherited values through the
 * base class, then the name and, optionally, the identifier.
 */
using System;
using qualelia.Utility;
using System.Xml;
using qualelia;

namespace cytaRio.Shared.Inspectra
{
	[Serializable, System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class InspectraOrbitCalculationProperties : OrbitCalculationProperties, IProtectableElement
	{
		#region Members

		protected string name;
		/// <summary>
		/// Not written by SaveToXml and not copied by this class's CopyEverythingTo; it lives only
		/// in memory through Unlocked.
		/// </summary>
		protected bool bUnlocked;
		protected Guid internalId;

		#endregion

		#region Constructor

		public InspectraOrbitCalculationProperties()
		{
		}

		#endregion

		#region File Handling

		public virtual XmlElement SaveToXml(XmlDocument pDoc, bool bHash)
		{
			XmlElement elem = pDoc.CreateElement("CalculationProperties");

			XmlElement eSensorUnit = SensorUnit.SaveToXml(pDoc, "SensorUnit");
			elem.AppendChild(eSensorUnit);

			XmlElement eAngleX = AngleX.SaveToXml(pDoc, "AngleX");
			elem.AppendChild(eAngleX);

			XmlElement eAngleY = AngleY.SaveToXml(pDoc, "AngleY");
			elem.AppendChild(eAngleY);

			XmlElement eOffsetX = OffsetX.SaveToXml(pDoc, "OffsetX");
			elem.AppendChild(eOffsetX);

			XmlElement eOffsetY = OffsetY.SaveToXml(pDoc, "OffsetY");
			elem.AppendChild(eOffsetY);

			XmlElement eClearanceDiameter = ClearanceDiameter.SaveToXml(pDoc, "ClearanceDiameter");
			elem.AppendChild(eClearanceDiameter);

			XmlElement eAngleKeyPhasor = AngleKeyPhasor.SaveToXml(pDoc, "AngleKeyPhasor");
			elem.AppendChild(eAngleKeyPhasor);

			XmlElement eDirection = Direction.SaveToXml(pDoc, "Direction");
			elem.AppendChild(eDirection);

			elem.AddElement("NrPulsesPerRevolution", nrPulsesPerRevolution);
			elem.AddElement("NrSamplesPerRevolution", nrSamplesPerRevolution);
			elem.AddElement("NrOrbitsPerCalculation", nrOrbitsPerCalculation);

			// Enums are stored as their integer values, so LoadFromXml casts the integers back.
			elem.AddElement("ShaftHomePosition", (int)shaftHomePosition);
			elem.AddElement("AveragingType", (int)averagingType);

			elem.AddElement("Name", name);
			elem.AddElement("InternalId", internalId.ToString());

			return elem;
		}

		/// <summary>
		/// Expects the parent node that contains a CalculationProperties child, not the element
		/// SaveToXml returns, and throws if that child is missing. Absent counts fall back to 1
		/// pulse, 100 samples and 10 orbits per calculation, and an absent clearance diameter falls
		/// back to 1.0.
		/// </summary>
		public virtual void LoadFromXml(XmlNode profileNode)
		{
			XmlNode node = profileNode["CalculationProperties"];
			if (node == null) throw new AlviTroException("InvalidIoConfigFile");

			SensorUnit.LoadFromXml(node, "SensorUnit");
			AngleX.LoadFromXml(node, "AngleX");
			AngleY.LoadFromXml(node, "AngleY");
			OffsetX.LoadFromXml(node, "OffsetX");
			OffsetY.LoadFromXml(node, "OffsetY");
			ClearanceDiameter.LoadFromXml(node, "ClearanceDiameter", 1.0);
			AngleKeyPhasor.LoadFromXml(node, "AngleKeyPhasor");
			Direction.LoadFromXml(node, "Direction");

			NrPulsesPerRevolution = node.LoadElementInt("NrPulsesPerRevolution", 1);
			NrSamplesPerRevolution = node.LoadElementInt("NrSamplesPerRevolution", 100);
			NrOrbitsPerCalculation = node.LoadElementInt("NrOrbitsPerCalculation", 10);

			ShaftHomePosition = (OrbitShaftPosition)node.LoadElementInt("ShaftHomePosition", (int)OrbitShaftPosition.InBottom);
			AveragingType = (InspectraAveragingType)node.LoadElementInt("AveragingType", (int)InspectraAveragingType.MovingAverage);

			Name = node.LoadElementString("Name", string.Empty);

			// A missing or unparsable identifier gets a new random GUID, so loading such data
			// twice gives two different identifiers.
			if (!Guid.TryParse(node.LoadElementString("InternalId", string.Empty), out internalId))
			{
				internalId = Guid.NewGuid();
			}
		}

		#endregion

		#region Clone

		public override OrbitCalculationProperties Clone()
		{
			InspectraOrbitCalculationProperties ocp = new InspectraOrbitCalculationProperties();
			CopyEverythingTo(ocp);
			return ocp;
		}

		/// <summary>
		/// With bCreateNewId true the identifier is not copied, and the new object keeps the one it
		/// was constructed with.
		/// </summary>
		public OrbitCalculationProperties Clone(bool bCreateNewId)
		{
			InspectraOrbitCalculationProperties ocp = new InspectraOrbitCalculationProperties();
			CopyEverythingTo(ocp, !bCreateNewId);
			return ocp;
		}

		public override void CopyEverythingTo(OrbitCalculationProperties ocp)
		{
			CopyEverythingTo(ocp, true);
		}

		/// <summary>
		/// Base values are always copied; the name, and the identifier when bCopyId is true, are
		/// copied only when the target is also an InspectraOrbitCalculationProperties.
		/// </summary>
		public virtual void CopyEverythingTo(OrbitCalculationProperties ocp, bool bCopyId)
		{
			base.CopyEverythingTo(ocp);
			InspectraOrbitCalculationProperties iocp = ocp as InspectraOrbitCalculationProperties;
			if (iocp != null)
			{
				iocp.Name = this.Name;
				if (bCopyId) iocp.internalId = this.internalId;
			}
		}

		#endregion

		#region IProtectableElement Members

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public bool Unlocked
		{
			get { return bUnlocked; }
			set { bUnlocked = value; }
		}

		public ProtectionElementType ProtectionType
		{
			// Fixed for every instance of this class.
			get { return ProtectionElementType._InspectraCalculationConfiguration_; }
		}

		public Guid Identifier
		{
			get { return this.internalId; }
			set { this.internalId = value; }
		}

		#endregion
	}
}
