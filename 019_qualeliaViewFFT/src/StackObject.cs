/*
 * Item placed in a stack layer at a horizontal pixel position; items are ordered by X alone, so
 * two items at the same X compare as equal.
 */
using System;


namespace qualelia.View.FFT
{
    public class StackObject : IComparable<StackObject>
    {

        /// <summary>
        /// in pixel
        /// </summary>
        public Double X;
        public StackLayer StackLayer;

        public StackObject(double x, StackLayer stackLayer)
        {
            this.X = x;
            this.StackLayer = stackLayer;
        }
        public int CompareTo(StackObject otherStackObject)
        {
            // Double.CompareTo sorts NaN before every number.
            return this.X.CompareTo(otherStackObject.X);
        }
    }
}
