// The e-mail message page (EmailModuleMsgCtrl.cs) asks the I/O manager's main window for the configuration,
// the archiver configuration, the diagnose provider and the cursor under the name IoManagerGui.
global using IoManagerGui = iomjp;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using cytaRio.Shared.Gui.Controls.Tree;

public partial class iomjp
{
    /// <summary>The I/O configuration shown, as the e-mail message page asks for the configuration it offers signals of.</summary>
    public iocagx IoConfigProvider => IoConfig;
}

namespace qualelia.Client
{
    /// <summary>An e-mail message of the I/O manager: its settings and the I/O manager configuration (accounts, fields) it uses.</summary>
    public class EmailMessageConfiguration
    {
        public CEmailMessageSettings Settings { get; set; } = new CEmailMessageSettings();
        public IOManagerConfiguration Configuration { get; set; }
    }

    /// <summary>
    /// The I/O manager's configuration as its editors see it: the I/O configuration, the level an HD level panel
    /// edits (the client's IHDArchiverLevelControl.SetIoConfiguration) and the e-mail accounts and fields the
    /// e-mail messages use (EmailModuleMsgCtrl).
    /// </summary>
    public class IOManagerConfiguration
    {
        public IOManagerConfiguration()
        {
        }

        public IOManagerConfiguration(CIoConfig ioConfiguration, object levelConfig)
        {
            IoConfiguration = ioConfiguration;
            LevelConfig = levelConfig;
        }

        public CIoConfig IoConfiguration { get; }

        /// <summary>The level the panel edits, e.g. an HDEventArchiverLevelConfiguration.</summary>
        public object LevelConfig { get; }

        public List<CEmailAccountSettings> EmailAccounts { get; } = new List<CEmailAccountSettings>();

        public List<EmailField> EmailFields { get; } = new List<EmailField>();

        /// <summary>The account messages without an own account use.</summary>
        public Guid DefaultAccountId { get; set; }

        /// <summary>The account with the GUID; the default account for an unknown one, null without accounts.</summary>
        public CEmailAccountSettings GetEmailAccount(Guid id)
        {
            return EmailAccounts.Find(a => a.GUID == id) ?? EmailAccounts.Find(a => a.GUID == DefaultAccountId);
        }
    }

    /// <summary>
    /// An e-mail message: the account it is sent with, its addresses, subject, body and attachments (fields in
    /// [ ] are filled in), the trigger signal (or the start or stop of the acquisition), the dead time (s) between
    /// two messages, how long and how often a failed message is sent again and whether a late one is marked.
    /// </summary>
    [Serializable]
    public class CEmailMessageSettings
    {
        // Reserved ids beside the special signal values of cytaRio.Shared (SpecialSignalValues: 0xFFFC..0xFFFE).
        public static readonly SignalId TriggerAtStartId = new SignalId(0xFFFB, 259542, false);
        public static readonly SignalId TriggerAtStopId = new SignalId(0xFFFA, 259542, false);

        public Guid AccountID { get; set; }
        public string ToField { get; set; } = "";
        public string CcField { get; set; } = "";
        public string BccField { get; set; } = "";
        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public string Attachment { get; set; } = "";
        public SignalId Trigger { get; set; } = SignalId.Unassigned;
        public int DeadTime { get; set; }
        public TimeSpan RetryPeriod { get; set; }
        public TimeSpan TotalRetryTime { get; set; }
        public bool MarkDelayed { get; set; }
    }

    /// <summary>Where a field may be put: in any text of a message, or only in its attachments.</summary>
    public enum FieldSelectionOwner
    {
        Both,
        Attachments,
    }

    /// <summary>An e-mail field as the message page offers it: the field and where it may go.</summary>
    public class EmailFieldInfo
    {
        public EmailFieldInfo(EmailField field, CIoConfig config)
        {
            Field = field;
            Owner = FieldSelectionOwner.Both;
        }

        public EmailField Field { get; }
        public FieldSelectionOwner Owner { get; }
    }

    /// <summary>
    /// The e-mail fields a message can use, one node each: a double click raises FieldDoubleClicked (the sender
    /// is the field's EmailFieldInfo), a drag carries it as a FieldDragInfo.
    /// </summary>
    public class FieldTree : TreeView
    {
        private readonly List<EmailField> fields = new List<EmailField>();
        private CIoConfig config;

        public event EventHandler FieldDoubleClicked;

        public IEnumerable<EmailField> Fields => fields;

        public void Initialize(List<EmailField> emailFields, ArchiverConfiguration archiverConfig, CIoConfig ioConfig)
        {
            config = ioConfig;
            fields.Clear();
            Nodes.Clear();
            if (emailFields == null)
                return;
            foreach (EmailField field in emailFields)
            {
                fields.Add(field);
                Nodes.Add(new TreeNode(field.Name) { Tag = field });
            }
        }

        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseDoubleClick(e);
            EmailField field = e.Node.Tag as EmailField;
            if (field != null)
                FieldDoubleClicked?.Invoke(new EmailFieldInfo(field, config), EventArgs.Empty);
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            EmailField field = (e.Item as TreeNode)?.Tag as EmailField;
            if (field == null)
                return;
            FieldDragInfo info = new FieldDragInfo();
            info.Fields.Add(new EmailFieldInfo(field, config));
            DoDragDrop(info, DragDropEffects.Copy);
        }
    }

    /// <summary>The status lines of a test e-mail: each report on a line of its own, errors in red.</summary>
    public class RichTextBoxRichtPreview : RichTextBox
    {
        public void AddMessage(qualeliaMessageType type, string message, bool animated)
        {
            SelectionStart = TextLength;
            SelectionLength = 0;
            SelectionColor = type == qualeliaMessageType.Error ? Color.Red : type == qualeliaMessageType.Warning ? Color.DarkOrange : ForeColor;
            AppendText((message ?? string.Empty) + Environment.NewLine);
            SelectionColor = ForeColor;
            ScrollToCaret();
        }
    }

    /// <summary>A time span edited in seconds; without AllowZero the smallest span is one step (Increment).</summary>
    public class TimeSpanUpDown : NumericUpDown
    {
        private bool allowZero = true;

        public bool AllowZero
        {
            get { return allowZero; }
            set { allowZero = value; Minimum = value ? 0 : Increment; }
        }

        public TimeSpan TimeSpanValue
        {
            get { return TimeSpan.FromSeconds((double)Value); }
            set { Value = Math.Min(Maximum, Math.Max(Minimum, (decimal)value.TotalSeconds)); }
        }
    }

    /// <summary>A signal picker put in the place of a placeholder control; its signal (Signal) out of the configuration IoConfig.</summary>
    public class SignalTreeSelector : dorraDor.SignalTreeComboBox
    {
        public static SignalTreeSelector Create(Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText, int unassignedImageIndex)
        {
            SignalTreeSelector selector = new SignalTreeSelector();
            selector.Location = placeholder.Location;
            selector.Size = placeholder.Size;
            selector.TabIndex = placeholder.TabIndex;
            selector.Anchor = placeholder.Anchor;
            selector.Dock = placeholder.Dock;
            selector.Filter = filter;
            if (addUnassigned)
                selector.AddSpecialNode(SignalId.Unassigned.CompactNr, unassignedText ?? iomf.ioma("Unassigned"), unassignedImageIndex);
            Control parent = placeholder.Parent;
            parent.Controls.Remove(placeholder);
            parent.Controls.Add(selector);
            placeholder.Dispose();
            return selector;
        }

        /// <summary>A choice besides the signals (e.g. the start of the acquisition), under its id's number.</summary>
        public void AddSpecialSignal(ulong compactNr, string text, int imageIndex)
        {
            AddSpecialNode(compactNr, text, imageIndex);
        }

        public CIoConfig IoConfig
        {
            get { return Config; }
            set { Config = value; }
        }

        public SignalId Signal
        {
            get { return Value; }
            set { Value = value; }
        }
    }

    /// <summary>The I/O manager's texts by key, as the e-mail message page asks for them.</summary>
    public static class IoManagerStrings
    {
        public static string GetString(string key)
        {
            return iomf.ioma(key);
        }
    }

    /// <summary>The callback the server reports a test e-mail's progress to: hands each report on to the page.</summary>
    public class CIoManApplication : MarshalByRefObject, IQualeliaCallback
    {
        private readonly IQualeliaCallback page;

        public CIoManApplication(IQualeliaCallback page)
        {
            this.page = page;
        }

        public void Report(qualeliaMessageType type, string msg, bool bOverwrite)
        {
            page.Report(type, msg, bOverwrite);
        }

        public void Finished()
        {
            page.Finished();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
