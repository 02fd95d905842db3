using System;
using System.Collections.Generic;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.GraphMan.Traverse.TimeBased;
using qualelia.View.GraphMan.Utility;

namespace qualelia.View.GraphMan.Traverse
{
	using TimeRange = qualelia.Client.Data.TimeRange;

	/// <summary>
	/// Settings of a traversing vector: a measuring head moves across the material (position
	/// channel) and measures a value; the positions from Min to Max are divided into NrZones zones
	/// whose values form the vector. A reset channel interrupts the recording while it is on.
	/// </summary>
	[Serializable]
	public class TraverseVectorConfig
	{
		public string Name = string.Empty;
		public string PositionChannelId = Util.InvalidId;
		public string ValueChannelId = Util.InvalidId;
		public string ResetChannelId = Util.InvalidId;
		public int NrZones = 10;
		public double Min = 0.0;
		public double Max = 100.0;
		/// <summary>Length step of the cached values on a length axis.</summary>
		public double LengthResolution = 0.1;
		/// <summary>Without interpolation each zone keeps its last value up to the current time.</summary>
		public bool Interpolation = true;

		public TraverseVectorConfig Clone()
		{
			return (TraverseVectorConfig)MemberwiseClone();
		}

		public bool IsSame(TraverseVectorConfig other)
		{
			return other != null && Name == other.Name && PositionChannelId == other.PositionChannelId
				&& ValueChannelId == other.ValueChannelId && ResetChannelId == other.ResetChannelId
				&& NrZones == other.NrZones && Min == other.Min && Max == other.Max
				&& LengthResolution == other.LengthResolution && Interpolation == other.Interpolation;
		}
	}

	/// <summary>A vector channel calculated from a traversing measurement (see TraverseVectorConfig).</summary>
	public interface ITraverseVectorChannelRef
	{
		string Id { get; }
		int ProviderId { get; }
		bool Valid { get; }
		TraverseVectorConfig Config { get; }
		void ApplyConfiguration(TraverseVectorConfig newConfig);
		/// <summary>Reads the new samples up to refTimestamp into the zones; returns the pixels to redraw behind the newest.</summary>
		int AdvanceTime(long refTimestamp);
	}

	/// <summary>
	/// Common part of the traversing vector channels: the configuration, the registered position,
	/// value and reset channels and the zone sizes. The id is not a channel of the data provider,
	/// so it is never registered itself.
	/// </summary>
	internal abstract class TraverseVectorChannelRefBase : VectorChannelRef, ITraverseVectorChannelRef
	{
		protected TraverseVectorConfig config;
		protected long prevTimestamp;
		protected IChannelInfo2 positionChannel;
		protected IChannelInfo2 valueChannel;
		protected IChannelInfo2 resetChannel;
		protected bool inReset;
		protected double zoneWidth;
		protected double zoneHalfWidth;

		protected TraverseVectorChannelRefBase(string id, IChannelInfo2 info, IViewHost3 viewHost)
			: base(id, info, viewHost)
		{
			DoUnregisterData = false;
		}

		public static bool IsCompatibleId(string id)
		{
			return TraverseVectorChannelRefTime.IsCompatibleId(id) || LengthBased.TraverseVectorChannelRefLength.IsCompatibleId(id);
		}

		public TraverseVectorConfig Config { get { return config; } }

		public override string Name
		{
			get { return config != null && !string.IsNullOrEmpty(config.Name) ? config.Name : base.Name; }
		}

		/// <summary>Valid when position and value channel are.</summary>
		public override bool Valid
		{
			get { return positionChannel != null && positionChannel.Valid && valueChannel != null && valueChannel.Valid; }
		}

		public abstract int AdvanceTime(long refTimestamp);
		public abstract void ApplyConfiguration(TraverseVectorConfig newConfig);

		/// <summary>Registers the channel id with the provider (dropping the one held before) unless it is already held.</summary>
		protected void UpdateChannel(string newId, IDataProvider2 provider, ref IChannelInfo2 channel)
		{
			if (channel != null)
			{
				if (channel.Id == newId)
					return;
				UnregisterData(channel.Id, provider);
				channel = null;
			}
			if (!string.IsNullOrEmpty(newId) && newId != Util.InvalidId)
				channel = RegisterData(newId, provider);
		}

		public override void GetAllChannels(List<string> channels)
		{
			base.GetAllChannels(channels);
			foreach (IChannelInfo2 c in new[] { positionChannel, valueChannel, resetChannel })
				if (c != null)
					channels.Add(c.Id);
		}

		protected override void Dispose(bool disposing)
		{
			IDataProvider2 provider = DataProvider;
			UpdateChannel(null, provider, ref positionChannel);
			UpdateChannel(null, provider, ref valueChannel);
			UpdateChannel(null, provider, ref resetChannel);
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// HD part of a time based traversing vector: the channels come from the HD data provider and
	/// are handed to the HD manager, which loads them and calls back when their data arrived.
	/// </summary>
	internal abstract class HdTraverseVectorChannelRefBase : TraverseVectorChannelRefTime, IHdChannelRef
	{
		public new const string IdPrefix = "{hdtraverse}";

		protected HdTraverseVectorChannelRefBase(string id, IViewHost3 viewHost)
			: base(id, viewHost)
		{
		}

		public static new string CreateCompatibleId(string id)
		{
			return IsCompatibleId(id) ? id : IdPrefix + id;
		}

		public static new bool IsCompatibleId(string id)
		{
			return id.StartsWith(IdPrefix);
		}

		protected override IDataProvider2 DataProvider
		{
			get { return dataProvider ?? new HdGraphManDataProvider(host); }
		}

		public override PrefGraph GetGraphPreferences()
		{
			return IsPlr() ? Preferences.PlrHdGraph : Preferences.HdGraph;
		}

		public void AddChannels(List<HdChannel> channels, bool addVisualizationChannels)
		{
			HdChannelRefHelper.AddChannel(positionChannel, channels);
			HdChannelRefHelper.AddChannel(valueChannel, channels);
			HdChannelRefHelper.AddChannel(resetChannel, channels);
			if (!addVisualizationChannels)
				return;
			HdChannelRefHelper.AddChannel(colorChannel, channels);
			HdChannelRefHelper.AddChannel(widthChannel, channels);
			HdChannelRefHelper.AddChannel(visibilityChannel, channels);
		}

		public void OnChannelDataUpdated(HdChannel.CallbackInfo callbackInfo)
		{
			try
			{
				if (xAxis?.Manager == null)
					return;
				if (xAxis.Manager.InvokeRequired)
				{
					xAxis.Manager.BeginInvoke(new Action<HdChannel.CallbackInfo>(OnChannelDataUpdated), callbackInfo);
					return;
				}
			}
			catch { return; }
			HdChannelRefHelper.OnChannelDataUpdated(callbackInfo.Channel, xAxis.Manager as HdGraphManager);
			if (yAxis != null && RequiresAutoscale)
			{
				yAxis.AutoScale();
				RequiresAutoscale = false;
			}
		}
	}

	/// <summary>Time based traversing vector over HD channels.</summary>
	internal class HdTraverseVectorChannelRefTime : HdTraverseVectorChannelRefBase
	{
		public HdTraverseVectorChannelRefTime(string id, IViewHost3 viewHost)
			: base(id, viewHost)
		{
		}

		public override ChannelRef Clone()
		{
			HdTraverseVectorChannelRefTime result = new HdTraverseVectorChannelRefTime(Id, host);
			result.ApplyConfiguration(Config.Clone());
			return result;
		}
	}
}

namespace qualelia.View.GraphMan.Traverse.LengthBased
{
	using TimeRange = qualelia.Client.Data.TimeRange;

	/// <summary>
	/// Traversing vector on a PLR length axis: each zone value is stored against the length the
	/// length channel shows at that time, in the axis' cache of the current length segment
	/// (CachedXYTraverseVectorData). Values of one zone passed in a row are averaged, one per
	/// LengthResolution step.
	/// </summary>
	internal class TraverseVectorChannelRefLength : TraverseVectorChannelRefBase
	{
		public const string IdPrefix = "{traverselength}";

		private class ZoneInfo : IChannelInfo2, IChannel
		{
			public TraverseVectorChannelRefLength parent;
			public int index;

			public string Id => parent.Id + "[" + index + "]";
			public IChannel Channel => this;
			public bool Valid { get => parent.Valid; set { } }
			public IChannelData Data => parent.valueChannel?.Data;
			public IChannelData CloneData() => parent.valueChannel?.CloneData();
			public int ProviderId => parent.ProviderId;
			public string IdString => Id;
			public string Name => parent.Config?.Name ?? string.Empty;
			public string Unit => parent.valueChannel?.Channel?.Unit ?? string.Empty;
			public bool Digital => false;
			public bool IsText => false;
			public int ImageIndex => 112;
			public int Timebase => parent.valueChannel?.Channel?.Timebase ?? 0;
			public long TimebaseL => parent.valueChannel?.Channel?.TimebaseL ?? 0;
			public string Comment1 => parent.valueChannel?.Channel?.Comment1 ?? string.Empty;
			public string Comment2 => parent.valueChannel?.Channel?.Comment2 ?? string.Empty;
			public int DataType => 3;
		}

		private class VectorInfo : IVectorChannelInfo2
		{
			public TraverseVectorChannelRefLength parent;
			public string Id => parent.Id;
			public IChannel Channel => parent.valueChannel?.Channel;
			public bool Valid { get => parent.Valid; set { } }
			public IChannelData Data => parent.valueChannel?.Data;
			public IChannelData CloneData() => parent.valueChannel?.CloneData();
			public int ProviderId => parent.valueChannel?.ProviderId ?? -1;
			public IChannelInfo2[] SubChannels => parent.zones;
		}

		private IChannelInfo2[] zones = new IChannelInfo2[0];
		private int avgZone = -1;
		private double avgSum;
		private int avgCount;
		private double avgLength;

		public TraverseVectorChannelRefLength(string id, IViewHost3 viewHost)
			: base(id, new VectorInfo(), viewHost)
		{
			colorIndex = 0;
			config = new TraverseVectorConfig();
			((VectorInfo)channelInfo).parent = this;
		}

		public static string CreateCompatibleId(string id)
		{
			return IsCompatibleId(id) ? id : IdPrefix + id;
		}

		public static new bool IsCompatibleId(string id)
		{
			return id.StartsWith(IdPrefix);
		}

		public override void ApplyConfiguration(TraverseVectorConfig newConfig)
		{
			config = newConfig;
			IDataProvider2 prov = DataProvider;
			UpdateChannel(config.PositionChannelId, prov, ref positionChannel);
			UpdateChannel(config.ValueChannelId, prov, ref valueChannel);
			UpdateChannel(config.ResetChannelId, prov, ref resetChannel);
			int n = Math.Max(1, config.NrZones);
			zoneWidth = n > 1 ? (config.Max - config.Min) / (n - 1) : config.Max - config.Min;
			zoneHalfWidth = zoneWidth / 2;
			zones = new IChannelInfo2[n];
			for (int i = 0; i < n; i++)
				zones[i] = new ZoneInfo { parent = this, index = i };
			lengthRes = (float)config.LengthResolution;
			ClearCalculatedData();
			RequiresAutoscale = true;
		}

		public override void ClearCalculatedData()
		{
			prevTimestamp = 0;
			avgZone = -1;
			inReset = false;
			clonedSubChannels = null;
			PlrLengthAxis axis = xAxis as PlrLengthAxis;
			if (axis != null)
				axis.RemoveLengthBasedData(this);
			base.ClearCalculatedData();
		}

		/// <summary>Zone of a position: zone i covers Min + (i -/+ 1/2) zone widths; -1 outside Min..Max.</summary>
		private int GetZoneIndex(double pos)
		{
			if (zones.Length == 0 || double.IsNaN(pos) || pos < config.Min - zoneHalfWidth || pos > config.Max + zoneHalfWidth)
				return -1;
			if (zoneWidth <= 0)
				return 0;
			int index = (int)Math.Floor((pos - config.Min + zoneHalfWidth) / zoneWidth);
			return Math.Max(0, Math.Min(zones.Length - 1, index));
		}

		private void Flush(CachedXYTraverseVectorData data)
		{
			if (avgZone >= 0 && avgCount > 0 && data != null && avgZone < data.Dimension)
				data.ZonesData[avgZone].AddData(avgLength, avgSum / avgCount);
			avgZone = -1;
			avgCount = 0;
		}

		/// <summary>
		/// The cache of the newest segment for samples after its end: the channel advances before
		/// the axis brings the segment's range up to the new time.
		/// </summary>
		private CachedXYData NewestData(PlrLengthAxis axis, long t)
		{
			LinkedList<CachedXYData> list = axis.GetAllLengthBasedChannelData(this);
			if (list == null || list.Last == null || t < list.Last.Value.BeginTime)
				return null;
			return list.Last.Value;
		}

		public override int AdvanceTime(long refTimestamp)
		{
			PlrLengthAxis axis = xAxis as PlrLengthAxis;
			IChannelData lengthData = axis?.GetLengthData();
			if (!Valid || axis == null || lengthData == null)
				return 0;
			if (prevTimestamp == 0)
				prevTimestamp = positionChannel.Data?.AvailableTimeRange.Begin ?? refTimestamp;
			if (prevTimestamp >= refTimestamp)
				return 0;

			TimeRange posRange = new TimeRange(prevTimestamp, refTimestamp);
			IChannelDataIterator posIt = positionChannel.Data?.Read(ref posRange);
			IChannelData values = valueChannel.Data;
			IChannelData resets = resetChannel?.Data;
			if (posIt == null || values == null)
				return 0;

			int changed = 0;
			while (!posIt.IsEob() && posIt.CurrentX <= refTimestamp)
			{
				long t = posIt.CurrentX;
				if (t >= prevTimestamp)
				{
					inReset = resets != null && resets.GetDouble(t) > 0.5;
					CachedXYTraverseVectorData data = (axis.GetLengthBasedChannelData(this, t) ?? NewestData(axis, t)) as CachedXYTraverseVectorData;
					double length = lengthData.GetDouble(t);
					int zone = inReset ? -1 : GetZoneIndex(posIt.CurrentDouble);
					if (data == null || double.IsNaN(length) || zone < 0)
						Flush(data);
					else
					{
						double step = Math.Max(1e-9, config.LengthResolution);
						double lengthStep = Math.Floor(length / step) * step;
						if (zone != avgZone || lengthStep != avgLength)
						{
							Flush(data);
							avgZone = zone;
							avgLength = lengthStep;
						}
						double v = values.GetDouble(t);
						if (!double.IsNaN(v))
						{
							avgSum = avgCount == 0 ? v : avgSum + v;
							avgCount++;
							changed++;
						}
					}
				}
				posIt.NextPoint();
			}
			prevTimestamp = Math.Max(prevTimestamp, Math.Min(posRange.End, refTimestamp)) + 1;
			return changed > 0 ? 2 * Math.Max(1, PenWidth) : 0;
		}

		public override ChannelRef Clone()
		{
			TraverseVectorChannelRefLength result = new TraverseVectorChannelRefLength(Id, host);
			result.ApplyConfiguration(Config.Clone());
			return result;
		}
	}
}
