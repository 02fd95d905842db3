using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls.Tree;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.Utility.Controls.Grid;
using qualelia.IoConfiguration;

// The parts the text creator control (TextCreatorControl.cs) names, joined to the built text creator
// classes where they exist (the fields list CreatorFields, the format cell editor FormatButtonEdit,
// the signal drop-down SignalTreeComboBox, the signal tree cell editor RepositoryItemSignalTreeGridEdit).
namespace qualelia.Client.IoManager.TextCreator
{
    /// <summary>What a text creator field is made of: a signal's value (Argument) or fixed text.</summary>
    public static class CreatorFieldType
    {
        public const TextFieldType Argument = TextFieldType.Signal;
        public const TextFieldType Text = TextFieldType.Text;
    }

    /// <summary>The fields list of the control's grid (CreatorFields under the names the control calls).</summary>
    class TextCreatorData : CreatorFields
    {
        public void SetCreatorData(List<TextField> fields, CIoConfig config) => UpdateList(fields, config);
        public bool MoveUp(int index) => IncreaseItem(index);
        public bool MoveDown(int index) => DecreaseItem(index);
    }

    /// <summary>The format cell editor of the fields grid.</summary>
    class FormatStringEditor : FormatButtonEdit
    {
        public FormatStringEditor(GridView gv) : base(gv) { }
    }

    /// <summary>
    /// The settings a text creator control edits: the configuration its signals come from (_cfg), the fields
    /// (_CreatorData), whether a text is made per data set on a change of the digital signal _DGMAChange
    /// (_TimePerDataset) and the dead time in ms (_TimeOut).
    /// </summary>
    class DataContainerClient
    {
        public iocagx _cfg;
        public List<TextField> _CreatorData = new List<TextField>();
        public bool _TimePerDataset;
        public SignalId _DGMAChange = SignalId.Unassigned;
        public int _TimeOut;
    }

    /// <summary>A signal drop-down put in the place of a placeholder combo box; SignalId is the chosen signal.</summary>
    class CustomComboModule : dorraDor.SignalTreeComboBox
    {
        public static CustomComboModule Create(Control placeholder, SignalTreeFilter filter, bool addUnassigned, string unassignedText, int unassignedImageIndex)
        {
            CustomComboModule combo = new CustomComboModule();
            combo.Location = placeholder.Location;
            combo.Size = placeholder.Size;
            combo.TabIndex = placeholder.TabIndex;
            combo.Anchor = placeholder.Anchor;
            combo.Dock = placeholder.Dock;
            combo.Filter = filter;
            if (addUnassigned)
                combo.AddSpecialNode(SignalId.Unassigned.CompactNr, unassignedText == null ? iomf.ioma("Unassigned") : unassignedText, unassignedImageIndex);
            Control parent = placeholder.Parent;
            if (parent != null)
            {
                parent.Controls.Remove(placeholder);
                parent.Controls.Add(combo);
            }
            placeholder.Dispose();
            return combo;
        }

        public SignalId SignalId
        {
            get { return Value; }
            set { Value = value; }
        }
    }

    /// <summary>The composed text; SetSelection(start, end) highlights the characters start..end (inclusive), -1 none.</summary>
    class TextPreviewControl : RichTextBox
    {
        public TextPreviewControl()
        {
            Font = new Font(FontFamily.GenericMonospace, 9f);
            WordWrap = false;
        }

        /// <summary>False: the user cannot edit the text.</summary>
        public bool Interactive
        {
            get { return !ReadOnly; }
            set { ReadOnly = !value; }
        }

        public void SetSelection(int start, int end)
        {
            SelectAll();
            SelectionBackColor = BackColor;
            if (start >= 0 && end >= start && start < TextLength)
            {
                Select(start, System.Math.Min(end + 1, TextLength) - start);
                SelectionBackColor = SystemColors.Highlight;
            }
            Select(0, 0);
        }
    }

    /// <summary>
    /// The source cell editor of the fields grid: a signal tree drop-down; the cell holds the field's
    /// CSignalInfo (a signal: Image, fixed text: AlternateImage; no name: EmptyValue).
    /// </summary>
    class SignalRepositoryItem : RepositoryItemSignalTreeGridEdit
    {
        public Image Image { get; set; }
        public Image AlternateImage { get; set; }
        public string EmptyValue { get; set; } = "";

        protected override void RaiseFormatEditValue(ConvertEditValueEventArgs e)
        {
            CSignalInfo info = e.Value as CSignalInfo;
            if (info != null)
            {
                e.Value = string.IsNullOrEmpty(info.Name) ? EmptyValue : info.Name;
                e.Handled = true;
            }
            base.RaiseFormatEditValue(e);
        }

        /// <summary>A signal chosen in the tree becomes the field's source.</summary>
        protected override void RaiseParseEditValue(ConvertEditValueEventArgs e)
        {
            if (e.Value is SignalId)
            {
                SignalId id = (SignalId)e.Value;
                CSignal signal = SignalTree?.Config?.Search(id);
                e.Value = new CSignalInfo(id, signal != null ? signal.Name : EmptyValue);
                e.Handled = true;
            }
            base.RaiseParseEditValue(e);
        }
    }
}
