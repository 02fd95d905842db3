/*
 * Unit editor for CAN timeout units that appends .WithDefault or .WithoutDefault to the help topic
 * according to DefaultValueOnTimeout, and rebuilds the buses when that property changes.
 */
using System.Windows.Forms;

using qualelia;

namespace qualelia.Controls
{
	internal class CanTimeoutUnitControl : CanUnitControl
	{
		public CanTimeoutUnitControl()
		{
		}

		protected override void UpdateHelpContext(HelpContext context, IOItem item, bool readOnly)
		{
			base.UpdateHelpContext(context, item, readOnly);
			if ((m_unit as IOCanTimeoutUnit).DefaultValueOnTimeout)
				context.Topic += ".WithDefault";
			else
				context.Topic += ".WithoutDefault";
		}

		protected override void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// The buses are rebuilt before the base handler runs.
			if (e.ChangedItem.PropertyDescriptor.Name == "DefaultValueOnTimeout")
				UpdateBusses();
			base.OnPropertyValueChanged(s, e);
		}
	}
}
