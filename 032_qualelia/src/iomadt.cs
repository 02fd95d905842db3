using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using qualelia.Utility;
using qualelia.IoConfiguration;
using qualelia.Client.IoManager;
using Crownwood.DotNetMagic.Controls;
using cytaRio.Shared.Gui.Controls;
using System.Threading.Tasks;

using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

internal partial class iomadt : Form
{
    /// <summary>
    /// Builds a standalone 16x16 image list from the same resource strip the form itself loads,
    /// with magenta treated as transparent, so the Icon* constants below index it the same way;
    /// being static, it needs no form instance.
    /// </summary>
    public static ImageList CreateImageList()
    {
        ImageList imageList1 = new ImageList();
        imageList1.ImageSize = new Size(16, 16);
        imageList1.TransparentColor = Color.Magenta;
        imageList1.ColorDepth = ColorDepth.Depth24Bit;
        // AddStrip cuts the bitmap into 16-pixel-wide images left to right, so image n is the n-th
        // 16-pixel column of the strip.
        imageList1.Images.AddStrip(qualelia.Client.IOManagerResources.iomem);
        return imageList1;
    }

    /// <summary>
    /// Indices into the icon strip. They serve both as node and tab icons and as the result codes
    /// of GetSymbolIcon, where only IconOk, IconTagAddressOk and IconNotAllowed are returned for
    /// symbols.
    /// </summary>
    private static readonly int IconFolder = 1;
    private static readonly int IconTag = 2;
    private static readonly int IconTagAddressOk = 3;
    private static readonly int IconOk = 4;
    private static readonly int IconNotAllowed = 5;
    private static readonly int IconDbDiffLanguages = 6;
    private static readonly int IconDbNotFoundLanguages = 7;
    private static readonly int IconComment = 8;
    private static readonly int IconS7 = 9;
    public static readonly int IconDB = 10;
    private static readonly int IconMarker = 29;
    /// <summary>
    /// Added to a symbol icon to get its array variant, e.g. IconOk 4 + 13 = 17 and IconNotAllowed
    /// 5 + 13 = 18; GetSymbolIcon results must therefore stay below the offset range.
    /// </summary>
    private static readonly int ArrayIconOffset = 13;
    
    private static readonly int IconS7NoPlc = 19;
    private static readonly int IconFBDB = 20;
    private static readonly int IconTagNoPlc = 21;
    private static readonly int IconFB = 22;
    public static readonly int IconF = 23;
    public static readonly int IconQ = 24;
    public static readonly int IconI = 25;
    public static readonly int IconFBFB = 26;
    public static readonly int IconQB = 27;
    public static readonly int IconIB = 28;
    public static readonly int IconTime = 30;
    public static readonly int IconFB2 = 31;

    /// <summary>
    /// Each tab page's Tag is set in the constructor to the tree it holds, which LoadCpu uses to
    /// find the tree of a tab by index.
    /// </summary>
    private TabControl tabControl;
    private TabPage tabCFC;
    private TabPage tabSymbols;
    private TabPage tabSearch;

    private Label label1;
    private Label label2;
    private Label label3;
    private Label label4;
    private Label lbCPUName;

    private TextBox tbSymbol;
    private Label lbOperand;

    private Button btOK;
    private Button btCancel;
    private ImageList imageList;
    private Button btSearch;
    private TextBox tbSearch;
    private CheckBox ckShowAllowedOnly;

    /// <summary>
    /// Static, so LoadNamingOptions reads the profile at most once for all instances of the form;
    /// later changes go straight into the iocnb fields through the combo handlers.
    /// </summary>
    private static bool namingLoaded = false;

    /// <summary>
    /// Combo box entry wrapping one iocmz value; the combo displays ToString, which returns the
    /// localized text looked up through iomf.ioma, or an empty string for values not listed in the
    /// switch.
    /// </summary>
    private class NamingItem
    {
        public NamingItem(iocmz naming)
        {
            this.Naming = naming;
            switch (naming)
            {
                case iocmz.DoNotChange:
                    this.text = global::iomf.ioma("BrowserUseDoNotChange");
                    break;
                case iocmz.S7Symbol:
                    this.text = global::iomf.ioma("BrowserUseS7Symbol");
                    break;
                case iocmz.S7Operand:
                    this.text = global::iomf.ioma("BrowserUseS7Operand");
                    break;
                case iocmz.S7Comment:
                    this.text = global::iomf.ioma("BrowserUseS7Comment");
                    break;
                case iocmz.DBComment:
                    this.text = global::iomf.ioma("BrowserUseDBComment");
                    break;
                case iocmz.Clear:
                    this.text = global::iomf.ioma("BrowserUseClear");
                    break;
                default:
                    this.text = "";
                    break;
            }
        }

        public iocmz Naming;

        protected string text;

        public override string ToString()
        {
            return this.text;
        }
    }

    /// <summary>
    /// Combo box entry for one comment language id. Id 0 is shown as "Default", any other id as its
    /// CultureInfo display name, and an id that CultureInfo cannot resolve throws and falls back to
    /// the number as text.
    /// </summary>
    private class LanguageItem
    {
        public LanguageItem(int lcid)
        {
            this.Lcid = lcid;
            if (lcid == 0)
            {
                this.Name = "Default";
            }
            else
            {
                try
                {
                    System.Globalization.CultureInfo cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(lcid);
                    this.Name = cultureInfo.DisplayName;
                }
                catch (Exception)
                {
                    this.Name = lcid.ToString();
                }
            }
        }

        public int Lcid;

        public string Name;

        public override string ToString()
        {
            return this.Name;
        }
    }

    private TabPage tabDB;
    private TabPage tabTags;
    /// <summary>
    /// Designer container; components created with it, such as the image list and context menu, are
    /// disposed through it in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private Label label5;
    private Label lbComment;
    private Label lbDataType;

    private TreeControl treeDB;
    private TreeControl treeCFC;
    private TreeControl treeSearch;
    private TreeControl treeSymbols;
    private TreeControl treeTags;
    private CheckBox ckSearchComments;
    private ContextMenuStrip cmSymbols;
    private ToolStripMenuItem sortBySymbolMenuItem;
    private Button btCreateAdb;
    private ComboBox cbSignalName;
    private ComboBox cbComment1;
    private ComboBox cbComment2;
    private Label label6;
    private Label label7;
    private Label label8;
    private Label lbLang;
    private ComboBox cbLang;
    private CheckBox ckSearchOperands;
    private ToolStripMenuItem sortByOperandMenuItem;

    /// <summary>
    /// Node painter shared by all five trees. After the normal node text it draws the iokz text of
    /// an iocayz tag in a fixed-width column at the right edge of the row.
    /// </summary>
    private class OperandNodeVC : DefaultNodeVC
    {
        public OperandNodeVC(int operandWidth)
        {
            this.operandWidth = operandWidth;
        }

        /// <summary>
        /// ExtendToRight is set on each tree this painter is attached to, so the bounds passed to
        /// DrawText reach the right edge where the column is drawn.
        /// </summary>
        public override void Initialize(TreeControl tree)
        {
            base.Initialize(tree);
            tree.ExtendToRight = true;
        }

        public override void DrawText(TreeControl tree, Node node, Graphics graphics, Rectangle bounds, int offset)
        {
            base.DrawText(tree, node, graphics, bounds, offset);
            iocayz symbol = node.Tag as iocayz;
            // Only nodes whose Tag is an iocayz with iocc false get the column; folders, blocks,
            // array element nodes tagged with an int and symbols with iocc true show the plain
            // text only.
            if (symbol != null && !symbol.iocc)
            {
                // The column starts operandWidth pixels left of the right edge but never closer
                // than 50 pixels to the left edge; e.g. bounds 0..300 with width 120 start at 180,
                // while bounds 0..100 start at max(50, -20) = 50 and get 50 pixels.
                int num = Math.Max(bounds.Left + 50, bounds.Right - this.operandWidth);
                Rectangle textBounds = new Rectangle(num, bounds.Top, Math.Max(0, bounds.Right - num), bounds.Height);
                // The background follows the selection state so the extra text blends with the row
                // whether it is selected or not.
                Color backColor = node.IsSelected ? tree.SelectedBackColor : node.BackColor;
                TextRenderer.DrawText(graphics, symbol.iokz, node.NodeFont, textBounds, node.ForeColor, backColor, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform);
            }
        }

        private int operandWidth;
    }

    /// <summary>
    /// When true, OK adds symbols to the owner and keeps the form open; when false, the form acts
    /// as a one-shot dialog. See AddMode.
    /// </summary>
    private bool addMode;
    private DataTypeMode dataTypeMode;
    private bool allowArrays;
    /// <summary>
    /// Receives the chosen symbols through iooj in add mode; its iomv and iomu values seed
    /// AllowArrays and CpuName in the constructor.
    /// </summary>
    private iomij owner;
    private string cpuName;
    private iocayw cpu;
    /// <summary>
    /// The iola value of the symbol last shown by UpdateOperandInfo, kept because SelectedSymbol
    /// needs it to build a symbol that is not found by name.
    /// </summary>
    private string rawDataType;
    /// <summary>
    /// Mirrors cpu.ioci of the loaded CPU; LoadCpu switches the tab layout only when the two
    /// differ.
    /// </summary>
    private bool tiaMode;
    private bool allowOptimized;
    /// <summary>
    /// Set while the form itself changes text, trees, tabs or selections, so the text, selection,
    /// tab, check box and naming handlers return early instead of reacting to their own changes.
    /// </summary>
    private bool updating;
    public bool englishMnemonics;
    private bool expanding; // nested loop for expanding 1 level
    private bool expandingAll; // preventing loop on parallel columns
    /// <summary>
    /// The three dirty flags record that a Fill method was skipped because its tab was not
    /// selected; OnTabSelectionChanged and OnSymbolTextChanged rebuild the tree when the tab is
    /// shown.
    /// </summary>
    private bool cfcTreeDirty;
    private bool dbTreeDirty;
    private bool sortByOperand; // sort symbols by symbol/extra condition operand
    private bool tagsTreeDirty;
    /// <summary>
    /// Snapshot of the search options taken by PrepareSearch before a search starts, so the
    /// parallel workers in OnSearchClick all read the same values.
    /// </summary>
    private string searchPattern;
    private bool searchComments;
    private bool searchOperands;
    /// <summary>
    /// Drives filtering: when true, symbols whose icon is not IconOk are left out of every tree,
    /// and tia data blocks can be skipped in AddBlocks.
    /// </summary>
    private bool showOnlyAllowed;
    /// <summary>
    /// Set while FillLanguages rebuilds cbLang, so OnLanguageChanged does not store the language
    /// that is merely being restored.
    /// </summary>
    private bool fillingLanguages;

    /// <summary>
    /// Sentinel tags compared by reference in OnBeforeExpand; a single placeholder child tagged
    /// with one of them marks a node whose real children have not been built yet.
    /// </summary>
    private static readonly object DummyFPTag = new object();

    private static readonly object DummyFBTag = new object();

    private static readonly object DummyArrayTag = new object();

    /// <summary>
    /// Order matters here: controls must exist before the properties touch them, and updating stays
    /// true while the combos and check box are set so their change handlers neither store values
    /// nor rebuild trees.
    /// </summary>
    public iomadt(iomij owner)
    {
        this.englishMnemonics = true;
        this.searchPattern = "";
        this.InitializeComponent();
        this.owner = owner;
        this.addMode = true;
        // Assigned to the field directly rather than through the setter, since there are no nodes
        // whose icons could need refreshing yet.
        this.allowArrays = owner.iomv;
        this.DataType = DataTypeMode.Auto;
        // The CpuName setter calls Reset, which only clears the still-empty trees; the CPU itself
        // is loaded later by LoadCpu when the form is shown.
        this.CpuName = this.owner.iomu;
        // The form's image list gets the same strip as CreateImageList, so the Icon* constants
        // mean the same image in both.
        this.imageList.Images.AddStrip(qualelia.Client.IOManagerResources.iomem);
        TabControlStyle.Style(this.tabControl);
        // Tags link each tab to its tree so code can go from a tab index to its tree without a
        // switch.
        this.tabCFC.ImageIndex = iomadt.IconComment;
        this.tabCFC.Tag = this.treeCFC;
        this.tabSymbols.ImageIndex = iomadt.IconDbDiffLanguages;
        this.tabSymbols.Tag = this.treeSymbols;
        this.tabSearch.ImageIndex = iomadt.IconDbNotFoundLanguages;
        this.tabSearch.Tag = this.treeSearch;
        this.tabDB.ImageIndex = iomadt.IconS7;
        this.tabDB.Tag = this.treeDB;
        this.tabTags.ImageIndex = iomadt.IconTagNoPlc;
        this.tabTags.Tag = this.treeTags;
        // The Tags tab starts detached, which matches tiaMode starting false; LoadCpu inserts it
        // and detaches the CFC and Symbols tabs for CPUs whose ioci is true.
        this.tabControl.TabPages.Remove(tabTags);
        this.tabCFC.Selected = true;
        this.updating = true;
        this.showOnlyAllowed = Profiler.ReadProfileBool("S7Config", "ShowOnlyAllowed", false);
        this.ckShowAllowedOnly.Checked = this.showOnlyAllowed;
        NamingItem[] array = new NamingItem[]
        {
            new NamingItem(iocmz.DoNotChange),
            new NamingItem(iocmz.S7Symbol),
            new NamingItem(iocmz.S7Operand),
            new NamingItem(iocmz.S7Comment),
            new NamingItem(iocmz.Clear)
        };
        // The signal name list has no DBComment entry, unlike the two comment lists below.
        this.cbSignalName.Items.AddRange(array);
        NamingItem[] array2 = new NamingItem[]
        {
            new NamingItem(iocmz.DoNotChange),
            new NamingItem(iocmz.S7Symbol),
            new NamingItem(iocmz.S7Operand),
            new NamingItem(iocmz.S7Comment),
            new NamingItem(iocmz.DBComment),
            new NamingItem(iocmz.Clear)
        };
        this.cbComment1.Items.AddRange(array2);
        // Both comment combos hold the same item instances, so selecting by reference with
        // FirstOrDefault works for either one.
        this.cbComment2.Items.AddRange(array2);

        // Must run before the selections below, because those read the iocnb fields it sets.
        LoadNamingOptions();

        // FirstOrDefault yields null when the stored iocmz value is not in the list, e.g.
        // DBComment for the signal name, which leaves that combo without a selection.
        this.cbSignalName.SelectedItem = array.FirstOrDefault((NamingItem x) => x.Naming == iocnb.iocak);
        this.cbComment1.SelectedItem = array2.FirstOrDefault((NamingItem x) => x.Naming == iocnb.iocal);
        this.cbComment2.SelectedItem = array2.FirstOrDefault((NamingItem x) => x.Naming == iocnb.iocam);

        // The two sort menu items act as a radio pair: exactly one is checked, matching
        // sortByOperand.
        sortByOperand = Profiler.ReadProfileBool("S7Config", "SortSymbolsByOperand", false);
        sortByOperandMenuItem.Checked = sortByOperand;
        sortBySymbolMenuItem.Checked = !sortByOperand;

        updating = false;
        // The operand column width is measured once from a fixed sample text in the DB tree's font
        // plus 3 pixels, and one painter instance is shared by all five trees.
        OperandNodeVC nodeVC = new OperandNodeVC(TextRenderer.MeasureText("DB9999.DBX9999.7", this.treeDB.Font).Width + 3);
        this.treeDB.NodeVC = nodeVC;
        this.treeCFC.NodeVC = nodeVC;
        this.treeTags.NodeVC = nodeVC;
        this.treeSymbols.NodeVC = nodeVC;
        this.treeSearch.NodeVC = nodeVC;
    }

    /// <summary>
    /// Copies the naming choices from the profile into the static iocnb fields once; later calls
    /// return at once because namingLoaded stays true.
    /// </summary>
    public static void LoadNamingOptions()
    {
        if (iomadt.namingLoaded)
        {
            return;
        }
        iomadt.namingLoaded = true;
        int num = Profiler.ReadProfileInt("S7Config", "SignalNaming", -1);
        // When no SignalNaming value is stored, the UseComment flag picks between two fixed
        // layouts: with it, the signal takes the S7 comment and comment 1 the symbol; without it,
        // the two are swapped. Comment 2 is DoNotChange either way.
        if (num == -1)
        {
            if (Profiler.ReadProfileBool("S7Config", "UseComment", false))
            {
                iocnb.iocak = iocmz.S7Comment;
                iocnb.iocal = iocmz.S7Symbol;
                iocnb.iocam = iocmz.DoNotChange;
                return;
            }
            iocnb.iocak = iocmz.S7Symbol;
            iocnb.iocal = iocmz.S7Comment;
            iocnb.iocam = iocmz.DoNotChange;
            return;
        }
        else
        {
            // Stored integers are cast straight to iocmz; absent comment entries default to 3 and
            // 0.
            iocnb.iocak = (iocmz)num;
            iocnb.iocal = (iocmz)Profiler.ReadProfileInt("S7Config", "Comment1Naming", 3);
            iocnb.iocam = (iocmz)Profiler.ReadProfileInt("S7Config", "Comment2Naming", 0);
        }
    }

    /// <summary>
    /// The CFC, Symbols and Tags pages can be detached from the tab control by the constructor or
    /// LoadCpu, and a detached page is no longer among the form's child controls, so it would not
    /// be disposed with them. Such pages are disposed explicitly here.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
            if (this.tabCFC.Parent == null)
            {
                this.tabCFC.Dispose();
            }
            if (this.tabSymbols.Parent == null)
            {
                this.tabSymbols.Dispose();
            }
            if (this.tabTags.Parent == null)
            {
                this.tabTags.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. Texts and positions come from the resource file, and all five trees are
    /// wired to the same select, deselect, expand and double-click handlers, so they behave alike
    /// and those handlers must work out which tree or tab they serve.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomadt));
        this.tabControl = new TabControl();
        this.imageList = new ImageList(this.components);
        this.tabCFC = new TabPage();
        this.treeCFC = new TreeControl();
        this.tabDB = new TabPage();
        this.treeDB = new TreeControl();
        this.tabSymbols = new TabPage();
        this.treeSymbols = new TreeControl();
        this.cmSymbols = new ContextMenuStrip(this.components);
        this.sortBySymbolMenuItem = new ToolStripMenuItem();
        this.sortByOperandMenuItem = new ToolStripMenuItem();
        this.tabTags = new TabPage();
        this.treeTags = new TreeControl();
        this.tabSearch = new TabPage();
        this.ckSearchComments = new CheckBox();
        this.treeSearch = new TreeControl();
        this.btSearch = new Button();
        this.tbSearch = new TextBox();
        this.label1 = new Label();
        this.label2 = new Label();
        this.label3 = new Label();
        this.label4 = new Label();
        this.lbCPUName = new Label();
        this.tbSymbol = new TextBox();
        this.lbOperand = new Label();
        this.lbDataType = new Label();
        this.btOK = new Button();
        this.btCancel = new Button();
        this.ckShowAllowedOnly = new CheckBox();
        this.label5 = new Label();
        this.lbComment = new Label();
        this.btCreateAdb = new Button();
        this.cbSignalName = new ComboBox();
        this.cbComment1 = new ComboBox();
        this.cbComment2 = new ComboBox();
        this.label6 = new Label();
        this.label7 = new Label();
        this.label8 = new Label();
        this.lbLang = new Label();
        this.cbLang = new ComboBox();
        this.ckSearchOperands = new CheckBox();
        this.tabControl.SuspendLayout();
        this.tabCFC.SuspendLayout();
        this.tabDB.SuspendLayout();
        this.tabSymbols.SuspendLayout();
        this.cmSymbols.SuspendLayout();
        this.tabTags.SuspendLayout();
        this.tabSearch.SuspendLayout();
        base.SuspendLayout();
        resources.ApplyResources(this.tabControl, "tabControl1");
        this.tabControl.BoldSelectedPage = true;
        this.tabControl.IDEPixelBorder = true;
        this.tabControl.ImageList = this.imageList;
        this.tabControl.MediaPlayerDockSides = false;
        this.tabControl.Name = "tabControl1";
        this.tabControl.OfficeDockSides = false;
        this.tabControl.PositionTop = true;
        this.tabControl.SelectedIndex = 4;
        this.tabControl.ShowDropSelect = false;
        this.tabControl.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
        this.tabControl.TabPages.AddRange(new TabPage[] { this.tabCFC, this.tabDB, this.tabSymbols, this.tabTags, this.tabSearch });
        this.tabControl.TextInactiveColor = System.Drawing.SystemColors.ControlText;
        this.tabControl.TextTips = true;
        this.tabControl.SelectionChanging += new SelectTabHandler(this.OnTabSelectionChanging);
        this.tabControl.SelectionChanged += new SelectTabHandler(this.OnTabSelectionChanged);
        this.imageList.ColorDepth = ColorDepth.Depth24Bit;
        resources.ApplyResources(this.imageList, "imageList1");
        this.imageList.TransparentColor = System.Drawing.Color.Magenta;
        this.tabCFC.Controls.Add(this.treeCFC);
        this.tabCFC.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabCFC.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabCFC.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabCFC, "tabCFC");
        this.tabCFC.Name = "tabCFC";
        this.tabCFC.SelectBackColor = System.Drawing.Color.Empty;
        this.tabCFC.Selected = false;
        this.tabCFC.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabCFC.SelectTextColor = System.Drawing.Color.Empty;
        this.treeCFC.ClickExpand = ClickExpandAction.Expand;
        resources.ApplyResources(this.treeCFC, "treeCFC");
        this.treeCFC.FocusNode = null;
        this.treeCFC.HideLineNodes = null;
        this.treeCFC.HotBackColor = System.Drawing.Color.Empty;
        this.treeCFC.HotForeColor = System.Drawing.Color.Empty;
        this.treeCFC.HotTrack = false;
        this.treeCFC.ImageList = this.imageList;
        this.treeCFC.LabelEdit = false;
        this.treeCFC.Name = "treeCFC";
        this.treeCFC.SelectedNode = null;
        this.treeCFC.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.treeCFC.SelectMode = SelectMode.Single;
        this.treeCFC.SelectOnGotFocus = true;
        this.treeCFC.SelectSameLevel = true;
        this.treeCFC.AfterSelect += new NodeEventHandler(this.OnNodeSelected);
        this.treeCFC.AfterDeselect += new NodeEventHandler(this.OnNodeDeselected);
        this.treeCFC.BeforeExpand += new CancelNodeEventHandler(this.OnBeforeExpand);
        this.treeCFC.DoubleClick += new EventHandler(this.OnTreeDoubleClick);
        this.tabDB.Controls.Add(this.treeDB);
        this.tabDB.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabDB.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabDB.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabDB, "tabDB");
        this.tabDB.Name = "tabDB";
        this.tabDB.SelectBackColor = System.Drawing.Color.Empty;
        this.tabDB.Selected = false;
        this.tabDB.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabDB.SelectTextColor = System.Drawing.Color.Empty;
        this.treeDB.ClickExpand = ClickExpandAction.Expand;
        resources.ApplyResources(this.treeDB, "treeDB");
        this.treeDB.FocusNode = null;
        this.treeDB.HideLineNodes = null;
        this.treeDB.HotBackColor = System.Drawing.Color.Empty;
        this.treeDB.HotForeColor = System.Drawing.Color.Empty;
        this.treeDB.HotTrack = false;
        this.treeDB.ImageList = this.imageList;
        this.treeDB.LabelEdit = false;
        this.treeDB.Name = "treeDB";
        this.treeDB.SelectedNode = null;
        this.treeDB.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.treeDB.SelectMode = SelectMode.Single;
        this.treeDB.SelectOnGotFocus = true;
        this.treeDB.SelectSameLevel = true;
        this.treeDB.AfterSelect += new NodeEventHandler(this.OnNodeSelected);
        this.treeDB.AfterDeselect += new NodeEventHandler(this.OnNodeDeselected);
        this.treeDB.BeforeExpand += new CancelNodeEventHandler(this.OnBeforeExpand);
        this.treeDB.DoubleClick += new EventHandler(this.OnTreeDoubleClick);
        this.tabSymbols.Controls.Add(this.treeSymbols);
        this.tabSymbols.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabSymbols.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabSymbols.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabSymbols, "tabSymbols");
        this.tabSymbols.Name = "tabSymbols";
        this.tabSymbols.SelectBackColor = System.Drawing.Color.Empty;
        this.tabSymbols.Selected = false;
        this.tabSymbols.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabSymbols.SelectTextColor = System.Drawing.Color.Empty;
        this.treeSymbols.ClickExpand = ClickExpandAction.Expand;
        this.treeSymbols.ContextMenuNode = this.cmSymbols;
        this.treeSymbols.ContextMenuSpace = this.cmSymbols;
        resources.ApplyResources(this.treeSymbols, "treeSymbols");
        this.treeSymbols.FocusNode = null;
        this.treeSymbols.HideLineNodes = null;
        this.treeSymbols.HotBackColor = System.Drawing.Color.Empty;
        this.treeSymbols.HotForeColor = System.Drawing.Color.Empty;
        this.treeSymbols.HotTrack = false;
        this.treeSymbols.ImageList = this.imageList;
        this.treeSymbols.LabelEdit = false;
        this.treeSymbols.LineVisibility = LineBoxVisibility.Nowhere;
        this.treeSymbols.Name = "treeSymbols";
        this.treeSymbols.SelectedNode = null;
        this.treeSymbols.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.treeSymbols.SelectMode = SelectMode.Single;
        this.treeSymbols.SelectOnGotFocus = true;
        this.treeSymbols.SelectSameLevel = true;
        this.treeSymbols.AfterSelect += new NodeEventHandler(this.OnNodeSelected);
        this.treeSymbols.AfterDeselect += new NodeEventHandler(this.OnNodeDeselected);
        this.treeSymbols.BeforeExpand += new CancelNodeEventHandler(this.OnBeforeExpand);
        this.treeSymbols.DoubleClick += new EventHandler(this.OnTreeDoubleClick);
        this.cmSymbols.Items.AddRange(new ToolStripItem[] { this.sortBySymbolMenuItem, this.sortByOperandMenuItem });
        this.cmSymbols.Name = "cmSymbols";
        resources.ApplyResources(this.cmSymbols, "cmSymbols");
        this.sortBySymbolMenuItem.Checked = true;
        this.sortBySymbolMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
        this.sortBySymbolMenuItem.Name = "sortBySymbolToolStripMenuItem";
        resources.ApplyResources(this.sortBySymbolMenuItem, "sortBySymbolToolStripMenuItem");
        this.sortBySymbolMenuItem.Click += new EventHandler(this.OnSortModeClick);
        this.sortByOperandMenuItem.Name = "sortByOperandToolStripMenuItem";
        resources.ApplyResources(this.sortByOperandMenuItem, "sortByOperandToolStripMenuItem");
        this.sortByOperandMenuItem.Click += new EventHandler(this.OnSortModeClick);
        this.tabTags.Controls.Add(this.treeTags);
        this.tabTags.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabTags.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabTags.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabTags, "tabTags");
        this.tabTags.Name = "tabTags";
        this.tabTags.SelectBackColor = System.Drawing.Color.Empty;
        this.tabTags.Selected = false;
        this.tabTags.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabTags.SelectTextColor = System.Drawing.Color.Empty;
        this.treeTags.ClickExpand = ClickExpandAction.Expand;
        resources.ApplyResources(this.treeTags, "treeTags");
        this.treeTags.FocusNode = null;
        this.treeTags.HideLineNodes = null;
        this.treeTags.HotBackColor = System.Drawing.Color.Empty;
        this.treeTags.HotForeColor = System.Drawing.Color.Empty;
        this.treeTags.HotTrack = false;
        this.treeTags.ImageList = this.imageList;
        this.treeTags.LabelEdit = false;
        this.treeTags.Name = "treeTags";
        this.treeTags.SelectedNode = null;
        this.treeTags.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.treeTags.SelectMode = SelectMode.Single;
        this.treeTags.SelectOnGotFocus = true;
        this.treeTags.SelectSameLevel = true;
        this.treeTags.AfterSelect += new NodeEventHandler(this.OnNodeSelected);
        this.treeTags.AfterDeselect += new NodeEventHandler(this.OnNodeDeselected);
        this.treeTags.BeforeExpand += new CancelNodeEventHandler(this.OnBeforeExpand);
        this.treeTags.DoubleClick += new EventHandler(this.OnTreeDoubleClick);
        this.tabSearch.Controls.Add(this.ckSearchOperands);
        this.tabSearch.Controls.Add(this.ckSearchComments);
        this.tabSearch.Controls.Add(this.treeSearch);
        this.tabSearch.Controls.Add(this.btSearch);
        this.tabSearch.Controls.Add(this.tbSearch);
        this.tabSearch.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabSearch.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabSearch.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabSearch, "tabSearch");
        this.tabSearch.Name = "tabSearch";
        this.tabSearch.SelectBackColor = System.Drawing.Color.Empty;
        this.tabSearch.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabSearch.SelectTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.ckSearchComments, "ckSearchComments");
        this.ckSearchComments.Name = "ckSearchComments";
        resources.ApplyResources(this.treeSearch, "treeSearch");
        this.treeSearch.ClickExpand = ClickExpandAction.Expand;
        this.treeSearch.FocusNode = null;
        this.treeSearch.HideLineNodes = null;
        this.treeSearch.HotBackColor = System.Drawing.Color.Empty;
        this.treeSearch.HotForeColor = System.Drawing.Color.Empty;
        this.treeSearch.HotTrack = false;
        this.treeSearch.ImageList = this.imageList;
        this.treeSearch.LabelEdit = false;
        this.treeSearch.Name = "treeSearch";
        this.treeSearch.SelectedNode = null;
        this.treeSearch.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.treeSearch.SelectMode = SelectMode.Single;
        this.treeSearch.SelectOnGotFocus = true;
        this.treeSearch.SelectSameLevel = true;
        this.treeSearch.AfterSelect += new NodeEventHandler(this.OnNodeSelected);
        this.treeSearch.AfterDeselect += new NodeEventHandler(this.OnNodeDeselected);
        this.treeSearch.BeforeExpand += new CancelNodeEventHandler(this.OnBeforeExpand);
        this.treeSearch.DoubleClick += new EventHandler(this.OnTreeDoubleClick);
        resources.ApplyResources(this.btSearch, "btSearch");
        this.btSearch.Name = "btSearch";
        this.btSearch.Click += new EventHandler(this.OnSearchClick);
        this.tbSearch.AcceptsReturn = true;
        resources.ApplyResources(this.tbSearch, "tbSearch");
        this.tbSearch.Name = "tbSearch";
        this.tbSearch.Enter += new EventHandler(this.OnSearchEnter);
        this.tbSearch.Leave += new EventHandler(this.OnSearchLeave);
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        resources.ApplyResources(this.label3, "label3");
        this.label3.Name = "label3";
        resources.ApplyResources(this.label4, "label4");
        this.label4.Name = "label4";
        resources.ApplyResources(this.lbCPUName, "lbCPUName");
        this.lbCPUName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.lbCPUName.Name = "lbCPUName";
        resources.ApplyResources(this.tbSymbol, "tbSymbol");
        this.tbSymbol.Name = "tbSymbol";
        this.tbSymbol.TextChanged += new EventHandler(this.OnSymbolTextChanged);
        this.lbOperand.BackColor = System.Drawing.Color.Lime;
        this.lbOperand.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        resources.ApplyResources(this.lbOperand, "lbOperand");
        this.lbOperand.Name = "lbOperand";
        resources.ApplyResources(this.lbDataType, "lbDataType");
        this.lbDataType.BackColor = System.Drawing.Color.Lime;
        this.lbDataType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.lbDataType.Name = "lbDataType";
        resources.ApplyResources(this.btOK, "btOK");
        this.btOK.Name = "btOK";
        this.btOK.Click += new EventHandler(this.OnOkClick);
        resources.ApplyResources(this.btCancel, "btCancel");
        this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btCancel.Name = "btCancel";
        this.btCancel.Click += new EventHandler(this.OnCancelClick);
        resources.ApplyResources(this.ckShowAllowedOnly, "ckShowAllowedOnly");
        this.ckShowAllowedOnly.Name = "ckShowAllowedOnly";
        this.ckShowAllowedOnly.CheckedChanged += new EventHandler(this.OnShowAllowedOnlyChanged);
        resources.ApplyResources(this.label5, "label5");
        this.label5.Name = "label5";
        resources.ApplyResources(this.lbComment, "lbComment");
        this.lbComment.BackColor = System.Drawing.Color.Lime;
        this.lbComment.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.lbComment.Name = "lbComment";
        resources.ApplyResources(this.btCreateAdb, "btCreateAdb");
        this.btCreateAdb.Name = "btCreateAdb";
        this.btCreateAdb.Click += new EventHandler(this.OnCreateAdbClick);
        resources.ApplyResources(this.cbSignalName, "cbSignalName");
        this.cbSignalName.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbSignalName.FormattingEnabled = true;
        this.cbSignalName.Name = "cbSignalName";
        this.cbSignalName.SelectedIndexChanged += new EventHandler(this.OnSignalNameChanged);
        resources.ApplyResources(this.cbComment1, "cbComment1");
        this.cbComment1.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbComment1.FormattingEnabled = true;
        this.cbComment1.Name = "cbComment1";
        this.cbComment1.SelectedIndexChanged += new EventHandler(this.OnComment1Changed);
        resources.ApplyResources(this.cbComment2, "cbComment2");
        this.cbComment2.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbComment2.FormattingEnabled = true;
        this.cbComment2.Name = "cbComment2";
        this.cbComment2.SelectedIndexChanged += new EventHandler(this.OnComment2Changed);
        resources.ApplyResources(this.label6, "label6");
        this.label6.Name = "label6";
        resources.ApplyResources(this.label7, "label7");
        this.label7.Name = "label7";
        resources.ApplyResources(this.label8, "label8");
        this.label8.Name = "label8";
        resources.ApplyResources(this.lbLang, "lbLang");
        this.lbLang.Name = "lbLang";
        resources.ApplyResources(this.cbLang, "cbLang");
        this.cbLang.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbLang.FormattingEnabled = true;
        this.cbLang.Name = "cbLang";
        this.cbLang.SelectedIndexChanged += new EventHandler(this.OnLanguageChanged);
        resources.ApplyResources(this.ckSearchOperands, "ckSearchOperands");
        this.ckSearchOperands.Name = "ckSearchOperands";
        base.AcceptButton = this.btOK;
        resources.ApplyResources(this, "$this");
        base.AutoScaleMode = AutoScaleMode.Font;
        base.CancelButton = this.btCancel;
        base.Controls.Add(this.lbLang);
        base.Controls.Add(this.cbLang);
        base.Controls.Add(this.label8);
        base.Controls.Add(this.label7);
        base.Controls.Add(this.label6);
        base.Controls.Add(this.cbComment2);
        base.Controls.Add(this.cbComment1);
        base.Controls.Add(this.cbSignalName);
        base.Controls.Add(this.btCreateAdb);
        base.Controls.Add(this.label5);
        base.Controls.Add(this.tbSymbol);
        base.Controls.Add(this.label4);
        base.Controls.Add(this.label3);
        base.Controls.Add(this.label2);
        base.Controls.Add(this.label1);
        base.Controls.Add(this.tabControl);
        base.Controls.Add(this.lbComment);
        base.Controls.Add(this.ckShowAllowedOnly);
        base.Controls.Add(this.btCancel);
        base.Controls.Add(this.btOK);
        base.Controls.Add(this.lbDataType);
        base.Controls.Add(this.lbOperand);
        base.Controls.Add(this.lbCPUName);
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "S7SymbolEditor";
        base.ShowInTaskbar = false;
        base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.tabControl.ResumeLayout(false);
        this.tabCFC.ResumeLayout(false);
        this.tabDB.ResumeLayout(false);
        this.tabSymbols.ResumeLayout(false);
        this.cmSymbols.ResumeLayout(false);
        this.tabTags.ResumeLayout(false);
        this.tabSearch.ResumeLayout(false);
        this.tabSearch.PerformLayout();
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    /// <summary>
    /// Switches between the two modes. In add mode the buttons read Add and Close and every tree
    /// allows multi-selection, because OnOkClick adds every selected node; otherwise the trees
    /// allow a single selection.
    /// </summary>
    public bool AddMode
    {
        get
        {
            return this.addMode;
        }
        set
        {
            this.addMode = value;
            if (!this.addMode)
            {
                this.btOK.Text = "OK";
                this.btCancel.Text = global::iomf.ioma("Cancel");
            }
            else
            {
                this.btOK.Text = global::iomf.ioma("Add");
                this.btCancel.Text = global::iomf.ioma("Close");
            }
            this.treeCFC.SelectMode = (this.addMode ? SelectMode.Multiple : SelectMode.Single);
            this.treeDB.SelectMode = (this.addMode ? SelectMode.Multiple : SelectMode.Single);
            this.treeSymbols.SelectMode = (this.addMode ? SelectMode.Multiple : SelectMode.Single);
            this.treeSearch.SelectMode = (this.addMode ? SelectMode.Multiple : SelectMode.Single);
            this.treeTags.SelectMode = (this.addMode ? SelectMode.Multiple : SelectMode.Single);
        }
    }

    /// <summary>
    /// Changing the mode reclassifies every symbol, so icons and, with filtering on, the trees
    /// themselves are refreshed; setting the same value does nothing.
    /// </summary>
    public DataTypeMode DataType
    {
        get
        {
            return this.dataTypeMode;
        }
        set
        {
            if (this.dataTypeMode != value)
            {
                this.dataTypeMode = value;
                this.RefreshIcons();
            }
        }
    }

    /// <summary>
    /// A change also reruns RefreshIcons, because GetSymbolIcon rejects array symbols when arrays
    /// are not allowed.
    /// </summary>
    public bool AllowArrays
    {
        get
        {
            return this.allowArrays;
        }
        set
        {
            if (this.allowArrays != value)
            {
                this.allowArrays = value;
                this.RefreshIcons();
            }
        }
    }

    /// <summary>
    /// Setting this raises tbSymbol's TextChanged, so once a CPU is loaded it also looks the name
    /// up and selects the matching node.
    /// </summary>
    public string Symbol
    {
        get
        {
            return this.tbSymbol.Text;
        }
        set
        {
            this.tbSymbol.Text = value;
        }
    }

    /// <summary>
    /// A different name drops the loaded CPU and clears all trees through Reset; the new CPU is
    /// loaded by LoadCpu the next time the form becomes visible.
    /// </summary>
    public string CpuName
    {
        get
        {
            return this.cpuName;
        }
        set
        {
            if (!(this.cpuName == value))
            {
                this.cpuName = value;
                this.lbCPUName.Text = this.cpuName;
                this.Reset();
            }
        }
    }

    /// <summary>
    /// Reflects the ioci value of the last CPU loaded by LoadCpu.
    /// </summary>
    public bool IsTiaMode
    {
        get
        {
            return this.tiaMode;
        }
    }

    /// <summary>
    /// Only in tia mode does a change clear everything through Reset so the trees are rebuilt on
    /// the next load, since AddBlocks skips tia data blocks based on this flag; GetSymbolIcon reads
    /// it in every mode.
    /// </summary>
    public bool AllowOptimized
    {
        get
        {
            return this.allowOptimized;
        }
        set
        {
            if (this.allowOptimized != value)
            {
                this.allowOptimized = value;
                if (this.IsTiaMode)
                {
                    this.Reset();
                }
            }
        }
    }

    /// <summary>
    /// Returns null unless the operand label is green, i.e. UpdateOperandInfo classed the current
    /// entry as IconOk. A name that iomads.ioma cannot resolve is turned into a new iocayz built
    /// from the labels and rawDataType; the operand passed in is the ConvertMnemonics form shown in
    /// the label.
    /// </summary>
    public iocayz SelectedSymbol
    {
        get
        {
            if (this.lbOperand.BackColor != Color.Lime)
            {
                return null;
            }
            iocayw cpuSymbols = iomads.ioma.ioca(this.cpuName);
            iocayz symbol = iomads.ioma.ioca(this.tbSymbol.Text, cpuSymbols);
            if (symbol != null)
            {
                return symbol;
            }
            return new iocayz(null, this.tbSymbol.Text, this.lbOperand.Text, this.rawDataType, this.lbComment.Text);
        }
    }

    /// <summary>
    /// Drops the CPU and clears every tree. Clearing the text afterwards still raises
    /// OnSymbolTextChanged, which returns at once because cpu is now null.
    /// </summary>
    public void Reset()
    {
        this.cpu = null;
        this.updating = true;
        this.treeCFC.Nodes.Clear();
        this.treeDB.Nodes.Clear();
        this.treeSymbols.Nodes.Clear();
        this.treeSearch.Nodes.Clear();
        this.treeTags.Nodes.Clear();
        this.updating = false;
        this.tbSymbol.Text = "";
        this.btCreateAdb.Enabled = false;
    }

    /// <summary>
    /// In add mode, every selected node that resolves to an iocayz passing ioca(allowOptimized) and
    /// the data type check is collected and handed to owner.iooj; in the other mode the view
    /// preferences are saved and the dialog closes with OK.
    /// </summary>
    private void OnOkClick(object sender, EventArgs e)
    {
        if (this.addMode)
        {
            List<Node> list = this.GetSelectedNodes();
            List<iocayz> list2 = new List<iocayz>();
            foreach (Node selectedNode in list)
            {
                iocayz symbol = this.GetSymbolObject(selectedNode) as iocayz;
                if (symbol != null && symbol.ioca(this.allowOptimized))
                {
                    // Auto accepts every symbol; otherwise "ioca is 0" must equal "mode is
                    // Digital". E.g. Digital with ioca 0 gives true == true and is accepted, while
                    // Analog with ioca 0 gives true == false and is skipped.
                    if (this.DataType == DataTypeMode.Auto || (symbol.ioca == 0) == (this.DataType == DataTypeMode.Digital))
                    {
                        // Non-array symbols (iolc false), and those with iole or iold set, are
                        // added as they are; other arrays either go in whole when their ioca flag
                        // is true or prompt the user below.
                        if (!symbol.iolc || symbol.iole || symbol.iold)
                        {
                            list2.Add(symbol);
                        }
                        else
                        {
                            iocaza array = symbol as iocaza;
                            if (array.ioca)
                            {
                                list2.Add(symbol);
                            }
                            else
                            {
                                // Asks how much of the array to add. Extra button 0 adds elements
                                // 0 to num - 1 one by one, button 1 adds only element 0, and a
                                // negative result, from dismissing the dialog, leaves OnOkClick
                                // without calling owner.iooj, so nothing from this selection is
                                // added.
                                int num = array.ioca();
                                // The two extra button texts are joined with '|' into one string,
                                // each localized through iomf.ioma; the first embeds the element
                                // count.
                                string extraButtons = global::iomf.ioma("S7AddArrayTaskAddFull", (object)num) + "|" + global::iomf.ioma("S7AddArrayTaskAddFirst");
                                int value = qualelia.View.Utility.TaskDialog.cTaskDialog.ShowCommandBox(this, this.Text, global::iomf.ioma("S7AddArrayTaskMain", iocayu.ioca(array.iony()), array.iolb), "", "", "", "", extraButtons, true, qualelia.View.Utility.TaskDialog.eSysIcons.Question, qualelia.View.Utility.TaskDialog.eSysIcons.Information);
                                if (value < 0)
                                {
                                    return;
                                }
                                if (value == 0)
                                {
                                    for (int i = 0; i < num; i++)
                                    {
                                        list2.Add(array.ioca(i));
                                    }
                                }
                                else
                                {
                                    list2.Add(array.ioca(0));
                                }
                            }
                        }
                    }
                }
            }
            // Called even when nothing qualified, in which case an empty list is passed.
            this.owner.iooj(list2);
            // After adding a single node with the OK button itself, the selection moves to the
            // next leaf so repeated Add clicks walk through the symbols; a double-click passes the
            // tree as sender and so does not advance.
            if (list.Count == 1 && sender == this.btOK)
            {
                Node node = this.FindNextLeaf(list[0]);
                if (node != null)
                {
                    // Clears the highlight colour that OnNodeSelected gave the previous node
                    // before selecting the next one.
                    list[0].ResetForeColor();
                    node.TreeControl.ClearSelection();
                    node.TreeControl.SelectedNode = node;
                    return;
                }
            }
        }
        else
        {
            // Saving the filter and sort preferences here and in OnCancelClick covers both ways of
            // closing the dialog.
            Profiler.WriteProfileBool("S7Config", "ShowOnlyAllowed", this.showOnlyAllowed);
            Profiler.WriteProfileBool("S7Config", "SortSymbolsByOperand", this.sortByOperand);
            base.DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Preferences are saved in both modes. In add mode the form is only hidden, so the loaded CPU
    /// and trees survive, and LoadCpu returns early when it is shown again.
    /// </summary>
    private void OnCancelClick(object sender, EventArgs e)
    {
        Profiler.WriteProfileBool("S7Config", "ShowOnlyAllowed", this.showOnlyAllowed);
        Profiler.WriteProfileBool("S7Config", "SortSymbolsByOperand", this.sortByOperand);
        if (this.addMode)
        {
            base.Hide();
            return;
        }
        base.DialogResult = DialogResult.Cancel;
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
    }

    /// <summary>
    /// Each time the form is shown the CPU is loaded if needed; LoadCpu returns at once when a CPU
    /// is already loaded.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        if (base.Visible)
        {
            this.LoadCpu();
        }
    }

    /// <summary>
    /// Loads the CPU named by cpuName once, adapts the tab layout to its ioci value, fills the
    /// trees and moves to a tab that has content.
    /// </summary>
    private void LoadCpu()
    {
        if (this.cpu != null)
        {
            return;
        }
        this.cpu = iomads.ioma.ioca(this.cpuName);
        // Creating the ADB needs a loaded CPU, so the button follows whether the lookup succeeded.
        this.btCreateAdb.Enabled = (this.cpu != null);
        this.FillLanguages();
        if (this.cpu == null)
        {
            return;
        }
        // The layout only changes when ioci differs from the current mode; updating keeps
        // OnTabSelectionChanged quiet while pages are removed and inserted.
        if (this.cpu.ioci != this.tiaMode)
        {
            this.updating = true;
            this.tiaMode = this.cpu.ioci;
            if (this.tiaMode)
            {
                if (this.tabCFC.Parent != null)
                {
                    this.treeCFC.Nodes.Clear();
                    this.tabControl.TabPages.Remove(this.tabCFC);
                }
                this.tabDB.ImageIndex = iomadt.IconS7NoPlc;
                if (this.tabSymbols.Parent != null)
                {
                    this.treeSymbols.Nodes.Clear();
                    this.tabControl.TabPages.Remove(this.tabSymbols);
                }
                if (this.tabTags.Parent == null)
                {
                    // With CFC and Symbols removed, the pages are DB and Search, so inserting at 1
                    // gives DB, Tags, Search.
                    this.tabControl.TabPages.Insert(1, this.tabTags);
                }
            }
            else
            {
                if (this.tabCFC.Parent == null)
                {
                    // Inserting CFC at 0 and then Symbols at 2 restores the order CFC, DB, Symbols
                    // before the remaining pages.
                    this.tabControl.TabPages.Insert(0, this.tabCFC);
                }
                this.tabDB.ImageIndex = iomadt.IconS7;
                if (this.tabSymbols.Parent == null)
                {
                    this.tabControl.TabPages.Insert(2, this.tabSymbols);
                }
                if (this.tabTags.Parent != null)
                {
                    this.treeTags.Nodes.Clear();
                    this.tabControl.TabPages.Remove(this.tabTags);
                }
            }
            this.updating = false;
        }
        using (new WaitCursor())
        {
            // When the CPU's iocg value is false, a modal iomadu dialog is run for it before any
            // tree is filled.
            if (!this.cpu.iocg)
            {
                iomadu loadDialog = new iomadu(this.cpu);
                loadDialog.ShowDialog(this.ParentForm);
                loadDialog.Dispose();
            }
            // The CFC, DB and Tags fills build only the tree of the selected tab and mark the
            // others dirty; the symbol tree is always built at once.
            this.FillCfcTree();
            this.FillDbTree();
            this.FillSymbolTree();
            this.FillTagsTree();
            // If the current tab's tree is empty, each tab is selected in turn until one has
            // nodes. The tab is selected before its count is checked because selecting it lets
            // OnTabSelectionChanged fill a dirty tree; if all are empty, the original tab is
            // restored.
            int selectedIndex = this.tabControl.SelectedIndex;
            if ((this.tabControl.TabPages[selectedIndex].Tag as TreeControl).Nodes.Count == 0)
            {
                bool flag = false;
                for (int i = 0; i < this.tabControl.TabPages.Count; i++)
                {
                    this.tabControl.SelectedIndex = i;
                    if ((this.tabControl.TabPages[i].Tag as TreeControl).Nodes.Count > 0)
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    this.tabControl.SelectedIndex = selectedIndex;
                }
            }
            // Repeats the lookup for text entered before the CPU was loaded, so the matching node
            // gets selected now.
            this.OnSymbolTextChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Shows a node's symbol in the text box and labels. Holding updating stops the text change
    /// from running the lookup in OnSymbolTextChanged, which would move the tree selection again.
    /// </summary>
    private void ShowSymbol(CSymbolObject symbolObject)
    {
        this.updating = true;
        this.tbSymbol.Text = ((symbolObject != null) ? this.StripPrefix(symbolObject.GetFullSymbolName()) : "");
        this.UpdateOperandInfo(symbolObject);
        this.updating = false;
    }

    /// <summary>
    /// Replaces every occurrence of the letters, not only a leading one; with englishMnemonics
    /// true, "E1.0" becomes "I1.0" and "A4.2" becomes "Q4.2", and the other branch maps back.
    /// </summary>
    private string ConvertMnemonics(string operand)
    {
        if (this.englishMnemonics)
        {
            operand = operand.Replace("E", "I");
            operand = operand.Replace("A", "Q");
            operand = operand.Replace("Z", "C");
        }
        else
        {
            operand = operand.Replace("I", "E");
            operand = operand.Replace("Q", "A");
            operand = operand.Replace("C", "Z");
        }
        return operand;
    }

    /// <summary>
    /// Fills the three info labels and colours them: green for IconOk, yellow for IconTagAddressOk,
    /// red otherwise for symbols, grey for data blocks and anything else. OK is enabled only when
    /// green, which SelectedSymbol also relies on.
    /// </summary>
    private void UpdateOperandInfo(CSymbolObject symbolObject)
    {
        Color color = Color.LightGray;
        if (symbolObject is iocayz)
        {
            iocayz symbol = symbolObject as iocayz;
            this.lbOperand.Text = this.ConvertMnemonics(symbol.iokz);
            this.lbDataType.Text = symbol.iolb;
            this.rawDataType = symbol.iola;
            this.lbComment.Text = symbol.iocb;
            int num = this.GetSymbolIcon(symbol);
            if (num == iomadt.IconOk)
            {
                color = Color.Lime;
            }
            else if (num == iomadt.IconTagAddressOk)
            {
                color = Color.Yellow;
            }
            else
            {
                color = Color.Red;
            }
        }
        else if (symbolObject is iocayy && (symbolObject as iocayy).IsDataBlock)
        {
            iocayy block = symbolObject as iocayy;
            int num2 = block.ioca();
            // A negative block number is shown as "OPT" instead of a DB number.
            if (num2 >= 0)
            {
                this.lbOperand.Text = "DB" + num2.ToString();
            }
            else
            {
                this.lbOperand.Text = "OPT";
            }
            this.lbDataType.Text = "DB";
            this.lbComment.Text = block.iocb;
            this.rawDataType = "";
        }
        else
        {
            this.lbOperand.Text = "??";
            this.lbDataType.Text = "??";
            this.lbComment.Text = "??";
            this.rawDataType = "";
        }
        this.lbOperand.BackColor = color;
        this.lbDataType.BackColor = color;
        this.lbComment.BackColor = color;
        this.btOK.Enabled = (color == Color.Lime);
    }

    /// <summary>
    /// Returns the text after the first backslash only when at least two characters follow it, e.g.
    /// "PLC\Motor" gives "Motor" but "PLC\M" gives an empty string. A name without a backslash, or
    /// with one at index 0, is returned unchanged.
    /// </summary>
    private string StripPrefix(string name)
    {
        int num = name.IndexOf('\\');
        if (num > 0)
        {
            if (name.Length > num + 2)
            {
                return name.Substring(num + 1, name.Length - num - 1);
            }
            return string.Empty;
        }
        return name;
    }

    /// <summary>
    /// Filling the Symbols tab can take a while, so the wait cursor is shown before the switch and
    /// reset at the start of OnTabSelectionChanged.
    /// </summary>
    private void OnTabSelectionChanging(TabControl control, TabPage oldPage, TabPage newPage)
    {
        if (newPage == this.tabSymbols)
        {
            this.Cursor = Cursors.WaitCursor;
        }
    }

    /// <summary>
    /// Rebuilds the tree of the newly shown tab if it was marked dirty, then shows that tree's
    /// selected node in the labels, or clears them when nothing is selected. The Symbols and Search
    /// trees have no dirty flag: one is always filled directly, the other only by a search.
    /// </summary>
    private void OnTabSelectionChanged(TabControl control, TabPage oldPage, TabPage newPage)
    {
        this.Cursor = Cursors.Default;
        if (this.updating)
        {
            return;
        }
        TreeControl treeControl = null;
        if (this.tabCFC.Selected)
        {
            if (this.cfcTreeDirty)
            {
                using (new WaitCursor())
                {
                    this.FillCfcTree();
                }
            }
            treeControl = this.treeCFC;
        }
        else if (this.tabDB.Selected)
        {
            if (this.dbTreeDirty)
            {
                using (new WaitCursor())
                {
                    this.FillDbTree();
                }
            }
            treeControl = this.treeDB;
        }
        else if (this.tabTags.Selected)
        {
            if (this.tagsTreeDirty)
            {
                using (new WaitCursor())
                {
                    this.FillTagsTree();
                }
            }
            treeControl = this.treeTags;
        }
        else if (this.tabSymbols.Selected)
        {
            treeControl = this.treeSymbols;
        }
        else if (this.tabSearch.Selected)
        {
            treeControl = this.treeSearch;
        }
        // The call goes through OnNodeSelected, so the node also gets the selection colour again.
        if (treeControl != null && treeControl.SelectedNode != null)
        {
            this.OnNodeSelected(treeControl, new NodeEventArgs(treeControl.SelectedNode));
            return;
        }
        this.ShowSymbol(null);
    }

    /// <summary>
    /// Classifies a symbol for the current settings. Symbols failing ioca(allowOptimized) are not
    /// allowed, and so are arrays when arrays are disallowed. Otherwise Analog wants ioca non-zero,
    /// Digital wants ioca zero, Dig512 wants ioca 2, 4 or 13, and Auto accepts all. A mismatch
    /// gives IconTagAddressOk, e.g. Digital with ioca 3 shows yellow and disables OK.
    /// </summary>
    private int GetSymbolIcon(iocayz symbol)
    {
        if (symbol.ioca(this.allowOptimized))
        {
            if (!this.AllowArrays && ((symbol.iold || symbol.iole) && !(symbol as iocaza).ioca))
            {
                return iomadt.IconNotAllowed;
            }
            switch (this.dataTypeMode)
            {
                case DataTypeMode.Analog:
                    if (symbol.ioca == 0)
                    {
                        return iomadt.IconTagAddressOk;
                    }
                    return iomadt.IconOk;
                case DataTypeMode.Digital:
                    if (symbol.ioca != 0)
                    {
                        return iomadt.IconTagAddressOk;
                    }
                    return iomadt.IconOk;
                case DataTypeMode.Dig512:
                    if (symbol.ioca != 2 && symbol.ioca != 4 && symbol.ioca != 13)
                    {
                        return iomadt.IconTagAddressOk;
                    }
                    return iomadt.IconOk;
                default:
                    return iomadt.IconOk;
            }
        }
        return iomadt.IconNotAllowed;
    }

    /// <summary>
    /// With filtering on, a new classification changes which nodes exist, not just their icons, so
    /// the trees are rebuilt instead; that path does nothing while updating is set.
    /// </summary>
    private void RefreshIcons()
    {
        if (!this.showOnlyAllowed)
        {
            this.RefreshIcons(this.treeCFC.Nodes);
            this.RefreshIcons(this.treeDB.Nodes);
            this.RefreshIcons(this.treeSymbols.Nodes);
            this.RefreshIcons(this.treeSearch.Nodes);
            this.RefreshIcons(this.treeTags.Nodes);
            return;
        }
        this.OnShowAllowedOnlyChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Recursively resets icons for the current classification. Array nodes add the array offset,
    /// and their already built element children all take the icon of element 0. Nodes not tagged
    /// with an iocayz, such as folders and blocks, are only descended into.
    /// </summary>
    private void RefreshIcons(NodeCollection nodes)
    {
        foreach (Node node in nodes)
        {
            iocayz symbol = node.Tag as iocayz;
            if (symbol != null)
            {
                int num = this.GetSymbolIcon(symbol);
                node.ImageIndex = (node.SelectedImageIndex = num);
                iocaza array = symbol as iocaza;
                if (array != null)
                {
                    node.ImageIndex += iomadt.ArrayIconOffset;
                    node.SelectedImageIndex = node.ImageIndex;
                    // A first child still tagged DummyArrayTag means the elements were never
                    // built, so there is nothing to update below.
                    if (node.Nodes.Count > 0 && node.Nodes[0].Tag != iomadt.DummyArrayTag)
                    {
                        num = this.GetSymbolIcon(array.ioca(0));
                        foreach (Node node2 in node.Nodes)
                        {
                            node2.ImageIndex = (node2.SelectedImageIndex = num);
                        }
                    }
                }
            }
            else if (node.Nodes.Count > 0)
            {
                this.RefreshIcons(node.Nodes);
            }
        }
    }

    /// <summary>
    /// Looks the typed name up through iomads.ioma, shows what was found and selects the matching
    /// node. The folder name picks the tab: SYMBOL gives Symbols, DBS or BLOCKS gives DB, TAGS
    /// gives Tags, and any other name gives the CFC tree via its dotted folder path.
    /// </summary>
    private void OnSymbolTextChanged(object sender, EventArgs e)
    {
        if (this.updating || this.cpu == null)
        {
            return;
        }
        string text = this.tbSymbol.Text;
        iocayw cpuSymbols = iomads.ioma.ioca(this.cpuName);
        iocayx folder;
        iocayy block;
        iocayz symbol;
        // Folder, block and symbol come back as separate results; with no folder found, the info
        // is updated but every tree is left without a selection.
        iomads.ioma.ioca(text, cpuSymbols, out folder, out block, out symbol);
        if (symbol != null)
        {
            this.UpdateOperandInfo(symbol);
        }
        else
        {
            this.UpdateOperandInfo(block);
        }
        // updating stays set for all selection changes below so OnNodeSelected does not overwrite
        // the typed text; the finally block clears it on every early return too.
        this.updating = true;
        try
        {
            this.treeCFC.DeselectAll();
            this.treeDB.DeselectAll();
            this.treeSymbols.DeselectAll();
            this.treeTags.DeselectAll();
            this.treeSearch.DeselectAll();
            if (folder != null)
            {
                using (new WaitCursor())
                {
                    string a = folder.Name.ToUpper();
                    // Symbol tree nodes are flat and found by their text, compared without regard
                    // to case.
                    if (a == "SYMBOL")
                    {
                        this.tabSymbols.Selected = true;
                        if (symbol != null)
                        {
                            Node node = this.FindNodeByText(this.treeSymbols.Nodes, symbol.Name);
                            this.treeSymbols.SelectedNode = node;
                        }
                    }
                    else
                    {
                        TreeControl treeControl;
                        if (a == "DBS" || a == "TAGS" || a == "BLOCKS")
                        {
                            if (a == "TAGS")
                            {
                                treeControl = this.treeTags;
                                this.tabTags.Selected = true;
                                if (this.tagsTreeDirty)
                                {
                                    this.FillTagsTree();
                                }
                            }
                            else
                            {
                                treeControl = this.treeDB;
                                this.tabDB.Selected = true;
                                if (this.dbTreeDirty)
                                {
                                    this.FillDbTree();
                                }
                            }
                            // Without a block only the tab changes; the return still passes
                            // through finally.
                            if (block == null)
                            {
                                return;
                            }
                            if (symbol != null)
                            {
                                Node node2 = this.FindSymbolNode(treeControl, symbol);
                                if (node2 != null)
                                {
                                    treeControl.SelectedNode = node2;
                                    return;
                                }
                            }
                            Node node3 = null;
                            Node node4 = this.FindNodeByTag(treeControl.Nodes, block);
                            if (node4 != null)
                            {
                                // The block node is expanded so its placeholder is replaced by
                                // symbol nodes. When the tree has no window handle yet, the
                                // handler is called directly so the symbols exist before
                                // FindSymbolNode searches for them.
                                node4.Expand();
                                if (!treeControl.IsHandleCreated)
                                {
                                    this.OnBeforeExpand(treeControl, new CancelNodeEventArgs(node4));
                                }
                                node3 = node4;
                                if (symbol != null)
                                {
                                    Node node5 = this.FindSymbolNode(treeControl, symbol);
                                    if (node5 != null)
                                    {
                                        node3 = node5;
                                    }
                                }
                            }
                            treeControl.SelectedNode = node3;
                        }
                        else
                        {
                            this.tabCFC.Selected = true;
                            if (this.cfcTreeDirty)
                            {
                                this.FillCfcTree();
                            }
                            if (symbol != null)
                            {
                                Node node6 = this.FindSymbolNode(this.treeCFC, symbol);
                                if (node6 != null)
                                {
                                    this.treeCFC.SelectedNode = node6;
                                    return;
                                }
                            }
                            // A CFC folder name such as "Plant.Area1" is walked one part at a
                            // time, matching the nesting built by FillCfcTree; any missing part
                            // ends the navigation with nothing selected.
                            string[] array = folder.Name.Split(iomadt.DotSeparator);
                            Node node7 = null;
                            Node node8 = null;
                            NodeCollection nodeCollection = this.treeCFC.Nodes;
                            foreach (string text2 in array)
                            {
                                if (node7 != null)
                                {
                                    node7.Expand();
                                }
                                node8 = this.FindNodeByText(nodeCollection, text2);
                                if (node8 == null)
                                {
                                    return;
                                }
                                node8.Expand();
                                if (!this.treeCFC.IsHandleCreated)
                                {
                                    this.OnBeforeExpand(this.treeCFC, new CancelNodeEventArgs(node8));
                                }
                                node7 = node8;
                                nodeCollection = node8.Nodes;
                            }
                            // Without a block the folder path is expanded but no node is selected.
                            if (node7 == null || block == null)
                            {
                                return;
                            }
                            // The block node is found by its text under the last folder, then
                            // expanded in the same way as in the DB branch.
                            node8 = this.FindNodeByText(nodeCollection, block.Name);
                            if (node8 != null)
                            {
                                node8.Expand();
                                if (!this.treeCFC.IsHandleCreated)
                                {
                                    this.OnBeforeExpand(this.treeCFC, new CancelNodeEventArgs(node8));
                                }
                                node7 = node8;
                                if (symbol != null)
                                {
                                    Node node9 = this.FindSymbolNode(this.treeCFC, symbol);
                                    if (node9 != null)
                                    {
                                        node7 = node9;
                                    }
                                }
                            }
                            this.treeCFC.SelectedNode = node7;
                        }
                    }
                    return;
                }
            }
        }
        finally
        {
            this.updating = false;
        }
    }

    /// <summary>
    /// Searches a single level only and compares without regard to case.
    /// </summary>
    private Node FindNodeByText(NodeCollection nodes, string text)
    {
        foreach (Node node in nodes)
        {
            if (string.Compare(node.Text, text, true) == 0)
            {
                return node;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches tags by reference. It descends only into nodes whose Tag is null, such as the path
    /// nodes made by GetFolderNodes, not into block or symbol nodes.
    /// </summary>
    private Node FindNodeByTag(NodeCollection nodes, object tag)
    {
        foreach (Node node in nodes)
        {
            if (node.Tag == tag)
            {
                return node;
            }
            if (node.Tag == null && node.Nodes.Count > 0)
            {
                Node node2 = this.FindNodeByTag(node.Nodes, tag);
                if (node2 != null)
                {
                    return node2;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Finds a symbol node by the key AddSymbols and AddArrayElements store. For a symbol with iolc
    /// set whose node is not built yet, the node found by the key symbol.ioca() is expanded to
    /// create the children, and the lookup is repeated.
    /// </summary>
    private Node FindSymbolNode(TreeControl tree, iocayz symbol)
    {
        Node node = tree.GetNodeFromKey(symbol.GetFullSymbolName());
        if (node != null)
        {
            return node;
        }
        if (symbol.iolc)
        {
            Node nodeFromKey = tree.GetNodeFromKey(symbol.ioca());
            if (nodeFromKey != null)
            {
                nodeFromKey.Expand();
                if (!tree.IsHandleCreated)
                {
                    this.OnBeforeExpand(tree, new CancelNodeEventArgs(nodeFromKey));
                }
                node = tree.GetNodeFromKey(symbol.GetFullSymbolName());
                if (node != null)
                {
                    return node;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Picks a block icon: non-data blocks get IconTag or, in tia mode, IconFB; data blocks get
    /// IconDB, or in tia mode IconFB2 or IconF depending on the block's iocc value.
    /// </summary>
    protected int GetBlockIcon(iocayy block, bool isDb, bool tia)
    {
        if (!isDb)
        {
            if (!tia)
            {
                return iomadt.IconTag;
            }
            return iomadt.IconFB;
        }
        if (!tia)
        {
            return iomadt.IconDB;
        }
        int num = block.iocc;
        if (num == 1 || num == 2 || num == 6 || num == 7)
        {
            return iomadt.IconFB2;
        }
        return iomadt.IconF;
    }

    /// <summary>
    /// Adds one node per block of the folder, each with a DummyFB placeholder so its symbols are
    /// loaded on first expansion, and the block set as Tag.
    /// </summary>
    private void AddBlocks(NodeCollection nodes, iocayx folder, bool isDb)
    {
        NodeCollection nodeCollection = null;
        string text = "";
        foreach (iocayy block in folder.iocdu)
        {
            NodeCollection nodeCollection2 = nodes;
            string text2 = block.Name;
            if (this.tiaMode)
            {
                // With filtering on, optimized-access checks off and a data block tree, tia blocks
                // whose iocb() is true are left out.
                if (isDb && !this.allowOptimized && this.showOnlyAllowed && block.iocb())
                {
                    continue;
                }
                int num = iocat.ioca(text2, '.');
                if (num < 0)
                {
                    nodeCollection2 = nodes;
                }
                else
                {
                    string text3 = text2.Substring(0, num);
                    // Consecutive blocks with the same dotted prefix reuse the cached collection
                    // instead of walking the path again; a different prefix rebuilds or finds it
                    // through GetFolderNodes.
                    if (text3 != text)
                    {
                        text = text3;
                        nodeCollection = this.GetFolderNodes(nodes, text, true);
                    }
                    nodeCollection2 = nodeCollection;
                    text2 = text2.Substring(num + 1);
                }
            }
            // A positive DB number is appended when the name differs from it, e.g. block "Motor"
            // with number 5 shows as "Motor (DB5)", while a block named "DB5" stays "DB5".
            if (isDb && block.ioca() > 0)
            {
                string text4 = "DB" + block.ioca().ToString();
                if (text4 != text2)
                {
                    text2 = text2 + " (" + text4 + ")";
                }
            }
            Node node = new Node(text2, this.GetBlockIcon(block, isDb, this.tiaMode));
            node.Tag = block;
            // The placeholder makes the tree show an expander before any symbols are loaded.
            node.Nodes.Add(this.CreateDummyFBNode());
            nodeCollection2.Add(node);
        }
    }

    /// <summary>
    /// Fills a block node with its symbols on expansion. Dotted names are nested into path nodes,
    /// array element names ending in "]" are grouped under a shared node, and symbols with iolc set
    /// get a DummyArray placeholder for their elements.
    /// </summary>
    private void AddSymbols(NodeCollection nodes, iocayy block)
    {
        block.ioca();
        NodeCollection nodeCollection = null;
        string text = "";
        foreach (iocayz symbol in block.iocdw)
        {
            int num = this.GetSymbolIcon(symbol);
            // With filtering on, only symbols classed IconOk get nodes.
            if (!this.showOnlyAllowed || num == iomadt.IconOk)
            {
                int num2 = iocat.ioca(symbol.Name, '.');
                NodeCollection nodeCollection2;
                string text2;
                if (num2 > 0)
                {
                    string text3 = symbol.Name.Substring(0, num2);
                    if (text3 != text)
                    {
                        text = text3;
                        nodeCollection = this.GetFolderNodes(nodes, text, false);
                    }
                    nodeCollection2 = nodeCollection;
                    text2 = symbol.Name.Substring(num2 + 1);
                }
                else
                {
                    nodeCollection2 = nodes;
                    text2 = symbol.Name;
                }
                // Grouping example: for "Grp.Val[2]" split at index 3, the path node is "Grp", the
                // group node "Val" (text between the split and the last '['), and the element node
                // "Val[2]" goes under it. The first such element creates the group, tagged with
                // that element and shown with the array icon.
                if (symbol.iold && symbol.Name.EndsWith("]"))
                {
                    int num3 = symbol.Name.LastIndexOf('[');
                    if (num3 > 0)
                    {
                        string text4 = symbol.Name.Substring(num2 + 1, num3 - (num2 + 1));
                        Node node;
                        if (!this.TryFindNode(text4, nodeCollection2, out node))
                        {
                            node = new Node(text4, num + iomadt.ArrayIconOffset);
                            node.Tag = symbol;
                            nodeCollection2.Add(node);
                        }
                        nodeCollection2 = node.Nodes;
                    }
                }
                Node node2 = new Node(text2, num);
                node2.Tag = symbol;
                // The key is what FindSymbolNode looks up with GetNodeFromKey.
                node2.Key = symbol.ioca();
                nodeCollection2.Add(node2);
                // Array symbols get the array icon variant and a placeholder; AddArrayElements
                // builds the elements when the node is expanded.
                if (symbol.iolc)
                {
                    node2.ImageIndex += iomadt.ArrayIconOffset;
                    node2.SelectedImageIndex = node2.ImageIndex;
                    node2.Nodes.Add(this.CreateDummyArrayNode());
                }
            }
        }
    }

    /// <summary>
    /// Walks a dotted path, reusing or creating one node per part, and returns the children of the
    /// innermost one. Tia block paths skip their first part and use IconFBDB; others use IconDB.
    /// </summary>
    private NodeCollection GetFolderNodes(NodeCollection nodes, string path, bool isBlock)
    {
        int i = 0;
        int num = iomadt.IconDB;
        if (isBlock && this.tiaMode)
        {
            i = 1;
            num = iomadt.IconFBDB;
        }
        List<string> list = iocat.ioca(path, '.', true);
        while (i < list.Count)
        {
            string text = list[i];

            // A part ending in "]" first gets a marker node named by the text before '[', e.g.
            // "A.B[1]" builds A, then marker "B", then "B[1]" under the marker.
            if (text.EndsWith("]"))
            {
                int num2 = text.LastIndexOf('[');
                if (num2 > 0)
                {
                    string text2 = text.Substring(0, num2);
                    Node node;
                    if (!this.TryFindNode(text2, nodes, out node))
                    {
                        Node node2 = new Node(text2, iomadt.IconMarker);
                        nodes.Add(node2);
                        nodes = node2.Nodes;
                    }
                    else
                    {
                        nodes = node.Nodes;
                    }
                }
            }
            Node node3;
            if (!this.TryFindNode(text, nodes, out node3))
            {
                Node node4 = new Node(text, num);
                nodes.Add(node4);
                nodes = node4.Nodes;
            }
            else
            {
                nodes = node3.Nodes;
            }
            i++;
        }
        return nodes;
    }

    /// <summary>
    /// Exact, case-sensitive search from the last node backwards; nodes are appended in order, so
    /// the most recently added one is checked first.
    /// </summary>
    private bool TryFindNode(string text, NodeCollection nodes, out Node found)
    {
        found = null;
        // On a miss, found is left pointing at the first node checked, but the false result is
        // what callers test.
        for (int i = nodes.Count - 1; i >= 0; i--)
        {
            found = nodes[i];
            if (found.Text == text)
            {
                nodes = found.Nodes;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates the element nodes of an array. Each node's text is the last dotted part of the array
    /// name plus the element suffix, its Tag is the integer index, and its Key is the array's key
    /// prefix plus that suffix, as FindSymbolNode expects.
    /// </summary>
    private void AddArrayElements(NodeCollection nodes, iocaza array)
    {
        int num = array.ioca();
        string text = array.Name;
        List<string> list = iocat.ioca(text, '.', true);
        text = list[list.Count - 1];
        string text2 = ((iocayz)array).ioca();
        // Element numbering starts at 2 when iold is set, otherwise at 0; the icon is computed
        // once from the first created element and reused for all.
        int num2 = (array.iold) ? 2 : 0;
        int num3 = this.GetSymbolIcon(array.ioca(num2));
        for (int i = num2; i < num; i++)
        {
            // The suffix for index i comes from the iocayz ioca(int) overload, called through a
            // cast on the array.
            string text3 = ((iocayz)array).ioca(i);
            Node node = new Node(text + text3, num3);
            node.Tag = i;
            node.Key = text2 + text3;
            nodes.Add(node);
        }
    }

    /// <summary>
    /// Resolves a node to its symbol object: either the Tag itself, or, for an array element node
    /// tagged with its index, the element fetched from the parent's iocaza. Folder and search
    /// header nodes give null.
    /// </summary>
    private CSymbolObject GetSymbolObject(Node node)
    {
        CSymbolObject symbolObject = node.Tag as CSymbolObject;
        if (symbolObject != null)
        {
            return symbolObject;
        }
        if (node.Parent != null && node.Tag is int)
        {
            int arrayIndex = (int)node.Tag;
            iocaza array = node.Parent.Tag as iocaza;
            if (array != null)
            {
                return array.ioca(arrayIndex);
            }
        }
        return null;
    }

    /// <summary>
    /// The selection colour is applied even while updating, so nodes selected by code are
    /// highlighted too; only the info update is skipped then.
    /// </summary>
    private void OnNodeSelected(TreeControl tree, NodeEventArgs e)
    {
        if (e.Node == null)
        {
            return;
        }
        e.Node.ForeColor = tree.SelectedForeColor;
        if (this.updating)
        {
            return;
        }
        CSymbolObject symbolObject = this.GetSymbolObject(e.Node);
        this.ShowSymbol(symbolObject);
    }

    private void OnNodeDeselected(TreeControl tree, NodeEventArgs e)
    {
        if (e.Node != null)
        {
            e.Node.ResetForeColor();
        }
    }

    /// <summary>
    /// Treats a double-click as OK only when OK is enabled and the pointer is over the selected
    /// node, so double-clicking an expander or empty space does nothing.
    /// </summary>
    private void OnTreeDoubleClick(object sender, EventArgs e)
    {
        TreeControl treeControl = sender as TreeControl;
        if (this.btOK.Enabled && treeControl != null && treeControl.SelectedNode != null)
        {
            if (treeControl.GetNodeAt(treeControl.PointToClient(Control.MousePosition)) != treeControl.SelectedNode)
            {
                return;
            }
            this.OnOkClick(sender, e);
        }
    }

    /// <summary>
    /// Replaces a placeholder child with real content the first time a node expands: blocks for
    /// DummyFP, symbols for DummyFB, elements for DummyArray. Nodes with other first children are
    /// left alone.
    /// </summary>
    private void OnBeforeExpand(TreeControl tree, CancelNodeEventArgs e)
    {
        // Set while children are being added, so expansion events raised during a fill return at
        // once instead of filling again.
        if (this.expanding)
        {
            return;
        }
        if (e.Node.Nodes.Count < 1)
        {
            return;
        }
        object obj = e.Node.Nodes[0].Tag;
        if (obj == iomadt.DummyFPTag)
        {
            this.expanding = true;
            using (new WaitCursor())
            {
                e.Node.Nodes.RemoveAt(0);
                iocayx folder = e.Node.Tag as iocayx;
                this.AddBlocks(e.Node.Nodes, folder, false);
            }
            this.expanding = false;
            return;
        }
        if (obj == iomadt.DummyFBTag)
        {
            this.expanding = true;
            using (new WaitCursor())
            {
                e.Node.Nodes.RemoveAt(0);
                iocayy block = e.Node.Tag as iocayy;
                this.AddSymbols(e.Node.Nodes, block);
            }
            this.expanding = false;
            return;
        }
        if (obj == iomadt.DummyArrayTag)
        {
            // During ExpandAll in OnSearchClick array placeholders are not filled; cancelling
            // keeps those nodes collapsed.
            if (this.expandingAll)
            {
                e.Cancel = true;
                return;
            }
            this.expanding = true;
            e.Node.Nodes.RemoveAt(0);
            iocaza array = e.Node.Tag as iocaza;
            this.AddArrayElements(e.Node.Nodes, array);
            this.expanding = false;
        }
    }

    /// <summary>
    /// Each placeholder is a real child so the tree shows an expander; only its Tag is checked, the
    /// text is never relied on.
    /// </summary>
    private Node CreateDummyFPNode()
    {
        return new Node("DummyFP")
        {
            Tag = iomadt.DummyFPTag
        };
    }

    private Node CreateDummyFBNode()
    {
        return new Node("DummyFB")
        {
            Tag = iomadt.DummyFBTag
        };
    }

    private Node CreateDummyArrayNode()
    {
        return new Node("DummyArray")
        {
            Tag = iomadt.DummyArrayTag
        };
    }

    /// <summary>
    /// Returns the sorted selection of the tree on the selected tab, or an empty list when no known
    /// tab is selected.
    /// </summary>
    private List<Node> GetSelectedNodes()
    {
        List<Node> list = null;
        if (this.tabCFC.Selected)
        {
            list = this.treeCFC.SortedSelectedNodes;
        }
        else if (this.tabDB.Selected)
        {
            list = this.treeDB.SortedSelectedNodes;
        }
        else if (this.tabSymbols.Selected)
        {
            list = this.treeSymbols.SortedSelectedNodes;
        }
        else if (this.tabSearch.Selected)
        {
            list = this.treeSearch.SortedSelectedNodes;
        }
        else if (this.tabTags.Selected)
        {
            list = this.treeTags.SortedSelectedNodes;
        }
        if (list == null)
        {
            return new List<Node>();
        }
        return list;
    }

    /// <summary>
    /// Walks forward from start through NextNode until it finds a symbol or array element leaf
    /// under some parent. Each candidate is expanded first so a node holding only a placeholder
    /// gets its real children before its child count is checked.
    /// </summary>
    private Node FindNextLeaf(Node start)
    {
        Node node = start.NextNode;
        while (node != null)
        {
            node.Expand();
            if (node.Parent != null && node.Nodes.Count == 0 && (node.Tag is iocayz || node.Tag is int))
            {
                return node;
            }
            node = node.NextNode;
        }
        return null;
    }

    /// <summary>
    /// Builds the CFC tree from every folder except SYMBOL, DBS, BLOCKS and TAGS, compared in upper
    /// case. When the tab is hidden it only marks the tree dirty.
    /// </summary>
    private void FillCfcTree()
    {
        if (this.cpu == null)
        {
            return;
        }
        if (!this.tabCFC.Selected)
        {
            this.cfcTreeDirty = true;
            return;
        }
        this.treeCFC.Nodes.Clear();
        foreach (iocayx folder in this.cpu.iocda)
        {
            string a = folder.Name.ToUpper();
            if (!(a == "SYMBOL") && !(a == "DBS") && !(a == "BLOCKS") && !(a == "TAGS"))
            {
                string name = folder.Name;
                // Dotted folder names nest under an existing node for their first part, so a
                // parent folder has to come earlier in cpu.iocda than its children to receive
                // them.
                NodeCollection nodeCollection = this.GetParentCollection(this.treeCFC.Nodes, ref name);
                Node node = new Node(name, iomadt.IconFolder);
                node.Tag = folder;
                if (folder.iocdu.Capacity > 0)
                {
                    node.Nodes.Add(this.CreateDummyFPNode());
                }
                nodeCollection.Add(node);
            }
        }
        this.cfcTreeDirty = false;
    }

    /// <summary>
    /// Shared separator array for string.Split on '.'.
    /// </summary>
    private static readonly char[] DotSeparator = new char[]
    {
        '.'
    };

    /// <summary>
    /// Finds the collection a dotted name belongs in and trims the matched prefix from name. E.g.
    /// "A.B.C" with nodes A and A/B gives B's children and name "C"; if a part is missing, the
    /// current collection is returned and name keeps the rest, e.g. "X.Y" with no X stays "X.Y" at
    /// the top.
    /// </summary>
    private NodeCollection GetParentCollection(NodeCollection nodes, ref string name)
    {
        string[] array = name.Split(iomadt.DotSeparator);
        if (array.Length <= 1)
        {
            return nodes;
        }
        foreach (Node node in nodes)
        {
            if (node.Text == array[0])
            {
                name = name.Substring(array[0].Length + 1, name.Length - array[0].Length - 1);
                return this.GetParentCollection(node.Nodes, ref name);
            }
        }
        return nodes;
    }

    /// <summary>
    /// Builds the DB tree from the blocks of the first folder named DBS or BLOCKS, or marks it
    /// dirty while its tab is hidden.
    /// </summary>
    private void FillDbTree()
    {
        if (this.cpu == null)
        {
            return;
        }
        if (!this.tabDB.Selected)
        {
            this.dbTreeDirty = true;
            return;
        }
        this.treeDB.Nodes.Clear();
        foreach (iocayx folder in this.cpu.iocda)
        {
            string a = folder.Name.ToUpper();
            if (a == "DBS" || a == "BLOCKS")
            {
                this.AddBlocks(this.treeDB.Nodes, folder, true);
                break;
            }
        }
        this.dbTreeDirty = false;
    }

    /// <summary>
    /// Rebuilds the flat symbol list from the first block of each folder named SYMBOL that has
    /// blocks. It ignores tab visibility, so it has no dirty flag.
    /// </summary>
    private void FillSymbolTree()
    {
        if (this.cpu == null)
        {
            return;
        }
        using (new WaitCursor())
        {
            this.treeSymbols.Nodes.Clear();
            foreach (iocayx folder in this.cpu.iocda)
            {
                if (!(folder.Name.ToUpper() != "SYMBOL") && folder.iocdu.Count > 0)
                {
                    iocayy block = folder.iocdu[0];
                    block.ioca();
                    IEnumerable enumerable = block.iocdw;
                    // Sorting by operand uses a copy of the block's list, so the block's own order
                    // is not changed; when block.iocb() is true the list keeps its stored order.
                    if (this.sortByOperand && !block.iocb())
                    {
                        List<iocayz> list = new List<iocayz>(block.iocdw.Count);
                        foreach (iocayz item in block.iocdw)
                        {
                            list.Add(item);
                        }
                        // string.CompareTo compares by the current culture, so the order of the
                        // iokz texts follows its rules.
                        list.Sort((iocayz x, iocayz y) => x.iokz.CompareTo(y.iokz));
                        enumerable = list;
                    }
                    foreach (iocayz symbol in enumerable)
                    {
                        int num = this.GetSymbolIcon(symbol);
                        if (!this.showOnlyAllowed || num == iomadt.IconOk)
                        {
                            Node node = new Node(symbol.Name, num);
                            node.Tag = symbol;
                            this.treeSymbols.Nodes.Add(node);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Switches between symbol and operand order, chosen by which menu item was clicked; clicking
    /// the mode already active does nothing.
    /// </summary>
    private void OnSortModeClick(object sender, EventArgs e)
    {
        bool flag = sender == this.sortByOperandMenuItem;
        if (flag == this.sortByOperand)
        {
            return;
        }
        this.sortByOperand = flag;
        this.sortByOperandMenuItem.Checked = this.sortByOperand;
        this.sortBySymbolMenuItem.Checked = !this.sortByOperand;
        CSymbolObject cs = null;
        if (this.treeSymbols.SelectedNode != null)
        {
            cs = this.GetSymbolObject(this.treeSymbols.SelectedNode);
        }
        this.FillSymbolTree();
        // The previous selection is only used as a flag: the rebuilt tree is reselected by looking
        // up the text box again.
        if (cs != null)
        {
            this.OnSymbolTextChanged(this.tbSymbol, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Builds the Tags tree from the blocks of the first TAGS folder, using the non-data block
    /// icons, or marks it dirty while the tab is hidden.
    /// </summary>
    private void FillTagsTree()
    {
        if (this.cpu == null)
        {
            return;
        }
        if (!this.tabTags.Selected)
        {
            this.tagsTreeDirty = true;
            return;
        }
        this.treeTags.Nodes.Clear();
        foreach (iocayx folder in this.cpu.iocda)
        {
            if (!(folder.Name.ToUpper() != "TAGS"))
            {
                this.AddBlocks(this.treeTags.Nodes, folder, false);
                break;
            }
        }
        this.tagsTreeDirty = false;
    }

    /// <summary>
    /// Rebuilds the Search tree from all folders, grouping hits under four header nodes named and
    /// iconed after the CFC, Symbols, Tags and DB tabs. Any exception is shown in a message box
    /// instead of leaving the handler.
    /// </summary>
    private void OnSearchClick(object sender, EventArgs e)
    {
        if (this.cpu == null)
        {
            return;
        }
        try
        {
            using (new WaitCursor())
            {
                this.PrepareSearch();
                this.treeSearch.Nodes.Clear();
                // Folders other than SYMBOL, DBS, BLOCKS and TAGS fall into the CFC group, which
                // is the default target below.
                Node node = new Node(this.tabCFC.Title, this.tabCFC.ImageIndex);
                Node node2 = new Node(this.tabSymbols.Title, this.tabSymbols.ImageIndex);
                Node node3 = new Node(this.tabTags.Title, this.tabTags.ImageIndex);
                Node node4 = new Node(this.tabDB.Title, this.tabDB.ImageIndex);
                foreach (iocayx folder in this.cpu.iocda)
                {
                    if (folder.iocdu.Count != 0)
                    {
                        folder.ioca();
                        Node node5 = node;
                        string text = folder.Name.ToUpper();
                        if (text == "SYMBOL")
                        {
                            node5 = node2;
                        }
                        else if (text == "DBS" || text == "BLOCKS")
                        {
                            node5 = node4;
                        }
                        else if (text == "TAGS")
                        {
                            node5 = node3;
                        }
                        // One slot per block. Each parallel worker fills only its own slot and
                        // leaves it null when nothing matches, so no collection is shared between
                        // threads.
                        Node[][] results = new Node[folder.iocdu.Count][];
                        // Parallel.For wraps exceptions from workers in an AggregateException,
                        // which reaches the catch below.
                        Parallel.For(0, folder.iocdu.Count, index =>
                        {
                            List<Node> list = new List<Node>();
                            foreach (iocayz symbol in folder.iocdu[index].iocdw)
                            {
                                int icon = this.GetSymbolIcon(symbol);
                                if (!this.showOnlyAllowed || icon == iomadt.IconOk)
                                {
                                    string fullName = symbol.iony();
                                    if (this.MatchesSearch(symbol, fullName))
                                    {
                                        string displayName = iocayu.ioca(fullName);
                                        Node symbolNode = new Node(displayName, icon);
                                        symbolNode.Tag = symbol;
                                        list.Add(symbolNode);
                                        // Array symbols drop the text from their last '[' onwards
                                        // and get the array icon and a placeholder, so their
                                        // elements are built only when expanded.
                                        if (symbol.iolc)
                                        {
                                            int bracket = displayName.LastIndexOf('[');
                                            if (bracket > 0)
                                            {
                                                symbolNode.Text = displayName.Substring(0, bracket);
                                            }
                                            icon += iomadt.ArrayIconOffset;
                                            symbolNode.ImageIndex = (symbolNode.SelectedImageIndex = icon);
                                            symbolNode.Nodes.Add(this.CreateDummyArrayNode());
                                        }
                                    }
                                }
                            }
                            if (list.Count > 0)
                            {
                                results[index] = list.ToArray();
                            }
                        });
                        // Results are merged on the calling thread in block order, so the output
                        // order does not depend on how the workers were scheduled.
                        for (int i = 0; i < results.Length; i++)
                        {
                            Node[] nodes = results[i];
                            if (nodes != null)
                            {
                                node5.Nodes.AddRange(nodes);
                            }
                        }
                    }
                }
                if (node.Nodes.Count > 0)
                {
                    this.treeSearch.Nodes.Add(node);
                    // Groups with at most 10 hits are expanded; headers are added in the fixed
                    // order CFC, DB, Symbols, Tags.
                    if (node.Nodes.Count <= 10)
                    {
                        node.Expand();
                    }
                }
                if (node4.Nodes.Count > 0)
                {
                    this.treeSearch.Nodes.Add(node4);
                    if (node4.Nodes.Count <= 10)
                    {
                        node4.Expand();
                    }
                }
                if (node2.Nodes.Count > 0)
                {
                    this.treeSearch.Nodes.Add(node2);
                    if (node2.Nodes.Count <= 10)
                    {
                        node2.Expand();
                    }
                }
                if (node3.Nodes.Count > 0)
                {
                    this.treeSearch.Nodes.Add(node3);
                    if (node3.Nodes.Count <= 10)
                    {
                        node3.Expand();
                    }
                }
                // With a single group the whole tree is expanded; expandingAll makes
                // OnBeforeExpand cancel array nodes so their elements are not built.
                if (this.treeSearch.Nodes.Count == 1)
                {
                    this.expandingAll = true;
                    this.treeSearch.ExpandAll();
                    this.expandingAll = false;
                }
                // The first hit of the first group is selected, which shows it in the labels
                // through OnNodeSelected.
                if (this.treeSearch.Nodes.Count > 0 && this.treeSearch.Nodes[0].Nodes.Count > 0)
                {
                    this.treeSearch.SelectedNode = this.treeSearch.Nodes[0].Nodes[0];
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// While the search box has focus, Enter triggers Search instead of OK; leaving the box
    /// restores OK as the default button.
    /// </summary>
    private void OnSearchEnter(object sender, EventArgs e)
    {
        base.AcceptButton = this.btSearch;
    }

    private void OnSearchLeave(object sender, EventArgs e)
    {
        base.AcceptButton = this.btOK;
    }

    /// <summary>
    /// Wraps the text in '*' and upper-cases it, e.g. "mot" becomes "*MOT*", and stores the check
    /// box states, all before the workers start.
    /// </summary>
    private void PrepareSearch()
    {
        this.searchPattern = "*" + this.tbSearch.Text + "*";
        this.searchPattern = this.searchPattern.ToUpper();
        this.searchComments = this.ckSearchComments.Checked;
        this.searchOperands = this.ckSearchOperands.Checked;
    }

    /// <summary>
    /// The full name is always matched; the comment only when comments are searched and it is not
    /// empty, and the iokz text only when operands are searched.
    /// </summary>
    private bool MatchesSearch(iocayz symbol, string fullName)
    {
        return SearchHelper.MatchString(this.searchPattern, fullName)
               || (this.searchComments && symbol.iocb.Length > 0 && SearchHelper.MatchString(this.searchPattern, symbol.iocb))
               || (this.searchOperands && SearchHelper.MatchString(this.searchPattern, symbol.iokz));
    }

    /// <summary>
    /// Applies the filter check box by rebuilding every tree; CFC, DB and Tags are rebuilt only if
    /// their tab is shown and are otherwise marked dirty.
    /// </summary>
    private void OnShowAllowedOnlyChanged(object sender, EventArgs e)
    {
        if (this.updating)
        {
            return;
        }
        using (new WaitCursor())
        {
            this.showOnlyAllowed = this.ckShowAllowedOnly.Checked;
            this.FillCfcTree();
            this.FillDbTree();
            this.FillSymbolTree();
            this.FillTagsTree();
            // A non-empty search box reruns the search and skips reselecting the typed symbol.
            if (this.tbSearch.Text != "")
            {
                this.OnSearchClick(this, EventArgs.Empty);
                return;
            }
            if (this.tbSymbol.Text != "")
            {
                this.OnSymbolTextChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// If iomads.ioma.ioma reports true for the CPU, the CPU is dropped and loaded again, which
    /// refills every tree; the typed text is kept and restored afterwards.
    /// </summary>
    private void OnCreateAdbClick(object sender, EventArgs e)
    {
        using (new WaitCursor())
        {
            string text = this.tbSymbol.Text;
            // LoadCpu itself returns early unless cpu is null, hence the reset before the call.
            if (iomads.ioma.ioma(this.cpu))
            {
                this.cpu = null;
                this.LoadCpu();
            }
            this.tbSymbol.Text = text;
        }
    }

    /// <summary>
    /// The three naming handlers update the static iocnb field for their combo at once and store it
    /// in the profile; they are ignored while updating is set in the constructor.
    /// </summary>
    private void OnSignalNameChanged(object sender, EventArgs e)
    {
        if (this.updating)
        {
            return;
        }
        NamingItem item = this.cbSignalName.SelectedItem as NamingItem;
        if (item == null)
        {
            return;
        }
        iocmz naming = item.Naming;
        iocnb.iocak = naming;
        Profiler.WriteProfileInt("S7Config", "SignalNaming", (int)naming);
    }

    private void OnComment1Changed(object sender, EventArgs e)
    {
        if (this.updating)
        {
            return;
        }
        NamingItem item = this.cbComment1.SelectedItem as NamingItem;
        if (item == null)
        {
            return;
        }
        iocmz naming = item.Naming;
        iocnb.iocal = naming;
        Profiler.WriteProfileInt("S7Config", "Comment1Naming", (int)naming);
    }

    private void OnComment2Changed(object sender, EventArgs e)
    {
        if (this.updating)
        {
            return;
        }
        NamingItem item = this.cbComment2.SelectedItem as NamingItem;
        if (item == null)
        {
            return;
        }
        iocmz naming = item.Naming;
        iocnb.iocam = naming;
        Profiler.WriteProfileInt("S7Config", "Comment2Naming", (int)naming);
    }

    /// <summary>
    /// Fills the comment language combo and sets the static iocayz.iocdx to the chosen id. Without
    /// a CPU it is 0 and with a single language that language; in both cases the combo is hidden.
    /// </summary>
    private void FillLanguages()
    {
        if (this.cpu == null)
        {
            this.cbLang.Visible = false;
            this.lbLang.Visible = false;
            iocayz.iocdx = 0;
            return;
        }
        if (this.cpu.ioco.Count == 1)
        {
            this.cbLang.Visible = false;
            this.lbLang.Visible = false;
            iocayz.iocdx = this.cpu.ioco[0];
            return;
        }
        this.fillingLanguages = true;
        int num = this.cpu.ioco[0];
        // The stored choice is kept per CPU name and defaults to the first language; if the stored
        // id is no longer offered, index 0 is selected.
        num = Profiler.ReadProfileInt("S7Config", "CommentLanguage_" + this.cpu.Name, num);
        int num2 = 0;
        this.cbLang.Items.Clear();
        foreach (int num3 in this.cpu.ioco)
        {
            this.cbLang.Items.Add(new LanguageItem(num3));
            if (num3 == num)
            {
                num2 = this.cbLang.Items.Count - 1;
            }
        }
        // fillingLanguages is still true here, so this selection does not reach
        // OnLanguageChanged's store step.
        this.cbLang.SelectedIndex = num2;
        iocayz.iocdx = (this.cbLang.Items[num2] as LanguageItem).Lcid;
        this.cbLang.Visible = true;
        this.lbLang.Visible = true;
        this.fillingLanguages = false;
    }

    /// <summary>
    /// Sets iocayz.iocdx to the picked language and stores it for this CPU.
    /// </summary>
    private void OnLanguageChanged(object sender, EventArgs e)
    {
        if (this.fillingLanguages)
        {
            return;
        }
        if (this.cpu == null)
        {
            return;
        }
        LanguageItem item = this.cbLang.SelectedItem as LanguageItem;
        if (item == null)
        {
            return;
        }
        iocayz.iocdx = item.Lcid;
        // Reruns the tab change handler on the current tab so the selected node's labels are shown
        // again with the new language.
        this.OnTabSelectionChanged(this.tabControl, this.tabControl.SelectedTab, this.tabControl.SelectedTab);
        Profiler.WriteProfileInt("S7Config", "CommentLanguage_" + this.cpu.Name, item.Lcid);
    }
}
