/*
 * Finds a signal's data iterator and its unit from a string id.
 */
using qualelia.Expressions.Data;

namespace cytaRio.Shared
{
	public interface ISignalSearcher
	{
		IChannelDataIterator Search(string id);
		string GetUnit(string id);
    }
}
