/*
 * Owns the grid, resource and layout managers and the resource and print settings behind one
 * PhasorView, and routes the view's context menu, drag-and-drop, pause, time, channel and XML
 * calls to them. The constructor loads the resource settings for the view's PLR host and builds
 * the managers. It then initialises the grid manager and the tab control, in that order. The
 * context menu is built on first show, and its grid submenu is rebuilt from the IPQUInfoProvider
 * and IWagoInfoProvider services; clicking a grid replaces the current one and refreshes the tabs.
 * On drag enter, the first acceptable channel id is stored in dragStrings, and the drop uses it.
 */
using System;
using System.Collections.Generic;
using QualeliaAnalyzer;
using qualelia.View;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using qualelia.Client;
using qualelia.Client.View;
using qualelia.Client.Common;
using qualelia.Utility;
using qualelia.Client.Data;
using cytaRio.Shared.Wago;
using cytaRio.Shared.Gui.Data;
using cytaRio.Shared.PQU;


namespace PhasorDiagram
{
	/// <summary>
	/// this class will group all "managers" together. This makes the PhasorView itself a bit more straight forward
	/// </summary>
	class Manager
	{
		/// <summary>
		/// Back reference to the owning view, used for host services, toolbar and play/pause
		/// updates, and the properties display.
		/// </summary>
		protected PhasorView view;
		GridManager gridManager;
		ResourceManager resourceManager;
		LayoutManager layoutManager;
		ResourceSettings resSettings;
		PrintSettings printSettings;

		ContextMenuStrip contextMenu;
		ToolStripMenuItem allGridsItem;
		ToolStripMenuItem tableItem;
		ToolStripMenuItem phasorItem;
		ToolStripMenuItem powerItem;
		ToolStripMenuItem symmetryItem;
		ToolStripMenuItem showPropertiesItem;

		/// <summary>
		/// Created on the first SetDragStrings and cleared on each later one. It holds at most one
		/// id, because only the first dragged id is checked.
		/// </summary>
		List<string> dragStrings;

		public Manager(PhasorView view)
		{
			this.view = view;

            // Resource settings come from the profile for the host's PLR mode.
            resSettings = ResourceSettings.LoadFromRegistry(view.PLRHost);
			printSettings = new PrintSettings();

			gridManager = new GridManager(this);
			resourceManager = new ResourceManager();
			layoutManager = new LayoutManager(this);

			// Init runs only after all three managers exist, and the tab control is set up after
			// the grid manager has been initialised.
			this.gridManager.Init();
			this.layoutManager.InitTabControl();
		}

		public void Dispose()
		{
			// contextMenu stays null until the menu is first shown, because InitContextMenu runs
			// only from SelectGridInContextMenu.
			if (contextMenu != null)
				contextMenu.Dispose();
			this.gridManager.Dispose();
		}

		#region ContextMenu

		void InitContextMenu()
		{
            contextMenu = new ContextMenuStrip();
			// Opening recomputes the checked and enabled states each time the menu opens.
			contextMenu.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);

			// allGridsItem
			allGridsItem = new ToolStripMenuItem(Properties.Resources.Grid);
			contextMenu.Items.Add(allGridsItem);

			contextMenu.Items.Add(new ToolStripSeparator());

			// show table
			tableItem = new ToolStripMenuItem(Properties.Resources.ShowTable, null, contextMenu_OnShowTableClick);
			contextMenu.Items.Add(tableItem);

			// show phasor
			phasorItem = new ToolStripMenuItem(Properties.Resources.Phasor, null, contextMenu_OnShowPhasors);
			contextMenu.Items.Add(phasorItem);

			// show power
			powerItem = new ToolStripMenuItem(Properties.Resources.Power, null, contextMenu_OnShowPowers);
			contextMenu.Items.Add(powerItem);

			// show symmetry
			symmetryItem = new ToolStripMenuItem(Properties.Resources.Symmetry, null, contextMenu_OnShowSymmetry);
			contextMenu.Items.Add(symmetryItem);

			contextMenu.Items.Add(new ToolStripSeparator());


			// show properties
			showPropertiesItem = new ToolStripMenuItem(Properties.Resources.ShowProperties, null, contextMenu_ShowProperties);
			this.contextMenu.Items.Add(showPropertiesItem);

			// Fills the grid submenu immediately, so SelectGridInContextMenu has items to check.
			UpdateContextMenu();
		}

		void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// table & display property of gridManager
			this.tableItem.Checked = this.gridManager.TableManager.ShowTable;

			GridDisplaySettings settings = this.gridManager.DisplaySettings;

            this.phasorItem.Checked = settings.ShowPQUPhasor;
            // A graph item is disabled only when it is the last graph still shown, so the user
            // cannot hide all three. Example: phasor shown with power and symmetry hidden gives
            // false || false || false, so the phasor item is disabled.
            this.phasorItem.Enabled = !settings.ShowPQUPhasor || settings.ShowPQUPower || settings.ShowPQUSymmetry;

            this.powerItem.Checked = settings.ShowPQUPower;
            this.powerItem.Enabled = !settings.ShowPQUPower || settings.ShowPQUPhasor || settings.ShowPQUSymmetry;

            this.symmetryItem.Checked = settings.ShowPQUSymmetry;
            this.symmetryItem.Enabled = !settings.ShowPQUSymmetry || settings.ShowPQUPhasor || settings.ShowPQUPower;
		}

		void UpdateContextMenu()
		{
			// Before the menu exists there is nothing to rebuild, and InitContextMenu calls this
			// again once it has created the items.
			if (this.contextMenu == null)
				return;

            //first dispose allGridsItem menuitems
            for (int i = 0; i < this.allGridsItem.DropDownItems.Count; ++i)
            {
                // Separators are not ToolStripMenuItem instances, so they are removed by Clear
                // below without being disposed.
                ToolStripMenuItem stripItem = this.allGridsItem.DropDownItems[i] as ToolStripMenuItem;
                if (stripItem != null)
                    stripItem.Dispose();
            }
            this.allGridsItem.DropDownItems.Clear();

			// Without the PQU service the submenu stays empty and the IWagoInfoProvider grids are
			// skipped too, because the method returns here.
			IPQUInfoProvider pquInfo = this.view.Host3.GetService(typeof(IPQUInfoProvider)) as IPQUInfoProvider;
			if (pquInfo == null)
				return;

			List<PQUGridMetadata> pquGrids = pquInfo.GetAllPQUGrids() as List<PQUGridMetadata>;
			if (pquGrids == null)
				return; 

            // A separator is inserted between PQU grids whose DeviceModuleNr differs. Example:
            // module numbers 0, 0, 1 give item, item, separator, item; the starting value of -1
            // keeps a separator off the top.
            int prevModule = -1;
            for(int i = 0; i < pquGrids.Count; ++i)
            {
                PQUGridMetadata gridInfo = pquGrids[i];
                if(prevModule >= 0 && prevModule != gridInfo.DeviceModuleNr)
                    this.allGridsItem.DropDownItems.Add(new ToolStripSeparator());
                ToolStripMenuItem item = new ToolStripMenuItem(gridInfo.Name, null, contextMenu_OnGridClick);
                this.allGridsItem.DropDownItems.Add(item);
                // Tag carries the metadata that contextMenu_OnGridClick and
                // SelectGridInContextMenu read back.
                item.Tag = gridInfo;
                prevModule = gridInfo.DeviceModuleNr;
            }

			IWagoInfoProvider wagoInfo = this.view.Host3.GetService(typeof(IWagoInfoProvider)) as IWagoInfoProvider;
			if (wagoInfo == null)
				return;

			List<WagoGridMetadata> wagoGrids = wagoInfo.GetAllWagoGrids() as List<WagoGridMetadata>;
			if (wagoGrids == null)
				return;

			// IWagoInfoProvider grids follow the PQU ones, with no separators between them.
			for (int i = 0; i < wagoGrids.Count; ++i)
			{
				WagoGridMetadata gridInfo = wagoGrids[i];
				ToolStripMenuItem item = new ToolStripMenuItem(gridInfo.Name, null, contextMenu_OnGridClick);
				this.allGridsItem.DropDownItems.Add(item);
				item.Tag = gridInfo;
			}
		}

		void contextMenu_OnGridClick(object sender, EventArgs args)
		{
			if (this.gridManager == null)
				return;

			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if (item == null)
				return;

			GridMetadata info = item.Tag as GridMetadata;
			if (info == null)
				return;

			// A negative module number skips the replacement, but the menu and the tabs are still
			// refreshed.
			int moduleNr = info.ModuleNr;
			if (moduleNr >= 0)
			{
				// PQU metadata maps to ExtensionChannel0, and any other GridMetadata maps to
				// ExtensionChannel1, matching the channel types GetChannelDragObject assigns.
				var type = info is PQUGridMetadata ? ChannelType.ExtensionChannel0 : ChannelType.ExtensionChannel1;
				this.gridManager.ReplaceGrid(moduleNr, type);
			}

            UpdateContextMenu();

			this.layoutManager.UpdateTabPages();
		}

		void contextMenu_OnShowTableClick(object sender, EventArgs args)
		{
			// toggle table visiblity
			TableSettings settings = gridManager.TableManager.CreateSettings();
			// The change is made on the object from CreateSettings and applied back through
			// ApplySettings.
			settings.ShowTable = !settings.ShowTable;
			gridManager.TableManager.ApplySettings(settings);
		}
		void contextMenu_OnShowPhasors(object sender, EventArgs args)
		{
			// toggle phasor visiblity
			GridDisplaySettings settings = gridManager.CreateDisplaySettings();
            // Uses the same copy, toggle and apply pattern as the table item. The Opening
            // handler's enabled states stop the last shown graph from being turned off.
            settings.ShowPQUPhasor = !settings.ShowPQUPhasor;
			gridManager.ApplyDisplaySettings(settings);
		}
		void contextMenu_OnShowPowers(object sender, EventArgs args)
		{
			// toggle power visiblity
			GridDisplaySettings settings = gridManager.CreateDisplaySettings();
            settings.ShowPQUPower = !settings.ShowPQUPower;
			gridManager.ApplyDisplaySettings(settings);
		}
		void contextMenu_OnShowSymmetry(object sender, EventArgs args)
		{
			// toggle symmetry visiblity
			GridDisplaySettings settings = gridManager.CreateDisplaySettings();
            settings.ShowPQUSymmetry = !settings.ShowPQUSymmetry;
			gridManager.ApplyDisplaySettings(settings);
		}
		void contextMenu_ShowProperties(object sender, EventArgs args)
		{
			this.view.ShowProperties(this.view);
		}



		bool SelectGridInContextMenu(GridManager gridManager)
		{
			// Builds the menu on first use, then checks the item whose ModuleNr equals the current
			// grid's. Returns true when at least one item carries GridMetadata, and
			// ConfigureContextMenu uses that to decide whether the grid submenu is shown.
			bool inited = false;

			if (this.contextMenu == null)
				InitContextMenu();
			
			int currGridModuleNr = gridManager.GridModuleNr;
			for (int i = 0; i < this.allGridsItem.DropDownItems.Count; ++i)
			{
				ToolStripMenuItem item = this.allGridsItem.DropDownItems[i] as ToolStripMenuItem;
				if (item != null)
				{
					GridMetadata gridInfo = item.Tag as GridMetadata;
					if (gridInfo != null)
					{
						item.Checked = (gridInfo.ModuleNr == currGridModuleNr);
						// When the checked grid is the only entry, it is disabled, since there is
						// no other grid to switch to.
						if (item.Checked && this.allGridsItem.DropDownItems.Count == 1)
							item.Enabled = false;
						inited = true;
					}
				}
			}
			return inited;
		}

		public void ShowContextMenu(Point screenLocation)
		{
			// Configuration comes first because it builds the menu on first use, so contextMenu is
			// non-null afterwards.
			ConfigureContextMenu();

			if (this.contextMenu != null)
				this.contextMenu.Show(screenLocation);
		}

		void ConfigureContextMenu()
		{
			bool isInited = SelectGridInContextMenu(this.gridManager);
			// The grid submenu is hidden when no item has grid metadata.
			this.allGridsItem.Available = isInited;

			this.tableItem.Available = this.view.Enabled;
			// The graph toggles are hidden for a grid where GridIsWago is true and whenever the
			// view is disabled. The table toggle depends only on Enabled.
			this.phasorItem.Available = this.view.Enabled && !this.gridManager.GridIsWago;
			this.powerItem.Available = this.view.Enabled && !this.gridManager.GridIsWago;
			this.symmetryItem.Available = this.view.Enabled && !this.gridManager.GridIsWago;
			this.showPropertiesItem.Available = true;
		}

		#endregion


		/// <summary>
		/// called when something changes in the display configuration (i.e. layout, timeline, ...) so that the host toolbar buttons may be updated
		/// </summary>
		public void OnGridsChanged()
		{
			this.view.UpdateToolbar();
		}

		public bool HasConfiguredGrid()
		{
			bool retval = false;

			if (this.gridManager.HasConfiguredGrid())
				retval = true;

			return retval;
		}

		#region properties

		public PhasorView View
		{
			get { return this.view; }
		}

		public GridManager GridManager
		{
			get { return this.gridManager; }
		}

		public ResourceManager ResourceManager
		{
			get { return this.resourceManager; }
		}

		public ResourceSettings ResourceSettings
		{
			get { return this.resSettings; }
		}

		public PrintSettings PrintSettings
		{
			get { return this.printSettings; }
		}

		public LayoutManager LayoutManager
		{
			get { return this.layoutManager; }
		}

        /// <summary>
        /// Set only by Pause and UnPause, which also forward to the grid manager and refresh the
        /// view's play/pause buttons.
        /// </summary>
        bool bPaused;
        public bool Paused
        {
            get
            {
                return bPaused;
            }
        }

		#endregion



		#region event handlers


		public void OnChannelsUpdated()
		{
            // The grid manager is refreshed first, followed by the menu, the tabs, the layout and
            // finally the toolbar.
            this.gridManager.RefreshClientInfo();
            this.UpdateContextMenu();
			this.layoutManager.UpdateTabPages();
			this.layoutManager.DoLayout();
			OnGridsChanged();
		}

		public void GetChannels(List<string> channels)
		{
			this.gridManager.GetChannels(channels);
		}

        public void Pause()
        {
            bPaused = true;
            gridManager.Pause();
            view.UpdatePlayPauseButtons();
        }
        public void UnPause()
        {
            bPaused = false;
            gridManager.UnPause();
            view.UpdatePlayPauseButtons();
        }

		#endregion

		#region persist

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("Grid");

			this.gridManager.SaveToXml(xmlOut);

			xmlOut.WriteEndElement();
		}

        public void AdvanceTime(long timeRef)
        {
            this.gridManager.AdvanceTime(timeRef);
        }

		/// <summary>
		/// loads the view from an XMLnode / file. This will replace the current grids and layout
		/// </summary>
		/// <param name="xmlIn"></param>
		public void LoadFromXml(XmlNode xmlIn)
		{
			// Only the Grid child is passed on. SelectSingleNode returns null when there is none,
			// and that null reaches the grid manager unchanged.
			XmlNode gridNode = xmlIn.SelectSingleNode("child::Grid");
			this.gridManager.LoadFromXml(gridNode);

			this.layoutManager.UpdateTabPages();
			this.layoutManager.DoLayout();
			OnGridsChanged();
		}

		#endregion



		#region drag'n'drop


		public void OnDragEnter(DragEventArgs e)
		{
			SetDragStrings(e);
		}

		public void OnDragDrop(DragEventArgs drgevent)
		{
            // Only the first gathered id is dropped, and dragStrings is filled by the preceding
            // OnDragEnter.
            if (dragStrings.Count > 0)
				DropId(dragStrings[0]);
		}

		/// <summary>
		/// return true if there's something to drop
		/// </summary>
		public bool DragAllowed
		{
            // Also false while the view is locked, which makes SetDragStrings set the drag effect
            // to None.
            get { return (dragStrings.Count > 0 && !View.Locked); }
		}

        ChannelDragObject GetChannelDragObject(IDataObject dataObject, out ChannelType channelType)
        {
            // The out value stays Phasor when neither drag object type is present, and null is
            // returned in that case.
            channelType = ChannelType.Phasor;

            PQUChannelDragObject pquData = dataObject.GetData(typeof(PQUChannelDragObject)) as PQUChannelDragObject;
            if (pquData != null)
            {
                channelType = ChannelType.ExtensionChannel0;
                return pquData;
            }

            // PQU is checked first, so a data object offering both types is treated as PQU.
            WagoChannelDragObject wagoData = (WagoChannelDragObject)dataObject.GetData(typeof(WagoChannelDragObject));
            if (wagoData != null)
            {
				channelType = ChannelType.ExtensionChannel1;
                return wagoData;
            }
            
			return null;
        }

		void SetDragStrings(IDataObject dataObject)
		{
			var info = view.ChannelParser;

            ChannelType channelType;
            ChannelDragObject dragObject = GetChannelDragObject(dataObject, out channelType);
            // Only the first id of the drag object is considered, and only if the grid manager
            // accepts it for that channel type.
            if (dragObject != null && dragObject.Ids != null && dragObject.Ids.Length > 0)
            {
                string id = dragObject.Ids[0];
                if (this.gridManager.CanDragId(id, channelType))
                    dragStrings.Add(id);
            }
        }

        public void SetDragStrings(DragEventArgs drgevent)
		{
            // The list is created on first use and cleared on later drags, so ids from an earlier
            // drag never carry over.
            if (dragStrings == null)
                dragStrings = new List<string>();
            else
			    dragStrings.Clear();

            // create dragstring
            SetDragStrings(drgevent.Data);

            // The effect is set from DragAllowed after the list is filled, so a locked view or an
            // empty list gives None.
            drgevent.Effect = DragAllowed ? drgevent.AllowedEffect : System.Windows.Forms.DragDropEffects.None;
		}

        /// <summary>
        /// called when something is actually dropped on the Plugin
        /// </summary>
        /// <param name="id"></param>
        public void DropId(string id)
        {
            // After the grid manager takes the id, both the outer layout and the grid layout are
            // redone and the view is repainted.
            this.gridManager.DropId(id);
            this.layoutManager.DoLayout();
            this.gridManager.GridLayoutManager.DoLayout();
            this.view.Invalidate();
        }

		#endregion

        public bool UsePrintResources
        {
            set
            {
                // Setting true clears the resource manager, saves a clone of the current settings
                // in resBackup, and then changes the live settings with ApplyPrintSettings.
                // Setting false clears the resource manager, disposes the print-modified settings
                // and restores the backup. Setting false without a prior true does nothing,
                // because resBackup is null.
                if (value)
                {
                    this.resourceManager.Clear();
                    resBackup = resSettings.Clone();
                    resSettings.ApplyPrintSettings(this.printSettings);
                    this.resourceManager.AllowTransParant = this.resSettings.allowTransparant;
                }
                else if (resBackup != null)
                {
                    this.resourceManager.Clear();
                    resSettings.Dispose();
                    resSettings = resBackup;
                    this.resourceManager.AllowTransParant = this.resSettings.allowTransparant;
                    resBackup = null;
                }
            }
        }
        /// <summary>
        /// Non-null only between setting UsePrintResources to true and setting it back to false.
        /// </summary>
        ResourceSettings resBackup;

        public void AddChannel(string id)
        {
            var channelParser = view.ChannelParser;
            var pquInfoProv = view.Host3.GetService(typeof(IPQUInfoProvider)) as IPQUInfoProvider;
			var wagoInfoProv = view.Host3.GetService(typeof(IWagoInfoProvider)) as IWagoInfoProvider;

            // Checks run in order. An ExtensionChannel0 id drops as is; a PQU signal id drops the
            // PQU id of its module; an ExtensionChannel1 id drops as is; a signal id accepted by
            // IsWagoSignalId drops the id of its module. Anything else is ignored.
            if (channelParser != null && channelParser.GetChannelType(id) == ChannelType.ExtensionChannel0)
            {
                DropId(id);
                return;
            }
            if (pquInfoProv != null && pquInfoProv.IsPQUSignalId(id))
            {
                // A signal id is turned into the grid id of its module through
                // Grid.GetModuleNrOfId and PdaId.CreatePQUId.
                DropId(PdaId.CreatePQUId(Grid.GetModuleNrOfId(id, this.view.Host3)));
                return;
            }
			// wago
			if (wagoInfoProv != null && channelParser != null && channelParser.GetChannelType(id) == ChannelType.ExtensionChannel1)
			{
				DropId(id);
				return;
			}
			if (wagoInfoProv != null && wagoInfoProv.IsWagoSignalId(id))
			{
				DropId(PdaId.CreateWagoId(Grid.GetModuleNrOfId(id, this.view.Host3)));
			}
		}

	}
}
