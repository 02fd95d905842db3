/*
 * Shows live channel values on gauges in a gauge container, saves and restores the gauge layout as
 * XML, prints it, and edits it through a modal properties dialog. Each input value in the
 * container is matched by name to a channel reference held in channels. AdvanceTime copies each
 * channel's value at its provider's current time into the matching input value. Whenever the
 * container's contents are replaced, by loading XML or applying the dialog, UpdateChannels
 * releases references to names that vanished and requests references for new ones. A panel whose
 * LoadFromXml has not run before its control handle is created opens the properties dialog shortly
 * afterwards.
 */
using Dundas.Gauges.WinControl;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;
using qualelia.Views.Gauges.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.Views.Gauges
{
	class GaugePanel : IMultiSourceView, IViewWithProperties2, IPrintable, ILicensedView
	{

		private IViewHost3 host;		
		
		
		/// <summary>
		/// Only the index and the print background live here; Index is written to the saved XML and
		/// PrintBack is used by Print.
		/// </summary>
		private GaugeStyle style;


		private GaugeContainer gc;

		/// <summary>
		/// References obtained from the data provider, one per container input value name;
		/// RemoveChannels sets this to null on disposal.
		/// </summary>
		private List<IChannelInfo2> channels;
		private ContextMenuStrip contextMenu;

        private Timer initTimer;


		/// <summary>
		/// Starts from an empty container without auto layout and with a transparent, zero-width
		/// rectangular back frame, so only gauges from the dialog or loaded XML appear.
		/// </summary>
		public GaugePanel(IViewHost3 host)
		{
            this.host = host;			

			style = new GaugeStyle();
			channels = new List<IChannelInfo2>();
			gc = new GaugeContainer();

			gc.NumericIndicators.Clear();
			gc.CircularGauges.Clear();
			gc.LinearGauges.Clear();
			gc.AutoLayout = false;
			// UpdateTime is the reciprocal of this value; with 20 it is 0.05 seconds.
			gc.RefreshRate = 20;

			gc.BackFrame.FrameShape = BackFrameShape.Rectangular;
			gc.BackFrame.BackGradientType = GradientType.None;
			gc.BackFrame.FrameStyle = BackFrameStyle.Simple;
			gc.BackFrame.BackColor = Color.Transparent;
			gc.BackFrame.FrameWidth = 0;

			gc.HandleCreated += new EventHandler(gc_HandleCreated);

            this.gc.MouseUp += gc_MouseUp;
		}



        #region ViewHelperMethods

        public const string PluginViewType = "GaugePanel";

        /// <summary>
        /// Writes the container's custom content to an in-memory binary stream; SetData uses the
        /// same serializer settings so the two form a matching round trip.
        /// </summary>
        static Stream GetData(GaugeContainer gc)
		{
			gc.Serializer.Format = SerializationFormat.Binary;
			gc.Serializer.Content = SerializationContent.Custom;
			gc.Serializer.TemplateMode = false;
			MemoryStream ms = new MemoryStream();
			gc.Serializer.Save(ms);
			return ms;
		}

		static void SetData(GaugeContainer gc, Stream data)
		{
			gc.Serializer.Format = SerializationFormat.Binary;
			gc.Serializer.Content = SerializationContent.Custom;
			gc.Serializer.TemplateMode = false;
			gc.Serializer.Load(data);
		}

		/// <summary>
		/// Copies the container through a binary save and load, so the properties dialog edits a
		/// separate container and the live one changes only when Apply copies it back.
		/// </summary>
		static GaugeContainer Duplicate(GaugeContainer gc)
		{
			GaugeContainer result = new GaugeContainer();
			SetData(result, GetData(gc));
			return result;
		}

		#endregion ViewHelperMethods


		#region ViewStuff

        bool locked;
        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        bool hidden;
        public bool Hidden
        {
            get
            {
                return hidden;
            }
            set
            {
                hidden = false;
            }
        }

        bool realTime = true;
        public bool Realtime
        {
            get { return realTime; }
            set { realTime = value; }
        }

		/// <summary>
		/// While a drag is in progress, pause makes AdvanceTime return without updating any value.
		/// </summary>
		public void HandleBeginDrag()
		{
			pause = true;
		}

		public void HandleEndDrag()
		{
			pause = false;
		}

		public event EventHandler BeginDrag = delegate { };
		public event EventHandler EndDrag = delegate { };

       

		public Control MainControl
		{
			get { return gc; }
		}

		string name = Resources.GaugePanel;

		public string ViewType
		{
			get { return PluginViewType; }
		}

		public string ViewName
		{
			get { return name; }
			set { name = value; }
		}

		public TimeSpan UpdateTime
		{
			get { return TimeSpan.FromSeconds(1.0 / gc.RefreshRate); }
		}

        bool pause;
		/// <summary>
		/// Returns at once when not in real time or while paused. For each input value it finds the
		/// channel whose Id equals the value's name; values with no match or no data keep their
		/// last value. The time comes from the advanceInfos entry at the channel's ProviderId, so
		/// the array must cover every provider id in use.
		/// </summary>
		public void AdvanceTime(AdvanceInfo[] advanceInfos)
		{
			if (!realTime)
				return;
			if (pause)
				return;



			foreach (InputValue val in gc.Values)
			{
                IChannelInfo2 channel = channels.Find(i => i.Id == val.Name);
                if (channel?.Data != null)
                    val.Value = channel.Data.GetDouble(advanceInfos[channel.ProviderId].AdvanceTime);
			}
		}

		public void AdvanceTime(long timeRef, bool bTimeResync)
		{
		}

		public void OnChannelsUpdated()
		{
		}

        #endregion ViewStuff
        	


		/// <summary>
		/// Reconciles references with the container's input value names. Example: channels A and B
		/// with values B and C releases A, keeps B, and asks the provider for C, giving B plus
		/// whatever the provider returns.
		/// </summary>
		private void UpdateChannels()
		{
			List<string> removeChannels = new List<string>();
			List<IChannelInfo2> fchannels = new List<IChannelInfo2>();

			foreach (IChannelInfo2 channel in channels)
			{
				if (gc.Values.GetByName(channel.Id) == null)
					removeChannels.Add(channel.Id);
				else
					fchannels.Add(channel);
			}

			// When the host has no data provider, nothing is released here.
			host.DataProvider?.RemoveReferences(removeChannels.ToArray());

			List<string> addChannels = new List<string>();


			foreach (InputValue val in gc.Values)
			{
				if (fchannels.Find(i => i.Id == val.Name) == null)
					addChannels.Add(val.Name);
			}

            // Without an IDataProvider2 service the method returns before reassigning channels, so
            // the previous list stays in place.
            IDataProvider2 dp = host.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (dp == null)
                return;

            IChannelInfo2[] extChannels;
            // References the provider returns for the new names are appended to the kept ones.
            dp.AddReferencesEx(addChannels.ToArray(), out extChannels);

            if (extChannels != null)
                fchannels.AddRange(extChannels);

            this.channels = fchannels;
		}

        /// <summary>
        /// True until the first handle creation or a load; it guards the one-time automatic
        /// properties dialog.
        /// </summary>
        private bool initShowProp = true;

		/// <summary>
		/// The back frame takes the parent's color so the panel blends with it. The dialog opens
		/// from a 200 ms one-shot timer instead of inside the handle-creation event.
		/// </summary>
		private void gc_HandleCreated(object sender, EventArgs e)
		{
			if (initShowProp == false)
				return;
			gc.BackFrame.BackColor = gc.Parent.BackColor;
            initTimer = new Timer();
            initTimer.Interval = 200;
            initTimer.Tick += initTimer_Tick;
            initShowProp = false;
            initTimer.Start();
		}
        
        /// <summary>
        /// Stops and detaches the timer before opening the dialog, so the dialog opens only once.
        /// </summary>
        private void initTimer_Tick(object sender, EventArgs e)
        {
            initTimer.Stop();
            initTimer.Tick -= initTimer_Tick;
            initTimer = null;
            OnShowProperties(this, EventArgs.Empty);
        }

		/// <summary>
		/// Writes a GaugePanel element containing the serialized gauges inside Container, followed
		/// by the style index in Style. LoadFromXml and GaugePlugin.GetChannels read this layout.
		/// </summary>
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement(PluginViewType);
			xmlOut.WriteStartElement("Container");
			gc.Serializer.Format = SerializationFormat.Xml;
			gc.Serializer.Content = SerializationContent.Custom;
			gc.Serializer.TemplateMode = false;
			gc.Serializer.Save(xmlOut);
			xmlOut.WriteEndElement();
			XmlHelper.AddElement(xmlOut, "Style", style.Index);
			xmlOut.WriteEndElement();
		}

		/// <summary>
		/// Clears initShowProp first so a restored panel does not open the dialog. Without a
		/// GaugePanel child nothing changes. Without Container only the style index is read, with a
		/// default of 0.
		/// </summary>
		public void LoadFromXml(XmlNode xmlIn)
		{
            initShowProp = false;
			XmlNode plugin = xmlIn[PluginViewType];
			if (plugin == null) return;
			xmlIn = plugin["Container"];
            if (xmlIn != null)
            {
                gc.Serializer.Format = SerializationFormat.Xml;
                gc.Serializer.Content = SerializationContent.Custom;
                gc.Serializer.TemplateMode = false;
                gc.Serializer.Load(new StringReader(xmlIn.InnerXml));
                UpdateChannels();
            }
			style.Index = XmlHelper.LoadElementInt(plugin, "Style", 0);

		}

		public void AddChannel(string id)
		{
		}

		/// <summary>
		/// Appends ids to the caller's list and skips null entries; the parameter shadows the
		/// field, hence this.channels.
		/// </summary>
		public void GetChannels(List<string> channels)
		{
			foreach (IChannelInfo2 channel in this.channels)
			{
				if (channel != null)
					channels.Add(channel.Id);
			}
		}

		/// <summary>
		/// Channel references are released first, while the host and the list are still available,
		/// and then the menu and the container are disposed.
		/// </summary>
		public void Dispose()
		{
			RemoveChannels();

			if (contextMenu != null)
				contextMenu.Dispose();
			contextMenu = null;

			if (gc != null)
				gc.Dispose();
			gc = null;
		}

		/// <summary>
		/// Sends all collected ids in one call and sets channels to null, so later calls return
		/// immediately.
		/// </summary>
		private void RemoveChannels()
		{
			if (channels == null)
				return;
			if (channels.Count == 0)
				return;

			List<string> removeChannels = new List<string>(channels.Count);

			foreach(IChannelInfo2 channeel in channels) {
				if (channeel == null)
					return;
				removeChannels.Add(channeel.Id);
			}
			if (removeChannels.Count > 0)
                host.DataProvider.RemoveReferences(removeChannels.ToArray());

			channels.Clear();
			channels = null;
		}


		/// <summary>
		/// Each right click rebuilds the one-item menu, so the item's enabled state follows the
		/// current Locked value.
		/// </summary>
		void gc_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (contextMenu == null)
					contextMenu = new ContextMenuStrip();
				contextMenu.Items.Clear();
				ToolStripItem item = new ToolStripMenuItem(Resources.Properties + "...",
                    Resources.prop_small, OnShowProperties);
				item.Enabled = !locked;
				contextMenu.Items.Add(item);
				contextMenu.Show(gc, new Point(e.X, e.Y));
			}
		}

		private void OnShowProperties(object sender, EventArgs e)
		{           
            ShowProperties(gc.FindForm());
		}

		/// <summary>
		/// Raises BeforePropertiesShown, then opens a modal dialog on a duplicated container and a
		/// cloned style. If PropertiesShown has handlers, they fill a root node, and its first
		/// child is passed to the dialog as extra pages. Apply events go to OnApplyProperties;
		/// closing without applying leaves the panel unchanged.
		/// </summary>
		public void ShowProperties(IWin32Window parent)
		{
            if (BeforePropertiesShown != null) 
                BeforePropertiesShown(null, this);
            		
			GenericViewProperties props = new GenericViewProperties();
			props.Save += new EventHandler(OnApplyProperties);


            using (GaugePropertiesForm frm = new GaugePropertiesForm(Duplicate(gc), style.Clone(), host))
            {
                frm.StartPosition = FormStartPosition.CenterScreen;
                if (PropertiesShown != null)
                {
                    var node = new DynamicViewPropertiesNode(String.Empty, null, null, false);
                    PropertiesShown(node, this);
                    frm.AddDynamicPropertiesNode(node.Nodes[0] as DynamicViewPropertiesNode);
                }
                try
                {
                    frm.Apply += new EventHandler(OnApplyProperties);			                
                    frm.ShowDialog(parent);
			        frm.Apply-= new EventHandler(OnApplyProperties);			        
                }
                catch (Exception)
                {
                    
                }
                
            }
		}

		/// <summary>
		/// Ignores any sender other than the dialog. Loads the dialog's container into the live one
		/// and restores the size held before loading, so the edited layout does not resize the
		/// panel. Then it syncs channel references and raises PropertiesApplied.
		/// </summary>
		public void OnApplyProperties(object sender, EventArgs e)
		{         
			Size size = gc.Size;
			GaugePropertiesForm dlg = sender as GaugePropertiesForm;
			if (dlg == null)
				return;
            SetData(gc, GetData(dlg.GaugeContainer));
            style = dlg.Style.Clone();            
			gc.Size = size;
			UpdateChannels();

            if (PropertiesApplied != null)
                PropertiesApplied(null, this);
		}

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;


        public Size PixelSize
        {
            get { return this.gc.ClientSize; }
        }

        /// <summary>
        /// Uses the style's print background only for the print paint and then restores the
        /// on-screen color.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect)
        {
            Color printBack = gc.BackFrame.BackColor;			
            gc.BackFrame.BackColor = style.PrintBack;
            gc.Printing.PrintPaint(printGfx, printRect);
            gc.BackFrame.BackColor = printBack;            
        }

        #region ILicensedView Members

        public int RequiredLicense 
        {
            get { return 148; }
        }
        bool bLicensed = false;
        public bool Licensed 
        {
            get { return bLicensed; }
            set { bLicensed = value; }
        }
        #endregion
    }
}
