/*
 * Combo box entry that pairs a TriggerType value with its display text. The text is localized
 * through ibalm.ibaa, using either the enum's name or a separate description key.
 */
using qualelia.Server.Archiver;

namespace qualelia.Client.Archiver
{
	internal class TriggerTypeComboItem
	{
		private object val;

		private string text;

		public object ValueItem => val;

		public string DisplayItem
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public TriggerTypeComboItem(TriggerType triggerType)
		{
			val = triggerType;
			text = ibalm.ibaa(triggerType.ToString());
		}

		public TriggerTypeComboItem(TriggerType triggerType, string description)
		{
			val = triggerType;
			text = ibalm.ibaa(description);
		}
	}
}
