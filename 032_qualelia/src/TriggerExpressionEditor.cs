/*
 * Runs a dialog that edits one trigger, whose condition is a list of TriggerExpression items
 * joined by " OR ". SetTrigger splits the stored text with ParseExpression, seeds a default
 * condition when there is none, and fills the list. Selecting an item shows the tab page for its
 * type and hands that page the expression object; UpdateSelectedItem then rewrites the list text
 * from that object. The shared updating flag marks programmatic changes so the list, tab and name
 * handlers ignore them. autoName decides whether the trigger name follows the signal of the single
 * condition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

using qualelia;
using qualelia.IoConfiguration;

internal class TriggerExpressionEditor : Form
{
    /// <summary>
    /// Built from the descriptor each time the descriptor is set; null when the descriptor is null.
    /// </summary>
    private CIoConfig configuration;
    private ConfigurationDescriptor descriptor;
    /// <summary>
    /// Conditions in list order; listView items hold the same objects in Tag at the same indices,
    /// which btDelete_Click relies on.
    /// </summary>
    private List<TriggerExpression> expressions;
    /// <summary>
    /// Set around programmatic changes to the name box, list and tab selection so their event
    /// handlers return early.
    /// </summary>
    private bool updating;
    /// <summary>
    /// One entry per tab at that tab's index; still null while the constructor sets the descriptor.
    /// </summary>
    private ITriggerPage[] pages;
    private bool modeless;
    /// <summary>
    /// True while the trigger name should follow the single condition's signal name, or the
    /// numbered default name.
    /// </summary>
    private bool autoName;
    /// <summary>
    /// Signal number from the trigger's id, used in the numbered fallback name.
    /// </summary>
    private int triggerNumber;
    private ExpressionProvider expressionProvider;
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button btCancel;
    private System.Windows.Forms.Button btOK;
    private Crownwood.DotNetMagic.Controls.TabControl tabControl1;
    private Crownwood.DotNetMagic.Controls.TabPage tabEdge;
    private Crownwood.DotNetMagic.Controls.TabPage tabLevel;
    private Crownwood.DotNetMagic.Controls.TabPage tabConstant;
    private Crownwood.DotNetMagic.Controls.TabPage tabChangeRate;
    private Crownwood.DotNetMagic.Controls.TabPage tabCustom;
    private System.Windows.Forms.Button btDelete;
    private System.Windows.Forms.Button btAdd;
    private System.Windows.Forms.ListView listView;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbTriggerName;
    private System.Windows.Forms.TextBox tbTriggerComment;
    private System.Windows.Forms.GroupBox groupBox1;
    private Crownwood.DotNetMagic.Controls.TabPage tabHarmonic;

    /// <summary>
    /// InitializeComponent must run first because the descriptor setter and the page setup use
    /// tabControl1. The image strip is cut into 16x16 images with magenta as transparent, and each
    /// tab takes the image at its own index. The SetPage indices follow the designer tab order
    /// Edge, Level, Harmonic, Constant, ChangeRate, Custom, which GetTabIndex also encodes.
    /// </summary>
    public TriggerExpressionEditor(ConfigurationDescriptor configurationDescriptor, ExpressionProvider expressionProvider)
    {
        InitializeComponent();
        this.ConfigurationDescriptor = configurationDescriptor;
        this.expressionProvider = expressionProvider;

        expressions = new List<TriggerExpression>();
        ImageList images = new ImageList();
        images.ColorDepth = ColorDepth.Depth24Bit;
        images.TransparentColor = Color.Magenta;
        images.ImageSize = new System.Drawing.Size(16, 16);
        images.Images.AddStrip(qualelia.Client.IOManagerResources.images);
        tabControl1.ImageList = images;

        pages = new ITriggerPage[tabControl1.TabPages.Count];
        SetPage(0, new EdgeTriggerPage(this));
        SetPage(1, new LevelTriggerPage(this));
        SetPage(2, new HarmonicTriggerPage(this));
        SetPage(3, new ConstantTriggerPage(this));
        SetPage(4, new ChangeRateTriggerPage(this));
        SetPage(5, new CustomTriggerPage(this));

        // Sets the column width once at start by calling the resize handler directly.
        this.listView_SizeChanged(this, EventArgs.Empty);
    }

    public ConfigurationDescriptor ConfigurationDescriptor
    {
        get { return descriptor; }
        set
        {
            descriptor = value;
            if (value != null)
                configuration = value.CreateConfiguration();
            else
                configuration = null;

            // During construction pages is still null here, so only later assignments pass the new
            // configuration to the visible page's iorm.
            if (tabControl1.SelectedIndex >= 0 && pages != null)
            {
                pages[tabControl1.SelectedIndex].iorm(configuration);
            }
        }
    }

    public CIoConfig Configuration
    {
        get { return configuration; }
    }

    /// <summary>
    /// Chooses how OK and Cancel finish the dialog.
    /// </summary>
    public bool Modeless
    {
        get { return modeless; }
        set { modeless = value; }
    }

    /// <summary>
    /// Docks control b into tab a, gives the tab image a and records b as that tab's page; a
    /// control that is not an ITriggerPage leaves a null entry.
    /// </summary>
    private void SetPage(int a, Control b)
    {
        b.Dock = DockStyle.Fill;
        tabControl1.TabPages[a].Control = b;
        tabControl1.TabPages[a].ImageIndex = a;
        pages[a] = b as ITriggerPage;
    }

    /// <summary>
    /// a is the trigger being edited. b is an optional earlier trigger whose first condition seeds
    /// the default when a has none. a.ioea (its expression) must not be null.
    /// </summary>
    public void SetTrigger(TriggerInfo a, TriggerInfo b)
    {
        // Name and comment are set under updating so tbTriggerName_TextChanged does not recompute
        // autoName from them.
        updating = true;
        tbTriggerName.Text = a.NameWithoutPrefix;
        tbTriggerComment.Text = a.Comment1;
        this.triggerNumber = (int)a.Id.SignalNr;
        updating = false;
        // An existing condition list wins; the seeding below runs only when a's expression parses
        // to nothing.
        ParseExpression(a.ioea, expressions);
        
        if (expressions.Count == 0)
        {
            autoName = string.IsNullOrEmpty(a.NameWithoutPrefix);
            List<TriggerExpression> previousExpressions = null;
            if (b != null && !string.IsNullOrEmpty(b.ioea))
            {
                previousExpressions = new List<TriggerExpression>();
                ParseExpression(b.ioea, previousExpressions);
            }

            if (previousExpressions == null || previousExpressions.Count == 0)
            {
                // Fallback when neither b nor the configuration supplies a signal: signal [0:0]
                // with level 1; a digital signal gets level 0.5 instead.
                string trigger = "[0:0]";
                string level = "1";

                CSignal signal = FindFirstValidSignal(configuration);
                if (signal != null)
                {
                    updating = true;
                    trigger = signal.Id.ToString();
                    level = signal.Digital ? "0.5" : "1";
                    if (autoName)
                    {
                        if (signal.Name.Length > 0)
                            this.tbTriggerName.Text = signal.Name;
                        else
                            this.tbTriggerName.Text = Txt.Translate("Trigger") + " " + this.triggerNumber.ToString();
                    }
                    updating = false;
                }

                // Seeds an edge condition with the chosen level as the middle value; a digital
                // signal gives TriggerEdge(<its id>, 0, 0.5, 0).
                expressions.Add(new TriggerExpression(string.Format("TriggerEdge({0}, 0, {1}, 0)", trigger, level)));
            }
            else
            {
                // Copies b's first condition through its text, so b's objects are not touched,
                // then moves the copy to the signal after b's. A Custom copy is added unchanged
                // and the name is left as it is.
                TriggerExpression edge = previousExpressions[0];
                TriggerExpression expression = new TriggerExpression(edge.Text);
                if (expression.Type != 5)
                {
                    CSignal signal = FindNextSignal(configuration, expression.Signal);
                    if (signal != null)
                    {
                        updating = true;
                        expression.Signal = signal.Id.ToString();
                        // For a harmonic condition, parameter 1 becomes the new signal's harmonic
                        // index when GetHarmonicIndex returns a non-negative value; otherwise it
                        // becomes b's number plus one, so "3" gives "4". A non-integer number
                        // keeps the copied value.
                        if (expression.Type == 4
                            && edge.Type == 4
                            && edge.Parameters.Length >= 2
                            && expression.Parameters.Length >= 2)
                        {
                            string nr = edge.Parameters[1];
                            int trigger = HarmonicTriggerPage.GetHarmonicIndex(expression.Signal, descriptor);
                            if (trigger >= 0)
                            {
                                expression.Parameters[1] = trigger.ToString();
                            }
                            else if (int.TryParse(nr, out trigger))
                            {
                                expression.Parameters[1] = (trigger + 1).ToString();
                            }
                        }
                        // Rewrites Text from the changed fields, since the list and GetExpression
                        // read Text.
                        expression.UpdateText();
                        if (autoName)
                        {
                            if (signal.Name.Length > 0)
                                this.tbTriggerName.Text = signal.Name;
                            else
                                this.tbTriggerName.Text = Txt.Translate("Trigger") + " " + this.triggerNumber.ToString();
                        }
                        updating = false;
                    }
                    else
                    {
                        // With no next signal, the copy keeps b's signal and the name is taken
                        // from b.
                        updating = true;
                        this.tbTriggerName.Text = b.NameWithoutPrefix;
                        updating = false;
                    }
                }
                expressions.Add(expression);
            }
        }
        else
        {
            // For a trigger that already has conditions, autoName is on only while its name is
            // empty or still the default for its single signal.
            if (string.IsNullOrEmpty(a.NameWithoutPrefix))
                autoName = true;
            else
                autoName = IsDefaultName(a.NameWithoutPrefix);
        }
        FillListView();
    }
    
    /// <summary>
    /// Splits a on top-level OR keywords into b, clearing b first. Scanning uses a lower-cased copy
    /// so OR matches in any case, while the pieces are cut from the original a.
    /// </summary>
    private void ParseExpression(string a, List<TriggerExpression> b)
    {
        b.Clear();
        bool inText = false;
        int openPars = 0;
        ParseState state = ParseState.None;
        int pos = 0;
        string c = a.ToLower();
        for (int i = 0; i < c.Length; i++)
        {
            char chr = c[i];
            // A double quote toggles text mode at any depth and resets the state, so brackets,
            // spaces and letters inside quotes are ignored.
            if (chr == '\"')
            {
                inText = !inText;
                state = ParseState.None;
            }
            else if (!inText)
            {
                // not in text
                if (chr == '(' || chr == '[')
                {
                    // An opening bracket right after OR ends the previous piece; i - pos - 2 drops
                    // the two letters of OR, and the next piece starts at the bracket.
                    if (state == ParseState.Or)
                    {
                        string e = a.Substring(pos, (i - pos) - 2);
                        b.Add(new TriggerExpression(e.Trim()));
                        pos = i;
                    }
                    // ( and [ share one depth counter; a stray closing bracket does not push it
                    // below zero.
                    openPars++;
                    state = ParseState.None;
                }
                else if (chr == ')' || chr == ']')
                {
                    if (openPars > 0)
                    {
                        openPars--;
                    }
                    if (openPars == 0)
                    {
                        // Closing the outermost bracket counts as a separator, so "A(x)OR B(y)"
                        // also splits.
                        state = ParseState.Separator;
                    }
                }
                else
                {
                    if (openPars == 0)
                    {
                        if (chr == ' ')
                        {
                            if (state == ParseState.Or)
                            {
                                // Example: "A(x) OR B(y)" arrives here at i=7 with pos=0 and cuts
                                // Substring(0, 5) = "A(x) ", trimmed to "A(x)"; pos moves to 7.
                                string f = a.Substring(pos, (i - pos) - 2);
                                b.Add(new TriggerExpression(f.Trim()));
                                pos = i;
                            }
                            state = ParseState.Separator;
                        }
						else if (chr == 'o') // OR operator?
						{
							// Or is reached only by separator, o, r in sequence; any other
							// character at depth 0 resets the state, so a word such as "for" does
							// not split.
							if (state == ParseState.Separator)
								state = ParseState.O;
							else
								state = ParseState.None;
						}
						else if (chr == 'r') // OR operator?
						{
							if (state == ParseState.O)
								state = ParseState.Or;
							else
								state = ParseState.None;
						}
						else
						{
							state = ParseState.None;
						}
					}
				}
            }
        }

        // The text after the last cut becomes the final piece, or all of a when there was no cut.
        // An a of fewer than two characters adds nothing.
        if (pos < a.Length - 1)
        {
            if (pos == 0)
                b.Add(new TriggerExpression(a));
            else
                b.Add(new TriggerExpression(a.Substring(pos, (a.Length - pos)).Trim()));
        }
    }

    /// <summary>
    /// Returns the first Valid signal in module order, analog before digital within each module,
    /// skipping modules whose ModuleType is 84; null if none is found.
    /// </summary>
    private CSignal FindFirstValidSignal(CIoConfig config)
    {
        foreach (CModule module in config.Modules)
        {
            if (module.ModuleType == 84)
                continue;
            foreach (CSignal signal in module.Analog)
                if (signal.Valid)
                    return signal;
            foreach (CSignal signal in module.Digital)
                if (signal.Valid)
                    return signal;
        }
        return null;
    }

    /// <summary>
    /// Returns the signal after id in the same list of id's module (digital when its parent is
    /// digital, else analog). When id is last there, it returns the first signal of that kind in
    /// the next module that has any. It checks neither Valid nor ModuleType. Null when id does not
    /// parse, its module or signal is not found, or no later module has such a signal.
    /// </summary>
    private CSignal FindNextSignal(CIoConfig config, string id)
    {
        bool ok;
        SignalId signalId = SignalId.Parse(id, out ok);
        if (!ok)
            return null;

        // search module
        CModule module = null;
        int iModule = 0;
        foreach (CModule mdl in config.Modules)
        {
            if (mdl.ModuleNr == signalId.ModuleNr)
            {
                module = mdl;
                break;
            }
            ++iModule;
        }

        if (module == null)
            return null;

        bool found = false;
        foreach (CSignal signal in signalId.ParentDigital ? module.Digital : module.Analog)
        {
            // found is set on the matching signal, so the next pass returns its successor.
            if (found)
                return signal;
            found = (signal.Id == signalId);
        }

        if (found)
        {
            for (int i = iModule + 1; i < config.Modules.Length; ++i)
            {
                CSignal[] signalsInModule = signalId.ParentDigital ? config.Modules[i].Digital : config.Modules[i].Analog;
                if (signalsInModule.Length > 0)
                    return signalsInModule[0];
            }
        }

        return null;
    }

    /// <summary>
    /// True only when there is exactly one condition and its signal is found, and a equals that
    /// signal's name or, for an unnamed signal, the translated "Trigger" plus the trigger number.
    /// </summary>
    private bool IsDefaultName(string a)
    {
        if (expressions.Count == 1 && !string.IsNullOrEmpty(expressions[0].Signal))
        {
            CSignal signal = configuration.Search(expressions[0].Signal);
            if (signal != null)
            {
                if (a == signal.Name)
                    return true;
                if (string.IsNullOrEmpty(signal.Name))
                    return a == Txt.Translate("Trigger") + " " + triggerNumber.ToString();
            }
        }
        
        return false;
    }

    private void tbTriggerName_TextChanged(object sender, EventArgs e)
    {
        if (updating)
            return;

        // Only user edits reach here: typing another name turns autoName off, and typing the
        // default name back turns it on.
        autoName = IsDefaultName(tbTriggerName.Text);
    }

    /// <summary>
    /// Joins with " OR ", which ParseExpression splits again when this text is loaded by
    /// SetTrigger.
    /// </summary>
    public string GetExpression()
    {
        StringBuilder result = new StringBuilder();
        foreach (TriggerExpression expression in expressions)
        {
            if (result.Length > 0)
                result.Append(" OR ");
            result.Append(expression.ToString());
        }

        return result.ToString();
    }

    public string TriggerName
    {
        get { return tbTriggerName.Text; }
    }

    public string TriggerComment
    {
        get { return tbTriggerComment.Text; }
    }

    /// <summary>
    /// Rebuilds the list from expressions and reselects the focused item's expression if it is
    /// still present, compared by reference, or else the first item. Items are added under
    /// updating, but the selection is made after updating is cleared, so
    /// listView_SelectedIndexChanged loads the matching page.
    /// </summary>
    private void FillListView()
    {
        TriggerExpression selectedExpression = null;
        if (listView.FocusedItem != null)
            selectedExpression = listView.FocusedItem.Tag as TriggerExpression;
  
        updating = true;
        listView.SelectedItems.Clear();
        listView.Items.Clear();

        foreach (TriggerExpression expression in expressions)
        {
            listView.Items.Add(expression.ToString()).Tag = expression;
        }
        updating = false;

        if (listView.Items.Count > 0)
        {
            bool found = false;
            if (selectedExpression != null)
            {
                foreach (ListViewItem item in listView.Items)
	            {
		            if (item.Tag == selectedExpression)
                    {
                        item.Selected = true;
                        found = true;
                        break;
                    }
	            }
            }

            if (!found && listView.Items.Count > 0)
                listView.Items[0].Selected = true;
        }
    }

    private void listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {

    }

    /// <summary>
    /// Shows the tab for the selected expression and passes the expression to that page's iork. The
    /// tab switch happens under updating, so tabControl1_SelectionChanged returns early and this
    /// path makes no iorm or iorl call.
    /// </summary>
    private void listView_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (updating)
            return;
    
        TriggerExpression exp = this.SelectedExpression;
        if (exp == null)
            return;

        updating = true;
        SelectTab(exp.Type);
        
        pages[GetTabIndex(exp.Type)].iork(exp);
        updating = false;
    }
    
    private void SelectTab(int type)
    {
        int tab = GetTabIndex(type);
        tabControl1.SelectedIndex = tab;
    }

    /// <summary>
    /// Maps a type code to a tab index in designer order, where Harmonic is third: 0 to 0, 1 to 1,
    /// 2 to 3, 3 to 4, 4 to 2, and any other code, Custom included, to 5.
    /// </summary>
    private int GetTabIndex(int type)
    {
        int tab = 5;
        switch (type)
        {
            case 0: tab = 0; break;
            case 1: tab = 1; break;
            case 2: tab = 3; break;
            case 3: tab = 4; break;
            case 4: tab = 2; break;
            default: break;
        }
        return tab;
    }

    /// <summary>
    /// Expression of the first selected item, the only one since the list allows a single
    /// selection; null when nothing is selected.
    /// </summary>
    internal TriggerExpression SelectedExpression
    {
        get
        {
            if (listView.SelectedItems.Count == 0)
                return null;

            return listView.SelectedItems[0].Tag as TriggerExpression;
        }
    }

    /// <summary>
    /// Refreshes the selected item's text from its expression. While autoName is on and there is
    /// one condition, it renames the trigger after that condition's signal under updating, so
    /// autoName stays on.
    /// </summary>
    internal void UpdateSelectedItem()
    {
        if (listView.SelectedItems.Count == 0)
            return;

        TriggerExpression exp = listView.SelectedItems[0].Tag as TriggerExpression;
        if (exp == null)
            return;

        listView.SelectedItems[0].Text = exp.ToString();
        if (autoName && expressions.Count == 1 && !string.IsNullOrEmpty(expressions[0].Signal))
        {
            CSignal signal = configuration.Search(expressions[0].Signal);
            if (signal != null)
            {
                updating = true;
                if (signal.Name.Length > 0)
                    this.tbTriggerName.Text = signal.Name;
                else
                    this.tbTriggerName.Text = Txt.Translate("Trigger") + " " + this.triggerNumber.ToString();
                updating = false;
            }
        }
    }


    /// <summary>
    /// Modeless use passes the dialog to expressionProvider.ioma; modal use sets DialogResult to
    /// OK, which closes a modal form.
    /// </summary>
    private void btOK_Click(object sender, EventArgs e)
    {
        if (modeless)
        {
            expressionProvider.ioma(this);
        }
        else
        {
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// Modeless use calls expressionProvider.iomd and then closes the form; modal use sets
    /// DialogResult to Cancel.
    /// </summary>
    private void btCancel_Click(object sender, EventArgs e)
    {
        if (modeless)
        {
            expressionProvider.iomd();
            this.Close();
        }
        else
        {
            DialogResult = DialogResult.Cancel;
        }
    }

    private void listView_SizeChanged(object sender, EventArgs e)
    {
        // Keeps the single header-less column one pixel narrower than the list's client area.
        listView.Columns[0].Width = listView.ClientSize.Width - 1;
    }

    /// <summary>
    /// A user tab change passes the configuration, then the selected expression, then iorl to the
    /// newly shown page, and afterwards refreshes the list text from the expression.
    /// </summary>
    private void tabControl1_SelectionChanged(Crownwood.DotNetMagic.Controls.TabControl sender, Crownwood.DotNetMagic.Controls.TabPage oldPage, Crownwood.DotNetMagic.Controls.TabPage newPage)
    {
        if (updating)
            return;

        TriggerExpression exp = this.SelectedExpression;
        if (exp == null)
            return;

        ITriggerPage ui = pages[tabControl1.SelectedIndex];
        ui.iorm(configuration);
        ui.iork(exp);
        ui.iorl();
        this.UpdateSelectedItem();
    }

    /// <summary>
    /// Adds a copy of the selected condition, made from its text, or a default edge on [0:0] when
    /// nothing is selected. Selecting the new item raises SelectedIndexChanged, which loads its
    /// page.
    /// </summary>
    private void btAdd_Click(object sender, EventArgs e)
    {
        TriggerExpression sel = this.SelectedExpression;
        if (sel == null)
            sel = new TriggerExpression("TriggerEdge([0:0], 0, 1, 0)");

        TriggerExpression exp = new TriggerExpression(sel.Text);
        expressions.Add(exp);
        ListViewItem item = listView.Items.Add(exp.ToString());
        item.Tag = exp;
        item.Selected = true;
    }

    private void btDelete_Click(object sender, EventArgs e)
    {
        // Deletion is refused when the list has one item or fewer, so this button never removes
        // the last condition.
        if (listView.Items.Count <= 1)
            return;

        if (listView.SelectedIndices.Count == 0)
            return;
        
        // The list index is also used on expressions, relying on both being kept in the same
        // order.
        int index = listView.SelectedIndices[0];

        updating = true;
        listView.Items.RemoveAt(index);
        expressions.RemoveAt(index);
        // Selects the previous item, or the new first item when index 0 was removed, under
        // updating; the handler is then called directly, once, to load its page.
        listView.Items[Math.Max(0, index - 1)].Selected = true;
        updating = false;
        listView_SelectedIndexChanged(sender, e);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. The tab pages are added in the order Edge, Level, Harmonic, Constant,
    /// ChangeRate, Custom, which the SetPage indices and GetTabIndex depend on. The list items
    /// loaded from resources are replaced when FillListView runs.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerExpressionEditor));
        this.btCancel = new System.Windows.Forms.Button();
        this.btOK = new System.Windows.Forms.Button();
        this.listView = new System.Windows.Forms.ListView();
        this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
        this.btDelete = new System.Windows.Forms.Button();
        this.btAdd = new System.Windows.Forms.Button();
        this.tabControl1 = new Crownwood.DotNetMagic.Controls.TabControl();
        this.tabEdge = new Crownwood.DotNetMagic.Controls.TabPage();
        this.tabLevel = new Crownwood.DotNetMagic.Controls.TabPage();
        this.tabHarmonic = new Crownwood.DotNetMagic.Controls.TabPage();
        this.tabConstant = new Crownwood.DotNetMagic.Controls.TabPage();
        this.tabChangeRate = new Crownwood.DotNetMagic.Controls.TabPage();
        this.tabCustom = new Crownwood.DotNetMagic.Controls.TabPage();
        this.groupBox2 = new System.Windows.Forms.GroupBox();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.tbTriggerName = new System.Windows.Forms.TextBox();
        this.tbTriggerComment = new System.Windows.Forms.TextBox();
        this.groupBox1 = new System.Windows.Forms.GroupBox();
        this.tabControl1.SuspendLayout();
        this.groupBox2.SuspendLayout();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        // 
        // btCancel
        // 
        resources.ApplyResources(this.btCancel, "btCancel");
        this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btCancel.Name = "btCancel";
        this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
        // 
        // btOK
        // 
        resources.ApplyResources(this.btOK, "btOK");
        this.btOK.Name = "btOK";
        this.btOK.Click += new System.EventHandler(this.btOK_Click);
        // 
        // listView
        // 
        resources.ApplyResources(this.listView, "listView");
        this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
        this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
        this.listView.HideSelection = false;
        this.listView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView.Items5"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView.Items6"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listView.Items7")))});
        this.listView.MultiSelect = false;
        this.listView.Name = "listView";
        this.listView.UseCompatibleStateImageBehavior = false;
        this.listView.View = System.Windows.Forms.View.Details;
        this.listView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
        this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
        this.listView.SizeChanged += new System.EventHandler(this.listView_SizeChanged);
        // 
        // btDelete
        // 
        resources.ApplyResources(this.btDelete, "btDelete");
        this.btDelete.Name = "btDelete";
        this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
        // 
        // btAdd
        // 
        resources.ApplyResources(this.btAdd, "btAdd");
        this.btAdd.Name = "btAdd";
        this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
        // 
        // tabControl1
        // 
        this.tabControl1.AllowDragReorder = false;
        resources.ApplyResources(this.tabControl1, "tabControl1");
        this.tabControl1.BoldSelectedPage = true;
        this.tabControl1.IDEPixelBorder = true;
        this.tabControl1.MediaPlayerDockSides = false;
        this.tabControl1.Name = "tabControl1";
        this.tabControl1.OfficeDockSides = false;
        this.tabControl1.PositionTop = true;
        this.tabControl1.SelectedIndex = 2;
        this.tabControl1.ShowDropSelect = false;
        this.tabControl1.Style = Crownwood.DotNetMagic.Common.VisualStyle.Plain;
        this.tabControl1.TabPages.AddRange(new Crownwood.DotNetMagic.Controls.TabPage[] {
            this.tabEdge,
            this.tabLevel,
            this.tabHarmonic,
            this.tabConstant,
            this.tabChangeRate,
            this.tabCustom});
        this.tabControl1.TextInactiveColor = System.Drawing.SystemColors.ControlText;
        this.tabControl1.TextTips = true;
        this.tabControl1.SelectionChanged += new Crownwood.DotNetMagic.Controls.SelectTabHandler(this.tabControl1_SelectionChanged);
        // 
        // tabEdge
        // 
        this.tabEdge.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabEdge.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabEdge.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabEdge, "tabEdge");
        this.tabEdge.Name = "tabEdge";
        this.tabEdge.SelectBackColor = System.Drawing.Color.Empty;
        this.tabEdge.Selected = false;
        this.tabEdge.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabEdge.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // tabLevel
        // 
        this.tabLevel.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabLevel.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabLevel.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabLevel, "tabLevel");
        this.tabLevel.Name = "tabLevel";
        this.tabLevel.SelectBackColor = System.Drawing.Color.Empty;
        this.tabLevel.Selected = false;
        this.tabLevel.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabLevel.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // tabHarmonic
        // 
        this.tabHarmonic.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabHarmonic.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabHarmonic.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabHarmonic, "tabHarmonic");
        this.tabHarmonic.Name = "tabHarmonic";
        this.tabHarmonic.SelectBackColor = System.Drawing.Color.Empty;
        this.tabHarmonic.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabHarmonic.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // tabConstant
        // 
        this.tabConstant.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabConstant.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabConstant.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabConstant, "tabConstant");
        this.tabConstant.Name = "tabConstant";
        this.tabConstant.SelectBackColor = System.Drawing.Color.Empty;
        this.tabConstant.Selected = false;
        this.tabConstant.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabConstant.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // tabChangeRate
        // 
        this.tabChangeRate.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabChangeRate.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabChangeRate.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabChangeRate, "tabChangeRate");
        this.tabChangeRate.Name = "tabChangeRate";
        this.tabChangeRate.SelectBackColor = System.Drawing.Color.Empty;
        this.tabChangeRate.Selected = false;
        this.tabChangeRate.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabChangeRate.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // tabCustom
        // 
        this.tabCustom.InactiveBackColor = System.Drawing.Color.Empty;
        this.tabCustom.InactiveTextBackColor = System.Drawing.Color.Empty;
        this.tabCustom.InactiveTextColor = System.Drawing.Color.Empty;
        resources.ApplyResources(this.tabCustom, "tabCustom");
        this.tabCustom.Name = "tabCustom";
        this.tabCustom.SelectBackColor = System.Drawing.Color.Empty;
        this.tabCustom.Selected = false;
        this.tabCustom.SelectTextBackColor = System.Drawing.Color.Empty;
        this.tabCustom.SelectTextColor = System.Drawing.Color.Empty;
        // 
        // groupBox2
        // 
        resources.ApplyResources(this.groupBox2, "groupBox2");
        this.groupBox2.Controls.Add(this.listView);
        this.groupBox2.Controls.Add(this.btDelete);
        this.groupBox2.Controls.Add(this.btAdd);
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.TabStop = false;
        // 
        // label1
        // 
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        // 
        // label2
        // 
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        // 
        // tbTriggerName
        // 
        resources.ApplyResources(this.tbTriggerName, "tbTriggerName");
        this.tbTriggerName.Name = "tbTriggerName";
        this.tbTriggerName.TextChanged += new System.EventHandler(this.tbTriggerName_TextChanged);
        // 
        // tbTriggerComment
        // 
        resources.ApplyResources(this.tbTriggerComment, "tbTriggerComment");
        this.tbTriggerComment.Name = "tbTriggerComment";
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.tbTriggerComment);
        this.groupBox1.Controls.Add(this.tbTriggerName);
        this.groupBox1.Controls.Add(this.label2);
        this.groupBox1.Controls.Add(this.label1);
        resources.ApplyResources(this.groupBox1, "groupBox1");
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.TabStop = false;
        // 
        // TriggerExpressionEditor
        // 
        this.AcceptButton = this.btOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btCancel;
        this.Controls.Add(this.tabControl1);
        this.Controls.Add(this.groupBox2);
        this.Controls.Add(this.groupBox1);
        this.Controls.Add(this.btCancel);
        this.Controls.Add(this.btOK);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "TriggerExpressionEditor";
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.tabControl1.ResumeLayout(false);
        this.groupBox2.ResumeLayout(false);
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// States of ParseExpression's top-level OR scan: nothing pending, after a separator, after o,
    /// and after o then r.
    /// </summary>
    private enum ParseState
    {
        None,
        Separator,
        O,
        Or
    }
}
