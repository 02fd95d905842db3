/*
 * Stands in for a channel when only its shape matters. xBase, Digital and IsText come from the
 * constructor, and Id always reads "Dummy". Every data access member (AvailableTime,
 * CreateIterator, CreateInserter) throws InvalidOperationException. So an instance can answer type
 * and sample-spacing questions but can never supply or receive samples.
 */
using System;

using qualelia.Expressions.Data;


namespace qualelia.Expressions
{
    internal class DummyChannelData : IChannelData
    {
        int xbase;
        bool dig;
        bool bText;
        public string Id
        {
            get
            {
                return "Dummy";
            }
            // Assignments are ignored, so Id stays "Dummy" for every instance.
            set
            {
            }
        }

        public int xBase
        {
            get
            {
                return xbase;
            }
            // Only xBase can change after construction; Digital and IsText stay as the constructor
            // set them.
            set
            {
                xbase = value;
            }
        }

        public bool Digital
        {
            get
            {
                return dig;
            }
        }
        public bool IsText
        {
            get
            {
                return bText;
            }
        }
        public DummyChannelData(int xbase, bool dig, bool bText)
        {
            this.xbase = xbase;
            this.dig = dig;
            this.bText = bText;
        }
        #region IChannelData Members


        public TimeRange AvailableTime
        {
            get
            {
                throw new InvalidOperationException("Not expected");
            }
        }

        public IChannelDataIterator CreateIterator(TimeRange range)
        {
            throw new InvalidOperationException("Not expected");
        }

        public IChannelDataInserter CreateInserter()
        {
            throw new InvalidOperationException("Not expected");
        }

        #endregion
    }
}
