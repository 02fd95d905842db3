/*
 * Wraps one data channel, named by a string id, for display in the graph view. A factory picks the
 * concrete subclass from the id. The constructor registers the id with a data provider and takes
 * paint defaults from the preferences. The instance then serves values, ranges, averages and
 * legend text from that registration. Optional color, width, visibility and length channels are
 * registered and unregistered as their id properties change, and Dispose releases all of them.
 * While not real-time, SetRealTime freezes the data by cloning, and readers go through GetData so
 * they see the frozen copy. Drag and drop moves the reference between managers, graphs, axes and
 * neighbouring channels, and XML save and load round-trip its settings.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

using qualelia.Data;
using qualelia.Data.LengthBased;
using qualelia.Plugins;
using qualelia.View.Utility;
using qualelia.View.GraphMan.Utility;
using qualelia.Logging;
using System.Collections.Generic;
using qualelia.Processing;

using Overlay;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// Serializable and droppable base reference that holds provider registrations for its own id
	/// and any helper channels until Dispose.
	/// </summary>
	[Serializable]
	public class ChannelRef : IDisposable, qualelia.View.GraphMan.Common.IDragDropObject
	{
		/// <summary>
		/// Starts as an empty rectangle and is public so code outside this class can read and write
		/// it.
		/// </summary>
		public Rectangle rectLegend = new Rectangle();

        /// <summary>
        /// Passes no channel info, so the new reference registers its own id in the constructor.
        /// </summary>
        public static ChannelRef CreateChannelRef(string id, qualelia.Client.View.IViewHost3 viewHost, int provId)
        {
            return CreateChannelRef(id, viewHost, null, provId);
        }
        
        /// <summary>
        /// Order matters. The traverse id tests run first on the raw id, and those subclasses get
        /// no info. A compatible static id is then normalized for the Hd and parser checks, but the
        /// original id is what every constructor receives. With provId -2 and an Hd id, the Hd
        /// channel type alone picks the subclass. Otherwise the host's id parser classifies the id.
        /// </summary>
        public static ChannelRef CreateChannelRef(string id, qualelia.Client.View.IViewHost3 viewHost, qualelia.Client.Data.IChannelInfo2 info, int provId)
        {
            if (Traverse.LengthBased.TraverseVectorChannelRefLength.IsCompatibleId(id))
			    return new Traverse.LengthBased.TraverseVectorChannelRefLength(id, viewHost);
            if (Traverse.TimeBased.TraverseVectorChannelRefTime.IsCompatibleId(id))
                return new Traverse.TimeBased.TraverseVectorChannelRefTime(id, viewHost);
            if (Traverse.HdTraverseVectorChannelRefTime.IsCompatibleId(id))
                return new Traverse.HdTraverseVectorChannelRefTime(id, viewHost);

            string normalId = id;
            bool isCompId = StaticChannelRef.IsCompatibleId(id);
            if (isCompId)
                normalId = StaticChannelRef.NormalizeId(id);

            // Only provId -2 routes Hd ids to the Hd subclasses; any other provider id skips this
            // branch even for an Hd id.
            if (provId == -2 && HD.Client.HdId.IsHdId(normalId))
            {
                HD.Client.Interfaces.HdChannelType type = HD.Client.HdId.GetType(normalId);
                switch (type)
                {
                    case HD.Client.Interfaces.HdChannelType.InputText:
                    case HD.Client.Interfaces.HdChannelType.TextFile:
                    case HD.Client.Interfaces.HdChannelType.InputByteFile:
                        return new HdTextChannelRef(id, info, viewHost);
                    case HD.Client.Interfaces.HdChannelType.CalculatedVector:
                    case HD.Client.Interfaces.HdChannelType.InputVector:
                        return new HdVectorChannelRef(id, info, viewHost);
                    default:
                        return new HdChannelRef(id, info, viewHost);
                }
		    }

            // Simple falls through to the default branch. So with no parser, every non-Hd id
            // becomes a StaticChannelRef or a ChannelRef, never a text or vector reference.
            qualelia.Client.Data.ChannelType type2 = qualelia.Client.Data.ChannelType.Simple;
            qualelia.Client.Data.IChannelIdParser parser = GraphManViewPlugin.GetChannelIdParser(viewHost);
            if (parser != null)
                type2 = parser.GetChannelType(normalId);
            switch (type2)
            {
			    case qualelia.Client.Data.ChannelType.Text:
				    return new TextChannelRef(id, info, viewHost);
			    case qualelia.Client.Data.ChannelType.Vector:
				    return new VectorChannelRef(id, info, viewHost);
			    default:
			        if (isCompId)
			            return new StaticChannelRef(id, info, viewHost);
				    return new ChannelRef(id, info, viewHost);
		    }
	    }

		/// <summary>
		/// -1 until set through ColorIndex or loaded from XML; Clone copies it.
		/// </summary>
		protected int colorIndex = -1;
		protected bool bVisible = true;
		/// <summary>
		/// Color and width hold Util.InvalidId while unused. Visibility instead uses Util.VisibleId
		/// and Util.InvisibleId as its two fixed states, and any other value names a channel.
		/// </summary>
		protected string dynamicColorId = Util.InvalidId;
		protected string dynamicWidthId = Util.InvalidId;
		protected string dynamicVisibilityId = Util.VisibleId;

		/// <summary>
		/// When false, Dispose leaves the main id registered with the provider. Helper channels are
		/// unregistered either way.
		/// </summary>
		private bool doUnregisterData = true;

		public bool DoUnregisterData
		{
			get
			{
				return doUnregisterData;
			}
			set
			{
				doUnregisterData = value;
			}
		}
		/// <summary>
		/// id and host must be set before RegisterData, because it reads DataProvider, which falls
		/// back to host.GetService while no axis has supplied a provider. Preferences are read
		/// after registration, because Digital looks at channelInfo first. IsText and Digital are
		/// virtual, so subclass overrides run here before the subclass constructor body.
		/// </summary>
		protected ChannelRef(string id, qualelia.Client.Data.IChannelInfo2 info, qualelia.Client.View.IViewHost3 viewHost)
		{
			this.id = id;
		    host = viewHost;
			_axis = null;
		    // Info passed in is taken as already registered, so nothing is added to the provider.
		    // Dispose still unregisters the id unless DoUnregisterData is cleared.
		    if (info != null )
			    channelInfo = info;
            else 
				RegisterData();

		    PrefGraph p = GetGraphPreferences();
			if (IsText)
			{
				PaintStyle = p.TextPaintStyle;
				penWidth = p.TextPenWidth;
			}
			else
				if (Digital)
				{
					PaintStyle = p.DigitalPaintStyle;
					penWidth = p.DigitalPenWidth;
				}
				else
				{
					PaintStyle = p.AnalogPaintStyle;
					penWidth = p.AnalogPenWidth;
				}
			// Seeded from the global length-axis preference; later changed through
			// LengthResolution or by XML load.
			lengthRes = Preferences.PlrXAxis.LengthResolution;
		}

		public virtual string Name
		{
			get
			{
			    // Falls back to the raw id when the host offers no id parser.
			    string result = id;
                qualelia.Client.Data.IChannelIdParser parser = GraphManViewPlugin.GetChannelIdParser(host);
                if (parser != null)
                    result = parser.GetDisplayName(id);

				return result;
			}
		}
        
        public virtual string ModuleName
        {
            get
            {
                // Only a parser that also implements IChannelIdParser3 can supply a module name;
                // otherwise the result is empty.
                qualelia.Client.Data.IChannelIdParser3 parser = GraphManViewPlugin.GetChannelIdParser(host) as qualelia.Client.Data.IChannelIdParser3;
                if (parser != null)
                    return parser.GetModuleName(id);
                else
                    return String.Empty;
            }
        }

		public string Unit
		{
		    // Empty rather than null when the info or channel is missing, which LegendString and
		    // GetLegendText rely on when they compare with string.Empty.
		    get { return channelInfo?.Channel?.Unit??String.Empty; }
		}

		public string Id { get { return id; } }
        
		public int ProviderId
		{
		    // -1 when registration produced no info.
		    get { return channelInfo?.ProviderId??-1; }
		}

		public virtual bool Digital
		{
			// Three sources in falling priority: the registered channel's own flag, then the host
			// parser's type, then GraphManViewPlugin.IsDigital on the id. This lets the
			// constructor pick preferences even when registration returned nothing.
			get
			{
				if (channelInfo?.Channel != null)
					return channelInfo.Channel.Digital;
				qualelia.Client.Data.IChannelIdParser parser = GraphManViewPlugin.GetChannelIdParser(host);
				if (parser != null)
					return parser.GetChannelType(id) == qualelia.Client.Data.ChannelType.Digital;
				return GraphManViewPlugin.IsDigital(id);
			}
		}

		public virtual bool Valid
		{
			get
			{
				return channelInfo != null && channelInfo.Valid;
			}
		}

		public virtual int ErrorCode
		{
			get
			{
				// 0 when there is no info or the info does not expose error details.
				return (channelInfo as qualelia.Client.Data.IChannelErrorInfo)?.ErrorCode ?? 0;
			}
		}

		public virtual int ImageIndex
		{
			get
			{
				// Without a registered channel, the fallback is index 1 for digital and 0
				// otherwise.
				if (channelInfo?.Channel != null)
					return channelInfo.Channel.ImageIndex;
				return Digital ? 1 : 0;
			}
		}

		public virtual bool IsVector
		{
			// Vector subclasses override this; DropOnManager uses it to choose a 2D graph type.
			get
			{
				return false;
			}
		}

		public virtual bool IsText
		{
			// Text subclasses override this. It selects the text paint defaults in the constructor
			// and the Text style on XML load.
			get
			{
				return false;
			}
		}

		public bool IsVisible
		{
			// Setting this changes only the flag: unlike ToggleVisibility, it neither updates
			// dynamicVisibilityId nor repaints.
			get
			{
				return bVisible;
			}
			set
			{
				bVisible = value;
			}
		}

		/// <summary>
		/// Does nothing while visibility follows a channel. Otherwise it swaps dynamicVisibilityId
		/// between the two fixed states so the saved XML follows the toggle, and flips bVisible.
		/// When attached to an axis, it then repaints the content, the legend and the marker grid
		/// data.
		/// </summary>
		public void ToggleVisibility()
		{
			if (IsUsingDynamicVisibility)
				return;

			if (dynamicVisibilityId == Util.InvisibleId)
				dynamicVisibilityId = Util.VisibleId;
			else if (dynamicVisibilityId == Util.VisibleId)
				dynamicVisibilityId = Util.InvisibleId;

			bVisible = !bVisible;

			if (yAxis == null)
				return;

			Graph graph = yAxis.Graph;
			graph.content.Refresh();
			graph.legend.Invalidate(true);
			graph.manager.MarkerGrid.UpdateAllData(true);
		}
        
		protected string id;
		protected ChannelPaintStyle paintStyle;
		protected int penWidth;
		/// <summary>
		/// Backing field for yAxis. Assign through the property so the event subscription and
		/// DataProvider follow the axis.
		/// </summary>
		protected YAxis _axis;
		protected qualelia.Client.View.IViewHost3 host;

		//Channel information
		protected qualelia.Client.Data.IChannelInfo2 channelInfo;
		/// <summary>
		/// Provider set explicitly, normally from the axis manager when yAxis is assigned. While
		/// null, DataProvider asks the host each time.
		/// </summary>
		protected qualelia.Client.Data.IDataProvider2     dataProvider;

	    /// <summary>
	    /// Highest AvailableTimeRange.End already handled by OnAdvanceTime; starts at 0, so the
	    /// first data with a positive end triggers a recalculation.
	    /// </summary>
	    public long currentEventTimeStamp = 0;
		//Dynamic colors
		
		//clonedColorData is assigned a copy of the assigned color channel
		//when the tracereader is paused. This assures that the displayed
		//colors do not change when a dynamic color channel is used and
		//when the dataset is paused.
		protected qualelia.Client.Data.IChannelData clonedData;
		protected qualelia.Client.Data.IChannelInfo2 colorChannel;
		protected qualelia.Client.Data.IChannelData clonedColorData;

		//Dynamic width
		protected qualelia.Client.Data.IChannelInfo2 widthChannel;
		protected qualelia.Client.Data.IChannelData clonedWidthData;
		protected qualelia.Client.Data.IChannelInfo2 visibilityChannel;
	    /// <summary>
	    /// The provider that visibilityChannel was registered with. The DynamicVisibilityId setter
	    /// and Dispose unregister through it rather than through DataProvider.
	    /// </summary>
	    private qualelia.Client.Data.IDataProvider2 provider;

		protected float lengthRes;
		protected string lengthChannelId = Util.InvalidId;
		protected qualelia.Client.Data.IChannelInfo2 lengthChannel;

		public bool RequiresAutoscale = false;

		protected virtual qualelia.Client.Data.IDataProvider2 DataProvider
		{
			set
			{
				dataProvider = value;
			}
			// Not cached: every read without an explicit provider queries the host again.
			get
			{
				if (dataProvider != null)
					return dataProvider;
				else
					return host.GetService(typeof(qualelia.Client.Data.IDataProvider2)) as qualelia.Client.Data.IDataProvider2;
			}
		}

		/// <summary>
		/// Handler for the manager's UpdateNonEquiDistantChannels event, subscribed by the yAxis
		/// setter. It asks the content to recompute invalid pixels only when the data end has moved
		/// past the last seen value. For example, ends of 100, 100 and 120 trigger twice: at the
		/// first 100 and at 120.
		/// </summary>
		public void OnAdvanceTime(long timeRef)
		{
			qualelia.Client.Data.IChannelData data = GetData();
			if (data != null && data.AvailableTimeRange.End > currentEventTimeStamp)
			{
				yAxis.Graph.content.CalculateInvalidPixels();
				currentEventTimeStamp = data.AvailableTimeRange.End;
			}
		}

		/// <summary>
		/// channelInfo becomes null when the provider is missing or returns nothing.
		/// </summary>
		protected void RegisterData()
		{
            channelInfo = RegisterData(id, DataProvider);
		}

        /// <summary>
        /// Registers a single id and returns the first entry of the provider's result. Returns null
        /// when there is no provider or the array is null or empty.
        /// </summary>
        public static qualelia.Client.Data.IChannelInfo2 RegisterData(string id, qualelia.Client.Data.IDataProvider2 dataProvider)
        {
            qualelia.Client.Data.IChannelInfo2[] infonew = null;
            if (dataProvider != null)
                dataProvider.AddReferencesEx(new string[] { id }, out infonew);
            
            if (infonew != null && infonew.Length > 0)
                return infonew[0];
            else
                return null;
        }

        /// <summary>
        /// Skipped without a provider.
        /// </summary>
        public static void UnregisterData(string id, qualelia.Client.Data.IDataProvider2 dataProvider)
        {
            if (dataProvider != null)
                dataProvider.RemoveReferences(new string[] { id });
        }

		//------------------------------------------------------------
		//data access and modification
		//------------------------------------------------------------
		public virtual qualelia.Client.Data.ITextChannelData GetTextData()
		{
			// Non-text references have no text data; text subclasses override this.
			return null;
		}

		/// <summary>
		/// Hook for subclasses that hold calculated data; there is nothing to clear here.
		/// </summary>
		public virtual void ClearCalculatedData()
		{}

		/// <summary>
		/// The frozen clone from SetRealTime takes precedence over live data, so every reader below
		/// sees the paused snapshot.
		/// </summary>
		public virtual qualelia.Client.Data.IChannelData GetData()
		{
			if (channelInfo == null)
				return null;

			return clonedData ?? channelInfo.Data;
		}

		/// <summary>
		/// Going real-time drops all clones, so live data is read again. Leaving real-time clones
		/// the main, color and width data, each only if it is not cloned yet, so repeated calls
		/// keep the first snapshot. Length and visibility data are never cloned. Without info
		/// nothing happens, not even the clearing.
		/// </summary>
		public virtual void SetRealTime(bool bRealtime)
		{			
			if (channelInfo == null)
				return;

			if (bRealtime) //clear any cloned data
			{
				clonedData = null;
				clonedColorData = null;
				clonedWidthData = null;
			}
			else 
			{
				if (clonedData == null) //in paused or fixed => clone!
					clonedData = channelInfo.CloneData();

				//Clone the color channels if any
				if (clonedColorData == null && colorChannel != null)
					clonedColorData = colorChannel.CloneData();

				if (clonedWidthData == null && widthChannel != null)
					clonedWidthData = widthChannel.CloneData();
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Goes through the virtual overload so subclasses can release their own registrations.
			Dispose(true);
		}

		/// <summary>
		/// Unregisters the main id, unless DoUnregisterData is false, and then each helper channel.
		/// The helper fields are nulled so they are not unregistered again.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (doUnregisterData)
				UnregisterData(id, DataProvider);
			channelInfo = null;

			if (colorChannel != null)
			{
				UnregisterData(colorChannel.Id, DataProvider);
				colorChannel = null;
			}
			if (widthChannel != null)
			{
				UnregisterData(widthChannel.Id, DataProvider);
				widthChannel = null;
			}
			if (lengthChannel != null)
			{
				UnregisterData(lengthChannel.Id, DataProvider);
				lengthChannel = null;
			}
			if (visibilityChannel != null)
			{
				UnregisterData(visibilityChannel.Id, provider);
				visibilityChannel = null;
			}
		    // Cleared last, because the UnregisterData calls above read DataProvider, which may
		    // need host.
		    host = null;

		    // Only the explicit Dispose path suppresses finalization; the finalizer passes false.
		    if (disposing)
			    GC.SuppressFinalize(this);
		}

	    ~ChannelRef()
		{
			Dispose(false);
		}
		#endregion

        #region Dynamic color
        public bool IsUsingDynamicColor
		{
			get
			{
				// Util.InvalidId marks the unused state.
				return dynamicColorId != Util.InvalidId;
			}
		}

		public string DynamicColorId
		{
			get
			{
				return dynamicColorId;
			}
			// Setting the same id is a no-op and also skips the axis step below. A new id drops
			// the cloned color snapshot, unregisters the old channel, and registers the new one
			// unless it is Util.InvalidId. Then, on a length x-axis, the axis is told to remove
			// its length-based data for this reference.
			set
			{
				if (dynamicColorId == value)
					return;
				else 
				{
					dynamicColorId = value;

					clonedColorData = null;

					if (colorChannel != null)
					{
						UnregisterData(colorChannel.Id, DataProvider);
						colorChannel = null;
					}

					if (dynamicColorId != Util.InvalidId)
						colorChannel = RegisterData(dynamicColorId, DataProvider);
				}
				
				if (yAxis?.Graph == null)
					return;

				PlrLengthAxis lengthAxis = yAxis.Graph.xAxis as PlrLengthAxis;
				if (lengthAxis != null)
					lengthAxis.RemoveLengthBasedData(this);
			}
		}

		public qualelia.Client.Data.IChannelData GetDynamicColorData()
		{
			// Null unless the reference is attached to an axis whose manager is in PlrMode. Then
			// the paused clone wins over live color data.
			if (this.yAxis == null || !this.yAxis.Graph.manager.PlrMode)
				return null;
			if (clonedColorData != null)
				return clonedColorData;

			return colorChannel?.Data;
		}
		#endregion

        #region Dynamic width
        public bool IsUsingDynamicWidth
		{
			get
			{
				return dynamicWidthId != Util.InvalidId;
			}
		}

		public string DynamicWidthId
		{
			get
			{
				return dynamicWidthId;
			}
			// Same steps as DynamicColorId, applied to the width channel and its clone.
			set
			{
				if (dynamicWidthId == value)
					return;
				else 
				{
					dynamicWidthId = value;
					clonedWidthData = null;
				
					if (widthChannel != null)
					{
						UnregisterData(widthChannel.Id, DataProvider);
						widthChannel = null;
					}

					if (dynamicWidthId != Util.InvalidId)
						widthChannel = RegisterData(dynamicWidthId, DataProvider);
				}
				if (yAxis?.Graph == null)
					return;

				PlrLengthAxis lengthAxis = yAxis.Graph.xAxis as PlrLengthAxis;
				if (lengthAxis != null)
					lengthAxis.RemoveLengthBasedData(this);
			}
		}

		public qualelia.Client.Data.IChannelData GetDynamicWidthData()
		{
			// Same gating as the color data: an axis in PlrMode is needed, and the clone wins over
			// live data.
			if (this.yAxis == null || !this.yAxis.Graph.manager.PlrMode)
				return null;
			if (clonedWidthData != null)
				return clonedWidthData;

		    return widthChannel?.Data;
		}
		#endregion

		#region Dynamic visibility

		public bool IsUsingDynamicVisibility
		{
			get
			{
				// True when the id names a channel rather than one of the two fixed states;
				// ToggleVisibility does nothing then.
				return dynamicVisibilityId != Util.VisibleId && dynamicVisibilityId != Util.InvisibleId;
			}
		}

		public string DynamicVisibilityId
		{
			get
			{
				return dynamicVisibilityId;
			}
			// Unlike the color and width setters, this takes the provider from the host service
			// first and falls back to DataProvider only when the host has none. The provider is
			// kept in the field so the next unregister uses the same one.
			set
			{
				if (dynamicVisibilityId == value)
					return;
				else 
				{
					dynamicVisibilityId = value;
				
					if (visibilityChannel != null)
					{
						UnregisterData(visibilityChannel.Id, provider);
						visibilityChannel = null;
					}

					if (dynamicVisibilityId != Util.VisibleId && dynamicVisibilityId != Util.InvisibleId )
					{
					    provider = host.GetService(typeof (qualelia.Client.Data.IDataProvider2)) as qualelia.Client.Data.IDataProvider2;
						if (provider == null) 
							provider = DataProvider;
					    visibilityChannel = RegisterData(dynamicVisibilityId, provider);
					}
				}
				if (yAxis?.Graph == null)
					return;

				PlrLengthAxis lengthAxis = yAxis.Graph.xAxis as PlrLengthAxis;
				if (lengthAxis != null)
					lengthAxis.RemoveLengthBasedData(this);
			}
		}
		
		/// <summary>
		/// There is no clone for visibility, so a paused view still reads live visibility data.
		/// </summary>
		public qualelia.Client.Data.IChannelData GetDynamicVisibilityData()
		{
			if (this.yAxis == null || !this.yAxis.Graph.manager.PlrMode)
				return null;
			return visibilityChannel?.Data;
		}

		#endregion

		public float LengthResolution
		{
			get
			{
				return lengthRes;
			}
			set
			{
				lengthRes = value;
			}
		}

		#region Length based channels
		/// <summary>
		/// Same register, unregister and axis steps as DynamicColorId, but there is no clone to
		/// drop.
		/// </summary>
		public string LengthChannelId
		{
			get
			{
				return lengthChannelId;
			}
			set
			{
				if (lengthChannelId == value)
					return;
				else
				{
					lengthChannelId = value;
				
					if (lengthChannel != null)
					{
						UnregisterData(lengthChannel.Id, DataProvider);
						lengthChannel = null;
					}

					if (lengthChannelId != Util.InvalidId)
						lengthChannel = RegisterData(lengthChannelId, DataProvider);
				}
				if (yAxis?.Graph == null)
					return;

				PlrLengthAxis lengthAxis = yAxis.Graph.xAxis as PlrLengthAxis;
				if (lengthAxis != null)
					lengthAxis.RemoveLengthBasedData(this);
			}
		}
		
		/// <summary>
		/// Unlike the dynamic getters, this needs only an axis, not PlrMode.
		/// </summary>
		public qualelia.Client.Data.IChannelData GetLengthChannelData()
		{
			if (this.yAxis == null )  
				return null;

			return lengthChannel?.Data;
		}
		#endregion

		//------------------------------------------------------------
		//extramal element acces
		//------------------------------------------------------------
		public bool HasVisualMinMax()
		{
			// A scaled channel whose Min equals Max counts as having no visual range, for example
			// 0 to 0.
			if (channelInfo != null)
			{
                qualelia.Client.Data.IScaledChannel channel = channelInfo.Channel as qualelia.Client.Data.IScaledChannel;
				if (channel != null)
					return channel.Min != channel.Max;
			}

			return false;
		}

		/// <summary>
		/// Whenever HasVisualMinMax would be false, this leaves the inverted pair
		/// MaxValue/MinValue, so callers can test min &gt; max.
		/// </summary>
		public void GetVisualMinMax(out double min, out double max)
		{
			min = Double.MaxValue;
			max = Double.MinValue;

			if (channelInfo == null)
				return;

			qualelia.Client.Data.IScaledChannel channel = channelInfo.Channel as qualelia.Client.Data.IScaledChannel;
			if (channel == null)
				return;

			if (channel.Min == channel.Max)
				return;

			min = channel.Min;
			max = channel.Max;
		}

		public void GetMinMax(qualelia.Client.Data.TimeRange range, bool bAddMargin, out double min, out double max)
		{
		    bool dataAv;
		    // Convenience overload that discards the data-available flag.
		    GetMinMax(range, bAddMargin, out dataAv, out min, out max);
		}

		/// <summary>
		/// Mean of the finite samples whose X lies in [Begin, End], both ends included. The read
		/// range is widened by one Timebase so the sample at End is delivered. Double.MaxValue
		/// signals no data, an empty range, no iterator or no finite sample. Example: samples 2,
		/// NaN and 4 average to 3.
		/// </summary>
		public virtual double GetAverage(qualelia.Client.Data.TimeRange range)
		{
			double avg = 0.0;
			int nrpoints = 0;

			qualelia.Client.Data.IChannelData data = GetData();
			if (data == null)
				return Double.MaxValue;
			if (range.IsEmpty)
				return Double.MaxValue;

			qualelia.Client.Data.TimeRange range2 = new qualelia.Client.Data.TimeRange(range.Begin, range.End + Timebase);
            qualelia.Client.Data.IChannelDataIterator iterator = data.Read(ref range2);

			if (iterator == null) 
				return Double.MaxValue;
			
			// Read may start before Begin, so earlier points are stepped over first.
			while (iterator.CurrentX < range.Begin)
				iterator.Next();
			
			while (!iterator.IsEob() && iterator.CurrentX <= range.End)
			{
				if (!iterator.CurrentDouble.IsNaNOrInfinity())
				{
					nrpoints++;
					avg += iterator.CurrentDouble;
				}
				iterator.Next();
			}

			if (nrpoints == 0)
				return Double.MaxValue;

			return avg / nrpoints;
		}

		/// <summary>
		/// Reads exactly the range, which Read may adjust by ref, and skips the scan when the
		/// result is empty. An iterator that computes min and max itself is used directly.
		/// Otherwise the points with X &lt; End are scanned with NextPoint, skipping NaN and
		/// infinity. dataAv is true only when real data produced the values.
		/// </summary>
		public virtual void GetMinMax(qualelia.Client.Data.TimeRange range, bool bAddMargin, out bool dataAv, out double min, out double max)
		{
			dataAv = false;
			min = Double.MaxValue;
			max = Double.MinValue;

			qualelia.Client.Data.IChannelData data = GetData();
			if (data != null)
			{
			    qualelia.Client.Data.IChannelDataIterator iterator = data.Read(ref range);
				if (!range.IsEmpty)
				{
                    qualelia.Client.Data.IChannelDataIteratorMinMax iterMinMax = iterator as qualelia.Client.Data.IChannelDataIteratorMinMax;

					if (iterMinMax != null)
					{
						double minx, maxx;
						iterMinMax.GetMinMax(range, out minx, out maxx);
						if (!minx.IsNaNOrInfinity() && !maxx.IsNaNOrInfinity())
						{
							min = minx;
							max = maxx;
						}
					}
					else
						while (!iterator.IsEob() && iterator.CurrentX < range.End)
						{
							if (!iterator.CurrentDouble.IsNaNOrInfinity())
							{
								if (iterator.CurrentDouble < min)
									min = iterator.CurrentDouble;
								if (iterator.CurrentDouble > max)
									max = iterator.CurrentDouble;
							}
							iterator.NextPoint();
						}
				}
			}

			//Max an min not recieved from data iterator
			if (min == Double.MaxValue)  //color the whole range?
			{
				if (channelInfo != null)
				{
                    qualelia.Client.Data.IScaledChannel scaledInfo = channelInfo.Channel as qualelia.Client.Data.IScaledChannel;
					if (scaledInfo != null)
					{
						min = scaledInfo.Min;
						max = scaledInfo.Max;
					}
				}
				if (min == Double.MaxValue)
				{
					min = -10000;
					max = 10000;
				}
			}
			else
				dataAv = true;

			if (!bAddMargin)
				return;

			// The margin adds 1% of the span on each side, e.g. 0..200 becomes -2..202. A span of
			// 1e19 or more (margin of at least 1e17) is left unchanged.
			double margin = (max - min) / 100;
			if (margin < 1e17)
			{
				min = min - margin;
				max = max + margin;
			}
		}

		/// <summary>
		/// Same contract and fallbacks as GetMinMax, but it always scans point by point over X in
		/// [Begin, End] inclusive, with the same one-Timebase widening and leading skip as
		/// GetAverage. It falls back when either bound is still a sentinel. A null iterator returns
		/// at once with the sentinels, before any fallback or margin.
		/// </summary>
		public virtual void GetMinMaxNew(qualelia.Client.Data.TimeRange range, bool bAddMargin, out bool dataAv, out double min, out double max)
		{
			dataAv = false;
			min = Double.MaxValue;
			max = Double.MinValue;

			qualelia.Client.Data.IChannelData data = GetData();
			if (data != null)
			{
			    qualelia.Client.Data.TimeRange range2 = new qualelia.Client.Data.TimeRange(range.Begin, range.End + Timebase);
                qualelia.Client.Data.IChannelDataIterator iterator = data.Read(ref range2);

				if (iterator == null) return;

				if (!range.IsEmpty)
				{
					while (iterator.CurrentX < range.Begin)
						iterator.Next();
					while (!iterator.IsEob() && iterator.CurrentX <= range.End)
					{
						if (!iterator.CurrentDouble.IsNaNOrInfinity())
						{
							if (iterator.CurrentDouble < min)
								min = iterator.CurrentDouble;
							if (iterator.CurrentDouble > max)
								max = iterator.CurrentDouble;
						}
						iterator.NextPoint();
					}
				}
			}

			//Max an min not recieved from data iterator
			if (min == Double.MaxValue || max == Double.MinValue)  //color the whole range?
			{
				if (channelInfo != null)
				{
				    qualelia.Client.Data.IScaledChannel scaledInfo = channelInfo.Channel as qualelia.Client.Data.IScaledChannel;
				    if (scaledInfo != null)
				    {
				        min = scaledInfo.Min;
				        max = scaledInfo.Max;
				    }
				}
				if (min == Double.MaxValue)
				{
					min = -10000;
					max = 10000;
				}
			}
			else
				dataAv = true;

            if (!bAddMargin)
                return;

            double margin = (max - min) / 100;
            if (margin < 1e17)
            {
                min = min - margin;
                max = max + margin;
            }
        }

		//------------------------------------------------------------
		//Property getters and setters
		//------------------------------------------------------------
		public YAxis yAxis
		{
			get
			{
				return _axis;
			}
			set
			{
                // Non-equidistant, non-text data is redrawn through the manager's
                // UpdateNonEquiDistantChannels event. Only assigning null unsubscribes, and it
                // does so from the previous axis's manager. Assigning an axis subscribes to its
                // manager.
                if (GetData() is qualelia.Client.Data.INonEquidistantChannelData)
                {
	                qualelia.Client.Data.ITextChannelInfo textinfo = channelInfo as qualelia.Client.Data.ITextChannelInfo;
                    
                    if (textinfo == null || !textinfo.IsTextChannel)
                    {
                        if (value == null)
                        {
                            if (_axis?.Manager != null)
                                _axis.Manager.UpdateNonEquiDistantChannels -= OnAdvanceTime;
                        }
                        else if (value.Manager != null)
                            value.Manager.UpdateNonEquiDistantChannels += OnAdvanceTime;
                    }
                }

				_axis = value;

			    // The axis manager's provider then becomes the explicit DataProvider for all later
			    // register and unregister calls. Clearing the axis keeps the last provider.
			    if (_axis?.Manager != null)
			        DataProvider = _axis.Manager.DataProvider;
			}
		}

		protected XAxis xAxis
		{
			get
			{
				// Null when no axis or manager is attached.
				if (_axis?.Manager == null)
					return null;
				return yAxis.Manager.XAxis;
			}
		}

		public int ColorIndex
		{
			get
			{
				return colorIndex;
			}
			set
			{
				colorIndex = value;
			}
		}
		
		public int PenWidth
		{
			get
			{
				return penWidth;
			}
			set
			{
				penWidth = value;
			}
		}

		protected bool Filled
		{
			get
			{
				// Any style other than the enum's zero value counts as filled. It is saved next to
				// PaintStyle, and InternalLoadFromXml reads it only when PaintStyle is absent.
				return paintStyle != 0;
			}
		}

		public virtual ChannelPaintStyle PaintStyle
		{
			get { return paintStyle; }
			set
			{
				paintStyle = value;
			}
		}
			

		//------------------------------------------------------------
		//Legend
		//------------------------------------------------------------
		public string LegendString
		{
			get 
			{
				// The name, followed by the unit in parentheses when there is one, e.g. "Speed
				// (km/h)"; ToString returns the same.
				if (Unit != string.Empty)
					return Name + " (" + Unit + ")";
				else
					return Name;
			}
		}

		public override string ToString()
		{
			return LegendString;
		}

		//------------------------------------------------------------
		//Data value access
		//------------------------------------------------------------
		public virtual bool GetValueIsSupported
		{
			get
			{
				// Subclasses may override this to return false.
				return true;
			}
		}

        /// <summary>
        /// On a length x-axis, the value comes from the axis's cached XY data at scalePos, or NaN
        /// when nothing is cached; in time mode scalePos is ignored. A timestamp less than one
        /// timebase past the data end is pulled back one timebase: with end 1000, timebase 10 and
        /// request 1005, the read is at 995. Interpolation is used only when requested and
        /// supported by the data.
        /// </summary>
        public virtual double GetDouble(long timestamp, double scalePos, bool bInterpolate)
        {
            PlrLengthAxis axis = yAxis?.Graph?.xAxis as PlrLengthAxis;
			if (axis != null)
			{
			    CachedXYData leng = axis.GetLengthBasedChannelData(this, timestamp);

				if (leng != null)
                    return leng.GetYValue((float)scalePos, bInterpolate);
				else
					return double.NaN;
			}

		    qualelia.Client.Data.IChannelData data = GetData();
		    if (data == null)
		        return double.NaN;
		    if (data.AvailableTimeRange.End <= timestamp && data.AvailableTimeRange.End > (timestamp - data.TimebaseL))
		        timestamp = timestamp - data.TimebaseL;
		    if (bInterpolate)
		    {
		        qualelia.Client.Data.IInterpolatedChannelData interpData = data as qualelia.Client.Data.IInterpolatedChannelData;
		        if (interpData != null)
		            return interpData.GetInterpolatedDouble(timestamp);
		    }
		    return data.GetDouble(timestamp);
		}

        public virtual string GetText(long timestamp, double scalePos, bool bInterpolate)
		{
			// Always formats with the unit appended; NaN and infinity become "-".
			double val = GetDouble(timestamp, scalePos, bInterpolate);
			return FormatValue(val, true);
		}

		/// <summary>
		/// Rejects NaN and magnitudes beyond 1e35, which also excludes infinities and the MaxValue
		/// sentinels.
		/// </summary>
		private static bool IsValid(double value)
		{
			return !(double.IsNaN(value)) && (value >= -1e35 && value <= 1e35);
		}

		/// <summary>
		/// Fills a caller-supplied composite format with eleven arguments. {0} is the name, {1} the
		/// unit, {2} and {3} the comments, {4} to {6} the two scale positions and their difference,
		/// {7} to {9} the two values and their difference, and {10} the timebase. Invalid numbers
		/// are passed as null, which string.Format renders as empty.
		/// </summary>
		public string GetCustomText(long X1, double scale1, long X2, double scale2, string format)
		{
			if (format == null)
				return string.Empty;
			double val1 = GetDouble(X1, scale1, false);
			double val2 = GetDouble(X2, scale2, false);

		    // Dividing by 1e7 converts 100 ns units to seconds; for example, 100000 becomes 0.01
		    // s.
		    double timebase = Timebase / 1e7;

			return string.Format(  format,
									Name,
									Unit,
									Comment1,
									Comment2,
									IsValid(scale1) ? (object)scale1 : null,
									IsValid(scale2) ? (object)scale2 : null,
									IsValid(scale2 - scale1) ? (object)(scale2 - scale1) : null,
									IsValid(val1) ? (object)val1 : null,
									IsValid(val2) ? (object)val2 : null,
									IsValid(val2 - val1) ? (object)(val2 - val1) : null,
									timebase != -1 ? (TextFormatter.AutoFormat(timebase) + " s") : string.Empty
			); 
		}

        public virtual string GetLegendText(long timestamp, double scalePos)
		{
			// A negative timestamp means there is no cursor position, so only name and unit are
			// shown. Otherwise the value is shown, or "?" when it is not finite.
			if (timestamp >= 0.0)
			{
				double val = GetDouble(timestamp, scalePos, false);
				if (val.IsNaNOrInfinity())
				{
					if (Unit != string.Empty)
						return Name + " (? " + Unit + ")";
					else
						return Name + " (?)";
				}
				else
					return string.Format("{0} ({1})", Name, FormatValue(val, true));
			}
			else
			{
			    if (Unit != string.Empty)
					return Name + " (" + Unit + ")";
				else
					return Name;
			}
		}

        /// <summary>
        /// Without an axis, the plain auto format is used and no unit is appended. With an axis,
        /// the zoomed scale formats the value, with arguments 0, 0 for digital channels and 2, -1
        /// otherwise.
        /// </summary>
        public virtual string FormatValue(double value, bool bAddUnit = true)
		{
			if (value.IsNaNOrInfinity())
				return "-";
		    if (yAxis == null)
                return TextFormatter.AutoFormat(value);
		    string valStr = Digital ? yAxis.ZoomedScale.FormatValue(value, 0, 0) : 
                                      yAxis.ZoomedScale.FormatValue(value, 2, -1);
		    string unit = Unit;
            if (bAddUnit && !String.IsNullOrEmpty(unit))
				return valStr + " " + unit;
			else
		        return valStr;
		}

		public string GetComment()
		{
		    // Null only when there is no channel. Both comments are joined with CRLF when both
		    // exist, and the result is empty when both are empty.
		    if (channelInfo?.Channel == null)
                return null;

            qualelia.Client.Data.IChannel ch = channelInfo.Channel;
            string ret1 = ch.Comment1?? string.Empty;
            string ret2 = ch.Comment2 ?? string.Empty;

            if (ret1.Length > 0 && ret2.Length > 0)
                return ret1 + "\r\n" + ret2;
            else if (ret1.Length > 0)
                return ret1;
            else if (ret2.Length > 0)
                return ret2;
            else
                return string.Empty;

		}

		public string Comment1
		{
			get
			{
                // Never null, unlike GetComment.
                if (channelInfo?.Channel == null)
					return string.Empty;
				string ret = channelInfo.Channel.Comment1 ?? string.Empty;
				if (ret.Length > 0)
					return ret;
				return string.Empty;
			}
		}

		public string Comment2
		{
			get
			{
                if (channelInfo?.Channel == null)
					return string.Empty;
				string ret = channelInfo.Channel.Comment2 ?? string.Empty;
				if (ret.Length > 0)
					return ret;
				return string.Empty;
			}
		}

		//-------------------------------------------------------------------------
		//Cloning
		//-------------------------------------------------------------------------
		public long Timebase
		{
			get 
			{
                // -1 when no channel is registered. GetAverage, GetMinMaxNew and GetCustomText
                // read it.
                return channelInfo?.Channel?.Timebase ?? -1;
			}
		}

		/// <summary>
		/// Builds a fresh reference through the factory, with the axis manager's provider id or -1
		/// when unattached, so the copy gets its own registration. Only paint style, color index
		/// and pen width are copied; dynamic, length and axis settings are not.
		/// </summary>
		public virtual ChannelRef Clone()
		{
			int provId = -1;
			if (_axis?.Manager != null)
				provId = _axis.Manager.ProviderId;
			ChannelRef ret = CreateChannelRef(Id, host, provId);			
			ret.paintStyle = paintStyle;
			ret.colorIndex = colorIndex;
			ret.penWidth = penWidth;
			return ret;
		}

		//-------------------------------------------------------------------------
		//Drag and drop handling
		//-------------------------------------------------------------------------

        private PrefYAxis oldYAxisConfig = null;

		public void OnDrop(Object dropOver, int position, Point dropPoint)
		{
			// With Ctrl held and an axis attached, a clone with a pen width one smaller is dropped
			// instead, and the original stays in place. The clone carries this axis's config so
			// its new axis can adopt it.
			if ((Control.ModifierKeys & Keys.Control) == Keys.Control && yAxis != null)
			{
				ChannelRef chanRef = Clone();	//Clone on ctrl drag
				chanRef.penWidth--;				//thinner than original
				chanRef.oldYAxisConfig = this.yAxis.Config;
				chanRef.OnInternalDrop(dropOver, position, dropPoint);
			}
			else
				OnInternalDrop(dropOver, position, dropPoint);
		}

		/// <summary>
		/// Dispatches on the drop target. A manager, a 2D graph, or an axis or channel on a 2D
		/// graph gets a new graph through DropOnManager. Any other graph, axis or channel moves
		/// this reference onto an existing or new axis. Afterwards the reference is selected in its
		/// manager.
		/// </summary>
		protected virtual void OnInternalDrop(Object dropOver, int position, Point dropPoint)
		{
			//Drop on GraphManager
			GraphManager graphMan = dropOver as GraphManager;
			if (graphMan != null)
			{
				DropOnManager(graphMan,position,dropPoint);
			}
			else
			{
				//Drop on Graph
				Graph graph = dropOver as Graph;
				if (graph != null)
				{
					Graph2D graph2D = graph as Graph2D;
					if (graph2D != null)
					{
						DropOnManager(graph2D.manager, position, dropPoint);
						return;
					}
					else
					{
						// The first axis is the target for digital channels and the one checked
						// for digital-only content.
						YAxis thisAxis = graph.yAxises[0];

						if (Digital)
						{
							//don't readd if same axis
							if (yAxis == thisAxis)
								return;
							if (yAxis != null)
								yAxis.RemoveChannel(this);
							thisAxis.AddChannel(this, -1);
						}
						else
						{
							YAxis oldAxis = this.yAxis;
							if (yAxis != null)
							{
								// Re-dropping the only channel of the only axis onto its own graph
								// would just rebuild the same axis, so the drop is skipped.
								if (yAxis.Graph == graph && graph.yAxises.Count == 1 && yAxis.channelRefs.Count == 1) //don't readd if same axis
									return;
								yAxis.RemoveChannel(this);
							}

							// A first axis that holds only digital channels takes the analog
							// channel directly. Otherwise a new axis is built on the old axis's X
							// and Y, or on ±10000 when there was no old axis.
							if (thisAxis.NrAnalog == 0 && thisAxis.NrDigital > 0)
								thisAxis.AddChannel(this, -1);
							else
							{
								double lowScale = -10000;
								double highScale = 10000;
                                
								if (oldAxis != null)
								{
									lowScale = oldAxis.X;
									highScale = oldAxis.Y;

									// The old axis's config replaces any config carried in by a
									// Ctrl-drag clone; it is cleared once applied.
									oldYAxisConfig = oldAxis.Config;
								}

								YAxis newAxis = new YAxis(graph, new ScaleDouble(lowScale, highScale));

								if (oldYAxisConfig != null)
								{
									newAxis.Config = oldYAxisConfig;
									newAxis.ApplyScaleMode();
									oldYAxisConfig = null;
								}

								newAxis.AddChannel(this, -1);
							}
						}
					}
				}
				else
				{

					//Drop on yAxis
					YAxis axis = dropOver as YAxis;
					if (axis != null)
					{
						if (yAxis == axis)
							return;  //Don't drop on yourself !

						if (axis.Graph is Graph2D)
						{
							DropOnManager(axis.Manager, position, dropPoint);
							return;
						}

						// Digital channels are redirected to the first axis of the graph,
						// whichever axis was hit.
						if (Digital)
						{  //transform the axis dragged on to a y2-axis
							axis = axis.Graph.yAxises[0];
							if (yAxis == axis)
								return;
						}

						if (yAxis != null)
							yAxis.RemoveChannel(this);
						axis.AddChannel(this, -1);
					}
					else
					{
						//Drop on channel, drop at same position as on hovered channel
						ChannelRef chan = dropOver as ChannelRef;
						if (chan != null)
						{
							if (this == chan) 
								return;

							if (chan.yAxis.Graph is Graph2D)
							{
								DropOnManager(chan.yAxis.Manager, position, dropPoint);
								return;
							}
						
							if (Digital)
							{
								// Digital: the hovered channel's index plus position is used only
								// when that channel sits on the first axis; otherwise -1 is
								// passed.
								YAxis axis2 = chan.yAxis.Graph.yAxises[0];
								if (yAxis != null)
									yAxis.RemoveChannel(this);
								int positi = -1;
								if (chan.yAxis == axis2)
								{
									positi = axis2.channelRefs.IndexOf(chan);
									positi += position;
								}
								axis2.AddChannel(this, positi);
							}
							else
							{
								if (yAxis != null)
									yAxis.RemoveChannel(this);
								YAxis axis2 = chan.yAxis;
								// Analog: a positive position inserts after the hovered channel,
								// so index 2 with position 1 gives 3. Zero or a negative position
								// inserts at the hovered channel's own index.
								int positi = axis2.channelRefs.IndexOf(chan);
								if (position > 0)
									positi += position;
								axis2.AddChannel(this, positi);
							}
						}
					}
				}
			}
			if (yAxis?.Manager != null)
				yAxis.Manager.SetSelectedChannel(this, this);
			
		}

		/// <summary>
		/// The passed position is replaced by the graph index under the drop point, converted to
		/// client coordinates. Non-vector channels get a YT graph, or YL for Hd length ids. The
		/// scale is a clone of the old axis's manual or zoomed scale, or, when there was no axis,
		/// GetMinMax over the manager's x range with a margin. Vectors get a T2D or L2D graph, add
		/// themselves to its first axis and autoscale its color axis.
		/// </summary>
		protected void DropOnManager(GraphManager dropManager, int position, Point dropPoint)
		{
			dropPoint = dropManager.PointToClient(dropPoint);
			position = dropManager.GetGraphIndexFromPoint(dropPoint.X, dropPoint.Y);

			YAxis oldAxis = this.yAxis;
			// Removal happens before the graph is created; oldAxis keeps the reference for the
			// scale and config.
			if (yAxis != null)
				yAxis.RemoveChannel(this);
			if (!IsVector)
			{
				GraphType type = GraphType.YT;
				if (this is HdChannelRef && HD.Client.Interfaces.HdChannelTypeEnum.IsLength(HD.Client.HdId.GetType(id)))
					type = GraphType.YL;
				Graph createdG = dropManager.CreateGraph(type, position);

				Scale scaleNew;
				if (oldAxis == null)
				{
					double min, max;
					GetMinMax(dropManager.XAxis.Range, true, out min, out max);
					scaleNew = new ScaleDouble(min, max);
				}
				else
				{
					scaleNew = (oldAxis.ScaleMode == ScaleModeEnum.Manual) ?
						oldAxis.ManualScale.Clone() :
						oldAxis.Zoomed.Clone();

					oldYAxisConfig = oldAxis.Config;
				}

				YAxis newAxis = new YAxis(createdG, scaleNew);

				if (oldYAxisConfig != null)
				{
					newAxis.Config = oldYAxisConfig;
					newAxis.ApplyScaleMode();
					oldYAxisConfig = null;
				}

				newAxis.AddChannel(this, -1);
			}
			else
			{
				GraphType type = GraphType.T2D;
				if (this is HdVectorChannelRef && HD.Client.Interfaces.HdChannelTypeEnum.IsLength(HD.Client.HdId.GetType(id)))
					type = GraphType.L2D;
				Graph2D createdG = dropManager.CreateGraph(type, position) as Graph2D;
				createdG.yAxises[0].AddChannel(this, -1);
				createdG.ColorAxis.AutoScale();
			}
		}

		//-------------------------------------------------------------------------
		//Xml load and save
		//-------------------------------------------------------------------------

		private static readonly int Version = 2;

		/// <summary>
		/// Writes a Channel element with Id and Version attributes. Subclasses add content through
		/// InternalSaveToXml, and LoadFromXml reads the same shape back.
		/// </summary>
		public void SaveToXml(XmlWriter xmlOut)
		{
			xmlOut.WriteStartElement("Channel");
			xmlOut.WriteAttributeString("Id", Id);
			xmlOut.WriteAttributeString("Version", Version.ToString());
			InternalSaveToXml(xmlOut);
			xmlOut.WriteEndElement();
		}

		protected virtual void InternalSaveToXml(XmlWriter xmlOut)
		{
			// Filled is written next to PaintStyle so that loading can fall back on it when
			// PaintStyle is missing.
			XmlHelper.AddElement(xmlOut, "ColorIndex", colorIndex);
			XmlHelper.AddElement(xmlOut, "PenWidth", penWidth);
			XmlHelper.AddElement(xmlOut, "Filled", Filled);
			XmlHelper.AddElement(xmlOut, "PaintStyle", (int)PaintStyle);

			Util.SaveChannel(xmlOut, "DynamicColor", dynamicColorId);
			Util.SaveChannel(xmlOut, "DynamicWidth", dynamicWidthId);
			Util.SaveChannel(xmlOut, "DynamicVisibility", dynamicVisibilityId);

			Util.SaveChannel(xmlOut, "LengthChannel", lengthChannelId);
			XmlHelper.AddElement(xmlOut, "LengthResolution", (double)lengthRes);
		}

		/// <summary>
		/// Current values serve as defaults for missing elements. The dynamic and length ids go
		/// through their property setters, so each loaded id is registered with the provider.
		/// Visibility defaults to Util.VisibleId rather than Util.InvalidId.
		/// </summary>
		protected virtual void InternalLoadFromXml(XmlNode channelNode, int version)
		{
			colorIndex = XmlHelper.LoadElementInt(channelNode, "ColorIndex", ColorIndex);
			PenWidth = XmlHelper.LoadElementInt(channelNode, "PenWidth", PenWidth);
			bool filled = XmlHelper.LoadElementBool(channelNode, "Filled", Filled);
			int paintStyleI = XmlHelper.LoadElementInt(channelNode, "PaintStyle", -1);

			// -1 means no PaintStyle element was found. Text channels then get Text; otherwise
			// Filled picks Fill or Normal.
			if (paintStyleI == -1)
				PaintStyle = IsText ? ChannelPaintStyle.Text : filled ? ChannelPaintStyle.Fill : ChannelPaintStyle.Normal;
			else
				PaintStyle = (ChannelPaintStyle)paintStyleI;

			string id = Util.InvalidId;
			Util.LoadChannel(channelNode, "DynamicColor", ref id);
			DynamicColorId = id;

			id = Util.InvalidId;
			Util.LoadChannel(channelNode, "DynamicWidth", ref id);
			DynamicWidthId = id;

			id = Util.VisibleId;
			Util.LoadChannel(channelNode, "DynamicVisibility", ref id);
			DynamicVisibilityId = id;

			id = Util.InvalidId;
			Util.LoadChannel(channelNode, "LengthChannel", ref id);
			LengthChannelId = id;
			LengthResolution = (float)XmlHelper.LoadElementDouble(channelNode, "LengthResolution", LengthResolution);
		}

		public static ChannelRef LoadFromXml(XmlNode channelNode, 
            qualelia.Client.View.IViewHost3 viewHost, int providerId)
		{
			// A missing Id attribute throws. A missing or unparsable Version leaves version at 0.
			string id = channelNode.Attributes["Id"].Value;
			string versionS = channelNode.Attributes["Version"]?.Value;
			int version = 0;
			if (!String.IsNullOrEmpty(versionS))
				int.TryParse(versionS, out version);

			// Created without channel info, so the new reference registers its own id before the
			// settings load.
			ChannelRef chanRef = CreateChannelRef(id, viewHost, providerId);
			chanRef.InternalLoadFromXml(channelNode, version);

			return chanRef;
		}

		protected bool IsPlr()
		{
			// True when the axis manager is in PlrMode or when the host offers marker
			// synchronization.
			if (yAxis != null && yAxis.Manager.PlrMode)
				return true;

            if (host != null && host.GetService(typeof(qualelia.Client.View.IMarkerSynchronization)) != null)
                return true;
            
            if (IsPlrAnalyzer())
                return true;

            return false;
		}

        protected bool IsPlrAnalyzer()
        {
            // The presence of the marker synchronization service alone decides this.
            if (host != null && host.GetService(typeof(qualelia.Client.View.IMarkerSynchronization)) != null)
                return true;

            return false;
        }

		public virtual PrefGraph GetGraphPreferences()
		{
			// Analyzer preferences win over the Plr preferences, which win over the plain graph
			// preferences.
			if( IsPlr())
                return IsPlrAnalyzer() ? Preferences.PlrAnalyzerGraph : Preferences.PlrGraph;
            else
                return Preferences.Graph;
		}

		/// <summary>
		/// Appends this id and the color, length and width ids in use. The visibility channel is
		/// not added, and the list is not checked for duplicates.
		/// </summary>
		public virtual void GetAllChannels(List<string> channels)
		{
			channels.Add(this.id);
			if (this.dynamicColorId != Util.InvalidId)
				channels.Add(this.dynamicColorId);
			if (this.lengthChannelId != Util.InvalidId)
				channels.Add(this.lengthChannelId);
			if (this.dynamicWidthId != Util.InvalidId)
				channels.Add(this.dynamicWidthId);
		}
	}
}
