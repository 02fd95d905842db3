/*
 * Holds one watched channel's display text and its place in an ordered, sectioned list.
 * UpdateValue reads the channel at its provider's advance time, formats text or a number with its
 * unit, and reports whether the text changed; prevVal lets an unchanged number return early
 * without reformatting. FullOrder folds section order and item order into one sort key for
 * CompareTo. WatchSection is the named, collapsible, ordered group items belong to.
 */
using System;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.Utility;
using System.Windows.Forms;

namespace qualelia.View.Standard.WatchWindow
{
    [System.Reflection.Obfuscation]
    class WatchItem : IComparable<WatchItem>
    {
        public string Id
        {
            get { return id; }
            // A null value is stored as UnassignedId, so the setter never leaves Id null.
            set { id = value ?? UnassignedId; }
        }

        public bool HasValidId
        {
            // False for null, empty or the UnassignedId marker.
            get{ return !String.IsNullOrEmpty(id) && id != UnassignedId; }
        }
        
        public string Value
        {
            get { return val; }           
        }

        public string SectionName
        {
            // Empty when the item has no section or the section name is null.
            get { return section?.Name ?? string.Empty; } 
        }

        public WatchSection Section
        {
            get { return section; }
            set { section = value; }
        }

        public IChannelInfo2 Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        /// <summary>
        /// advanceInfos is indexed by channel.ProviderId, so it needs an entry for that provider
        /// id.
        /// </summary>
        public bool UpdateValue(AdvanceInfo[] advanceInfos)
        {
            string newVal = String.Empty;
            if (channel != null && channel.Valid)
            {
                long advanceTime = advanceInfos[channel.ProviderId].AdvanceTime;
                var ci = channel as ITextChannelInfo3;
                // Text channels skip the prevVal cache and rely only on the string comparison
                // below.
                if (ci != null && ci.IsTextChannel)
                {
                    ITextChannelData data = ci.GetTextData();
                    if (data != null)
                        newVal = data.GetValue(advanceTime) ?? string.Empty;
                }
                else
                {
                    IChannelData data = channel.Data;
                    if (data != null)
                    {
                        double d = data.GetDouble(advanceTime);
                        if(!Double.IsNaN(d))
                        {
                            // Exact equality; the early return leaves val untouched.
                            if (d == prevVal)
                                return false;
                            prevVal = d;
                            // "g10" keeps up to ten significant digits, e.g. 3.14159265358979
                            // becomes "3.141592654", then " V" if the unit is "V".
                            newVal =  d.ToString("g10");                  
                            if (!String.IsNullOrEmpty(channel.Channel.Unit))
                                newVal += " " + channel.Channel.Unit;
                        }
                    }
                }
            }
            else
                prevVal = Double.NaN;
            // Any empty result (invalid channel, no data, NaN, empty text) clears the cache so the
            // next valid number is formatted even if equal to the last one.
            if (newVal.Length == 0)
                prevVal = Double.NaN;
            
            if (newVal == val)
                return false;
            val = newVal;
            return true;
        }      

        public WatchItem() : this(UnassignedId)
        {
        }

        public WatchItem(string id)
        {
            this.id = id;
            this.val = string.Empty;
            // NaN never equals any double, so the first numeric read is always formatted.
            this.prevVal = double.NaN;
        }

         #region IComparable<WatchItem> Members

        public int CompareTo(WatchItem other)
        {
            return FullOrder - other.FullOrder;
        }

        public int FullOrder
        {
            // Section Order 2 and item Order 5 give (2+1)*1000000+5 = 3000005; without a section
            // it is 5, and the +1 puts even section 0 after unsectioned items whose Order is below
            // SectionFactor.
            get { return section != null ? ((section.Order + 1) * SectionFactor + Order) : Order; }
        }     

        #endregion  
      
        private string id;
        private string val;
        private WatchSection section;
        private IChannelInfo2 channel;
        public int Order;
        public const string UnassignedId = "~unassigned~";
        public const int SectionFactor = 1000000;
        private double prevVal; //for optimization: don't update value if no change
    }

    /// <summary>
    /// ToString returns Name, which is what the add-to-section combo box displays.
    /// </summary>
    class WatchSection
    {
        public string Name;
        public bool Collapsed;
        public int Order;

        public override string ToString()
        {
            return Name;
        }

        public WatchSection(string name)
        {
            this.Name = name;
        }
    }
}
