/*
 * Provides a popup grid editor for expressions, a painter that colours the text by its error
 * state, a bracket parser that resolves signal references, and a text box whose double-click
 * selects a whole expression token. GridExpressionEdit reads most of its runtime settings from the
 * RepositoryItemExpressionEdit in its Tag and its compiler settings from Properties. Typed text
 * reaches the stored ExpressionInfo through ParseEditorValue, which writes the string into the
 * existing object and sets bCompileNeeded. OnValidated, or the diagnose button, then runs the
 * compiler. The caret and selection are saved on leave and restored on the next focus, unless the
 * value changed in between.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using qualelia.Expressions;
using qualelia.Utility;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;




namespace cytaRio.Shared.Gui.Controls.Grid 
{
    /// <summary>
    /// Text editor with two buttons: index 0 opens the expression editor dialog and index 1 opens
    /// diagnostics. The hint tooltip is shown on focus and paint and hidden on focus loss.
    /// </summary>
    public class GridExpressionEdit : DevExpress.XtraEditors.PopupContainerEdit, IControlWithHideSupport, qualelia.Client.View.IOfflineSendKeys2
    {
        /// <summary>
        /// A static constructor runs once, before the type is first used, so registration happens
        /// before any instance or repository item needs it.
        /// </summary>
        static GridExpressionEdit()
        {
            RepositoryItemExpressionEdit.RegisterExpressionEdit();
        }


        /// <summary>
        /// Links itself as CurrentEditor only when Tag already holds a RepositoryItemExpressionEdit
        /// at construction; otherwise nothing is linked here.
        /// </summary>
        public GridExpressionEdit() {
            RepositoryItemExpressionEdit Stag = Tag as RepositoryItemExpressionEdit;
            if (Stag != null) {
                Stag.CurrentEditor = this;
            }
        }

        /// <summary>
        /// DevExpress editor registration matches the editor and its repository item by this type
        /// name.
        /// </summary>
        public override string EditorTypeName
        {
            get { return "ExpressionEdit"; }
        }

        /// <summary>
        /// Returns null when base.Properties is of another type. Content serialization makes the
        /// designer serialize the item's members rather than the object reference.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public new RepositoryItemExpressionEdit Properties
        {
            get { return base.Properties as RepositoryItemExpressionEdit; }
        }

        internal TextBox GetTextBox()
        {
            return this.MaskBox;
        }

        /// <summary>
        /// The label starts empty; OnPopupShown sets its text each time the popup opens.
        /// </summary>
        protected override DevExpress.XtraEditors.Popup.PopupBaseForm CreatePopupForm()
        {
            return new PopupContainerFormWithLabel(this, "");
        }

        /// <summary>
        /// Replaces the inner text box so that a double-click selects a whole expression token
        /// instead of a plain word.
        /// </summary>
        protected override DevExpress.XtraEditors.TextBoxMaskBox CreateMaskBoxInstance() 
        {
            return new ExpressionTextBox(this);
        }

        protected override void OnPopupShown()
        {
            base.OnPopupShown();

            // This is a direct cast: a Tag of another type throws here, while a null Tag just ends
            // the method.
            RepositoryItemExpressionEdit Stag = (RepositoryItemExpressionEdit)Tag;
            if (Stag == null)
                return;

            var popupFormWithLabel = PopupForm as PopupContainerFormWithLabel;
		    if (popupFormWithLabel == null)
                return;

            // The tab-switch hint is shown only for signal id and signal name intellisense; for
            // any other type the label is cleared, so text from an earlier popup does not linger.
            var type = Stag.CurrentIntellisenseType;
		    if (type == IntellisenseType.SignalIds || type == IntellisenseType.SignalNames)
            {
                popupFormWithLabel.ChangeLabelText(cytaRio.QuadaRo.Properties.Resources.SwitchWithTAB);
            }
            else
            {
                popupFormWithLabel.ChangeLabelText(string.Empty);
            }
        }
     
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The hint is redrawn after each paint only while this editor's form is the active
            // form, or the editor has no form.
            if (CheckActiveFormForTypeSupport()) {
                ShowTypeSupport();
            }
        }

        /// <summary>
        /// Collapses the selection and puts the caret after the last character, e.g. EditValue
        /// "A+B" gives SelectionStart 3. A value that is neither ExpressionInfo nor string puts it
        /// at 0.
        /// </summary>
        protected void SetCursorToEnd()
        {
            SelectionLength = 0;
            if (EditValue is ExpressionInfo)
            {
                SelectionStart = ((ExpressionInfo)EditValue).Expression.Length;
            }
            else if (EditValue is string)
            {
                SelectionStart = ((string)EditValue).Length;
            }
            else
            {
                SelectionStart = 0;
            }
        }

        /// <summary>
        /// Null when Tag is not a RepositoryItemExpressionEdit.
        /// </summary>
        protected ExpressionInputFilter Inputfilter
        {
            get
            {
                RepositoryItemExpressionEdit Stag = Tag as RepositoryItemExpressionEdit;
                if (Stag != null)
                    return Stag.InputFilter;
                return null;
            }
        }

        public override object EditValue
        {
            get
            {
                return base.EditValue;
            }
            // SuppressValueChanging stays true for the whole base assignment, so the repository
            // item can tell programmatic sets from user edits. It is cleared afterwards, and the
            // hint is refreshed only if the editor has focus.
            set
            {
                RepositoryItemExpressionEdit Stag = Tag as RepositoryItemExpressionEdit;
                if (Stag != null)
                    Stag.SuppressValueChanging = true;

                base.EditValue = value;

                if (Stag != null)
                {
                    if (Focused)
                        ShowTypeSupport();
                    Stag.SuppressValueChanging = false;
                }
            }
        }

        /// <summary>
        /// Set when the expression text changed (ParseEditorValue, dialog OK) and cleared by
        /// Compile, so compilation runs once per change.
        /// </summary>
        private bool bCompileNeeded;
        /// <summary>
        /// The selection saved in OnLeave and restored once by OnGotFocus; useTempSelectionParams
        /// is cleared when the value changes.
        /// </summary>
        private int tempSelectionStart;
        private int tempSelectionLength;
        private bool useTempSelectionParams;

        /// <summary>
        /// Clears the pending flag first, so a null info or a missing compiler still drops the
        /// pending compile. CompileAlways false compiles as a virtual signal; true uses
        /// CompileExpression. Both pass DigitalExpected.
        /// </summary>
        protected void Compile(ExpressionInfo info)
        {
            bCompileNeeded = false;
            if (info == null)
                return;
            CExpressionCompilerBase compiler = Properties.ExpressionCompiler;
            if (compiler != null)
            {
                if (Properties.CompileAlways == false)
                {
                    compiler.CompileVirtualSignal(info, Properties.DigitalExpected);
                }
                else
                {
                    compiler.CompileExpression(info, Properties.DigitalExpected, true);
                }
            }
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);

            // The additional handler runs whenever a compile was pending, even when EditValue was
            // not an ExpressionInfo and Compile returned without compiling.
            if (bCompileNeeded)
            {
                ExpressionInfo val = EditValue as ExpressionInfo;
                Compile(val);

                var properties = Properties;
                if (properties != null && properties.AdditionalCompilationHandler != null)
                {
                    properties.AdditionalCompilationHandler(properties.ExpressionCompiler);
                }
            }

          
        }
        
        public void ShowTypeSupport()
        {
            var properties = Tag as RepositoryItemExpressionEdit;
            if (properties != null)
            {
                properties.ShowTypeSupportTooltipHint();
            }
        }

        public void HideTypeSupport()
        {
            HideTypeSupport(false);
        }

        /// <summary>
        /// With true, the repository item may keep the tooltip unless the editor moved on screen.
        /// </summary>
        protected void HideTypeSupport(bool onlyHideIfEditorScreenLocationMoved)
        {
            RepositoryItemExpressionEdit expressionEdit = Tag as RepositoryItemExpressionEdit;

            if (expressionEdit != null) {
                expressionEdit.HideTypeSupportTooltipHint(onlyHideIfEditorScreenLocationMoved);
            }
        }

        /// <summary>
        /// Inside a GridControl whose view at this editor's location has this as its active editor,
        /// returns the focused cell's bounds in screen coordinates. Otherwise returns the editor's
        /// own bounds converted through its parent, or Rectangle.Empty when there is no parent.
        /// </summary>
        public Rectangle GetCellBoundsForTypeSupport() {
            DevExpress.XtraGrid.GridControl gridControl = Parent as DevExpress.XtraGrid.GridControl;

            if (gridControl != null) {
                DevExpress.XtraGrid.Views.Grid.GridView gridView = gridControl.GetViewAt(Bounds.Location) as DevExpress.XtraGrid.Views.Grid.GridView;

                if (gridView != null && gridView.ActiveEditor == this) {
                    DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo gridCellInfo = ((DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo)gridView.GetViewInfo()).GetGridCellInfo(gridView.FocusedRowHandle, gridView.FocusedColumn);

                    if (gridCellInfo != null) {
                        return gridControl.RectangleToScreen(gridCellInfo.Bounds);
                    }
                }
            }

            if (Parent == null) {
                return Rectangle.Empty;
            }

            return Parent.RectangleToScreen(Bounds);
        }

        public void HidePopupHint() {
            RepositoryItemExpressionEdit expressionEdit = Tag as RepositoryItemExpressionEdit;
            if (expressionEdit != null) {
                expressionEdit.HidePopup();
            }
        }

        /// <summary>
        /// Saves the selection before leaving, so that returning focus can restore it rather than
        /// keep whatever the base focus handling sets.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            tempSelectionStart = SelectionStart;
            tempSelectionLength = SelectionLength;
            useTempSelectionParams = true;
            base.OnLeave(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            HideTypeSupport();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // The selection is read before base.OnGotFocus, because the base call may change it.
            // Afterwards either the stored leave-time selection or these values are put back.
            int selLength = SelectionLength;
            int selStart = SelectionStart;
            base.OnGotFocus(e);

            if (useTempSelectionParams == true)
            {
                useTempSelectionParams = false;
                this.SelectionStart = tempSelectionStart;
                this.SelectionLength = tempSelectionLength;
            }
            else
            {
                this.SelectionStart = selStart;
                this.SelectionLength = selLength;
            }

            ShowTypeSupport();
        }

        /// <summary>
        /// After any value change the stored selection is dropped, so the next focus keeps the
        /// current caret instead of an outdated position.
        /// </summary>
        protected override void OnMaskBox_ValueChanged(object sender, EventArgs e)
        {
            base.OnMaskBox_ValueChanged(sender, e);
            useTempSelectionParams = false;
        }


        /// <summary>
        /// Button 0 with ShowCustomEditor is left to the base handling. Every other click first
        /// merges typed text into the ExpressionInfo, so the dialog and the diagnostics see the
        /// current expression.
        /// </summary>
        protected override void OnClickButton(DevExpress.XtraEditors.Drawing.EditorButtonObjectInfoArgs buttonInfo)
        {
            base.OnClickButton(buttonInfo);

            if (buttonInfo.Button.Index == 0 && Properties.ShowCustomEditor)
                return;

            ParseEditorValue();

            RepositoryItemExpressionEdit expressionEdit = Tag as RepositoryItemExpressionEdit;
            if (expressionEdit == null)
                return;

            if (buttonInfo.Button.Index == 0)
            {
                // A snapshot of DisableFilterFunctions: the dialog may toggle it, and the filter
                // functions are refreshed only when it changed.
                bool oldDisabledFF = expressionEdit.DisableFilterFunctions;

                ExpressionInfo info = EditValue as ExpressionInfo;
                ExpressionEditorForm frm = new ExpressionEditorForm(expressionEdit.InputFilter,
                    FindForm() as IEditPreprocessors, expressionEdit.FilterFunctions, expressionEdit.AllowDisablingFilterFunctions);

                frm.Config = expressionEdit.Config;
                frm.Expression = (info != null) ? info.Expression : "";
                frm.Placeholders = expressionEdit.Placeholders;

                // On OK an existing ExpressionInfo is updated in place. Without one, an empty
                // result returns early, which also skips the filter refresh and the caret move.
                // Otherwise the text is set and a compile is flagged.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    if (info != null)
                        info.Expression = frm.Expression;
                    else if (frm.Expression.Length == 0)
                        return;
                    Text = frm.Expression;
                    bCompileNeeded = true;
                }

                if (expressionEdit.DisableFilterFunctions != oldDisabledFF) {
                    expressionEdit.UpdateFilterFunctions();
                }
            }
            else if (buttonInfo.Button.Index == 1)
            {
                ExpressionInfo info = EditValue as ExpressionInfo;
                if (info != null)
                {
                    // A pending change is compiled first, so the diagnose form shows the result
                    // for the current text and not a stale one.
                    if (bCompileNeeded)
                        Compile(info);
                    DiagnoseForm frm = new DiagnoseForm(info.CompiledExpression, info.CompileError);
                    frm.ShowDialog(this);
                }
            }

            // The dialogs may leave any selection, so the caret always ends after the expression.
            SetCursorToEnd();

        }

        protected override void ParseEditorValue()
        {
            // This is a reference check: an unchanged object needs no merge.
            if (OldEditValue == EditValue)
                return;

            // A null old value becomes a fresh ExpressionInfo with no signal and empty text. An
            // old value of another type, or a new value that is not a string, stops the merge.
            ExpressionInfo oldValue = this.OldEditValue == null ? new ExpressionInfo((qualelia.ISignal) null, "") : this.OldEditValue as ExpressionInfo;

            if (oldValue == null)
                return;

            string newEditValue = EditValue as string;
            if (newEditValue == null)
                return;

            // The string is written into the old object, e.g. old "A+B" and typed "A+C" give
            // Expression "A+C" and a pending compile. EditValue then becomes that same object
            // again, so holders of the reference see the new text.
            if (oldValue.Expression != newEditValue)
            {
                oldValue.Expression = newEditValue;
                bCompileNeeded = true;
            }
            EditValue = oldValue;
        }

        /// <summary>
        /// Routes a raw window message through the normal command-key handling and returns whether
        /// it was handled.
        /// </summary>
        public bool SendKeyMessage(ref Message m, Keys keys)
        {
            return ProcessCmdKey(ref m, keys);
        }

        /// <summary>
        /// Only the exact combinations Ctrl+C, V, X, A and Z map to clipboard and undo calls, and
        /// they report handled. Any other key, including Ctrl+Shift+C, goes through OnKeyDown and
        /// returns its Handled flag.
        /// </summary>
        public bool SendKeys(Keys keys)
        {
            var e = new KeyEventArgs(keys);

            if (keys == (Keys.C | Keys.Control))
            {
                Copy();
            }
            else if (keys == (Keys.V | Keys.Control))
            {
                this.Paste();
            }
            else if (keys == (Keys.X | Keys.Control))
            {
                Cut();
            }
            else if (keys == (Keys.A | Keys.Control))
            {
                SelectAll();
            }
            else if (keys == (Keys.Z | Keys.Control))
            {
                Undo();
            }
            else
            {
                var keyargs = new KeyEventArgs(keys);
                OnKeyDown(keyargs);
                return keyargs.Handled;
            }
            return true;
        }

        /// <summary>
        /// False only when the editor sits on a form that is not the active form, so the hint does
        /// not appear over another window.
        /// </summary>
        public bool CheckActiveFormForTypeSupport() {
        
            Form parentForm = FindForm();

            if (parentForm == null) {
                return true;
            }

            if (parentForm != Form.ActiveForm) {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// View info that always reports buttons as drawable.
    /// </summary>
    class ExpressionEditViewInfo : ButtonEditViewInfo
    {
        public ExpressionEditViewInfo(RepositoryItem item) : base(item) { }

        protected override bool IsDrawButtons { get { return true; } }
    }


    /// <summary>
    /// Draws an ExpressionInfo in red on errors, in orange when its type does not fit, and in the
    /// normal colour otherwise. ContentRectangle records the last content area used.
    /// </summary>
    class ExpressionEditPainter : DevExpress.XtraEditors.Drawing.ButtonEditPainter
    {
        public Rectangle ContentRectangle;
        protected override void DrawText(DevExpress.XtraEditors.Drawing.ControlGraphicsInfoArgs info)
        {
            DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo vi = info.ViewInfo as DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo;

            ExpressionInfo ei = vi.EditValue as ExpressionInfo;
            if (ei != null && ei.Expression != "")
            {
                Graphics g = info.Graphics;

                Rectangle r = vi.ContentRect;
                ContentRectangle = r;
                // The text is shifted 2 pixels right of the content rectangle.
                r.Offset(2, 0);
                // Errorpos -1 means no error position. A position inside the text splits it into
                // two measured ranges: the whole string is drawn red and the second range is
                // underlined. E.g. "A+*B" with Errorpos 2 gives ranges (0,2) and (2,2), so "*B" is
                // underlined. A position at or past the end draws red text only.
                if (ei.Errorpos != -1)
                {
                    if (ei.Errorpos < ei.Expression.Length)
                    {
                        CharacterRange[] ranges = new CharacterRange[2] {
                            new CharacterRange(0, ei.Errorpos),
                            new CharacterRange(ei.Errorpos, ei.Expression.Length - ei.Errorpos)
                        };

                        StringFormat format = new StringFormat(vi.PaintAppearance.GetStringFormat());
                        format.SetMeasurableCharacterRanges(ranges);
                        g.DrawString(ei.Expression, vi.PaintAppearance.Font, Brushes.Red, r, format);
                        Region[] rr = g.MeasureCharacterRanges(ei.Expression, vi.PaintAppearance.Font, r, format);
                        if (rr.Length > 0)
                        {
                            RectangleF rect = rr[1].GetBounds(g);
                            g.DrawLine(Pens.Red, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
                            for (int i = 0; i < rr.Length; i++)
                            {
                                // Each region returned by MeasureCharacterRanges is disposed once
                                // it has been measured.
                                rr[i].Dispose();
                            }
                            return;
                        }
                    }
                    else
                        // error at end of string
                        vi.PaintAppearance.DrawString(info.Cache, ei.Expression, r, Brushes.Red);
                }
                else
                {
                    // check errors
                    if (ei.CompiledExpression != null && !ei.CompiledExpression.Valid)
                        vi.PaintAppearance.DrawString(info.Cache, ei.Expression, r, Brushes.Red);
                    else if (!ei.TypeOk)
                        vi.PaintAppearance.DrawString(info.Cache, ei.Expression, r, Brushes.Orange);
                    else
                        vi.PaintAppearance.DrawString(info.Cache, ei.Expression, r);
                }
            }
            else
            {
                // An empty expression, or an EditValue that is not an ExpressionInfo, falls back
                // to the default text drawing.
                base.DrawText(info);
            }
        }
    }

    /// <summary>
    /// One bracketed signal reference: StartIndex is the index of '[', EndIndex that of ']', both
    /// -1 until closed. Item holds the resolved signal.
    /// </summary>
    public class ParsedExpressionItem
    {
        public ParsedExpressionItem() {}

        public object Item;
        public IntellisenseType Type;
        public int StartIndex = -1;
        public int EndIndex = -1;

    }

    public class ParsedExpression
    {
        public ParsedExpression() {}

        public string Expression;
        public List<ParsedExpressionItem> ParsedItems = new List<ParsedExpressionItem>();
    }

    /// <summary>
    /// Finds bracketed signal references in expression text using the lookups of the repository
    /// item.
    /// </summary>
    internal class SimpleExpressionParser
    {
        private RepositoryItemExpressionEdit expressionRepositoryItem;

        internal SimpleExpressionParser(RepositoryItemExpressionEdit exprRepItem) {
            expressionRepositoryItem = exprRepItem;
        }

        /// <summary>
        /// Each '[' opens a SignalIds item. Each ']' closes the latest open one if the text between
        /// is non-empty and resolves by id, otherwise by name; the type becomes SignalNames even
        /// when the name lookup fails. After every ']' all items still open are removed, so "[[a]]"
        /// keeps only the inner item. Null or empty input returns an empty list without touching
        /// the configuration cache.
        /// </summary>
        public ParsedExpression ParseExpression(string expression)
        {
            var parsedExpression = new ParsedExpression();
            parsedExpression.Expression = expression;

            var peItems = parsedExpression.ParsedItems;

            if (string.IsNullOrEmpty(expression))
                return parsedExpression;

            expressionRepositoryItem.InitConfigurationCacheBasedOnIntellisenseType(IntellisenseType.SignalIds, true);
            
                for (int i = 0; i < expression.Length; i++)
                {

                    char c = expression[i];
                    if (c == '[')
                    {
                        ParsedExpressionItem item = new ParsedExpressionItem();
                        item.StartIndex = i;
                        item.Type = IntellisenseType.SignalIds;
                        peItems.Add(item);
                    }
                    else if (c == ']')
                    {
                        var last = peItems.FindLast(x => x.EndIndex < 0 && x.Type == IntellisenseType.SignalIds);
                        if (last != null)
                        {
                            int len = i - last.StartIndex - 1;
                            if (len > 0)
                            {

                                int index;

                                var sig = expressionRepositoryItem.FindSignalById(expression.Substring(last.StartIndex + 1, len), out index);

                                if (sig == null) {
                                    sig = expressionRepositoryItem.FindSignalByName(expression.Substring(last.StartIndex + 1, len), out index);
                                    last.Type = IntellisenseType.SignalNames;
                                }

                                if (sig != null) {
                                    last.EndIndex = i;
                                    last.Item = sig;
                                }
                            }
                        }

                        // remove all items that weren't closed correctly, i.e. Unfinished load signals (can happen from typing)
                        peItems.RemoveAll(x => x.EndIndex < 0);
                    }
                }
                // Drops items opened after the last ']', e.g. the trailing "[x" in "[s]+[x".
                peItems.RemoveAll(x => x.EndIndex < 0 || x.StartIndex < 0);
            
            // The cache set up for the lookups is reset once the scan ends.
            expressionRepositoryItem.ResetConfigurationCache();
            return parsedExpression;
        }
    }

    public class ExpressionTextBox : TextBoxMaskBox
    {
        public ExpressionTextBox(TextEdit edit) : base(edit) { }


        protected override void OnDoubleClick(EventArgs e)
        {
            AutoSelectTextFromPoint(this, PointToClient(Cursor.Position));
        }

        /// <summary>
        /// True when the character at pos is in filter, except a '*' followed by a quote or '=',
        /// which never counts.
        /// </summary>
        static bool IsCharIn(char[] src, int pos, string filter)
        {
            if (filter.IndexOf(src[pos]) < 0)
                return false;
            if (src[pos] == '*' && pos + 1 < src.Length)
            {
                if (src[pos + 1] == '\'' || src[pos + 1] == '=')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Selects the token under point p as the range from s up to, but not including, l. A point
        /// past the text leaves an empty selection at the end, and an operator character selects
        /// just that character. Otherwise it scans back and forward for delimiters. E.g. "[a b]*2"
        /// clicked on 'a' selects "[a b]", and "max (a, b) + 1" clicked on 'm' selects "max (a,
        /// b)".
        /// </summary>
        public static void AutoSelectTextFromPoint(TextBox tb, Point p)
        {
            int pos = TBHelper.CharFromPos(tb, p);
            if (pos < 0)
                return;
            // A separate array, so replacing blanks below does not change the box's text.
            char[] txt = tb.Text.ToCharArray();  // text
            int l = txt.Length;
            int s;
            if (pos > l)
                s = l;
            else
            {
                if (pos == l)
                {
                    s = pos;
                }
                else if (IsCharIn(txt, pos, "()+-//*"))
                {
                    s = pos;
                    l = pos + 1;
                }
                else
                {
                    // replace all blanks between [ ]
                    int level = 0;
                    // Blanks inside brackets become '_' in the copy, so spaces in signal names do
                    // not end the token. The level never drops below zero on stray ']'.
                    for (int i = 0; i < txt.Length; i++)
                    {
                        switch (txt[i])
                        {
                            case '[': level++; break;
                            case ']': level = Math.Max(0, level - 1); break;
                            case ' ': if (level > 0) txt[i] = '_'; break;
                        }
                    }
                    // search preceeding and following blanks
                    // all blanks within [ ] don't count

                    s = 0;
                    // Going back, '[' or a quote starts the token at itself. An operator, ')',
                    // ']', comma or space starts it one character later. If none is found the
                    // token starts at 0.
                    for (int i = pos - 1; i >= 0; i--)
                    {
                        if (IsCharIn(txt, i, "['"))
                        {
                            s = i;
                            break;
                        }
                        if (IsCharIn(txt, i, "()]+-//*, "))
                        {
                            s = i + 1;
                            break;
                        }
                    }
                    // Going forward, ']' or a quote ends the token after itself, and an operator,
                    // ')', '[' or comma ends it before itself. If none is found the token runs to
                    // the end of the text.
                    for (int i = pos; i < txt.Length; i++)
                    {
                        if (IsCharIn(txt, i, "]'"))
                        {
                            l = i + 1;
                            break;
                        }
                        if (IsCharIn(txt, i, ")[+-//*,"))
                        {
                            l = i;
                            break;
                        }
                        // At '(' or a space, the token ends there unless the next non-blank
                        // character is '('. In that case parentheses are counted until the
                        // matching ')', which is included, so a function name takes its argument
                        // list.
                        if (IsCharIn(txt, i, "( "))
                        {
                            l = i;
                            while (i < txt.Length && txt[i] == ' ')
                                i++;
                            if (i >= txt.Length || txt[i] != '(')
                                break;
                            int li = l;
                            while (li >= 0 && txt[li] != ' ')
                                li--;
                            if (li >= 0 && IsCharIn(txt, li, "+-//*)"))
                                break;
                            int z = 1;
                            while (z != 0 && (++i) < txt.Length)
                            {
                                if (txt[i] == '(')
                                    z++;
                                else if (txt[i] == ')')
                                    z--;
                            }
                            l = i + 1;
                            break;
                        }
                    }
                }
            }
            // The length is the exclusive end minus the start, zero for the empty cases.
            tb.SelectionStart = s;
            tb.SelectionLength = l - s;
        }

  
    }
}
