/*
 * Lets the user edit the fixed-size display settings in a modal dialog that works on the caller's
 * FixedSizeSettings object directly. The constructor copies the settings into the controls. The OK
 * handler writes them back and sets DialogResult.OK, while Cancel returns without touching the
 * object. FixedSizeSettings holds a width, a height and four display flags; by default the size is
 * the primary screen's size and every flag is true. Load reads these from a FixedSizeSettings
 * child element, falling back to the same defaults, and Save writes that element back out, so the
 * two methods round-trip.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using qualelia.View.Utility;

namespace qualelia.FixedSizeAX
{
    public class ConfigureDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// The caller's object, not a copy, so changes made in btOk_Click are visible to the caller
        /// once the dialog returns.
        /// </summary>
        private FixedSizeSettings settings;

        private System.ComponentModel.IContainer components = null;

        public ConfigureDialog(FixedSizeSettings settings_in)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            settings = settings_in;

            // Both up-downs allow only 50 to 10000, and NumericUpDown.Value throws
            // ArgumentOutOfRangeException outside that range. A stored width of 20000 would
            // therefore make the constructor throw.
            udWidth.Value = settings_in.width;
            udHeight.Value = settings_in.height;
            this.ckHideTabs.Checked = settings_in.hideTabs;
            this.ckHideTabBorders.Checked = settings_in.hideTabBorders;
            this.ckHideScrollbars.Checked = settings_in.hideScrollbars;
            this.ckMoveable.Checked = settings_in.moveable;

            udWidth.Enter += new EventHandler(RippleNumericUpDown_Enter);
            udHeight.Enter += new EventHandler(RippleNumericUpDown_Enter);

            udWidth.Focus();
            
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // store value to member data
            settings.width = (int)udWidth.Value;
            settings.height = (int)udHeight.Value;
            settings.hideTabs = this.ckHideTabs.Checked;
            settings.hideTabBorders = this.ckHideTabBorders.Checked;
            settings.hideScrollbars = this.ckHideScrollbars.Checked;
            settings.moveable = this.ckMoveable.Checked;

            // btOk has no DialogResult in the designer code, unlike btCancel, so this assignment
            // is what closes the modal dialog with OK.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// When either up-down gets focus, its whole text is selected so that typing replaces the
        /// value instead of adding to it.
        /// </summary>
        private void RippleNumericUpDown_Enter(object sender, EventArgs e)
        {
            NumericUpDown upDown = sender as NumericUpDown;
            if (upDown != null)
            {
                upDown.Select();
                // The range 0 to Text.Length covers all the digits, for example 0 to 4 for "1024".
                upDown.Select(0, upDown.Text.Length);
            }
        }

        /// <summary>
        /// Disposes the container of designer components; the child controls are disposed by the
        /// base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
 
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureDialog));
            this.btCancel = new System.Windows.Forms.Button();
            this.btOk = new System.Windows.Forms.Button();
            this.udWidth = new System.Windows.Forms.NumericUpDown();
            this.udHeight = new System.Windows.Forms.NumericUpDown();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.ckHideTabs = new System.Windows.Forms.CheckBox();
            this.ckHideTabBorders = new System.Windows.Forms.CheckBox();
            this.ckHideScrollbars = new System.Windows.Forms.CheckBox();
            this.ckMoveable = new System.Windows.Forms.CheckBox();
            this.lblOnlyQPanel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.udWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // udWidth
            // 
            resources.ApplyResources(this.udWidth, "udWidth");
            this.udWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.udWidth.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.udWidth.Name = "udWidth";
            this.udWidth.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // udHeight
            // 
            resources.ApplyResources(this.udHeight, "udHeight");
            this.udHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.udHeight.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.udHeight.Name = "udHeight";
            this.udHeight.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // lblWidth
            // 
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // lblHeight
            // 
            resources.ApplyResources(this.lblHeight, "lblHeight");
            this.lblHeight.Name = "lblHeight";
            // 
            // ckHideTabs
            // 
            resources.ApplyResources(this.ckHideTabs, "ckHideTabs");
            this.ckHideTabs.Name = "ckHideTabs";
            this.ckHideTabs.UseVisualStyleBackColor = true;
            // 
            // ckHideTabBorders
            // 
            resources.ApplyResources(this.ckHideTabBorders, "ckHideTabBorders");
            this.ckHideTabBorders.Name = "ckHideTabBorders";
            this.ckHideTabBorders.UseVisualStyleBackColor = true;
            // 
            // ckHideScrollbars
            // 
            resources.ApplyResources(this.ckHideScrollbars, "ckHideScrollbars");
            this.ckHideScrollbars.Name = "ckHideScrollbars";
            this.ckHideScrollbars.UseVisualStyleBackColor = true;
            // 
            // ckMoveable
            // 
            resources.ApplyResources(this.ckMoveable, "ckMoveable");
            this.ckMoveable.Name = "ckMoveable";
            this.ckMoveable.UseVisualStyleBackColor = true;
            // 
            // lblOnlyQPanel
            // 
            resources.ApplyResources(this.lblOnlyQPanel, "lblOnlyQPanel");
            this.lblOnlyQPanel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblOnlyQPanel.Name = "lblOnlyQPanel";
            // 
            // ConfigureFixedSizeForm
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btCancel;
            this.Controls.Add(this.lblOnlyQPanel);
            this.Controls.Add(this.ckMoveable);
            this.Controls.Add(this.ckHideScrollbars);
            this.Controls.Add(this.ckHideTabBorders);
            this.Controls.Add(this.ckHideTabs);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.udHeight);
            this.Controls.Add(this.udWidth);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOk);
            this.Name = "ConfigureFixedSizeForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            ((System.ComponentModel.ISupportInitialize)(this.udWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udHeight)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Button btCancel;
        private Button btOk;
        private NumericUpDown udWidth;
        private NumericUpDown udHeight;
        private Label lblWidth;
        private Label lblHeight;
        private CheckBox ckHideTabs;
        private CheckBox ckHideTabBorders;
        private CheckBox ckHideScrollbars;
        private CheckBox ckMoveable;
        private Label lblOnlyQPanel;
    }

    /// <summary>
    /// Settings class with persistence
    /// </summary>
    public class FixedSizeSettings
    {
        /// <summary>
        /// width of screen
        /// </summary>
        public int width
        {
            get { return _width; }
            set { _width = value; }
        }
        private int _width;

        /// <summary>
        /// height of screen
        /// </summary>
        public int height
        {
            get { return _height; }
            set { _height = value; }
        }
        private int _height;

        /// <summary>
        /// Hide tabs flag
        /// </summary>
        public bool hideTabs
        {
            get { return _hideTabs; }
            set { _hideTabs = value; }
        }
        private bool _hideTabs;

        /// <summary>
        /// Hide tab borders flag
        /// </summary>
        public bool hideTabBorders
        {
            get { return _hideTabBorders; }
            set { _hideTabBorders = value; }
        }
        private bool _hideTabBorders;

        /// <summary>
        /// Hide scrollabrs flag
        /// </summary>
        public bool hideScrollbars
        {
            get { return _hideScrollbars; }
            set { _hideScrollbars = value; }
        }
        private bool _hideScrollbars;

        /// <summary>
        /// Moveable flag
        /// </summary>
        public bool moveable
        {
            get { return _moveable; }
            set { _moveable = value; }
        }
        private bool _moveable;

        /// <summary>
        /// The defaults match those Load uses for missing elements: primary screen size and all
        /// four flags true.
        /// </summary>
        public FixedSizeSettings()
        {
            width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            hideTabs = true;
            hideTabBorders = true;
            hideScrollbars = true;
            moveable = true;
        }

        /// <summary>
        /// Section for storing fixed size config settings.
        /// </summary>
        protected const string _cSection = "FixedSizeSettings";

        /// <summary>
        /// Load persistence
        /// </summary>
        public void Load(System.Xml.XmlNode xmlNode)
        {
            // XmlNode's indexer returns the first child element named FixedSizeSettings, or null
            // if there is none; each value falls back to the default given here.
            XmlNode node = xmlNode[_cSection];
            width = qualelia.View.Utility.XmlHelper.LoadElementInt(node, "Width",System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width);
            height = qualelia.View.Utility.XmlHelper.LoadElementInt(node, "Height", System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height);
            hideTabs = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "HideTabs", true);
            hideTabBorders = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "HideTabBorders", true);
            hideScrollbars = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "HideScrollbars", true);
            moveable = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "Moveable", true);
        }
        /// <summary>
        /// Save peristence
        /// </summary>
        public void Save(System.Xml.XmlTextWriter xmlTextWriter)
        {
            // Writes the same element name that Load looks up as a child, so Save's output nested
            // under a parent node can be read back by Load.
            xmlTextWriter.WriteStartElement(_cSection);

            qualelia.View.Utility.XmlHelper.AddElement(xmlTextWriter, "Width", width);
            qualelia.View.Utility.XmlHelper.AddElement(xmlTextWriter, "Height", height);
            qualelia.View.Utility.XmlHelper.AddElement(xmlTextWriter, "HideTabs", hideTabs);
            qualelia.View.Utility.XmlHelper.AddElement(xmlTextWriter, "HideTabBorders", hideTabBorders);
            qualelia.View.Utility.XmlHelper.AddElement(xmlTextWriter, "HideScrollbars", hideScrollbars);
            qualelia.View.Utility.XmlHelper.AddElement(xmlTextWriter, "Moveable", moveable);

            xmlTextWriter.WriteEndElement();
        }
    }
}
