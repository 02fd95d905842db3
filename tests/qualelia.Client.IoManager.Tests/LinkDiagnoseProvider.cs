using System;
using System.Collections.Generic;

namespace qualelia.Client.IoManager.Tests
{
    // The server's diagnose provider as the link pages use it: card memory by offset, the requests set last,
    // the commands answered at once.
    internal class LinkDiagnoseProvider : IDiagnoseProvider3
    {
        public readonly Dictionary<int, byte[]> Memory = new Dictionary<int, byte[]>();
        public readonly List<Tuple<int, int, byte[]>> Writes = new List<Tuple<int, int, byte[]>>();
        public readonly List<Tuple<DiagCommandType, object>> Commands = new List<Tuple<DiagCommandType, object>>();
        public Func<DiagCommandType, object, object> Answer = (c, a) => null;
        public DiagnoseRequest[] Requests;
        public int RequestId;

        public byte[] ReadMemory(int id, int offset, int size)
        {
            // The result is zero-filled at the requested size, and stored bytes are copied over it
            // up to the shorter length. For example, two stored bytes read with size 4 give {b0,
            // b1, 0, 0}. An offset with no entry reads as all zeros. The id is ignored.
            byte[] result = new byte[size];
            byte[] data;
            if (Memory.TryGetValue(offset, out data))
                Array.Copy(data, result, Math.Min(size, data.Length));
            return result;
        }

        /// <summary>
        /// Writes are only recorded, so a later ReadMemory does not see them.
        /// </summary>
        public void WriteMemory(int id, int offset, byte[] data) => Writes.Add(Tuple.Create(id, offset, data));
        public string GetLastDriverError() => string.Empty;
        public void ResetProcessor(int id) { }
        public int UpdateTime { get; set; }
        public void ClearRequests() => Requests = null;

        public int SetRequests(DiagnoseRequest[] requests, int updateTime)
        {
            Requests = requests;
            // Each call returns the next id, starting at 1. Tests pass RequestId back with their
            // replies as the id of the last request set.
            return ++RequestId;
        }

        public void Advise(IDiagnoseEventHandler eventHandler) { }
        public void Unadvise(IDiagnoseEventHandler eventHandler) { }

        public bool DoCommand(DiagCommandType command, object commandArgs)
        {
            Commands.Add(Tuple.Create(command, commandArgs));
            return true;
        }

        public object DoCommandEx(DiagCommandType command, object commandArgs)
        {
            Commands.Add(Tuple.Create(command, commandArgs));
            // Unless a test replaces Answer, this returns null.
            return Answer(command, commandArgs);
        }
    }

    // the server's provider whose memory reads fail
    internal class NoMemoryProvider : LinkDiagnoseProvider, IDiagnoseProvider3
    {
        /// <summary>
        /// This hides the base method. Listing IDiagnoseProvider3 again on this class is what
        /// routes interface calls here; calls through a LinkDiagnoseProvider reference still reach
        /// the base read.
        /// </summary>
        public new byte[] ReadMemory(int id, int offset, int size) => null;
    }
}
