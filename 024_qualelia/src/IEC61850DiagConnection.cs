/*
 * Declares a diagnose connection that reports back through a callback, which gets a list's item
 * names and then its values under the same list id.
 */
using System.Collections.Generic;

namespace qualelia
{
	public interface IIec61850DiagCallback : IQualeliaCallback
	{
		void OnNewList(int listId, List<string> names);
		void OnNewData(int listId, object[] values);
	}

	public interface IIec61850DiagConnection
	{
		void Disconnect();
		void ReadItems(List<string> items);
		void ReadDataSet(string dataSet);
		void Pause();
		void Resume();
	}
}
