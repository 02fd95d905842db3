using System;

namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// Implementation of resizable ringbuffer with fixed size, up to a maximum size defined in constructor.
	/// we cannot use resizelist because it has an overallocation of double size every time new space is needed
	/// so it gets fairly large for 30s calculations and hence slow when extending internal array every once in a while
	/// </summary>
	public class ResizableRingBuffer<T> : RingBuffer<T>
	{
		protected int initialSize;
		
		public ResizableRingBuffer(int initialSize) : base(initialSize)
		{
			this.initialSize = initialSize;
		}

		public override void Reset()
		{
			base.Reset();
			if (values.Length != initialSize) // optimization
			{
				values = new T[initialSize]; // resize to initial size (or zero)
			}
		}

		/// <summary>
		/// Rotates the contents so the oldest is at slot 0, leaving the new free space after the
		/// filled part.
		/// </summary>
		public void IncreaseSize(int amount)
		{
			if (amount <= 0)
			{
				return; // optimization
			}
			T[] oldvalues = values;
			values = new T[values.Length + amount];
			if (oldestPosition >= 0) // only restructure if not empty
			{
				int s1 = oldestPosition;
				int s2 = oldvalues.Length - oldestPosition;
				Array.Copy(oldvalues, oldestPosition, values, 0, s2);
				Array.Copy(oldvalues, 0, values, s2, s1);
				// Relies on highestIndexFilled marking the last filled slot after the rotation.
				nextToAddPosition = highestIndexFilled + 1;
				oldestPosition = 0;
			}
		}

		public void DecreaseSize(int amount)
		{
			if (amount <= 0)
			{
				return; // optimization
			}
			// Capacity never drops below 1.
			int newsize = Math.Max(1, values.Length - amount);
			if (newsize == values.Length)
			{
				return; // optimization
			}
			T[] oldvalues = values;
			values = new T[newsize];
			if (oldestPosition >= 0)
			{
				int s1 = oldestPosition;
				int s2 = highestIndexFilled + 1 - oldestPosition;
				// Keeps the newest elements; e.g. capacity 5, oldest 2, new size 3 keeps old slots
				// 4, 0 and 1.
				int keep1 = Math.Min(s1, newsize);
				int keep2 = Math.Min(Math.Max(0, newsize - keep1), s2);
				int ignore1 = s2 - keep2;
				int ignore2 = s1 - keep1;

				if (keep2 > 0)
				{
					Array.Copy(oldvalues, oldestPosition + ignore1, values, 0, keep2);
				}
				if (keep1 > 0)
				{
					Array.Copy(oldvalues, ignore2, values, keep2, keep1);
				}
				highestIndexFilled = Math.Min( highestIndexFilled, values.Length - 1 );
				nextToAddPosition = (highestIndexFilled  < values.Length - 1 ) ? highestIndexFilled + 1 : 0;
				oldestPosition = 0;
			}
		}

		public void ChangeSizeWithFactor( double factor)
		{
			if (factor <= 0)
			{
				return;
			}
			// Rounded scaling; e.g. 10 slots with factor 1.26 give 13.
			int newsize = Math.Max(1, (int)Math.Round(values.Length * factor));
			if (newsize > values.Length)
			{
				IncreaseSize(newsize - values.Length);
			}
			if( newsize < values.Length)
			{
				DecreaseSize( values.Length - newsize);
			}
		}
	}
}
