/*
 * Defines the settings of a radio button strip view and the property page that edits them. The
 * settings hold a font, colors, an orientation, a numeric target channel, a current value and a
 * list of Option entries, each pairing a text with the float value it stands for. VisitAll hands
 * every field to a Visitor, while only the font, colors and orientation are kept in the profiler.
 * SettingsControl binds the simple properties through a PropertyBinder and edits cloned options in
 * a grid; the changes reach the settings only when SaveProperties copies them back. Built without
 * settings, the control edits preferences, locks the channel and option editing, and writes to the
 * profiler on save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.UI.Binder;
using qualelia.Client.View.Plr.Properties;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.UserStrings.UI;
using qualelia.View.Utility.UserStrings.UI.GridEdit;
using qualelia.View.Utility.UserStrings.UI.GridEdit.Formatters;

namespace qualelia.Client.View.Plr.ViewObjects.RadioButtonStrip
{
	using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

	/// <summary>
	/// Field initializers run before the constructor body, so the profiler values read there
	/// override the initial font, colors and orientation.
	/// </summary>
	[Serializable]
	public class RadioButtonStripSettings : Settings
	{
		private const string RegistrySection = "RadioButtonStrip";
		private float value;
		private Font font = Control.DefaultFont;
		private Orientation orientation = Orientation.Vertical;
		private ChannelId numericTargetChannel = new ChannelId("unassigned");
		/// <summary>
		/// Starts with a single option whose value is 0.
		/// </summary>
		private List<Option> options = new List<Option> {new Option {Text = UserString.FromString("Option"), Value = 0f}};
		private Color foreColor = Color.White;
		private Color backColor = Color.Black;

		public RadioButtonStripSettings()
		{
			LoadFromRegistry();
		}

		public Font Font
		{
			get { return font; }
			set { font = value; }
		}

		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		public ChannelId NumericTargetChannel
		{
			get { return numericTargetChannel; }
			set { numericTargetChannel = value; }
		}

		public List<Option> Options
		{
			get { return options; }
			set { options = value; }
		}

		public float Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}

		/// <summary>
		/// Each field is visited under a property name. Enums and lists are passed by value and the
		/// visitor's result is stored back, while the target channel is visited as nested settings.
		/// </summary>
		public override void VisitAll(Visitor visitor)
		{
			visitor.Visit(Properties.Font.Name, ref font);
			orientation = (Orientation) visitor.VisitEnum(Properties.Orientation.Name, orientation, typeof (Orientation));
			visitor.VisitSubSettings(Properties.NumericTargetChannel.Name, NumericTargetChannel);
			options = visitor.VisitList("Options", "Option", options);
			visitor.Visit("Value", ref value);
			visitor.Visit(Properties.ForeColor.Name, ref foreColor);
			visitor.Visit(Properties.BackColor.Name, ref backColor);
		}

		/// <summary>
		/// Called only from the constructor; each of the four values falls back to the same default
		/// its field initializer uses.
		/// </summary>
		private void LoadFromRegistry()
		{
			Profiler profiler = PlrViewPlugin.Profiler;
			font = profiler.ReadProfileFont(RegistrySection, "Font", Control.DefaultFont);
			foreColor = profiler.ReadProfileColor(RegistrySection, "ForeColor", Color.White);
			backColor = profiler.ReadProfileColor(RegistrySection, "BackColor", Color.Black);
			orientation = (Orientation)profiler.ReadProfileInt(RegistrySection, "Orientation", (int)Orientation.Vertical);
		}

		/// <summary>
		/// Writes the same four keys that LoadFromRegistry reads; the channel, the options and the
		/// value are not stored.
		/// </summary>
		public void SaveToRegistry()
		{
			Profiler profiler = PlrViewPlugin.Profiler;
			profiler.WriteProfileFont(RegistrySection, "Font", font);
			profiler.WriteProfileColor(RegistrySection, "ForeColor", foreColor);
			profiler.WriteProfileColor(RegistrySection, "BackColor", backColor);
			profiler.WriteProfileInt(RegistrySection, "Orientation", (int) orientation);			
		}
	}

	/// <summary>
	/// One choice: its display text and the value it represents.
	/// </summary>
	public class Option : Settings
	{
		private float value;
		private UserString text = UserString.FromString(Resources.Option);

		public Option()
		{
		}

		public Option(UserString text, float value)
		{
			Text = text;
			this.value = value;
		}

		public UserString Text
		{
			get { return text; }
			set { text = value; }
		}

		public float Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override void VisitAll(Visitor visitor)
		{
			visitor.Visit("Text", ref text);
			visitor.Visit("Value", ref value);
		}

		/// <summary>
		/// The new Option shares the same UserString instance as this one; only the value is a
		/// separate copy.
		/// </summary>
		public Option Clone()
		{
			return new Option(Text, value);
		}
	}

	public class SettingsControl : UserControl, IViewPropertyControl
	{
		private readonly RadioButtonStripSettings settings;
		private readonly PropertyBinder propertyBinder;
		private List<Option> optionList;
		private UserStringRepositoryItem userStringRepositoryItem;
		/// <summary>
		/// True when no settings were passed, so the control edits profiler preferences rather than
		/// one view's settings.
		/// </summary>
		private readonly bool preferences;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.Button btnDown;
		private DevExpress.XtraGrid.Columns.GridColumn ColValue;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbFont;
		private DevExpress.XtraGrid.Columns.GridColumn ColText;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.GridControl gridControl;
		private System.Windows.Forms.ComboBox cbTargetChannel;
		private System.Windows.Forms.ComboBox cbOrientation;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox backColor;
		private System.Windows.Forms.TextBox foreColor;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;

		/// <summary>
		/// Passing null settings makes the main constructor create fresh settings and switch to
		/// preferences mode.
		/// </summary>
		public SettingsControl(IViewHost3 viewHost) : this(null, null, viewHost)
		{
		}

		public SettingsControl(RadioButtonStripSettings settings, object shortcutTag, IViewHost3 viewHost3)
		{
			InitializeComponent();
			if (settings == null)
			{
				settings = new RadioButtonStripSettings();
				preferences = true;
			}
			this.settings = settings;

			// Each designer control is replaced by the binder's control for its property. The
			// returned channel control is kept so it can be disabled in preferences mode.
			propertyBinder = new PropertyBinder(viewHost3);
			propertyBinder.BindAndReplaceControl(tbFont, Properties.Font);
			propertyBinder.BindAndReplaceControl(foreColor, Properties.ForeColor);
			propertyBinder.BindAndReplaceControl(backColor, Properties.BackColor);
			propertyBinder.BindAndReplaceControl(cbOrientation, Properties.Orientation);
			Control tmpNumericTargetControl = propertyBinder.BindAndReplaceControl(cbTargetChannel, Properties.NumericTargetChannel);
			// Gives the Text column a user-string editor.
			userStringRepositoryItem = UserStringRepositoryItem.AttachRepositoryItem(gridView, ColText, viewHost3, true);

			// SaveToRegistry stores neither the channel nor the options, so editing them is
			// disabled in preferences mode.
			if (preferences)
			{
				label5.Enabled = false;
				tmpNumericTargetControl.Enabled = false;
				gridControl.Enabled = false;
				btAdd.Enabled = false;
				btRemove.Enabled = false;
				btnUp.Enabled = false;
				btnDown.Enabled = false;
			}
		}

		/// <summary>
		/// The grid edits clones of the options, so the settings stay unchanged until
		/// SaveProperties copies the list back.
		/// </summary>
		public void LoadProperties()
		{
			propertyBinder.LoadSettings(settings);
			optionList = new List<Option>(settings.Options.Select(option => option.Clone()));
			gridControl.DataSource = optionList;
			gridControl.RefreshDataSource();
		}

		/// <summary>
		/// Binder values are written first, then the edited options are cloned back; in preferences
		/// mode the result is also stored in the profiler.
		/// </summary>
		public void SaveProperties()
		{
			propertyBinder.SaveSettings(settings);
			settings.Options = new List<Option>(optionList.Select(option => option.Clone()));
			if(preferences)
				settings.SaveToRegistry();
		}

		public void CancelProperties()
		{
		}

		public void CloseProperties()
		{
		}

		/// <summary>
		/// Appends an option with value 0 and focuses it; UpdateButtons then sets the final enabled
		/// states.
		/// </summary>
		private void btAdd_Click(object sender, EventArgs e)
		{
			UserString text = UserString.FromString(Resources.Option);
			optionList.Add(new Option(text, 0));
			gridControl.RefreshDataSource();
			gridView.FocusedRowHandle = optionList.Count - 1;
			btRemove.Enabled = true;
			UpdateButtons();
		}

		private void btRemove_Click(object sender, EventArgs e)
		{
			// Does nothing when no row is focused (a negative handle) or the handle lies past the
			// list.
			if (gridView.FocusedRowHandle >= 0 && gridView.FocusedRowHandle < optionList.Count)
			{
				optionList.RemoveAt(gridView.FocusedRowHandle);
				gridControl.RefreshDataSource();
				UpdateButtons();
			}
		}

		/// <summary>
		/// Swaps the focused option with the one above it and moves focus along; for example, focus
		/// 2 swaps rows 2 and 1, and focus becomes 1. Row 0 cannot move up.
		/// </summary>
		private void btUp_Click(object sender, EventArgs e)
		{
			int rowHandle = gridView.FocusedRowHandle;
			if (rowHandle <= 0 || rowHandle >= optionList.Count) return;
			Option temp = optionList[rowHandle];
			optionList[rowHandle] = optionList[rowHandle - 1];
			optionList[rowHandle - 1] = temp;
			gridView.FocusedRowHandle = rowHandle - 1;
			UpdateButtons();
		}

		/// <summary>
		/// Mirror of btUp_Click; the last row, at Count - 1, is rejected because it has nothing
		/// below it.
		/// </summary>
		private void btDown_Click(object sender, EventArgs e)
		{
			int rowHandle = gridView.FocusedRowHandle;
			if (rowHandle < 0 || rowHandle >= optionList.Count - 1) return;
			Option temp = optionList[rowHandle];
			optionList[rowHandle] = optionList[rowHandle + 1];
			optionList[rowHandle + 1] = temp;
			gridView.FocusedRowHandle = rowHandle + 1;
			UpdateButtons();
		}

		private void gridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			UpdateButtons();
		}

		/// <summary>
		/// With no focused row, or with at most one option, remove, up and down are all disabled,
		/// so the last option cannot be removed. Otherwise up needs a row above and down needs a
		/// row below; for example, 3 options with focus 0 leave remove and down on and up off.
		/// </summary>
		private void UpdateButtons()
		{
			if (gridView.FocusedRowHandle < 0 || optionList.Count <= 1)
				btRemove.Enabled = btnUp.Enabled = btnDown.Enabled = false;
			else
			{
				btRemove.Enabled = true;
				btnUp.Enabled = gridView.FocusedRowHandle > 0;
				btnDown.Enabled = gridView.FocusedRowHandle < optionList.Count - 1;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: creates the controls, applies localized resources, and wires the button
		/// clicks and the focused-row change to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsControl));
			btnUp = new System.Windows.Forms.Button();
			btAdd = new System.Windows.Forms.Button();
			btRemove = new System.Windows.Forms.Button();
			btnDown = new System.Windows.Forms.Button();
			ColValue = new DevExpress.XtraGrid.Columns.GridColumn();
			groupBox1 = new System.Windows.Forms.GroupBox();
			backColor = new System.Windows.Forms.TextBox();
			foreColor = new System.Windows.Forms.TextBox();
			label8 = new System.Windows.Forms.Label();
			label7 = new System.Windows.Forms.Label();
			cbTargetChannel = new System.Windows.Forms.ComboBox();
			cbOrientation = new System.Windows.Forms.ComboBox();
			label5 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			tbFont = new System.Windows.Forms.TextBox();
			ColText = new DevExpress.XtraGrid.Columns.GridColumn();
			gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			gridControl = new DevExpress.XtraGrid.GridControl();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
			((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
			SuspendLayout();
			// 
			// btnUp
			// 
			resources.ApplyResources(btnUp, "btnUp");
			btnUp.Image = Resources.up;
			btnUp.Name = "btnUp";
			btnUp.UseVisualStyleBackColor = true;
			btnUp.Click += new System.EventHandler(btUp_Click);
			// 
			// btAdd
			// 
			resources.ApplyResources(btAdd, "btAdd");
			btAdd.Image = Resources.plus_small;
			btAdd.Name = "btAdd";
			btAdd.UseVisualStyleBackColor = true;
			btAdd.Click += new System.EventHandler(btAdd_Click);
			// 
			// btRemove
			// 
			resources.ApplyResources(btRemove, "btRemove");
			btRemove.Image = Resources.Delete;
			btRemove.Name = "btRemove";
			btRemove.UseVisualStyleBackColor = true;
			btRemove.Click += new System.EventHandler(btRemove_Click);
			// 
			// btnDown
			// 
			resources.ApplyResources(btnDown, "btnDown");
			btnDown.Image = Resources.down;
			btnDown.Name = "btnDown";
			btnDown.UseVisualStyleBackColor = true;
			btnDown.Click += new System.EventHandler(btDown_Click);
			// 
			// ColValue
			// 
			resources.ApplyResources(ColValue, "ColValue");
			ColValue.FieldName = "Value";
			ColValue.Name = "ColValue";
			ColValue.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			ColValue.OptionsColumn.AllowMove = false;
			ColValue.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			ColValue.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
			// 
			// groupBox1
			// 
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Controls.Add(backColor);
			groupBox1.Controls.Add(foreColor);
			groupBox1.Controls.Add(label8);
			groupBox1.Controls.Add(label7);
			groupBox1.Controls.Add(cbTargetChannel);
			groupBox1.Controls.Add(cbOrientation);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(tbFont);
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			// 
			// backColor
			// 
			resources.ApplyResources(backColor, "backColor");
			backColor.Name = "backColor";
			// 
			// foreColor
			// 
			resources.ApplyResources(foreColor, "foreColor");
			foreColor.Name = "foreColor";
			// 
			// label8
			// 
			resources.ApplyResources(label8, "label8");
			label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(label7, "label7");
			label7.Name = "label7";
			// 
			// cbTargetChannel
			// 
			resources.ApplyResources(cbTargetChannel, "cbTargetChannel");
			cbTargetChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbTargetChannel.FormattingEnabled = true;
			cbTargetChannel.Name = "cbTargetChannel";
			// 
			// cbOrientation
			// 
			resources.ApplyResources(cbOrientation, "cbOrientation");
			cbOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbOrientation.FormattingEnabled = true;
			cbOrientation.Items.AddRange(new object[] {
				resources.GetString("cbOrientation.Items"),
				resources.GetString("cbOrientation.Items1")});
			cbOrientation.Name = "cbOrientation";
			// 
			// label5
			// 
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// label6
			// 
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			// 
			// tbFont
			// 
			resources.ApplyResources(tbFont, "tbFont");
			tbFont.Name = "tbFont";
			// 
			// ColText
			// 
			resources.ApplyResources(ColText, "ColText");
			ColText.FieldName = "Text";
			ColText.MinWidth = 85;
			ColText.Name = "ColText";
			ColText.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
			ColText.OptionsColumn.AllowMove = false;
			ColText.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			// 
			// gridView
			// 
			gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				ColText,
				ColValue});
			gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
			gridView.GridControl = gridControl;
			gridView.Name = "gridView";
			gridView.OptionsBehavior.AutoPopulateColumns = false;
			gridView.OptionsCustomization.AllowFilter = false;
			gridView.OptionsMenu.EnableColumnMenu = false;
			gridView.OptionsMenu.EnableFooterMenu = false;
			gridView.OptionsMenu.EnableGroupPanelMenu = false;
			gridView.OptionsView.ShowGroupPanel = false;
			gridView.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(gridView_FocusedRowChanged);
			// 
			// gridControl
			// 
			resources.ApplyResources(gridControl, "gridControl");
			gridControl.MainView = gridView;
			gridControl.Name = "gridControl";
			gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				gridView});
			// 
			// SettingsControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(btnUp);
			Controls.Add(btAdd);
			Controls.Add(btRemove);
			Controls.Add(btnDown);
			Controls.Add(groupBox1);
			Controls.Add(gridControl);
			Name = "SettingsControl";
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)gridView).EndInit();
			((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
			ResumeLayout(false);
		}
	}
}
