using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

// The generic module control's members its pages call by their short names.
public partial class iomjl
{
    /// <summary>
    /// Gives the description pane of the property grid a fixed height (the pages call it with 190
    /// after turning auto scaling off). Reaches private PropertyGrid members by reflection and leaves
    /// the grid as it is where a member is absent (as in Mono's PropertyGrid).
    /// </summary>
    protected void iomi(int height)
    {
        FieldInfo docField = typeof(PropertyGrid).GetField("doccomment", BindingFlags.NonPublic | BindingFlags.Instance);
        object doc = docField == null ? null : docField.GetValue(this.iomcx);
        if (doc == null)
            return;
        FieldInfo userSized = doc.GetType().GetField("userSized", BindingFlags.NonPublic | BindingFlags.Instance);
        PropertyInfo size = doc.GetType().GetProperty("Size");
        MethodInfo layout = typeof(PropertyGrid).GetMethod("OnLayoutInternal", BindingFlags.NonPublic | BindingFlags.Instance);
        if (userSized == null || size == null || layout == null)
            return;
        userSized.SetValue(doc, true);
        size.SetValue(doc, new Size(this.iomcx.Width, height), null);
        layout.Invoke(this.iomcx, new object[] { true });
    }

    /// <summary>Lays the module's pages out again (the device actions call it after a check of the module).</summary>
    internal virtual void iomag()
    {
        this.iomag(false);
    }

    /// <summary>
    /// The shown module's name, activity or lock changed: the main window shows the module anew (its
    /// nodes and the property panel). A page whose module stands for another object refreshes that one.
    /// </summary>
    protected virtual void iomba(iocalv module)
    {
        if (iomjp.ape != null && module != null)
            iomjp.ape.iomch(module);
    }
}
