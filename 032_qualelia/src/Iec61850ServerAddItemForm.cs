/// <summary>
/// Base dialog with a list box and OK and Cancel buttons. Subclasses fill listItems and read the
/// selection after the dialog closes. The window icon is built from the bitmap passed in, and its
/// handle is released in Dispose.
/// </summary>
public class Iec61850ServerAddItemForm : System.Windows.Forms.Form
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button btOK;
    private System.Windows.Forms.Button btCancel;
    protected System.Windows.Forms.ListBox listItems;

    public Iec61850ServerAddItemForm(System.Drawing.Bitmap bitmap)
    {
        InitializeComponent();
        // GetHicon creates an unmanaged icon handle. Icon.FromHandle does not take ownership of
        // it, so Dispose must free it with DestroyIcon.
        System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(bitmap.GetHicon());
        Icon = icon;
    }

    private void btOK_Click(object sender, System.EventArgs e)
    {
        // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
        DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    private void btCancel_Click(object sender, System.EventArgs e)
    {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    private void listItems_DoubleClick(object sender, System.EventArgs e)
    {
        // A double-click accepts the dialog only when at least one item is selected. A
        // double-click on empty space does nothing.
        if (listItems.SelectedIndices.Count > 0)
        {
            btOK_Click(sender, e);
        }
    }

    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "DestroyIcon", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    private static extern bool DestroyIcon(System.IntPtr handle);

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
            // Frees the icon handle created in the constructor. Without this, every dialog
            // instance would leak one handle.
            DestroyIcon(Icon.Handle);
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Iec61850ServerAddItemForm));
        this.btOK = new System.Windows.Forms.Button();
        this.btCancel = new System.Windows.Forms.Button();
        this.listItems = new System.Windows.Forms.ListBox();
        this.SuspendLayout();
        // 
        // btOK
        // 
        resources.ApplyResources(this.btOK, "btOK");
        this.btOK.Name = "btOK";
        this.btOK.UseVisualStyleBackColor = true;
        this.btOK.Click += new System.EventHandler(this.btOK_Click);
        // 
        // btCancel
        // 
        resources.ApplyResources(this.btCancel, "btCancel");
        this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btCancel.Name = "btCancel";
        this.btCancel.UseVisualStyleBackColor = true;
        this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
        // 
        // listItems
        // 
        resources.ApplyResources(this.listItems, "listItems");
        this.listItems.FormattingEnabled = true;
        this.listItems.Name = "listItems";
        this.listItems.DoubleClick += new System.EventHandler(this.listItems_DoubleClick);
        // 
        // $this
        // 
        this.AcceptButton = this.btOK;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btCancel;
        this.Controls.Add(this.listItems);
        this.Controls.Add(this.btCancel);
        this.Controls.Add(this.btOK);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "Iec61850ServerAddItemForm";
        this.ShowInTaskbar = false;
        this.ResumeLayout(false);
    }
}
