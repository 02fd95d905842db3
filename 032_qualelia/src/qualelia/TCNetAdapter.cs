using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    /// <summary>How the TCnet browser names the signals it creates: with the station name and/or the scan block number in front.</summary>
    [Flags]
    public enum PrefixMode
    {
        None = 0,
        StationName = 1,
        ScanblockNumber = 2,
    }

    /// <summary>What the TCnet symbol browser is opened for: pick one symbol (Browse), add signals (Select) or map scan blocks (Map).</summary>
    public enum Mode
    {
        Browse,
        Select,
        Map,
    }

    /// <summary>
    /// The TCnet page the symbol browser works for: it scans the server for the TCnet symbols, creates signals from the
    /// picked symbols and maps picked receive scan blocks (with the map's update time text).
    /// </summary>
    public interface NewMDKInterface
    {
        void ScanServer(IQualeliaCallback callback);
        void CreateSignalsFromObjectList(List<TCNETSignalObject> signals, PrefixMode prefix);
        bool MapTCNETSignals(List<TCNETReceiveScanblockObject> scanblocks, PrefixMode prefix, string updateTime);
    }

    /// <summary>The TCnet address file (.adr) a module names, by its full path.</summary>
    public class InstanceTCNETAdapterAddress
    {
        public string FullAdress { get; set; } = "";
    }

    /// <summary>
    /// The TCnet symbols of one address file (Name: the file's name without extension): its transmit telegrams with their
    /// scan blocks, receive scan blocks, items and signals. RefreshSymbols indexes them by full name again after they changed.
    /// </summary>
    public class TCNETAdapterParams
    {
        readonly Dictionary<string, object> byName = new Dictionary<string, object>();

        public TCNETAdapterParams(string name)
        {
            Name = name ?? "";
        }

        public string Name { get; }
        public List<TCNETTransmitTelegramObject> Telegrams { get; } = new List<TCNETTransmitTelegramObject>();

        /// <summary>Set when the telegrams changed (a scan), so the next RefreshSymbols indexes them again.</summary>
        public bool Changed { get; set; } = true;

        public void RefreshSymbols()
        {
            if (!Changed)
                return;
            byName.Clear();
            foreach (TCNETTransmitTelegramObject telegram in Telegrams)
            {
                byName[telegram.GetFullSymbolName()] = telegram;
                foreach (TCNETTransmitScanblockObject scanblock in telegram.Scanblocks)
                {
                    byName[scanblock.GetFullSymbolName()] = scanblock;
                    foreach (TCNETReceiveScanblockObject receive in scanblock.Items)
                    {
                        byName[receive.Name] = receive;
                        foreach (TCNETTransmitScanblockItemObject item in receive.Items)
                        {
                            byName[item.GetFullSymbolName()] = item;
                            foreach (TCNETSignalObject signal in item.Signals)
                                byName[signal.GetFullSymbolName()] = signal;
                        }
                    }
                }
            }
            Changed = false;
        }

        /// <summary>
        /// Splits a full symbol name into what it names and what holds it: the telegram, transmit scan block, receive scan
        /// block, scan block item and signal (an array element "x[3]" names its array signal); what it doesn't reach stays null.
        /// </summary>
        public void GetComponentsFromFullName(string fullName, out TCNETTransmitTelegramObject telegram, out TCNETTransmitScanblockObject scanblock,
            out TCNETReceiveScanblockObject receiveScanblock, out TCNETTransmitScanblockItemObject item, out TCNETSignalObject signal)
        {
            telegram = null; scanblock = null; receiveScanblock = null; item = null; signal = null;
            RefreshSymbols();
            object found;
            string name = fullName ?? "";
            if (!byName.TryGetValue(name, out found) && name.EndsWith("]") && name.LastIndexOf('[') > 0)
                byName.TryGetValue(name.Substring(0, name.LastIndexOf('[')), out found);
            signal = found as TCNETSignalObject;
            item = signal != null ? signal.Parent : found as TCNETTransmitScanblockItemObject;
            receiveScanblock = item != null ? item.Parent as TCNETReceiveScanblockObject : found as TCNETReceiveScanblockObject;
            scanblock = receiveScanblock != null ? receiveScanblock.Parent : found as TCNETTransmitScanblockObject;
            telegram = scanblock != null ? scanblock.Parent : found as TCNETTransmitTelegramObject;
        }
    }

    /// <summary>The TCnet symbols of every address file, one TCNETAdapterParams per file name.</summary>
    public class InstanceTCNETAdapterWrapper
    {
        public static InstanceTCNETAdapterWrapper Instance { get; } = new InstanceTCNETAdapterWrapper();

        readonly Dictionary<string, TCNETAdapterParams> files = new Dictionary<string, TCNETAdapterParams>(StringComparer.OrdinalIgnoreCase);

        public TCNETAdapterParams GetAdapterParams(string name)
        {
            TCNETAdapterParams adapter;
            if (!files.TryGetValue(name ?? "", out adapter))
                files[name ?? ""] = adapter = new TCNETAdapterParams(name);
            return adapter;
        }

        /// <summary>After a scan: every file's symbols are indexed again on their next use.</summary>
        public void UpdateTree(bool changed)
        {
            if (!changed)
                return;
            foreach (TCNETAdapterParams adapter in files.Values)
                adapter.Changed = true;
        }
    }

    /// <summary>The map's update time as typed in the TCnet browser: a whole number of milliseconds above 0.</summary>
    public static class TcNetMapHelper
    {
        public static bool IsValidUpdateTimeString(string text)
        {
            int time;
            return int.TryParse((text ?? "").Trim(), out time) && time > 0;
        }
    }

    /// <summary>The client's globals the TCnet browser reads: its connection to the server (ConnectManager).</summary>
    public class GlobalParams
    {
        public static GlobalParams Instance { get; } = new GlobalParams();

        public object ConnectManager => iomjp.Instance?.ServerManager;
    }
}

namespace qualelia
{
    /// <summary>A transmit telegram of a TCnet station: its id and its scan blocks.</summary>
    public class TCNETTransmitTelegramObject
    {
        public TCNETTransmitTelegramObject(string name, int id)
        {
            Name = name ?? "";
            Id = id;
        }

        public string Name { get; }
        public int Id { get; }
        public List<TCNETTransmitScanblockObject> Scanblocks { get; } = new List<TCNETTransmitScanblockObject>();

        public string GetFullSymbolName()
        {
            return Name;
        }
    }

    /// <summary>A transmit scan block of a telegram: its id and the receive scan blocks it feeds (Items).</summary>
    public class TCNETTransmitScanblockObject
    {
        public TCNETTransmitScanblockObject(TCNETTransmitTelegramObject parent, string name, int id)
        {
            Parent = parent;
            Name = name ?? "";
            Id = id;
        }

        public TCNETTransmitTelegramObject Parent { get; }
        public string Name { get; }
        public int Id { get; }
        public List<TCNETReceiveScanblockObject> Items { get; } = new List<TCNETReceiveScanblockObject>();

        public string GetFullSymbolName()
        {
            return Parent == null ? Name : Parent.GetFullSymbolName() + "." + Name;
        }
    }

    /// <summary>An enumeration signal: its value must lie between Minimum and Maximum to be taken.</summary>
    public class TCNETEnumSignalObject : TCNETSignalObject
    {
        public int Value { get; set; }
        public int Minimum { get; set; }
        public int Maximum { get; set; }
    }

    /// <summary>Tag of an array element node: the array signal and the element's index.</summary>
    public class TCNETTreeTextBox
    {
        readonly TCNETSignalObject array;
        readonly int index;

        public TCNETTreeTextBox(TCNETSignalObject array, int index)
        {
            this.array = array;
            this.index = index;
        }

        /// <summary>The element as a signal of its own, named "array[index]" (the symbol file gives no element width, so it keeps the array's address).</summary>
        public TCNETSignalObject GetSignalObject()
        {
            return new TCNETSignalObject
            {
                Parent = array.Parent,
                Name = array.Name + "[" + index + "]",
                DataType = array.DataType,
                StartAddress = array.StartAddress,
                SubAddress = array.SubAddress,
                Comment = array.Comment,
                Supported = array.Supported,
            };
        }
    }
}
