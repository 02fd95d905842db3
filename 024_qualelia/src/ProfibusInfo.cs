using System;
using System.Collections;

namespace qualelia
{
    /// <summary>One node of the Profibus validation tree (bus, slave, module ...) and its children.</summary>
    [Serializable]
    public class ProfibusNode
    {
        public string Text = string.Empty;
        public int ImageIndex;
        public ArrayList Nodes = new ArrayList();
    }

    /// <summary>
    /// What the Profibus validation dialog shows while the server checks the bus configuration:
    /// the node tree and the seconds left before it continues.
    /// </summary>
    [Serializable]
    public class ProfibusInfo
    {
        /// <summary>1: the board runs as qualeliaBM-DP, otherwise as qualeliaCOM-L2B.</summary>
        public int Mode;
        /// <summary>Seconds the dialog counts down when it starts.</summary>
        public int S7Timeout = 10;
        public int SecondsRemaining;
        public bool GlobalError;
        public ArrayList Nodes = new ArrayList();
    }
}
