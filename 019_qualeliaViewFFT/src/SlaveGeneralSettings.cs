/*
 * Holds display settings for each kind of slave graph and moves them between a profile store, XML
 * and copies. The base class records the manager type, which both picks the display mode and
 * chooses the profile that GetProfiler reads. Subclasses add legend, grid and visibility flags,
 * slice or scatter marker choices, or a single visibility flag. Loading and saving are virtual
 * chains in which each override calls its base first, and XML output nests every class's elements
 * inside one shared section element. Clone builds a new instance through the constructor, which
 * reads the profile, and then CloneHelp overwrites its fields with this instance's values.
 */
using System.Xml;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
	public class SlaveGeneralSettings: RegistrySettings
	{
        /// <summary>
        /// This is the name of both the XML element and the profile section that all these classes
        /// share.
        /// </summary>
        protected const string section = "SlaveGeneralSettings";

        public SlaveDisplayMode displayMode;

		/// <summary>
		/// This must be set before LoadFromRegistry runs in the constructor, because GetProfiler
		/// reads it.
		/// </summary>
		public System.Type managerType;

		public SlaveGeneralSettings(FFTView.ViewMode mode, System.Type managerType)
			: base(mode)
		{
			this.managerType = managerType;
			// LoadFromRegistry is virtual, so a subclass override runs here before the subclass
			// constructor body. For GraphSlaveGeneralSettings this means the profile is read once
			// here and again in its own constructor.
			LoadFromRegistry();

			this.InitializeSectionAndDisplayMode(managerType);
		}

		public virtual bool Visible
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// A manager type not listed here leaves displayMode at its default value.
		/// </summary>
		private void InitializeSectionAndDisplayMode(System.Type subManagerType)
		{
			if (subManagerType == typeof(TimeManager))
			{
                this.displayMode = SlaveDisplayMode.Time;
			}
			else if (subManagerType == typeof(SpectrumManager))
			{
                this.displayMode = SlaveDisplayMode.Spectrum;
			}
			else if (subManagerType == typeof(SliceManager))
			{
                this.displayMode = SlaveDisplayMode.Slice;
			}
			else if (subManagerType == typeof(ScatterManager))
			{
                this.displayMode = SlaveDisplayMode.Scatter;
			}
			else if (subManagerType == typeof(ConfigDisplayManager))
			{
                this.displayMode = SlaveDisplayMode.ConfigDisplay;
			}
		}

		protected Profiler GetProfiler()
		{
			if (managerType == typeof(TimeManager))
			{
				return ViewPlugin.GetTimeSlaveProfile(Mode);
			}
			if (managerType == typeof(SpectrumManager))
			{
				return ViewPlugin.GetSpectrumSlaveProfile(Mode);
			}
			if (managerType == typeof(SliceManager))
			{
				return ViewPlugin.GetSliceSlaveProfile(Mode);
			}
			if (managerType == typeof(ScatterManager))
			{
				return ViewPlugin.GetScatterSlaveProfile(Mode);
			}
			// Any type other than the four checked above, ConfigDisplayManager included, gets the
			// config display profile.
			return ViewPlugin.GetConfigDisplaySlaveProfile(Mode);
		}
		public virtual void LoadFromRegistry()
		{
		}

		public virtual void SaveToRegistry()
		{
		}

		public virtual void LoadFromXml(XmlNode node)
		{
            // Reassigns only the local parameter, so overrides that call this still hold the outer
            // node and look up the section themselves. If the section element is absent,
            // displayMode keeps its value.
            node = node[section];
            if (node != null)
            {
                this.displayMode = (SlaveDisplayMode)XmlHelper.LoadElementInt(node, "displaymode");
            }
        }

		public void SaveToXml(XmlTextWriter xmlOut)
		{
            // Writes one section element; the SaveToXmlHelp chain puts base fields first and
            // subclass fields after, all inside it.
            xmlOut.WriteStartElement(section);
            SaveToXmlHelp(xmlOut);
            xmlOut.WriteEndElement();
		}

		protected virtual void SaveToXmlHelp(XmlTextWriter xmlOut)
		{
            XmlHelper.AddElement(xmlOut, "displaymode", (int)this.displayMode);
		}

		public virtual SlaveGeneralSettings Clone()
		{
            // The constructor reads the profile, so CloneHelp must run afterwards to replace those
            // values with this instance's.
            SlaveGeneralSettings clone = new SlaveGeneralSettings(this.Mode, this.managerType);
			this.CloneHelp(clone);
			return clone;
		}
		public virtual void CloneHelp(SlaveGeneralSettings s)
		{
            s.displayMode = this.displayMode;
		}
	}

	public class GraphSlaveGeneralSettings : SlaveGeneralSettings
	{
		public bool showGrid;
		public bool showLegend;
		public bool TableVisible;
		public bool GraphVisible;
		public double GraphFactor;
		public GraphSlaveGeneralSettings(FFTView.ViewMode mode, System.Type managerType)
			: base(mode, managerType)
		{
            // GraphFactor has no profile entry; only this constructor, XML loading and cloning set
            // it.
            GraphFactor = 0.6;
			this.LoadFromRegistry();
		}

		public override bool Visible
		{ 
			get
			{
				// Visible when either the graph or the table is shown.
				return TableVisible || GraphVisible;
			}
		}

		public override void LoadFromRegistry()
		{
			base.LoadFromRegistry();
            Profiler profiler = GetProfiler();
			//general
			this.showLegend = profiler.ReadProfileBool(section, "showLegend", true);
			this.showGrid = profiler.ReadProfileBool(section, "showGrid", true);

            // Outside Normal mode the two visibility flags are neither read nor written, so they
            // keep their current values, which are false on a new instance.
            if (this.Mode == FFTView.ViewMode.Normal)
            {
                this.GraphVisible = profiler.ReadProfileBool(section, "graphVisible", true);
                this.TableVisible = profiler.ReadProfileBool(section, "tableVisible", false);
            }
		}

		public override void SaveToRegistry()
		{
			base.SaveToRegistry();
			Profiler profiler = GetProfiler();
			
			profiler.WriteProfileBool(section, "showLegend", this.showLegend);
			profiler.WriteProfileBool(section, "showGrid", this.showGrid);
			
			// Kept as a separate public method so the two visibility flags can also be saved on
			// their own.
			SaveVisiblityToRegistry();
		}

		public void SaveVisiblityToRegistry()
		{
			Profiler profiler = GetProfiler();
			
            if (this.Mode == FFTView.ViewMode.Normal)
            {
                profiler.WriteProfileBool(section, "graphVisible", this.GraphVisible);
                profiler.WriteProfileBool(section, "tableVisible", this.TableVisible);
            }
		}

		public override void LoadFromXml(XmlNode node)
		{
			base.LoadFromXml(node);
            node = node[section];
            // If the section is missing, all five fields keep their current values.
            if (node != null)
            {
                this.showLegend = XmlHelper.LoadElementBool(node, "showLegend");
                this.showGrid = XmlHelper.LoadElementBool(node, "showGrid");
                this.TableVisible = XmlHelper.LoadElementBool(node, "TableVisible");
                this.GraphVisible = XmlHelper.LoadElementBool(node, "GraphVisible");
                this.GraphFactor = XmlHelper.LoadElementDouble(node, "graphFactor");
            }
		}

		protected override void SaveToXmlHelp(XmlTextWriter xmlOut)
		{
			base.SaveToXmlHelp(xmlOut);
			XmlHelper.AddElement(xmlOut, "showLegend", this.showLegend);
			XmlHelper.AddElement(xmlOut, "showGrid", this.showGrid);
			
			XmlHelper.AddElement(xmlOut, "graphFactor", this.GraphFactor);

			XmlHelper.AddElement(xmlOut, "GraphVisible", this.GraphVisible);
			XmlHelper.AddElement(xmlOut, "TableVisible", this.TableVisible);
		}

		public override SlaveGeneralSettings Clone()
		{
            SlaveGeneralSettings clone = new GraphSlaveGeneralSettings(this.Mode, this.managerType);
			this.CloneHelp(clone);
			return clone;
		}
		public override void CloneHelp(SlaveGeneralSettings s)
		{
			base.CloneHelp(s);
			GraphSlaveGeneralSettings gs = s as GraphSlaveGeneralSettings;
			// A target of another type gets only the base fields copied.
			if (gs == null) return;
			gs.showLegend = this.showLegend;
			gs.showGrid = this.showGrid;
			
			gs.GraphFactor = this.GraphFactor;
			gs.GraphVisible = this.GraphVisible;
			gs.TableVisible = this.TableVisible;
		}
	}

	public class SliceSlaveGeneralSettings : GraphSlaveGeneralSettings
	{
		public System.Guid MarkerId;
		public int MarkerHarmonic;
		public SliceMode SliceMode;

		public SliceSlaveGeneralSettings(FFTView.ViewMode mode, System.Type managerType)
			: base(mode, managerType)
		{
			this.MarkerHarmonic = 0;
			this.MarkerId = System.Guid.Empty;
			this.SliceMode = qualelia.View.FFT.SliceMode.Spectrum;
		}

		protected override void SaveToXmlHelp(XmlTextWriter xmlOut)
		{
			base.SaveToXmlHelp(xmlOut);
			
			xmlOut.WriteStartElement("SliceMarker");
			XmlHelper.AddElement(xmlOut, "markerId", MarkerId.ToString());
			XmlHelper.AddElement(xmlOut, "markerHarmonic", MarkerHarmonic);
			XmlHelper.AddElement(xmlOut, "sliceMode", (int)SliceMode);
			xmlOut.WriteEndElement();
		}

		public override void LoadFromXml(XmlNode node)
		{
			base.LoadFromXml(node);

            // Looks for SliceMarker inside the section element, which is where SaveToXmlHelp
            // writes it, and falls back to a SliceMarker directly under node.
            XmlNode xnode = node?[section]?["SliceMarker"];
            if (xnode == null)
            {
                xnode = node?["SliceMarker"];
            }
            // Missing elements default to harmonic 0 and spectrum mode.
            MarkerHarmonic = XmlHelper.LoadElementInt(xnode, "markerHarmonic", 0); ;
			SliceMode = (SliceMode)XmlHelper.LoadElementInt(xnode, "sliceMode", (int)SliceMode.Spectrum);
			System.Guid markerId;

			// A markerId that does not parse as a GUID becomes Guid.Empty. The legends find no
			// marker with that id and use the interactive marker instead.
			if (System.Guid.TryParse(XmlHelper.LoadElementString(xnode, "markerId", System.Guid.Empty.ToString()), out markerId))
			{
				MarkerId = markerId;
			}
			else
			{
				MarkerId = System.Guid.Empty;
			}
		}

		public override SlaveGeneralSettings Clone()
		{
            SlaveGeneralSettings clone = new SliceSlaveGeneralSettings(this.Mode, this.managerType);
			this.CloneHelp(clone);
			return clone;
		}
		public override void CloneHelp(SlaveGeneralSettings s)
		{
			base.CloneHelp(s);
			(s as SliceSlaveGeneralSettings).MarkerId = this.MarkerId;
			(s as SliceSlaveGeneralSettings).MarkerHarmonic = this.MarkerHarmonic;
			(s as SliceSlaveGeneralSettings).SliceMode = this.SliceMode;
		}
	}

	public class ScatterSlaveGeneralSettings : GraphSlaveGeneralSettings
	{
		public System.Guid MarkerId;
		public int MarkerHarmonic;

		public ScatterSlaveGeneralSettings(FFTView.ViewMode mode, System.Type managerType)
			: base(mode, managerType)
		{
			this.MarkerHarmonic = 0;
			this.MarkerId = System.Guid.Empty;
		}

		public override void LoadFromXml(XmlNode node)
		{
			base.LoadFromXml(node);

            // Same lookup as the slice settings: ScatterMarker inside the section first, then
            // directly under node.
            XmlNode xnode = node?[section]?["ScatterMarker"];
            if (xnode == null)
            {
                xnode = node?["ScatterMarker"];
            }
			MarkerHarmonic = XmlHelper.LoadElementInt(xnode, "markerHarmonic", 0); ;
			System.Guid markerId;

			// An unparsable markerId becomes Guid.Empty, which leads the scatter legend to the
			// interactive marker.
			if (System.Guid.TryParse(XmlHelper.LoadElementString(xnode, "markerId", System.Guid.Empty.ToString()), out markerId))
			{
				MarkerId = markerId;
			}
			else
			{
				MarkerId = System.Guid.Empty;
			}
		}

		protected override void SaveToXmlHelp(XmlTextWriter xmlOut)
		{
			base.SaveToXmlHelp(xmlOut);

			xmlOut.WriteStartElement("ScatterMarker");
			XmlHelper.AddElement(xmlOut, "markerId", MarkerId.ToString());
			XmlHelper.AddElement(xmlOut, "markerHarmonic", MarkerHarmonic);
			xmlOut.WriteEndElement();
		}

		public override SlaveGeneralSettings Clone()
		{
            SlaveGeneralSettings clone = new ScatterSlaveGeneralSettings(this.Mode, this.managerType);
			this.CloneHelp(clone);
			return clone;
		}
		public override void CloneHelp(SlaveGeneralSettings s)
		{
			base.CloneHelp(s);
			(s as ScatterSlaveGeneralSettings).MarkerId = this.MarkerId;
			(s as ScatterSlaveGeneralSettings).MarkerHarmonic = this.MarkerHarmonic;
		}
	}


	public class ConfigDisplayGeneralSettings : SlaveGeneralSettings
	{
		public ConfigDisplayGeneralSettings(FFTView.ViewMode mode)
			: base(mode, typeof(ConfigDisplayManager))
		{
		}
		/// <summary>
		/// Has no field initializer, so the value set by the base constructor's LoadFromRegistry
		/// call is kept.
		/// </summary>
		private bool bVisible;

		public override bool Visible
		{
			get
			{
				return this.bVisible;
			}
		}

		public void SetVisible(bool bValue)
		{
			this.bVisible = bValue;
		}

		public override void LoadFromRegistry()
		{
			base.LoadFromRegistry();
            Profiler profiler = GetProfiler();
			// The profile default is hidden.
			this.bVisible = profiler.ReadProfileBool(section, "Visible", false);
		}

		public override void SaveToRegistry()
		{
			base.SaveToRegistry();
			Profiler profiler = GetProfiler();
			profiler.WriteProfileBool(section, "Visible", this.Visible);
		}

		public override void LoadFromXml(XmlNode node)
		{
			base.LoadFromXml(node);
			node = node[section];
            if (node != null)
            {
                // In XML a missing Visible element reads as true, unlike the profile default of
                // false.
                this.bVisible = XmlHelper.LoadElementBool(node, "Visible", true);
            }
		}

		protected override void SaveToXmlHelp(XmlTextWriter xmlOut)
		{
			base.SaveToXmlHelp(xmlOut);
			XmlHelper.AddElement(xmlOut, "Visible", this.bVisible);
		}

		public override SlaveGeneralSettings Clone()
		{
            SlaveGeneralSettings clone = new ConfigDisplayGeneralSettings(this.Mode);
			this.CloneHelp(clone);
			return clone;
		}
		public override void CloneHelp(SlaveGeneralSettings s)
		{
			base.CloneHelp(s);
			ConfigDisplayGeneralSettings gs = s as ConfigDisplayGeneralSettings;
			if (gs == null) return;
			gs.SetVisible(this.bVisible);
		}
	}
}
