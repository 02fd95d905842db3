using System;
using System.Collections.Generic;

namespace qualelia.View.GraphMan
{
	/// <summary>Scales whose values are timestamps: formats them and moves to a local time.</summary>
	public interface ITimeScale
	{
		string FormatTime(GraphManager manager, long timestamp, bool asDelta);
		string FormatValue(GraphManager manager, long timestamp, double scalePos, int extraPrecision, bool asDelta, int forcedPrecision);
		DateTime GetReferenceLocalTime(GraphManager manager);
		void SetReferenceLocalTime(GraphManager manager, DateTime val);
	}

	/// <summary>X axes driven by the zoom buttons (TimeAxis, HdLengthAxis).</summary>
	public interface IZoomButtonAxis
	{
		AxisZoomButtonOptions ZoomButtonOptions { get; }
		ITimeScale ZoomedTimeScale { get; set; }
		void ButtonZoom(bool zoomout);
		void ButtonPan(bool back, bool fast);
	}

	/// <summary>X axes showing their data as a row of segments with gaps (PLR axes).</summary>
	public interface ISegmentedAxis
	{
		bool HasSegments { get; }
		List<qualelia.Client.Data.TimeRange> GetRanges();
		List<ScaleSegment> GetScaleSegments();
	}

	/// <summary>Paints one channel of a graph between BeginChannel and EndChannel.</summary>
	public interface IChannelPainter
	{
		void BeginChannel(ChannelRef channel, float digYvalLow, float digYvalHigh, float textPos, IGraphPainterIterator iterator);
		void EndChannel(ChannelRef channel);
	}

	/// <summary>Walks the data of a channel and hands it to a painter.</summary>
	public interface IGraphPainterIterator
	{
		qualelia.Client.Data.TimeRange InvalidRange { get; set; }
		qualelia.Client.Data.TimeRange HardRange { get; set; }
		long XReference { get; set; }
		bool DrawSingleSamples { get; set; }
		void ShiftStartPoint(double xSize);
		bool Init(ChannelRef chanRef, int dimIndex);
		void Iterate(IPainter painter);
	}
}
