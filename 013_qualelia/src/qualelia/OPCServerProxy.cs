using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using Belikov.GenuineChannels;
using qualelia.Logging;

namespace qualelia
{
	/// <summary>
	/// One OPC server the server's OPC diagnose provider connected to. It advises itself on the remote
	/// server while local handlers are subscribed and raises shutdown and data changes to them on the
	/// client side. After a remoting or channel failure the server is dropped and the calls return
	/// their defaults (null, -1, true).
	/// </summary>
	internal class OPCServerProxy : MarshalByRefObject, IOPCServerProxy, IOPCEventHandler
	{
		protected OPCDiagnoseProviderProxy m_parent;
		protected IOPCServerProxy m_server;

		event EventHandler m_shutdown;
		event OPCDataChangeHandler m_dataChange;

		public OPCServerProxy(OPCDiagnoseProviderProxy parent, IOPCServerProxy server)
		{
			m_parent = parent;
			m_server = server;
		}

		/// <summary>The remote server keeps this sink as long as it needs it.</summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		protected void OnOperationException(OperationException operationException)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", operationException.Message, operationException.StackTrace);
			m_server = null;
		}

		protected void OnRemotingException(RemotingException remotingException)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", remotingException.Message, remotingException.StackTrace);
			m_server = null;
		}

		T Call<T>(Func<IOPCServerProxy, T> call, T failed)
		{
			try
			{
				if (m_server != null)
					return call(m_server);
			}
			catch (OperationException operationException)
			{
				OnOperationException(operationException);
			}
			catch (RemotingException remotingException)
			{
				OnRemotingException(remotingException);
			}
			return failed;
		}

		public void Disconnect()
		{
			// Remote errors are ignored so the server always leaves its provider's list.
			try
			{
				if (m_server != null)
					m_server.Disconnect();
			}
			catch (OperationException) { }
			catch (RemotingException) { }
			m_server = null;
			m_parent.Delete(this);
		}

		public void Advise(OPCEventFlag flag, IOPCEventHandler eventHandler)
		{
			// Each event kind reaches the remote server only with its first local handler.
			if ((flag & OPCEventFlag.Shutdown) == OPCEventFlag.Shutdown)
			{
				bool first = m_shutdown == null;
				m_shutdown += new EventHandler(eventHandler.OnOPCShutdown);
				if (first)
					Call(s => { s.Advise(OPCEventFlag.Shutdown, this); return true; }, false);
			}
			if ((flag & OPCEventFlag.DataChange) == OPCEventFlag.DataChange)
			{
				bool first = m_dataChange == null;
				m_dataChange += new OPCDataChangeHandler(eventHandler.OnOPCDataChange);
				if (first)
					Call(s => { s.Advise(OPCEventFlag.DataChange, this); return true; }, false);
			}
		}

		public void Unadvise(OPCEventFlag flag, IOPCEventHandler eventHandler)
		{
			// Local handlers are removed even after a failure; the remote side only with the last one.
			if ((flag & OPCEventFlag.Shutdown) == OPCEventFlag.Shutdown)
			{
				m_shutdown -= new EventHandler(eventHandler.OnOPCShutdown);
				if (m_shutdown == null)
					Call(s => { s.Unadvise(OPCEventFlag.Shutdown, this); return true; }, false);
			}
			if ((flag & OPCEventFlag.DataChange) == OPCEventFlag.DataChange)
			{
				m_dataChange -= new OPCDataChangeHandler(eventHandler.OnOPCDataChange);
				if (m_dataChange == null)
					Call(s => { s.Unadvise(OPCEventFlag.DataChange, this); return true; }, false);
			}
		}

		public int GetMinimumTimebase()
		{
			return Call(s => s.GetMinimumTimebase(), -1);
		}

		public OPCItemInfo[] AddItems(string[] itemIDs)
		{
			return Call(s => s.AddItems(itemIDs), null);
		}

		public void RemoveItems(int[] serverHandles)
		{
			Call(s => { s.RemoveItems(serverHandles); return true; }, false);
		}

		/// <summary>Without a server the organization counts as flat.</summary>
		public bool IsFlatOrganization()
		{
			return Call(s => s.IsFlatOrganization(), true);
		}

		public void SetBrowseFilter(string filter, VarEnum typeFilter, AccessFlags accessRights)
		{
			Call(s => { s.SetBrowseFilter(filter, typeFilter, accessRights); return true; }, false);
		}

		public int ChangeBrowsePosition(OPCBrowseDir browseDir, string name)
		{
			return Call(s => s.ChangeBrowsePosition(browseDir, name), -1);
		}

		public int BrowseCurrentBranch(OPCBrowseType browseType, out ArrayList names, out ArrayList itemIDs)
		{
			ArrayList n = null, ids = null;
			int count = Call(s => s.BrowseCurrentBranch(browseType, out n, out ids), -1);
			names = n;
			itemIDs = ids;
			return count;
		}

		public int BrowseCurrentBranch(OPCBrowseType browseType, out ArrayList names)
		{
			ArrayList n = null;
			int count = Call(s => s.BrowseCurrentBranch(browseType, out n), -1);
			names = n;
			return count;
		}

		public OPCItemProperties[] GetItemProperties(string[] itemIDs, bool bIncludeDescription)
		{
			return Call(s => s.GetItemProperties(itemIDs, bIncludeDescription), null);
		}

		public OPCItemProperties[] GetItemPropertiesFromNames(string[] names, bool bIncludeDescription)
		{
			return Call(s => s.GetItemPropertiesFromNames(names, bIncludeDescription), null);
		}

		/// <summary>Called back by the OPC server; the local handlers get this proxy as sender.</summary>
		public void OnOPCShutdown(object sender, EventArgs e)
		{
			EventHandler handler = m_shutdown;
			if (handler != null)
				handler(this, e);
		}

		public void OnOPCDataChange(object sender, OPCItemData[] itemData)
		{
			OPCDataChangeHandler handler = m_dataChange;
			if (handler != null)
				handler(this, itemData);
		}
	}
}
