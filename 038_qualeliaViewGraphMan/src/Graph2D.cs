/*
 * Displays a two-dimensional graph: a value axis holding a vector channel, a color axis scaled 0
 * to 100, and two optional zone channels, all drawn by a Graph2DContent control. Zone ids pass
 * through setters that release the previous data provider reference and request a new one, and
 * OnRemove releases both and unsubscribes from the manager. Layout runs in two phases: the first
 * reserves room for the color axis, the second moves it beside the value axis or the inner area.
 * Before the x axis advances, a traverse vector channel may report extra pixels, which the next
 * content update or range update adds to the invalid band and then resets to zero. XML save and
 * load use the same element names, so a saved graph restores its zones and color axis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using qualelia.View.Utility;
using qualelia.View.GraphMan.Utility;

using qualelia.Client.Data;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// Is a two-dimensional graph
	/// </summary>
	public class Graph2D : Graph
	{
		/// <summary>
		/// Channel infos obtained from the data provider for the zone ids; null while no reference
		/// is held. They are set only through UpdateChannel and cleared in OnRemove.
		/// </summary>
		protected IChannelInfo2 beginZone;
		protected IChannelInfo2 endZone;

		/// <summary>
		/// Util.InvalidId means no zone; the id is still written to XML in that case but left out
		/// of GetAllChannels.
		/// </summary>
		protected string beginZoneId;
		protected string endZoneId;

		private ColorAxis colorAxis;
		
		private PrefGraph2D config2D;

		/// <summary>
		/// Largest pixel count returned by the traverse channel's AdvanceTime since the last
		/// redraw; it goes back to 0 after UpdateRange, or after UpdateContent with a positive
		/// delta.
		/// </summary>
		private int extraPixels;

		private Graph2DContent Content2D { get { return (Graph2DContent)content; } }
		public ColorAxis ColorAxis { get { return colorAxis; } }
		/// <summary>
		/// The setter keeps value.Clone() instead of the passed instance, and a null value throws
		/// here.
		/// </summary>
		public PrefGraph2D Config2D { get { return config2D; }  set { config2D=value.Clone(); } }
		
		public IChannelInfo2 BeginZone { get { return beginZone; } }
		public IChannelInfo2 EndZone   { get { return endZone; } }

		public string BeginZoneId
		{
			get { return beginZoneId; }
			set 
			{ 
				// Assigning the current id again does nothing, so the held reference is neither
				// released nor requested again.
				if (beginZoneId!=value)
				{
					beginZoneId=value;
					UpdateChannel(beginZoneId, ref beginZone); 
				}
			}
		}

		public string EndZoneId
		{
			get { return endZoneId; }

			set 
			{ 
				if (endZoneId!=value)
				{
					endZoneId=value;
					UpdateChannel(endZoneId, ref endZone); 
				}
			}
		}

		internal VectorChannelRef GetVectorChannel()
		{
			// Only the first value axis is checked; with no axes, or a first axis of another type,
			// the result is null.
			if (yAxises.Count>0 && yAxises[0] is YAxis2D)
			{
				return ((YAxis2D)yAxises[0]).GetVectorChannel();			    
			}
			return null;
		}

		internal ChannelRef Get2DChannel()
		{
			if (yAxises.Count > 0 && yAxises[0] is YAxis2D)
			{
				return ((YAxis2D)yAxises[0]).GetFirstChannel();
			}
			return null;
		}

		internal bool HasTraverseChannel
		{
			get
			{
				// A null vector channel fails the type test, so this is false then.
				return GetVectorChannel() is qualelia.View.GraphMan.Traverse.ITraverseVectorChannelRef;
			}
		}

		#region Constructors
		public Graph2D(GraphManager manager, XAxis xAxis) : this (manager, xAxis, -1)
		{

		}

		public Graph2D(GraphManager manager, XAxis xAxis, int pos) : base(manager, xAxis, GraphType.T2D, pos)
		{
			config2D=Preferences.Graph2D;

			// The new YAxis2D is not stored in a field; the rest of this class reaches the value
			// axis only through yAxises[0].
			new YAxis2D(this, new ScaleDouble(0.0, 1.0));
			colorAxis = new ColorAxis(this, new ScaleDouble(0.0, 100.0) );

			beginZone = null;
			endZone   = null;
			beginZoneId = Util.InvalidId;
			endZoneId   = Util.InvalidId;

            if (manager != null)
            {
                // OnRemove removes this handler, so a removed graph no longer receives time
                // advances.
                manager.BeforeXAxisAdvanceTime += OnAdvanceTime;
            }
		}
		#endregion Constructors

		protected override void CreateContent()
		{
			// The content control is created and added to the manager once; later calls only redo
			// its layout.
			if (_content==null)
			{
				manager.SuspendLayout();
				_content = new Graph2DContent(this);
                manager.Controls.Add(content);
				manager.ResumeLayout(false);				
			}
			_content.UpdateLayout();
		}

		public override int OnLayoutPhase1(Graphics gfx, Rectangle rectGraph, Size sizeFont, ref int barsWidth)
		{
			int prevSize=base.OnLayoutPhase1(gfx, rectGraph, sizeFont, ref barsWidth);
			// Adds the color axis size to the base result so its room is reserved in the graph's
			// extent.
			return prevSize+colorAxis.OnLayout(gfx, rectAll, rectInner);
		}

		public override void OnLayoutPhase2(Graphics gfx, int axisWidth, Size sizeFont, int barsWidth)
		{	
			base.OnLayoutPhase2(gfx, axisWidth, sizeFont, barsWidth);
			LayoutType layout = manager.LayoutType;
			// When the value axis and signal bars swap sides, the direction is mirrored so the
			// color axis follows them to the other side.
			if(SwitchValueAxisAndSignalBarsPosition)
			switch (layout)
			{
				case LayoutType.LeftToRight:
					layout = LayoutType.RightToLeft;
					break;
				
				case LayoutType.RightToLeft:
					layout = LayoutType.LeftToRight;
					break;

				case LayoutType.TopToBottom:
					layout = LayoutType.BottomToTop;
					break;

				case LayoutType.BottomToTop:
					layout = LayoutType.TopToBottom;
					break;
			}
			//inner value axis position
			int iPos=0;
			// With the value axis shown, the color axis sits against its outer edge. For example,
			// LeftToRight with the value axis at X 50 and a color axis 20 wide gives iPos 30.
			if (manager.Config.ShowYAxis)
			{
				switch (layout)
				{
					case LayoutType.LeftToRight:							
						iPos=yAxises[0].RectAll.X-colorAxis.RectAll.Width;
						break;
					
					case LayoutType.RightToLeft:
						iPos=yAxises[0].RectAll.Right;
						break;

					case LayoutType.TopToBottom:
						iPos=yAxises[0].RectAll.Top-colorAxis.RectAll.Height;
						break;

					case LayoutType.BottomToTop:
						iPos=yAxises[0].RectAll.Bottom;
						break;
				}	
			}
			else
			{	
				// Without a value axis, the color axis sits outside the inner area beyond the
				// signal bars. For example, RightToLeft with rectInner.Right 400 and barsWidth 12
				// gives iPos 412.
				switch (layout)
					{
						case LayoutType.LeftToRight:							
							iPos=rectInner.X-colorAxis.RectAll.Width-barsWidth;
							break;
					
						case LayoutType.RightToLeft:
							iPos=rectInner.Right+barsWidth;
							break;

						case LayoutType.TopToBottom:
							iPos=rectInner.Top-colorAxis.RectAll.Height-barsWidth;
							break;

						case LayoutType.BottomToTop:
							iPos=rectInner.Bottom+barsWidth;
							break;
					}
			}
			
			Rectangle rect=colorAxis.RectAll;
			// Only the coordinate along the layout direction is changed; the other keeps the value
			// set during phase 1.
			if (manager.IsLayoutHorizontal)
			{
				rect.X=iPos;				
			}
			else
			{
				rect.Y=iPos;
			}
			// Rectangle is a struct, so the edited copy must be assigned back.
			colorAxis.RectAll=rect;
		}

		public override void OnEndLayout()
		{
			base.OnEndLayout();
			
			colorAxis.OnEndLayout();
		}

		public override void OnRemove(bool bDisposeChannels)
		{
			colorAxis.OnRemove();			
			// Zone references belong to this graph alone and are released even when its channels
			// are kept.
			if (beginZone!=null) 
			{ 
				manager.DataProvider.RemoveReferences(new string[] {beginZone.Id}); 
				beginZone=null; 
			}
			if (endZone!=null)   
			{ 
				manager.DataProvider.RemoveReferences(new string[] {endZone.Id}); 
				endZone=null; 
			}
            if (manager != null)
            {
                manager.BeforeXAxisAdvanceTime -= OnAdvanceTime;
            }
			base.OnRemove (bDisposeChannels);
		}

		protected override Graph CreateCopy(GraphManager newManager, int newPosition)
		{
			Graph2D newGraph=newManager.CreateGraph(this.GraphType, newPosition) as Graph2D;
			
			newGraph.GraphConfig=GraphConfig;
			newGraph.Config2D=Config2D;

			// Only the first channel of the first value axis is copied. Unzoomed and Config are
			// set before ApplyScaleMode, so the copy's scale is computed from the copied settings.
			newGraph.yAxises[0].AddChannel(yAxises[0].channelRefs[0], -1);
			newGraph.yAxises[0].Unzoomed=yAxises[0].Unzoomed;
			newGraph.yAxises[0].Config=yAxises[0].Config;
			newGraph.yAxises[0].ApplyScaleMode();

			newGraph.ColorAxis.ColorList=this.ColorAxis.ColorList;
			newGraph.ColorAxis.Unzoomed=this.ColorAxis.Unzoomed;
			newGraph.ColorAxis.Config=this.ColorAxis.Config;
			newGraph.ColorAxis.ApplyScaleMode();

			// Zones are assigned through the setters, so the copy requests and holds its own
			// references to the zone channels.
			newGraph.BeginZoneId=beginZoneId;
			newGraph.EndZoneId=endZoneId;

			return newGraph;
		}

		public override void AutoScale()
		{
			base.AutoScale();
			colorAxis.AutoScale();
		}

		public override void ApplyScaleMode()
		{
			base.ApplyScaleMode();
			colorAxis.ApplyScaleMode();
		}

		protected override void InternalSaveToXml(XmlTextWriter xmlOut)
		{
			base.InternalSaveToXml(xmlOut);

			// Writes ShowCrossProfile and each zone as a Channel element with an Id attribute;
			// InternalLoadFromXml reads the same names back.
			xmlOut.WriteStartElement("Config2D");

			XmlHelper.AddElement(xmlOut, "ShowCrossProfile",config2D.ShowCrossProfile);
			SaveChannel(xmlOut, "BeginZone", beginZoneId);
			SaveChannel(xmlOut, "EndZone", endZoneId);

			xmlOut.WriteEndElement();	

			xmlOut.WriteStartElement("ColorAxis");
			colorAxis.SaveToXml(xmlOut);
			xmlOut.WriteEndElement();
		}

		protected override void InternalLoadFromXml(System.Xml.XmlNode graphNode, int version)
		{
			base.InternalLoadFromXml(graphNode, version);

			XmlNode node=graphNode["Config2D"];

			// When the element is absent, the current setting is kept as the default.
			config2D.ShowCrossProfile=XmlHelper.LoadElementBool(node, "ShowCrossProfile", config2D.ShowCrossProfile);
			
			// Loading goes through the setters, so the restored zones acquire their data provider
			// references.
			BeginZoneId=LoadChannel(node, "BeginZone");
			EndZoneId=LoadChannel(node, "EndZone");
			
			Axis.LoadFromXml(graphNode["ColorAxis"], manager, this, version);
		}

		protected void SaveChannel(XmlTextWriter xmlOut, string name, string id)
		{
			xmlOut.WriteStartElement(name);

			xmlOut.WriteStartElement("Channel");

			xmlOut.WriteAttributeString("Id", id);
						
			xmlOut.WriteEndElement();

			xmlOut.WriteEndElement();
		}
		
		protected string LoadChannel(XmlNode node, string name)
		{
			XmlNode zone=node[name];
			// A missing zone element or Channel element yields Util.InvalidId.
			if (zone==null) return Util.InvalidId;
			if (zone["Channel"]==null) return Util.InvalidId;

			string id=zone["Channel"].GetAttribute("Id");			
			return (id!=null)? id : Util.InvalidId;
		}

		public override void GetAllChannels(List<string> channels)
		{
			base.GetAllChannels(channels);
			if (beginZoneId!=Util.InvalidId) channels.Add(beginZoneId);
			if (endZoneId!=Util.InvalidId) channels.Add(endZoneId);
		}

		protected void UpdateChannel(string id, ref IChannelInfo2 channel)
		{
			// The old reference is released before the new one is requested. If the provider
			// returns no channel, channel stays null while the id field keeps the new id.
			if (channel!=null) 
			{ 
				manager.DataProvider.RemoveReferences(new string[] {channel.Id}); 
				channel=null; 
			}

			IChannelInfo2[] newChannels;
			manager.DataProvider.AddReferencesEx(new string[] {id}, out newChannels);
			if (newChannels!=null && newChannels.Length>0)
			{
				channel=newChannels[0];
			}		
		}

		public override bool UpdateDynamicScales(long timeRef, bool updateManualScales = true)
		{
			bool changed = base.UpdateDynamicScales(timeRef, updateManualScales);

			if (colorAxis.UpdateDynamicScale(timeRef))
				changed = true;

			return changed;
		}

        private void OnAdvanceTime(long timeRef)
        {
            qualelia.View.GraphMan.Traverse.ITraverseVectorChannelRef vectorChannel = GetVectorChannel() as qualelia.View.GraphMan.Traverse.ITraverseVectorChannelRef;
            if (vectorChannel != null)
            {
                // Math.Max keeps the largest value across several advances before one redraw;
                // advances returning 3 and then 5 leave 5.
                extraPixels = Math.Max(extraPixels, vectorChannel.AdvanceTime(timeRef));
            }
        }

        public override void UpdateContent(int deltaPixels)
        {
            // The extra pixels widen the invalid band only when the content actually scrolls.
            // After the base redraw, the band is restored and the count is cleared.
            if(deltaPixels > 0)
                (content as Graph2DContent).IncreaseInvalidPixels(extraPixels);
            base.UpdateContent(deltaPixels);
            if (deltaPixels > 0)
            {
                (content as Graph2DContent).RestoreInvalidPixels();
                extraPixels = 0;
            }
        }

        public override void UpdateRange(int pixelBegin, int pixelEnd)
        {
            // An empty range returns early and leaves extraPixels for the next update.
            if (pixelBegin == pixelEnd) return;
            
            (content as Graph2DContent).IncreaseInvalidPixels(extraPixels);
            base.UpdateRange(pixelBegin, pixelEnd);
            (content as Graph2DContent).RestoreInvalidPixels();
            extraPixels = 0;
        }
	}
}
