using Crownwood.DotNetMagic.Controls;
using System.Drawing; using System.Windows.Forms; namespace qualelia.Client {
partial class iomaix {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Panel pnlRight;
    private SplitContainer splitContainer1;
    private TreeControl tree;
    private ImageList treeImageList;
    private ContextMenuStrip contextMenu;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        this.pnlRight = new System.Windows.Forms.Panel();
        this.splitContainer1 = new System.Windows.Forms.SplitContainer();
        this.tree = new Crownwood.DotNetMagic.Controls.TreeControl();
        this.treeImageList = new System.Windows.Forms.ImageList(this.components);
        this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
        this.splitContainer1.Panel1.SuspendLayout();
        this.splitContainer1.Panel2.SuspendLayout();
        this.splitContainer1.SuspendLayout();
        this.SuspendLayout();
        // 
        // pnlRight
        // 
        this.pnlRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.pnlRight.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlRight.Location = new System.Drawing.Point(0, 0);
        this.pnlRight.Name = "pnlRight";
        this.pnlRight.Size = new System.Drawing.Size(565, 515);
        this.pnlRight.TabIndex = 0;
        // 
        // splitContainer1
        // 
        this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.splitContainer1.Location = new System.Drawing.Point(0, 0);
        this.splitContainer1.Name = "splitContainer1";
        // 
        // splitContainer1.Panel1
        // 
        this.splitContainer1.Panel1.Controls.Add(this.tree);
        // 
        // splitContainer1.Panel2
        // 
        this.splitContainer1.Panel2.Controls.Add(this.pnlRight);
        this.splitContainer1.Size = new System.Drawing.Size(704, 515);
        this.splitContainer1.SplitterDistance = 135;
        this.splitContainer1.TabIndex = 1;
        // 
        // tree
        // 
        this.tree.AllowDrop = true;
        this.tree.BorderStyle = Crownwood.DotNetMagic.Controls.TreeBorderStyle.Theme;
        this.tree.ContextMenuNode = this.contextMenu;
        this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tree.FocusNode = null;
        this.tree.HideLineNodes = null;
        this.tree.HotBackColor = System.Drawing.Color.Empty;
        this.tree.HotForeColor = System.Drawing.Color.Empty;
        this.tree.HotTrack = false;
        this.tree.ImageIndex = 0;
        this.tree.ImageList = this.treeImageList;
        this.tree.LabelEdit = false;
        this.tree.Location = new System.Drawing.Point(0, 0);
        this.tree.Name = "tree";
        this.tree.SelectedImageIndex = 0;
        this.tree.SelectedNode = null;
        this.tree.SelectedNoFocusBackColor = System.Drawing.SystemColors.Highlight;
        this.tree.SelectMode = Crownwood.DotNetMagic.Controls.SelectMode.Multiple;
        this.tree.SelectOnGotFocus = true;
        this.tree.Size = new System.Drawing.Size(135, 515);
        this.tree.TabIndex = 5;
        this.tree.AfterSelect += new Crownwood.DotNetMagic.Controls.NodeEventHandler(this.tree_AfterSelect);
        this.tree.ShowContextMenuNode += new Crownwood.DotNetMagic.Controls.CancelNodeEventHandler(this.tree_ShowContextMenuNode);
        // 
        // treeImageList
        // 
        this.treeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
        this.treeImageList.ImageSize = new System.Drawing.Size(16, 16);
        this.treeImageList.TransparentColor = System.Drawing.Color.Magenta;
        // 
        // contextMenu
        // 
        this.contextMenu.Name = "contextMenu";
        this.contextMenu.Size = new System.Drawing.Size(61, 4);
        // 
        // iomaix
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.splitContainer1);
        this.Name = "EthercatTelegramBrowser";
        this.Size = new System.Drawing.Size(704, 515);
        this.splitContainer1.Panel1.ResumeLayout(false);
        this.splitContainer1.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
        this.splitContainer1.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion
}
}
