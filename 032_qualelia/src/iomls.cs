using System.Windows.Forms;
using qualelia.IoConfiguration;

/// <summary>
/// Handler behind a node of the I/O configuration tree (the node's Tag): holds the configuration
/// item and gives its menu, settings panel, tooltip, help topic and state. The base has no menu,
/// an empty shared panel, no help page and state iomx.ioma (compare ConfigNodeHandler).
/// </summary>
public partial class iomls
{
    protected iomie avj;
    protected object iomb;

    public iomls(iomie manager, object item)
    {
        this.avj = manager;
        this.iomb = item;
    }

    /// <summary>The configuration item of the node.</summary>
    public object ioma
    {
        get { return this.iomb; }
    }

    /// <summary>The item the node shows; subclasses answer e.g. the module placed in a slot.</summary>
    public virtual object iomx
    {
        get { return this.iomb; }
    }

    /// <summary>The item that hosts what is dropped on the node.</summary>
    public object iomy
    {
        get { return this.iomx ?? this.iomb; }
    }

    /// <summary>Whether the node may be dragged or deleted.</summary>
    public virtual bool iomz
    {
        get { return false; }
    }

    /// <summary>The object handed to the settings panel.</summary>
    public virtual object iopa()
    {
        return this.iomb;
    }

    public virtual void iopb(ContextMenuStrip menu)
    {
    }

    public virtual Control iopc()
    {
        // Panels are cached in the manager by key, so handlers of one kind share one instance.
        Control control = this.avj.iomt["EmptyControl"] as Control;
        if (control == null)
        {
            control = new Control();
            this.avj.iomt["EmptyControl"] = control;
        }
        return control;
    }

    /// <summary>Tooltip of the node; empty shows none.</summary>
    public virtual string iona
    {
        get { return string.Empty; }
    }

    /// <summary>Help topic of the node.</summary>
    public virtual string iopd()
    {
        return "";
    }

    public virtual iomx iopf()
    {
        return global::iomx.ioma;
    }
}

