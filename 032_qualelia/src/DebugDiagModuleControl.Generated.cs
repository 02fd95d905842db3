/// <summary>
/// Keeps the static iocrj.ioca in step with the attached data, setting it in iomax and clearing it
/// in iomay, and rebuilds its views when the LinkedModuleNr property changes. Edits of Address,
/// RawDataTypeString or BitNr in iomdd or iomde reach iooy, which calls iomm(true).
/// </summary>
internal class iomalk : iomjl {
    private System.ComponentModel.IContainer components;

    public iomalk() {
        this.InitializeComponent();
        this.iomdd.iombv((iocalv)null, true, false);
        this.iomde.iombv((iocalv)null, false, false);
        this.iomdd.iomh += new iomcc(iooy);
        this.iomde.iomh += new iomcc(iooy);
    }

    public override void iomax(object data, object context) {
        // Data that is not an iocals leaves iocrj.ioca null.
        iocrj.ioca = (data as iocals)?.ioca.iocc;
        base.iomax(data, context);
    }

    public override void iomay() {
        base.iomay();
        iocrj.ioca = null;
    }

    protected override void iomae(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e) {
        if (e.ChangedItem.PropertyDescriptor.Name == "LinkedModuleNr") {
            this.iomag(this.iomcz.ioca());
            this.iomdd.iombw();
            this.iomde.iombw();
            this.iomh(this.iomcz);
            this.ioml();
            return;
        }
        base.iomae(sender, e);
    }

    protected override void iomag(bool value) {
        base.iomag(value);
        // Moves iomdc to just after iomdb when iomdc comes first, and skips the move when either
        // index is 0 or -1. Example: iomdc at 1 and iomdb at 3; the removal shifts iomdb to 2, so
        // inserting at 3 puts iomdc after it.
        int firstIndex = this.iomcv.TabPages.IndexOf(this.iomdb);
        int secondIndex = this.iomcv.TabPages.IndexOf(this.iomdc);
        if (firstIndex > 0 && secondIndex > 0 && firstIndex > secondIndex) {
            if (this.iomcv.TabPages.Contains(this.iomdc)) {
                this.iomcv.TabPages.Remove(this.iomdc);
            }
            this.iomcv.TabPages.Insert(firstIndex, this.iomdc);
        }
    }

    protected virtual void iooy(object sender, iomcd e) {
        if (e.iomb == "Address" || e.iomb == "RawDataTypeString" || e.iomb == "BitNr") {
            this.iomm(true);
        }
    }

    protected override void Dispose(bool disposing) {
        if (disposing && this.components != null) {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    ///Required method for Designer support - do not modify
    ///the contents of this method with the code editor.
    ///</summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomalk));
        this.iomcv.SuspendLayout();
        ((System.Windows.Forms.Control)this.iomcw).SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.iomcy)).BeginInit();
        ((System.Windows.Forms.Control)this.iomdb).SuspendLayout();
        ((System.Windows.Forms.Control)this.iomdc).SuspendLayout();
        this.SuspendLayout();
        // 
        // tabControl1
        // 
        this.iomcv.Controls.SetChildIndex(this.iomcw, 0);
        // 
        // DebugDiagModuleControl
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Name = "DebugDiagModuleControl";
        this.iomcv.ResumeLayout(false);
        ((System.Windows.Forms.Control)this.iomcw).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.iomcw).PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.iomcy)).EndInit();
        ((System.Windows.Forms.Control)this.iomdb).ResumeLayout(false);
        ((System.Windows.Forms.Control)this.iomdc).ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
