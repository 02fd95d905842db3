/*
 * Wraps an OPC server connection. A diagnose provider lists the OPC servers on a computer and
 * connects to one, returning a proxy. The proxy adds and removes items, browses the server's
 * address space, and delivers shutdown and data change events to handlers registered per event
 * flag.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace qualelia
{
	public interface IOPCServerProxy
	{
		void Disconnect();

		int GetMinimumTimebase();

		OPCItemInfo[] AddItems(string[] itemIDs);

		void RemoveItems(int[] serverHandles);

		void Advise(OPCEventFlag flag, IOPCEventHandler eventHandler);

		void Unadvise(OPCEventFlag flag, IOPCEventHandler eventHandler);

		bool IsFlatOrganization();

		void SetBrowseFilter(string filter, VarEnum typeFilter, AccessFlags accessRights);

		/// <summary>
		/// Browsing is stateful. ChangeBrowsePosition moves the current position, and the
		/// BrowseCurrentBranch overloads then list that branch.
		/// </summary>
		int ChangeBrowsePosition(OPCBrowseDir browseDir, string name);

		int BrowseCurrentBranch(OPCBrowseType browseType, out ArrayList names, out ArrayList itemIDs);

		OPCItemProperties[] GetItemProperties(string[] itemIDs, bool bIncludeDescription);

		int BrowseCurrentBranch(OPCBrowseType browseType, out ArrayList names);

		OPCItemProperties[] GetItemPropertiesFromNames(string[] names, bool bIncludeDescription);
	}

	public interface IOPCEventHandler
	{
		void OnOPCShutdown(Object sender, EventArgs e);

		void OnOPCDataChange(Object sender, OPCItemData[] itemData);
	}

	public interface IOPCDiagnoseProvider
	{
		string[] BrowseOPCServers(string computerName, UserAccount userAccount);

		IOPCServerProxy Connect(Object settings, int timeout);
	}

	public delegate void OPCDataChangeHandler(Object sender, OPCItemData[] itemData);	

	[Flags]
	public enum OPCEventFlag
	{
		Shutdown = 0x01,
		DataChange = 0x02,
		OPCDataChange = DataChange,
		Event_Shutdown = Shutdown,
		Event_DataChange = DataChange
	}

	public enum OPCBrowseDir
	{
		/// <summary>
		/// The OPC_ names are aliases with the same values, 1 to 3.
		/// </summary>
		Up = 1,
		Down = 2,
		To = 3,
		OPC_BROWSE_UP = Up,
		OPC_BROWSE_DOWN = Down,
		OPC_BROWSE_TO = To
	}

	public enum OPCBrowseType
	{
		Branch = 1,
		Leaf = 2,
		Flat = 3,
		OPC_BRANCH = Branch,
		OPC_LEAF = Leaf,
		OPC_FLAT = Flat
	}	
}
