using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// Editor of the data type of an OPC UA server write tag (hooked in while the server page edits):
/// a drop-down list of the simple types; a tag of a digital group offers Boolean only, a tag of an
/// analog group every type but Boolean.
/// </summary>
public class OpcUaDataTypeEditor : UITypeEditor
{
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        return UITypeEditorEditStyle.DropDown;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (service == null)
            return value;
        iocanz group = (context?.Instance as iocanv)?.Parent as iocanz;
        var list = new ListBox { BorderStyle = BorderStyle.None, IntegralHeight = false, Height = 160 };
        foreach (OpcUAType type in OpcUAType.SimpleTypes)
        {
            bool boolean = type.Id.Equals(OpcUATypeId.Boolean);
            if (group == null || group.ioca == boolean)
                list.Items.Add(new TypeItem(type));
            if (type.Id.Equals(value as OpcUATypeId))
                list.SelectedIndex = list.Items.Count - 1;
        }
        list.Click += (s, e) => service.CloseDropDown();
        service.DropDownControl(list);
        return list.SelectedItem is TypeItem chosen ? chosen.Type.Id : value;
    }

    private sealed class TypeItem
    {
        public TypeItem(OpcUAType type) { Type = type; }
        public OpcUAType Type { get; }
        public override string ToString() { return Type.Name; }
    }
}

/// <summary>
/// Editor of the signal assigned to an imported OPC UA node (hooked in while the server page
/// edits): asks for the signal id ("module:signal" analog, "module.signal" digital); an empty text
/// removes the assignment, an id that does not parse keeps the old value.
/// </summary>
public class OpcUaTagEditor : UITypeEditor
{
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (service == null)
            return value;
        SignalId current = value is SignalId id ? id : SignalId.Unassigned;
        using (var form = new Form { Text = iomf.ioma("Signal"), FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false,
            MaximizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent, AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(8) })
        {
            var text = new TextBox { Width = 200, Text = current.Equals(SignalId.Unassigned) ? "" : current.ToString() };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var layout = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            layout.Controls.AddRange(new Control[] { text, ok, cancel });
            form.Controls.Add(layout);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            if (service.ShowDialog(form) != DialogResult.OK)
                return value;
            string entered = text.Text.Trim();
            if (entered.Length == 0)
                return SignalId.Unassigned;
            bool parsed;
            SignalId chosen = SignalId.Parse(entered, out parsed, entered.StartsWith("["));
            return parsed ? chosen : value;
        }
    }
}
