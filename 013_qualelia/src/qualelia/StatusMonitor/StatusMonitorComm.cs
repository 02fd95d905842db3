/*
 * Declares the status-monitor vocabulary: a flags enum of single-bit values with a preset
 * combination, enums for processing step, message category, connection status and server
 * connection mode, and two internal interfaces, one for switching links on, off or out of view and
 * one for a unit of work that can be run, cancelled and exited. Every member is a declaration,
 * with no behaviour of its own.
 */
using System;
using System.ComponentModel;

namespace qualelia.StatusMonitor
{
    [Flags]
    public enum StatusFlags
    {
        /// <summary>
        /// Default combines four bits, 64 + 128 + 131072 + 262144 = 393408; no members are declared
        /// for bits 5, 13, 15 and 16.
        /// </summary>
        Default = Bit6 | Bit7 | Bit17 | Bit18,
        None = 0,
        Bit0 = 1,
        Bit1 = 2,
        Bit2 = 4,
        Bit3 = 8,
        Bit4 = 16,
        Bit6 = 64,
        Bit7 = 128,
        Bit8 = 256,
        Bit9 = 512,
        Bit10 = 1024,
        Bit11 = 2048,
        Bit12 = 4096,
        Bit14 = 16384,
        Bit17 = 131072,
        Bit18 = 262144,
        Bit19 = 524288,
        Bit20 = 1048576
    }

    internal enum ProcessingStep
    {
        Idle = 0,
        Starting = 1,
        Running = 2,
        Stopping = 3,
        Stopped = 4
    }

    public enum MessageCategory
    {
        None = 0,
        Info = 1,
        Warning = 2,
        Server = 10,
        Acquisition = 11,
        Storage = 12,
        License = 13,
        Network = 14,
        Application = 15
    }

    internal interface ThreadComm
    {
        void DisableLinks();
        void EnableLinks();
        void SetLinksVisible(bool visible);
        void SetLinksEnabled(bool enabled);
    }

    internal interface Thread
    {
        void DoWork();
        void Cancel();
        void Exit();
    }

    public enum ConnectionStatus
    {
        /// <summary>
        /// Unknown sits below Disconnected, so an unassigned ConnectionStatus field, which defaults
        /// to zero, reads as Disconnected rather than Unknown.
        /// </summary>
        Unknown = -1,
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Reconnecting = 3,
        Disconnecting = 4,
        Failed = 5
    }

    public enum ServerConnectionMode
    {
        Local = 0,
        Colocated = 1,
        Remote = 2
    }

}
