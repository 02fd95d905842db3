using System;
using System.Xml;

using qualelia.View.Utility;

namespace PhasorDiagram
{
    /// <summary>
    /// ControlSpecificSettings for the PhasorDiagram.
	/// Stores all the settings for this control. The settings can be serialized to XML, but standard
	/// serialisation of .Net won't work.
	/// This is to make adapting the file formats for new versions easier.
    /// </summary>
	public class SpecificSettings
    {
		/// <summary>
		/// The id of the module to which this PQU/Wago module is linked. Empty if none.
		/// </summary>
		public string Id
		{
			get { return id; }
			set { id = value; }
		}
        /// <summary>
        /// Starts as empty, never null, so the IsNullOrEmpty checks see "no link".
        /// </summary>
        protected string id = "";

        public SpecificSettings()
        {
        }

        public virtual SpecificSettings Clone()
        {
            SpecificSettings clone = new SpecificSettings();
            clone.Id = this.id;
            return clone;
        }

        /// <summary>
        /// The base writes nothing; only subclasses persist their Id.
        /// </summary>
        public virtual void SaveToXml(XmlTextWriter xmlOut)
        {

        }
	}

    /// <summary>
    /// ControlSpecificSettings for the PhasorDiagram.
	/// Stores all the settings for this control. The settings can be serialized to XML, but standard
	/// serialisation of .Net won't work.
	/// This is to make adapting the file formats for new versions easier.
    /// </summary>
	public class PQUSettings : SpecificSettings
    {
		public PQUSettings()
		{
			this.id = string.Empty;
		}
            
		/// <summary>
		/// Loads the settings from the given node.
		/// </summary>
		public static PQUSettings LoadFromXml(XmlNode node)
		{
            PQUSettings settings = new PQUSettings();
			try
			{
				// A missing PQUId element yields an empty Id, meaning no linked unit.
				settings.Id = XmlHelper.LoadElementString(node, "PQUId", string.Empty);
            }
			catch(Exception)
			{
				// Should not happen
			}
			return settings;
		}

		/// <summary>
		/// Save the settings to the given Xml output writer.
		/// </summary>
		public override void SaveToXml(XmlTextWriter xmlOut)
		{
            // The element name PQUId must match LoadFromXml, or saved layouts lose their link.
            XmlHelper.AddElement(xmlOut, "PQUId", this.id);
		}

        public override SpecificSettings Clone()
        {
            PQUSettings clone = new PQUSettings();
            clone.Id = this.Id;
            return clone;
        }
    }
    /// <summary>
    /// ControlSpecificSettings for the PhasorDiagram.
	/// Stores all the settings for this control. The settings can be serialized to XML, but standard
	/// serialisation of .Net won't work.
	/// This is to make adapting the file formats for new versions easier.
    /// </summary>
	public class WagoSettings : SpecificSettings
    {
		public WagoSettings()
		{
			this.id = string.Empty;
		}
            
		/// <summary>
		/// Loads the settings from the given node.
		/// </summary>
		public static WagoSettings LoadFromXml(XmlNode node)
		{
            WagoSettings settings = new WagoSettings();
			try
			{
				// A missing WagoId element yields an empty Id, meaning no linked unit.
				settings.Id = XmlHelper.LoadElementString(node, "WagoId", string.Empty);
            }
			catch(Exception)
			{
				// Should not happen
			}
			return settings;
		}

		/// <summary>
		/// Save the settings to the given Xml output writer.
		/// </summary>
		public override void SaveToXml(XmlTextWriter xmlOut)
		{
            // The element name WagoId must match LoadFromXml, or saved layouts lose their link.
            XmlHelper.AddElement(xmlOut, "WagoId", this.id);
		}

        public override SpecificSettings Clone()
        {
            WagoSettings clone = new WagoSettings();
            clone.Id = this.Id;
            return clone;
        }
    }
}
