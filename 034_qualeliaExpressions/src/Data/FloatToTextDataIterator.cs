/*
 * Presents a numeric channel iterator as a text iterator by formatting its values with "g10" and a
 * point-decimal format. Besides the inner position it tracks the x where the current text began
 * and the x where the value next changes, so plain moves skip formatting until they reach that
 * change. Constant sources are formatted once at construction and never rescanned.
 */
using qualelia.Expressions.Data;

namespace qualelia.Expressions.Data
{
    ///<summary>
    /// Converts a double to a string.
    /// </summary>
    class FloatToTextDataIterator : ITextChannelDataIterator
    {
        IChannelDataIterator iter;
        /// <summary>
        /// Start x of the current text; stays 0 for constant sources.
        /// </summary>
        long prevX;
        /// <summary>
        /// First x after the current stretch whose value differs; long.MaxValue when none is known.
        /// </summary>
        long nextX;
        double prevVal;
        string text;
        bool bConstant;

        /// <summary>
        /// Creates a text iterator for the given iterator.
        /// </summary>
        /// <param name="iter"></param>
        /// <returns></returns>
        public static ITextChannelDataIterator CreateIterator(IChannelDataIterator iter)
        {
            // if the native iterator is already a text iterator, return it directly.
            if ((iter is ITextChannelDataIterator) && iter.NativeDataType.IsText())
                return iter as ITextChannelDataIterator;

            // A source that implements the text interface but reports a non-text native type still
            // gets wrapped here.
            return new FloatToTextDataIterator(iter);
        }

        protected FloatToTextDataIterator(IChannelDataIterator iter)
        {
            this.iter = iter;
            prevX = 0;
            nextX = long.MaxValue;
            prevVal = double.NaN;
            text = null;
            bConstant = (iter is IConstantChannelDataIterator) && ((IConstantChannelDataIterator)iter).IsConstant;
            if (bConstant)
            {
                prevVal = iter.CurrentDouble;
                text = prevVal.ToString("g10", IoConfiguration.CustomTechnoFormat.NFI_Point);

            }
        }

        #region ITextChannelDataIterator Members

        public string CurrentString
        {
            get { return text; }
        }

        public long CurrentStringX
        {
            get { return prevX; }
        }

        public long NextStringX
        {
            get { return nextX; }
        }

        protected void UpdateCurrentString()
        {
            if (bConstant)
                return;
            if (iter.IsEob())
                return;
            double val = iter.CurrentDouble;
            // prevVal starts as NaN, which equals nothing, so the first call always formats.
            if (val != prevVal)
            {
                string newText = val.ToString("g10", IoConfiguration.CustomTechnoFormat.NFI_Point);
                // Values that format alike, such as two differing only past ten significant
                // digits, leave text, prevVal and prevX unchanged.
                if (text != newText)
                {
                    text = newText;
                    prevVal = val;
                    prevX = CurrentX;
                }
            }
            nextX = long.MaxValue;
            // Scans ahead for the next differing value, then returns the inner iterator to where
            // it was. With xBase 10 and values 1,1,1,2 at x 0 to 30, a call at x 0 sets nextX to
            // 30.
            long restoreX = CurrentX;
            iter.Next();
            while (!iter.IsEob())
            {
                if (iter.CurrentDouble != prevVal)
                {
                    nextX = iter.CurrentX;
                    break;
                }
                iter.Next();
            }
            iter.GotoX(restoreX);
        }

        #endregion
        #region IChannelDataIterator Members

        public int xBase
        {
            get { return iter.xBase; }
        }

        public long CurrentX
        {
            get { return iter.CurrentX; }
        }

        public double CurrentDouble
        {
            get { return iter.CurrentDouble; }
        }

        public bool CurrentBool
        {
            get { return iter.CurrentBool; }
        }

        public DataType NativeDataType
        {
            get { return DataType.Text; }
        }

        public void GotoX(long x)
        {
            // Saved first because UpdateCurrentString overwrites nextX.
            long stretchEnd = nextX;
            iter.GotoX(x);
            UpdateCurrentString();
            // A jump out of the known stretch starts a new record, even when the value is the same.
            if (!bConstant && !iter.IsEob() && (CurrentX < prevX || CurrentX >= stretchEnd))
                prevX = CurrentX;
        }

        public bool IsEob()
        {
            return iter.IsEob();
        }

        public void Next()
        {
            iter.Next();
            // Within the stretch the text cannot change, so the scan runs only on reaching nextX.
            if (iter.CurrentX >= nextX)
                UpdateCurrentString();
        }

        public void NextX(long x)
        {
            // Staying on the current x is a no-op.
            if (x == CurrentX)
                return;
            iter.NextX(x);
            if (iter.CurrentX >= nextX)
                UpdateCurrentString();
        }

        #endregion
    }
}
