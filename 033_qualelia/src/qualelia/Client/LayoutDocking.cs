using System.Collections.Generic;
using System.Xml;
using qualelia.Client;
using qualelia.Client.View;

/// <summary>
/// The docking state of the client window that a layout (qualelia/Data/qualeliaLayout.cs) saves and
/// restores through client.Docking, in the order of the layout's xml: the docked windows
/// (DockingConfig), the views' tabbed groups (TabbedGroups), the digital meters panel (FloatPanel)
/// and the watch window (the View element in WatchWindows).
/// </summary>
public partial class ibadh
{
	private enum Part { FloatPanel, WatchWindow }

	private Part nextSave = Part.FloatPanel;
	private Part nextLoad = Part.FloatPanel;
	private int ignoreXmlUpdates;
	private IView activeView;

	/// <summary>The client window whose parts are saved (set when it creates its docking manager).</summary>
	internal ClientInstanceControl Client { get; set; }

	/// <summary>True while a layout is being loaded: the docking changes are not written back to the layout.</summary>
	public bool IgnoreXmlUpdates
	{
		get { return ignoreXmlUpdates > 0; }
	}

	public void BeginIgnoreXmlUpdates()
	{
		ignoreXmlUpdates++;
		ContainedView active = Client?.Views?.GetActiveView();
		activeView = active?.View;
	}

	public void EndIgnoreXmlUpdates()
	{
		if (ignoreXmlUpdates > 0)
			ignoreXmlUpdates--;
	}

	/// <summary>The views' tabbed groups; the float panel is written next.</summary>
	public void SaveTabbedConfigToXml(XmlTextWriter writer)
	{
		Client.Views.SaveToXml(writer);
		nextSave = Part.FloatPanel;
	}

	/// <summary>Writes the digital meters panel, then (called again inside the WatchWindows element) the watch window.</summary>
	public void SaveToXml(XmlTextWriter writer)
	{
		if (nextSave == Part.FloatPanel)
		{
			Client.DigitalMeters?.SaveToXml(writer);
			nextSave = Part.WatchWindow;
		}
		else
		{
			Client.WatchView?.SaveToXml(writer);
			nextSave = Part.FloatPanel;
		}
	}

	public void ReadDockingXmlConfig(XmlReader reader)
	{
		LoadConfigFromXml(reader);
	}

	public void ReadTabbedXmlConfig(XmlTextReader reader)
	{
		Client.Views.LoadFromXml(reader);
		nextLoad = Part.FloatPanel;
	}

	/// <summary>A layout without tabbed groups: the views start in one empty group.</summary>
	public void CreateDefaultTabbedGroups()
	{
		Client.Views.DeleteAllViews();
		nextLoad = Part.FloatPanel;
	}

	/// <summary>
	/// Restores the digital meters panel (a FloatPanel element), then the watch window (its View
	/// element); null: the layout has none of the part that comes next, which is emptied.
	/// </summary>
	public void LoadFromXml(XmlNode node)
	{
		Part part = node == null ? nextLoad : (node.Name == "FloatPanel" ? Part.FloatPanel : Part.WatchWindow);
		if (part == Part.FloatPanel)
		{
			Client.DigitalMeters?.LoadFromXml(node);
			nextLoad = Part.WatchWindow;
		}
		else
		{
			if (node != null)
				Client.WatchView?.LoadFromXml(node);
			nextLoad = Part.FloatPanel;
		}
	}

	/// <summary>The views of the digital meters panel depend on the layout's views and go first.</summary>
	public void ClearSlaves()
	{
		Client.DigitalMeters?.ClearViews();
	}

	public void ClearNonSlaves()
	{
		Client.Views.DeleteAllViews();
	}

	public void Clear()
	{
		ClearSlaves();
		ClearNonSlaves();
	}

	/// <summary>Lays the client window out again after a layout was read.</summary>
	public void ReloadLayout()
	{
		Client.Views.PerformLayout();
	}

	/// <summary>Activates again the view that was active before the layout was read, when it still exists.</summary>
	public void RestoreActiveContent()
	{
		if (activeView == null)
			return;
		foreach (ContainedView view in Client.Views.GetContainedViews(string.Empty))
		{
			if (view.View == activeView)
			{
				Client.Views.SetActiveView(view);
				break;
			}
		}
		activeView = null;
	}
}

namespace qualelia.Client
{
	public partial class ClientInstanceControl
	{
		/// <summary>The view container of the client window (ht).</summary>
		internal RecorderContainer Views
		{
			get { return ht; }
		}

		/// <summary>The digital meters panel (ih).</summary>
		internal FloatPanel DigitalMeters
		{
			get { return ih; }
		}
	}

	public partial class FloatPanel
	{
		/// <summary>Writes the panel's views: a FloatPanel element with one View element (Type) per view.</summary>
		public void SaveToXml(XmlTextWriter writer)
		{
			writer.WriteStartElement("FloatPanel");
			foreach (IView view in views)
			{
				writer.WriteStartElement("View");
				writer.WriteAttributeString("Type", view.ViewType);
				view.SaveToXml(writer);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>Replaces the panel's views by those of a FloatPanel element; null leaves the panel empty.</summary>
		public void LoadFromXml(XmlNode node)
		{
			ClearViews();
			if (node == null)
				return;
			foreach (XmlNode child in node.ChildNodes)
			{
				XmlElement element = child as XmlElement;
				if (element == null || element.Name != "View")
					continue;
				IView view = ViewPluginManager.Instance.GetView(element.GetAttribute("Type"), ViewHost);
				if (view == null)
					continue;
				view.LoadFromXml(element);
				views.Add(view);
				Controls.Add(view.MainControl);
			}
			Invalidate();
		}

		/// <summary>Removes and disposes the panel's views.</summary>
		public void ClearViews()
		{
			foreach (IView view in views)
			{
				Controls.Remove(view.MainControl);
				view.Dispose();
			}
			views.Clear();
			Invalidate();
		}
	}
}
