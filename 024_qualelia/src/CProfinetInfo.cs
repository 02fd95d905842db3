using System;
using System.Collections.Generic;

namespace qualelia
{
    [Serializable]
    public class CProfinetInfo
    {
        [Serializable]
        public class ProfinetNode
        {
            public String Text;
            /// <summary>
            /// o	0 = Unknown
            /// o	1 = Device_OK
            /// o	2 = Device_Error
            /// o	3 = CPU_On
            /// o	4 = Device_Deactivated
            /// o	5 = Group_OK
            /// o	6 = Group_Error
            /// o	7 = Group_Error_CS
            /// o	8 = Module_OK
            /// o	9 = Module_Error
            /// o	10 = Port_ID_OK
            /// o	11 = Port_ID_Error
            /// o	12 = Submodule_OK
            /// o	13 = Submodule_Error
            /// o	14 = Subslot
            /// o	15 = Memory
            /// o	16 = Info_Group
            /// o	17 = CFG_Unknown
            /// o	18 = CFG_Ok
            /// o	19 = CFG_IncorrectMissing
            /// o	20 = System
            /// o	21 = Device
            /// o	22 = AR
            /// o	23 = PPM
            /// o	24 = CPM
            /// o	25 = AlarmCR
            /// o	26 = MCR
            /// o	27 = RtClass1UDP
            /// o	28 = EtherIp
            /// o	29 = PROFINET
            /// o	30 = AlarmNotification
            /// o	31 = Submodule
            /// o	32 = ARSet
            /// </summary>
            public int ImageIndex;
            public List<ProfinetNode> Nodes;
            public ProfinetNode(string text, int imageIndex)
            {
                Text = text;
                ImageIndex = imageIndex;
                Nodes = new List<ProfinetNode>();
            }
        }

        public int SecondsRemaining;
        public bool AllOk;
        public bool AutoDisable;
        public List<ProfinetNode> Nodes;
        /// <summary>
        /// The root list is created with room for one node, and each ProfinetNode may hold child
        /// nodes.
        /// </summary>
        public CProfinetInfo()
        {
            Nodes = new List<ProfinetNode>(1);
        }
    }
}
