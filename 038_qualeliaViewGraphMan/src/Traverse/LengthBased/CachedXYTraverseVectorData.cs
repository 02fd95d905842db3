using qualelia.Client.Data;
using qualelia.HD.Client.Data.Vector;
using qualelia.View.GraphMan.Traverse.TimeBased;

namespace qualelia.View.GraphMan.Traverse.LengthBased
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    /// <summary>
    /// Class to cache data belonging to one xy point.
    /// </summary>
    internal class CachedXYTraverseVectorData : CachedXYData
    {
        public CachedXYTraverseVectorData(int dimension)
        {
            // At least one zone cache always exists, so Dimension is never zero.
            if (dimension < 1)
                dimension = 1;
            ZonesData = new CachedXYData[dimension];
            for (int i = 0; i < ZonesData.Length; i++)
                ZonesData[i] = new CachedXYData();
        }

        public CachedXYData[] ZonesData { get; }

        public int Dimension => ZonesData.Length;

        /// <summary>
        /// Creates a xy iterator for the zone with the index dimIndex
        /// </summary>
        public override IXYDataIterator CreateIterator(double xBegin, double xEnd, int dimIndex)
        {
            // An out-of-range zone index gives no iterator instead of throwing. Each zone cache
            // holds a single series, so it is read with index 0.
            if (dimIndex < 0 || dimIndex >= ZonesData.Length)
                return null;
            return ZonesData[dimIndex]?.CreateIterator(xBegin, xEnd, 0);
        }

        /// <summary>
        /// Updates all the data zones with the new data
        /// </summary>
        /// <param name="range">the x range of the data</param>
        /// <param name="xData">the data</param>
        /// <param name="channel">channel for multicolor</param>
        public override void UpdateData(TimeRange range, IChannelData xData, ChannelRef channel)
        {
            //note that we do not call UpdateData on the children this data does not have to be cached
            this.beginTime = range.Begin;
            // Only the time bounds are kept here; the zone caches are not refilled in this call.
            this.endTime = range.End;
        }

        public override void Clear()
        {
            foreach (CachedXYData pair in ZonesData)
                pair.Clear();

            base.Clear();
        }
    }
}
