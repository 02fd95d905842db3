/*
 * A property page for the visual settings of an FFT view: chart toggles, axis flip and alignment,
 * colors, fonts and three color pools. The constructor turns three text boxes into font editors,
 * adds one color button per pool entry in grids of 8 columns, and gives every color button one
 * shared color dialog. Selected loads the live ManagerSettings into the controls and UnSelected
 * writes them back; both go through the selected flag, so nothing is read or written while the
 * page is not shown. SaveProperties can also save to the registry, and ApplyToPreferences applies
 * the current values to settings loaded fresh for the view mode. Pool buttons and the alignment
 * combos also write into the live settings as soon as they fire.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.View.FFT.Properties;
using qualelia.Client.View;

namespace qualelia.View.FFT.Dialogs
{
	internal class ControlVisuals : UserControl, IViewPropertyControl2, IApplyToPreferencesControl
	{
		private System.Windows.Forms.GroupBox gbLayout;
		private System.Windows.Forms.CheckBox checkLegend;
		private System.Windows.Forms.CheckBox checkGridlines;
		private System.Windows.Forms.CheckBox checkToolbar;
		private System.Windows.Forms.CheckBox checkFlipBase;
		private System.Windows.Forms.CheckBox checkFlipValue;
		private System.Windows.Forms.ComboBox comboAlignBase;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox gbAppearance;
		private ButtonColorEdit btnColorMarkers;
		private System.Windows.Forms.TextBox tbFontLabel;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox tbFontLegend;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbFontAxes;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lblSignalColors;
		private ButtonColorEdit btnColorFore;
		private System.Windows.Forms.Label label5;
		private ButtonColorEdit btnColorGrid;
		private System.Windows.Forms.Label label4;
		private ButtonColorEdit btnColorChart;
		private System.Windows.Forms.Label label3;
		private ButtonColorEdit btnColorBack;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox gbMisc;

		/// <summary>
		/// Dialog context: ViewMode chooses the labels and the settings to load, Preferences
		/// decides whether saving also writes the registry, and Preferences together with Plr hides
		/// the layout and misc groups.
		/// </summary>
		private ControlDialogInfo info;
		/// <summary>
		/// The live settings this page edits in place.
		/// </summary>
		private ManagerSettings settings;
		/// <summary>
		/// Buttons for colorPool; each Tag holds the boxed index of its pool entry, which load,
		/// save and click use to address the array.
		/// </summary>
		private System.Collections.Generic.List<ButtonColorEdit> btnColorEdits;
		private System.Collections.Generic.List<ButtonColorEdit> btnColorMarkersEdits;
		private System.Collections.Generic.List<ButtonColorEdit> btnColorBandsEdits;
		/// <summary>
		/// Font editors that take the place of the designer text boxes; their Value holds a Font.
		/// </summary>
		private GenericValueEditor edFontAxes;
		private GenericValueEditor edFontLegend;
		private GenericValueEditor edFontLabel;
		private System.Windows.Forms.Label lbInteractiveMarkerColor;
		/// <summary>
		/// A shared instance from StandardColorDialog, not owned by this control.
		/// </summary>
		private System.Windows.Forms.ColorDialog colorDialog;
		private System.Windows.Forms.Label lbMarkerColors;
		private System.Windows.Forms.Label lbBandColors;
		private System.Windows.Forms.CheckBox checkFlipTime;
		private System.Windows.Forms.Label lbValueAxisAlignment;
		private System.Windows.Forms.ComboBox comboAlignValue;

		public ControlVisuals(ControlDialogInfo info, ManagerSettings settings)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.info = info;

			// get the color dialog.
			this.colorDialog = StandardColorDialog.GetInstance();

			// create the edit controls
			this.edFontAxes		= CreateGenericEdit(this.tbFontAxes);
			this.edFontLegend	= CreateGenericEdit(this.tbFontLegend);
			this.edFontLabel	= CreateGenericEdit(this.tbFontLabel);

			this.btnColorEdits  = new System.Collections.Generic.List<ButtonColorEdit>();
			this.btnColorMarkersEdits  = new System.Collections.Generic.List<ButtonColorEdit>();
			this.btnColorBandsEdits  = new System.Collections.Generic.List<ButtonColorEdit>();

			// put color pools in grids of 8 columns
			int posx = this.tbFontAxes.Location.X;
			// Vertically centers the first button row on the signal colors label, with 12 being
			// about half a 25 px button, e.g. label Y 100 and height 16 give 100 + 8 - 12 = 96.
			int posy = this.lblSignalColors.Location.Y + this.lblSignalColors.Size.Height/2 - 12;

			// Button counts are fixed here from the pool lengths; load and save later index the
			// pools by Tag, so each pool must keep at least this many entries. Each pool grid
			// starts 80 px below the previous one.
			SetColorButtons(settings.resourceSettings.colorPool, posx, posy, new System.EventHandler(this.btnColor_Click), this.btnColorEdits);
			posy += 80;
			SetColorButtons(settings.resourceSettings.colorPoolMarkers, posx, posy, new System.EventHandler(this.btnColorMarkers_Click), this.btnColorMarkersEdits);
			posy += 80;
			SetColorButtons(settings.resourceSettings.colorPoolBands, posx, posy, new System.EventHandler(this.btnColorBands_Click), this.btnColorBandsEdits);
			
			// save settings
			this.info = info;			
			this.settings = settings;

			// all color buttons share the same color dialog
			this.btnColorChart.ColorDialog = this.colorDialog;
			this.btnColorFore.ColorDialog = this.colorDialog;
			this.btnColorGrid.ColorDialog = this.colorDialog;
			this.btnColorMarkers.ColorDialog = this.colorDialog;
			this.btnColorBack.ColorDialog = this.colorDialog;

			// modify labels for cycle mode
			if (this.info.ViewMode == FFTView.ViewMode.Cycle)
			{
				this.label1.Text = Resources.BaseAxis + ":";
				this.checkFlipBase.Text = Resources.FlipBaseAxis;
			}
		}

		/// <summary>
		/// Puts the editor at the text box's location, anchor and size in the same parent, then
		/// detaches the text box so only the editor shows. InitializeComponent must have run first
		/// so that tb.Parent is set.
		/// </summary>
		private GenericValueEditor CreateGenericEdit(TextBox tb)
		{
			GenericValueEditor ed = new GenericValueEditor(typeof(System.Drawing.Font));

			ed.Location = tb.Location;
			ed.Anchor = tb.Anchor;
			ed.Size = tb.Size;
			
			tb.Parent.Controls.Add(ed);
			tb.Parent = null;
			
			return ed;
		}

		/// <summary>
		/// Lays the buttons out row by row, 50 px apart horizontally and 30 px vertically, e.g. i =
		/// 10 gives column 2 and row 1, so (posx + 100, posy + 30). Every pool uses TabIndex 5 + i,
		/// so the same index in different pools gets the same tab index.
		/// </summary>
		private void SetColorButtons(System.Drawing.Color[] colorPool, int posx, int posy, System.EventHandler btnColor_ClickEventHandler, System.Collections.Generic.List<ButtonColorEdit> btnColorEdits)
		{
			for (int i = 0; i < colorPool.Length; i++)
			{
				ButtonColorEdit edit = new ButtonColorEdit();

				edit.ColorDialog = this.colorDialog;
				edit.Tag = i;
				edit.TabIndex = 5 + i;
				edit.Size = new System.Drawing.Size(25, 25);
				edit.Location = new System.Drawing.Point(posx + (i%8)*50, posy + (i/8)*30);

				btnColorEdits.Add(edit);
				this.gbAppearance.Controls.Add(edit);

				edit.Click += btnColor_ClickEventHandler;
			}
		}

		#region IViewPropertyControl Members

		/// <summary>
		/// The flag is set first because LoadProperties returns at once while it is false.
		/// </summary>
		public void Selected()
		{
			this.selected = true;
			this.LoadProperties();
		}

		/// <summary>
		/// Saves before the flag is cleared; in the other order SaveProperties would return without
		/// writing.
		/// </summary>
		public void UnSelected()
		{
			this.SaveProperties();

			this.selected = false;
		}

		#region Property handling
		/// <summary>
    /// loads Properties of this control
    /// </summary>
    public void LoadProperties()
    {
			if (!this.selected)
				return;

			this.checkGridlines.Checked = settings.generalSettings.showGrid;
			this.checkToolbar.Checked = settings.generalSettings.showToolbar;
			this.checkLegend.Checked = settings.generalSettings.showLegend;

			this.checkFlipBase.Checked  = settings.layoutSettings.baseFlipped;
			this.checkFlipValue.Checked = settings.layoutSettings.valueFlipped;
			this.checkFlipTime.Checked = settings.layoutSettings.timeFlipped;

			this.comboAlignBase.SelectedIndex  = (int) settings.layoutSettings.baseAlign;
			// Only "same as base" is stored for the value axis; otherwise it takes the other of
			// the two entries, e.g. baseAlign 1 with the flag false gives (1 + 1) % 2 = 0.
			this.comboAlignValue.SelectedIndex = settings.layoutSettings.bApplyBaseAlignmentToValueAxis ? (int)settings.layoutSettings.baseAlign : ((int)settings.layoutSettings.baseAlign + 1) % 2;

			// The value alignment can be changed only in Contour layout.
			this.comboAlignValue.Enabled = settings.layoutSettings.LayoutMode == LayoutMode.Contour;

			this.btnColorBack.SelectedColor = settings.resourceSettings.backColor;
			this.btnColorChart.SelectedColor = settings.resourceSettings.chartColor;
			this.btnColorGrid.SelectedColor = settings.resourceSettings.gridColor;
			this.btnColorFore.SelectedColor = settings.resourceSettings.foreColor;
			this.btnColorMarkers.SelectedColor = settings.resourceSettings.markerColor;

			this.edFontAxes.Value = settings.resourceSettings.fontAxis;
			this.edFontLegend.Value = settings.resourceSettings.fontLegend;
			this.edFontLabel.Value = settings.resourceSettings.fontLabel;

			// The unboxing cast needs Tag to hold an int, which SetColorButtons ensures.
			foreach (ButtonColorEdit edit in this.btnColorEdits)
			{		
				edit.SelectedColor = settings.resourceSettings.colorPool[(int)edit.Tag];
			}

			foreach (ButtonColorEdit edit in this.btnColorMarkersEdits)
			{		
				edit.SelectedColor = settings.resourceSettings.colorPoolMarkers[(int)edit.Tag];
			}

			foreach (ButtonColorEdit edit in this.btnColorBandsEdits)
			{		
				edit.SelectedColor = settings.resourceSettings.colorPoolBands[(int)edit.Tag];
			}

			// The hidden groups are still loaded and saved; only their visibility changes.
			if (this.info.Preferences && this.info.Plr)
			{
				this.gbMisc.Visible = false;
				this.gbLayout.Visible = false;
			}
		}

		/// <summary>
		/// Copies every control value into the given objects, writing pool entries in place by Tag,
		/// and saves to the registry only when applyToPreferences is true.
		/// </summary>
		public void SaveProperties(GeneralSettings generalSettings, LayoutSettings layoutSettings, ResourceSettings resourceSettings, bool applyToPreferences)
		{
			generalSettings.showGrid = this.checkGridlines.Checked;
			generalSettings.showToolbar = this.checkToolbar.Checked;
			generalSettings.showLegend = this.checkLegend.Checked;

			layoutSettings.baseFlipped = this.checkFlipBase.Checked;
			layoutSettings.valueFlipped = this.checkFlipValue.Checked;
			layoutSettings.timeFlipped = this.checkFlipTime.Checked;

			layoutSettings.baseAlign = (Alignment) this.comboAlignBase.SelectedIndex;

			// The value combo is kept as a single flag: base 0 and value 1 store false, and
			// loading then gives (0 + 1) % 2 = 1, the same choice as before.
			layoutSettings.bApplyBaseAlignmentToValueAxis = this.comboAlignBase.SelectedIndex == this.comboAlignValue.SelectedIndex;

			resourceSettings.backColor   = this.btnColorBack.SelectedColor;
			resourceSettings.chartColor  = this.btnColorChart.SelectedColor;
			resourceSettings.gridColor   = this.btnColorGrid.SelectedColor;
			resourceSettings.foreColor   = this.btnColorFore.SelectedColor;
			resourceSettings.markerColor = this.btnColorMarkers.SelectedColor;

			// Unboxing casts; a null editor value is stored as a null font.
			resourceSettings.fontAxis   = (System.Drawing.Font) this.edFontAxes.Value;
			resourceSettings.fontLegend = (System.Drawing.Font) this.edFontLegend.Value;
			resourceSettings.fontLabel	= (System.Drawing.Font) this.edFontLabel.Value;
			
			foreach (ButtonColorEdit edit in this.btnColorEdits)
			{			
				resourceSettings.colorPool[(int)edit.Tag] = edit.SelectedColor;
			}

			foreach (ButtonColorEdit edit in this.btnColorMarkersEdits)
			{			
				resourceSettings.colorPoolMarkers[(int)edit.Tag] = edit.SelectedColor;
			}

			foreach (ButtonColorEdit edit in this.btnColorBandsEdits)
			{			
				resourceSettings.colorPoolBands[(int)edit.Tag] = edit.SelectedColor;
			}

			if (applyToPreferences)
			{
				// save the settings to registry
				generalSettings.SaveToRegistry();
				layoutSettings.SaveToRegistryVisuals();
				resourceSettings.SaveToRegistry();
			}
		}

		/// <summary>
    /// saves the Properties to the current settings, and to the registry when editing preferences
    /// </summary>
    public void SaveProperties()
    {
			if (!this.selected)
				return;
			
			// When the dialog edits preferences, the changes are also saved to the registry.
			this.SaveProperties(settings.generalSettings, settings.layoutSettings, settings.resourceSettings, this.info.Preferences);
		}

		public void CancelProperties()
		{
		}

		public void CloseProperties()
		{
		}

		#endregion

		#endregion

		/// <summary>
		/// Both combos use this handler, but it reads only the base combo, so the live baseAlign
		/// follows the base selection at once whichever combo changed.
		/// </summary>
		private void comboAlign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.settings.layoutSettings.baseAlign = (Alignment) this.comboAlignBase.SelectedIndex;
		}

		/// <summary>
		/// Writes the button's color into the live signal pool at its Tag index; a sender of
		/// another type is ignored.
		/// </summary>
		private void btnColor_Click(object sender, System.EventArgs e)
		{
			ButtonColorEdit btn = sender as ButtonColorEdit;
			
			if (btn != null)
				this.settings.resourceSettings.colorPool[(int)btn.Tag] = btn.SelectedColor;
		}

		private void btnColorMarkers_Click(object sender, System.EventArgs e)
		{
			ButtonColorEdit btn = sender as ButtonColorEdit;
			if (btn != null)
				this.settings.resourceSettings.colorPoolMarkers[(int)btn.Tag] = btn.SelectedColor;
		}

		private void btnColorBands_Click(object sender, System.EventArgs e)
		{
			ButtonColorEdit btn = sender as ButtonColorEdit;
			if (btn != null)
				this.settings.resourceSettings.colorPoolBands[(int)btn.Tag] = btn.SelectedColor;
		}

		/// <summary>
		/// True only while the page is shown; it gates LoadProperties and SaveProperties.
		/// </summary>
		private bool selected = false;

		#region IApplyToPreferencesControl Members

		/// <summary>
		/// Fresh general and layout settings for this view mode, with resource settings read from
		/// the registry, take the current control values and are saved to the registry. The live
		/// settings are left as they are, and the selected flag is not checked.
		/// </summary>
		public void ApplyToPreferences()
		{
			// load my current saved settings
			GeneralSettings generalSettings = new GeneralSettings(this.info.ViewMode);
			LayoutSettings layoutSettings = new LayoutSettings(this.info.ViewMode);
			ResourceSettings resourceSettings = ResourceSettings.LoadFromRegistry(this.info.ViewMode, false);

			// apply to them
			this.SaveProperties(generalSettings, layoutSettings, resourceSettings, true);
		}

		/// <summary>
		/// This page always supports applying to preferences.
		/// </summary>
		public bool CanApplyToPreferences()
		{
			// support for it
			return true;
		}

		#endregion		

		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>		
		protected override void Dispose( bool disposing )
		{
			// Only the designer components are released; the shared color dialog stays alive for
			// its other users.
			if(disposing)
			{
				if (components != null) 
				{
					// we don't create the color dialog here
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlVisuals));
			this.gbLayout = new System.Windows.Forms.GroupBox();
			this.lbValueAxisAlignment = new System.Windows.Forms.Label();
			this.checkFlipBase = new System.Windows.Forms.CheckBox();
			this.checkFlipTime = new System.Windows.Forms.CheckBox();
			this.checkFlipValue = new System.Windows.Forms.CheckBox();
			this.comboAlignValue = new System.Windows.Forms.ComboBox();
			this.comboAlignBase = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkLegend = new System.Windows.Forms.CheckBox();
			this.checkGridlines = new System.Windows.Forms.CheckBox();
			this.checkToolbar = new System.Windows.Forms.CheckBox();
			this.gbAppearance = new System.Windows.Forms.GroupBox();
			this.btnColorMarkers = new ButtonColorEdit();
			this.tbFontLabel = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.tbFontLegend = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.tbFontAxes = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.lbMarkerColors = new System.Windows.Forms.Label();
			this.lbBandColors = new System.Windows.Forms.Label();
			this.lblSignalColors = new System.Windows.Forms.Label();
			this.btnColorFore = new ButtonColorEdit();
			this.label5 = new System.Windows.Forms.Label();
			this.btnColorGrid = new ButtonColorEdit();
			this.label4 = new System.Windows.Forms.Label();
			this.btnColorChart = new ButtonColorEdit();
			this.lbInteractiveMarkerColor = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.btnColorBack = new ButtonColorEdit();
			this.label2 = new System.Windows.Forms.Label();
			this.gbMisc = new System.Windows.Forms.GroupBox();
			this.gbLayout.SuspendLayout();
			this.gbAppearance.SuspendLayout();
			this.gbMisc.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbLayout
			// 
			resources.ApplyResources(this.gbLayout, "gbLayout");
			this.gbLayout.Controls.Add(this.lbValueAxisAlignment);
			this.gbLayout.Controls.Add(this.checkFlipBase);
			this.gbLayout.Controls.Add(this.checkFlipTime);
			this.gbLayout.Controls.Add(this.checkFlipValue);
			this.gbLayout.Controls.Add(this.comboAlignValue);
			this.gbLayout.Controls.Add(this.comboAlignBase);
			this.gbLayout.Controls.Add(this.label1);
			this.gbLayout.Name = "gbLayout";
			this.gbLayout.TabStop = false;
			// 
			// lbValueAxisAlignment
			// 
			resources.ApplyResources(this.lbValueAxisAlignment, "lbValueAxisAlignment");
			this.lbValueAxisAlignment.Name = "lbValueAxisAlignment";
			// 
			// checkFlipBase
			// 
			resources.ApplyResources(this.checkFlipBase, "checkFlipBase");
			this.checkFlipBase.Name = "checkFlipBase";
			this.checkFlipBase.UseVisualStyleBackColor = true;
			// 
			// checkFlipTime
			// 
			resources.ApplyResources(this.checkFlipTime, "checkFlipTime");
			this.checkFlipTime.Name = "checkFlipTime";
			this.checkFlipTime.UseVisualStyleBackColor = true;
			// 
			// checkFlipValue
			// 
			resources.ApplyResources(this.checkFlipValue, "checkFlipValue");
			this.checkFlipValue.Name = "checkFlipValue";
			this.checkFlipValue.UseVisualStyleBackColor = true;
			// 
			// comboAlignValue
			// 
			this.comboAlignValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboAlignValue.FormattingEnabled = true;
			this.comboAlignValue.Items.AddRange(new object[] {
            resources.GetString("comboAlignValue.Items"),
            resources.GetString("comboAlignValue.Items1")});
			resources.ApplyResources(this.comboAlignValue, "comboAlignValue");
			this.comboAlignValue.Name = "comboAlignValue";
			this.comboAlignValue.SelectedIndexChanged += new System.EventHandler(this.comboAlign_SelectedIndexChanged);
			// 
			// comboAlignBase
			// 
			this.comboAlignBase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboAlignBase.FormattingEnabled = true;
			this.comboAlignBase.Items.AddRange(new object[] {
            resources.GetString("comboAlignBase.Items"),
            resources.GetString("comboAlignBase.Items1")});
			resources.ApplyResources(this.comboAlignBase, "comboAlignBase");
			this.comboAlignBase.Name = "comboAlignBase";
			this.comboAlignBase.SelectedIndexChanged += new System.EventHandler(this.comboAlign_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// checkLegend
			// 
			resources.ApplyResources(this.checkLegend, "checkLegend");
			this.checkLegend.Name = "checkLegend";
			this.checkLegend.UseVisualStyleBackColor = true;
			// 
			// checkGridlines
			// 
			resources.ApplyResources(this.checkGridlines, "checkGridlines");
			this.checkGridlines.Name = "checkGridlines";
			this.checkGridlines.UseVisualStyleBackColor = true;
			// 
			// checkToolbar
			// 
			resources.ApplyResources(this.checkToolbar, "checkToolbar");
			this.checkToolbar.Name = "checkToolbar";
			this.checkToolbar.UseVisualStyleBackColor = true;
			// 
			// gbAppearance
			// 
			resources.ApplyResources(this.gbAppearance, "gbAppearance");
			this.gbAppearance.Controls.Add(this.btnColorMarkers);
			this.gbAppearance.Controls.Add(this.tbFontLabel);
			this.gbAppearance.Controls.Add(this.label9);
			this.gbAppearance.Controls.Add(this.tbFontLegend);
			this.gbAppearance.Controls.Add(this.label8);
			this.gbAppearance.Controls.Add(this.tbFontAxes);
			this.gbAppearance.Controls.Add(this.label7);
			this.gbAppearance.Controls.Add(this.lbMarkerColors);
			this.gbAppearance.Controls.Add(this.lbBandColors);
			this.gbAppearance.Controls.Add(this.lblSignalColors);
			this.gbAppearance.Controls.Add(this.btnColorFore);
			this.gbAppearance.Controls.Add(this.label5);
			this.gbAppearance.Controls.Add(this.btnColorGrid);
			this.gbAppearance.Controls.Add(this.label4);
			this.gbAppearance.Controls.Add(this.btnColorChart);
			this.gbAppearance.Controls.Add(this.lbInteractiveMarkerColor);
			this.gbAppearance.Controls.Add(this.label3);
			this.gbAppearance.Controls.Add(this.btnColorBack);
			this.gbAppearance.Controls.Add(this.label2);
			this.gbAppearance.Name = "gbAppearance";
			this.gbAppearance.TabStop = false;
			// 
			// btnColorMarkers
			// 
			this.btnColorMarkers.AllowTransparant = false;
			this.btnColorMarkers.ColorDialog = null;
			resources.ApplyResources(this.btnColorMarkers, "btnColorMarkers");
			this.btnColorMarkers.Name = "btnColorMarkers";
			this.btnColorMarkers.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.btnColorMarkers.UseVisualStyleBackColor = true;
			// 
			// tbFontLabel
			// 
			resources.ApplyResources(this.tbFontLabel, "tbFontLabel");
			this.tbFontLabel.Name = "tbFontLabel";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// tbFontLegend
			// 
			resources.ApplyResources(this.tbFontLegend, "tbFontLegend");
			this.tbFontLegend.Name = "tbFontLegend";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// tbFontAxes
			// 
			resources.ApplyResources(this.tbFontAxes, "tbFontAxes");
			this.tbFontAxes.Name = "tbFontAxes";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// lbMarkerColors
			// 
			resources.ApplyResources(this.lbMarkerColors, "lbMarkerColors");
			this.lbMarkerColors.Name = "lbMarkerColors";
			// 
			// lbBandColors
			// 
			resources.ApplyResources(this.lbBandColors, "lbBandColors");
			this.lbBandColors.Name = "lbBandColors";
			// 
			// lblSignalColors
			// 
			resources.ApplyResources(this.lblSignalColors, "lblSignalColors");
			this.lblSignalColors.Name = "lblSignalColors";
			// 
			// btnColorFore
			// 
			this.btnColorFore.AllowTransparant = false;
			this.btnColorFore.ColorDialog = null;
			resources.ApplyResources(this.btnColorFore, "btnColorFore");
			this.btnColorFore.Name = "btnColorFore";
			this.btnColorFore.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.btnColorFore.UseVisualStyleBackColor = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// btnColorGrid
			// 
			this.btnColorGrid.AllowTransparant = false;
			this.btnColorGrid.ColorDialog = null;
			resources.ApplyResources(this.btnColorGrid, "btnColorGrid");
			this.btnColorGrid.Name = "btnColorGrid";
			this.btnColorGrid.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.btnColorGrid.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// btnColorChart
			// 
			this.btnColorChart.AllowTransparant = false;
			this.btnColorChart.ColorDialog = null;
			resources.ApplyResources(this.btnColorChart, "btnColorChart");
			this.btnColorChart.Name = "btnColorChart";
			this.btnColorChart.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.btnColorChart.UseVisualStyleBackColor = true;
			// 
			// lbInteractiveMarkerColor
			// 
			resources.ApplyResources(this.lbInteractiveMarkerColor, "lbInteractiveMarkerColor");
			this.lbInteractiveMarkerColor.Name = "lbInteractiveMarkerColor";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// btnColorBack
			// 
			this.btnColorBack.AllowTransparant = false;
			this.btnColorBack.ColorDialog = null;
			resources.ApplyResources(this.btnColorBack, "btnColorBack");
			this.btnColorBack.Name = "btnColorBack";
			this.btnColorBack.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
			this.btnColorBack.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// gbMisc
			// 
			resources.ApplyResources(this.gbMisc, "gbMisc");
			this.gbMisc.Controls.Add(this.checkLegend);
			this.gbMisc.Controls.Add(this.checkToolbar);
			this.gbMisc.Controls.Add(this.checkGridlines);
			this.gbMisc.Name = "gbMisc";
			this.gbMisc.TabStop = false;
			// 
			// ControlVisuals
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbMisc);
			this.Controls.Add(this.gbLayout);
			this.Controls.Add(this.gbAppearance);
			this.Name = "ControlVisuals";
			this.gbLayout.ResumeLayout(false);
			this.gbLayout.PerformLayout();
			this.gbAppearance.ResumeLayout(false);
			this.gbAppearance.PerformLayout();
			this.gbMisc.ResumeLayout(false);
			this.gbMisc.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
