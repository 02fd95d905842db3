/*
 * Serializable request result made of a countdown, status flags, a status text and a tree of
 * nodes, where each node holds display text, an image index and its child nodes in an untyped
 * list.
 */
using System;
using System.Collections;

namespace qualelia
{
    [Serializable]
    public class CSDCRequestInfo
    {
        [Serializable]
        public class SDCNode
        {
            public string Text;
            public int ImageIndex;
            public ArrayList Children;

            public SDCNode(string text, int imageIndex)
            {
                Text = text;
                ImageIndex = imageIndex;
                Children = new ArrayList(4);
            }
        }

        public int SecondsRemaining;
        public bool AllOk;
        public bool GlobalError;
        public bool AutoDisable;
        public string Status;
        public ArrayList Nodes;

        public CSDCRequestInfo()
        {
            // Status starts empty rather than null and Nodes starts as an empty list, so readers
            // need no null check for either.
            Status = "";
            Nodes = new ArrayList(2);
        }
    }
}
