/*
 * Keeps one server-side OPC item per distinct item path and fans data-change notifications out to
 * every local item bound to that path. AdviseItems, UnadviseItems and UnadviseItem edit the shared
 * list of ClientHandleData entries under syncRoot, calling AddItems only for paths not yet
 * registered and RemoveItems only when the last local item of a path is dropped. While the list is
 * edited, the data-change subscription is switched off through Advise and switched on again
 * afterwards. OnOPCDataChange looks each notification up by client handle, forwards it to every
 * bound item, then raises OPCEvent.
 */
namespace qualelia
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.IO;

	using qualelia.Logging;
	using qualelia.Client;
	using qualelia.Utility;
	using System.Collections.Generic;

	/// <summary>
	/// Manages advises for a bulk set of items on 1 OPC Server
	/// </summary>
    internal partial class OPCItemAdvise : IOPCEventHandler
    {
		/// <summary>
		/// Server all adds, removes and subscriptions go to; when null, Advise never subscribes and
		/// Clear returns early.
		/// </summary>
		private IOPCServerProxy opcServer = null;
        /// <summary>
        /// ClientHandleData entries, one per distinct item path; GetItem binary-searches it by
        /// ClientHandle.
        /// </summary>
        private ArrayList data = new ArrayList();
        /// <summary>
        /// Guards data and the items arrays against concurrent edits and data-change callbacks.
        /// </summary>
        private object syncRoot = new object();

        /// <summary>
        /// Binds one server item (info) to all local items sharing its path; items always holds at
        /// least one element while the entry is in data.
        /// </summary>
        internal class ClientHandleData : IComparable
        {
			public OPCItemInfo info;
			public iocamk[] items;
            public ClientHandleData(OPCItemInfo inf, iocamk item)
            {
				info = inf;
                items = new iocamk[1];
                items[0] = item;
            }

            #region IComparable Members

            /// <summary>
            /// Orders entries by ascending ClientHandle, the order GetItem's search relies on.
            /// </summary>
            public int CompareTo(object obj)
            {
                return info.ClientHandle - (obj as ClientHandleData).info.ClientHandle;
            }

            #endregion
        }

        public OPCItemAdvise(IOPCServerProxy server)
		{
			opcServer = server;
        }

        /// <summary>
        /// Turns the data-change subscription off before passing null to RemoveItems; any exception
        /// is only logged at Debug level.
        /// </summary>
        public void Unadvise()
        {
            try
            {
                Advise = false;
				opcServer.RemoveItems(null);
            }
            catch (Exception ep)
            {
                qualeliaLogger.Log(Level.Debug, "Error unAdvising DataChange : " + ep.Message);
            }
        }

        public void AdviseItems(iocamk[] items)
        {
            AdviseItems(items, 0);
        }

        /// <summary>
        /// Registers items from offset onward; an item whose path is already in data joins that
        /// entry instead of creating a new server item.
        /// </summary>
        public void AdviseItems(iocamk[] items, int offset)
        {
            if (items.Length <= offset)
                return;

            // Remembers the current subscription state so it can be restored at the end, unlike
            // UnadviseItems, which always turns it on.
            bool restartAdvise = Advise;
            Advise = false;

            lock (syncRoot)
            {
                ArrayList newitems = new ArrayList();

				for (int i = offset; i < items.Length; ++i)
				{
					iocamk item = items[i];
					//Check if this item belongs to an existing opc datachange or item
					bool alreadyBound = false;
					// Entries added earlier in this same call are also searched, so duplicate
					// paths in one batch share a single new entry.
					foreach (ClientHandleData chd in data)
					{
						if (chd.info.ItemID == item.Path)
						{
							//Create new list of items, add our item and replace the old list in the clientitem
							iocamk[] oldItems = chd.items;
							iocamk[] newItems = new iocamk[oldItems.Length + 1];
							chd.items.CopyTo(newItems, 0);
							newItems[newItems.Length - 1] = item;
							chd.items = newItems;
							// A joining item takes its server handle and current value from the
							// entry's first item so it is usable before the next change arrives.
							item.serverHandle = newItems[0].serverHandle;
                            ((iocbao)item).CurrentValue = ((iocbao)chd.items[0]).CurrentValue;
							alreadyBound = true;
							break;
						}
					}

					//If it does not belong, add it to the server
					if (!alreadyBound)
					{
						// The entry starts with an OPCItemInfo built from the path alone; its
						// handles are filled in from the AddItems result below.
						ClientHandleData chd = new ClientHandleData(new OPCItemInfo(item.Path), item);
						data.Add(chd);
						newitems.Add(chd);
					}
				}

                if (newitems.Count > 0)
                {
					//First allocate memory for arrays and populate.
                    string[] itemIDs = new string[newitems.Count];

                    for (int j = 0; j < itemIDs.Length; ++j)
                    {
                        itemIDs[j] = ((ClientHandleData)newitems[j]).info.ItemID;
                    }
					//Add the items
					
					OPCItemInfo[] itemAddedResults = opcServer.AddItems(itemIDs);
					
					// Result k replaces the info of newitems[k], so AddItems must return results
					// in the order of itemIDs. Example: paths A, A, B give itemIDs [A, B]; result
					// 0's ErrorCode goes to both A items.
					if (itemAddedResults != null)
					{
						for (int k = 0; k < newitems.Count; ++k)
						{
							ClientHandleData chd = (OPCItemAdvise.ClientHandleData)newitems[k];
							chd.info = itemAddedResults[k];
							for( int l = 0; l < chd.items.Length; l++)
								chd.items[l].responseResult = itemAddedResults[k].ErrorCode;
						}
					}
				}
            }

            Advise = restartAdvise;
        }

        /// <summary>
        /// Detaches each item from the entry with its path; when it is the entry's only item, the
        /// entry is dropped and its server handle queued for one batched RemoveItems call.
        /// </summary>
        public void UnadviseItems(iocamk[] items)
        {
            if (items.Length == 0)
                return;

            Advise = false;
            lock (syncRoot)
            {
                List<int> unadviseTypeBFItems = new List<int>(items.Length);

                for (int i = 0; i < items.Length; ++i)
                {
                    iocamk item = items[i];
                    foreach (ClientHandleData chd in data)
                    {
                        if (chd.info.ItemID == item.Path)
                        {
                            if (chd.items.Length == 1) //remove the dataChange group when no more OPC items are needed
                            {
                                unadviseTypeBFItems.Add(chd.info.ServerHandle);
                                // The break right after Remove is needed because continuing a
                                // foreach over a modified ArrayList throws.
                                data.Remove(chd);
                                break;
                            }
                            else
                            {
                                //Find the index of the item
                                int index = -1;
                                for (int j = 0; j < chd.items.Length; j++)
                                {
                                    if (chd.items[j] == item)
                                    {
                                        index = j;
                                        break;
                                    }
                                }

                                //Create a new array of measurement types without the unRegistered measurement type
                                iocamk[] newItems = new iocamk[chd.items.Length - 1];
                                // Removes the slot at index by copying around it. Example: length
                                // 3, index 1 gives a new array of 2 holding old slots 0 and 2.
                                Array.Copy(chd.items, 0, newItems, 0, index);
                                Array.Copy(chd.items, index + 1, newItems, index, (newItems.Length - index));
                                chd.items = newItems;
                            }

                            break;
                        }
                    }
                }
                if (unadviseTypeBFItems.Count > 0)
                {
                    int[] server = unadviseTypeBFItems.ToArray();
                    opcServer.RemoveItems(server);
                }
            }

            // Subscription is turned on here whatever its state was before the call.
            Advise = true;
        }

        /// <summary>
        /// Does not take syncRoot or touch Advise; if RemoveItems throws, data keeps its entries.
        /// </summary>
        public void Clear()
        {          
			if (opcServer == null)
				return;

			opcServer.RemoveItems(null);

            data.Clear();
        }

        /// <summary>
        /// Finds the entry holding this exact item instance, detaches it (removing the server item
        /// if it was the last one), then advises the item again.
        /// </summary>
        public void UnadviseItem(iocamk item)
        {
            Advise = false;
            lock (syncRoot)
            {
                ClientHandleData removeHandle = null;

                foreach (ClientHandleData chd in data)
                {
                    for (int k = 0; k < chd.items.Length; ++k)
                    {
                        if (chd.items[k] == item)
                        {
                            removeHandle = chd;
                            break;
                        }
                    }
                    if (removeHandle != null)
                        break;
                }
                if (removeHandle != null)
                {
                    if (removeHandle.items.Length == 1)
                    {
                        int[] items = new int[] { removeHandle.info.ServerHandle };
						opcServer.RemoveItems(items);
                        data.Remove(removeHandle);
                    }
                    else
                    {
                        //Find the index of the item
                        int index = -1;
                        for (int k = 0; k < removeHandle.items.Length; k++)
                        {
                            if (removeHandle.items[k] == item)
                            {
                                index = k;
                                break;
                            }
                        }

                        //Create a new array of measurement types without the unRegistered measurement type
                        iocamk[] newItems = new iocamk[removeHandle.items.Length - 1];
                        Array.Copy(removeHandle.items, 0, newItems, 0, index);
                        Array.Copy(removeHandle.items, index + 1, newItems, index, (newItems.Length - index));
                        removeHandle.items = newItems;
                    }
                }
				
				// Runs under the lock already held; C# locks are reentrant, so AdviseItems can
				// take syncRoot again on this thread.
				AdviseItems(new iocamk[]{item});
            }
            Advise = true;
        }

        private bool advise = false;
		
        /// <summary>
        /// Setter does nothing without a server or when the value is unchanged; otherwise it
        /// subscribes or unsubscribes this object for data-change events.
        /// </summary>
        public bool Advise
        {
            get { return advise; }
            set 
			{
				if (opcServer == null)
					return;

				if (advise == value)
					return;

				advise = value; 
            
				if (advise)
                    opcServer.Advise(OPCEventFlag.OPCDataChange, this);
                else
					opcServer.Unadvise(OPCEventFlag.OPCDataChange, this);
			}
        }

        /// <summary>
        /// Binary search over data by ClientHandle; returns null when data is empty or no entry
        /// matches.
        /// </summary>
        private ClientHandleData GetItem(int handle)
        {
            if (data.Count == 0)
                return null;

            int index;
            int min = 0;
            int max = data.Count - 1;
            do
            {
                index = (min + max) / 2;
                int diff = handle - ((ClientHandleData)data[index]).info.ClientHandle;
                if (diff == 0)
                    return (ClientHandleData)data[index];
                else if (diff < 0)
                    max = index - 1;
                else
                    min = index + 1;
            }
            while (min <= max);

            return null;
        }

        public event EventHandler OPCEvent;
		
		/// <summary>
		/// Each notification reaches every local item bound to its entry; unknown client handles
		/// are skipped.
		/// </summary>
		public void OnOPCDataChange(object sender, OPCItemData[] dataArray)
		{
			lock (syncRoot)
			{
				for (int index = 0; index < dataArray.Length; ++index)
				{
					OPCItemData data = dataArray[index];
					ClientHandleData item = GetItem(data.ClientHandle);
					if (item != null)
					{
						for (int p = 0; p < item.items.Length; ++p)
						{
							item.items[p].OnOPCChange(data);
						}					
					}
				}
			}

		    // Raised once per callback, after the lock is released.
		    if (OPCEvent != null)
		    {
		        OPCEvent.Invoke(this, EventArgs.Empty);
		    }
		}
        public void OnOPCShutdown(object sender, EventArgs e)
        {
            //nothing todo
        }
    }
}
