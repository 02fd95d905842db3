/*
 * Provides a channel with no stored samples. It reports the name it was built with as its Id,
 * claims the time range from 0 to Int64.MaxValue, describes itself as real, non-digital, non-text
 * data and offers no inserter. Its one iterator, handed out by every CreateIterator call, reads
 * 0.0 and false at any position, steps by the channel's current xBase and never reaches end of
 * buffer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia.Expressions.Data
{
    public class PlaceholderChannelData : IChannelData, IChannelDiagnose
    {
        private string nameToVisualize;
        private int timebase;

        private PlaceholderDummyIterator iterator;

        public PlaceholderChannelData(string nameToVisualize)
        {
            this.timebase = (int)1e9f;
            this.nameToVisualize = nameToVisualize;
            this.iterator = new PlaceholderDummyIterator(this);
        }

        #region IChannelData Members

        public string Id
        {
            get
            {
                return nameToVisualize;
            }
            // The setter discards its value, so Id always stays the name given to the constructor.
            set { }
        }

        public int xBase
        {
            get
            {
                return timebase;
            }
            set
            {
                this.timebase = value;
            }
        }

        public bool Digital
        {
            get
            {
                return false;
            }
        }

        public bool IsText
        {
            get
            {
                return false;
            }
        }



        public TimeRange AvailableTime
        {
            get { return new TimeRange(0, Int64.MaxValue); }
        }

        /// <summary>
        /// The range is ignored and the same iterator is returned each time, so all callers share
        /// one position: a GotoX by one caller moves it for the others.
        /// </summary>
        public IChannelDataIterator CreateIterator(TimeRange range)
        {
            return iterator;
        }

        public IChannelDataInserter CreateInserter()
        {
            return null;
        }

        #endregion

        public bool Diagnose(TreeNodeCollection Nodes, List<string> idHistory)
        {
            return true;
        }


    }

    /// <summary>
    /// Reads xBase from the owning channel on each access, so changing the channel's xBase after
    /// creation changes how far Next steps.
    /// </summary>
    internal class PlaceholderDummyIterator : IChannelDataIterator
    {
        private PlaceholderChannelData buffer;
        private Int64 currentX;

        public PlaceholderDummyIterator(PlaceholderChannelData buffer)
        {
            this.buffer = buffer;
            this.currentX = 0;
        }

        #region IChannelDataIterator Members

        public int xBase
        {
            get { return buffer.xBase; }
        }

        public long CurrentX
        {
            get { return currentX; }
        }

        public double CurrentDouble
        {
            get { return 0.0; }
        }

        public bool CurrentBool
        {
            get { return false; }
        }

        public void GotoX(long x)
        {
            currentX = x;
        }

        public void NextX(long x)
        {
            currentX = x;
        }

        public void Next()
        {
            // Moves one xBase per call: starting from 0 with the constructor's 1e9 timebase, two
            // calls give 2e9.
            currentX += buffer.xBase;
        }

        /// <summary>
        /// Never reports end of buffer, so callers must bound their loops by position.
        /// </summary>
        public bool IsEob()
        {
            return false;
        }

        public DataType NativeDataType
        {
            get { return DataType.Real; }
        }

        #endregion
    }
}
