/*
 * OPC UA browsing: Connect takes settings and returns a browser that reads nodes, browses a node
 * and finds a node's parent id.
 */
namespace qualelia
{
	public interface IOpcUABrowser
	{
		void Disconnect();
		object ReadNode(string nodeId);
		object[] BrowseNode(string nodeId);
		string GetParentNodeId(string nodeId);
	}

	public interface IOpcUADiagnoseProvider
	{
		IOpcUABrowser Connect(object settings);
	}
}
