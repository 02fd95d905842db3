/*
 * Event handler type for a new I/O data message, passed together with a server name.
 */
namespace qualelia
{
	public delegate void NewIoDataEventHandler(string servername, IoDataMessage newData);
}
