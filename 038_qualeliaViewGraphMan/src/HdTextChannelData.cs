/*
 * Exposes a text channel whose values are read from a shared iterator set through Update. With no
 * iterator, reads return null and names return empty strings. GetValue moves that iterator to the
 * timestamp and reads its string value. Read wraps the same iterator in an HdTextIterator, so both
 * share its position.
 */
using qualelia.HD.Client.Interfaces;
using qualelia.Client.Data;


namespace qualelia.View.GraphMan
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    class HdTextChannelData: IHdChannelData, ITextChannelData
    {
        private IHdIterator iterator;
       
        public HdTextChannelData()
        {
            this.iterator = null;
        }

        public IHdIterator HdIterator { get { return iterator; } }

        public void Update(IHdIterator newIterator)
        {
            iterator = newIterator; 
        }


        #region IChannelData Members

        public string Name
        {
            get { return iterator?.Details != null ? iterator.Details.Name : string.Empty;}
        }

        public string Comment1
        {
            get { return iterator?.Details != null ? iterator.Details.Comment1 : string.Empty; }
        }

        public string Comment2
        {
            get { return iterator?.Details != null ? iterator.Details.Comment2 : string.Empty; }
        }

        #endregion

        #region ITextChannelData Members

        public ITextChannelDataIterator Read(TimeRange requestedRange)
        {
            HdTextIterator newIt = null;

            // The range is not intersected with any available span; HdTextIterator starts at its
            // Begin.
            if (iterator != null)
                newIt = new HdTextIterator(iterator, requestedRange);
            return newIt;
        }

        public string GetValue(long timestamp)
        {
            if (iterator == null)
                return null;

            iterator.GotoX(timestamp);
            return iterator.Y.StringValue;
        }

        #endregion

    }
}
