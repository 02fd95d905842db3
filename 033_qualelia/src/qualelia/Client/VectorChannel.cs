/*
 * Presents a group of signals as one channel of data type 3. Its ID string is built once from the
 * group name, while the name is read live from the group. Unit, digital flag and timebase come
 * from the group's first signal, with fixed fallbacks for an empty group. HasSameSignals tells
 * whether another group holds the same signals in the same order.
 */
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.DataTreeView;
using qualelia.HD.Client;
using qualelia.HD.Client.VectorData;
using qualelia.Client.Commanding;
using System;
using qualelia.IoConfiguration;
using qualelia.Shared.Gui.Helpers;
using cytaRio.Shared.Gui.Data;
using qualelia.Utility;
using qualelia.Properties;

namespace qualelia.Client
{
    #region VectorChannel class
    internal class VectorChannel : IChannel
    {
        public CGroup VectorGroup;
        private string m_idString;

        /// <summary>
        /// The ID string is fixed here, so renaming the group later changes Name but not IdString.
        /// </summary>
        public VectorChannel(CGroup vector)
        {
            VectorGroup = vector;
            m_idString = PdaId.CreateVectorId(vector.Name);
        }

        public string IdString
        {
            get { return m_idString; }
        }

        public string Name
        {
            get { return VectorGroup.Name; }
        }

        public string Unit
        {
            get
            {
                if (VectorGroup.Signals.Length == 0)
                    return "";
                return VectorGroup.Signals[0].Unit;
            }
        }

        public bool Digital
        {
            get
            {
                if (VectorGroup.Signals.Length == 0)
                    return false;
                return VectorGroup.Signals[0].Digital;
            }
        }

        public bool IsText
        {
            get { return false; }
        }

        public int ImageIndex
        {
            get { return 112; }
        }

        public int Timebase
        {
            get
            {
                // An empty group falls back to 100 ms, which is 1,000,000 ticks of 100 ns each.
                if (VectorGroup.Signals.Length == 0)
                    return (int)TimeSpan.FromMilliseconds(100).Ticks;
                return VectorGroup.Signals[0].Timebase;
            }

        }

        /// <summary>
        /// Same as Timebase but returned as a long, with the same 100 ms fallback.
        /// </summary>
        public long TimebaseL
        {
            get
            {
                if (VectorGroup.Signals.Length == 0)
                    return TimeSpan.FromMilliseconds(100).Ticks;
                long value = VectorGroup.Signals[0].Timebase;
                return value;
            }
        }

        public string Comment1
        {
            get { return ""; }
        }

        public string Comment2
        {
            get { return ""; }
        }

        public int DataType
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Signals are compared by Id at each position, so order matters: groups [a, b] and [b, a]
        /// are not the same.
        /// </summary>
        public bool HasSameSignals(CGroup vector)
        {
            if (VectorGroup.Signals.Length != vector.Signals.Length)
                return false;
            for (int i = 0; i < VectorGroup.Signals.Length; i++)
                if (VectorGroup.Signals[i].Id != vector.Signals[i].Id)
                    return false;
            return true;
        }
    }
    #endregion	// VectorChannel class
}
