using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

/// <summary>
/// The DTBox address book selection of the DTBox request module page (DTBoxReqModuleControl), the DTBox twin of the
/// Simotion and S7 address book selections (iomacy.efb, iomadr.efl): egr(), called when the page is made, gives the
/// AdbName of the DTBox modules (ioccj) in the property grid a drop-down of the DTBox address books (those of the
/// DTBox address book cache, DTBoxBrand, as the page last read them), "no address book" and "create address book"
/// (the DTBox brand's create dialog), as the other two selections offer theirs.
/// </summary>
internal static class iomajk
{
    static ImageList artwork;

    /// <summary>Registers the drop-down once (further calls keep it).</summary>
    public static void egr()
    {
        if (artwork != null)
            return;
        artwork = iomadt.ioma();
        TypeDescriptor.AddProvider(new AdbNameEditing(TypeDescriptor.GetProvider(typeof(ioccj))), typeof(ioccj));
    }

    /// <summary>The picked address book: empty for none, a created book's name, else the value unchanged.</summary>
    static object EditAddressbook(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        IWindowsFormsEditorService svc = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (svc == null)
            return value;
        using (ImageListBox list = new ImageListBox())
        {
            list.BorderStyle = BorderStyle.None;
            list.Images = artwork;
            iomai optionNone = new iomai(iocah.ioca("NoAddressbook"), iomadt.ccr);
            iomai optionCreate = new iomai(iocah.ioca("CreateAddressbook"), iomadt.ccq);
            string current = value as string ?? "";
            iomai selected = current.Length == 0 ? optionNone : null;
            list.Items.Add(optionNone);
            foreach (string name in qualelia.ADM.DTBoxBrand.Instance.Books.Select(b => b.Key).OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
            {
                iomai item = new iomai(name, iomadt.ccs);
                list.Items.Add(item);
                if (string.Equals(name, current, StringComparison.OrdinalIgnoreCase))
                    selected = item;
            }
            list.Items.Add(optionCreate);
            Control svcCtrl = svc as Control;
            list.AdjustWidth(svcCtrl?.Width / 2 ?? 200);
            list.SelectedItem = selected;
            list.SelectedValueChanged += delegate { svc.CloseDropDown(); };
            svc.DropDownControl(list);
            if (list.SelectedItem == optionNone)
                value = "";
            else if (list.SelectedItem == optionCreate)
            {
                string created = qualelia.ADM.DTBoxBrand.Instance.CreateAddressbook();
                if (!string.IsNullOrEmpty(created))
                    value = created;
            }
            else if (list.SelectedItem != null)
                value = list.SelectedItem.ToString();
            // the shared image list stays for the next drop-down
            list.Images = null;
        }
        return value;
    }

    /// <summary>The DTBox modules' properties, AdbName with the drop-down.</summary>
    sealed class AdbNameEditing : TypeDescriptionProvider
    {
        public AdbNameEditing(TypeDescriptionProvider parent) : base(parent) { }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            return new Descriptor(base.GetTypeDescriptor(objectType, instance));
        }
    }

    sealed class Descriptor : CustomTypeDescriptor
    {
        public Descriptor(ICustomTypeDescriptor parent) : base(parent) { }

        public override PropertyDescriptorCollection GetProperties() => WithEditor(base.GetProperties());

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => WithEditor(base.GetProperties(attributes));

        static PropertyDescriptorCollection WithEditor(PropertyDescriptorCollection properties) =>
            new PropertyDescriptorCollection(properties.Cast<PropertyDescriptor>().Select(p => p.Name == "AdbName" ? new AdbNameProperty(p) : p).ToArray());
    }

    /// <summary>AdbName as the module has it (its checks included), edited with the drop-down.</summary>
    sealed class AdbNameProperty : PropertyDescriptor
    {
        readonly PropertyDescriptor inner;

        public AdbNameProperty(PropertyDescriptor inner) : base(inner, new Attribute[] { new EditorAttribute(typeof(AdbNameEditor), typeof(UITypeEditor)) }) { this.inner = inner; }

        public override Type ComponentType => inner.ComponentType;
        public override bool IsReadOnly => inner.IsReadOnly;
        public override Type PropertyType => inner.PropertyType;
        public override TypeConverter Converter => inner.Converter;
        public override bool CanResetValue(object component) => inner.CanResetValue(component);
        public override object GetValue(object component) => inner.GetValue(component);
        public override void ResetValue(object component) => inner.ResetValue(component);
        public override void SetValue(object component, object value) => inner.SetValue(component, value);
        public override bool ShouldSerializeValue(object component) => inner.ShouldSerializeValue(component);
    }

    sealed class AdbNameEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.DropDown;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) => EditAddressbook(context, provider, value);
    }
}
