// What the NC variable browser (qualelia/Client/IoManager/NckVariableEditForm.cs) reads: the NC variable
// templates of a software version (the built variable tree NckVarTree under the names it reads), the
// signals panel that opens it, the NC signal slots of a Sinumerik module, a message that closes itself
// and the texts of the NC modules.
global using SignalListMode = qualelia.IoConfiguration.SignalListMode;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.IoManager.Sinumerik;
using qualelia.IoConfiguration;
using qualelia.IoConfiguration.Sinumerik;

namespace qualelia.Client.IoManager
{
    /// <summary>The NC variable templates of a software version: the variable tree (NckVarTree) and its search (Filter).</summary>
    public class NckTemplateCatalog
    {
        private readonly NckVarTree tree;

        public NckTemplateCatalog(SinumerikSwVersion version)
        {
            tree = new NckVarTree(version);
            Root = NckTemplateNode.Of(tree.Root);
        }

        public SinumerikSwVersion Version
        {
            get { return tree.Version; }
        }

        public NckTemplateNode Root { get; private set; }

        /// <summary>The variables whose path holds the text (any case), under copies of their folders.</summary>
        public NckTemplateNode Search(string text)
        {
            return NckTemplateNode.Of(tree.Filter(text));
        }
    }

    /// <summary>A folder of the variable tree (or a variable, NckVariableTemplate): name, path and children.</summary>
    public class NckTemplateNode
    {
        private readonly NckTreeFolder folder;

        internal NckTemplateNode(NckTreeFolder folder)
        {
            this.folder = folder;
        }

        internal static NckTemplateNode Of(NckTreeFolder folder)
        {
            NckTreeItem item = folder as NckTreeItem;
            return item != null ? new NckVariableTemplate(item) : new NckTemplateNode(folder);
        }

        public string Name
        {
            get { return folder.Name; }
        }

        public string Path
        {
            get { return folder.Path; }
        }

        public bool IsVariable
        {
            get { return folder.IsLeaf; }
        }

        public IEnumerable<NckTemplateNode> Children
        {
            get { return folder.Items.Select(Of).ToList(); }
        }
    }

    /// <summary>A variable of the tree: its data type and a new NC variable made from it.</summary>
    public class NckVariableTemplate : NckTemplateNode
    {
        private readonly NckTreeItem item;

        internal NckVariableTemplate(NckTreeItem item) : base(item)
        {
            this.item = item;
        }

        public NckDataType DataType
        {
            get { return item.VariableType; }
        }

        public NckVariable CreateVariable()
        {
            return item.CreateInstance();
        }
    }

    /// <summary>
    /// The signals panel that opens the NC variable browser: the module it shows (Module) and which of
    /// its signals it lists (Filter: the analog or the digital ones, or all).
    /// </summary>
    public class NckSignalsControl : UserControl
    {
        public enum SignalFilter
        {
            None,
            Analog,
            Digital,
        }

        public iocalv Module { get; set; }

        public SignalFilter Filter { get; set; }

        public iocalv GetModule()
        {
            return Module;
        }

        public SignalFilter GetSignalFilter()
        {
            return Filter;
        }
    }

    /// <summary>A signal that reads an NC variable.</summary>
    public interface NckSignal
    {
        void SetVariable(NckVariable variable);
    }

    /// <summary>
    /// An NC signal slot of a Sinumerik module: its name, whether it is active and digital (PdaSignal),
    /// the NC variable it reads, and the value a diagnose answer brings (a digital one the bits of LinkedValue).
    /// </summary>
    public class NckPdaSignal : PdaSignal, IoSignal, NckSignal
    {
        public SignalId Id { get; set; }
        public string Symbol { get; set; } = "";
        public NckVariable Variable { get; private set; } = new NckVariable();
        public int LinkedValue { get; set; }
        public string ErrorDescription { get { return ""; } }

        /// <summary>The last value a diagnose answer brought; null when the answer did not reach it.</summary>
        public object Value { get; private set; }

        public void SetVariable(NckVariable variable)
        {
            Variable = variable;
        }

        public void SetValue(byte[] data, int offset)
        {
            if (data == null || offset < 0 || offset + (Digital ? 1 : 8) > data.Length)
                Value = null;
            else
                Value = Digital ? ((data[offset] & LinkedValue) != 0 ? 1 : 0) : (object)BitConverter.ToDouble(data, offset);
        }
    }

    /// <summary>The signal lists of a module as the NC variable browser asks for them.</summary>
    public static class NckModuleSignals
    {
        /// <summary>The module's properties as a property grid shows them (their display names).</summary>
        public static PropertyDescriptorCollection GetProperties(this IoModule module)
        {
            return TypeDescriptor.GetProperties(module);
        }

        /// <summary>The analog signals of the module's links, with the inactive ones when includeInactive.</summary>
        public static PdaSignal[] GetAnalogSignals(this IoModule module, SignalListMode mode, bool includeInactive)
        {
            return Signals(module, true, includeInactive);
        }

        public static PdaSignal[] GetDigitalSignals(this IoModule module, SignalListMode mode, bool includeInactive)
        {
            return Signals(module, false, includeInactive);
        }

        private static PdaSignal[] Signals(IoModule module, bool analog, bool includeInactive)
        {
            return module.Links.SelectMany(link => analog ? link.AnalogSignals : link.DigitalSignals)
                .OfType<PdaSignal>().Where(s => includeInactive || s.Active).ToArray();
        }
    }

    /// <summary>A message that closes itself after some seconds unless it is answered first.</summary>
    public static class TimedMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, int seconds)
        {
            using (Form form = new Form())
            using (Timer timer = new Timer())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = form.MaximizeBox = false;
                form.ClientSize = new Size(360, 110);
                Label label = new Label { Text = text, Location = new Point(12, 12), Size = new Size(336, 56) };
                form.Controls.Add(label);
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                foreach (DialogResult result in Enumerable.Reverse(Answers(buttons)))
                    panel.Controls.Add(new Button { Text = result.ToString(), DialogResult = result });
                form.Controls.Add(panel);
                timer.Interval = Math.Max(1, seconds) * 1000;
                timer.Tick += delegate { timer.Stop(); form.DialogResult = DialogResult.None; form.Close(); };
                timer.Start();
                return form.ShowDialog();
            }
        }

        private static DialogResult[] Answers(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                default: return new[] { DialogResult.OK };
            }
        }
    }

    /// <summary>The text of an NC module (block) in the browser's module list: its name.</summary>
    public static class NckModuleText
    {
        public static string GetText(NckModule module)
        {
            return module.ToString();
        }
    }
}

namespace qualelia.IoConfiguration.Sinumerik
{
    /// <summary>
    /// The Sinumerik module's software version (it picks the NC variable templates) and its NC signal
    /// slots: NrAnalogSignals/NrDigitalSignals analog/digital NckPdaSignals of its first link.
    /// </summary>
    public partial class SinumerikModule
    {
        public SinumerikSwVersion FirmwareVersion { get; set; }

        public int NrAnalogSignals
        {
            get { return Link().AnalogSignals.Length; }
            set { Link().AnalogSignals = Resize(Link().AnalogSignals, value, false); }
        }

        public int NrDigitalSignals
        {
            get { return Link().DigitalSignals.Length; }
            set { Link().DigitalSignals = Resize(Link().DigitalSignals, value, true); }
        }

        private IoLink Link()
        {
            IoModule module = this;
            if (module.Links.Length == 0)
                module.Links = new[] { new IoLink() };
            return module.Links[0];
        }

        /// <summary>Keeps the first count slots and adds new ones (numbered on from the last) up to count.</summary>
        private IoSignalBase[] Resize(IoSignalBase[] slots, int count, bool digital)
        {
            IoSignalBase[] resized = new IoSignalBase[Math.Max(0, count)];
            for (int i = 0; i < resized.Length; i++)
                resized[i] = i < slots.Length ? slots[i]
                    : new qualelia.Client.IoManager.NckPdaSignal { Digital = digital, Id = new SignalId(ModuleNr, i, digital) };
            return resized;
        }
    }
}
