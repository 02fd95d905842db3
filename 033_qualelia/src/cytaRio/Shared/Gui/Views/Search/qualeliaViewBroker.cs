using System;
using System.Collections.Generic;
using System.Xml;

namespace cytaRio.Shared.Gui.Views.Search
{
	/// <summary>Finds the signals a layout's views refer to in the layout's xml (qualeliaLayout.ReplaceResultSignals).</summary>
	internal static class qualeliaViewBroker
	{
		/// <summary>
		/// Adds to signals every signal id (once) that the views of the layout name: the text of elements
		/// and the values of attributes whose name speaks of a channel or signal (or is "Id") and that
		/// parse as a signal id. The watch window the layout keeps (WatchWindows) is the client's docked
		/// window, not a view of the layout: it holds the references of its rows itself.
		/// </summary>
		public static void SearchInLayout(XmlDocument layout, List<string> signals)
		{
			if (layout?.DocumentElement != null)
				Search(layout.DocumentElement, signals);
		}

		private static void Search(XmlElement element, List<string> signals)
		{
			if (element.Name == "WatchWindows")
				return;
			if (NamesSignal(element.Name) && element.ChildNodes.Count == 1 && element.FirstChild is XmlText)
				Add(element.InnerText, signals);
			foreach (XmlAttribute attribute in element.Attributes)
			{
				if (NamesSignal(attribute.Name))
					Add(attribute.Value, signals);
			}
			foreach (XmlNode child in element.ChildNodes)
			{
				XmlElement childElement = child as XmlElement;
				if (childElement != null)
					Search(childElement, signals);
			}
		}

		private static bool NamesSignal(string name)
		{
			return name.Equals("Id", StringComparison.OrdinalIgnoreCase)
				|| name.IndexOf("channel", StringComparison.OrdinalIgnoreCase) >= 0
				|| name.IndexOf("signal", StringComparison.OrdinalIgnoreCase) >= 0;
		}

		private static void Add(string text, List<string> signals)
		{
			if (string.IsNullOrWhiteSpace(text))
				return;
			bool ok;
			global::qualelia.SignalId.Parse(text.Trim(), out ok);
			if (ok && !signals.Contains(text.Trim()))
				signals.Add(text.Trim());
		}
	}
}
