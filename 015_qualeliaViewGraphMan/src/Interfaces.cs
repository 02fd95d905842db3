using System;
using System.Collections.Generic;
using qualelia.Client.View;

namespace qualelia.View.GraphMan
{
	/// <summary>X scales (ScaleTime, SegmentedScaleTime, SegmentedScaleLength): first and last tick shown and the last position reached.</summary>
	public interface IXScale
	{
		long XTicks { get; }
		long YTicks { get; }
		long LastPosition { get; }
	}

	/// <summary>The zoom button bars beside the X axis.</summary>
	public interface IXAxisZoomButtons
	{
		void EnterKeyPressed();
	}

	/// <summary>Maps x values of a channel to pixels; the segment limits bound text placement.</summary>
	public interface IChannelPainterXScaler
	{
		int PixelRange { get; set; }
		int BeginSegmentPixel { get; set; }
		int EndSegmentPixel { get; set; }
		float ToPixel(double x);
		/// <summary>The x span covering two pixels, the iterator starts that far before the range.</summary>
		double StartShift { get; }
	}

	/// <summary>Maps y values of a channel to pixels.</summary>
	public interface IChannelPainterYScaler
	{
		float ToPixel(double y);
	}

	/// <summary>Receives the samples an iterator walks through.</summary>
	public interface IPainter
	{
		void DrawPoint(double x, double y);
		void DrawSample(double x, double y);
		void DrawText(double x, string text);
		void SetStyle(int colorIndex, int penWidth);
		void SetWidth(int penWidth);
		void SetColor(int colorIndex);
	}

	/// <summary>Iterator over cached x/y samples.</summary>
	public interface IXYDataIterator
	{
		void GotoX(double x);
		void Next();
		void Prev();
		bool IsEob();
		double CurrentX { get; }
		double CurrentY { get; }
	}

	/// <summary>Cached samples carrying a color index and pen width each.</summary>
	public interface IXYStyledDataIterator : IXYDataIterator
	{
		int CurrentColor { get; }
		int CurrentWidth { get; }
	}

	/// <summary>Cached text samples with a color index each.</summary>
	public interface IXTextDataIterator : IXYDataIterator
	{
		string CurrentText { get; }
		int CurrentColor { get; }
	}

	/// <summary>Views whose channels can all be removed at once.</summary>
	public interface IControlView
	{
		void DeleteAllChannels();
	}

	/// <summary>Called with the new time reference when an X axis advances.</summary>
	public delegate void TimeAdvanceHandler(long timeRef);

	/// <summary>Tells a commandable view to show the given time.</summary>
	public class TimeStampCommand : IViewCommand
	{
		public TimeStampCommand(DateTime time)
		{
			Time = time;
		}

		public ViewCommandType Type { get { return ViewCommandType.Stamp; } }
		public DateTime Time { get; private set; }
	}

	/// <summary>
	/// Fixed-capacity buffer; once full, each Add drops the oldest item. Index 0 is the oldest.
	/// </summary>
	public class SimpleRingBuffer<T>
	{
		private readonly T[] items;
		private int start;
		private int count;

		public SimpleRingBuffer(int capacity)
		{
			items = new T[Math.Max(1, capacity)];
		}

		public int Count { get { return count; } }
		public int Capacity { get { return items.Length; } }

		public T this[int index]
		{
			get
			{
				if (index < 0 || index >= count)
					throw new ArgumentOutOfRangeException(nameof(index));
				return items[(start + index) % items.Length];
			}
			set
			{
				if (index < 0 || index >= count)
					throw new ArgumentOutOfRangeException(nameof(index));
				items[(start + index) % items.Length] = value;
			}
		}

		public void Add(T item)
		{
			if (count < items.Length)
			{
				items[(start + count) % items.Length] = item;
				count++;
			}
			else
			{
				items[start] = item;
				start = (start + 1) % items.Length;
			}
		}

		public void Reset()
		{
			Array.Clear(items, 0, items.Length);
			start = 0;
			count = 0;
		}

		public SimpleRingBuffer<T> Clone()
		{
			SimpleRingBuffer<T> copy = new SimpleRingBuffer<T>(items.Length);
			for (int i = 0; i < count; i++)
				copy.Add(this[i]);
			return copy;
		}
	}
}
