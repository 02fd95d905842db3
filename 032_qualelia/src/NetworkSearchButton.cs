/*
 * A split button that raises SearchClick when pressed. Its drop-down menu chooses between
 * searching inside or outside the local network and then starts the search at once. The choice is
 * stored through Profiler under "NetworkSearchOutside". The constructor reads the stored value,
 * defaulting to false. Every assignment to SearchOutside writes it back and resets the two menu
 * check marks so that exactly one is checked.
 */
using qualelia.Utility;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

/// <summary>
/// A special button sporting a small down arrow which triggers a context
/// menu with additional options.
/// </summary>
[SuppressMessage("Microsoft.Naming", "CA1720")]
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506")]
public class NetworkSearchButton : UserControl
{
    private bool searchOutside;
    private System.ComponentModel.IContainer components;
    private qualelia.View.Utility.SplitButton btSearch;
    private System.Windows.Forms.ContextMenuStrip ctxMenu;
    private System.Windows.Forms.ToolStripMenuItem searchOutsideMenuItem;
    private System.Windows.Forms.ToolStripMenuItem searchInsideMenuItem;

    public NetworkSearchButton()
    {
        this.InitializeComponent();
        // Must run after InitializeComponent because the setter touches the menu items created
        // there; it also writes the value just read back to the profile.
        this.SearchOutside = Profiler.ReadProfileBool("", "NetworkSearchOutside", false);
    }

    /// <summary>
    /// gets or sets whether to search only within local subnet or also outside of it
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool SearchOutside
    {
        get { return searchOutside; }
        set
        {
            searchOutside = value;
            // The two items act as radio buttons, so exactly one is checked.
            searchInsideMenuItem.Checked = !searchOutside;
            searchOutsideMenuItem.Checked = searchOutside;
            Profiler.WriteProfileBool("", "NetworkSearchOutside", this.SearchOutside);
        }
    }

    #region override UserControl properties
    /// <summary>
    /// gets or sets the button's text
    /// </summary>
    public override string Text
    {
        // Text and Image are forwarded to the inner button, so the user control itself holds no
        // text of its own.
        get { return this.btSearch.Text; }
        set { this.btSearch.Text = value; }
    }

    /// <summary>
    /// gets or sets button's image
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public System.Drawing.Image Image
    {
        get
        {
            return btSearch.Image;
        }
        set
        {
            btSearch.Image = value;
        }
    }
    #endregion

    public event System.EventHandler SearchClick;

    #region event handling
    private void btSearch_Click(object sender, System.EventArgs e)
    {
        SearchClick?.Invoke(this, System.EventArgs.Empty);
    }
    #endregion

    private void searchMenuItem_Click(object sender, System.EventArgs e)
    {
        // Both menu items share this handler, and any sender other than the outside item selects
        // inside search; picking either option also starts a search.
        this.SearchOutside = sender == searchOutsideMenuItem;
        this.btSearch_Click(sender, e);
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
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

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkSearchButton));
        this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.searchInsideMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.searchOutsideMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.btSearch = new qualelia.View.Utility.SplitButton();
        this.ctxMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // ctxMenu
        // 
        this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.searchInsideMenuItem,
        this.searchOutsideMenuItem});
        this.ctxMenu.Name = "ctxMenu";
        resources.ApplyResources(this.ctxMenu, "ctxMenu");
        // 
        // searchInsideMenuItem
        // 
        this.searchInsideMenuItem.Name = "searchInsideMenuItem";
        resources.ApplyResources(this.searchInsideMenuItem, "searchInsideMenuItem");
        this.searchInsideMenuItem.Click += new System.EventHandler(this.searchMenuItem_Click);
        // 
        // searchOutsideMenuItem
        // 
        this.searchOutsideMenuItem.Name = "searchOutsideMenuItem";
        resources.ApplyResources(this.searchOutsideMenuItem, "searchOutsideMenuItem");
        this.searchOutsideMenuItem.Click += new System.EventHandler(this.searchMenuItem_Click);
        // 
        // btSearch
        // 
        resources.ApplyResources(this.btSearch, "btSearch");
        this.btSearch.ContextMenuStrip = this.ctxMenu;
        this.btSearch.Name = "btSearch";
        this.btSearch.SplitMenuStrip = this.ctxMenu;
        this.btSearch.UseVisualStyleBackColor = true;
        this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
        // 
        // this
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.btSearch);
        this.Name = "NetworkSearchButton";
        this.ctxMenu.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
