/*
 * Shows the archiver state of one connected server as a tree and refreshes it while the control is
 * visible. A one-shot System.Timers timer calls OnTimedEvent on a pool thread. OnTimedEvent
 * fetches an ArchStatus, marshals it to the UI thread and re-arms the timer.
 * Client_OnArchiverStatusChanged updates the existing nodes in place by position instead of
 * rebuilding them, and hands each level to the AddLevel overload for its status type. Snapshots or
 * file paths kept in node Tags feed the right-click menu and double-click, which send manual
 * triggers, open the analyzer or open a directory. Setting Client or changing visibility starts
 * and stops the polling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.Properties;
using System.IO;
using System.Diagnostics;
using qualelia.Server.Archiver;
using qualelia.Logging;
using System.Timers;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using qualelia.Client.MultiLanguage;
using System.Text;
using Timer = System.Timers.Timer;

namespace qualelia.Client
{
	public class ArchiverStatusControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		private ImageList imageList;
		private TreeControl tree;
		/// <summary>
		/// One-shot timer whose Elapsed handler runs on a thread-pool thread, so every tree change
		/// it causes has to be marshalled to the UI thread.
		/// </summary>
		private Timer timer;
		private ContextMenuStrip menu;
		/// <summary>
		/// Null means no server, and the tree then shows only the placeholder node.
		/// </summary>
		private PdaClient _client;
		/// <summary>
		/// Polling period in milliseconds, 2000 by default.
		/// </summary>
		private int _updateIntervall;

		/// <summary>
		/// Monospace font for ML nodes, so the space padding added in AddQdrStatus and the HD
		/// AddLevel lines up in columns.
		/// </summary>
		private Font _drawFont;

		public ArchiverStatusControl()
		{
			_drawFont= new Font(FontFamily.GenericMonospace, 8.25f);
			InitializeComponent();
			// AddStrip cuts the strip into 16x16 images using the ImageSize set in
			// InitializeComponent, so that call must come first; the ArchiverImages indexes point
			// into this strip.
			imageList.Images.AddStrip(Resources.ArchiverStatusImages);
			_client = null;
			// _client is null here, so this fills the empty tree with the single "NoServers" node.
			Client_OnArchiverStatusChanged(null);
			_updateIntervall = 2000;

			// The timer is created stopped and with AutoReset off, so each Start gives exactly one
			// Elapsed; OnTimedEvent calls Start again at its end, and the next tick is timed from
			// when the previous one finished.
			timer = new Timer(_updateIntervall);
			timer.AutoReset = false;
			timer.Stop();
			timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
			
		}

		/// <summary>
		/// Clearing Client stops the timer and resets the tree to the placeholder. The context menu
		/// is created lazily outside components, so it needs its own Dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				Client = null;	

				if(menu != null)
				{
					menu.Dispose();
					menu = null;
				}
				
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imageList = new ImageList(this.components);
			this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
			this.SuspendLayout();
			//
			// imageList
			//
			this.imageList.ColorDepth = ColorDepth.Depth24Bit;
			this.imageList.ImageSize = new Size(16, 16);
			this.imageList.TransparentColor = Color.Magenta;
			//
			// tree
			//
			this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.OutlookGrouped;
			this.tree.ClickExpand = ClickExpandAction.Toggle;
			this.tree.Dock = DockStyle.Fill;
			this.tree.FocusNode = null;
			this.tree.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.tree.HotBackColor = Color.Empty;
			this.tree.HotForeColor = Color.Empty;
			this.tree.ImageList = this.imageList;
			this.tree.LabelEdit = false;
			this.tree.Location = new Point(0, 0);
			this.tree.Name = "tree";
			this.tree.SelectedNode = null;
			this.tree.SelectedNoFocusBackColor = SystemColors.Highlight;
			this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.MultipleSelect;
			this.tree.Size = new Size(424, 498);
			this.tree.TabIndex = 1;
			this.tree.Text = "treeControl1";
			this.tree.DoubleClick += new System.EventHandler(this.OnNodeDoubleClicked);
			//check mouse up for context menu of this tree
			this.tree.MouseUp += new MouseEventHandler(OnNodeMouseUp);
			//
			// ArchiverStatusControl
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tree);
			this.Name = "ArchiverStatusControl";
			this.Size = new System.Drawing.Size(424, 498);
			
			this.ResumeLayout(false);		
		}
		#endregion

		/// <summary>
		/// Stops polling before swapping clients. A null or disconnected client shows the
		/// placeholder. A connected one is polled at once on the calling thread, and the timer
		/// keeps running only while the control is visible and parented.
		/// </summary>
		public PdaClient Client
		{
			set
			{
				StopTimer();
				_client = value;
				if (_client == null || !_client.Connected)
				{
					Client_OnArchiverStatusChanged(null);
				}
				else
				{
					// OnTimedEvent re-arms the timer itself when connected, so the StopTimer in
					// the hidden case below is what cancels that re-arm.
					OnTimedEvent(this, null);
					if(Visible && Parent!=null)
						StartTimer();
					else
						StopTimer();
				}
			}
			get { return _client; }
		}

		public int UpdateIntervall
		{
			get { return _updateIntervall; }
			// An unchanged value returns early. System.Timers.Timer rejects an interval of zero or
			// less with an ArgumentException.
			set 
			{ 
				if(_updateIntervall == value)
					return;

				_updateIntervall = value;
				timer.Interval = _updateIntervall;
			}
		}


		#region Timer


		protected void StartTimer()
		{
			timer.Start();
		}

		protected void StopTimer()
		{
			timer.Stop();
		}

		/// <summary>
		/// Polls only while shown and parented. On becoming visible it refreshes at once, so the
		/// tree is not stale for a whole interval, and then arms the timer.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (!Visible || Parent == null)
				StopTimer();
			else
			{
				if (_client != null && _client.Connected)
				{
					OnTimedEvent(this, null);
					StartTimer();
				}
				else
					StopTimer();
			}
			base.OnVisibleChanged(e);
		}
		#endregion

		
		/// <summary>
		/// Called from the timer thread or directly from the UI thread by the Client setter and
		/// OnVisibleChanged. A failed status request leaves status null, which resets the tree to
		/// the placeholder. Invoke is synchronous, so the tree update finishes before the timer is
		/// re-armed.
		/// </summary>
		private void OnTimedEvent(object sender, ElapsedEventArgs e)
		{
			ArchStatus status = null;
			if (_client == null)
				return;
			try
			{
				// The remote request may throw. The error is only logged at Debug level and the
				// tick goes on with a null status.
				status = _client.Archiver.ArchiverStatus;
			}
			catch (Exception ex)
			{
				qualeliaLogger.Log(Level.Debug, "Error requesting archiver status : " + ex.Message);
			}
			try
			{
				// Client_OnArchiverStatusChanged silently does nothing off the UI thread, so this
				// marshalling is what makes timer ticks update the tree. Invoke failures, for
				// example on a handle that is gone, are caught and logged below.
				if (this.InvokeRequired)
				{
					MethodInvoker m = delegate { Client_OnArchiverStatusChanged(status); };
					Invoke(m);
				}
				else
					Client_OnArchiverStatusChanged(status);
			}
			catch(Exception ex)
			{
				qualeliaLogger.Log(Level.Debug, "Error updating archiver status : " + ex.Message);
			}

			// Re-arming does not check visibility; the Client setter and OnVisibleChanged stop the
			// timer when the control is hidden.
			if (_client != null && _client.Connected)
				timer.Start();
		}

		
		private bool HasProperty(PdaClientRightsFlag flag)
		{
			// False with no client or no property store, so the rights-gated menu entries are
			// hidden rather than failing.
			return _client?.PropertyStore != null && _client.PropertyStore.HasRight(flag);
		}

		/// <summary>
		/// Updates the tree in place. Root node 0 is the server. Its children are the optional QDR
		/// node, then the normal, HD, DB, Kafka, MindSphere and MQTT levels in that order, each
		/// matched to a child by position.
		/// </summary>
		private void Client_OnArchiverStatusChanged(ArchStatus status)
		{
			// Returns without a trace when called off the UI thread; callers must marshal first,
			// as OnTimedEvent does.
			if (this.InvokeRequired)
				return;
			// The placeholder node stays at index 0, so the next non-null status reuses it as the
			// server node and rewrites its text and image.
			if (status == null || _client == null)
			{
				tree.Nodes.Clear();
				tree.Nodes.Add(new Node(MLHelpers.TranslString("NoServers"), ArchiverImages.NotConnected));
			}
			else
			{
				bool treeUpdated = false;
				int imageIndex = status.Running ? ArchiverImages.ServerRunning : ArchiverImages.ServerStopped;
				Node serverStatus;
				string serverName = _client.ServerName;
                // Any MultiStationMode value other than the three listed leaves the server name
                // without a suffix.
                switch ((ArchServerStatus)status.MultiStationMode)
                {
                    case ArchServerStatus.Master:
						serverName += " (" + MLHelpers.TranslString("MS_Master") + ")";
                        break;
                    case ArchServerStatus.Slave:
						serverName += " (" + MLHelpers.TranslString("MS_Slave") + ")";
                        break;
					case ArchServerStatus.SlaveWithoutMaster:
						serverName += " (" + MLHelpers.TranslString("MS_SlaveWithoutMaster") + ")";
						break;
				}
				
				// Reusing the root keeps its expand and selection state across ticks. A new root
				// sets treeUpdated, so it is expanded once at the end.
				if (tree.Nodes.Count > 0)
				{
					
					serverStatus = tree.Nodes[0];
					serverStatus.Text = serverName;
					serverStatus.ImageIndex = imageIndex;
					serverStatus.SelectedImageIndex = imageIndex;
				}
				else
				{
                    serverStatus = new Node(serverName, imageIndex);
					treeUpdated = true;
					tree.Nodes.Add(serverStatus);
				}
				// A stopped server drops all level nodes; the next running status recreates them
				// and expands them as new.
				if (!status.Running)
					serverStatus.Nodes.Clear();
				else
				{
					//Qdrive
					AddQdrStatus(serverStatus, status.QdrLevel);

					// levelNodeIndex is the next child slot to fill. Example: with a QDR status,
					// two normal levels and one HD level, the normal levels take slots 1 and 2,
					// the HD level takes slot 3, and the index ends at 4.
					int levelNodeIndex = (status.QdrLevel == null) ? 0 : 1;
					//normal Levels
					for (int i = 0; i < status.Levels.Length; i++)
					{
						ArchiverLevelStatus sLevel = status.Levels[i];
						bool expandOutlook = false;
						Node level;
						// The node in the slot is reused even if it last showed a different kind
						// of level; the Tag and image checks below detect this and clear its
						// children.
						if (serverStatus.Nodes.Count > levelNodeIndex)
							level = serverStatus.Nodes[levelNodeIndex];
						else
						{
							level = new Node(sLevel.Name, ArchiverImages.Level);
							expandOutlook = true; //new node => expand outlook
							serverStatus.Nodes.Add(level);
						}

						ArchiverLevelStatusSnapshot statusSnapshot = level.Tag as ArchiverLevelStatusSnapshot;
						// Uses an exact type test because the DB, Kafka, MindSphere and MQTT
						// snapshots derive from this type and would pass the "as" cast. A wrong
						// type or an index change means the slot held another level, so its
						// children are dropped and a fresh snapshot is stored.
						if (statusSnapshot == null || statusSnapshot.GetType() != typeof(ArchiverLevelStatusSnapshot) || statusSnapshot._index != i)
						{
							level.Nodes.Clear();
							level.Tag = new ArchiverLevelStatusSnapshot(sLevel, i);
						}
						else
						{
							// Same level at the same position: only the flags that the context
							// menu reads are refreshed.
							statusSnapshot.Update(sLevel);
						}

						// The overload is chosen by the static type of sLevel. The snapshot is set
						// first, because the menu reads the level Tag.
						AddLevel(level, sLevel);
						// Only newly created level nodes are expanded, together with the server
						// node, so collapsing done by the user survives later ticks.
						if (expandOutlook)
						{
							level.Expand();
							level.Parent.Expand();
						}
					
						levelNodeIndex++;
					}
				
					//HD Levels
					for (int i=0; i<status.HDLevels.Length; i++)
					{
						// HD levels keep the live status object in the Tag instead of a snapshot.
						// Their slot is matched only by Tag type, not by index, and the context
						// menu offers nothing for them.
						HDArchiverLevelStatus sLevel = status.HDLevels[i];
						bool expandOutlook = false;
						Node level;
						if (serverStatus.Nodes.Count > levelNodeIndex)
							level = serverStatus.Nodes[levelNodeIndex];
						else
						{
							level = new Node(sLevel.Name, ArchiverImages.HDLevel);
							expandOutlook = true; //new node => expand outlook
							serverStatus.Nodes.Add(level);
						}

						// A Tag of another type means the slot last showed a different kind of
						// level, so its old children go.
						if (!(level.Tag is HDArchiverLevelStatus))
							level.Nodes.Clear();
						
						level.Tag = sLevel;
						
						AddLevel(level, sLevel);
						if (expandOutlook)
						{
							level.Expand();
							level.Parent.Expand();
						}
					
						levelNodeIndex++;
					}
					//DB Levels
					if (status.DBLevels != null)
						for (int i = 0; i < status.DBLevels.Length; i++)
						{
							// With DBLevels null this block is skipped, and the later kinds move
							// up into its slots.
							DBArchiverLevelStatus sLevel = status.DBLevels[i];
							bool expandOutlook = false;
							Node level;
							if (serverStatus.Nodes.Count > levelNodeIndex)
								level = serverStatus.Nodes[levelNodeIndex];
							else
							{
								level = new Node(sLevel.Name, ArchiverImages.DBLevel);
								expandOutlook = true; //new node => expand outlook
								serverStatus.Nodes.Add(level);
							}

							// Type or index mismatch clears the children and stores a new
							// snapshot. The DB AddLevel copies this Tag onto its recording child,
							// so it must be assigned before that call.
							DBArchiverLevelStatusSnapshot statusSnapshot = level.Tag as DBArchiverLevelStatusSnapshot;
							if (statusSnapshot == null || statusSnapshot._index != i)
							{
								level.Nodes.Clear();
								level.Tag = new DBArchiverLevelStatusSnapshot(sLevel, i);
							}
							else
							{
								statusSnapshot.Update(sLevel);
							}

							AddLevel(level, sLevel);
							if (expandOutlook)
							{
								level.Expand();
								level.Parent.Expand();
							}

							levelNodeIndex++;
						}

					//Kafka Levels
					if (status.KafkaLevels != null)
						for (int i = 0; i < status.KafkaLevels.Length; i++)
						{
							// Same slot handling as the DB levels, using the Kafka snapshot type
							// and image.
							KafkaArchiverLevelStatus sLevel = status.KafkaLevels[i];
							bool expandOutlook = false;
							Node level;
							if (serverStatus.Nodes.Count > levelNodeIndex)
								level = serverStatus.Nodes[levelNodeIndex];
							else
							{
								level = new Node(sLevel.Name, ArchiverImages.KafkaLevel);
								expandOutlook = true; //new node => expand outlook
								serverStatus.Nodes.Add(level);
							}

							KafkaArchiverLevelStatusSnapshot statusSnapshot = level.Tag as KafkaArchiverLevelStatusSnapshot;
							if (statusSnapshot == null || statusSnapshot._index != i)
							{
								level.Nodes.Clear();
								level.Tag = new KafkaArchiverLevelStatusSnapshot(sLevel, i);
							}
							else
							{
								statusSnapshot.Update(sLevel);
							}

							AddLevel(level, sLevel);
							if (expandOutlook)
							{
								level.Expand();
								level.Parent.Expand();
							}

							levelNodeIndex++;
						}

					//MindSphere Levels
					if (status.MindSphereLevels != null)
						for (int i = 0; i < status.MindSphereLevels.Length; i++)
						{
							// Same slot handling as the DB levels, using the MindSphere snapshot
							// type and image.
							MindSphereArchiverLevelStatus sLevel = status.MindSphereLevels[i];
							bool expandOutlook = false;
							Node level;
							if (serverStatus.Nodes.Count > levelNodeIndex)
								level = serverStatus.Nodes[levelNodeIndex];
							else
							{
								level = new Node(sLevel.Name, ArchiverImages.MindSphereLevel);
								expandOutlook = true; //new node => expand outlook
								serverStatus.Nodes.Add(level);
							}

							MindSphereArchiverLevelStatusSnapshot statusSnapshot =
								level.Tag as MindSphereArchiverLevelStatusSnapshot;
							if (statusSnapshot == null || statusSnapshot._index != i)
							{
								level.Nodes.Clear();
								level.Tag = new MindSphereArchiverLevelStatusSnapshot(sLevel, i);
							}
							else
							{
								statusSnapshot.Update(sLevel);
							}

							AddLevel(level, sLevel);
							if (expandOutlook)
							{
								level.Expand();
								level.Parent.Expand();
							}

							levelNodeIndex++;
						}

					//MQTT Levels
					if (status.MqttLevels != null)
						for (int i = 0; i < status.MqttLevels.Length; i++)
						{
							// Same slot handling as the DB levels, using the MQTT snapshot type
							// and image.
							MqttArchiverLevelStatus sLevel = status.MqttLevels[i];
							bool expandOutlook = false;
							Node level;
							if (serverStatus.Nodes.Count > levelNodeIndex)
								level = serverStatus.Nodes[levelNodeIndex];
							else
							{
								level = new Node(sLevel.Name, ArchiverImages.MqttLevel);
								expandOutlook = true; //new node => expand outlook
								serverStatus.Nodes.Add(level);
							}

							MqttArchiverLevelStatusSnapshot statusSnapshot =
								level.Tag as MqttArchiverLevelStatusSnapshot;
							if (statusSnapshot == null || statusSnapshot._index != i)
							{
								level.Nodes.Clear();
								level.Tag = new MqttArchiverLevelStatusSnapshot(sLevel, i);
							}
							else
							{
								statusSnapshot.Update(sLevel);
							}

							AddLevel(level, sLevel);
							if (expandOutlook)
							{
								level.Expand();
								level.Parent.Expand();
							}

							levelNodeIndex++;
						}

					//remove removed levels
					if (serverStatus.Nodes.Count > levelNodeIndex)
					{
						// Children beyond the last filled slot belong to levels no longer
						// reported. Example: 5 children with levelNodeIndex 3 removes index 3
						// twice.
						while (serverStatus.Nodes.Count > levelNodeIndex)
						{
							serverStatus.Nodes.RemoveAt(levelNodeIndex);
						}
					}
				}

				//update tree if new top node was created
				if (treeUpdated)
					serverStatus.Expand();

			}
		}

		/// <summary>
		/// Normal level node: the children are its files, matched by position. An image other than
		/// the level image means the node last showed another kind, so its children are dropped. An
		/// inactive level gets the inactive overlay and no children.
		/// </summary>
		private void AddLevel(Node level, ArchiverLevelStatus status)
		{
			//Rekursive not needed
			//add node for level status
			level.Text = status.Name;
			if (level.ImageIndex != ArchiverImages.Level)
			{
				level.SelectedImageIndex = level.ImageIndex = ArchiverImages.Level;
				level.Nodes.Clear();
			}

			if (!status.Active)
			{
				level.OverlayImageIndex = ArchiverImages.Inactive;
				level.Nodes.Clear();
				return;
			}
			else
				level.OverlayImageIndex = ArchiverImages.Active;

			//add node for file status
			for (int i = 0; i < status.Files.Length; i++)
			{
				ArchiverFileStatus statusFile = status.Files[i];
				Node file;
				if (level.Nodes.Count > i)
					file = level.Nodes[i];
				else
				{
					// A new file node also expands its level, so newly started files become
					// visible.
					file = new Node("", ArchiverImages.File);
					level.Nodes.Add(file);
					level.Expand();
				}

				// Recording shows the File image, which the context menu later reads as "is
				// recording". Unlisted statuses show the stopped-server image.
				switch (statusFile.Status)
				{
					case ArchiverFileStatusEnum.RecordingWaitingForJob:
						file.ImageIndex = ArchiverImages.RecordingWaitingForJob;
						break;
					case ArchiverFileStatusEnum.Recording:
						file.ImageIndex = ArchiverImages.File;
						break;
					case ArchiverFileStatusEnum.WaitingForData:
						file.ImageIndex = ArchiverImages.WaitingForJob;
						break;
					case ArchiverFileStatusEnum.WaitForTrigger:
						file.ImageIndex = ArchiverImages.WaitingForTrigger;
						break;
					case ArchiverFileStatusEnum.Copied:
						file.ImageIndex = ArchiverImages.CopyingFile;
						break;
					case ArchiverFileStatusEnum.Starting:
						file.ImageIndex = ArchiverImages.Starting;
						break;
					default:
						file.ImageIndex = ArchiverImages.ServerStopped;
						break;
				}

				// Example: FileName "a.dat" recorded for 1 h 2 min 3 s gives "a.dat (01:02:03)".
				string text = string.Format("{0} ({1})", statusFile.FileName, GetFormattedTimespan(statusFile.RecordedTime));
				file.Text = text;
				// A string Tag marks the node as an openable file for double-click and for the
				// file entries of the context menu.
				file.Tag = statusFile.FileName;
				// Keeps the icon the same when the node is selected.
				file.SelectedImageIndex = file.ImageIndex;
			}
			if (level.Nodes.Count > status.Files.Length)
			{
				while (level.Nodes.Count > status.Files.Length)
				{
					// Removes repeatedly at the first surplus index. Example: 4 nodes and 2 files
					// remove index 2 twice.
					level.Nodes.RemoveAt(status.Files.Length);
				}
			}
		}
		

		/// <summary>
		/// Keeps the QDR node in slot 0 of the server node, with two children: last product files
		/// and current MLs. With no QDR status, slot 0 is removed only if its text starts with
		/// "qualeliaQDR", which still holds when the not-synchronized suffix has been added.
		/// </summary>
		private void AddQdrStatus(Node serverStatus, ArchiverQdrStatus qdr)
		{
			if (qdr == null)
			{   
				if (serverStatus.Nodes.Count > 0 && serverStatus.Nodes[0].Text.StartsWith("qualeliaQDR"))
					serverStatus.Nodes.RemoveAt(0);

				return;
			}
			
			bool expandOutlook = false; 
			Node level;
			if (serverStatus.Nodes.Count > 0)
			{
				level = serverStatus.Nodes[0];
				// The QDR node always ends with a null Tag, so a non-null Tag means slot 0 holds a
				// level node. It is turned into the QDR node in place.
				if (level.Tag != null)
				{	//we need to make complete update because of MultiStation
					level.Tag = null;
					level.Text = "qualeliaQDR";
					level.SelectedImageIndex = level.ImageIndex = ArchiverImages.QDrive;
					level.Nodes.Clear();
				}
			}
			else
			{
				level = new Node("qualeliaQDR", ArchiverImages.QDrive);
				expandOutlook = true; //new node => expand outlook
				serverStatus.Nodes.Add(level);
			}
			// The not-synchronized text is appended directly to the title only while QDR is
			// active.
			var sbTitle = new StringBuilder("qualeliaQDR");
			if (qdr.Active && !qdr.Synchronized)
			{
				sbTitle.Append(MLHelpers.TranslString("QdrNotSynchronized"));
			}
			level.Text = sbTitle.ToString();

			// Inactive QDR keeps its title but loses its children; the image itself is only set
			// when the node is created or converted.
			if (!qdr.Active)
			{
				level.OverlayImageIndex = ArchiverImages.Inactive;
				level.Nodes.Clear();
				return;
			}
			level.OverlayImageIndex = ArchiverImages.Active;
			level.SelectedImageIndex = level.ImageIndex;

			

			//sub nodes for lastProductFile, MLs
			Node lastProductFile, mls;
			// Any child count other than two, including zero after a conversion or deactivation,
			// rebuilds both child nodes in a fixed order: product files first, MLs second.
			if (level.Nodes.Count != 2)
			{ //do full update
				level.Nodes.Clear();
				lastProductFile = new Node(MLHelpers.TranslString("LastProductFiles"), ArchiverImages.QdLastFile);
				lastProductFile.Expand();
				level.Nodes.Add(lastProductFile);
				mls = new Node(MLHelpers.TranslString("ArchiverML"), ArchiverImages.QdCurrentFiles);
				level.Nodes.Add(mls);
				expandOutlook = true;
			}
			else
			{
				lastProductFile = level.Nodes[0];
				mls = level.Nodes[1];
			}

			// Product files are matched by position. A null LastFile shows as "Name: " and leaves
			// a null Tag, so the node cannot be opened.
			if (qdr.ProductFiles != null && qdr.ProductFiles.Length > 0)
			{
				for (int i = 0; i < qdr.ProductFiles.Length; i++)
				{
					ArchiverProductFileStatus lastFileStatus = qdr.ProductFiles[i];
					Node lastFile;
					if (lastProductFile.Nodes.Count > i)
					{
						lastFile = lastProductFile.Nodes[i];
					}
					else
					{
						lastFile = new Node("", ArchiverImages.FileQd);
						lastProductFile.Nodes.Add(lastFile);
					}
					lastFile.Text = lastFileStatus.Name + ": " + (lastFileStatus.LastFile ?? "");
					lastFile.Tag = lastFileStatus.LastFile;
				}
				// Trims from the end until the node count equals the number of product files.
				if (lastProductFile.Nodes.Count > qdr.ProductFiles.Length)
				{
					while (qdr.ProductFiles.Length < lastProductFile.Nodes.Count)
					{
						lastProductFile.Nodes.RemoveAt(lastProductFile.Nodes.Count - 1);
					}
				}
			}
			else
			{
				// An empty or missing product list clears the old entries.
				if (lastProductFile.Nodes.Count > 0)
					lastProductFile.Nodes.Clear();
			}

			//add file status for qd ML files
			for (int i = 0; i < qdr.MLs.Length; i++)
			{
				// ML nodes are matched by position, and new ones get the monospace font so the
				// padded columns align.
				ArchiverMLStatus mlStatus = qdr.MLs[i];
				Node file;
				if (mls.Nodes.Count > i)
				{
					file = mls.Nodes[i];
				}
				else
				{
					file = new Node("", ArchiverImages.File);
					file.NodeFont = _drawFont;
					mls.Nodes.Add(file);
				}

				switch (mlStatus.Status)
				{
					case ArchiverFileStatusEnum.RecordingWaitingForJob:
						file.ImageIndex = ArchiverImages.RecordingWaitingForJob;
						break;
					case ArchiverFileStatusEnum.Recording:
						file.ImageIndex = ArchiverImages.File;
						break;
					case ArchiverFileStatusEnum.WaitingForData:
						file.ImageIndex = ArchiverImages.WaitingForJob;
						break;
					case ArchiverFileStatusEnum.WaitForTrigger:
						file.ImageIndex = ArchiverImages.WaitingForTrigger;
						break;
					case ArchiverFileStatusEnum.Copied:
						file.ImageIndex = ArchiverImages.CopyingFile;
						break;
					case ArchiverFileStatusEnum.Starting:
						file.ImageIndex = ArchiverImages.Starting;
						break;
					default:
						file.ImageIndex = ArchiverImages.ServerStopped;
						break;
				}

                // float.MaxValue in CoilID marks an ML without a coil: only the file name is shown
                // and the Tag is null, so the node is not openable.
                if (mlStatus.CoilID == float.MaxValue)
                {
                    file.Text = mlStatus.FileName;
                    file.Tag = null;
                }
                else
                {
                    // Example: CoilID 187570 and Pass 2 give "187570_2", padded with one space to
                    // 9 characters; Length 12.3 with unit "m" gives "12m" left-aligned in 6
                    // columns, so the text is "ID= 187570_2  L= 12m    a.dat (00:00:47)".
                    StringBuilder coilID = new StringBuilder();
                    coilID.Append(mlStatus.CoilID.ToString("F0"));
                    if (mlStatus.Pass > 0)
                    {
                        // A pass of zero or less adds no suffix.
                        coilID.AppendFormat(string.Format("_{0}", mlStatus.Pass));
                    }
                    // IDs of 9 or more characters get no padding and push the later columns right.
                    int spacesToAppend = 9 - coilID.Length;
                    if(spacesToAppend > 0)
                    {
                        coilID.Append(' ', spacesToAppend);
                    }

                    string text = string.Format("ID= {0} L= {1,-6} {2} ({3})", coilID.ToString(), mlStatus.Length.ToString("F0") + qdr.UnitOfLength, mlStatus.FileName, GetFormattedTimespan(mlStatus.RecordedTime));
                    file.Text = text;
                    file.Tag = mlStatus.FileName;
                }                
				file.SelectedImageIndex = file.ImageIndex;
			}
			if (mls.Nodes.Count > qdr.MLs.Length)
			{
				// Trims surplus ML nodes from the end.
				while (qdr.MLs.Length < mls.Nodes.Count)
				{
					mls.Nodes.RemoveAt(mls.Nodes.Count - 1);
				}
			}

			//update tree if new level was created
			if (expandOutlook)
			{
				level.Expand();
				level.Parent.Expand();
			}
		}
		
		/// <summary>
		/// HD level node: the image follows the data store type and the overlay follows activity.
		/// While recording, the Throughput text is shown; when active but not recording, that same
		/// field is shown as the last message after "Disconnected". Only HDLengthLevelStatus levels
		/// get ML children.
		/// </summary>
		private void AddLevel(Node level, HDArchiverLevelStatus status)
		{
			var levelText = status.Name;
			var levelImageIndex = ArchiverImages.HDLevel;
			if(status.DataStoreType == DataStoreType.Parquet)
				levelImageIndex = ArchiverImages.ParquetLevel;
			else if (status.DataStoreType == DataStoreType.ORC)
				levelImageIndex = ArchiverImages.OrcLevel;

			var levelOverlay = ArchiverImages.Active;
			if(status.Active)
			{
				//Check if connection works
				if(status.Status == HDArchiverLevelStatusEnum.Recording)
				{
					levelText = $"{status.Name} ({status.Throughput})";
				}
				else
				{
					levelOverlay = ArchiverImages.Inactive;
					//Append the error message if exist to level text
					var lastMessage = status.Throughput;
					if (!string.IsNullOrEmpty(lastMessage))
					{
						levelText = $"{status.Name} ({MLHelpers.TranslString("Disconnected")}: {lastMessage})";
					}
					else
					{
						levelText = $"{status.Name} ({MLHelpers.TranslString("Disconnected")})";
					}
				}
			}else{
				levelOverlay = ArchiverImages.Inactive;
			}

			// A change of image, such as a data store type change or a slot that held another
			// kind, drops the old children.
			if (level.ImageIndex != levelImageIndex)
				{
					level.SelectedImageIndex = level.ImageIndex = levelImageIndex;
					level.Nodes.Clear();
				}

				level.Text = levelText;
				level.OverlayImageIndex = levelOverlay;

				var status2 = status as HDLengthLevelStatus;
				if (status2 != null)
				{
					if (status2.Mls.Count == 0)
					{
						level.Nodes.Clear();
					}
					else
					{
						//ML maximum length for allignment
						int maxLength = 0;
						foreach (var ml in status2.Mls)
							maxLength = Math.Max(maxLength, ml.Name.Length);
						
						for (int i=0; i<status2.Mls.Count; i++)
						{
							var stat = status2.Mls[i];
							Node ml;
							if (level.Nodes.Count > i)
							{
								ml = level.Nodes[i];
							}
							else
							{
								ml = new Node("", ArchiverImages.File);
								ml.NodeFont = _drawFont;
								level.Nodes.Add(ml);
							}
							string name = stat.Name + new String(' ', maxLength - stat.Name.Length) + ":";
                            // A null CoilId shows the waiting-for-coil text and image; otherwise
                            // the recording text gets the coil ID and length.
                            if (stat.CoilId != null)
							{
							    ml.ImageIndex = ArchiverImages.File;
                                //Text i.e. "ID= 187570 L=  10.0m thlow=  12 th= 6 thhigh=   9 (00:00:47)"
							    ml.Text = MLHelpers.TranslString("HDLengthRecording", name, stat.CoilId, stat.Length);
							}
							else
							{
							    ml.ImageIndex = ArchiverImages.RecordingWaitingForJob;
							    ml.Text = MLHelpers.TranslString("HDLengthWaitingForCoil", name);
							}
							ml.SelectedImageIndex = ml.ImageIndex;
						}
						// Removes repeatedly at the first surplus index until the node count
						// matches the ML count.
						if (level.Nodes.Count > status2.Mls.Count)
						{
							while (level.Nodes.Count > status2.Mls.Count)
							{
								level.Nodes.RemoveAt(status2.Mls.Count);
							}
						}
					}
				}
				else
				{
					level.Nodes.Clear();
				}
		}

        /// <summary>
        /// DB level node with two fixed children: slot 0 for recording state and slot 1 for
        /// connection state. The recording child copies the level's snapshot Tag, so right-clicking
        /// it gives the same trigger items as the level, and double-click ignores it because its
        /// Tag is not a string.
        /// </summary>
        private void AddLevel(Node level, DBArchiverLevelStatus status)
		{
			//Rekursive not needed
			//add node for level status
			level.Text = status.Name;
			if (level.ImageIndex != ArchiverImages.DBLevel)
			{
				level.SelectedImageIndex = level.ImageIndex = ArchiverImages.DBLevel;
				level.Nodes.Clear();
			}

			if (!status.Active)
			{
				level.OverlayImageIndex = ArchiverImages.Inactive;
				level.Nodes.Clear();
				return;
			}
			else
				level.OverlayImageIndex = ArchiverImages.Active;
			

			//add node for file status
			Node file;
			if (level.Nodes.Count > 0)
				file = level.Nodes[0];
			else
			{
				file = new Node("", ArchiverImages.File);
				level.Nodes.Add(file);
				level.Expand();
			}
			file.Tag = level.Tag;
			// A null table name shows as empty text.
			string tableName = string.IsNullOrEmpty(status.DbTable)? "" : status.DbTable;
			// With unconditional start, a recording level shows no elapsed time. Statuses not
			// listed show the stopped image and the bare table name.
			switch (status.RecordingStatus)
			{
				case ArchiverFileStatusEnum.RecordingWaitingForJob:
					file.ImageIndex = ArchiverImages.RecordingWaitingForJob;
					file.Text = $"{tableName} ({GetFormattedTimespan(status.RecordedTime)})";
					break;

				case ArchiverFileStatusEnum.Recording:
					file.ImageIndex = ArchiverImages.File;
					if (status.UnconditionalStart)
						file.Text = tableName;
					else
						file.Text = $"{tableName} ({GetFormattedTimespan(status.RecordedTime)})";
					break;
				case ArchiverFileStatusEnum.WaitingForData:
					file.ImageIndex = ArchiverImages.WaitingForJob;
						file.Text = $"{tableName} ({GetFormattedTimespan(status.RecordedTime)})";
					break;

				default:
					file.ImageIndex = ArchiverImages.ServerStopped;
					file.Text = tableName;
					break;
			}
			file.SelectedImageIndex = file.ImageIndex;
				
			//Connection Status
			Node dbStatus;
			if (level.Nodes.Count > 1)
				dbStatus = level.Nodes[1];
			else
			{
				dbStatus = new Node("", ArchiverImages.NotConnected);
				level.Nodes.Add(dbStatus);
				level.Expand();
			}
			// One enum member gets a spaced display name; all others show their enum name.
			var statusDescription = status.DbType == DBType.SAPHana ? "SAP HANA" : status.DbType.ToString();
			var text = string.Format(ClientResources.DBAddress, statusDescription, status.DbAddress);
			if (status.Connected)
			{
				// The write speed is shown with two decimals. Line breaks in the error text become
				// spaces, so the node stays on one line.
				dbStatus.Text = $"{text} ({status.ActWriteSpeed:f2} KB/s)";
				dbStatus.ImageIndex = dbStatus.SelectedImageIndex = ArchiverImages.ServerRunning;
			}
			else
			{
				dbStatus.Text = string.IsNullOrEmpty(status.ErrorMsg)
					? text
					: $"{text} ({status.ErrorMsg.Replace("\r\n", " ")})";
				dbStatus.ImageIndex = dbStatus.SelectedImageIndex = ArchiverImages.NotConnected;
			}
		}

        /// <summary>
        /// Same two-child layout as the DB overload, but the recording child shows resource texts
        /// instead of a table name, and any unlisted status reads as not connected.
        /// </summary>
        private void AddLevel(Node level, KafkaArchiverLevelStatus status)
        {
            //Rekursive not needed
            //add node for level status
            level.Text = status.Name;
            if (level.ImageIndex != ArchiverImages.KafkaLevel)
            {
                level.SelectedImageIndex = level.ImageIndex = ArchiverImages.KafkaLevel;
                level.Nodes.Clear();
            }

            if (!status.Active)
            {
                level.OverlayImageIndex = ArchiverImages.Inactive;
                level.Nodes.Clear();
                return;
            }
            else
                level.OverlayImageIndex = ArchiverImages.Active;


            //add node for file status
            Node file;
            if (level.Nodes.Count > 0)
                file = level.Nodes[0];
            else
            {
                file = new Node("", ArchiverImages.File);
                level.Nodes.Add(file);
                level.Expand();
            }
            file.Tag = level.Tag;
            switch (status.RecordingStatus)
            {
                case ArchiverFileStatusEnum.RecordingWaitingForJob:
                    file.ImageIndex = ArchiverImages.RecordingWaitingForJob;
                    file.Text = $"{ClientResources.RecordingWaitingForTrigger} ({GetFormattedTimespan(status.RecordedTime)})";
                    break;

                case ArchiverFileStatusEnum.Recording:
                    file.ImageIndex = ArchiverImages.File;
                    if (status.UnconditionalStart)
                        file.Text = ClientResources.Recording;
                    else
                        file.Text = $"{ClientResources.Recording} ({GetFormattedTimespan(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.WaitingForData:
                    file.ImageIndex = ArchiverImages.WaitingForJob;
                    file.Text = $"{ClientResources.WaitingForTrigger} ({GetFormattedTimespan(status.RecordedTime)})";
                    break;

                default:
                    file.ImageIndex = ArchiverImages.ServerStopped;
                    file.Text = ClientResources.NotConnected;
                    break;
            }
            file.SelectedImageIndex = file.ImageIndex;

            //Connection Status
            Node dbStatus;
            if (level.Nodes.Count > 1)
                dbStatus = level.Nodes[1];
            else
            {
                dbStatus = new Node("", ArchiverImages.NotConnected);
                level.Nodes.Add(dbStatus);
                level.Expand();
            }
            // The DBAddress format is reused with a fixed label and the cluster address.
            var text = string.Format(ClientResources.DBAddress, "Kafka cluster", status.ClusterAddress);
            if (status.Connected)
            {
                dbStatus.Text = $"{text} ({status.ActWriteSpeed:f2} KB/s)";
                dbStatus.ImageIndex = dbStatus.SelectedImageIndex = ArchiverImages.ServerRunning;
            }
            else
            {
                dbStatus.Text = string.IsNullOrEmpty(status.ErrorMsg)
                    ? text
                    : $"{text} ({status.ErrorMsg.Replace("\r\n", " ")})";
                dbStatus.ImageIndex = dbStatus.SelectedImageIndex = ArchiverImages.NotConnected;
            }
        }

        /// <summary>
        /// Same two-child layout and texts as the Kafka overload; the connection line shows
        /// DbAddress.
        /// </summary>
        private void AddLevel(Node level, MindSphereArchiverLevelStatus status)
        {
            //Rekursive not needed
            //add node for level status
            level.Text = status.Name;
            if (level.ImageIndex != ArchiverImages.MindSphereLevel)
            {
                level.SelectedImageIndex = level.ImageIndex = ArchiverImages.MindSphereLevel;
                level.Nodes.Clear();
            }

            if (!status.Active)
            {
                level.OverlayImageIndex = ArchiverImages.Inactive;
                level.Nodes.Clear();
                return;
            }
            else
                level.OverlayImageIndex = ArchiverImages.Active;


            //add node for file status
            Node file;
            if (level.Nodes.Count > 0)
                file = level.Nodes[0];
            else
            {
                file = new Node("", ArchiverImages.File);
                level.Nodes.Add(file);
                level.Expand();
            }
            file.Tag = level.Tag;
            switch (status.RecordingStatus)
            {
                case ArchiverFileStatusEnum.RecordingWaitingForJob:
                    file.ImageIndex = ArchiverImages.RecordingWaitingForJob;
                    file.Text = $"{ClientResources.RecordingWaitingForTrigger} ({GetFormattedTimespan(status.RecordedTime)})";
                    break;

                case ArchiverFileStatusEnum.Recording:
                    file.ImageIndex = ArchiverImages.File;
                    if (status.UnconditionalStart)
                        file.Text = ClientResources.Recording;
                    else
                        file.Text = $"{ClientResources.Recording} ({GetFormattedTimespan(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.WaitingForData:
                    file.ImageIndex = ArchiverImages.WaitingForJob;
                    file.Text = $"{ClientResources.WaitingForTrigger} ({GetFormattedTimespan(status.RecordedTime)})";
                    break;

                default:
                    file.ImageIndex = ArchiverImages.ServerStopped;
                    file.Text = ClientResources.NotConnected;
                    break;
            }
            file.SelectedImageIndex = file.ImageIndex;

            //Connection Status
            Node dbStatus;
            if (level.Nodes.Count > 1)
                dbStatus = level.Nodes[1];
            else
            {
                dbStatus = new Node("", ArchiverImages.NotConnected);
                level.Nodes.Add(dbStatus);
                level.Expand();
            }
            var text = string.Format(ClientResources.DBAddress, "MindSphere archive", status.DbAddress);
            if (status.Connected)
            {
                dbStatus.Text = $"{text} ({status.ActWriteSpeed:f2} KB/s)";
                dbStatus.ImageIndex = dbStatus.SelectedImageIndex = ArchiverImages.ServerRunning;
            }
            else
            {
                dbStatus.Text = string.IsNullOrEmpty(status.ErrorMsg)
                    ? text
                    : $"{text} ({status.ErrorMsg.Replace("\r\n", " ")})";
                dbStatus.ImageIndex = dbStatus.SelectedImageIndex = ArchiverImages.NotConnected;
            }
        }

        /// <summary>
        /// Same two-child layout and texts as the Kafka overload; the connection line shows the
        /// broker address.
        /// </summary>
        private void AddLevel(Node level, MqttArchiverLevelStatus status)
        {
            //Rekursive not needed
            //add node for level status
            level.Text = status.Name;
            if (level.ImageIndex != ArchiverImages.MqttLevel)
            {
                level.SelectedImageIndex = level.ImageIndex = ArchiverImages.MqttLevel;
                level.Nodes.Clear();
            }

            if (!status.Active)
            {
                level.OverlayImageIndex = ArchiverImages.Inactive;
                level.Nodes.Clear();
                return;
            }
            else
                level.OverlayImageIndex = ArchiverImages.Active;


            //add node for file status
            Node file;
            if (level.Nodes.Count > 0)
                file = level.Nodes[0];
            else
            {
                file = new Node("", ArchiverImages.File);
                level.Nodes.Add(file);
                level.Expand();
            }
            file.Tag = level.Tag;
            switch (status.RecordingStatus)
            {
                case ArchiverFileStatusEnum.RecordingWaitingForJob:
                    file.ImageIndex = ArchiverImages.RecordingWaitingForJob;
                    file.Text = $"{ClientResources.RecordingWaitingForTrigger} ({GetFormattedTimespan(status.RecordedTime)})";
                    break;

                case ArchiverFileStatusEnum.Recording:
                    file.ImageIndex = ArchiverImages.File;
                    if (status.UnconditionalStart)
                        file.Text = ClientResources.Recording;
                    else
                        file.Text = $"{ClientResources.Recording} ({GetFormattedTimespan(status.RecordedTime)})";
                    break;
                case ArchiverFileStatusEnum.WaitingForData:
                    file.ImageIndex = ArchiverImages.WaitingForJob;
                    file.Text = $"{ClientResources.WaitingForTrigger} ({GetFormattedTimespan(status.RecordedTime)})";
                    break;

                default:
                    file.ImageIndex = ArchiverImages.ServerStopped;
                    file.Text = ClientResources.NotConnected;
                    break;
            }
            file.SelectedImageIndex = file.ImageIndex;

            //Connection Status
            Node dbStatus;
            if (level.Nodes.Count > 1)
                dbStatus = level.Nodes[1];
            else
            {
                dbStatus = new Node("", ArchiverImages.NotConnected);
                level.Nodes.Add(dbStatus);
                level.Expand();
            }
            var text = string.Format(ClientResources.DBAddress, "Mqtt broker", status.BrokerAddress);
            if (status.Connected)
            {
                dbStatus.Text = $"{text} ({status.ActWriteSpeed:f2} KB/s)";
                dbStatus.ImageIndex = dbStatus.SelectedImageIndex = ArchiverImages.ServerRunning;
            }
            else
            {
                dbStatus.Text = string.IsNullOrEmpty(status.ErrorMsg)
                    ? text
                    : $"{text} ({status.ErrorMsg.Replace("\r\n", " ")})";
                dbStatus.ImageIndex = dbStatus.SelectedImageIndex = ArchiverImages.NotConnected;
            }
        }

        /// <summary>
        /// Days appear only when non-zero. Examples: 47 s gives "00:00:47", and 1 day 2 h gives
        /// "1.02:00:00".
        /// </summary>
        private static string GetFormattedTimespan(TimeSpan t)
        {
            return t.ToString(t.Days == 0 ? "hh\\:mm\\:ss" : "d\\.hh\\:mm\\:ss");
        }

		/// <summary>
		/// Rebuilds the one shared context menu for the node under the mouse. File nodes get open
		/// entries and may get a stop-and-analyze entry; the node then moves to the parent level,
		/// so its trigger entries are added as well. The derived snapshot types are tested before
		/// the base type, because the base test matches them too. Any exception leaves the menu
		/// unshown.
		/// </summary>
		private void OnNodeMouseUp(object sender, MouseEventArgs e)
		{
			//only right button
			if (e.Button != MouseButtons.Right)
				return;
			Node node = tree.GetNodeAt(e.X, e.Y);
			if (node == null)
				return;
			if(menu==null)
				menu = new ContextMenuStrip();

			
			menu.Items.Clear();
			try
			{
				
				if(node.Tag is string) //stat file selected
				{
					// The recording check depends on AddLevel giving recording files the File
					// image.
					bool isRecording = node.ImageIndex == ArchiverImages.File;
					
					string filename = (string)(node.Tag);
					ToolStripMenuItem m1 = new ToolStripMenuItem(MLHelpers.TranslString("OpenAnalyzer"),null,OnOpenAnalyzer);
					m1.Image = ClientResources.analyzer;
					m1.Tag = filename;
					menu.Items.Add(m1);

					ToolStripMenuItem m11 = new ToolStripMenuItem(MLHelpers.TranslString("OpenDataStoreDirectory"),null,OnOpenDirectory);
					m11.Tag = filename;
					menu.Items.Add(m11);

					// Only plain level snapshots qualify. QDR file nodes sit under child nodes
					// with null Tags and get no trigger entry.
					var group = node.Parent.Tag as ArchiverLevelStatusSnapshot;
					if (group != null && isRecording && HasProperty(PdaClientRightsFlag.SendManualTriggers)) //check right for trigger
					{
						var tag= new Tuple(filename, group._index);
						ToolStripMenuItem m5;
                        // Both labels run OnTriggerRecording; only the text depends on
                        // UnconditionalStop.
                        string translString = group.UnconditionalStop ? "StartNewFile_Analyze" : "SendStopTrigger_Analyze";
						m5 = new ToolStripMenuItem(MLHelpers.TranslString(translString), null, OnTriggerRecording);
						m5.Image = ClientResources.analyzer;

                        m5.Tag = tag;
                        menu.Items.Add(m5);
					}
					if (node.Parent.Tag is ArchiverLevelStatusSnapshot)
						node = node.Parent;
				}
                if (node.Tag is DBArchiverLevelStatusSnapshot)
                {
                    DBArchiverLevelStatusSnapshot group = node.Tag as DBArchiverLevelStatusSnapshot;
                    // The trigger entry appears only for an active level with the right and
                    // without unconditional start. Waiting gives a start entry, recording gives a
                    // stop entry, and any other status gives none.
                    if (group != null && group.Active && HasProperty(PdaClientRightsFlag.SendManualTriggers) && !group.UnconditionalStart)
                    {
                        if (group.RecordingStatus == ArchiverFileStatusEnum.RecordingWaitingForJob)
                        {
                            ToolStripMenuItem menuSendTrigger = new ToolStripMenuItem(MLHelpers.TranslString("SendStartTrigger"), null, OnSendStartTrigger);
                            // Index is virtual, so the cast still returns the offset value; for
                            // example _index 1 gives 3000001.
                            menuSendTrigger.Tag = ((ArchiverLevelStatusSnapshot)group).Index;
                            menu.Items.Add(menuSendTrigger);
                        }
                        else if (group.RecordingStatus == ArchiverFileStatusEnum.Recording)
                        {
                            ToolStripMenuItem menuSendTrigger = new ToolStripMenuItem(MLHelpers.TranslString("SendStopTrigger"), null, OnSendStopTrigger);
                            menuSendTrigger.Tag = ((ArchiverLevelStatusSnapshot)group).Index;
                            menu.Items.Add(menuSendTrigger);
                        }
                    }
                }
                else if (node.Tag is KafkaArchiverLevelStatusSnapshot)
                {
                    KafkaArchiverLevelStatusSnapshot group = node.Tag as KafkaArchiverLevelStatusSnapshot;
                    if (group != null && group.Active && HasProperty(PdaClientRightsFlag.SendManualTriggers) && !group.UnconditionalStart)
                    {
                        if (group.RecordingStatus == ArchiverFileStatusEnum.RecordingWaitingForJob)
                        {
                            ToolStripMenuItem menuSendTrigger = new ToolStripMenuItem(MLHelpers.TranslString("SendStartTrigger"), null, OnSendStartTrigger);
                            menuSendTrigger.Tag = ((ArchiverLevelStatusSnapshot)group).Index;
                            menu.Items.Add(menuSendTrigger);
                        }
                        else if (group.RecordingStatus == ArchiverFileStatusEnum.Recording)
                        {
                            ToolStripMenuItem menuSendTrigger = new ToolStripMenuItem(MLHelpers.TranslString("SendStopTrigger"), null, OnSendStopTrigger);
                            menuSendTrigger.Tag = ((ArchiverLevelStatusSnapshot)group).Index;
                            menu.Items.Add(menuSendTrigger);
                        }
                    }
                }
                else if (node.Tag is MindSphereArchiverLevelStatusSnapshot)
                {
                    MindSphereArchiverLevelStatusSnapshot group = node.Tag as MindSphereArchiverLevelStatusSnapshot;
                    if (group != null && group.Active && HasProperty(PdaClientRightsFlag.SendManualTriggers) && !group.UnconditionalStart)
                    {
                        if (group.RecordingStatus == ArchiverFileStatusEnum.RecordingWaitingForJob)
                        {
                            ToolStripMenuItem menuSendTrigger = new ToolStripMenuItem(MLHelpers.TranslString("SendStartTrigger"), null, OnSendStartTrigger);
                            menuSendTrigger.Tag = ((ArchiverLevelStatusSnapshot)group).Index;
                            menu.Items.Add(menuSendTrigger);
                        }
                        else if (group.RecordingStatus == ArchiverFileStatusEnum.Recording)
                        {
                            ToolStripMenuItem menuSendTrigger = new ToolStripMenuItem(MLHelpers.TranslString("SendStopTrigger"), null, OnSendStopTrigger);
                            menuSendTrigger.Tag = ((ArchiverLevelStatusSnapshot)group).Index;
                            menu.Items.Add(menuSendTrigger);
                        }
                    }
                }
                else if (node.Tag is ArchiverLevelStatusSnapshot) //Level selected
				{
					ArchiverLevelStatusSnapshot group = node.Tag as ArchiverLevelStatusSnapshot;
                    if (group != null && group.Active && HasProperty(PdaClientRightsFlag.SendManualTriggers))
                    {
                        if (!group.UnconditionalStart)
                        {
                            ToolStripMenuItem menuSendTrigger = new ToolStripMenuItem(MLHelpers.TranslString("SendStartTrigger"), null, OnSendStartTrigger);
                            menuSendTrigger.Tag = group.Index;
                            menu.Items.Add(menuSendTrigger);
                        }

                        string translString = group.UnconditionalStop == false ? "SendStopTrigger" : "StartNewFile";
                        ToolStripMenuItem menuStopTrigger = new ToolStripMenuItem(MLHelpers.TranslString(translString), null, OnSendStopTrigger);
                        menuStopTrigger.Tag = group.Index;
                        menu.Items.Add(menuStopTrigger);
                    }
				}

				// e is relative to the tree, which is docked to fill this control from (0,0), so
				// the control's PointToScreen gives the same screen point.
				if(menu.Items.Count>0)
					menu.Show(PointToScreen(new Point(e.X, e.Y)));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The Tag is the level index, offset for the non-plain kinds, and true requests a start.
		/// Any failure, including a missing client, appears in a message box titled with the menu
		/// text.
		/// </summary>
		private void OnSendStartTrigger(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			try
			{
				int subindex = (int)item.Tag;
				_client.Archiver.ManualTrigger(subindex, true);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, item.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);	
			}
		}

		/// <summary>
		/// Same as the start handler, but false requests a stop.
		/// </summary>
		private void OnSendStopTrigger(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			try
			{
				int subindex = (int)item.Tag;
				_client.Archiver.ManualTrigger(subindex, false);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, item.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);	
			}
		}

		/// <summary>
		/// Async void so the one-second wait does not block the UI. The continuation resumes on the
		/// UI thread, and exceptions after the await are still caught here.
		/// </summary>
		private async void OnTriggerRecording(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			try
			{
				var tuple = (Tuple)item.Tag;

				//first set end trigger immediately so that current file is created
				//and then wait one second until setting next start trigger 
				//otherwise users may not notice if analyzer has opened correct file

				_client.Archiver.ManualTrigger(tuple.Subindex, false);

				//delay 1000 ms 
				await Task.Delay(1000);

				OnOpenAnalyzer(tuple.Filename);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, item.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// The Tag holds the file path set in OnNodeMouseUp.
		/// </summary>
		private void OnOpenAnalyzer(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			OnOpenAnalyzer((string)item.Tag);
		}

		/// <summary>
		/// Opens the folder that holds the file through Process.Start. On failure the message shows
		/// the directory, or the original path if taking the directory name itself failed.
		/// </summary>
		private void OnOpenDirectory(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			string dataStoreFile = (string)item.Tag;
			try
			{
				dataStoreFile = Path.GetDirectoryName(dataStoreFile);
				ProcessStartInfo startInf = new ProcessStartInfo(dataStoreFile);
				Process.Start(startInf);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,
				                MLHelpers.TranslString("CannotOpenDirectory", dataStoreFile, ex.Message),
				                MLHelpers.TranslString("OpenDataStoreDirectory"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		/// <summary>
		/// DoubleClick carries no coordinates, so the node is found from the current cursor
		/// position. Only nodes with a non-empty string Tag, which are file nodes, open the
		/// analyzer.
		/// </summary>
		private void OnNodeDoubleClicked(object sender, EventArgs e)
		{
			Node n = tree.GetNodeAt(tree.PointToClient(Cursor.Position));
			if (n == null)
				return;
			string path = n.Tag as string;
			if (path != null && path.Length > 0)
				OnOpenAnalyzer(path);
		}

		/// <summary>
		/// The path reported by the server must exist as seen from this machine; otherwise a
		/// localized error is shown. The analyzer is started with the quoted path and "/reuse", and
		/// Close only releases the process handle. Only native error code 2 gets a message; all
		/// other failures are silently ignored.
		/// </summary>
		private void OnOpenAnalyzer(string filename)
		{
			try
			{
				if (File.Exists(filename))
				{
					Process p = Process.Start("qualeliaAnalyzer", "\"" + filename + "\" /reuse");
					p.Close();
				}
				else
					MessageBox.Show(this, MLHelpers.TranslString("CannotOpenDatFile",filename),
					                MLHelpers.TranslString("OpenAnalyzer"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Win32Exception ex)
			{
				if (ex.NativeErrorCode == 2)
					MessageBox.Show(this, MLHelpers.TranslString("QualeliaAnalyzerNotFound"),
					                MLHelpers.TranslString("OpenAnalyzer"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception)
			{
			}

		}

		/// <summary>
		/// Immutable pair of file path and level index carried by the stop-and-analyze menu entry;
		/// inside this class the name hides System.Tuple.
		/// </summary>
		internal class Tuple
		{
			private string filename;
			private int subindex;

			public Tuple(string filename,int subindex)
			{
				this.filename = filename;
				this.subindex = subindex;
			}

			public string Filename
			{
				get { return filename; }
			}
			public int Subindex
			{
				get { return subindex; }
			}
		}

		/// <summary>
		/// Copy of a level's flags kept in the node Tag, so the context menu can decide which
		/// entries to offer from the last poll without asking the server. _index is the level's
		/// position in its status array.
		/// </summary>
		private class ArchiverLevelStatusSnapshot
		{
			public bool Active;
			public string Name;
			public bool UnconditionalStart;
			public bool UnconditionalStop;
			public int _index;

			public ArchiverLevelStatusSnapshot(ArchiverLevelStatus _sLevel, int index)
			{
				_index = index;
				Update(_sLevel);
			}
		    public virtual int Index { get { return _index; } }
			/// <summary>
			/// A null argument does nothing, which the derived constructors rely on when they pass
			/// null to the base constructor.
			/// </summary>
			public void Update(ArchiverLevelStatus _sLevel)
			{
				if (_sLevel == null)
					return;
				Active = _sLevel.Active;
				Name = _sLevel.Name;
				UnconditionalStart = _sLevel.UnconditionalStart;
				UnconditionalStop = _sLevel.UnconditionalStop;
			}
		}

		/// <summary>
		/// DB snapshot: adds RecordingStatus for choosing between start and stop. UnconditionalStop
		/// mirrors UnconditionalStart.
		/// </summary>
		private class DBArchiverLevelStatusSnapshot : ArchiverLevelStatusSnapshot
		{
			public ArchiverFileStatusEnum RecordingStatus;

			public DBArchiverLevelStatusSnapshot(DBArchiverLevelStatus dBArchiverLevelStatus, int index)
				: base(null, index)
			{
				Update(dBArchiverLevelStatus);
			}

			/// <summary>
			/// Offset index sent with manual triggers; for example DB level 2 becomes 3000002.
			/// </summary>
			public override int Index { get { return 3000000 + _index; } }

			/// <summary>
			/// Unlike the base Update, this one needs a non-null status.
			/// </summary>
			public void Update(DBArchiverLevelStatus dBArchiverLevelStatus)
			{

				Active = dBArchiverLevelStatus.Active;
				Name = dBArchiverLevelStatus.Name;
				UnconditionalStart = dBArchiverLevelStatus.UnconditionalStart;
				UnconditionalStop = UnconditionalStart;
				RecordingStatus = dBArchiverLevelStatus.RecordingStatus;
			}
		}

        /// <summary>
        /// Kafka variant of the DB snapshot, with index offset 4000000.
        /// </summary>
        private class KafkaArchiverLevelStatusSnapshot : ArchiverLevelStatusSnapshot
        {
            public ArchiverFileStatusEnum RecordingStatus;

            public KafkaArchiverLevelStatusSnapshot(KafkaArchiverLevelStatus kafkaArchiverLevelStatus, int index)
                : base(null, index)
            {
                Update(kafkaArchiverLevelStatus);
            }

            public override int Index { get { return 4000000 + _index; } }

            public void Update(KafkaArchiverLevelStatus kafkaArchiverLevelStatus)
            {

                Active = kafkaArchiverLevelStatus.Active;
                Name = kafkaArchiverLevelStatus.Name;
                UnconditionalStart = kafkaArchiverLevelStatus.UnconditionalStart;
                UnconditionalStop = UnconditionalStart;
                RecordingStatus = kafkaArchiverLevelStatus.RecordingStatus;
            }
        }

        /// <summary>
        /// MindSphere variant of the DB snapshot, with index offset 5000000.
        /// </summary>
        private class MindSphereArchiverLevelStatusSnapshot : ArchiverLevelStatusSnapshot
        {
            public ArchiverFileStatusEnum RecordingStatus;

            public MindSphereArchiverLevelStatusSnapshot(MindSphereArchiverLevelStatus mindsphereArchiverLevelStatus, int index)
                : base(null, index)
            {
                Update(mindsphereArchiverLevelStatus);
            }

            public override int Index { get { return 5000000 + _index; } }

            public void Update(MindSphereArchiverLevelStatus mindsphereArchiverLevelStatus)
            {

                Active = mindsphereArchiverLevelStatus.Active;
                Name = mindsphereArchiverLevelStatus.Name;
                UnconditionalStart = mindsphereArchiverLevelStatus.UnconditionalStart;
                UnconditionalStop = UnconditionalStart;
                RecordingStatus = mindsphereArchiverLevelStatus.RecordingStatus;
            }
        }

        /// <summary>
        /// MQTT variant of the DB snapshot, with index offset 6000000; its Update also needs a
        /// non-null status.
        /// </summary>
        private class MqttArchiverLevelStatusSnapshot : ArchiverLevelStatusSnapshot
        {
            public ArchiverFileStatusEnum RecordingStatus;

            public MqttArchiverLevelStatusSnapshot(MqttArchiverLevelStatus mqttArchiverLevelStatus, int index)
                : base(null, index)
            {
                Update(mqttArchiverLevelStatus);
            }

            public override int Index { get { return 6000000 + _index; } }

            public void Update(MqttArchiverLevelStatus mqttArchiverLevelStatus)
            {
                Active = mqttArchiverLevelStatus.Active;
                Name = mqttArchiverLevelStatus.Name;
                UnconditionalStart = mqttArchiverLevelStatus.UnconditionalStart;
                UnconditionalStop = UnconditionalStart;
                RecordingStatus = mqttArchiverLevelStatus.RecordingStatus;
            }
        }
    }
}
