/*
 * A WinForms settings page that edits a PrefGraphMan, either a preferences object or the Config of
 * a live GraphManager. The constructor builds the designer controls, puts a gradient editor and
 * three font editors where placeholder labels sit, and fills the combo boxes. In analyzer mode it
 * also hides the timing and marker-grid controls and moves the rest upward. LoadDatasource must
 * run before SaveDatasource: it keeps a reference to the config and copies its values into the
 * controls, and SaveDatasource writes the control values back into that same object. When a live
 * graph is edited and the caller asks for it, SaveDatasource also stores a clone in one of five
 * Preferences slots, chosen by the config's mode flags.
 */
namespace qualelia.View.GraphMan
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	
	using qualelia.Client.View;
	using qualelia.View.GraphMan.Common;
	using qualelia.View.Utility;

	/// <summary>
	/// The class is also its own preferences node: the node members return the static display name
	/// and image, the control itself, and a child list.
	/// </summary>
	internal class GraphManPropertiesTab : System.Windows.Forms.UserControl, qualelia.View.GraphMan.Common.IViewPropertiesNode, qualelia.Client.View.IViewPreferencesNode
	{				
		internal static String DisplayName { get { return Properties.Resources.Recorder; } }
		/// <summary>
		/// Uses the image at index 3 of the shared Preferences image list.
		/// </summary>
		internal static Image Image { get { return Preferences.ImageList.Images[3]; } }
		internal static String HelpTopic { get { return "629.htm"; } } // help file topic of LanriLio
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblGradEdit;
		private System.Windows.Forms.GroupBox groupBox1;
		private GradientEditControl gradEdit;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rbGraphGrad;
		private System.Windows.Forms.RadioButton rbGraphSingle;
		private System.Windows.Forms.CheckBox ckSmooth;		
		private qualelia.View.Utility.ImageCombo cbOrientation;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private ButtonColorEdit btSignal0;
		private ButtonColorEdit btSignal1;
		private ButtonColorEdit btSignal2;
		private ButtonColorEdit btSignal3;
		private ButtonColorEdit btSignal4;
		private ButtonColorEdit btSignal5;
		private ButtonColorEdit btSignal6;
		private ButtonColorEdit btSignal7;
		private ButtonColorEdit btSignal8;
		private ButtonColorEdit btSignal9;
		private ButtonColorEdit btSignal10;
		private ButtonColorEdit btSignal11;
		private ButtonColorEdit btSignal12;
		private ButtonColorEdit btSignal13;
		private ButtonColorEdit btSignal14;
		private ButtonColorEdit btSignal15;
		private GenericValueEditor edFontAxis;
		private GenericValueEditor edFontLegend;
		private GenericValueEditor edFontText;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblFontAxis;
		private System.Windows.Forms.Label lblFontLegend;
		private ButtonColorEdit clGrid;

		private ButtonColorEdit clAxis;
		private ButtonColorEdit clBack;
		private ButtonColorEdit clGraphSingle;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox ckShowToolbar;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.CheckBox ckShowSignalBars;
		private System.Windows.Forms.NumericUpDown spMaxIdleTime;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.NumericUpDown spTimerInterval;
		/// <summary>
		/// The sixteen signal color buttons in index order, so clSignals[i] edits SignalColors[i]
		/// in both load and save.
		/// </summary>
		private ButtonColorEdit[] clSignals;
		private System.Windows.Forms.CheckBox ckShowClose;
		private System.Windows.Forms.CheckBox ckShowGridlines;
		private System.Windows.Forms.CheckBox ckShowYAxes;
		private System.Windows.Forms.Label lbFontTextDescr;
		private System.Windows.Forms.Label lblFontText;
		private System.Windows.Forms.ComboBox cbMarkerGridVisibility;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.CheckBox ckShowVisibilityIcons;
		private System.Windows.Forms.CheckBox ckTextOverlap;
		private System.Windows.Forms.CheckBox ckDisableYAxes;
		private System.Windows.Forms.CheckBox ckSetLastKnownTime;
		private ButtonColorEdit clMinorGrid;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.CheckBox ckAlwaysShowX;
		private System.Windows.Forms.CheckBox ckShowColorAxis;
		private System.Windows.Forms.ComboBox cbAnchorMarkers;
		private System.Windows.Forms.Label lblAnchorMarkers;
		private System.Windows.Forms.CheckBox ckDigitalOnTop;
		private bool bIsAnalyzerMode; // for HD or PlR file replay
		
		/// <summary>
		/// The object being edited. LoadDatasource assigns it and SaveDatasource writes into it in
		/// place, not into a copy.
		/// </summary>
		private PrefGraphMan config;
		/// <summary>
		/// True when config came directly from preferences; SaveDatasource then skips storing a
		/// clone into Preferences.
		/// </summary>
		private bool bPreferences;

		/// <summary>
		/// This class adds no entries, so Nodes returns an empty list unless a caller fills it.
		/// </summary>
		private List<IViewPreferencesNode> nodes;
				
		public GraphManPropertiesTab(bool bIsAnalyzerMode)
		{
			// This must run first, because the replacement editors below copy their size,
			// location, anchor and tab index from designer-created labels.
			InitializeComponent();
		
			nodes = new List<IViewPreferencesNode>();
			// replace lblGradEdit with a GradientEditControl			
			gradEdit = new GradientEditControl();
			// The placeholder label stays in groupBox2; the editor only takes over its bounds and
			// tab position.
			gradEdit.Size = lblGradEdit.Size;
			gradEdit.Location = lblGradEdit.Location;
			gradEdit.Anchor = lblGradEdit.Anchor;
			// Any edit to the gradient also selects the gradient radio button, through
			// gradEdit_ValueChanged.
			gradEdit.ValueChanged += new System.EventHandler(this.gradEdit_ValueChanged);
			gradEdit.TabIndex = lblGradEdit.TabIndex;
			this.groupBox2.Controls.Add(gradEdit);

			
			// Each font editor is added to the same parent as its label, which is groupBox3.
			edFontAxis = ReplaceLabelWithFontControl(lblFontAxis);
			edFontLegend = ReplaceLabelWithFontControl(lblFontLegend);
			edFontText = ReplaceLabelWithFontControl(lblFontText);

			//add items to cbOrientation
			Bitmap orientationImages = Properties.Resources.SmallToolbar;
			// AddStrip splits the bitmap into images the width of the list's ImageSize, and the
			// orientation items below use images 0 to 3.
			imageList1.Images.AddStrip(orientationImages);
			this.cbOrientation.ImageList = this.imageList1;
			// The item order must follow the LayoutType values, because load and save cast
			// directly between SelectedIndex and LayoutType.
			this.cbOrientation.Items.Add(new ImageComboItem(Properties.Resources.Recorder_LR, 0));
			this.cbOrientation.Items.Add(new ImageComboItem(Properties.Resources.Recorder_RL, 1));
			this.cbOrientation.Items.Add(new ImageComboItem(Properties.Resources.Recorder_TB, 2));
			this.cbOrientation.Items.Add(new ImageComboItem(Properties.Resources.Recorder_BT, 3));
			
		    //add MarkerGridVisibility options to combo box
			this.cbMarkerGridVisibility.Items.Add(Properties.Resources.MarkerGridVisibleNever);
			// The order must follow the MarkerGridVisibility values, because load and save cast
			// between the index and the enum.
			this.cbMarkerGridVisibility.Items.Add(Properties.Resources.MarkerGridVisibleWhenPaused);
			this.cbMarkerGridVisibility.Items.Add(Properties.Resources.MarkerGridVisibleAlways);
			this.cbMarkerGridVisibility.Items.Add(Properties.Resources.MarkerGridVisibleManual);

			//add AnchorMarkers options to combo box
			this.cbAnchorMarkers.Items.Add(Properties.Resources.AnchorMarkersNone);
			// Indices 0, 1 and 2 map to the two anchor booleans in LoadDatasource and
			// SaveDatasource.
			this.cbAnchorMarkers.Items.Add(Properties.Resources.AnchorMarkersOnXAxis);
			this.cbAnchorMarkers.Items.Add(Properties.Resources.AnchorMarkersOnLeftRightPosition);

			//clSignals API
			clSignals = new ButtonColorEdit[] {this.btSignal0, this.btSignal1, this.btSignal2, this.btSignal3, this.btSignal4,
												 this.btSignal5, this.btSignal6, this.btSignal7, this.btSignal8, this.btSignal9,
												 this.btSignal10, this.btSignal11, this.btSignal12, this.btSignal13, this.btSignal14,
												 this.btSignal15};

			this.bIsAnalyzerMode = bIsAnalyzerMode;

			// is analyzer mode hide some controls
			if (!bIsAnalyzerMode) return;
			ckShowSignalBars.Visible = false;
			label12.Visible = false;
			label11.Visible = false;
			spTimerInterval.Visible = false;
			label9.Visible = false;
			label10.Visible = false;
			spMaxIdleTime.Visible = false;
			cbMarkerGridVisibility.Visible = false;
			label14.Visible = false;
			// move controls to reclaim free space
			int move = ckShowSignalBars.Top - ckShowToolbar.Top;
			ckShowGridlines.Top -= move;
			ckShowClose.Top -= move;
			ckShowYAxes.Top -= move;
			ckShowVisibilityIcons.Top -= move;
			ckDisableYAxes.Top -= move;
			ckAlwaysShowX.Top -= move;
			cbAnchorMarkers.Top -= move;
			lblAnchorMarkers.Top -= move;
			ckDigitalOnTop.Top -= move;
			ckTextOverlap.Top -= move;
			ckSetLastKnownTime.Top -= move;
			ckShowColorAxis.Top -= move;

			groupBox1.Height -= move;
		
			groupBox2.Top -= move;
			groupBox3.Top -= move;
		}

		/// <summary>
		/// Creates a Font editor with lbl's bounds, anchor and tab index, and adds it to lbl's
		/// parent; the label itself is not removed.
		/// </summary>
		private GenericValueEditor ReplaceLabelWithFontControl(Label lbl)
		{
			GenericValueEditor ed = new GenericValueEditor();
			ed.EditedType = typeof(Font);
			ed.Size = lbl.Size;
			ed.Location = lbl.Location;
			ed.Anchor = lbl.Anchor;
			ed.TabIndex = lbl.TabIndex;
			lbl.Parent.Controls.Add(ed);
			return ed;
		}


		/// <summary>
		/// The default constructor uses the normal, non-analyzer layout.
		/// </summary>
		public GraphManPropertiesTab():this(false)
		{
		}

        /// <summary>
        /// Packs the color with red in the low byte, green in bits 8 to 15 and blue in bits 16 to
        /// 23, and drops alpha. For example, R=0x12, G=0x34, B=0x56 gives 0x563412.
        /// </summary>
        protected int ToRGB(System.Drawing.Color color)
        {
            return color.B << 16 | color.G << 8 | color.R;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphManPropertiesTab));
            this.label3 = new System.Windows.Forms.Label();
            this.lblGradEdit = new System.Windows.Forms.Label();
            this.rbGraphGrad = new System.Windows.Forms.RadioButton();
            this.rbGraphSingle = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbAnchorMarkers = new System.Windows.Forms.ComboBox();
            this.lblAnchorMarkers = new System.Windows.Forms.Label();
            this.ckShowColorAxis = new System.Windows.Forms.CheckBox();
            this.ckAlwaysShowX = new System.Windows.Forms.CheckBox();
            this.ckSetLastKnownTime = new System.Windows.Forms.CheckBox();
            this.ckDisableYAxes = new System.Windows.Forms.CheckBox();
            this.ckShowVisibilityIcons = new System.Windows.Forms.CheckBox();
            this.cbMarkerGridVisibility = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.ckShowYAxes = new System.Windows.Forms.CheckBox();
            this.ckShowClose = new System.Windows.Forms.CheckBox();
            this.ckShowGridlines = new System.Windows.Forms.CheckBox();
            this.ckTextOverlap = new System.Windows.Forms.CheckBox();
            this.ckDigitalOnTop = new System.Windows.Forms.CheckBox();
            this.spTimerInterval = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.spMaxIdleTime = new System.Windows.Forms.NumericUpDown();
            this.ckShowSignalBars = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.ckShowToolbar = new System.Windows.Forms.CheckBox();
            this.cbOrientation = new qualelia.View.Utility.ImageCombo();
            this.label2 = new System.Windows.Forms.Label();
            this.ckSmooth = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.clMinorGrid = new qualelia.View.Utility.ButtonColorEdit();
            this.label15 = new System.Windows.Forms.Label();
            this.clGraphSingle = new qualelia.View.Utility.ButtonColorEdit();
            this.clBack = new qualelia.View.Utility.ButtonColorEdit();
            this.clAxis = new qualelia.View.Utility.ButtonColorEdit();
            this.clGrid = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal15 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal14 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal13 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal12 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal7 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal6 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal5 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal4 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal11 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal10 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal9 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal8 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal3 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal2 = new qualelia.View.Utility.ButtonColorEdit();
            this.btSignal1 = new qualelia.View.Utility.ButtonColorEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.btSignal0 = new qualelia.View.Utility.ButtonColorEdit();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lbFontTextDescr = new System.Windows.Forms.Label();
            this.lblFontText = new System.Windows.Forms.Label();
            this.lblFontLegend = new System.Windows.Forms.Label();
            this.lblFontAxis = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimerInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxIdleTime)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lblGradEdit
            // 
            resources.ApplyResources(this.lblGradEdit, "lblGradEdit");
            this.lblGradEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGradEdit.Name = "lblGradEdit";
            // 
            // rbGraphGrad
            // 
            resources.ApplyResources(this.rbGraphGrad, "rbGraphGrad");
            this.rbGraphGrad.Name = "rbGraphGrad";
            // 
            // rbGraphSingle
            // 
            resources.ApplyResources(this.rbGraphSingle, "rbGraphSingle");
            this.rbGraphSingle.Name = "rbGraphSingle";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.cbAnchorMarkers);
            this.groupBox1.Controls.Add(this.lblAnchorMarkers);
            this.groupBox1.Controls.Add(this.ckShowColorAxis);
            this.groupBox1.Controls.Add(this.ckAlwaysShowX);
            this.groupBox1.Controls.Add(this.ckSetLastKnownTime);
            this.groupBox1.Controls.Add(this.ckDisableYAxes);
            this.groupBox1.Controls.Add(this.ckShowVisibilityIcons);
            this.groupBox1.Controls.Add(this.cbMarkerGridVisibility);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.ckShowYAxes);
            this.groupBox1.Controls.Add(this.ckShowClose);
            this.groupBox1.Controls.Add(this.ckShowGridlines);
            this.groupBox1.Controls.Add(this.ckTextOverlap);
            this.groupBox1.Controls.Add(this.ckDigitalOnTop);
            this.groupBox1.Controls.Add(this.spTimerInterval);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.spMaxIdleTime);
            this.groupBox1.Controls.Add(this.ckShowSignalBars);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.ckShowToolbar);
            this.groupBox1.Controls.Add(this.cbOrientation);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.ckSmooth);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cbAnchorMarkers
            // 
            resources.ApplyResources(this.cbAnchorMarkers, "cbAnchorMarkers");
            this.cbAnchorMarkers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAnchorMarkers.FormattingEnabled = true;
            this.cbAnchorMarkers.Name = "cbAnchorMarkers";
            // 
            // lblAnchorMarkers
            // 
            resources.ApplyResources(this.lblAnchorMarkers, "lblAnchorMarkers");
            this.lblAnchorMarkers.Name = "lblAnchorMarkers";
            // 
            // ckShowColorAxis
            // 
            resources.ApplyResources(this.ckShowColorAxis, "ckShowColorAxis");
            this.ckShowColorAxis.Name = "ckShowColorAxis";
            // 
            // ckAlwaysShowX
            // 
            resources.ApplyResources(this.ckAlwaysShowX, "ckAlwaysShowX");
            this.ckAlwaysShowX.Name = "ckAlwaysShowX";
            // 
            // ckSetLastKnownTime
            // 
            resources.ApplyResources(this.ckSetLastKnownTime, "ckSetLastKnownTime");
            this.ckSetLastKnownTime.Name = "ckSetLastKnownTime";
            // 
            // ckDisableYAxes
            // 
            resources.ApplyResources(this.ckDisableYAxes, "ckDisableYAxes");
            this.ckDisableYAxes.Name = "ckDisableYAxes";
            // 
            // ckShowVisibilityIcons
            // 
            resources.ApplyResources(this.ckShowVisibilityIcons, "ckShowVisibilityIcons");
            this.ckShowVisibilityIcons.Name = "ckShowVisibilityIcons";
            // 
            // cbMarkerGridVisibility
            // 
            resources.ApplyResources(this.cbMarkerGridVisibility, "cbMarkerGridVisibility");
            this.cbMarkerGridVisibility.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMarkerGridVisibility.FormattingEnabled = true;
            this.cbMarkerGridVisibility.Name = "cbMarkerGridVisibility";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // ckShowYAxes
            // 
            resources.ApplyResources(this.ckShowYAxes, "ckShowYAxes");
            this.ckShowYAxes.Name = "ckShowYAxes";
            // 
            // ckShowClose
            // 
            resources.ApplyResources(this.ckShowClose, "ckShowClose");
            this.ckShowClose.Name = "ckShowClose";
            // 
            // ckShowGridlines
            // 
            resources.ApplyResources(this.ckShowGridlines, "ckShowGridlines");
            this.ckShowGridlines.Name = "ckShowGridlines";
            // 
            // ckTextOverlap
            // 
            resources.ApplyResources(this.ckTextOverlap, "ckTextOverlap");
            this.ckTextOverlap.Name = "ckTextOverlap";
            // 
            // ckDigitalOnTop
            // 
            resources.ApplyResources(this.ckDigitalOnTop, "ckDigitalOnTop");
            this.ckDigitalOnTop.Name = "ckDigitalOnTop";
            // 
            // spTimerInterval
            // 
            this.spTimerInterval.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            resources.ApplyResources(this.spTimerInterval, "spTimerInterval");
            this.spTimerInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spTimerInterval.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spTimerInterval.Name = "spTimerInterval";
            this.spTimerInterval.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // spMaxIdleTime
            // 
            resources.ApplyResources(this.spMaxIdleTime, "spMaxIdleTime");
            this.spMaxIdleTime.Maximum = new decimal(new int[] {
            6000,
            0,
            0,
            0});
            this.spMaxIdleTime.Name = "spMaxIdleTime";
            this.spMaxIdleTime.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            // 
            // ckShowSignalBars
            // 
            resources.ApplyResources(this.ckShowSignalBars, "ckShowSignalBars");
            this.ckShowSignalBars.Name = "ckShowSignalBars";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // ckShowToolbar
            // 
            resources.ApplyResources(this.ckShowToolbar, "ckShowToolbar");
            this.ckShowToolbar.Name = "ckShowToolbar";
            // 
            // cbOrientation
            // 
            resources.ApplyResources(this.cbOrientation, "cbOrientation");
            this.cbOrientation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOrientation.Name = "cbOrientation";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ckSmooth
            // 
            resources.ApplyResources(this.ckSmooth, "ckSmooth");
            this.ckSmooth.Name = "ckSmooth";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.clMinorGrid);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.clGraphSingle);
            this.groupBox2.Controls.Add(this.clBack);
            this.groupBox2.Controls.Add(this.clAxis);
            this.groupBox2.Controls.Add(this.clGrid);
            this.groupBox2.Controls.Add(this.lblGradEdit);
            this.groupBox2.Controls.Add(this.btSignal15);
            this.groupBox2.Controls.Add(this.btSignal14);
            this.groupBox2.Controls.Add(this.btSignal13);
            this.groupBox2.Controls.Add(this.btSignal12);
            this.groupBox2.Controls.Add(this.btSignal7);
            this.groupBox2.Controls.Add(this.btSignal6);
            this.groupBox2.Controls.Add(this.btSignal5);
            this.groupBox2.Controls.Add(this.btSignal4);
            this.groupBox2.Controls.Add(this.btSignal11);
            this.groupBox2.Controls.Add(this.btSignal10);
            this.groupBox2.Controls.Add(this.btSignal9);
            this.groupBox2.Controls.Add(this.btSignal8);
            this.groupBox2.Controls.Add(this.btSignal3);
            this.groupBox2.Controls.Add(this.btSignal2);
            this.groupBox2.Controls.Add(this.btSignal1);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.btSignal0);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.rbGraphSingle);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.rbGraphGrad);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // clMinorGrid
            // 
            resources.ApplyResources(this.clMinorGrid, "clMinorGrid");
            this.clMinorGrid.AllowTransparant = false;
            this.clMinorGrid.Name = "clMinorGrid";
            this.clMinorGrid.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // clGraphSingle
            // 
            resources.ApplyResources(this.clGraphSingle, "clGraphSingle");
            this.clGraphSingle.AllowTransparant = false;
            this.clGraphSingle.Name = "clGraphSingle";
            this.clGraphSingle.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clGraphSingle.Click += new System.EventHandler(this.clGraphSingle_Click);
            // 
            // clBack
            // 
            resources.ApplyResources(this.clBack, "clBack");
            this.clBack.AllowTransparant = false;
            this.clBack.Name = "clBack";
            this.clBack.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // clAxis
            // 
            resources.ApplyResources(this.clAxis, "clAxis");
            this.clAxis.AllowTransparant = false;
            this.clAxis.Name = "clAxis";
            this.clAxis.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // clGrid
            // 
            resources.ApplyResources(this.clGrid, "clGrid");
            this.clGrid.AllowTransparant = false;
            this.clGrid.Name = "clGrid";
            this.clGrid.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal15
            // 
            resources.ApplyResources(this.btSignal15, "btSignal15");
            this.btSignal15.AllowTransparant = false;
            this.btSignal15.Name = "btSignal15";
            this.btSignal15.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal14
            // 
            resources.ApplyResources(this.btSignal14, "btSignal14");
            this.btSignal14.AllowTransparant = false;
            this.btSignal14.Name = "btSignal14";
            this.btSignal14.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal13
            // 
            resources.ApplyResources(this.btSignal13, "btSignal13");
            this.btSignal13.AllowTransparant = false;
            this.btSignal13.Name = "btSignal13";
            this.btSignal13.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal12
            // 
            resources.ApplyResources(this.btSignal12, "btSignal12");
            this.btSignal12.AllowTransparant = false;
            this.btSignal12.Name = "btSignal12";
            this.btSignal12.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal7
            // 
            resources.ApplyResources(this.btSignal7, "btSignal7");
            this.btSignal7.AllowTransparant = false;
            this.btSignal7.Name = "btSignal7";
            this.btSignal7.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal6
            // 
            resources.ApplyResources(this.btSignal6, "btSignal6");
            this.btSignal6.AllowTransparant = false;
            this.btSignal6.Name = "btSignal6";
            this.btSignal6.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal5
            // 
            resources.ApplyResources(this.btSignal5, "btSignal5");
            this.btSignal5.AllowTransparant = false;
            this.btSignal5.Name = "btSignal5";
            this.btSignal5.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal4
            // 
            resources.ApplyResources(this.btSignal4, "btSignal4");
            this.btSignal4.AllowTransparant = false;
            this.btSignal4.Name = "btSignal4";
            this.btSignal4.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal11
            // 
            resources.ApplyResources(this.btSignal11, "btSignal11");
            this.btSignal11.AllowTransparant = false;
            this.btSignal11.Name = "btSignal11";
            this.btSignal11.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal10
            // 
            resources.ApplyResources(this.btSignal10, "btSignal10");
            this.btSignal10.AllowTransparant = false;
            this.btSignal10.Name = "btSignal10";
            this.btSignal10.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal9
            // 
            resources.ApplyResources(this.btSignal9, "btSignal9");
            this.btSignal9.AllowTransparant = false;
            this.btSignal9.Name = "btSignal9";
            this.btSignal9.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal8
            // 
            resources.ApplyResources(this.btSignal8, "btSignal8");
            this.btSignal8.AllowTransparant = false;
            this.btSignal8.Name = "btSignal8";
            this.btSignal8.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal3
            // 
            resources.ApplyResources(this.btSignal3, "btSignal3");
            this.btSignal3.AllowTransparant = false;
            this.btSignal3.Name = "btSignal3";
            this.btSignal3.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal2
            // 
            resources.ApplyResources(this.btSignal2, "btSignal2");
            this.btSignal2.AllowTransparant = false;
            this.btSignal2.Name = "btSignal2";
            this.btSignal2.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // btSignal1
            // 
            resources.ApplyResources(this.btSignal1, "btSignal1");
            this.btSignal1.AllowTransparant = false;
            this.btSignal1.Name = "btSignal1";
            this.btSignal1.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btSignal0
            // 
            resources.ApplyResources(this.btSignal0, "btSignal0");
            this.btSignal0.AllowTransparant = false;
            this.btSignal0.Name = "btSignal0";
            this.btSignal0.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.lbFontTextDescr);
            this.groupBox3.Controls.Add(this.lblFontText);
            this.groupBox3.Controls.Add(this.lblFontLegend);
            this.groupBox3.Controls.Add(this.lblFontAxis);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // lbFontTextDescr
            // 
            resources.ApplyResources(this.lbFontTextDescr, "lbFontTextDescr");
            this.lbFontTextDescr.Name = "lbFontTextDescr";
            // 
            // lblFontText
            // 
            resources.ApplyResources(this.lblFontText, "lblFontText");
            this.lblFontText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFontText.Name = "lblFontText";
            // 
            // lblFontLegend
            // 
            resources.ApplyResources(this.lblFontLegend, "lblFontLegend");
            this.lblFontLegend.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFontLegend.Name = "lblFontLegend";
            // 
            // lblFontAxis
            // 
            resources.ApplyResources(this.lblFontAxis, "lblFontAxis");
            this.lblFontAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFontAxis.Name = "lblFontAxis";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // GraphManPropertiesTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Name = "GraphManPropertiesTab";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spTimerInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spMaxIdleTime)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Editing the gradient implies gradient mode.
		/// </summary>
		private void gradEdit_ValueChanged(object sender, System.EventArgs e)
		{
			rbGraphGrad.Checked = true;
		}

		/// <summary>
		/// Clicking the single-color button switches to single-color mode.
		/// </summary>
		private void clGraphSingle_Click(object sender, System.EventArgs e)
		{
			rbGraphSingle.Checked = true;
		}

        #region IPreferencesNode Members

        /// <summary>
        /// When bPreferences is true the datasource is cast to PrefGraphMan; otherwise it is read
        /// as a GraphManager and its Config is used.
        /// </summary>
        public void LoadDatasource(object datasource, bool bPreferences)
        {
            this.bPreferences = bPreferences;
            if (bPreferences)
            {
                config = (PrefGraphMan)datasource;
            }
            else
            {
                GraphManager gm = datasource as GraphManager;
                config = gm.Config;
            }

            // Only HighQuality checks the box. Any other smoothing mode unchecks it, and saving
            // then writes HighSpeed.
            ckSmooth.Checked = config.DrawMode == SmoothingMode.HighQuality;
            ckShowToolbar.Checked = config.ShowToolbar;
            ckShowSignalBars.Checked = config.ShowSignalBars;
            ckShowClose.Checked = config.ShowGripper;
            ckShowGridlines.Checked = config.ShowGridLines;
            ckShowYAxes.Checked = config.ShowYAxis;
            ckShowColorAxis.Checked = config.ShowColorAxis;
            // The enum value is used as an index, so it relies on the item order set in the
            // constructor.
            cbMarkerGridVisibility.SelectedIndex = (int)config.MarkerGridVisibility;
            ckDigitalOnTop.Checked = config.ShowDigitalOnTop;
            cbOrientation.SelectedIndex = (int)config.LayoutType;
            // If both anchor flags are set, the X-axis flag wins and index 1 is shown.
            if (config.AttachMarkersToXAxis)
                cbAnchorMarkers.SelectedIndex = 1;
            else if (config.AnchorMarkersOnLeftRightPosition)
                cbAnchorMarkers.SelectedIndex = 2;
            else
                cbAnchorMarkers.SelectedIndex = 0;
            ckShowVisibilityIcons.Checked = config.ShowVisibleIcons;
            // NumericUpDown rejects a Value outside Minimum..Maximum. The stored update time must
            // therefore be 50 to 10000 ms, and the idle time 0 to 6000 s.
            spTimerInterval.Minimum = 50;
            ckTextOverlap.Checked = config.AllowTextOverlap;
            ckDisableYAxes.Checked = config.DisableYAxes;
            ckSetLastKnownTime.Checked = config.SetLastKnownTime;
            ckAlwaysShowX.Checked = config.AlwaysShowXAxis;

            // The value is truncated to whole seconds, so 90.7 s loads as 90.
            spMaxIdleTime.Value = (int)config.MaxIdleTime.TotalSeconds;
            spTimerInterval.Value = (int)config.UpdateTime.TotalMilliseconds;

            // Adjacent colors are compared. If every pair matches, the background is treated as a
            // single color; a blend with one color also counts as single.
            bool bColorsSame = true;
            for (int i = 1; i < config.BackColor.Colors.Length; i++)
                if (config.BackColor.Colors[i-1] != config.BackColor.Colors[i])
                {
                    bColorsSame = false; break;
                }
            // Colors[0] seeds the single-color button even in gradient mode, so switching to
            // single starts from the first gradient color. The blend must hold at least one color.
            clGraphSingle.SelectedColor = config.BackColor.Colors[0];
            gradEdit.Blend = config.BackColor;
            if (bColorsSame)
            {
                rbGraphSingle.Checked = true;
                rbGraphGrad.Checked = false;
            }
            else
            {
                rbGraphSingle.Checked = false;
                rbGraphGrad.Checked = true;
            }

            clBack.SelectedColor = config.BackgroundColor;
            clGrid.SelectedColor = config.GridColor;
            clMinorGrid.SelectedColor = config.MinorGridColor;
            clAxis.SelectedColor = config.AxisColor;
            // The loop runs over config.SignalColors, while clSignals holds sixteen buttons, so
            // the config may carry at most sixteen signal colors.
            for (int i = 0; i < config.SignalColors.Length; i++)
                 clSignals[i].SelectedColor = config.SignalColors[i];

            edFontAxis.Value = config.AxisFont;
            edFontLegend.Value = config.LegendFont;
            edFontText.Value = config.TextFont;            
        }

        /// <summary>
        /// Every value is written into the config loaded by LoadDatasource; calling this before a
        /// load leaves config unassigned.
        /// </summary>
        public void SaveDatasource(bool bApplyToPreferences)
        {
            config.DrawMode = (ckSmooth.Checked ? SmoothingMode.HighQuality : SmoothingMode.HighSpeed);
            config.ShowToolbar = ckShowToolbar.Checked;
            config.ShowDigitalOnTop = ckDigitalOnTop.Checked;
            config.LayoutType = (LayoutType)cbOrientation.SelectedIndex;
            // The spinner's decimal value is converted to whole seconds here and to whole
            // milliseconds for UpdateTime below.
            config.MaxIdleTime = TimeSpan.FromSeconds(Convert.ToInt32(spMaxIdleTime.Value));
            config.ShowSignalBars = ckShowSignalBars.Checked;
            config.UpdateTime = TimeSpan.FromMilliseconds(Convert.ToInt32(spTimerInterval.Value));
            config.ShowGripper = ckShowClose.Checked;
            config.ShowGridLines = ckShowGridlines.Checked;
            config.ShowYAxis = ckShowYAxes.Checked;
            config.ShowColorAxis = ckShowColorAxis.Checked;
            config.MarkerGridVisibility = (MarkerGridVisibility)cbMarkerGridVisibility.SelectedIndex; 
            // Index 0 clears both anchor flags; each other index sets exactly one of them.
            config.AttachMarkersToXAxis = (cbAnchorMarkers.SelectedIndex == 1);
            config.AnchorMarkersOnLeftRightPosition = (cbAnchorMarkers.SelectedIndex == 2);
            config.ShowVisibleIcons = ckShowVisibilityIcons.Checked;
            config.AllowTextOverlap = ckTextOverlap.Checked;
            config.DisableYAxes = ckDisableYAxes.Checked;
            config.SetLastKnownTime = ckSetLastKnownTime.Checked;
            config.AlwaysShowXAxis = ckAlwaysShowX.Checked;
            if (rbGraphSingle.Checked)
            {
                // Single-color mode is saved as a two-stop blend at positions 0 and 1 with the
                // same color. The equality scan in LoadDatasource reads this back as single.
                ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend(2);
                blend.Positions[0] = 0;
                blend.Positions[1] = 1;
                blend.Colors[0] = blend.Colors[1] = clGraphSingle.SelectedColor;
                config.BackColor = blend;
            }                       
            else
            {
                config.BackColor = gradEdit.Blend;                
            }
            config.BackgroundColor = clBack.SelectedColor;
            config.GridColor = clGrid.SelectedColor;
            config.MinorGridColor = clMinorGrid.SelectedColor;
            config.AxisColor = clAxis.SelectedColor;
            for (int i = 0; i < config.SignalColors.Length; i++)
                config.SignalColors[i] = clSignals[i].SelectedColor;

            config.AxisFont = (Font)edFontAxis.Value;
            config.LegendFont = (Font)edFontLegend.Value;
            config.TextFont = (Font)edFontText.Value;

            // The non-short-circuit & gives the same result as && on these bools. Preferences are
            // updated only when a live graph's config is edited and the caller asks for it.
            if (!bPreferences & bApplyToPreferences)
            {
                // HdMode with PlrMode goes to PlrHdGraphMan, and HdMode alone goes to HdGraphMan.
                // AnalyzerMode is looked at only when HdMode is off and PlrMode is on.
                if (config.HdMode)
                {
                    if (config.PlrMode)
                        Preferences.PlrHdGraphMan = config.Clone();
                    else
                        Preferences.HdGraphMan = config.Clone();
                }
                else
                {
                    if (config.PlrMode)
                    {
                        // A clone is stored, not config itself.
                        if (config.AnalyzerMode)
                            Preferences.PlrAnalyzerGraphMan = config.Clone();
                        else
                            Preferences.PlrGraphMan = config.Clone();
                    }
                    else
                        Preferences.GraphMan = config.Clone();
                }
            }
        }

        #endregion

        #region IPreferencesNode Members

        /// <summary>
        /// NodeName and NodeImage return the same static values that DisplayName and Image expose.
        /// </summary>
        public string NodeName
        {
            get { return DisplayName; }
        }

        public Image NodeImage
        {
            get { return Image; }
        }

        /// <summary>
        /// The tab itself is the control shown for this node.
        /// </summary>
        public Control PreferencesControl
        {
            get { return this; }
        }

        public List<IViewPreferencesNode> Nodes
        {
            get { return nodes; }
        }

        #endregion
	}	
}
