/*
 * Declares the delegate types for the events and callbacks of the I/O manager tree, its editors
 * and selectors. Several follow the (sender, args) pattern; the others pass the affected item,
 * type, index or flag directly.
 */
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
	/// <summary>
	/// Pairs the changed host with ItemHost.ChangeKind, a type nested inside ItemHost.
	/// </summary>
	internal delegate void ItemChangedHandler(ItemHost host, ItemHost.ChangeKind kind);

	public delegate void ValidationResultEventHandler(object sender, ValidationResultEventArgs e);

	public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);

	public delegate void NodeAddedEventHandler(object sender, NodeAddedEventArgs e);

	public delegate void NodeRemovedEventHandler(object sender, NodeRemovedEventArgs e);

	public delegate void NodeMovedEventHandler(object sender, NodeMovedEventArgs e);

	/// <summary>
	/// Passes the bounds as two ints with no sender, so a handler cannot tell which object raised
	/// the event.
	/// </summary>
	public delegate void RangeChangedHandler(int first, int last);

	public delegate void IndexChangedHandler(object sender, int index);

	internal delegate void ItemCreatedHandler(ItemInfo item);

	/// <summary>
	/// Selected and changed handlers share a signature but are distinct types: one method fits
	/// both, yet a delegate of one type cannot be assigned to the other.
	/// </summary>
	public delegate void ModuleTypeSelectedHandler(ModuleType type);

	public delegate void ModuleTypeChangedHandler(ModuleType type);

	public delegate void InterfaceMenuHandler(PcInterfaceType type, ToolStripMenuItem item);

	/// <summary>
	/// Added and removed take the same DeviceEntry, so a single handler method can serve both
	/// events.
	/// </summary>
	public delegate void DeviceAddedHandler(DeviceEntry entry);

	public delegate void DeviceRemovedHandler(DeviceEntry entry);

	public delegate void TechnostringSelectedHandler(TechnostringInterfaceType type);

	public delegate void EnabledChangedHandler(bool enabled);
}
