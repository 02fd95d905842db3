/*
 * Event handler type for new Inspectra data, tagged with a server name, and the states an
 * Inspectra thread can report.
 */
namespace qualelia
{
	public delegate void NewInspectraDataEventHandler(string servername, InspectraDataMessage newData);

	public enum InspectraThreadStatus
	{
		Normal,
		Overloaded,
		Crashed
	}
}
