/*
 * Lets a user assign I/O signals to the archiver profiles of one archiver level. The profiles are
 * listed in a grid. Focusing a row ticks that profile's signals in a signal tree and colours every
 * assigned tree node with its owning profile's colour. Ticking and unticking nodes edits a working
 * list, workingSignals, which is built from the level's signal list. iomay writes that working
 * list back into the level, together with the default-profile settings. iomax must run first with
 * an ibagr argument: it creates the tree and loads the I/O config, archiver config and level that
 * the other methods read. The tree's context menu also reads and writes assignments as
 * tab-separated text in code page 1252.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using qualelia;
using qualelia.Client;
using qualelia.Client.Properties;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Server.Archiver;
using qualelia.Utility;
using cytaRio.Shared.Gui;
using cytaRio.Shared.Gui.Controls.Tree;
using qualeliaUser;


/// <summary>
/// user control for adding/removing/configuring signals in an archiver level
/// </summary>
internal partial class ibahk : UserControl, ibagl, iomeg, ibagp
{
	#region Fields

	/// <summary>
	/// Static, so it is shared by every instance. bdo sets it back to true; the first overwrite
	/// prompt clears it, and it is passed as the last argument of iomh.ioma.
	/// </summary>
	private static bool forceOverwritePrompt = true;
	/// <summary>
	/// Static answer of the most recent overwrite prompt, passed into the next prompt from any
	/// instance.
	/// </summary>
	private static DialogResult lastOverwriteAnswer = DialogResult.Yes;

	private Container components;
	protected Label lbProfiles;
	protected Label lbSignals;
	protected Label lblSignalTree;
	protected CSignalTreeEx signalTree;

	/// <summary>
	/// Set in OnLoad. Until then RefreshCurrentProfile does nothing, and iomax leaves assigning the
	/// tree config to OnLoad.
	/// </summary>
	protected bool loaded;

	/// <summary>
	/// Indexed by ProfileDescriptor.ColorIndex, which ibay always reduces modulo this array's
	/// length.
	/// </summary>
	protected Color[] profileColors;

	protected ComboBox cbDefProfile;

	protected CheckBox ckDefProfile;
	protected GridControl gridControl1;
	protected GridView gridView1;
	protected GridColumn colName;
	protected GridColumn colLinkedSignals;
	protected GroupBox groupBox1;
	protected Label label1;
	protected Label label2;
	protected Label lbTimebase;
	protected Label lbCompression;

	protected RepositoryItemTextEdit repositoryItemTextEdit1;
	/// <summary>
	/// Profile-type filters read by ibay: by default Normal, Trigger and Event profiles are listed
	/// and Raw, Length and Cmw500 are hidden. showRawProfiles also lets camera nodes be checked in
	/// SetCheckableStates.
	/// </summary>
	protected bool showRawProfiles;
	protected bool showNormalProfiles = true;
	protected bool showTriggerProfiles = true;
	protected bool showLengthProfiles;
	protected bool showEventProfiles = true;
	protected bool showCmw500Profiles;
	protected CIoConfig ioConfig;
	protected ArchiverLevelConfiguration level;
	protected ArchiverConfiguration archiverConfig;
	/// <summary>
	/// The list taken from level.Signals; iomay and ImportSignals clear and refill this list in
	/// place.
	/// </summary>
	protected List<ArchiverSignal> levelSignals;
	/// <summary>
	/// Edited assignments; written back by iomay unless the level is locked.
	/// </summary>
	protected ibahl workingSignals;
	protected CheckBox ckTextSignalValueAtStart;
	private GridColumn colImage;
	private RepositoryItemPictureEdit repositoryItemPictureEdit1;
	protected ToolStripMenuItem importMenuItem;
	/// <summary>
	/// Copied from level.Locked in UpdateLevel and applied to the controls by ibaby.
	/// </summary>
	protected bool locked;
	protected bool dirty;
	/// <summary>
	/// Set by ibay and consumed by iomax to force a reload of tree colours and default-profile
	/// settings.
	/// </summary>
	protected bool profilesChanged;
	protected ProfileDescriptor[] profileDescriptors;
	/// <summary>
	/// True while ShowProfileSignals sets checks in code; both tree check handlers return at once
	/// while it is set.
	/// </summary>
	protected bool updatingChecks;

	#endregion



	public ibahk()
	{
		// signalTree is not built here; iomax creates it on first use through CreateSignalTree.
		InitializeComponent();

		// Profiles pick a colour by their position in the archiver's profile list modulo 16, so
		// profiles 16 apart share a colour. Blue and red also appear twice in the table.
		profileColors = new Color[]
		{
			Color.FromArgb(unchecked((int)0xFF0000FF)), // blue
			Color.FromArgb(unchecked((int)0xFFFF0000)), // red
			Color.FromArgb(unchecked((int)0xFF008000)), // green
			Color.FromArgb(unchecked((int)0xFF808000)), // olive
			Color.FromArgb(unchecked((int)0xFF800080)), // purple
			Color.FromArgb(unchecked((int)0xFF008080)), // teal
			Color.FromArgb(unchecked((int)0xFF808080)), // gray
			Color.FromArgb(unchecked((int)0xFF0000C0)), // dark blue
			Color.FromArgb(unchecked((int)0xFF00CC00)), // medium green
			Color.FromArgb(unchecked((int)0xFFCC0000)), // dark red
			Color.FromArgb(unchecked((int)0xFF00CCCC)), // dark cyan
			Color.FromArgb(unchecked((int)0xFFCC00CC)), // dark magenta
			Color.FromArgb(unchecked((int)0xFFCCCC00)), // dark yellow
			Color.FromArgb(unchecked((int)0xFF0000FF)), // blue
			Color.FromArgb(unchecked((int)0xFF00FF00)), // lime
			Color.FromArgb(unchecked((int)0xFFFF0000)) // red
		};
	}


	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}

		base.Dispose(disposing);
	}

	#region Designer

	/// <summary>
	/// The grid is read-only: its three columns bind by field name to ProfileDescriptor's Image,
	/// Name and Linked properties. Row styling and focus changes go to OnGridRowCellStyle and
	/// OnGridFocusedRowChanged.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(ibahk));
		lbProfiles = new Label();
		lbSignals = new Label();
		lblSignalTree = new Label();
		cbDefProfile = new ComboBox();
		ckDefProfile = new CheckBox();
		gridControl1 = new GridControl();
		gridView1 = new GridView();
		colImage = new GridColumn();
		repositoryItemPictureEdit1 = new RepositoryItemPictureEdit();
		colName = new GridColumn();
		repositoryItemTextEdit1 = new RepositoryItemTextEdit();
		colLinkedSignals = new GridColumn();
		groupBox1 = new GroupBox();
		lbCompression = new Label();
		lbTimebase = new Label();
		label2 = new Label();
		label1 = new Label();
		ckTextSignalValueAtStart = new CheckBox();
		((ISupportInitialize) (gridControl1)).BeginInit();
		((ISupportInitialize) (gridView1)).BeginInit();
		((ISupportInitialize) (repositoryItemPictureEdit1)).BeginInit();
		((ISupportInitialize) (repositoryItemTextEdit1)).BeginInit();
		groupBox1.SuspendLayout();
		SuspendLayout();
		//
		//lbProfiles
		//
		resources.ApplyResources(lbProfiles, "lbProfiles");
		lbProfiles.Name = "lbProfiles";
		//
		//lbSignals
		//
		resources.ApplyResources(lbSignals, "lbSignals");
		lbSignals.Name = "lbSignals";
		//
		//lblSignalTree
		//
		resources.ApplyResources(lblSignalTree, "lblSignalTree");
		lblSignalTree.BorderStyle = BorderStyle.FixedSingle;
		lblSignalTree.Name = "lblSignalTree";
		//
		//cbDefProfile
		//
		resources.ApplyResources(cbDefProfile, "cbDefProfile");
		cbDefProfile.DropDownStyle = ComboBoxStyle.DropDownList;
		cbDefProfile.Name = "cbDefProfile";
		cbDefProfile.SelectedIndexChanged += OnDefProfileSelectedIndexChanged;
		//
		//ckDefProfile
		//
		resources.ApplyResources(ckDefProfile, "ckDefProfile");
		ckDefProfile.Name = "ckDefProfile";
		ckDefProfile.CheckedChanged += OnDefProfileCheckedChanged;
		//
		//gridControl1
		//
		resources.ApplyResources(this.gridControl1, "gridControl1");
		this.gridControl1.EmbeddedNavigator.Anchor = ((AnchorStyles)(resources.GetObject("gridControl1.EmbeddedNavigator.Anchor")));
		this.gridControl1.EmbeddedNavigator.Enabled = ((bool)(resources.GetObject("gridControl1.EmbeddedNavigator.Enabled")));
		this.gridControl1.EmbeddedNavigator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gridControl1.EmbeddedNavigator.ImeMode")));
		this.gridControl1.EmbeddedNavigator.TextLocation = ((DevExpress.XtraEditors.NavigatorButtonsTextLocation)(resources.GetObject("gridControl1.EmbeddedNavigator.TextLocation")));
		this.gridControl1.EmbeddedNavigator.TextStringFormat = resources.GetString("gridControl1.EmbeddedNavigator.TextStringFormat");
		this.gridControl1.EmbeddedNavigator.ToolTipIconType = ((DevExpress.Utils.ToolTipIconType)(resources.GetObject("gridControl1.EmbeddedNavigator.ToolTipIconType")));
		this.gridControl1.MainView = this.gridView1;
		this.gridControl1.Name = "gridControl1";
		this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																	this.repositoryItemTextEdit1,
																	this.repositoryItemPictureEdit1});
		this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																this.gridView1});
		//
		//gridView1
		//
		this.gridView1.Appearance.FocusedCell.BackColor = ((Color)(resources.GetObject("gridView1.Appearance.FocusedCell.BackColor")));
		this.gridView1.Appearance.FocusedCell.Options.UseBackColor = true;
		this.gridView1.Appearance.FocusedRow.BackColor = ((Color)(resources.GetObject("gridView1.Appearance.FocusedRow.BackColor")));
		this.gridView1.Appearance.FocusedRow.Options.UseBackColor = true;
		this.gridView1.Appearance.HideSelectionRow.BackColor = ((Color)(resources.GetObject("gridView1.Appearance.HideSelectionRow.BackColor")));
		this.gridView1.Appearance.HideSelectionRow.Options.UseBackColor = true;
		this.gridView1.Appearance.SelectedRow.BackColor = ((Color)(resources.GetObject("gridView1.Appearance.SelectedRow.BackColor")));
		this.gridView1.Appearance.SelectedRow.Options.UseBackColor = true;
		this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
															this.colImage,
															this.colName,
															this.colLinkedSignals});
		this.gridView1.FocusRectStyle = DrawFocusRectStyle.None;
		this.gridView1.GridControl = this.gridControl1;
		this.gridView1.Name = "gridView1";
		this.gridView1.OptionsBehavior.AutoPopulateColumns = false;
		this.gridView1.OptionsBehavior.AutoSelectAllInEditor = false;
		this.gridView1.OptionsBehavior.AutoUpdateTotalSummary = false;
		this.gridView1.OptionsBehavior.Editable = false;
		this.gridView1.OptionsBehavior.KeepGroupExpandedOnSorting = false;
		this.gridView1.OptionsCustomization.AllowFilter = false;
		this.gridView1.OptionsCustomization.AllowGroup = false;
		this.gridView1.OptionsCustomization.AllowQuickHideColumns = false;
		this.gridView1.OptionsDetail.AllowZoomDetail = false;
		this.gridView1.OptionsDetail.EnableMasterViewMode = false;
		this.gridView1.OptionsMenu.EnableColumnMenu = false;
		this.gridView1.OptionsMenu.EnableFooterMenu = false;
		this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
		this.gridView1.OptionsNavigation.AutoMoveRowFocus = false;
		this.gridView1.OptionsView.ShowDetailButtons = false;
		this.gridView1.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
		this.gridView1.OptionsView.ShowGroupPanel = false;
		this.gridView1.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
        this.gridView1.OptionsView.ShowIndicator = false;
		this.gridView1.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
		this.gridView1.RowCellStyle += this.OnGridRowCellStyle;
		this.gridView1.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnGridFocusedRowChanged);
		//
		//colImage
		//
		this.colImage.ColumnEdit = this.repositoryItemPictureEdit1;
		this.colImage.FieldName = "Image";
		this.colImage.Name = "colImage";
		this.colImage.OptionsColumn.AllowEdit = false;
		this.colImage.OptionsColumn.ShowCaption = false;
		resources.ApplyResources(this.colImage, "colImage");
		//
		//repositoryItemPictureEdit1
		//
		this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
		this.repositoryItemPictureEdit1.ShowMenu = false;
		this.repositoryItemPictureEdit1.ZoomAccelerationFactor = 1D;
		//
		//colName
		//
		resources.ApplyResources(this.colName, "colName");
		this.colName.ColumnEdit = this.repositoryItemTextEdit1;
		this.colName.FieldName = "Name";
		this.colName.Name = "colName";
		this.colName.OptionsColumn.AllowEdit = false;
		//
		//repositoryItemTextEdit1
		//
		resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
		this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
		this.repositoryItemTextEdit1.ReadOnly = true;
		//
		//colLinkedSignals
		//
		resources.ApplyResources(this.colLinkedSignals, "colLinkedSignals");
		this.colLinkedSignals.ColumnEdit = this.repositoryItemTextEdit1;
		this.colLinkedSignals.FieldName = "Linked";
		this.colLinkedSignals.Name = "colLinkedSignals";
		this.colLinkedSignals.OptionsColumn.AllowEdit = false;
		//
		//groupBox1
		//
		resources.ApplyResources(this.groupBox1, "groupBox1");
		this.groupBox1.BackColor = SystemColors.Control;
		this.groupBox1.Controls.Add(this.lbCompression);
		this.groupBox1.Controls.Add(this.lbTimebase);
		this.groupBox1.Controls.Add(this.label2);
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.TabStop = false;
		//
		//lbCompression
		//
		resources.ApplyResources(this.lbCompression, "lbCompression");
		this.lbCompression.Name = "lbCompression";
		//
		//lbTimebase
		//
		resources.ApplyResources(this.lbTimebase, "lbTimebase");
		this.lbTimebase.Name = "lbTimebase";
		//
		//label2
		//
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		//
		//label1
		//
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		//
		//ckTextSignalValueAtStart
		//
		resources.ApplyResources(ckTextSignalValueAtStart, "ckTextSignalValueAtStart");
		ckTextSignalValueAtStart.Name = "ckTextSignalValueAtStart";
		//
		//ArchiverLevelSignalsCtrl
		//
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(ckTextSignalValueAtStart);
		Controls.Add(this.gridControl1);
		Controls.Add(cbDefProfile);
		Controls.Add(ckDefProfile);
		Controls.Add(lbSignals);
		Controls.Add(lbProfiles);
		Controls.Add(groupBox1);
		Controls.Add(lblSignalTree);
        Name = "ArchiverLevelSignalsCtrl";
		((ISupportInitialize) (gridControl1)).EndInit();
		((ISupportInitialize) (gridView1)).EndInit();
		((ISupportInitialize) (repositoryItemPictureEdit1)).EndInit();
		((ISupportInitialize) (repositoryItemTextEdit1)).EndInit();
		groupBox1.ResumeLayout(false);
		groupBox1.PerformLayout();
		ResumeLayout(false);
		PerformLayout();

	}

	#endregion Designer

	#region Initialize

	/// <summary>
	/// If iomax already ran before the control loaded, the config, node colours and checks it
	/// deferred are applied here. ioConfig is only set in iomax, after the tree exists, so
	/// signalTree is not null inside this branch.
	/// </summary>
	protected override void OnLoad(EventArgs a)
	{
		loaded = true;

		if (ioConfig != null)
		{
			signalTree.Config = ioConfig;
			UpdateNodeColors();
			RefreshCurrentProfile();
		}

		base.OnLoad(a);
	}


	/// <summary>
	/// The tree takes the location, size and anchor of lblSignalTree. importMenuItem is kept in a
	/// field so that ibaby can disable import while the level is locked.
	/// </summary>
	protected virtual void CreateSignalTree()
	{
		signalTree = new CSignalTreeEx();
		signalTree.AllowDrop = false;
		signalTree.AllowedMode = SignalTreeMode.AnalogAndDigital;
		signalTree.MultiSelect = true;
		signalTree.AllowInvalids = false;
		signalTree.CheckBoxes = true;
		signalTree.Filter = SignalTreeFilter.Cameras | SignalTreeFilter.Valid | SignalTreeFilter.Readable | SignalTreeFilter.Hidden;
	    signalTree.Location = lblSignalTree.Location;
	    signalTree.Size = lblSignalTree.Size;
	    signalTree.Anchor = lblSignalTree.Anchor;
		Controls.Add(signalTree);

		signalTree.TreeBeforeCheck += OnTreeBeforeCheck;
		signalTree.TreeAfterCheck += OnTreeAfterCheck;
		signalTree.ModeChanged += OnTreeModeChanged;

		signalTree.AddContextMenuItem(new ToolStripSeparator());
		importMenuItem = new ToolStripMenuItem(ibalm.ibaa("Import"), ibagn.Instance.ToolbarImages.Images[13], OnImportClick);
		signalTree.AddContextMenuItem(importMenuItem);
		signalTree.AddContextMenuItem(new ToolStripMenuItem(ibalm.ibaa("Export"), ibagn.Instance.ToolbarImages.Images[14], OnExportClick));
	}
	#endregion Initialize

	#region Updating

	/// <summary>
	/// updates control with new global config and new level
	/// </summary>
	public virtual void iomax(object a)
	{
		// Lazy creation on the first call; ibaby and the tree handlers assume iomax has run at
		// least once.
		if (signalTree == null)
		{
		    CreateSignalTree();
		}

		// Throws InvalidCastException if the argument is not an ibagr.
		ibagr args = (ibagr) a;

		// Collects whether the I/O config, the level or the lock state requires a full reload.
		bool invalidate = false;

		//same io configuration?
		if (ioConfig != args.amk)
		{
			ioConfig = args.amk;
			invalidate = true;
		}

		// Replaced on every call without a change test; ImportSignals resolves profile names
		// through it.
		archiverConfig = args.ibab;
		UpdateLevel(args, ref invalidate);

		// Descriptors are built only on the first call. A later change to the profile list needs
		// an explicit ibay call, which sets profilesChanged.
		if (profileDescriptors == null)
		{
			invalidate = true;
			ibay(archiverConfig.Profiles);
		}

		//necessary when the profile list was reloaded or the configuration changed
		if (profilesChanged || invalidate)
		{
			// Before load, assigning the tree config and colouring nodes is left to OnLoad.
			if (loaded)
			{
				signalTree.Config = ioConfig;
				UpdateNodeColors();
			}
			profilesChanged = false;

			// Repopulates the default-profile combo from the possibly new descriptor list before
			// the checks are redrawn.
			LoadDefaultProfileSettings();
			RefreshCurrentProfile();
		}
		else
		{
			// Nothing structural changed, so only the focused profile's checks, counts and info
			// labels are redrawn.
			RefreshCurrentProfile();
		}
	}

	/// <summary>
	/// Mirrors locked onto the editing controls. Call it after iomax, because it uses signalTree
	/// and importMenuItem, both created there.
	/// </summary>
	public void ibaby()
	{
		groupBox1.Enabled = !locked;
		ckDefProfile.Enabled = !locked;
		cbDefProfile.Enabled = !locked;
		ckTextSignalValueAtStart.Enabled = !locked;
		signalTree.Tree.Locked = locked;
		importMenuItem.Enabled = !locked;
	}

	/// <summary>
	/// args.ibac must not be null, since level.Locked is read unconditionally. A locked level
	/// forces a rebuild on every call, even when neither the level nor the config changed.
	/// </summary>
	protected virtual void UpdateLevel(ibagr args, ref bool invalidate)
	{
		ArchiverLevelConfiguration newLevel = args.ibac;

		if (level != newLevel)
		{
			level = newLevel;
			invalidate = true;
		}

		locked = level.Locked;
		invalidate = invalidate || locked;

		if (invalidate)
		{
			// Re-reads the level's list so that iomay and ImportSignals operate on the current
			// level's signals.
			levelSignals = level.Signals;
			RebuildWorkingSignals();
		}
	}

	/// <summary>
	/// When false, Load- and StoreDefaultProfileSettings return without touching the level.
	/// </summary>
	protected virtual bool SupportsDefaultProfile
	{
		get { return true; }
	}
	/// <summary>
	/// Reads null when no level is set; the setter is ignored in that case.
	/// </summary>
	protected virtual Profile DefaultProfile
	{
		get
		{
            return level?.DefaultProfile;
		}
		set
		{
		    if (level != null) level.DefaultProfile = value;
		}
	}

	/// <summary>
	/// Fills the combo with the listed profiles in grid order. If the level's default profile was
	/// filtered out, SelectedItem stays null and the checkbox ends unchecked. Requires
	/// profileDescriptors to be built.
	/// </summary>
	protected void LoadDefaultProfileSettings()
	{
		if (!SupportsDefaultProfile)
		    return;
			
		cbDefProfile.Items.Clear();

		Profile[] profiles = new Profile[profileDescriptors.Length];

		for (int i = 0; i < profileDescriptors.Length; i++)
		{
			profiles[i] = profileDescriptors[i].Profile;
		}
		cbDefProfile.Items.AddRange(profiles);

		// Setting SelectedItem raises OnDefProfileSelectedIndexChanged, which already syncs the
		// checkbox; the next line sets the same state directly.
		cbDefProfile.SelectedItem = DefaultProfile;
		ckDefProfile.Checked = cbDefProfile.SelectedItem != null;

		if (level != null) ckTextSignalValueAtStart.Checked = level.StoreTextValueAtStart;
	}
	/// <summary>
	/// An unchecked box stores a null default profile, whatever the combo still shows.
	/// </summary>
	protected void StoreDefaultProfileSettings()
	{
		if (!SupportsDefaultProfile)
		    return;
			
	    DefaultProfile = ckDefProfile.Checked ? cbDefProfile.SelectedItem as Profile : null;
	    if (level != null) level.StoreTextValueAtStart = ckTextSignalValueAtStart.Checked;
	}

	/// <summary>
	/// Ticking the box with nothing selected picks the first listed profile. That raises
	/// SelectedIndexChanged, which keeps the box checked.
	/// </summary>
	private void OnDefProfileCheckedChanged(object sender, EventArgs e)
	{
		if (ckDefProfile.Checked && cbDefProfile.SelectedItem == null && cbDefProfile.Items.Count > 0)
		{
			cbDefProfile.SelectedItem = cbDefProfile.Items[0];
		}
    }

	/// <summary>
	/// The checkbox follows the combo: any selection checks it, and a cleared selection unchecks
	/// it.
	/// </summary>
	private void OnDefProfileSelectedIndexChanged(object sender, EventArgs e)
	{
		if (cbDefProfile.SelectedItem != null)
		{
			ckDefProfile.Checked = true;
		}
		else
		{
			ckDefProfile.Checked = false;
		}
	}

	/// <summary>
	/// Replaces the contents of the level's list with the working list, then stores the
	/// default-profile settings. Does nothing while the level is locked.
	/// </summary>
	public virtual void iomay()
	{
		if (locked)
			return;

		levelSignals.Clear();

		if (workingSignals.Count > 0)
		{
			levelSignals.AddRange(workingSignals);
		}
		StoreDefaultProfileSettings();
	}

	/// <summary>
	/// Commits only when the counts differ. For example, with 5 working and 5 level signals after
	/// moving one signal to another profile, nothing is written here.
	/// </summary>
	public virtual void ibav()
	{
		if (workingSignals.Count != levelSignals.Count)
		{
			iomay();
		}
	}

    /// <summary>
    /// After this, DefaultProfile reads null, and the next iomax sees a different level and
    /// reloads.
    /// </summary>
    public void ibad()
    {
        level = null;
    }

	/// <summary>
	/// Drops any level signal whose id ioConfig.Search cannot find. A locked level gets new objects
	/// from CreateArchiverSignal; otherwise the same ArchiverSignal objects are reused. ibbf runs
	/// after every rebuild.
	/// </summary>
	protected void RebuildWorkingSignals()
	{
		if (workingSignals == null)
			workingSignals = new ibahl();

		workingSignals.Clear();

		foreach (ArchiverSignal signal in levelSignals)
		{
			CSignal sig = ioConfig.Search(signal.SignalId);
			if (sig != null)
			{
				if (locked)
					workingSignals.Add(CreateArchiverSignal(sig, signal.Profile));
				else
					workingSignals.Add(signal);
			}
		}
		workingSignals.ibbf();
	}


	/// <summary>
	/// ColorIndex comes from the position i in the full profile list, not the filtered one, so
	/// hiding a profile does not change the others' colours. For example, index 17 gives 17 % 16 =
	/// 1, red. Link counts read workingSignals, so that list must already exist.
	/// </summary>
	public virtual void ibay(List<Profile> profiles)
	{
		List<ProfileDescriptor> list = new List<ProfileDescriptor>(profiles.Count);
		for (int i = 0; i < profiles.Count; i++)
		{
			Profile p = profiles[i];

			// filter out some profile type
			if (!showNormalProfiles && p.ProfileType == ProfileType.Normal)
				continue;
			if (!showRawProfiles && p.ProfileType == ProfileType.Raw)
				continue;
			if (!showTriggerProfiles && p.ProfileType == ProfileType.Trigger)
				continue;
			if (!showLengthProfiles && p.ProfileType == ProfileType.Length)
				continue;
			if (!showEventProfiles && p.ProfileType == ProfileType.Event)
				continue;
			if (!showCmw500Profiles && p.ProfileType == ProfileType.Cmw500)
				continue;

			list.Add(new ProfileDescriptor(p, GetLinkedText(p), i % profileColors.Length));
		}
		profileDescriptors = list.ToArray();
		gridControl1.DataSource = profileDescriptors;

		// Focuses the first row and marks the list as changed, so the next iomax reloads the tree
		// colours and default settings.
		gridView1.FocusedRowHandle = 0;
		profilesChanged = true;
	}
	/// <summary>
	/// Null when no row is focused, for example when every profile was filtered out.
	/// </summary>
	protected Profile CurrentProfile
	{
		get
		{
			ProfileDescriptor des = gridView1.GetRow(gridView1.FocusedRowHandle) as ProfileDescriptor;

			return des?.Profile;
		}
	}

	/// <summary>
	/// A selected row gets a Moccasin background, and every row's text uses its profile's colour.
	/// </summary>
	private void OnGridRowCellStyle(object sender, RowCellStyleEventArgs e)
	{
		ProfileDescriptor des = gridView1.GetRow(e.RowHandle) as ProfileDescriptor;
		if (des == null)
			return;

		if (gridView1.IsRowSelected(e.RowHandle))
		{
			e.Appearance.BackColor = Color.Moccasin;
		}
		e.Appearance.ForeColor = profileColors[des.ColorIndex];
	}

	private void OnGridFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
	{
		RefreshCurrentProfile();
	}

	/// <summary>
	/// Looks the profile up by reference. A profile missing from the descriptors, such as a
	/// filtered-out type, gets black, the same as an unassigned signal.
	/// </summary>
	protected Color GetProfileColor(Profile p)
	{
		for (int i = 0; i < profileDescriptors.Length; i++)
		{
			if (profileDescriptors[i].Profile == p)
				return profileColors[profileDescriptors[i].ColorIndex];
		}
		return Color.Black;
	}

	/// <summary>
	/// Matches profiles by reference and splits the count by SignalId.Digital.
	/// </summary>
	protected void CountSignals(Profile p, out int analogCmd, out int digitalCmds)
	{
		analogCmd = 0;
		digitalCmds = 0;
		foreach (ArchiverSignal sig in workingSignals)
		{
			if (sig.Profile == p)
			{
				if (sig.SignalId.Digital)
					digitalCmds++;
				else
					analogCmd++;
			}
		}
	}

	protected void UpdateNodeColors()
	{
		qualelia.Utility.HiResTimer sw = new HiResTimer();
		sw.Start();
		// Recolours the whole tree from workingSignals.
		UpdateNodeColors(signalTree.Tree.Nodes);
		sw.Stop();
	}

	/// <summary>
	/// A signal node takes its owning profile's colour, or black if it has none. A group node takes
	/// its children's colour only when all children share it. For example, children red, red and
	/// blue make the group black. Nodes that are neither signals nor groups keep their colour.
	/// </summary>
	protected void UpdateNodeColors(NodeCollection n)
	{
		for (int i = 0; i < n.Count; i++)
		{
			Node node = n[i];
			CSignal sig = node.Tag as CSignal;
			if (sig != null)
			{
				Color c = Color.Black;
				int index = workingSignals.ibab(sig.Id);
				if (index >= 0)
				{
					c = GetProfileColor(workingSignals[index].Profile);
				}

				node.ForeColor = c;
			}
			else if (node.Nodes.Count > 0)
			{
				NodeCollection coll = node.Nodes;
				UpdateNodeColors(coll);
				Color c = coll[0].ForeColor;
				for (int j = 1; j < coll.Count; j++)
				{
					if (c != coll[j].ForeColor)
					{
						c = Color.Black;
						break;
					}
				}

				n[i].ForeColor = c;
			}
		}
	}

	/// <summary>
	/// Order matters: updatingChecks and IgnoreCheckChange keep the check handlers from treating
	/// these code-driven checks as user edits, and both are cleared only after UpdateChecks.
	/// </summary>
	protected void ShowProfileSignals(Profile p)
	{
		updatingChecks = true;

		signalTree.UncheckAllNodes();
		signalTree.IgnoreCheckChange = true;

		for (int i = 0; i < workingSignals.Count; i++)
		{
			ArchiverSignal als = workingSignals[i];

			if (als.Profile == p)
			{
				Node n = signalTree.GetSignalNode(als.SignalId);
				if (n != null)
					n.Checked = true;
			}
		}

		// Text signals may be checked for read-only original-timebase, Cmw500, Normal and Trigger
		// profiles. Event profiles exclude digital signals.
		bool wantscheckdelchgcycle = IsReadOnlyOriginalTimebase(p);
		bool isevent = p.ProfileType == ProfileType.Event;
		bool isattrib = wantscheckdelchgcycle || p.ProfileType == ProfileType.Cmw500 || p.ProfileType == ProfileType.Normal || p.ProfileType == ProfileType.Trigger;
		SetCheckableStates(wantscheckdelchgcycle, isattrib, isevent, signalTree.Tree.Nodes);

		signalTree.UpdateChecks();
		signalTree.IgnoreCheckChange = false;
		updatingChecks = false;
	}

	/// <summary>
	/// True only for a read-only, time-based Normal profile that does not use an absolute timebase.
	/// </summary>
	private bool IsReadOnlyOriginalTimebase(Profile p)
	{
		return p.ReadOnly && p.ProfileType == ProfileType.Normal && p.TimeBased && !p.UseAbsoluteTimebase;
	}

	/// <summary>
	/// Leaves get Checked or UnChecked from their signal type. A group gets Checked if any child is
	/// not UnChecked, otherwise UnChecked, and returns that to its parent. Tags that match no
	/// branch keep their previous state but still count.
	/// </summary>
	private NodeCheckStates SetCheckableStates(bool wantscheckdelchgcycle, bool isattrib, bool isevent, NodeCollection n)
	{
		NodeCheckStates maxstate = NodeCheckStates.UnChecked;

		foreach (Node node in n)
		{
			if (node.Nodes.Count > 0)
			{
				node.CheckStates = SetCheckableStates(wantscheckdelchgcycle, isattrib, isevent, node.Nodes);
			}
			else if (node.Tag is CCameraSignal)
			{
				// This test precedes the CSignal test, so a camera node follows this rule even if
				// its tag is also a CSignal.
				node.CheckStates = wantscheckdelchgcycle || showRawProfiles ? NodeCheckStates.Checked : NodeCheckStates.UnChecked;
			}
			else if (node.Tag is CSignal)
			{
				CSignal signal = node.Tag as CSignal;
				if (signal.Digital)
				{
					node.CheckStates = (isevent) ? NodeCheckStates.UnChecked : NodeCheckStates.Checked;
				}
				else if (signal.IsText)
				{
					node.CheckStates = isattrib ? NodeCheckStates.Checked : NodeCheckStates.UnChecked;
				}
				else
				{
					node.CheckStates = NodeCheckStates.Checked;
				}
			}

			if (node.CheckStates != NodeCheckStates.UnChecked)
				maxstate = node.CheckStates;
		}
		return maxstate;
	}


	/// <summary>
	/// Does nothing before load or when no profile is focused.
	/// </summary>
	private void RefreshCurrentProfile()
	{
		if (loaded)
		{
			Profile p = CurrentProfile;

			if (p == null)
				return;

			ShowProfileSignals(p);
			UpdateLinkedCounts();
			UpdateProfileInfo();
		}
	}

	/// <summary>
	/// Recomputes the link text of every profile, since moving a signal changes two profiles'
	/// counts.
	/// </summary>
	private void UpdateLinkedCounts()
	{
		for (int i = 0; i < profileDescriptors.Length; i++)
		{
			profileDescriptors[i].Linked = GetLinkedText(profileDescriptors[i].Profile);
		}
		gridView1.LayoutChanged();

		//resize the gridtable
		int alt = colLinkedSignals.GetBestWidth();
		// Resizes only when the best width exceeds the current width or is more than 5 pixels
		// narrower. For example, a total of 300 and a best width of 90 give Name 190, Linked 90
		// and Image 20.
		if (alt > colLinkedSignals.Width || colLinkedSignals.Width - alt > 5)
		{
			int total = gridControl1.ClientSize.Width;
			colName.Width = Math.Max(20, total - alt - 20);
			colLinkedSignals.Width = alt;
			colImage.Width = 20;
		}
	}


	/// <summary>
	/// Event profiles show only the analog count, for example "3A". Others show "3A + 2D = 5".
	/// </summary>
	private string GetLinkedText(Profile p)
	{
		int analog, digital;
		CountSignals(p, out analog, out digital);

		if (p.ProfileType == ProfileType.Event)
		{
			return $"{analog}A";
		}
		return $"{analog}A + {digital}D = {analog + digital}";
	}


	/// <summary>
	/// Shows the focused profile's timebase and compression in the group box. For example, a
	/// Lengthbase of 1500 shows "1.5" with the unit of length, and a Timebase of 10000 shows "1
	/// ms". Filter names are looked up as "Str" plus the enum name.
	/// </summary>
	protected virtual void UpdateProfileInfo()
	{
		Profile p = CurrentProfile;

		if (p == null)
			return;

		if (p.ProfileType == ProfileType.Trigger)
		{
			lbTimebase.Text = ibalm.ibaa("StrNonEquidistant");
			lbCompression.Text = ibalm.ibaa("StrNone");
		}
		else if (p.ProfileType == ProfileType.Length)
		{
			lbTimebase.Text = string.Format("{0} {1}, {2}: {3}", (p.Lengthbase/1000.0).ToString(), ibagn.Instance.UnitOfLength, ibalm.ibaa("StrFilter"), ibalm.ibaa("Str" + p.LengthFilterMode));

			lbCompression.Text = ibalm.ibaa("StrStandard");
		}
		else
		{
			if (p.TimeBased)
			{
				if (!p.UseAbsoluteTimebase)
				{
					lbTimebase.Text = ibalm.ibaa("StrOriginal");
				}
				else
				{
					lbTimebase.Text = p.Timebase/10000.0 + " ms, " + ibalm.ibaa("StrFilter") + ": " + ibalm.ibaa("Str" + p.FilterMode);
				}
			}
			else
			{
				lbTimebase.Text = "-";
			}

			if (p.ProfileType == ProfileType.Event)
				lbCompression.Text = ibalm.ibaa("StrNone");
			else if (!p.Compression)
				lbCompression.Text = ibalm.ibaa("StrStandard");
			else
				lbCompression.Text = ibalm.ibaa("StrCompression", p.Precision.ToString());
		}
	}


	/// <summary>
	/// Every ArchiverSignal created in this class goes through this virtual hook.
	/// </summary>
	protected virtual ArchiverSignal CreateArchiverSignal(CSignal s, Profile p)
	{
		return new ArchiverSignal(s.Id, p);
	}

	#endregion Updating

	/// <summary>
	/// When this returns false, OnTreeBeforeCheck cancels the check.
	/// </summary>
	protected virtual bool CanCheckNode(object tagObject)
	{
		return true;
	}

	/// <summary>
	/// Makes the next overwrite conflict in any instance pass true again for the forced prompt.
	/// </summary>
	public static void bdo()
	{
		forceOverwritePrompt = true;
	}

	/// <summary>
	/// Only unchecked-to-checked transitions are examined. HasSignalsOfOtherProfile scans only
	/// descendants, so a leaf signal node never triggers the prompt.
	/// </summary>
	private void OnTreeBeforeCheck(TreeControl treeControl, CancelNodeEventArgs args)
	{
		if (updatingChecks)
			return;
		//don't accidentally check node
		if (!CanCheckNode(args.Node.Tag))
		{
			args.Cancel = true;
			return;
		}

		if (args.Node.CheckState != Crownwood.DotNetMagic.Controls.CheckState.Unchecked)
			return;

		if (HasSignalsOfOtherProfile(args.Node))
		{
		    // Yes lets the check proceed; any other answer cancels it. Both the answer and the
		    // cleared force flag persist across instances.
		    DialogResult result =
		        iomh.ioma("Software\\qualelia\\cytaRio\\Client\\MessageBoxes",
		            "DoNotShowDataStoreProfileOverwriteConfirmation", lastOverwriteAnswer, ibalm.ibaa("DoNotAskMeAgain"), this,
		            string.Format(Resources.ibaev, CurrentProfile.Name), ibagn.Instance.TitleText, MessageBoxButtons.YesNo,
		            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, forceOverwritePrompt);

		    forceOverwritePrompt = false;
		    lastOverwriteAnswer = result;
		    if (result != DialogResult.Yes)
		        args.Cancel = true;
		}
	}

	/// <summary>
	/// Depth-first scan that stops at the first unchecked descendant signal owned by a profile
	/// other than the focused one.
	/// </summary>
	private bool HasSignalsOfOtherProfile(Node parent)
	{
		foreach (Node n in parent.Nodes)
		{
			// An unchecked signal assigned to another profile would be reassigned by this check.
			CSignal sig = n.Tag as CSignal;
			if (!n.Checked && sig != null)
			{
				int index = workingSignals.ibab(sig.Id);
				if (index >= 0 && workingSignals[index].Profile != CurrentProfile)
					return true;
			}

			if (HasSignalsOfOtherProfile(n))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Ticking a leaf assigns it to the focused profile through ibaa. Unticking removes it only if
	/// the focused profile owns it, so another profile's signal stays. Groups are handled by
	/// AddCheckedSignals or RemoveProfileSignals.
	/// </summary>
	private void OnTreeAfterCheck(TreeControl treeControl, NodeEventArgs args)
	{
		if (updatingChecks)
			return;
		Profile p = CurrentProfile;
		if (args.Node.Tag is CSignal)
		{
			CSignal signal = (CSignal) args.Node.Tag;
			if (args.Node.Checked)
			{
				workingSignals.ibaa(CreateArchiverSignal(signal, p));
				Color c = GetProfileColor(p);
				args.Node.ForeColor = c;
				PropagateColorToParents(args.Node, c);
			}
			else
			{
				int index = workingSignals.ibab(signal.Id);
				if (index >= 0 && workingSignals[index].Profile == p)
				{
					workingSignals.RemoveAt(index);
					args.Node.ForeColor = Color.Black;
					PropagateColorToParents(args.Node, Color.Black);
				}
			}
		}
		else
		{
			if (args.Node.Checked)
			{
				AddCheckedSignals(args.Node, p);

				PropagateColorToParents(args.Node, GetProfileColor(p));
			}
			else
			{
				RemoveProfileSignals(args.Node, p);

				PropagateColorToParents(args.Node, Color.Black);
			}
		}

		UpdateLinkedCounts();
		dirty = true; // mark as dirty
	}

	/// <summary>
	/// With a profile colour, it walks up and stops at the first ancestor whose children are not
	/// all that colour. For example, when a parent holds one red and one blue child, neither it nor
	/// its ancestors become red. Black is applied to every ancestor up to the root.
	/// </summary>
	private void PropagateColorToParents(Node node, Color targetColor)
	{
		if (targetColor != Color.Black)
		{
			while (node.Parent != null)
			{
				node = node.Parent;
				bool needColor = false;
				foreach (Node n in node.Nodes)
				{
					if (n.ForeColor != targetColor)
					{
						needColor = true;
						break;
					}
				}

				if (!needColor)
					node.ForeColor = targetColor;
				else
					break;
			}
		}
		else
		{
			while (node.Parent != null)
			{
				node = node.Parent;
				node.ForeColor = targetColor;
			}
		}
	}

	/// <summary>
	/// Recurses into children, skipping any child whose CheckStates is UnChecked, so, for example,
	/// digital signals under an Event profile are not added. The parent takes the profile colour
	/// before its children are processed.
	/// </summary>
	private void AddCheckedSignals(Node parent, Profile p)
	{
		Color color = GetProfileColor(p);
		parent.ForeColor = color;
		for (int i = 0; i < parent.Nodes.Count; i++)
		{
			Node n = parent.Nodes[i];
			if (n.CheckStates != NodeCheckStates.UnChecked)
			{
				CSignal sig = n.Tag as CSignal;
				if (sig != null)
				{
					workingSignals.ibaa(CreateArchiverSignal(sig, p));
					n.ForeColor = color;
				}
				else
				{
					AddCheckedSignals(n, p);
				}
			}
		}
	}

	/// <summary>
	/// Removes only signals owned by p. Each visited parent still turns black, even if some of its
	/// children stay coloured for other profiles.
	/// </summary>
	private void RemoveProfileSignals(Node parent, Profile p)
	{
		Color color = Color.Black;
		parent.ForeColor = color;
		for (int i = 0; i < parent.Nodes.Count; i++)
		{
			Node n = parent.Nodes[i];
			CSignal sig = n.Tag as CSignal;
			if (sig == null)
			{
				RemoveProfileSignals(n, p);
			}
			else
			{
				int index = workingSignals.ibab(sig.Id);
				if (index >= 0 && workingSignals[index].Profile == p)
				{
					workingSignals.RemoveAt(index);
					n.ForeColor = color;
				}
			}
		}
	}

	/// <summary>
	/// After the tree changes mode, its colours and checks are reapplied from workingSignals.
	/// </summary>
	private void OnTreeModeChanged(object sender, EventArgs e)
	{
		UpdateNodeColors();
		Profile p = CurrentProfile;
		if (p != null)
			ShowProfileSignals(p);
	}

    /// <summary>
    /// ImportSignals rewrites the level's list directly; the working list, colours and checks are
    /// then rebuilt from it. Any exception only shows a message box.
    /// </summary>
    private void OnImportClick(object sender, EventArgs e)
    {
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.DefaultExt = "txt";
        dlg.Filter = ibalm.ibaa("TextFileFilter");
        dlg.AddExtension = true;
        dlg.Title = ibalm.ibaa("Import");
        dlg.ValidateNames = true;
        dlg.CheckFileExists = true;

        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
            try
            {
                ImportSignals(dlg.FileName);
                RebuildWorkingSignals();
                UpdateNodeColors();
                RefreshCurrentProfile();
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        dlg.Dispose();
    }

    /// <summary>
    /// Any exception from writing, including a duplicate signal id in the sorted list, only shows a
    /// message box.
    /// </summary>
    private void OnExportClick(object sender, EventArgs e)
    {
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.DefaultExt = "txt";
        dlg.Filter = ibalm.ibaa("TextFileFilter");
        dlg.AddExtension = true;
        dlg.Title = ibalm.ibaa("Export");
        dlg.OverwritePrompt = true;
        dlg.ValidateNames = true;

        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
            try
            {
                ExportSignals(dlg.FileName);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        dlg.Dispose();
    }

    /// <summary>
    /// Calls iomay first, so the exported profile column reflects current edits unless the level is
    /// locked.
    /// </summary>
    private void ExportSignals(string filename)
    {
        iomay();

        using (StreamWriter sw = new StreamWriter(filename, false, Encoding.GetEncoding(1252)))
        {
            // Keyed by SignalId, so rows come out in SignalId order. Add throws if two modules
            // report the same id.
            SortedList<SignalId, ExportRow> signals = new SortedList<SignalId, ExportRow>(1000);

            foreach (CModule module in ioConfig.Modules)
            {
                // Pass 0 reads the module's analog signals and pass 1 its digital signals; invalid
                // signals are not exported.
                for (int main = 0; main < 2; ++main)
                {
                    CSignal[] modulSigs = (main == 0) ? module.Analog : module.Digital;
                    foreach (CSignal signal in modulSigs)
                    {
                        if (signal.Valid)
                            signals.Add(signal.Id, new ExportRow(signal));
                    }
                }
            }

            // Only signals listed in the level get a profile name; all others keep an empty third
            // column.
            foreach (ArchiverSignal archSig in levelSignals)
            {
                ExportRow sig;
                if (signals.TryGetValue(archSig.SignalId, out sig))
                {
                    sig.ProfileName = archSig.Profile.Name;
                }
            }


            sw.WriteLine("Id\tSignal name\tProfile");
            foreach (ExportRow sig in signals.Values)
            {
                sw.Write("{0}\t{1}\t{2}\r\n", sig.Id, sig.Name, sig.ProfileName);
            }
        }
    }

    /// <summary>
    /// Expects a header line, then tab-separated rows of id, name and profile. The name field is
    /// ignored. The level's list is cleared before parsing, so a failure part-way leaves only the
    /// rows read so far.
    /// </summary>
    private void ImportSignals(string fileName)
    {
        using (FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            StreamReader sr = new StreamReader(fs, Encoding.GetEncoding(1252));

            levelSignals.Clear();

            //skip header line
            string line = sr.ReadLine();

            Profile currentProfile = null;
            string currentProfileName = null;

            line = sr.ReadLine();
            while (line != null)
            {
                //skip invalid lines
                if (line.Length == 0)
                {
                    line = sr.ReadLine();
                    continue;
                }

                string[] items = line.Split('\t');
                if (items.Length >= 3)
                {
                    if (items[0].Length == 0)
                    {
                        //invalid line
                        line = sr.ReadLine();
                        continue;
                    }
                    // Rows whose id is not found are skipped, and so are rows with an empty
                    // profile field, which leaves those signals unassigned.
                    CSignal signal = ioConfig.Search(items[0]);
                    if (signal != null)
                    {
                        string profileName2 = items[2].ToLower();
                        if (profileName2.Length != 0)
                        {
                            // The lowercased profile name is looked up only when it differs from
                            // the previous row's name. After a failed lookup currentProfile is
                            // null, so the next row with the same name is looked up again.
                            if (currentProfile == null || currentProfileName != profileName2)
                            {
                                currentProfileName = profileName2;
                                currentProfile = archiverConfig.GetProfile(profileName2);
                                if (currentProfile == null)
                                {
                                    // invalid profile
                                    line = sr.ReadLine();
                                    continue;
                                }
                            }

                            levelSignals.Add(CreateArchiverSignal(signal, currentProfile));
                        }
                    }
                }

                line = sr.ReadLine();
            }
        }
    }

	#region Inner classes

	/// <summary>
	/// Row object for the grid. Name, Linked and Image match the grid columns' field names, and
	/// Linked is rewritten by UpdateLinkedCounts.
	/// </summary>
	protected class ProfileDescriptor
	{
		private Profile profile;
		private string linked;
		private int colorIndex;

        public ProfileDescriptor(Profile profile, string linked, int colorIndex)
        {
            this.profile = profile;
            this.linked = linked;
            this.colorIndex = colorIndex;
        }

        public Profile Profile
        {
            get { return profile; }
        }

        public string Name 
        {
            get { return profile.Name;}
        }

        public string Linked
        {
            get { return linked; }
            set { linked = value; }
        }

        public int ColorIndex
        {
            get { return colorIndex; }
        }

		/// <summary>
		/// Any profile type without its own case uses the Normal icon.
		/// </summary>
		public Bitmap Image
		{
			get
			{
				switch (profile.ProfileType)
				{
					case ProfileType.Trigger:
						return qualelia.Client.Properties.Resources.ibabr;
					case ProfileType.Raw:
						return qualelia.Client.Properties.Resources.ibabx;
					case ProfileType.Length:
						return qualelia.Client.Properties.Resources.ibabp;
					case ProfileType.Event:
						return qualelia.Client.Properties.Resources.ibabt;
					case ProfileType.Cmw500:
						return qualelia.Client.Properties.Resources.ibabm;
			        case ProfileType.Normal:
			        default:
			            return qualelia.Client.Properties.Resources.ibabv;
				}
			}
		}
    }

    /// <summary>
    /// ProfileName starts empty, so signals without a profile export an empty third column.
    /// </summary>
    private class ExportRow
    {
        public string Id;
        public string Name;
        public string ProfileName;

        public ExportRow(CSignal s)
        {
            Id = s.Id.ToString();
            Name = s.Name;
            ProfileName = "";
        }
    }

	#endregion Inner classes
}
