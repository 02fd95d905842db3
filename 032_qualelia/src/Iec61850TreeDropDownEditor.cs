public partial class Iec61850TreeDropDownEditor : iocbbl, System.IDisposable
{
    /// <summary>
    /// One tree control is created once and reused for every drop-down edit.
    /// </summary>
    protected iomafy tree;
    /// <summary>
    /// A sentinel object that tags the "None" entry. Choosing it yields an empty string as the
    /// edited value.
    /// </summary>
    protected object noneItem;
    /// <summary>
    /// Set on each ioog call and used by the tree handlers to close the drop-down.
    /// </summary>
    System.Windows.Forms.Design.IWindowsFormsEditorService editorService;
    protected iockg configuration;

    public Iec61850TreeDropDownEditor()
    {
        noneItem = new object();
        tree = new iomafy();
        // Configures the shared tree once; each edit rebuilds its contents in ioog.
        tree.ViewType = Iec61850ServerTreeMode.iomc;
        tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.GBar;
        tree.Size = new System.Drawing.Size(350, 350);
    }

    public iockg Configuration
    {
        get
        {
            return configuration;
        }
        set
        {
            // Assigning the same configuration again skips pushing it into the tree.
            if (configuration == value)
            {
                return;
            }
            configuration = value;
            tree.Iec61850ServerCfg = configuration;
        }
    }

    public iomafy Tree
    {
        get { return tree; }
    }

    /// <summary>
    /// A single selection is treated like a double-click, so picking a node closes the drop-down at
    /// once.
    /// </summary>
    void Tree_AfterSelect(Crownwood.DotNetMagic.Controls.TreeControl sender, Crownwood.DotNetMagic.Controls.NodeEventArgs e)
    {
        this.Tree_DoubleClick(sender, e);
    }

    void Tree_DoubleClick(object sender, System.EventArgs e)
    {
        string selectedName;
        object selectedTag;
        // Closes the drop-down when the tree reports a selection either as a name or as a tagged
        // object.
        if (tree.ioma(out selectedName) || tree.ioma(out selectedTag))
        {
            editorService.CloseDropDown();
        }
    }

    public void iooi(ulong a, string b, int c, bool d)
    {
    }

    /// <summary>
    /// The edit returns the value unchanged for a read-only property, a missing provider or a
    /// missing editor service. Otherwise it rebuilds the tree with a "None" entry, selects the
    /// current value, shows the drop-down, and returns the chosen name or an empty string.
    /// </summary>
    public object ioog(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
    {
        if (context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.IsReadOnly)
        {
            return value;
        }
        if (provider == null)
        {
            return value;
        }
        editorService = provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) as System.Windows.Forms.Design.IWindowsFormsEditorService;
        if (editorService == null)
        {
            return value;
        }
        tree.ioma();
        tree.ioma(noneItem, iomf.ioma("None"), 16);
        tree.iomb();
        string current = value as string;
        // A null or empty current value preselects the None entry.
        if (string.IsNullOrEmpty(current))
        {
            tree.ioma(noneItem);
        }
        else
        {
            tree.ioma(current);
        }
        // The handlers are attached only while DropDownControl runs, because it blocks until the
        // drop-down closes. Detaching afterwards stops later tree events from calling the editor
        // service.
        tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.Tree_AfterSelect);
        tree.DoubleClick += new System.EventHandler(this.Tree_DoubleClick);
        editorService.DropDownControl(tree);
        tree.AfterSelect -= new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.Tree_AfterSelect);
        tree.DoubleClick -= new System.EventHandler(this.Tree_DoubleClick);
        string selected;
        // Any selection without a name, including the None entry, gives an empty string.
        if (tree.ioma(out selected))
        {
            value = selected;
        }
        else
        {
            value = "";
        }
        return value;
    }

    public void iooh(bool a, bool b, bool c)
    {
    }

    public void Dispose()
    {
        // Any exception during disposal is swallowed, and the tree field is cleared anyway.
        try
        {
            if (tree != null)
            {
                tree.Dispose();
            }
            tree = null;
        }
        catch (System.Exception)
        {
        }
    }
}
