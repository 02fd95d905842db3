/*
 * Holds the diagram layout options and moves them between the registry, an XML element named
 * Layout, and in-memory copies. The constructor sets default back-plane center factors, resolves
 * the registry section once and loads the registry values straight away. As a result, every new
 * instance starts from the stored user defaults, including those made by Clone and LoadFromXml,
 * and only then do copied or XML values overwrite them. The plane center factors and compatibility
 * flags are never read from the registry.
 */
using System.Drawing;
using System.Xml;

using qualelia.View;
using qualelia.View.Utility;

namespace FlexibleDiagram
{
	internal class LayoutSettings
	{
		/// <summary>
		/// Base name for the registry section and the name of the XML element.
		/// </summary>
		const string SECTION = "Layout";
		private string section;
		private bool plrHost;
		private bool bPQUView;

		public Alignment baseAlign;
		public bool showPlanes;
		public int planeCount;
		public double fctBackPlaneCenterH;
		public double fctBackPlaneCenterV;
		public bool compatFlipValues; // flipped state of associated vertical axes, for old files
		public bool compatFlipBases;  // flipped state of associated horizontal axes, for old files
		public bool LockPerspective;
		public ContentAlignment LegendPosition;

		/// <summary>
		/// Always perpendicular to baseAlign; setting Vertical stores Horizontal in baseAlign, and
		/// any other value stores Vertical.
		/// </summary>
		public Alignment ValueAlign
		{
            get { return baseAlign == Alignment.Vertical ? Alignment.Horizontal : Alignment.Vertical; }
			set {baseAlign  = value == Alignment.Horizontal ? Alignment.Vertical : Alignment.Horizontal;}
		}

		public LayoutSettings(bool plrHost, bool bPQUView)
		{
			// Defaults place the back plane right of and above center; only XML stores these
			// factors.
			fctBackPlaneCenterH = 0.75;
			fctBackPlaneCenterV = 0.25;
			this.section = Manager.GetRegistrySection(SECTION, plrHost, bPQUView);
		    this.plrHost = plrHost;
		    this.bPQUView = bPQUView;

			LoadFromRegistry(plrHost, bPQUView);
		}

		public LayoutSettings Clone()
		{
            // The initializer runs after the constructor's registry load, so the copied values
            // override it.
            return new LayoutSettings(this.plrHost, this.bPQUView) {
            section = this.section,
			baseAlign = this.baseAlign,
			planeCount = this.planeCount,
			showPlanes = this.showPlanes,
			fctBackPlaneCenterH = this.fctBackPlaneCenterH,
			fctBackPlaneCenterV = this.fctBackPlaneCenterV,
			LegendPosition = this.LegendPosition,
			compatFlipBases = this.compatFlipBases,
			compatFlipValues = this.compatFlipValues,
			LockPerspective = this.LockPerspective};
		}

		#region Read/write to registry
		public void LoadFromRegistry(bool plrHost, bool bPQUView)
		{
			Profiler p = FlexibleDiagramViewPlugin.Profiler;

			// Used when nothing is stored: horizontal base, planes hidden, 10 planes, legend top
			// right, perspective unlocked.
			baseAlign = (Alignment)p.ReadProfileInt(section, "baseAlign", (int)Alignment.Horizontal);
			showPlanes = p.ReadProfileBool(section, "showPlanes", false);
			planeCount = p.ReadProfileInt(section, "planeCount", 10);
			LegendPosition = (System.Drawing.ContentAlignment)p.ReadProfileInt(section, "LegendPosition", (int)ContentAlignment.TopRight);
			LockPerspective = p.ReadProfileBool(section, "LockPerspective", false);
		}

		public void SaveToRegistry()
		{
			Profiler p = FlexibleDiagramViewPlugin.Profiler;
			p.WriteProfileInt(section, "baseAlign", (int) baseAlign);
			p.WriteProfileBool(section, "showPlanes", showPlanes);
			p.WriteProfileInt(section, "planeCount", planeCount);
			p.WriteProfileInt(section, "LegendPosition", (int)LegendPosition);
			p.WriteProfileBool(section, "LockPerspective", LockPerspective);
		}
		#endregion Read/write to registry

		#region Read/write to XML
		public static LayoutSettings LoadFromXml(XmlNode node, bool bPlr, bool bPQUView)
		{
			LayoutSettings layout = new LayoutSettings(bPlr, bPQUView);
			// A missing Layout element leaves the registry-based defaults; each missing child
			// element keeps the current value.
			node = node[SECTION];
			if (null != node)
			{
				layout.baseAlign = (Alignment)XmlHelper.LoadElementInt(node, "baseAlign", (int)layout.baseAlign);
				// The compatibility flags are read here, but SaveToXml does not write them.
				layout.compatFlipValues = XmlHelper.LoadElementBool(node, "valueFlipped", layout.compatFlipValues);
				layout.compatFlipBases  = XmlHelper.LoadElementBool(node, "baseFlipped", layout.compatFlipBases);
				layout.showPlanes		= XmlHelper.LoadElementBool(node, "showPlanes", layout.showPlanes);
				layout.planeCount		= XmlHelper.LoadElementInt(node, "planeCount", layout.planeCount);
				layout.fctBackPlaneCenterH = XmlHelper.LoadElementDouble(node, "fctPlaneH", layout.fctBackPlaneCenterH);
				layout.fctBackPlaneCenterV = XmlHelper.LoadElementDouble(node, "fctPlaneV", layout.fctBackPlaneCenterV);
				layout.LegendPosition = (ContentAlignment)XmlHelper.LoadElementInt(node, "LegendPosition", (int)layout.LegendPosition);
				layout.LockPerspective = XmlHelper.LoadElementBool(node, "LockPerspective");
			}
			return layout;
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement(SECTION);
			XmlHelper.AddElement(xmlOut, "baseAlign", (int)baseAlign);
			XmlHelper.AddElement(xmlOut, "showPlanes", showPlanes);
			XmlHelper.AddElement(xmlOut, "planeCount", planeCount);
			// These XML element names differ from the field names and must match the ones
			// LoadFromXml reads.
			XmlHelper.AddElement(xmlOut, "fctPlaneH", fctBackPlaneCenterH);
			XmlHelper.AddElement(xmlOut, "fctPlaneV", fctBackPlaneCenterV);
			XmlHelper.AddElement(xmlOut, "LegendPosition", (int)LegendPosition);
			XmlHelper.AddElement(xmlOut, "LockPerspective", LockPerspective);
			xmlOut.WriteEndElement();
		}
		#endregion Read/write to XML
	}
}
