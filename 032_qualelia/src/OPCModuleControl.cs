/*
 * Provides the WinForms editor for an OPC I/O module: a general tab with a property grid and
 * connect, add-signal and clear links, plus analog and binary signal grids. Connecting goes
 * through the static mcatsList cache, which is keyed by module and holds the server proxy, data
 * handler and browser, so a connection outlives the control and is picked up again by OnActivated.
 * Data-change events from the handler only raise a flag under myLock, and the 200 ms
 * connectTimeout timer turns that flag into at most one RefreshView per tick. Disconnect,
 * RemoveItemsList and ClearDiagList are the ways cached connections are torn down.
 */
using qualelia;
using qualelia.Client.IoManager;
using qualelia.IoConfiguration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using IOModule = iocalv;

internal class OPCModuleControl : IOModuleControlPartial, IOPCEventHandler, IOpcBrowserHost, IIoConfigHandler
{
	private AddPanel addPanel;
	private LinkLabel linkConnect;
	private Timer connectTimeout;
	private LinkLabel linkClear;
	private LinkLabel linkAddSignals;

	/// <summary>
	/// Shared by every instance of the control: it maps an OPCModule to its McatsListItem, so a
	/// module keeps one OPC connection across control instances and activations.
	/// </summary>
	public static Hashtable mcatsList = new Hashtable();


	/// <summary>
	/// forDiag picks the Diagnostics row templates for both grids instead of the Working ones;
	/// m_type set here later drives IsDiagnostics and BindGrids.
	/// </summary>
	public OPCModuleControl(bool forDiag)
	{
		myLock = new Object();
		InitializeComponent();

		m_type = forDiag ? ConfigurationType.Diagnostics : ConfigurationType.Working;
		if(forDiag) m_grid.SetModuleTemplate(typeof(DiagOPCItem));
		else m_grid.SetModuleTemplate(typeof(OPCAnalogItem));
		m_grid.Init(null, true, false);
		m_grid.AllowEdit = true;
		m_grid.CreateItem += OnCreateItem;
		m_grid.ContextMenuShowing += OnGridContextMenu;
		m_grid.CellChanged += OnCellChanged;
		m_grid.View.RowCellStyle += OnRowCellStyle;
		m_grid.View.OptionsSelection.MultiSelect = true;

		tbControl.TabPages.Add(tabPageAnalog);
		if(forDiag) m_gridBin.SetModuleTemplate(typeof(DiagOPCBinaryItem));
		else m_gridBin.SetModuleTemplate(typeof(OPCBinaryItem));
		m_gridBin.Init(null, false, false);
		m_gridBin.AllowEdit = true;
		m_gridBin.CreateItem += OnCreateItem;
		m_gridBin.ContextMenuShowing += OnGridContextMenu;
		m_gridBin.CellChanged += OnCellChanged;
		m_gridBin.View.RowCellStyle += OnRowCellStyle;
		m_gridBin.View.ShowingEditor += OnShowingEditor;
		m_gridBin.View.OptionsSelection.MultiSelect = true;
		tbControl.TabPages.Add(tabPageBinary);

		linkConnect.Text = IoManagerLocalization.GetString("Connect");
		// The LinkArea is recomputed from the localized text because the designer sets fixed
		// lengths (11, 18) that would underline too much or too little of translated text.
		linkConnect.LinkArea = new LinkArea(0, linkConnect.Text.Length);
		linkAddSignals.Text = IoManagerLocalization.GetString("AddSignals");
		linkAddSignals.LinkArea = new LinkArea(0, linkAddSignals.Text.Length);
		linkClear.Text = IoManagerLocalization.GetString("Clear");
		linkClear.LinkArea = new LinkArea(0, linkClear.Text.Length);

		m_grid.CellToolTip += OnCellToolTip;
		m_gridBin.CellToolTip += OnCellToolTip;

		// Registers this instance as the global IIoConfigHandler, so the most recently constructed
		// control answers AuthenticateUser and SelectOPCItem calls.
		IoConfigHandlerRegistry.Handler = this;
	}

	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			// The remove menu item is created in OnLoad and is not part of components, so it is
			// disposed here on its own.
			menuItemOpcRemoveItem?.Dispose();
			if(components != null) components.Dispose();
		}
		base.Dispose(disposing);  
	}

	#region Designer generated code
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;
	private Button btReconnect;
	private Button btToggleCOM;
	private Button btToggleActive;
	private Button btForceRead;
	private Button btRefresh;
	private Bitmap logo;

	/// <summary>
	/// Private attributes
	/// </summary>
	private IOPCServerProxy server;
	/// <summary>
	/// opc_data_handler, opc_browser and server mirror the fields of this module's McatsListItem;
	/// Connect, OnActivated and Disconnect keep both in step.
	/// </summary>
	private OPCDataHandler opc_data_handler;
	private OPCBrowser opc_browser;
	private ToolStripMenuItem menuItemOpcRemoveItem;			// menu item for opc data change (remove item)
	/// <summary>
	/// Guards updateConfig, which OnDataChange sets and the timer tick reads and clears.
	/// </summary>
	private Object myLock;
	private bool updateConfig = false;


	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
        this.addPanel = new AddPanel();
        this.linkClear = new LinkLabel();
        this.linkAddSignals = new LinkLabel();
        this.linkConnect = new LinkLabel();
        this.connectTimeout = new Timer(this.components);
        this.btForceRead = new System.Windows.Forms.Button();
        this.btToggleActive = new System.Windows.Forms.Button();
        this.btToggleCOM = new System.Windows.Forms.Button();
        this.btReconnect = new System.Windows.Forms.Button();
        this.btRefresh = new System.Windows.Forms.Button();
        this.tbControl.SuspendLayout();
        this.tabPageGeneral.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pbRead)).BeginInit();
        this.tabPageAnalog.SuspendLayout();
        this.tabPageBinary.SuspendLayout();
        this.addPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // tbControl
        // 
        this.tbControl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.tbControl.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.tbControl.Controls.SetChildIndex(this.tabPageGeneral, 0);
        // 
        // tabPageGeneral
        // 
        this.tabPageGeneral.Controls.Add(this.btReconnect);
        this.tabPageGeneral.Controls.Add(this.btToggleCOM);
        this.tabPageGeneral.Controls.Add(this.btToggleActive);
        this.tabPageGeneral.Controls.Add(this.addPanel);
        this.tabPageGeneral.Controls.Add(this.btRefresh);
        this.tabPageGeneral.Controls.Add(this.btForceRead);
        this.tabPageGeneral.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.tabPageGeneral.Title = "Allgemein";
        this.tabPageGeneral.Controls.SetChildIndex(this.btForceRead, 0);
        this.tabPageGeneral.Controls.SetChildIndex(this.btRefresh, 0);
        this.tabPageGeneral.Controls.SetChildIndex(this.addPanel, 0);
        this.tabPageGeneral.Controls.SetChildIndex(this.propertyGrid, 0);
        this.tabPageGeneral.Controls.SetChildIndex(this.pbRead, 0);
        this.tabPageGeneral.Controls.SetChildIndex(this.btToggleActive, 0);
        this.tabPageGeneral.Controls.SetChildIndex(this.btToggleCOM, 0);
        this.tabPageGeneral.Controls.SetChildIndex(this.btReconnect, 0);
        // 
        // propertyGrid
        // 
        this.propertyGrid.Size = new System.Drawing.Size(338, 461);
        // 
        // pbRead
        // 
        this.pbRead.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
        this.pbRead.RightToLeft = System.Windows.Forms.RightToLeft.No;
        // 
        // tabPageAnalog
        // 
        this.tabPageAnalog.AccessibleDescription = qualelia.Client.IOManagerResources.AccessibleText;
        this.tabPageAnalog.AccessibleName = qualelia.Client.IOManagerResources.AccessibleText;
        this.tabPageAnalog.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.tabPageAnalog.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.tabPageAnalog.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.tabPageAnalog.Title = "Analogique";
        // 
        // tabPageBinary
        // 
        this.tabPageBinary.AccessibleDescription = qualelia.Client.IOManagerResources.AccessibleText;
        this.tabPageBinary.AccessibleName = qualelia.Client.IOManagerResources.AccessibleText;
        this.tabPageBinary.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.tabPageBinary.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.tabPageBinary.RightToLeft = System.Windows.Forms.RightToLeft.No;
        this.tabPageBinary.Title = "Binaire";
        // 
        // addPanel
        // 
        this.addPanel.AccessibleDescription = qualelia.Client.IOManagerResources.AccessibleText;
        this.addPanel.AccessibleName = qualelia.Client.IOManagerResources.AccessibleText;
        this.addPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.addPanel.PanelColor = System.Drawing.SystemColors.ControlDark;
        this.addPanel.Controls.Add(this.linkClear);
        this.addPanel.Controls.Add(this.linkAddSignals);
        this.addPanel.Controls.Add(this.linkConnect);
        this.addPanel.Location = new System.Drawing.Point(16, 472);
        this.addPanel.Name = "addPanel";
        this.addPanel.Size = new System.Drawing.Size(338, 32);
        this.addPanel.TabIndex = 3;
        // 
        // linkClear
        // 
        this.linkClear.AccessibleDescription = qualelia.Client.IOManagerResources.AccessibleText;
        this.linkClear.AccessibleName = qualelia.Client.IOManagerResources.AccessibleText;
        this.linkClear.Enabled = false;
        this.linkClear.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.linkClear.LinkArea = new System.Windows.Forms.LinkArea(0, 11);
        this.linkClear.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
        this.linkClear.Location = new System.Drawing.Point(288, 8);
        this.linkClear.Name = "linkClear";
        this.linkClear.Size = new System.Drawing.Size(48, 17);
        this.linkClear.TabIndex = 0;
        this.linkClear.TabStop = true;
        this.linkClear.Text = "Clear";
        this.linkClear.UseCompatibleTextRendering = true;
        this.linkClear.Click += new System.EventHandler(this.linkClear_Click);
        // 
        // linkAddSignals
        // 
        this.linkAddSignals.AccessibleDescription = qualelia.Client.IOManagerResources.AccessibleText;
        this.linkAddSignals.AccessibleName = qualelia.Client.IOManagerResources.AccessibleText;
        this.linkAddSignals.Enabled = false;
        this.linkAddSignals.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.linkAddSignals.LinkArea = new System.Windows.Forms.LinkArea(0, 18);
        this.linkAddSignals.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
        this.linkAddSignals.Location = new System.Drawing.Point(132, 8);
        this.linkAddSignals.Name = "linkAddSignals";
        this.linkAddSignals.Size = new System.Drawing.Size(144, 17);
        this.linkAddSignals.TabIndex = 2;
        this.linkAddSignals.TabStop = true;
        this.linkAddSignals.Text = "Add  signals";
        this.linkAddSignals.UseCompatibleTextRendering = true;
        this.linkAddSignals.Click += new System.EventHandler(this.linkAddSignals_Click);
        // 
        // linkConnect
        // 
        this.linkConnect.AccessibleDescription = qualelia.Client.IOManagerResources.AccessibleText;
        this.linkConnect.AccessibleName = qualelia.Client.IOManagerResources.AccessibleText;
        this.linkConnect.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.linkConnect.LinkArea = new System.Windows.Forms.LinkArea(0, 11);
        this.linkConnect.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
        this.linkConnect.Location = new System.Drawing.Point(8, 8);
        this.linkConnect.Name = "linkConnect";
        this.linkConnect.Size = new System.Drawing.Size(109, 17);
        this.linkConnect.TabIndex = 1;
        this.linkConnect.TabStop = true;
        this.linkConnect.Text = "Connect";
        this.linkConnect.UseCompatibleTextRendering = true;
        this.linkConnect.Click += new System.EventHandler(this.linkConnect_Click);
        // 
        // connectTimeout
        // 
        this.connectTimeout.Interval = 200;
        this.connectTimeout.Tick += new System.EventHandler(this.OnTimeOut);
        // 
        // btForceRead
        // 
        this.btForceRead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.btForceRead.Location = new System.Drawing.Point(378, 394);
        this.btForceRead.Name = "btForceRead";
        this.btForceRead.Size = new System.Drawing.Size(312, 23);
        this.btForceRead.TabIndex = 2;
        this.btForceRead.Text = "Force read";
        this.btForceRead.UseVisualStyleBackColor = true;
        this.btForceRead.Click += new System.EventHandler(this.btDiagnostics_Click);
        // 
        // btToggleActive
        // 
        this.btToggleActive.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.btToggleActive.Location = new System.Drawing.Point(378, 423);
        this.btToggleActive.Name = "btToggleActive";
        this.btToggleActive.Size = new System.Drawing.Size(312, 23);
        this.btToggleActive.TabIndex = 3;
        this.btToggleActive.Text = "Toggle acquisition group active state";
        this.btToggleActive.UseVisualStyleBackColor = true;
        this.btToggleActive.Click += new System.EventHandler(this.btDiagnostics_Click);
        // 
        // btToggleCOM
        // 
        this.btToggleCOM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.btToggleCOM.Location = new System.Drawing.Point(378, 452);
        this.btToggleCOM.Name = "btToggleCOM";
        this.btToggleCOM.Size = new System.Drawing.Size(312, 23);
        this.btToggleCOM.TabIndex = 4;
        this.btToggleCOM.Text = "Toggle COM tracing";
        this.btToggleCOM.UseVisualStyleBackColor = true;
        this.btToggleCOM.Click += new System.EventHandler(this.btDiagnostics_Click);
        // 
        // btReconnect
        // 
        this.btReconnect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.btReconnect.Location = new System.Drawing.Point(378, 481);
        this.btReconnect.Name = "btReconnect";
        this.btReconnect.Size = new System.Drawing.Size(312, 23);
        this.btReconnect.TabIndex = 5;
        this.btReconnect.Text = "Reconnect";
        this.btReconnect.UseVisualStyleBackColor = true;
        this.btReconnect.Click += new System.EventHandler(this.btDiagnostics_Click);
        // 
        // btRefresh
        // 
        this.btRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.btRefresh.Location = new System.Drawing.Point(378, 365);
        this.btRefresh.Name = "btRefresh";
        this.btRefresh.Size = new System.Drawing.Size(312, 23);
        this.btRefresh.TabIndex = 1;
        this.btRefresh.Text = "Refresh";
        this.btRefresh.UseVisualStyleBackColor = true;
        this.btRefresh.Click += new System.EventHandler(this.btDiagnostics_Click);
        // 
        // OPCModuleControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.Name = "OPCModuleControl";
        this.tbControl.ResumeLayout(false);
        this.tabPageGeneral.ResumeLayout(false);
        this.tabPageGeneral.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pbRead)).EndInit();
        this.tabPageAnalog.ResumeLayout(false);
        this.tabPageBinary.ResumeLayout(false);
        this.addPanel.ResumeLayout(false);
        this.ResumeLayout(false);

	}
	#endregion


	protected override void OnLoad(EventArgs e)
	{
		IoManager lorderel = IoManager.AssociatedIoManager;

		// create OPC data change (remove item) menu item:
		string s = IoManagerLocalization.GetString("RemoveSignals");
		// Uses the first toolbar image of the associated IoManager as the menu icon;
		// OnGridContextMenu later adds this one shared item to each grid menu.
		menuItemOpcRemoveItem = new ToolStripMenuItem(s, lorderel.imageListToolbar.Images[0]);
		menuItemOpcRemoveItem.Click += new EventHandler(OnOpcRemoveItem);

		// load bitmap
		Bitmap bmpOriginal = IoManagerLocalization.GetBitmap("opc_foundation.gif");

		// create zoomed picture
		Graphics g = this.CreateGraphics();
		// The logo bitmap is sized to pbRead and the source image is drawn centered without
		// scaling; for a 200x100 box and an 80x40 image it lands at (60, 30).
		logo = new Bitmap(pbRead.Width, pbRead.Height, g);
		g.Dispose();
		g = Graphics.FromImage(logo);
		g.FillRectangle(Brushes.White, 0, 0, logo.Width, logo.Height);
		g.DrawImageUnscaled(bmpOriginal, logo.Width / 2 - bmpOriginal.Width / 2, logo.Height / 2 - bmpOriginal.Height / 2);
		g.Dispose();

		// set picture
		pbRead.Image = logo;
		pbRead.Visible = true;

		base.OnLoad(e);
	}


	internal override void BindGrids()
	{
		// Re-initialises both grids with the bound module, its disabled state and the
		// configuration type; true selects the analog grid and false the binary one.
		m_grid.Init(m_ModuleControl, true, m_ModuleControl.IsDisabled(), m_type);
		m_gridBin.Init(m_ModuleControl, false, m_ModuleControl.IsDisabled(), m_type);
	}


    public OPCModule OpcModule
    {
        get
        {
            return (m_ModuleControl as OPCModule);
        }
    }

	public bool IsDiagnostics
	{
		get
		{
			return m_type == ConfigurationType.Diagnostics;
		}
	}

    public bool IsAnalog
    {
        get
        {
            // Analog means the module's type is exactly ModuleType.OPC; OnActivated uses this to
            // turn on diagnostics.
            return m_ModuleControl.ModuleType == ModuleType.OPC;
        }
    }

	#region Static functions

	/// <summary>
	/// Disposes all cached diagnose connections
	/// </summary>
	public static void ClearDiagList()
	{
		// Disposes every cached connection, closing handlers and browsers and disconnecting
		// servers, then empties the cache.
		foreach(McatsListItem item in mcatsList.Values)
		{
			item.Dispose();
		}
		mcatsList.Clear();
	}

	public static void RemoveItemsList(OPCModule module)
	{
		McatsListItem item = mcatsList[module] as McatsListItem;
		if(item != null) item.Dispose();
		// Remove is called even when no entry exists; Hashtable.Remove ignores missing keys.
		mcatsList.Remove(module);
	}

	public static void RemoveItemsList(IOPCServerProxy server)
	{
		if(server == null) return;

		// Linear search by proxy identity; it returns right after Remove so the Hashtable is not
		// enumerated again after being changed.
		foreach(OPCModule key in mcatsList.Keys)
		{
			McatsListItem item = mcatsList[key] as McatsListItem;
			if(item != null && item.m_server == server)
			{
				item.Dispose();
				mcatsList.Remove(key);
				return;
			}
		}

	}

	
	#endregion



	public IOPCServerProxy GetOPCServerProxy
	{
		get
		{
			return server;
		}
	}

	/// <summary>
	/// Checks if an OPCServerProxy is connected, if not then connect.
	/// </summary>
	/// <returns>true if connection is active, false if not connected or it failed connecting.</returns>
	public bool CheckServer()
	{
		// A non-null server counts as connected; otherwise a connection attempt is made and its
		// outcome is read back from the server field.
		if(server != null) return true;
		Connect();
		return server != null;
	}


	protected void Connect()
	{
		OPCModule module = m_ModuleControl as OPCModule;
		if(module == null) return;

		Cursor = Cursors.WaitCursor;		// because COM can get slow

		McatsListItem mcatsListItem = null;
		// Reusing a cached entry takes its proxy, handler and browser without a new COM
		// connection; the handler is then only re-hooked further down.
		if(mcatsList.Contains(module))
		{
			mcatsListItem = mcatsList[module] as McatsListItem;
			this.server = mcatsListItem.m_server;
			this.opc_data_handler = mcatsListItem.m_opcDatahandler;
			this.opc_browser = mcatsListItem.m_opcBrowser;
		}
		else
		{
			this.opc_data_handler = null;
			this.opc_browser = null;
			// With an empty computer or server name nothing is connected, server keeps its current
			// value and the code below runs with whatever that is.
			if(module.ComputerName != "" && module.OPCServerName != "")
			{
				try
				{
					IOPCDiagnoseProvider iProvider = IoManager.AssociatedIoManager.PdaServer.CreateOPCDiagnoseProvider();

					// A missing diagnose provider quietly leaves the control disconnected, with no
					// message.
					if(iProvider == null)
					{
						this.server = null;
						this.Cursor = Cursors.Default;
						return;
					}

					int timeout = module.ConnectTimeout;
					// A zero or negative configured timeout falls back to 60 before being passed
					// to Connect.
					if(timeout <= 0) timeout = 60;

					server = iProvider.Connect(module.Host, timeout);
					// A null proxy is turned into an exception so the catch below shows the same
					// error box as a failed connect.
					if(server==null) throw new Exception("Unknown error"); 

					// Subscribes this control for data-change callbacks; OnOPCShutdown and
					// Disconnect remove the subscription again.
					server.Advise(OPCEventFlag.DataChange, this);
				}
				catch(Exception ex)
				{
					MessageBox.Show(IoManagerLocalization.GetString("OPCErrorConnect", ex.Message));
					this.server = null;
					this.Cursor = Cursors.Default;
					return;
				}
				// A new cache entry holds only the proxy at first; the data handler is stored
				// below and the browser is added lazily by GetOpcBrowser.
				mcatsListItem = new McatsListItem(server);
				mcatsList[module] = mcatsListItem;
			}
		}


		if(server != null)
		{
			try
			{
				// The host's minimum timebase is taken from the server on every connect, cached or
				// new.
				module.Host.MinTimebase = server.GetMinimumTimebase();

				if(this.opc_data_handler == null)
				{
					// create data handler:
					this.opc_data_handler = new OPCDataHandler(server);
					this.opc_data_handler.DataChange += new EventHandler(OnDataChange);
					// SuperDataChange is kept false while the existing Working items are loaded
					// and set true only once both analog and binary items are added.
					this.opc_data_handler.SuperDataChange = false;

                    OPCItemBase[] opc_items = module.GetAnalogItems(ConfigurationType.Working, false) as OPCItemBase[];
                    if(opc_items != null && opc_items.Length > 0)
                        opc_data_handler.AddItems(opc_items);
                    opc_items = module.GetBinaryItems(ConfigurationType.Working, false) as OPCItemBase[];
                    if(opc_items != null && opc_items.Length > 0)
                        opc_data_handler.AddItems(opc_items, module is ModuleInspection ? 4 : 0);

                    // Stores the new handler in the cache so later activations and other instances
                    // reuse it instead of building another group.
                    mcatsListItem.m_opcDatahandler = opc_data_handler;
					opc_data_handler.SuperDataChange = true;
				}
				else
				{
					// add eventhandler:
					opc_data_handler.DataChange += new EventHandler(OnDataChange);
					opc_data_handler.SuperDataChange = true;
				}
			}
			catch(Exception exc)
			{
				// A failure while building the handler is only reported; the UI still switches to
				// the connected state below because server is set.
				MessageBox.Show(String.Format("Error creating diagnose group : {0}", exc.Message));
			}

			// start timer for reading opc items
			connectTimeout.Enabled = true;

			// set disconnect:
			linkAddSignals.Enabled = !m_ModuleControl.IsReadOnly;
			// The link text doubles as the connection state: UpdateGrid compares it with the
			// localized "Disconnect" to decide whether adding signals is allowed.
			linkConnect.Text = IoManagerLocalization.GetString("Disconnect");
			linkConnect.LinkArea = new LinkArea(0, linkConnect.Text.Length);
		}
		else
		{
			connectTimeout.Enabled = false;

			// set connect:
			linkAddSignals.Enabled = false;
			linkConnect.Text = IoManagerLocalization.GetString("Connect");
			linkConnect.LinkArea = new LinkArea(0, linkConnect.Text.Length);
		}

		this.Cursor = Cursors.Default;
	}


    /// <summary>
    /// Close connection and remove stuff
    /// </summary>
	protected void Disconnect()
	{
        // Stopping the timer first keeps a tick from refreshing the view while the connection is
        // torn down.
        connectTimeout.Enabled = false;
        // The cache entry is dropped even when there is no server, so the next Connect builds a
        // new connection for this module.
        mcatsList.Remove(m_ModuleControl);
        if (server == null) return;

		// remove eventhandler:
		if(opc_data_handler != null)
		{
			// Each teardown step swallows its own errors so a broken COM object cannot keep the
			// rest of the cleanup from running.
			try
			{
				opc_data_handler.DataChange -= new EventHandler(OnDataChange);
				opc_data_handler.Close();
			}
			catch(Exception)
			{
			}
			opc_data_handler = null;
		}
		// destroy browser:
		if(opc_browser != null)
		{
			try
			{
				opc_browser.Dispose();
			}
			catch(Exception)
			{
			}
			opc_browser = null;
		}
		// destroy OPC connection:
		try
		{
			server.Unadvise(OPCEventFlag.DataChange, this);
			server.Disconnect();
		}
		catch(Exception)
		{
		}
		server = null;

		// set connect:
		linkAddSignals.Enabled = false;
		linkConnect.Text = IoManagerLocalization.GetString("Connect");
		linkConnect.LinkArea = new LinkArea(0, linkConnect.Text.Length);

		// refresh property grid:
		propertyGrid.Refresh();
	}

    /// <summary>
    /// Handler for the connect link
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	private void linkConnect_Click(object sender, EventArgs e)
	{
		// Toggles the connection; the property grid is refreshed afterwards so values depending on
		// the connection, such as the host timebase, are redrawn.
		if(server == null)
		{
			Connect();
		}
		else
		{
			Disconnect();
		}
		propertyGrid.Refresh();
	}


    /// <summary>
    /// Retrieves OPCBrowser (needed for Signal browser), creates if needed
    /// </summary>
	public OPCBrowser GetOpcBrowser()
	{
		// The browser is created only on first use while connected and is stored in the cache
		// entry so later activations reuse it; without a server this returns the current field,
		// possibly null.
		if(server != null && opc_browser == null)
		{
			opc_browser = new OPCBrowser(server, this, OpcModule.OPCServerName);
			// store browser in hashlist:
			McatsListItem item = mcatsList[m_ModuleControl] as McatsListItem;
			if(item != null) item.m_opcBrowser = opc_browser;
		}
		return opc_browser;
	}

	/// <summary>
	/// Parameterless wrapper so Disconnect can be queued through MethodInvoker in OnOPCShutdown.
	/// </summary>
	private void DisconnectServer()
	{
		Disconnect();
	}


    /// <summary>
    /// Adds the items selected in the browser
    /// </summary>
    public void AddOPCItems(OPCItem[] items, DataTypeMode mode, bool isdigital)
	{
		OPCModule om = m_ModuleControl as OPCModule;
		if(om == null) return;

		bool lastDigital = false;
		ArrayList list = new ArrayList(items.Length);
		for(int i=0; i<items.Length; i++)
		{
			// Null browser entries are skipped, so the added array can be shorter than items.
			if(items[i] == null) continue;

			string name = items[i].GetSignalName(isdigital);
			// In Auto mode each item's own IsDigital decides; otherwise the mode forces every item
			// digital or not, and digital items get DataType.Digital regardless of their OPC type.
			bool isDig = (mode == DataTypeMode.Auto) ? items[i].IsDigital : (mode == DataTypeMode.Digital);
			OPCItemBase item = om.AddOPCItem(items[i].ItemID, name, items[i].Index, isDig ? DataType.Digital : items[i].GetDataType());
			list.Add(item);
			lastDigital = isDig;
		}
		OPCItemBase[] added = new OPCItemBase[list.Count];
		list.CopyTo(added);

		m_grid.RefreshData();
		m_gridBin.RefreshData();

		// Moves to the last row in both grids so the newly appended signals are visible.
		if(m_grid.View.RowCount > 0) m_grid.View.MoveLast();
		if(m_gridBin.View.RowCount > 0) m_gridBin.View.MoveLast();

		// Only the newly added items are pushed to a live handler; with no connection they are
		// picked up by Connect from the module's Working items.
		if(opc_data_handler != null) opc_data_handler.AddItems(added);		// update data handler

        // The tab shown follows the last non-null item; adding an analog item after a digital one
        // selects the analog tab.
        if (lastDigital) tbControl.SelectedTab = tabPageBinary;
		else tbControl.SelectedTab = tabPageAnalog;

		linkClear.Enabled = true;
	}


    /// <summary>
    /// Context AddSignal click, calls the browser with automatic type detection
    /// </summary>
    private void linkAddSignals_Click(object sender, EventArgs e)
	{
		AddDialogStart(DataTypeMode.Auto);
	}

	private void AddDialogStart(DataTypeMode mode)
	{
		// The browser dialog opens only while connected; AddOPCItems is the callback that receives
		// its selection.
		if(server != null)
		{
			OPCBrowser browser = GetOpcBrowser();
			if(browser == null) return;
			browser.AddMode = mode;
			browser.ShowIgnored = true;
			browser.ShowDialog(this);
		}
	}

	private void linkClear_Click(object sender, EventArgs e)
	{
		// The handler is cleared before the module so no item remains in the OPC group without a
		// matching signal.
		if(opc_data_handler != null) opc_data_handler.ClearItems();		// update data handler
		((OPCModule)m_ModuleControl).Clear();
		m_grid.RefreshData();
		m_gridBin.RefreshData();
		linkClear.Enabled = false;
	}

	private void OnGridContextMenu(object sender, GridContextMenuEventArgs e)
	{
		if(m_ModuleControl.IsReadOnly) return;
		// For inspection modules the menu is skipped when the selection holds only reserved
		// signals, since GetSelectedRows then returns null.
		if(m_ModuleControl is ModuleInspection && GetSelectedRows() == null) return;
		e.Menu.Items.Add(menuItemOpcRemoveItem);
	}

	/// <summary>
	/// Returns the selected rows of the visible grid, or null when another tab is shown.
	/// </summary>
	private int[] GetSelectedRows()
	{
		GridView view = null;
		if(tbControl.SelectedTab == tabPageAnalog)
		{
			view = m_grid.View;
			return view.GetSelectedRows();
		}
		if(tbControl.SelectedTab == tabPageBinary)
		{
			view = m_gridBin.View;
			int[] rows = view.GetSelectedRows();
			if(rows == null) return null;
			// Filters by SignalNr: selected signals numbered 2 and 5 leave only the row for 5; if
			// every selected row is reserved, null is returned so nothing is removed.
			if(m_ModuleControl is ModuleInspection)
			{
				// the first four binary signals of inspection modules are reserved
				List<int> list = new List<int>(rows.Length);
				for(int i=0; i<rows.Length; i++)
				{
					IoSignal signal = view.GetRow(rows[i]) as IoSignal;
					if(signal != null && signal.Id.SignalNr > 3)
						list.Add(rows[i]);
				}
				if(list.Count == 0) return null;
				return list.ToArray();
			}
			return rows;
		}
		return null;
	}

	private void OnOpcRemoveItem(object sender, EventArgs e)
	{
		OPCModule module = (OPCModule)m_ModuleControl;
		GridView view = null;
		if(tbControl.SelectedTab == tabPageAnalog)
			view = m_grid.View;
		else if(tbControl.SelectedTab == tabPageBinary)
			view = m_gridBin.View;
		else
			return;

		int[] rows = GetSelectedRows();
		if(rows == null) return;

		// removed keeps the order of rows; a slot stays null when its row is not an IoSignal.
		OPCItemBase[] removed = new OPCItemBase[rows.Length];
		for(int i=0; i<rows.Length; i++)
		{
			IoSignal signal = view.GetRow(rows[i]) as IoSignal;
			if(signal != null)
			{
				module.RemoveSignal(signal);
				removed[i] = signal as OPCItemBase;
			}
		}
		if(opc_data_handler != null) opc_data_handler.RemoveItems(removed);		// update data handler

		m_grid.RefreshData();
		m_gridBin.RefreshData();

		// Recounts the Working signals so Clear stays enabled only while something is left.
		int count = module.GetAnalogItems(ConfigurationType.Working, false).Length + module.GetBinaryItems(ConfigurationType.Working, false).Length;
		linkClear.Enabled = count > 0;
	}

	protected override void OnPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
	{
		OPCModule module = propertyGrid.SelectedObject as OPCModule;

		// Changing the server name, computer name or any credential of UserAccount drops the
		// current and cached connection, since it belongs to the old settings.
		if(e.ChangedItem.PropertyDescriptor.Name == "OPCServerName")
		{
			// Compares the old value with the module's current one, so Disconnect runs only when
			// the value really changed.
			if((string)e.OldValue != module.OPCServerName)
			{		// just to be sure that event came after change
				Disconnect();
			}
			// enable connect button if opcserver is set
			linkConnect.Enabled = module.OPCServerName != String.Empty;
		}
		else if(e.ChangedItem.PropertyDescriptor.Name == "ComputerName")
		{
			if((string)e.OldValue != module.ComputerName)
			{		// just to be sure that event came after change
				Disconnect();
			}
			// enable connect button if opcserver is set
			linkConnect.Enabled = module.OPCServerName != String.Empty;
		}
		else if(e.ChangedItem.PropertyDescriptor.Name == "UserAccount")
		{
			// Credentials are compared field by field, so reassigning an equal Host does not
			// disconnect.
			OPC.Common.Host oldHost = (OPC.Common.Host)e.OldValue;
			OPC.Common.Host newHost = module.UserAccount;
			if(oldHost.Domain != newHost.Domain ||
				oldHost.UserName != newHost.UserName ||
				oldHost.Password != newHost.Password)
			{
				Disconnect();
			}
		}

		base.OnPropertyValueChanged(sender, e);
	}

    private void OnCellChanged(object sender, GridCellChangedEventArgs e)
    {
        // Edits to an item's tag are forwarded to a live handler so the OPC group follows the grid
        // at once.
        if(e.FieldName == "ItemTag")
        {
            OPCItemBase item = e.Row as OPCItemBase;
            if(item != null && opc_data_handler != null)
                opc_data_handler.UpdateItem(item);
        }
    }

    private void OnShowingEditor(object sender, CancelEventArgs e)
    {
        GridView view = sender as GridView;
        if (view == null) return;
        if (view.FocusedColumn == null || view.FocusedColumn.FieldName != "ItemTag") return;
        if (!(m_ModuleControl is ModuleInspection)) return;
        OPCBinaryItem item = view.GetRow(view.FocusedRowHandle) as OPCBinaryItem;
        if (item == null) return;

        //for inspection modules we don't allow editing of temperature signals
        e.Cancel = item.ItemTag.StartsWith("{$PDA_");
    }

    public override void WorkspaceOperation(IDiagnoseProvider workspace)
	{
		// Disabled or unbound modules send no requests; diagnostics-type controls defer to the
		// base implementation.
		if(m_ModuleControl == null || m_ModuleControl.IsDisabled())
			return;
		try
		{
            if (IsDiagnostics)
            {
                base.WorkspaceOperation(workspace);
                return;
            }

			if(m_ModuleControl is ModuleInspection)
			{
                // Inspection modules ask for signal temperatures with one request keyed by module
                // number; the returned request number is kept in myReqno so OnDiagnoseAnswer can
                // ignore other answers.
                DiagnoseRequest[] requests = new DiagnoseRequest[1];
                requests[0] = new DiagnoseRequest();
                requests[0].RequestType = DiagnoseRequestType.OPC_DIAG_INSPECT_SIGNAL_TEMPS;
                requests[0].Id = m_ModuleControl.ModuleNr;
                requests[0].Offset = 0;
                myReqno = workspace.SetRequests(requests, 200);
			}
			else
			{
				// Other modules clear the workspace requests and set myReqno to -1, so no matching
				// answer is expected.
				myReqno = -1;
				workspace.ClearRequests();
			}

		}
		catch(Exception)
		{
		}
	}

	public override void OnDiagnoseAnswer(string channel, int reqno, object [] answer)
	{
        if (IsDiagnostics)
        {
            base.OnDiagnoseAnswer(channel, reqno, answer);
            return;
        }


		if(reqno != myReqno) return;
 
		Byte [] data = answer[0] as Byte[];
		if(data == null || data.Length == 0) return;

		// set temperatures:
		IoSignal [] items = m_ModuleControl.Links[0].BinarySignals;
		// Up to four binary signals of the first link get masks 1, 2, 4 and 8 and read their value
		// from the answer bytes at offset 0.
		for(int i=0; i<4; i++)
		{
			if(i>= items.Length) break;
			items[i].LinkedValue = 1<<i;
			items[i].SetValue(data, 0);
		}

		if(!this.Disposing) RefreshView();
	}

    #region RefreshData notification/polling

    /// <summary>
    /// Request a view update when data changed
    /// </summary>
	protected void OnDataChange(object sender, EventArgs e)
	{
        // Only raises a flag; OnTimeOut does the refresh, so many changes within one 200 ms tick
        // cause a single RefreshView.
        if (!Disposing) AutoUpdateConfig = true;
    }

    public bool AutoUpdateConfig
    {
        get
        {
            bool up = false;
            lock (myLock)
            {
                up = updateConfig;
            }
            return up;
        }

        set
        {
            lock (myLock)
            {
                updateConfig = value;
            }
        }

    }

    private void OnTimeOut(object sender, EventArgs e)
    {
        // The timer is paused during RefreshView so a slow refresh cannot overlap the next tick,
        // and the flag is cleared only afterwards.
        connectTimeout.Enabled = false;

        if (AutoUpdateConfig)
        {
            RefreshView();
            AutoUpdateConfig = false;
        }

        connectTimeout.Enabled = true;
    }
    #endregion

    public override void RemoveEventhandlers()
    {
        // Unhooks this control from the shared handler and browser host while the cached
        // connection stays open; OnActivated hooks it up again.
        base.RemoveEventhandlers();

        OpcBrowserHost.Current = null;

        connectTimeout.Enabled = false;
        if (opc_data_handler != null)
        {
            opc_data_handler.DataChange -= new EventHandler(OnDataChange);
            opc_data_handler.SuperDataChange = false;
        }
    }


    public override void OnActivated(object sender, object args)
    {
        base.OnActivated(sender, args);

        if (IsAnalog)
        {
            IoManagerOptions.AllowDiagnostics = true;
        }

        OpcBrowserHost.Current = this;

        OPCModule module = m_ModuleControl as OPCModule;
        if (module == null) return;

        // The diagnostic command buttons are shown only when Shift is held at activation time.
        bool ctrl = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

        btRefresh.Visible = ctrl;
        btForceRead.Visible = ctrl;
        btToggleActive.Visible = ctrl;
        btToggleCOM.Visible = ctrl;
        btReconnect.Visible = ctrl;

        m_grid.AllowEdit = !m_ModuleControl.IsReadOnly;
        m_gridBin.AllowEdit = !m_ModuleControl.IsReadOnly;

        int count = module.GetAnalogItems(ConfigurationType.Working, false).Length + module.GetBinaryItems(ConfigurationType.Working, false).Length;
        linkClear.Enabled = count > 0 && module.IsReadOnly == false;

        pbRead.Visible = true;

        // Reattaches to a cached connection if one exists; returning early leaves the UI in the
        // connected state.
        if (mcatsList.Contains(module))        // Is there a connection in the list ?
        {
            // take the server from the list
            McatsListItem item = mcatsList[module] as McatsListItem;
            server = item.m_server;
            opc_data_handler = item.m_opcDatahandler;
            opc_browser = item.m_opcBrowser;

            if (server != null)
            {
                // The handler is re-hooked here because RemoveEventhandlers unhooked it on the
                // previous deactivation.
                if (opc_data_handler != null)
                {
                    try
                    {
                        opc_data_handler.DataChange += new EventHandler(OnDataChange);
                        opc_data_handler.SuperDataChange = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(String.Format("Error creating diagnose group : {0}", ex.Message));
                    }
                }

                // start timer for reading opc items
                connectTimeout.Enabled = true;

                // set disconnect:
                linkAddSignals.Enabled = !m_ModuleControl.IsReadOnly;
                linkConnect.Text = IoManagerLocalization.GetString("Disconnect");
                linkConnect.LinkArea = new LinkArea(0, linkConnect.Text.Length);
                linkConnect.Enabled = true;

                return;
            }
        }
        else
        {
            // With no cache entry all connection fields are reset; a cache entry without a server
            // also falls through to the disconnected UI below.
            server = null;
            opc_data_handler = null;
            opc_browser = null;

            // only enable connect when a server is set
            linkConnect.Enabled = module.OPCServerName != String.Empty;
        }

        connectTimeout.Enabled = false;

        // set connect:
        linkAddSignals.Enabled = false;
        linkConnect.Text = IoManagerLocalization.GetString("Connect");
        linkConnect.LinkArea = new LinkArea(0, linkConnect.Text.Length);
    }

    /// <summary>
    /// Refresh the module grids
    /// </summary>
    protected override void UpdateGrid()
    {
        base.UpdateGrid();

        // Read-only modules disable both links; otherwise Clear depends on the signal count and
        // Add Signals on the link text reading "Disconnect".
        m_grid.AllowEdit = !m_ModuleControl.IsReadOnly;
        m_gridBin.AllowEdit = !m_ModuleControl.IsReadOnly;

        if (m_ModuleControl.IsReadOnly)
        {
            linkClear.Enabled = false;
            linkAddSignals.Enabled = false;
            return;
        }
        int count = m_ModuleControl.GetAnalogItems(ConfigurationType.Working, false).Length + m_ModuleControl.GetBinaryItems(ConfigurationType.Working, false).Length;
        linkClear.Enabled = count > 0;
        linkAddSignals.Enabled = (linkConnect.Text == IoManagerLocalization.GetString("Disconnect"));

    }

    private void OnCreateItem(IOModule module, bool analog, out object newModule)
    {
        OPCModule omodule = module as OPCModule;
        if (omodule == null)
        {
            newModule = null;
            return;
        }

        // Rows added in a grid become empty OPC items with index -1, Float for the analog grid and
        // Digital for the binary grid.
        newModule = omodule.AddOPCItem(String.Empty, String.Empty, -1, analog ? DataType.Float : DataType.Digital);
        linkClear.Enabled = true;
    }

    private void OnRowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
    {
        GridView view = sender as GridView;
        if (e.Column.FieldName == "ItemTag")
        {
            OPCItemBase item = view.GetRow(e.RowHandle) as OPCItemBase;
            // A nonzero ErrorCode colors the tag red; OnCellToolTip shows the matching
            // ErrorDescription.
            if (item != null && item.ErrorCode != 0)
                e.Appearance.ForeColor = Color.Red;
        }
    }

    private void OnCellToolTip(object sender, CellToolTipEventArgs e)
    {
        GridView view = sender as GridView;
        if(e.Column.FieldName == "ItemTag")
        {
            IoSignal item = view.GetRow(e.RowHandle) as IoSignal;
            if(item != null && item.ErrorDescription != String.Empty)
            {
                // The error text replaces an empty tooltip or is appended on a new line after an
                // existing one.
                if(String.IsNullOrEmpty(e.TipText))
                {
                    e.TipText = item.ErrorDescription;
                    return;
                }
                e.TipText = e.TipText + "\r\n" + item.ErrorDescription;
            }
        }
    }

    #region IOPCEventHandler members

    public void OnOPCDataChange(object sender, OPCItemData[] items)
    {
    }

    public void OnOPCShutdown(object sender, EventArgs e)
    {
        IOPCServerProxy proxy = sender as IOPCServerProxy;
        if (proxy == null) return;

        // Shutdown of this control's own server is turned into a Disconnect through BeginInvoke,
        // which runs it on the UI thread later.
        if (proxy == server)
        {
            try
            {
                this.BeginInvoke(new MethodInvoker(DisconnectServer));
            }
            catch (Exception)
            {
            }
        }
        else
        {
            // For a proxy cached by another module, only the subscription is removed and its cache
            // entry is disposed.
            proxy.Unadvise(OPCEventFlag.DataChange, this);
            RemoveItemsList(proxy);
        }
    }

    #endregion

    #region IIoConfigHandler members

    public OPC.Common.Host AuthenticateUser(OPC.Common.Host host)
    {
        OPCUserAccountForm form = new OPCUserAccountForm();
        UserAccount acc = new UserAccount();
        acc.Domain = host.Domain;
        acc.UserName = host.UserName;
        acc.Password = host.Password;

        form.SetAccount(acc);
        // If the dialog is not confirmed, the copied original credentials are returned unchanged;
        // the host name is always kept from the input.
        if (form.ShowDialog(IoManager.AssociatedIoManager) == DialogResult.OK)
        {
            acc = form.GetAccount();
        }
        form.Dispose();

        return new OPC.Common.Host()
        {
            HostName = host.HostName,
            Domain = acc.Domain,
            UserName = acc.UserName,
            Password = acc.Password

        };
    }

    public object SelectOPCItem(ITypeDescriptorContext context, IServiceProvider srvprovider, object value)
    {
        // Connects on demand, then shows the browser in filter mode; OK returns the chosen filter
        // as the new property value, otherwise the incoming value is kept.
        if (CheckServer())
        {
            OPCBrowser br = GetOpcBrowser();
            if (br != null)
            {
                br.ShowIgnored = false;
                br.AddMode = DataTypeMode.Digital;
                br.Filter = value as string;
                if (br.ShowDialog(this) == DialogResult.OK)
                {
                    value = br.Filter;
                }

            }
        }

        return value;
    }

    #endregion

    private void btDiagnostics_Click(object sender, EventArgs e)
    {
        try
        {
            IDiagnoseProvider2 iDiag = IoManager.AssociatedIoManager.AcquireActiveDiagnoseProvider(false) as IDiagnoseProvider2;

            Int32 id = m_ModuleControl.ModuleNr;
            OpcModuleCommand cmd = OpcModuleCommand.CMD_NONE;
            if (sender == btToggleActive)
                cmd = OpcModuleCommand.CMD_TOGGLE_ACTIVATION;
            else if (sender == btToggleCOM)
                cmd = OpcModuleCommand.CMD_TOGGLE_TRACE_ENABLE;
            else if (sender == btReconnect)
                cmd = OpcModuleCommand.CMD_RECONNECT;
            else if (sender == btRefresh)
                cmd = OpcModuleCommand.CMD_REFRESH;

            // The module number occupies the low 16 bits and the command the bits above; for
            // module 5 and command value c the argument is (c << 16) | 5. Force Read has no
            // branch, so it sends CMD_NONE.
            id |= ((Int32)cmd) << 16;
            if (iDiag.DoCommand(DiagCommandType.DIAG_OPC_MODULE_COMMAND, id))
                MessageBox.Show("Command was successful");
            else
                MessageBox.Show("Command failed");
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString());
        }
    }

    /// <summary>
    /// Cache entry of mcatsList: one connection and the objects built on it, owned by the cache
    /// until Dispose.
    /// </summary>
    private class McatsListItem
    {
        public IOPCServerProxy m_server;
        public OPCDataHandler m_opcDatahandler;
        public OPCBrowser m_opcBrowser;

        public McatsListItem(IOPCServerProxy server)
        {
            m_server = server;
            m_opcDatahandler = null;
            m_opcBrowser = null;
        }

        /// <summary>
        /// Releases in order handler, browser, then server, each in its own try so one failure does
        /// not stop the rest; fields are nulled either way.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (m_opcDatahandler != null) m_opcDatahandler.Close();
            }
            catch (Exception)
            {
            }
            m_opcDatahandler = null;

            try
            {
                if (m_opcBrowser != null) m_opcBrowser.Dispose();
            }
            catch (Exception)
            {
            }
            m_opcBrowser = null;

            try
            {
                if (m_server != null) m_server.Disconnect();
            }
            catch (Exception)
            {
            }
            m_server = null;
        }
    }
 
}
