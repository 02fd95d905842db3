/*
 * Serves the proxy's PLC reads over AGLink, making each AGLink call while holding agLinkLock.
 * ProxyGetMLFB moves reqStatus from PLC_Offline to PLC_Connected by writing the device parameters
 * and connecting. ProxyReadMixedData needs reqStatus RequestOK; it creates the optimised read
 * handle on first use and reuses it on later calls. ProxyReadSingleBlock builds a one-entry
 * request in unmanaged memory and reads it on connNr.
 */
using System;
using System.Runtime.InteropServices;
using qualelia.IoConfiguration;
using qualelia.S7AnalyzerShared;
using qualelia.Utility;

namespace qualelia.S7AnaProxy
{
    /// <summary>
    /// The reads of the data service: ProxyGetMLFB connects the session's device to its PLC, ProxyReadMixedData
    /// reads the request set up by ProxySetupRequest (an optimised read kept under hOptRead), ProxyReadSingleBlock
    /// one block on its own. Error codes are AGLink's.
    /// </summary>
    public unsafe partial class CProxyData
    {
        public virtual ProxyMLFBNumber ProxyGetMLFB(CS7PCCPConfig config)
        {
            // Checked before taking the lock, so a disconnected session gets a failed result
            // without touching AGLink.
            if (reqStatus == RequestStatus.Disconnected)
                return new ProxyMLFBNumber(false, "", Localizer.GetString("StatusNotConnected"));
            using (new CLock(agLinkLock))
            {
                try
                {
                    // Only an offline session connects. Once it is PLC_Connected, later calls just
                    // read the order number over the existing connNr.
                    if (reqStatus == RequestStatus.PLC_Offline)
                    {
                        CS7AnalyzerShared.WriteRegistry(deviceNr, config);
                        bool busAddress = config.ProtType == 1 || config.ProtType == 2;
                        connNr = CS7AnalyzerShared.Connect(deviceNr, busAddress ? config.PLCNr : 0);
                        reqStatus = RequestStatus.PLC_Connected;
                    }
                    return new ProxyMLFBNumber(true, CS7AnalyzerShared.ReadMLFB(connNr), Localizer.GetString("StatusConnected"));
                }
                catch (Exception e)
                {
                    global::qualelia.Logging.qualeliaLogger.DebugFormat("ProxyGetMLFB device {0}: {1}", deviceNr, e.Message);
                    // The first value tells whether a connection exists. If Connect threw,
                    // reqStatus is still PLC_Offline and it is false. If only ReadMLFB threw after
                    // connecting, it is true.
                    return new ProxyMLFBNumber(reqStatus != RequestStatus.PLC_Offline, "", e.Message);
                }
            }
        }

        public virtual AGLinkData ProxyReadMixedData()
        {
            if (reqStatus != RequestStatus.RequestOK)
                return new AGLinkData(null, null, Module1.AGL_ERR_WRONG_STATE);
            using (new CLock(agLinkLock))
            {
                int result = 0;
                // A zero handle means the optimised read is not set up yet. After a successful
                // init the handle is kept, and later calls go straight to the read.
                if (hOptRead == 0)
                    result = AGL_InitOptReadMixEx(connNr, dataBlocks, nRequests, ref hOptRead);
                // If the init fails, the read is skipped and the result carries the init's error
                // code, while the per-request codes and the buffer are still copied below.
                if (result == 0)
                    AGL_ReadOptReadMixEx(hOptRead, dataBlocks, out result, 1, 0);
                for (int index = 0; index < nRequests; index++)
                    errorCodes[index] = dataBlocks[index].Result;
                Marshal.Copy((IntPtr)buffer, managedBuffer, 0, totalSize);
                return new AGLinkData(managedBuffer, errorCodes, result);
            }
        }

        public virtual AGLinkData ProxyReadSingleBlock(AGLinkRequestBlock requestBlock)
        {
            // The cast keeps the count within 0 to 65535, and this one size drives both the
            // allocation and the copy.
            int size = (ushort)requestBlock.OpAnz;
            // entry and its data in one block, as the request set keeps them
            IntPtr memory = Marshal.AllocHGlobal(20 + size);
            try
            {
                tagDATA_RW40* entry = (tagDATA_RW40*)memory;
                // The data starts right after the 20 bytes reserved for the entry.
                byte* data = (byte*)memory + 20;
                *entry = new tagDATA_RW40();
                entry->OpArea = (ushort)requestBlock.OpArea;
                entry->OpType = (ushort)requestBlock.OpType;
                entry->OpAnz = (ushort)requestBlock.OpAnz;
                entry->DBNr = (ushort)requestBlock.DBNr;
                entry->Offset = (ushort)requestBlock.Offset;
                entry->Buffer = (int)data;
                int result;
                using (new CLock(agLinkLock))
                    AGL_ReadMixEx(connNr, entry, 1, out result, 1, 0);
                requestBlock.Result = entry->Result;
                byte[] bytes = new byte[size];
                Marshal.Copy((IntPtr)data, bytes, 0, size);
                return new AGLinkData(bytes, new int[] { entry->Result }, result);
            }
            finally
            {
                // The memory is freed only after the bytes are copied out, so the returned array
                // does not depend on it.
                Marshal.FreeHGlobal(memory);
            }
        }
    }
}
