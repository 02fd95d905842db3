using System;

namespace qualelia.Expressions.Data
{
    /// <summary>
    /// Text data buffer implementation. This class can store a progression of text values.
    /// NOTE: This file uses linked values. This way a text channel can have an unlimited amount of datapoints and
    ///		  only takes up as much memory as needed to store the text changes. 
    /// </summary>
    public class TextDataBuffer : DataBuffer, IChannelDataInserter
    {
		#region Classes
		/// <summary>
		/// Class to store data in linked mode.
		/// A linked text value remains until the next progression in text value or 
		/// until the end of the measurement / view.
		/// This way text channels don't need a fixed size text array because we need an insane amount of mem
		/// to store them when they are direct in line with the progressing
		/// </summary>
		public class TextValue
		{
			/// <summary>
			/// X time in ticks.
			/// </summary>
			public long X;
			/// <summary>
			/// Text value to be associated with the time in X.
			/// </summary>
			public string Value; 
			/// <summary>
			/// Next linked TextValue
			/// </summary>
			public TextValue Next;
			
			/// <summary>
			/// Constructs a linked text value.
			/// </summary>
			/// <param name="value"></param>
			/// <param name="x"></param>
			public TextValue(string value, long x)
			{
				// Next stays null until a later value is linked after this one.
				Value = value;
				X = x;
			}

			public override string ToString()
			{
				// Shows a date only when X fits a DateTime; the -1 head node and huge values print
				// as raw ticks.
				if (X > System.DateTime.MinValue.Ticks && X < System.DateTime.MaxValue.Ticks)
					return string.Format("Time: {0}\r\nValue: {1}", new DateTime(X), Value ?? "NULL" );
				return string.Format("Time: {0}\r\nValue: {1}", X, Value??"NULL");
			}
		}

		/// <summary>
		/// Iterator class used to iterate over the data in a TextDataBuffer.
		/// </summary>
		public class TextIterator : ITextChannelDataIterator
		{
			private TextDataBuffer buffer;
			private long currentX;
			private TextValue currentNode;

			public TextIterator(TextDataBuffer buffer)
			{
				this.buffer = buffer;
				// Starts at the head node, which holds the text in effect before the first change.
				currentX = buffer.xOffset;
				currentNode = buffer.first;
			}

			#region IChannelDataIterator Members

			/// <summary>
			/// Gets the x interval of the buffer in ticks.
			/// </summary>
			public int xBase { get { return buffer.xBase; } }
			/// <summary>
			/// Gets the current x.
			/// </summary>
			public long CurrentX { get { return currentX; } }
			/// <summary>
			/// Gets the double value at the current x time.
			/// </summary>
			public double CurrentDouble { get { return double.NaN; } }

			/// <summary>
			/// Gets the boolean value at the current x time.
			/// </summary>
			public bool CurrentBool { get { return false; } }

			#endregion
			#region ITextChannelDataIterator Members

			/// <summary>
			/// Gets the text value at the current x time.
			/// </summary>
			public string CurrentString { get { return currentNode != null ? currentNode.Value : null; } }
			/// <summary>
			/// Gets the x time where the current value starts.
			/// </summary>
			public long CurrentStringX { get { return (currentNode != null ? currentNode.X : 0); } }
			/// <summary>
			/// Gets the x time where the next value starts.
			/// </summary>
			public long NextStringX { get { return (currentNode != null && currentNode.Next != null ? currentNode.Next.X : long.MaxValue); } }

			/// <summary>
			/// Moves the iterator to the given x time.
			/// </summary>
			/// <param name="x"></param>
			public void GotoX(long x)
			{
				currentNode = buffer.first;
				// Walks from the head to the last node starting at or before x, so cost grows with
				// the number of changes before x.
				while (currentNode.Next != null && currentNode.Next.X <= x)
					currentNode = currentNode.Next;
				currentX = x;
			}

			/// <summary>
			/// Moves the iterator to the next x time in the buffer.
			/// </summary>
			/// <param name="x"></param>
			public void NextX(long x)
			{
				// Only moves forward; an x before the current node keeps the current text.
				while (currentNode.Next != null && currentNode.Next.X <= x)
					currentNode = currentNode.Next;
				currentX = x;
			}

			/// <summary>
			/// Moves the iterator to the next x time in the buffer.
			/// </summary>
			public void Next()
			{
				// Jumps to the next text change instead of one xBase step. After the last change
				// it moves to the end of the range.
				if (currentNode.Next != null)
				{
					currentNode = currentNode.Next;
					currentX = currentNode.X;
				}
				else
					currentX = buffer.LastX;
			}
			/// <summary>
			/// Returns true if the iterator has gone beyond the end of the buffer.
			/// </summary>
			/// <returns></returns>
			public bool IsEob()
			{
				// End of buffer is the range end, not the last change.
				return currentX >= buffer.lastX;
			}
			#endregion
			#region IChannelDataIterator Members

			/// <summary>
			/// Gets the type of the buffered data.
			/// </summary>
			public DataType NativeDataType
			{
				get { return DataType.Text; }
			}

			#endregion

			public TextValue CurrentTextValue
			{
				get { return currentNode; }
			}
		}
		#endregion Classes

		#region Variables
		/// <summary>
		/// Head of the list; its X is -1 at first, so it is valid for any x.
		/// </summary>
		protected TextValue first;
        protected TextValue last;
		protected long lastX;
		#endregion Variables

		#region Constructors

		/// <summary>
        /// Constructs a new text buffer with the given ID and x interval.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="xBase"></param>
        public TextDataBuffer(string id, int xBase)
            : base(id, xBase)
        {
            // Empty-text head at x -1, so a lookup always has a node and a first Add of "" is not
            // stored.
            first = new TextValue("", -1);
            last = first;
		}
		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Initializes the buffer for the given timerange.
		/// </summary>
		/// <param name="range"></param>
		public override void Initialize(TimeRange range)
        {
            // Keeps only the last value from the previous run as the new head, carrying it into
            // this run. The list may not grow without limit across runs.
            first = last;
			// Text length is not counted in samples; the range end fixes LastX.
			lastX = range.End;
            base.Initialize(range);
        }

        public override long LastX
        {
            get
            {
                return lastX;
            }
        }

		/// <summary>
		/// Returns false
		/// </summary>
        public override bool Digital { get { return false; } }
        public override bool IsText { get { return true; } }


		/// <summary>
        /// Creates an iterator that can be used to read the data in the given time range.
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        public override IChannelDataIterator CreateIterator(TimeRange range)
        {
            return new TextIterator(this);
        }

        /// <summary>
        /// Creates an inserter used to write data into the buffer.
        /// </summary>
        /// <returns></returns>
        public override IChannelDataInserter CreateInserter()
        {
            return this;
        }

        public override TimeRange AvailableTime
        {
            get
            {
                return new TimeRange(xOffset, lastX);
            }
        }

		#endregion

		#region IChannelDataInserter Implementations

		public long NextX
        {
            get
            {
                // Sample times follow nextIndex even though only changes are stored. The product
                // is int and is not widened before multiplying.
                return xOffset + nextIndex * _xBase;
            }
        }


        /// <summary>
        /// Writes the value into the buffer at the next x time.
        /// </summary>
        /// <param name="val"></param>
        public void Add(double val)
        {
            // Uses current culture formatting, unlike FloatToTextDataIterator.
            Add(val.ToString(), -1L);
        }

        /// <summary>
        /// Writes the value into the buffer at the next x time.
        /// </summary>
        /// <param name="val"></param>
        public void Add(bool val)
        {
            Add(val ? "1" : "0", -1L);
        }

        /// <summary>
        /// Stores a text value on the specified time
		/// If no time is provided, the next x time is used.
        /// </summary>
        /// <param name="value">the value</param>
        /// <param name="x">the time</param>
        public void Add(string value, long x = -1)
        {
            if (value != null)
            {
                TextValue newNode = null;
				// With no x, a value is stored only when it differs from the last one, so repeats
				// cost no memory.
				if (x < 0) //so no x value is given
                {
					//  don't save if nothing new
                    if(last.Value != value)
                        newNode = new TextValue(value, NextX);
                }
                else if (x > last.X ) //the given x is larger than the previous x in the buffer.                   
					newNode = new TextValue(value, x);
				
				if (newNode != null)
                {
                    last.Next = newNode;
                    last = newNode;
                }
            }
            // The position moves even for null or dropped values, so NextX stays in step with the
            // sample count.
            ++nextIndex;
        }

        public void Add(string value, int count)
        {
            Add(value, -1L); 
            // Counts as count samples; e.g. count 3 moves nextIndex 1 in Add and 2 here. Count 0
            // moves it back by one.
            nextIndex += count - 1;
        }

        // for diagnose
        public override double DiagValue { get { return double.NaN; } }
        public string DiagValueText { get { return last != null ? last.Value : null; } }

		#endregion IChannelDataInserter Implementations
	}
}
