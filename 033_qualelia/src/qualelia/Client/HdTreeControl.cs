using System.Text;
using qualelia.HD.Common;

namespace qualelia.Client
{
	/// <summary>The tooltips of the HD nodes of the client's signal tree (SignalTree.cs).</summary>
	internal static class HdTreeControl
	{
		/// <summary>A signal: its name and id, then its comments, one per line.</summary>
		public static string GetTooltip(HdReaderSignal signal)
		{
			StringBuilder text = new StringBuilder();
			text.Append(signal.Name);
			if (!string.IsNullOrEmpty(signal.Id))
				text.Append(" (").Append(signal.Id).Append(')');
			if (!string.IsNullOrEmpty(signal.Comment1))
				text.AppendLine().Append(signal.Comment1);
			if (!string.IsNullOrEmpty(signal.Comment2))
				text.AppendLine().Append(signal.Comment2);
			return text.ToString();
		}

		/// <summary>A store: its name, type and server; invalid stores say so.</summary>
		public static string GetTooltip(HdReaderStore store)
		{
			string text = store.Id.StoreName + " (" + store.Type + ", " + store.Id.ServerHost + ":" + store.Id.ServerPort + ")";
			return store.Valid ? text : text + " - invalid";
		}
	}
}
