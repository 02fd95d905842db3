/*
 * Presents one element of a shared SignalId array as a grid row. BitNr picks the element, and Id
 * reads or writes it directly. Signal converts it to and from display text, so editing a row
 * changes the array the caller passed in.
 */
using System;
using qualelia.Processing;
using qualelia.Utility;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using Crownwood.DotNetMagic.Controls;

namespace qualelia.Client.Utility.Controls.Grid
{
    /// <summary>
    /// Signal entry within the BitSourceSignalsForm grid control.
    /// </summary>
    class BitSourceSignal
    {
        SignalId[] ids;

        public BitSourceSignal(SignalId[] ids, int bitNr)
        {
            this.ids = ids;
            BitNr = bitNr;
        }

        public int BitNr { get; set; }

        public SignalId Id
        {
            get { return ids[BitNr]; }
            set { ids[BitNr] = value; }
        }
        public string Signal
        {
            get
            {
                SignalId id = ids[BitNr];
                if (id == SignalId.Unassigned)
                    return "";
                CanReadSignal cr = IOManagerSession.Instance.Config.FindCanReadSignal(id);
                if (cr != null)
                    return string.Format("{0}: {1}", cr.ParentName, cr.Name);
                return id.ToString();
            }
            set
            {
                string toParse = value;
                // Text up to and including the "]" of a "]:" pair is kept for parsing. For
                // example, "A]: B" gives pos 1 and parses "A]". A value without that pair, or one
                // that starts with it, is parsed whole, and a failed parse stores Unassigned.
                int pos = value.IndexOf("]:");
                if (pos > 0)  // found
                    toParse = value.Substring(0, pos + 1);  // we should find only the "[xx-nn]"

                bool b;
                ids[BitNr] = SignalId.Parse(toParse, out b);
                if (!b)
                    ids[BitNr] = SignalId.Unassigned;
            }
        }
    }
}
