using System;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Tool tips on composite controls. A NumericUpDown is drawn by its own child controls (the text box
/// and the up/down buttons); the mouse is over those children, so the tip is set on them as well as
/// on the control itself (the Kafka dialog ibaid: message.timeout.ms, linger.ms).
/// </summary>
internal static class CompositeToolTips
{
	public static void SetToolTip(DevExpress.Utils.ToolTipController toolTipController, Control control, string text)
	{
		toolTipController.SetToolTip(control, text);
		foreach (Control child in control.Controls)
			SetToolTip(toolTipController, child, text);
	}
}

namespace qualelia.Client
{
	/// <summary>List lookups on a grid's binding list (ibaid: a parameter key already in the grid).</summary>
	internal static class BindingListExtensions
	{
		/// <summary>Position of the first item that matches, -1 when none does.</summary>
		public static int FindIndex<T>(this BindingList<T> list, Predicate<T> match)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (match(list[i]))
					return i;
			}
			return -1;
		}
	}
}
