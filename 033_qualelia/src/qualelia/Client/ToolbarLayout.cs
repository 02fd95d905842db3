using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.Client
{
	public partial class ClientInstanceControl
	{
		// The layout file keeps the toolbars first (qualeliaLayout.SaveLayout/UpdateLayout).
		internal void WriteToolbarToXml(XmlTextWriter writer) { WriteLayout(writer); }
		internal void ReadToolbarFromXml(XmlTextReader reader) { ReadLayout(reader); }
	}

	/// <summary>
	/// The toolbar layout of a client instance: which panel (Top, Bottom, Left, Right) each named tool strip
	/// sits on, where, and whether it is shown.
	/// </summary>
	internal static class Common
	{
		private const string Element = "Toolbars";

		/// <summary>Shows or hides a tool strip.</summary>
		public static void Visible2(ToolStrip strip, bool visible)
		{
			strip.Visible = visible;
		}

		/// <summary>
		/// Joins the strips of panel again in their order, the shown ones first, now and whenever its width or a strip's visibility
		/// changes. Under Mono a panel keeps the rows it made at each join, where a hidden strip takes its width, while it is as high
		/// as its shown strips wrapped at its width: a strip after a hidden one, or wrapped at a narrower width, lay below its edge.
		/// </summary>
		public static void JoinShownFirst(ToolStripPanel panel)
		{
			List<ToolStrip> order = panel.Controls.Cast<ToolStrip>().ToList();
			int width = -1;
			bool joining = false;
			EventHandler join = (s, e) =>
			{
				if (joining || !panel.Visible || s == panel && panel.Width == width)
					return;
				joining = true;
				width = panel.Width;
				panel.Controls.Clear();
				foreach (ToolStrip strip in order.OrderBy(t => !t.Visible))
					panel.Join(strip);
				joining = false;
			};
			join(null, EventArgs.Empty);
			panel.SizeChanged += join;
			foreach (ToolStrip strip in order)
				strip.VisibleChanged += join;
		}

		/// <summary>Writes where the strips of stripsOwner sit on the tool strip panels found under panelsOwner.</summary>
		public static void WriteLayout(Control panelsOwner, Control stripsOwner, XmlTextWriter writer)
		{
			writer.WriteStartElement(Element);
			foreach (ToolStripPanel panel in Find<ToolStripPanel>(panelsOwner))
			{
				foreach (ToolStrip strip in Find<ToolStrip>(panel))
				{
					if (string.IsNullOrEmpty(strip.Name) || !IsInside(strip, stripsOwner))
						continue;
					writer.WriteStartElement("Toolbar");
					writer.WriteAttributeString("Name", strip.Name);
					writer.WriteAttributeString("Panel", panel.Dock.ToString());
					writer.WriteAttributeString("X", XmlConvert.ToString(strip.Location.X));
					writer.WriteAttributeString("Y", XmlConvert.ToString(strip.Location.Y));
					writer.WriteAttributeString("Visible", strip.Visible ? "1" : "0");
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}

		/// <summary>The toolbar element the reader stands on (read past), or null when the layout has none.</summary>
		public static string ReadLayout(XmlTextReader reader)
		{
			reader.MoveToContent();
			if (reader.NodeType == XmlNodeType.Element && reader.Name == Element)
				return reader.ReadOuterXml();
			return null;
		}

		/// <summary>Puts the strips of stripsOwner named in xml back on their panels under panelsOwner.</summary>
		public static void ApplyLayout(Control stripsOwner, string xml, Control panelsOwner)
		{
			if (string.IsNullOrEmpty(xml))
				return;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			var strips = new Dictionary<string, ToolStrip>();
			foreach (ToolStrip strip in Find<ToolStrip>(stripsOwner))
				if (!string.IsNullOrEmpty(strip.Name))
					strips[strip.Name] = strip;
			var panels = new Dictionary<string, ToolStripPanel>();
			foreach (ToolStripPanel panel in Find<ToolStripPanel>(panelsOwner))
				panels[panel.Dock.ToString()] = panel;

			foreach (XmlElement e in doc.DocumentElement.SelectNodes("Toolbar"))
			{
				ToolStrip strip;
				ToolStripPanel panel;
				if (!strips.TryGetValue(e.GetAttribute("Name"), out strip) || !panels.TryGetValue(e.GetAttribute("Panel"), out panel))
					continue;
				panel.Join(strip, new Point(XmlConvert.ToInt32(e.GetAttribute("X")), XmlConvert.ToInt32(e.GetAttribute("Y"))));
				strip.Visible = e.GetAttribute("Visible") == "1";
			}
		}

		private static bool IsInside(Control control, Control owner)
		{
			for (Control c = control; c != null; c = c.Parent)
				if (c == owner)
					return true;
			return false;
		}

		private static List<T> Find<T>(Control parent) where T : Control
		{
			var found = new List<T>();
			foreach (Control c in parent.Controls)
			{
				T t = c as T;
				if (t != null)
					found.Add(t);
				else
					found.AddRange(Find<T>(c));
			}
			return found;
		}
	}
}
