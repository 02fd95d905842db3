// Stand-in for DevExpress.XtraRichEdit: a rich text editor on the Windows Forms RichTextBox, with its option objects
// and a syntax highlight service; own code written from the callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Services;

namespace DevExpress.XtraRichEdit
{
    public enum DocumentCapability { Default, Disabled, Enabled, Hidden }
    public enum RichEditBaseValueSource { Auto, Document, Control }
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml }
    public enum RichEditFormattingMarkVisibility { Auto, Hidden, Visible }
    public enum RichEditRulerVisibility { Auto, Hidden, Visible }
    public enum RichEditScrollbarVisibility { Auto, Hidden, Visible }
    public enum RichEditTableGridLinesVisibility { Auto, Hidden, Visible }
    public enum RichEditViewType { PrintLayout, Draft, Simple }

    public class BehaviorOptions
    {
        public DocumentCapability CreateNew { get; set; }
        public DocumentCapability Open { get; set; }
        public DocumentCapability Printing { get; set; }
        public DocumentCapability Save { get; set; }
        public DocumentCapability SaveAs { get; set; }
        public DocumentCapability ShowPopupMenu { get; set; }
        public RichEditBaseValueSource FontSource { get; set; }
        public bool KeepTextHighlightingOnClearFormatting { get; set; }
        public bool PasteSingleCellAsText { get; set; }
    }
    public class NumberingOptions
    {
        public DocumentCapability Bulleted { get; set; }
        public DocumentCapability MultiLevel { get; set; }
        public DocumentCapability Simple { get; set; }
    }
    public class DocumentCapabilitiesOptions
    {
        public DocumentCapability Bookmarks { get; set; }
        public DocumentCapability CharacterFormatting { get; set; }
        public DocumentCapability CharacterStyle { get; set; }
        public DocumentCapability Comments { get; set; }
        public DocumentCapability EndNotes { get; set; }
        public DocumentCapability FloatingObjects { get; set; }
        public DocumentCapability FootNotes { get; set; }
        public DocumentCapability HeadersFooters { get; set; }
        public DocumentCapability Hyperlinks { get; set; }
        public DocumentCapability InlinePictures { get; set; }
        public NumberingOptions Numbering { get; } = new NumberingOptions();
        public DocumentCapability ParagraphFormatting { get; set; }
        public DocumentCapability ParagraphFrames { get; set; }
        public DocumentCapability ParagraphStyle { get; set; }
        public DocumentCapability ParagraphTabs { get; set; }
        public DocumentCapability Tables { get; set; }
    }
    public class DocumentSaveOptions
    {
        public DocumentFormat CurrentFormat { get; set; }
        public DocumentFormat DefaultFormat { get; set; }
    }
    public class PlainTextExportOptions
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;
        public bool ExportBulletsAndNumbering { get; set; } = true;
    }
    public class ExportOptions { public PlainTextExportOptions PlainText { get; } = new PlainTextExportOptions(); }
    public class FormattingMarkVisibilityOptions
    {
        public RichEditFormattingMarkVisibility ParagraphMark { get; set; }
        public RichEditFormattingMarkVisibility Space { get; set; }
        public RichEditFormattingMarkVisibility TabCharacter { get; set; }
    }
    public class RulerOptions { public RichEditRulerVisibility Visibility { get; set; } }
    public class TableOptions { public RichEditTableGridLinesVisibility GridLines { get; set; } }

    public class ScrollbarOptions
    {
        readonly RichEditControl owner;
        RichEditScrollbarVisibility visibility;
        internal ScrollbarOptions(RichEditControl owner) { this.owner = owner; }
        public RichEditScrollbarVisibility Visibility { get => visibility; set { visibility = value; owner.UpdateScrollBars(); } }
    }

    public class RichEditControlOptions
    {
        internal RichEditControlOptions(RichEditControl owner)
        {
            HorizontalScrollbar = new ScrollbarOptions(owner);
        }
        public BehaviorOptions Behavior { get; } = new BehaviorOptions();
        public DocumentCapabilitiesOptions DocumentCapabilities { get; } = new DocumentCapabilitiesOptions();
        public DocumentSaveOptions DocumentSaveOptions { get; } = new DocumentSaveOptions();
        public ExportOptions Export { get; } = new ExportOptions();
        public FormattingMarkVisibilityOptions FormattingMarkVisibility { get; } = new FormattingMarkVisibilityOptions();
        public RulerOptions HorizontalRuler { get; } = new RulerOptions();
        public RulerOptions VerticalRuler { get; } = new RulerOptions();
        public ScrollbarOptions HorizontalScrollbar { get; }
        public TableOptions TableOptions { get; } = new TableOptions();
    }

    public class RichEditView
    {
        public bool AdjustColorsToSkins { get; set; }
        public bool AllowDisplayLineNumbers { get; set; }
    }
    public class RichEditViewRepository
    {
        public RichEditView DraftView { get; } = new RichEditView();
        public RichEditView SimpleView { get; } = new RichEditView();
    }

    public class RichEditAppearance
    {
        public AppearanceObject Text { get; } = new AppearanceObject();
    }

    /// <summary>
    /// This control derives from the Windows Forms RichTextBox and takes that control's text model
    /// and members, whereas the DevExpress RichEditControl is a control of its own and not a
    /// RichTextBox. Of its options, this class's own code acts on Behavior.ShowPopupMenu and
    /// HorizontalScrollbar.Visibility; the other options, the views and ActiveViewType are kept but
    /// change nothing here, while the DevExpress control applies them.
    /// </summary>
    public class RichEditControl : RichTextBox
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        bool highlighting;

        public RichEditControl()
        {
            Options = new RichEditControlOptions(this);
            Document = new Document(this);
            DetectUrls = false;
            Appearance.Text.Changed += (s, e) => ApplyAppearance();
            ContextMenuStrip = CreatePopupMenu();
        }

        public RichEditControlOptions Options { get; }
        public RichEditViewRepository Views { get; } = new RichEditViewRepository();
        public RichEditAppearance Appearance { get; } = new RichEditAppearance();
        public RichEditViewType ActiveViewType { get; set; } = RichEditViewType.PrintLayout;
        public Document Document { get; }

        void ApplyAppearance()
        {
            var a = Appearance.Text;
            if (a.Options.UseFont) Font = a.Font;
            if (a.Options.UseForeColor) ForeColor = a.ForeColor;
            if (a.Options.UseBackColor) BackColor = a.BackColor;
            if (a.Options.UseTextOptions) WordWrap = a.TextOptions.WordWrap != Utils.WordWrap.NoWrap;
            UpdateScrollBars();
        }

        /// <summary>
        /// Visible gives Both, the same as Auto, so the horizontal bar still shows only when the
        /// text is wider than the control; in DevExpress, Visible keeps the bar shown.
        /// </summary>
        internal void UpdateScrollBars()
        {
            // Bars appear when the text needs them; Hidden leaves the horizontal one out.
            ScrollBars = Options.HorizontalScrollbar.Visibility == RichEditScrollbarVisibility.Hidden ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.Both;
        }

        /// <summary>
        /// The menu holds four fixed commands and a separator, where the DevExpress control builds
        /// a much larger popup menu of its own; Paste here takes Unicode text only, as the keyboard
        /// paste does.
        /// </summary>
        ContextMenuStrip CreatePopupMenu()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add("Cut", null, (s, e) => Cut());
            menu.Items.Add("Copy", null, (s, e) => Copy());
            menu.Items.Add("Paste", null, (s, e) => Paste(DataFormats.GetFormat(DataFormats.UnicodeText)));
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add("Select All", null, (s, e) => SelectAll());
            menu.Opening += (s, e) => e.Cancel = Options.Behavior.ShowPopupMenu == DocumentCapability.Disabled || Options.Behavior.ShowPopupMenu == DocumentCapability.Hidden;
            return menu;
        }

        T GetService<T>() where T : class => services.TryGetValue(typeof(T), out var s) ? (T)s : null;
        /// <summary>Replaces the service of type T and returns the one it replaced.</summary>
        public T ReplaceService<T>(T service) where T : class
        {
            var old = GetService<T>();
            services[typeof(T)] = service;
            if (service is ISyntaxHighlightService sh) sh.ForceExecute();
            return old;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (highlighting) return;
            var sh = GetService<ISyntaxHighlightService>();
            if (sh == null) return;
            highlighting = true;
            try { sh.Execute(); }
            finally { highlighting = false; }
        }

        /// <summary>
        /// The DevExpress control pastes formatted content by default, so pasted text keeps its
        /// fonts and colours there but not here.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only plain text goes in: a paste drops the formatting of the source.
            if (e.Control && e.KeyCode == Keys.V || e.Shift && e.KeyCode == Keys.Insert)
            {
                Paste(DataFormats.GetFormat(DataFormats.UnicodeText));
                e.Handled = e.SuppressKeyPress = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}

namespace DevExpress.XtraRichEdit.Services
{
    /// <summary>Colours the document text; the control calls Execute after each text change.</summary>
    public interface ISyntaxHighlightService
    {
        void Execute();
        void ForceExecute();
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public enum UnderlineType { None, Single, Dotted, Dashed, Double, Wave }

    public class SyntaxHighlightProperties
    {
        public Color? ForeColor { get; set; }
        public Color? BackColor { get; set; }
        public UnderlineType? Underline { get; set; }
    }

    /// <summary>A run of text, by start and length, with the properties it is shown with.</summary>
    public class SyntaxHighlightToken
    {
        public SyntaxHighlightToken(int start, int length, SyntaxHighlightProperties properties)
        { Start = start; Length = length; Properties = properties; }
        public int Start { get; }
        public int Length { get; }
        public int End => Start + Length;
        public SyntaxHighlightProperties Properties { get; }
    }

    /// <summary>The text of a rich edit control.</summary>
    public class Document
    {
        readonly RichEditControl owner;
        internal Document(RichEditControl owner) { this.owner = owner; }

        /// <summary>The text with "\n" line breaks.</summary>
        public string Text { get => owner.Text; set => owner.Text = value; }

        /// <summary>Colours and underlines the runs; the selection and scroll position are kept.</summary>
        public void ApplySyntaxHighlight(List<SyntaxHighlightToken> tokens)
        {
            int selStart = owner.SelectionStart, selLength = owner.SelectionLength;
            int len = owner.TextLength;
            owner.SuspendLayout();
            try
            {
                foreach (var t in tokens)
                {
                    if (t.Start >= len) break;
                    owner.Select(t.Start, Math.Min(t.Length, len - t.Start));
                    var p = t.Properties;
                    if (p.ForeColor.HasValue) owner.SelectionColor = p.ForeColor.Value;
                    if (p.BackColor.HasValue) owner.SelectionBackColor = p.BackColor.Value;
                    if (p.Underline.HasValue)
                    {
                        var f = owner.SelectionFont ?? owner.Font;
                        var style = p.Underline.Value == UnderlineType.None ? f.Style & ~FontStyle.Underline : f.Style | FontStyle.Underline;
                        if (style != f.Style) owner.SelectionFont = new Font(f, style);
                    }
                }
            }
            finally
            {
                owner.Select(selStart, selLength);
                owner.ResumeLayout();
            }
        }
    }
}
