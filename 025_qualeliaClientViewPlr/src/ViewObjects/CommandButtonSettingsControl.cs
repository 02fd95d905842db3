/*
 * A WinForms settings panel that edits one CommandButtonSettings instance. LoadProperties copies
 * every setting into the controls, and SaveProperties writes the controls back into that same
 * instance. The constructor builds the designer layout, swaps placeholder text boxes for value
 * editors, wires handlers and sets the initial enabled states. The image picture box also holds
 * the chosen image and its file location between load and save. A set of Update and CheckedChanged
 * methods keeps the image, transparency, border and tooltip controls enabled consistently;
 * LoadProperties and the image buttons call them after changing state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.ViewObjects.CommandButton;
using qualelia.View.Utility;
using qualelia.View.Utility.HelpClasses;
using qualelia.View.Utility.UserStrings;
using qualelia.View.Utility.UserStrings.UI;

namespace qualelia.Client.View.Plr.ViewObjects
{
	/// <summary>
	/// CancelProperties and CloseProperties are empty, so the settings object changes only when
	/// SaveProperties runs.
	/// </summary>
	class CommandButtonSettingsControl : UserControl, IViewPropertyControl
	{
		private readonly IViewHost3 viewHost3;

		/// <summary>
		/// The instance passed to the constructor is edited in place by SaveProperties.
		/// </summary>
		private readonly CommandButton.CommandButtonSettings settings;
		/// <summary>
		/// True only when the constructor received null settings; SaveProperties then also calls
		/// SaveToRegistry.
		/// </summary>
		private readonly bool bPreferences;

		private readonly UserStringCombobox usText;
		private readonly UserStringCombobox usTooltip;
		/// <summary>
		/// The three generic editors take the place of tbTextAlign, tbFont and tbImageAlign;
		/// ReplaceWithGenericEditor disposes those text boxes.
		/// </summary>
		private readonly GenericValueEditor edTextAlign;
		private readonly GenericValueEditor edFont;
		private readonly GenericValueEditor edImageAlign;

		private ToolTip tooltip;
		private ToolTip showDesignModeBorderTooltip;

		private System.ComponentModel.IContainer components;
		private TextBox tbText;
		private System.Windows.Forms.Label label1;
		private GroupBox groupBox;
		private TextBox tbImageAlign;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private TextBox tbFont;
		private System.Windows.Forms.Label label3;
		private TextBox tbTextAlign;
		private System.Windows.Forms.Label label2;
		private PictureBox pbImage;
		private OpenFileDialog fdImage;
		private Button btClearImage;
		private Button btOpenImage;
		private System.Windows.Forms.Label path;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		private ButtonColorEdit btBorderColor;
		private ButtonColorEdit btBackground;
		private ButtonColorEdit btForeground;
		private CheckBox ckChangeBackground;
		private CheckBox ckTransparent;
		private ComboBox cbSizeMode;
		private NumericUpDown udBorderSize;
		private CheckBox ckShowFrame;
		private CheckBox ckChangeCursor;
		private System.Windows.Forms.Label label21;
		private CheckBox ckShowBorderInDesignMode;
		private GroupBox groupBox1;
		private GroupBox groupBox3;
		private NumericUpDown udChangeBackground;
		private NumericUpDown udShowFrameBorderSize;
		private ButtonColorEdit udShowFrameBorderColor;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label19;
		private CheckBox ckSaveInLayout;
		private TextBox tbTooltip;
		private CheckBox ckShowTooltip;
		private CheckBox ckAutoUpdateBackground;

		/// <summary>
		/// Overloaded constructor for showing Preferences tab
		/// </summary>
		public CommandButtonSettingsControl(IViewHost3 viewHost3)
			: this(null, null, viewHost3)
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public CommandButtonSettingsControl(CommandButtonSettings settings, object shortcutTag, IViewHost3 viewHost3)
		{
			InitializeComponent();

			// A null argument switches to preferences mode, which edits a freshly constructed
			// default settings object.
			if (settings == null)
			{
				settings = new CommandButtonSettings();
				this.bPreferences = true;
			}

			// viewHost3 must be assigned before the replacements below, because
			// ReplaceWithUserStringEditor passes it to each new combobox.
			this.viewHost3 = viewHost3;
			this.settings = settings;

			this.usText = ReplaceWithUserStringEditor(this.tbText);
			this.usTooltip = ReplaceWithUserStringEditor(this.tbTooltip);
			this.edTextAlign = ReplaceWithGenericEditor(tbTextAlign, typeof(ContentAlignment));
			this.edFont = ReplaceWithGenericEditor(tbFont, typeof(Font));
			this.edImageAlign = ReplaceWithGenericEditor(tbImageAlign, typeof(ContentAlignment));

			this.fdImage.Multiselect = false;
			this.fdImage.Filter = Properties.Resources.ImageFileFilter;

			this.btBackground.MouseDown += BtBackgroundOnMouseDown;
			this.cbSizeMode.SelectedIndexChanged += CbSizeMode_SelectedIndexChanged;
			// With the designer's initial border size of 1, this leaves ckShowBorderInDesignMode
			// disabled until a size of 0 is chosen.
			udBorderSize_ValueChanged(this, EventArgs.Empty); // fill in control

			udBorderSize.Enter += OnNumericUpDownEnter;
			udChangeBackground.Enter += OnNumericUpDownEnter;
			udShowFrameBorderSize.Enter += OnNumericUpDownEnter;

			InitTooltips();
			// The picture box is still empty here, so size mode, image alignment and
			// save-in-layout start out disabled.
			UpdateImageControls();
		}

		/// <summary>
		/// Both tooltips use the same timing: they appear after 100 ms and stay for 5 seconds. They
		/// are not added to components, so Dispose frees them itself.
		/// </summary>
		private void InitTooltips()
		{
			this.tooltip = new ToolTip();
			this.tooltip.AutoPopDelay = 5000;
			this.tooltip.InitialDelay = 100;
			this.tooltip.ReshowDelay = 500;
			this.tooltip.ShowAlways = true;
			this.tooltip.SetToolTip(ckAutoUpdateBackground, Resources.AutoUpdate_Tooltip);

			this.showDesignModeBorderTooltip = new ToolTip();
			this.showDesignModeBorderTooltip.AutoPopDelay = 5000;
			this.showDesignModeBorderTooltip.InitialDelay = 100;
			this.showDesignModeBorderTooltip.ReshowDelay = 500;
			this.showDesignModeBorderTooltip.ShowAlways = true;
			this.showDesignModeBorderTooltip.SetToolTip(ckShowBorderInDesignMode, Resources.ShowDesignModeBorder_Tooltip);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.tooltip?.Dispose();
				this.tooltip = null;

				this.showDesignModeBorderTooltip?.Dispose();
				this.showDesignModeBorderTooltip = null;

				this.components?.Dispose();
			}
			base.Dispose(disposing);
		}

		private UserStringCombobox ReplaceWithUserStringEditor(Control control)
		{
			return ReplaceUtil.ReplaceControl(control, new UserStringCombobox(viewHost3));
		}

		/// <summary>
		/// The new editor takes the placeholder's location, size, anchor and tab index, so it fills
		/// the same slot. The placeholder must already have a parent, or the Controls.Add call
		/// fails on null.
		/// </summary>
		private GenericValueEditor ReplaceWithGenericEditor(Control control, Type editType)
		{
			GenericValueEditor result = new GenericValueEditor(editType);
			result.Location = control.Location;
			result.Size = control.Size;
			result.Anchor = control.Anchor;
			result.TabIndex = control.TabIndex;

			control.Parent.Controls.Add(result);
			control.Parent = null;
			control.Dispose();

			return result;
		}


		#region IViewPropertyControl Members

		/// <summary>
		/// The CheckedChanged handlers are called explicitly at the end, because assigning a
		/// Checked value equal to the current one raises no event.
		/// </summary>
		public void LoadProperties()
		{
			usText.UserString = new UserString(settings.Text);

			edTextAlign.Value = settings.TextAlign;
			edFont.Value = settings.Font;

			if (settings.Image != null)
			{
				// A new Bitmap is built so the picture box holds its own copy rather than the
				// settings image.
				this.pbImage.Image = new Bitmap(settings.Image);
			}
			else
			{
				this.pbImage.Image = null;
			}

			// A file location is kept only for images not saved in the layout. For example, an
			// image with SaveInLayout true gets an empty location, and SaveProperties then writes
			// that empty location to ImagePath.
			if (settings.Image != null && !settings.SaveInLayout)
			{
				this.pbImage.ImageLocation = settings.ImagePath;
			}
			else
			{
				this.pbImage.ImageLocation = string.Empty;
			}

			// This runs before cbSizeMode gets its index. When an image is present, the index
			// assignment below re-runs UpdateImageAlignment through
			// CbSizeMode_SelectedIndexChanged.
			UpdateImageControls();

			this.path.Text = settings.ImagePath;
			edImageAlign.Value = settings.ImageAlign;

			// The enum value is used directly as the combobox index, so the four item strings must
			// stay in SizeMode's order.
			this.cbSizeMode.SelectedIndex = (int)settings.SizeMode;
			this.btForeground.SelectedColor = settings.ForeColor;
			this.btBackground.SelectedColor = settings.BackColor;
			this.ckTransparent.Checked = settings.UseTransparentBackground;
			this.ckAutoUpdateBackground.Checked = settings.UseAutoUpdateBackground;
			ckShowBorderInDesignMode.Checked = settings.ShowBorderInDesignMode;
			// NumericUpDown rejects values outside its Minimum..Maximum range (the designer sets
			// Maximum to 50). The assignment also raises ValueChanged, which updates
			// ckShowBorderInDesignMode.
			this.udBorderSize.Value = settings.BorderSize;
			this.btBorderColor.SelectedColor = settings.BorderColor;
			this.ckChangeBackground.Checked = settings.MouseOverChangeBackground;
			this.ckChangeCursor.Checked = settings.MouseOverChangeCursor;
			this.ckShowFrame.Checked = settings.MouseOverShowFrame;
			this.udChangeBackground.Value = settings.ChangeBackgroundBrightness;
			this.udShowFrameBorderSize.Value = settings.ShowFrameBorderSize;
			this.udShowFrameBorderColor.SelectedColor = settings.ShowFrameBorderColor;
			this.ckSaveInLayout.Checked = settings.SaveInLayout;
			this.ckShowTooltip.Checked = settings.ShowTooltip;
			this.usTooltip.UserString = new UserString(settings.Tooltip);

			// The transparency handler may replace the background color set above: it forces
			// Transparent when checked and otherwise restores it from settings or the profile.
			ckTransparent_CheckedChanged(this, EventArgs.Empty);
			ckChangeBackground_CheckedChanged(this, EventArgs.Empty);
			ckShowFrame_CheckedChanged(this, EventArgs.Empty);
			ckShowTooltip_CheckedChanged(this, EventArgs.Empty);
		}

		private void UpdateImageControls()
		{
			UpdateSizeMode();
			UpdateImageAlignment();
			UpdateBackupImageSetting();
			UpdatePictureBoxLayout();
		}

		private void UpdateSizeMode()
		{
			if (ButtonImageAvailable())
			{
				this.cbSizeMode.Enabled = true;
				return;
			}
			
			this.cbSizeMode.Enabled = false;
		}

		/// <summary>
		/// An image counts as present if a bitmap is loaded or a non-empty file location is set.
		/// </summary>
		private bool ButtonImageAvailable()
		{
			return (pbImage.Image != null || (pbImage.ImageLocation != null && !pbImage.ImageLocation.Equals(string.Empty)));
		}

		private void UpdateImageAlignment()
		{
			// Image alignment is editable only when an image is present and the size mode is None.
			var sizeMode = (SizeMode)this.cbSizeMode.SelectedIndex;
			if (ButtonImageAvailable())
			{
				if (sizeMode == SizeMode.None)
				{
					this.tbImageAlign.Enabled = true;
					this.edImageAlign.Enabled = true;
					return;
				}
			}
			this.tbImageAlign.Enabled = false;
			this.edImageAlign.Enabled = false;
		}

		private void UpdateBackupImageSetting()
		{
			if (ButtonImageAvailable())
			{
				ckSaveInLayout.Enabled = true;
				return;
			}

			ckSaveInLayout.Enabled = false;
		}

		/// <summary>
		/// Only height is compared. For example, a 64-pixel-high image in a 48-pixel-high box is
		/// zoomed, while a 32-pixel-high one is centered.
		/// </summary>
		private void UpdatePictureBoxLayout()
		{
			if (pbImage.Image == null)
			{
				return;
			}
			if (pbImage.Image.Height > pbImage.Height)
			{
				pbImage.SizeMode = PictureBoxSizeMode.Zoom;
			}
			else
			{
				pbImage.SizeMode = PictureBoxSizeMode.CenterImage;
			}
		}

		public void SaveProperties()
		{
			settings.Text = this.usText.UserString;

			settings.TextAlign = (ContentAlignment)edTextAlign.Value;
			settings.Font = (Font)edFont.Value;

			// The path comes from ImageLocation, not from the path label.
			settings.ImagePath = this.pbImage.ImageLocation;
			settings.ImageAlign = (ContentAlignment)edImageAlign.Value;
			if (this.pbImage.Image != null)
			{
				// The bitmap is copied so the settings object does not share the picture box's
				// image.
				settings.Image = new Bitmap(pbImage.Image);
			}
			else
			{
				settings.Image = null;
			}

			settings.SizeMode = (SizeMode)cbSizeMode.SelectedIndex;
			settings.ForeColor = btForeground.SelectedColor;
			settings.BackColor = btBackground.SelectedColor;
			settings.UseTransparentBackground = this.ckTransparent.Checked;
			settings.UseAutoUpdateBackground = this.ckAutoUpdateBackground.Checked;
			settings.ShowBorderInDesignMode = ckShowBorderInDesignMode.Checked;
			settings.BorderSize = (int)udBorderSize.Value;
			settings.BorderColor = btBorderColor.SelectedColor;
			settings.MouseOverChangeBackground = ckChangeBackground.Checked;
			settings.MouseOverChangeCursor = ckChangeCursor.Checked;
			settings.MouseOverShowFrame = ckShowFrame.Checked;
			settings.ChangeBackgroundBrightness = (int)udChangeBackground.Value;
			settings.ShowFrameBorderSize = (int)udShowFrameBorderSize.Value;
			settings.ShowFrameBorderColor = udShowFrameBorderColor.SelectedColor;
			settings.SaveInLayout = ckSaveInLayout.Checked;
			settings.ShowTooltip = ckShowTooltip.Checked;
			settings.Tooltip = usTooltip.UserString;
			if (bPreferences)
				settings.SaveToRegistry();
		}

		public void CancelProperties()
		{
		}

		public void CloseProperties()
		{
		}

		#endregion IViewPropertyControl Members

		/// <summary>
		/// Selecting the whole text on entry lets typed digits replace the value instead of being
		/// inserted into it.
		/// </summary>
		private void OnNumericUpDownEnter(Object sender, EventArgs e)
		{
			NumericUpDown nud = sender as NumericUpDown;
			if (nud != null)
			{
				nud.Select();
				nud.Select(0, nud.Text.Length);
			}
		}

		/// <summary>
		/// Without a loaded bitmap the index change does nothing here, and alignment stays as last
		/// computed.
		/// </summary>
		private void CbSizeMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (pbImage.Image == null)
			{
				return;
			}
			pbImage.Refresh();
			UpdateImageAlignment();
		}

		private void ckChangeBackground_CheckedChanged(object sender, EventArgs e)
		{
			udChangeBackground.Enabled = this.ckChangeBackground.Checked;
		}

		private void ckShowFrame_CheckedChanged(object sender, EventArgs e)
		{
			udShowFrameBorderSize.Enabled = this.ckShowFrame.Checked;
			udShowFrameBorderColor.Enabled = this.ckShowFrame.Checked;
		}

		private void ckShowTooltip_CheckedChanged(object sender, EventArgs e)
		{
			usTooltip.Enabled = this.ckShowTooltip.Checked;
		}

		/// <summary>
		/// ckTransparent_CheckedChanged also sets this checkbox's Enabled state, so whichever
		/// handler runs last decides it.
		/// </summary>
		private void udBorderSize_ValueChanged(object sender, EventArgs e)
		{
			if (udBorderSize.Value == 0)
			{
				ckShowBorderInDesignMode.Enabled = true;
				
			}
			else
			{
				ckShowBorderInDesignMode.Enabled = false;
			}
		}

		/// <summary>
		/// A right click on a non-transparent color checks ckTransparent, whose handler then sets
		/// the color to Transparent. A left click on a transparent color unchecks it, and the
		/// handler restores a saved color.
		/// </summary>
		private void BtBackgroundOnMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) // allow right click to make backcolor transparent
			{
				if (btBackground.SelectedColor.ToArgb() != Color.Transparent.ToArgb())
				{
					ckTransparent.Checked = true;
					ckShowFrame.Visible = true;
				}
			}
			if (e.Button == MouseButtons.Left) // allow left click to undo transparent
			{
				if (btBackground.SelectedColor.ToArgb() == Color.Transparent.ToArgb())
				{
					ckTransparent.Checked = false;
					ckShowFrame.Visible = false;
				}
			}
		}

		/// <summary>
		/// Shared by clicking the picture box and the open button. If loading the chosen file
		/// throws, the previous image and location are restored and an error box is shown.
		/// </summary>
		private void pbImage_Click(object sender, EventArgs e)
		{
			if (this.pbImage.ImageLocation != null)
			{
				this.fdImage.FileName = this.pbImage.ImageLocation;
			}

			if (this.fdImage.ShowDialog() == DialogResult.OK)
			{
				Image oldImage = this.pbImage.Image;
				string oldLocation = this.pbImage.ImageLocation;

				try
				{
					this.pbImage.ImageLocation = this.fdImage.FileName;
					this.pbImage.Load();
				}
				catch (Exception)
				{
					this.pbImage.Image = oldImage;
					this.pbImage.ImageLocation = oldLocation;
					MessageBox.Show(this, string.Format(Resources.InvalidPictureMessage, this.fdImage.FileName),
					                Resources.InvalidPicture, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				} 

				// A newly loaded image sets the border size to 0, which enables
				// ckShowBorderInDesignMode through ValueChanged. It also turns on saving the image
				// in the layout.
				udBorderSize.Value = 0;
				path.Text = this.fdImage.FileName;
				ckSaveInLayout.Checked = true;
				UpdateImageControls();
			}
		}

		/// <summary>
		/// Clearing both the bitmap and the location makes ButtonImageAvailable false, so the
		/// refresh below disables the image-dependent controls.
		/// </summary>
		private void btClearImage_Click(object sender, EventArgs e)
		{
			pbImage.Image = null;
			pbImage.ImageLocation = string.Empty;
			path.Text = string.Empty;
			UpdateImageControls();
		}

		/// <summary>
		/// Checking forces the background to Transparent. Unchecking restores settings.BackColor,
		/// or, when that is itself transparent, the CommandButton BackColor profile color with
		/// Control.DefaultBackColor passed as the default.
		/// </summary>
		private void ckTransparent_CheckedChanged(object sender, EventArgs e)
		{
			if (ckTransparent.Checked)
			{
				btBackground.SelectedColor = Color.Transparent;
				ckAutoUpdateBackground.Enabled = true;
				ckShowBorderInDesignMode.Enabled = true;
			}
			else
			{
				ckAutoUpdateBackground.Enabled = false;
				ckShowBorderInDesignMode.Enabled = false;
				if (settings.BackColor.ToArgb() == Color.Transparent.ToArgb())
				{
					this.btBackground.SelectedColor = PlrViewPlugin.Profiler.ReadProfileColor("CommandButton","BackColor",Control.DefaultBackColor);
				}
				else
				{
					this.btBackground.SelectedColor = settings.BackColor;
				}
			}
			UpdateSizeMode();
		}

		/// <summary>
		/// Text, positions and sizes come from the control's resource file through ApplyResources;
		/// the code here sets only names, limits, default values and event wiring.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandButtonSettingsControl));
			this.tbText = new TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox = new GroupBox();
			this.ckAutoUpdateBackground = new CheckBox();
			this.ckShowBorderInDesignMode = new CheckBox();
			this.udBorderSize = new NumericUpDown();
			this.ckTransparent = new CheckBox();
			this.btBorderColor = new ButtonColorEdit();
			this.btBackground = new ButtonColorEdit();
			this.btForeground = new ButtonColorEdit();
			this.label18 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbTextAlign = new TextBox();
			this.tbFont = new TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.path = new System.Windows.Forms.Label();
			this.ckShowFrame = new CheckBox();
			this.ckChangeCursor = new CheckBox();
			this.cbSizeMode = new ComboBox();
			this.ckChangeBackground = new CheckBox();
			this.label21 = new System.Windows.Forms.Label();
			this.btOpenImage = new Button();
			this.btClearImage = new Button();
			this.pbImage = new PictureBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbImageAlign = new TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.fdImage = new OpenFileDialog();
			this.groupBox1 = new GroupBox();
			this.ckSaveInLayout = new CheckBox();
			this.groupBox3 = new GroupBox();
			this.tbTooltip = new TextBox();
			this.ckShowTooltip = new CheckBox();
			this.udShowFrameBorderSize = new NumericUpDown();
			this.udShowFrameBorderColor = new ButtonColorEdit();
			this.label6 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.udChangeBackground = new NumericUpDown();
			this.groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udBorderSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udShowFrameBorderSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udChangeBackground)).BeginInit();
			this.SuspendLayout();
			// 
			// tbText
			// 
			resources.ApplyResources(this.tbText, "tbText");
			this.tbText.Name = "tbText";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBox
			// 
			resources.ApplyResources(this.groupBox, "groupBox");
			this.groupBox.Controls.Add(this.ckAutoUpdateBackground);
			this.groupBox.Controls.Add(this.ckShowBorderInDesignMode);
			this.groupBox.Controls.Add(this.udBorderSize);
			this.groupBox.Controls.Add(this.ckTransparent);
			this.groupBox.Controls.Add(this.btBorderColor);
			this.groupBox.Controls.Add(this.btBackground);
			this.groupBox.Controls.Add(this.btForeground);
			this.groupBox.Controls.Add(this.label18);
			this.groupBox.Controls.Add(this.label17);
			this.groupBox.Controls.Add(this.label16);
			this.groupBox.Controls.Add(this.label15);
			this.groupBox.Controls.Add(this.tbText);
			this.groupBox.Controls.Add(this.label1);
			this.groupBox.Controls.Add(this.label2);
			this.groupBox.Controls.Add(this.tbTextAlign);
			this.groupBox.Controls.Add(this.tbFont);
			this.groupBox.Controls.Add(this.label3);
			this.groupBox.Name = "groupBox";
			this.groupBox.TabStop = false;
			// 
			// ckAutoUpdateBackground
			// 
			resources.ApplyResources(this.ckAutoUpdateBackground, "ckAutoUpdateBackground");
			this.ckAutoUpdateBackground.Name = "ckAutoUpdateBackground";
			this.ckAutoUpdateBackground.UseVisualStyleBackColor = true;
			// 
			// ckShowBorderInDesignMode
			// 
			resources.ApplyResources(this.ckShowBorderInDesignMode, "ckShowBorderInDesignMode");
			this.ckShowBorderInDesignMode.Checked = true;
			this.ckShowBorderInDesignMode.CheckState = CheckState.Checked;
			this.ckShowBorderInDesignMode.Name = "ckShowBorderInDesignMode";
			this.ckShowBorderInDesignMode.UseVisualStyleBackColor = true;
			// 
			// udBorderSize
			// 
			resources.ApplyResources(this.udBorderSize, "udBorderSize");
			this.udBorderSize.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.udBorderSize.Name = "udBorderSize";
			this.udBorderSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.udBorderSize.ValueChanged += new EventHandler(this.udBorderSize_ValueChanged);
			// 
			// ckTransparent
			// 
			resources.ApplyResources(this.ckTransparent, "ckTransparent");
			this.ckTransparent.Name = "ckTransparent";
			this.ckTransparent.UseVisualStyleBackColor = true;
			this.ckTransparent.CheckedChanged += new EventHandler(this.ckTransparent_CheckedChanged);
			// 
			// btBorderColor
			// 
			this.btBorderColor.AllowTransparant = false;
			resources.ApplyResources(this.btBorderColor, "btBorderColor");
			this.btBorderColor.Name = "btBorderColor";
			this.btBorderColor.SelectedColor = Color.FromArgb(255, 255, 255);
			this.btBorderColor.UseVisualStyleBackColor = true;
			// 
			// btBackground
			// 
			this.btBackground.AllowTransparant = true;
			resources.ApplyResources(this.btBackground, "btBackground");
			this.btBackground.Name = "btBackground";
			this.btBackground.SelectedColor = Color.FromArgb(255, 255, 255);
			this.btBackground.UseVisualStyleBackColor = true;
			// 
			// btForeground
			// 
			this.btForeground.AllowTransparant = false;
			resources.ApplyResources(this.btForeground, "btForeground");
			this.btForeground.Name = "btForeground";
			this.btForeground.SelectedColor = Color.FromArgb(255, 255, 255);
			this.btForeground.UseVisualStyleBackColor = true;
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbTextAlign
			// 
			resources.ApplyResources(this.tbTextAlign, "tbTextAlign");
			this.tbTextAlign.Name = "tbTextAlign";
			// 
			// tbFont
			// 
			resources.ApplyResources(this.tbFont, "tbFont");
			this.tbFont.Name = "tbFont";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// path
			// 
			resources.ApplyResources(this.path, "path");
			this.path.Name = "path";
			// 
			// ckShowFrame
			// 
			resources.ApplyResources(this.ckShowFrame, "ckShowFrame");
			this.ckShowFrame.Name = "ckShowFrame";
			this.ckShowFrame.UseVisualStyleBackColor = true;
			this.ckShowFrame.CheckedChanged += new EventHandler(this.ckShowFrame_CheckedChanged);
			// 
			// ckChangeCursor
			// 
			resources.ApplyResources(this.ckChangeCursor, "ckChangeCursor");
			this.ckChangeCursor.Name = "ckChangeCursor";
			this.ckChangeCursor.UseVisualStyleBackColor = true;
			// 
			// cbSizeMode
			// 
			resources.ApplyResources(this.cbSizeMode, "cbSizeMode");
			this.cbSizeMode.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbSizeMode.FormattingEnabled = true;
			this.cbSizeMode.Items.AddRange(new object[] {
				resources.GetString("cbSizeMode.Items"),
				resources.GetString("cbSizeMode.Items1"),
				resources.GetString("cbSizeMode.Items2"),
				resources.GetString("cbSizeMode.Items3")});
			this.cbSizeMode.Name = "cbSizeMode";
			// 
			// ckChangeBackground
			// 
			resources.ApplyResources(this.ckChangeBackground, "ckChangeBackground");
			this.ckChangeBackground.Name = "ckChangeBackground";
			this.ckChangeBackground.UseVisualStyleBackColor = true;
			this.ckChangeBackground.CheckedChanged += new EventHandler(this.ckChangeBackground_CheckedChanged);
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// btOpenImage
			// 
			this.btOpenImage.Image = Resources.FileOpen;
			resources.ApplyResources(this.btOpenImage, "btOpenImage");
			this.btOpenImage.Name = "btOpenImage";
			this.btOpenImage.UseVisualStyleBackColor = true;
			this.btOpenImage.Click += new EventHandler(this.pbImage_Click);
			// 
			// btClearImage
			// 
			this.btClearImage.Image = Resources.Delete;
			resources.ApplyResources(this.btClearImage, "btClearImage");
			this.btClearImage.Name = "btClearImage";
			this.btClearImage.UseVisualStyleBackColor = true;
			this.btClearImage.Click += new EventHandler(this.btClearImage_Click);
			// 
			// pbImage
			// 
			this.pbImage.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(this.pbImage, "pbImage");
			this.pbImage.Name = "pbImage";
			this.pbImage.TabStop = false;
			this.pbImage.Click += new EventHandler(this.pbImage_Click);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// tbImageAlign
			// 
			resources.ApplyResources(this.tbImageAlign, "tbImageAlign");
			this.tbImageAlign.Name = "tbImageAlign";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.ckSaveInLayout);
			this.groupBox1.Controls.Add(this.pbImage);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.tbImageAlign);
			this.groupBox1.Controls.Add(this.label21);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.cbSizeMode);
			this.groupBox1.Controls.Add(this.btClearImage);
			this.groupBox1.Controls.Add(this.btOpenImage);
			this.groupBox1.Controls.Add(this.path);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// ckSaveInLayout
			// 
			resources.ApplyResources(this.ckSaveInLayout, "ckSaveInLayout");
			this.ckSaveInLayout.Name = "ckSaveInLayout";
			this.ckSaveInLayout.UseVisualStyleBackColor = true;
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.tbTooltip);
			this.groupBox3.Controls.Add(this.ckShowTooltip);
			this.groupBox3.Controls.Add(this.udShowFrameBorderSize);
			this.groupBox3.Controls.Add(this.udShowFrameBorderColor);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.label19);
			this.groupBox3.Controls.Add(this.udChangeBackground);
			this.groupBox3.Controls.Add(this.ckChangeCursor);
			this.groupBox3.Controls.Add(this.ckShowFrame);
			this.groupBox3.Controls.Add(this.ckChangeBackground);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// tbTooltip
			// 
			resources.ApplyResources(this.tbTooltip, "tbTooltip");
			this.tbTooltip.Name = "tbTooltip";
			// 
			// ckShowTooltip
			// 
			resources.ApplyResources(this.ckShowTooltip, "ckShowTooltip");
			this.ckShowTooltip.Name = "ckShowTooltip";
			this.ckShowTooltip.UseVisualStyleBackColor = true;
			this.ckShowTooltip.CheckedChanged += new EventHandler(this.ckShowTooltip_CheckedChanged);
			// 
			// udShowFrameBorderSize
			// 
			resources.ApplyResources(this.udShowFrameBorderSize, "udShowFrameBorderSize");
			this.udShowFrameBorderSize.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.udShowFrameBorderSize.Name = "udShowFrameBorderSize";
			this.udShowFrameBorderSize.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// udShowFrameBorderColor
			// 
			this.udShowFrameBorderColor.AllowTransparant = false;
			resources.ApplyResources(this.udShowFrameBorderColor, "udShowFrameBorderColor");
			this.udShowFrameBorderColor.Name = "udShowFrameBorderColor";
			this.udShowFrameBorderColor.SelectedColor = Color.FromArgb(255, 255, 255);
			this.udShowFrameBorderColor.UseVisualStyleBackColor = true;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// udChangeBackground
			// 
			this.udChangeBackground.Increment = new decimal(new int[] { 5, 0, 0, 0 });
			resources.ApplyResources(this.udChangeBackground, "udChangeBackground");
			this.udChangeBackground.Name = "udChangeBackground";
			this.udChangeBackground.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// CommandButtonSettingsControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Control;
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox);
			this.Name = "CommandButtonSettingsControl";
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udBorderSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udShowFrameBorderSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udChangeBackground)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
