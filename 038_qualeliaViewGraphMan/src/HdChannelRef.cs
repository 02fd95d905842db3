/*
 * Connects graph channel references to the HD reader service: it adds and removes channel
 * references, fetches channel data for the current x axis and refreshes graphs when data arrives.
 * HdGraphManDataProvider gets the channel manager and id parser from the host on each call. It can
 * hold back removals between BeginRemoveReferences and EndRemoveReferences and send them together
 * when the outermost End is reached. The three reference classes (plain, text and vector) pass
 * their work to HdChannelRefHelper. UpdateChannelData turns on the wait indicator and sends
 * requests. Each request calls back into the reference's OnChannelDataUpdated, which moves onto
 * the manager's thread before the helper updates axes and graphs and clears the indicator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
	internal class HdGraphManDataProvider : IDelayedDataProvider2
	{
		private Client.View.IViewHost host;
		/// <summary>
		/// Nesting depth of Begin/End removal batches; while it is above zero, RemoveReferences
		/// queues ids in removeIds instead of sending them.
		/// </summary>
		private int removeRefCounter;
		private List<string> removeIds;

		public HdGraphManDataProvider(Client.View.IViewHost host)
		{
			this.host = host;
			removeRefCounter = 0;
			removeIds = new List<string>();
		}

		private IHdChannelManager GetHdChannelManager()
		{
			// Null unless the host implements IViewHost3 and supplies an IHdReader, so every
			// manager call below does nothing when the service is absent.
			IHdReader reader = (host as Client.View.IViewHost3)?.GetService(typeof(IHdReader)) as IHdReader;
			return reader?.ChannelManager;
		}

		private IChannelIdParser GetChannelIdParser()
		{
            return (host as Client.View.IViewHost3)?.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
		}

        public IChannelInfo[] AddReferences(string[] ids)
		{
            IChannelInfo2[] infos;
			AddReferencesEx(ids, out infos);

			if (infos == null)
				return null;

			// Array covariance lets the IChannelInfo2 array be returned as IChannelInfo[] without
			// copying.
			IChannelInfo[] result = infos;
			return result;
		}

		public void RemoveReferences(string[] ids)
		{
			if (removeRefCounter == 0)
			{
				GetHdChannelManager()?.RemoveReferences(ids);
			}
			else
			{
				// Duplicate ids are kept, so an id removed twice within one batch is sent twice
				// when the batch is flushed.
				removeIds.AddRange(ids);
			}
		}

        public bool IsDigital(string id)
        {
            IChannelIdParser parser = GetChannelIdParser();
            // Without a parser service, every id is reported as not digital.
            if (parser == null)
                return false;
            return parser.GetChannelType(id) == ChannelType.Digital;
        }

        public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos)
		{
			IHdChannelManager manager = GetHdChannelManager();
			if (manager == null)
			{
				infos = null;
				return;
			}

			// The code treats result as parallel to ids: entry i describes ids[i]. A null result
			// means nothing is returned.
			IHdChannel[] result = manager.AddReferences(ids);
			if (result == null)
			{
				infos = null;
				return;
			}

            infos = new IChannelInfo2[ids.Length];
			for (int i = 0; i < ids.Length; ++i)
            {
                // An entry is null whenever HdChannel.Create's result is not an IChannelInfo2.
                infos[i] = HdChannel.Create(ids[i], result[i]) as IChannelInfo2;
            }
        }

		public void BeginRemoveReferences()
		{
			++removeRefCounter;
		}

		public void EndRemoveReferences()
		{
			--removeRefCounter;
			// Flushes only when the outermost batch closes. For example, Begin, Begin, Remove(a),
			// End, Remove(b), End sends [a, b] once, on the second End, because the counter is
			// back at zero.
			if (removeRefCounter == 0 && removeIds.Count > 0)
			{
				RemoveReferences(removeIds.ToArray());
				removeIds.Clear();
			}
		}
	}

	internal static class HdChannelRefHelper
	{
		public static void UpdateChannelData(IHdChannelRef chanRef, XAxis xAxis)
		{
			// Data is not requested when there is no manager, or when the manager reports itself
			// as unlicensed.
			if (xAxis?.Manager == null)
				return;

			Client.View.ILicensedView licensed = xAxis.Manager as Client.View.ILicensedView;
			if (licensed != null && !licensed.Licensed)
				return;

			HdLengthAxis hdXAxis = xAxis as HdLengthAxis;
			List<HdChannel> channels = new List<HdChannel>();
			// Includes the colour, width and visibility channels, because they need data as well.
			chanRef.AddChannels(channels, true);
			foreach (HdChannel hdChannel in channels)
			{
				if (hdChannel != null)
				{
					// Set once per request; OnChannelDataUpdated turns it off when data arrives.
					xAxis.Manager.SetWaitIndicator(true, false);
					// Length channels on a length axis are requested by XLength/YLength. Every
					// other pairing is requested by the axis value range and pixel range.
					if (hdXAxis == null)
						hdChannel.Request(xAxis.Range, xAxis.PixelRange, false, chanRef.OnChannelDataUpdated);
					else
					{
						HdLengthChannel hdLengthChannel = hdChannel as HdLengthChannel;
						if (hdLengthChannel == null)
							hdChannel.Request(xAxis.Range, xAxis.PixelRange, false, chanRef.OnChannelDataUpdated);
						else
							hdLengthChannel.RequestLength(hdXAxis.XLength, hdXAxis.YLength, false, chanRef.OnChannelDataUpdated);
					}
				}
			}
		}

		public static void OnChannelDataUpdated(HdChannel channel, HdGraphManager manager)
		{
			if (channel == null || manager?.XAxis == null)
				return;

			// Becomes true when the length axis reports a change. In that case every graph is
			// redrawn, not only those holding this channel.
			bool requiresRedraw = false;

			HdLengthAxis hdAxis = manager.XAxis as HdLengthAxis;
			if (hdAxis != null)
			{
				// Signal the axis that new data was received.
				if (hdAxis.OnChannelDataUpdated(channel))
					requiresRedraw = true;

				// check for layout change
				if (hdAxis.layout != null && hdAxis.controls != null)
				{
					foreach (AxisControl axis in hdAxis.controls)
					{
						if (axis != null)
						{
							// Each control's layout is recalculated with a fresh Graphics object
							// at the current zoomed scale, then the control is repainted.
							hdAxis.layout.OnLayout(axis.CreateGraphics(), hdAxis.ZoomedScale);
							axis.Invalidate();
						}
					}
				}

				// check if we need to request more scaler data
				if (channel is HdLengthChannel)
				{
					List<HdChannel> channels = new List<HdChannel>();
					// When length data arrives, text channels may need a new data window; only the
					// first collected channel of each reference is checked, which is the main
					// channel that AddChannels adds first.
					foreach (var channelRef in manager.GetHdTextChannelRefs())
					{
						channels.Clear();
						channelRef.AddChannels(channels, false);
						if (channels.Count > 0)
						{
							HdTextChannel textChannel = channels[0] as HdTextChannel;
							if (textChannel != null)
							{
								IHdIterator iterator = textChannel.HdTextData.HdIterator;
								// A new request is sent when no data iterator exists yet, or when
								// its XStart is above the axis XTicks or its XStop is below
								// YTicks. For example, XStart 100 with XTicks 50 sends a new
								// request.
								if (iterator == null || iterator.XStart > hdAxis.XTicks || iterator.XStop < hdAxis.YTicks)
									textChannel.Request(hdAxis.Range, hdAxis.PixelRange, false, channelRef.OnChannelDataUpdated);
							}
						}
					}
				}
			}

			manager.SetWaitIndicator(false, false);

			foreach (Graph graph in manager.Graphs)
			{
				if (requiresRedraw || graph.ContainsHdChannel(channel))
					graph.UpdateContent();
			}

			// These flags and the marker refresh tell the manager to rebuild the legend and
			// markers from the new data.
			manager.ForceUpdateLegend = true;
			manager.RefreshMarkers();
			manager.UpdatedHdChannels = true;
		}

		public static void AddChannel(IChannelInfo2 channel, List<HdChannel> channels)
		{
			HdVectorChannel vecChannel = channel as HdVectorChannel;
			if (vecChannel != null)
			{
				// A vector channel adds its sub-channels instead of itself. A sub-channel that is
				// not an HdChannel adds a null entry, which UpdateChannelData skips.
				foreach (IChannelInfo2 subchan in vecChannel.SubChannels)
					channels.Add(subchan as HdChannel);
			}
			else
			{
				// A null channel, or one that is not an HdChannel, adds nothing.
				HdChannel n = channel as HdChannel;
				if (n != null)
					channels.Add(n);
			}
		}
	}

	internal class HdChannelRef : ChannelRef, IHdChannelRef
	{
		/// <summary>
		/// Taken from the id on every read, so it does not depend on whether channel info has
		/// loaded.
		/// </summary>
		private HdChannelType HdChannelType => HdId.GetType(id);

		public HdChannelRef(string id, IChannelInfo2 info, IViewHost3 viewHost) : base(id, info, viewHost)
		{
		}

		/// <summary>
		/// When dataProvider is null, each read builds a new provider, so a removal batch started
		/// on one read is not seen by a later read.
		/// </summary>
		protected override IDataProvider2 DataProvider => dataProvider ?? new HdGraphManDataProvider(host);

		public override bool Digital
		{
			get
			{
				// A loaded channel's own flag is used first; before loading, the type parsed from
				// the id decides.
				return channelInfo?.Channel != null ? channelInfo.Channel.Digital : HdChannelTypeEnum.IsDigital(HdChannelType);
			}
		}

		public override ChannelPaintStyle PaintStyle
		{
			get => paintStyle;
			set
			{
				// A disallowed style is ignored without notice. Event channels accept Line and
				// FilledLine. Complex channels also accept FilledLineTop and FilledLineBottom.
				// Other types accept any style.
				if (HdChannelType == HdChannelType.Event)
				{
					if (value != ChannelPaintStyle.Line && value != ChannelPaintStyle.FilledLine)
						return;
				}
				else if (HdChannelType == HdChannelType.Complex)
				{
					if (value != ChannelPaintStyle.Line &&
						value != ChannelPaintStyle.FilledLine && value != ChannelPaintStyle.FilledLineTop &&
						value != ChannelPaintStyle.FilledLineBottom)
						return;
				}
				paintStyle = value;
			}
		}

        protected override void OnInternalDrop(object dropOver, int position, Point dropPoint)
		{
			bool ok = false;
			HdChannelType type = HdChannelType;
			// A drop is accepted when there is no x axis yet. A time axis needs a time type and a
			// length axis needs a length type, and both also accept DateTimeDouble. Any other axis
			// kind rejects the drop.
			if (xAxis == null)
				ok = true;
			else if (xAxis is TimeAxis)
				ok = HdChannelTypeEnum.IsTime(type) || type == HdChannelType.DateTimeDouble;
			else if (xAxis is HdLengthAxis)
				ok = HdChannelTypeEnum.IsLength(type) || type == HdChannelType.DateTimeDouble;

			if (ok)
				base.OnInternalDrop(dropOver, position, dropPoint);
		}

		public override PrefGraph GetGraphPreferences()
		{
			if (IsPlr())
				return Preferences.PlrHdGraph;
			return Preferences.HdGraph;
		}

		public void AddChannels(List<HdChannel> channels, bool addVisualizationChannels)
		{
			// The main channel is always added first, so index 0 is the main channel, which
			// OnChannelDataUpdated relies on.
			HdChannelRefHelper.AddChannel(channelInfo, channels);

			if (!addVisualizationChannels)
				return;

			HdChannelRefHelper.AddChannel(colorChannel, channels);
			HdChannelRefHelper.AddChannel(widthChannel, channels);
			HdChannelRefHelper.AddChannel(visibilityChannel, channels);
		}

		public void UpdateChannelData()
		{
			HdChannelRefHelper.UpdateChannelData(this, xAxis);
		}

		public void OnChannelDataUpdated(HdChannel.CallbackInfo callbackInfo)
		{
			// Called when a channel has received data and this channel is no longer in the list
			// of channels that are being waited for.
			try
			{
				if (xAxis?.Manager == null)
					return;
				// Data callbacks may arrive on another thread; this re-queues the same call on the
				// manager's thread and leaves at once.
				if (xAxis.Manager.InvokeRequired)
				{
					xAxis.Manager.BeginInvoke(new Action<HdChannel.CallbackInfo>(OnChannelDataUpdated), callbackInfo);
					return;
				}
			}
			catch { return; }
			
			HdChannelRefHelper.OnChannelDataUpdated(callbackInfo.Channel, xAxis.Manager as HdGraphManager);
			// Autoscale runs once, after the first data to arrive once RequiresAutoscale has been
			// set, and the flag is then cleared.
			if (yAxis != null && RequiresAutoscale)
			{
				yAxis.AutoScale();
				RequiresAutoscale = false;
			}
		}
	}

	internal class HdTextChannelRef : TextChannelRef, IHdChannelRef
	{
		public HdTextChannelRef(string id, IChannelInfo2 info, IViewHost3 viewHost) : base(id, info, viewHost)
		{
		}

		protected override IDataProvider2 DataProvider => dataProvider ?? new HdGraphManDataProvider(host);

		public override PrefGraph GetGraphPreferences()
		{
			if (IsPlr())
				return Preferences.PlrHdGraph;
			return Preferences.HdGraph;
		}

		public void AddChannels(List<HdChannel> channels, bool addVisualizationChannels)
		{
			HdChannelRefHelper.AddChannel(channelInfo, channels);

			if (!addVisualizationChannels)
				return;

			HdChannelRefHelper.AddChannel(colorChannel, channels);
			HdChannelRefHelper.AddChannel(widthChannel, channels);
			HdChannelRefHelper.AddChannel(visibilityChannel, channels);
		}

		public void UpdateChannelData()
		{
			HdChannelRefHelper.UpdateChannelData(this, xAxis);
		}

		public void OnChannelDataUpdated(HdChannel.CallbackInfo callbackInfo)
		{
			// Called when a channel has received data and this channel is no longer in the list
			// of channels that are being waited for.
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

			// Unlike the plain and vector references, text references never autoscale the y axis.
			HdChannelRefHelper.OnChannelDataUpdated(callbackInfo.Channel, xAxis.Manager as HdGraphManager);
		}
	}

	internal class HdVectorChannelRef : VectorChannelRef, IHdChannelRef
	{
		public HdVectorChannelRef(string id, IChannelInfo2 info, IViewHost3 viewHost) : base(id, info, viewHost)
		{
		}

		protected override IDataProvider2 DataProvider => dataProvider ?? new HdGraphManDataProvider(host);

		public override PrefGraph GetGraphPreferences()
		{
			if (IsPlr())
				return Preferences.PlrHdGraph;
			return Preferences.HdGraph;
		}

        /// <summary>
        /// Virtual so that subclasses can change which channels get collected for data requests.
        /// </summary>
        public virtual void AddChannels(List<HdChannel> channels, bool addVisualizationChannels)
		{
			HdChannelRefHelper.AddChannel(channelInfo, channels);

			if (!addVisualizationChannels)
				return;

			HdChannelRefHelper.AddChannel(colorChannel, channels);
			HdChannelRefHelper.AddChannel(widthChannel, channels);
			HdChannelRefHelper.AddChannel(visibilityChannel, channels);
		}

		public void UpdateChannelData()
		{
			HdChannelRefHelper.UpdateChannelData(this, xAxis);
		}

		public void OnChannelDataUpdated(HdChannel.CallbackInfo callbackInfo)
		{
			// Called when a channel has received data and this channel is no longer in the list
			// of channels that are being waited for.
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
			// As for plain references, the y axis is fitted once, after the first data that
			// arrives while RequiresAutoscale is set.
			if (yAxis != null && RequiresAutoscale)
			{
				yAxis.AutoScale();
				RequiresAutoscale = false;
			}
		}
	}
}
