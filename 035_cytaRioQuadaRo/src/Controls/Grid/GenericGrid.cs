/*
 * Supplies the building blocks an expression-editing grid uses for its lists, popups and tooltips.
 * A reorderable binding list moves selected rows by adjacent swaps while change events are
 * suppressed. A popup form paints a shortened label in its size bar and, when its editor sits on
 * no WinForms form, makes the editor's root window its owner. List-item classes give each entry a
 * Name and Comment, and one static comparison sorts by these, with the create-encrypted-string
 * entry always first. A tooltip controller, its show-args and its view info share a sorted list of
 * bold title ranges, which GetRange splits into alternating plain and bold parts for both
 * measuring and drawing; a message hook hides popups or type support on outside clicks or
 * deactivation, and small comparer classes forward to RepositoryItemExpressionEdit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using System.Drawing.Design;
using System.Drawing.Text;
using qualelia;
using qualelia.Expressions.Plugin;
using cytaRio.QuadaRo.Properties;
using System.Runtime.InteropServices;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using System.Reflection;
using qualelia.Expressions;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.ToolTip.ViewInfo;
using DevExpress.Utils.Win.Hook;
using qualelia.IoConfiguration;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.Gui.Controls.Grid
{
    /// <summary>
    /// Binding list whose items can be swapped in place, and which describes its columns from T's
    /// type rather than from any item, so an empty list still yields property descriptors.
    /// </summary>
    public class EditableBindingList<T> : BindingList<T>, ITypedList
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="EditableBindingList&lt;T&gt;" /> class.
        /// </summary>
        public EditableBindingList()
        {
            // Allows bound controls to add rows through AddNew.
            this.AllowNew = true;
        }

        /// <summary>
        /// Each indexer assignment goes through SetItem, which raises an ItemChanged notification
        /// unless RaiseListChangedEvents is off.
        /// </summary>
        private void Swap(int index1, int index2)
        {
            T tempItem = this[index1];
            this[index1] = this[index2];
            this[index2] = tempItem;
        }

        /// <summary>
        /// Only indexes[0] is checked against row 0, so the indexes are taken to be ascending; with
        /// [2,3] the swaps (1,2) then (2,3) move the old rows 2 and 3 to 1 and 2 and the old row 1
        /// to 3.
        /// </summary>
        public bool MoveUp(int[] indexes)
        {
            // Returns false and changes nothing when the selection is empty or already contains
            // row 0.
            if (indexes.Length == 0 || indexes[0] == 0) // nothing selected or first selected -> can't swap one up
                return false;
            // Keeps the caller's setting so a list whose events were already off stays that way
            // afterwards.
            bool oldRaiseListChangedEvents = this.RaiseListChangedEvents;
            // Disable list changed events while we do all this
            this.RaiseListChangedEvents = false;
            foreach (int index in indexes)
            {
                Swap(index - 1, index);
            }
            // Restoring the flag does not raise ListChanged for the swaps done while it was off.
            this.RaiseListChangedEvents = oldRaiseListChangedEvents;
            return true;
        }


        /// <summary>
        /// Mirror of MoveUp: only the last index is checked against Count - 1, and the indexes are
        /// walked in reverse so with [2,3] in a list of five, swap (3,4) runs before (2,3), giving
        /// old row 4 at 2 and old rows 2 and 3 at 3 and 4.
        /// </summary>
        public bool MoveDown(int[] indexes)
        {
            if (indexes.Length == 0 || indexes[indexes.Length - 1] >= this.Count - 1) // nothing selected or last selected -> can't swap one down
                return false;
            bool oldRaiseListChangedEvents = this.RaiseListChangedEvents;
            // Disable list changed events while we do all this
            this.RaiseListChangedEvents = false;
            // LINQ's Enumerable.Reverse over the array; the array itself is left unchanged.
            foreach (int index in indexes.Reverse())
            {
                Swap(index, index + 1);
            }
            this.RaiseListChangedEvents = oldRaiseListChangedEvents;
            return true;
        }

        /// <summary>
        /// ITypedList: listAccessors are ignored, so nested list properties are never resolved.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(T));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return typeof(T).Name;
        }

    }

    /// <summary>
    /// Popup form that writes labelText into the size bar between the close button and the size
    /// grip, and plays the popup-hint role for the hide-support hook.
    /// </summary>
    class PopupContainerFormWithLabel : PopupContainerForm, IControlWithHideSupport
    {
        private string labelText;
        /// <summary>
        /// Pixels kept free at the right of the text, used in both painting and the required-width
        /// calculation.
        /// </summary>
        private const int additionalWidthForText = 5;
        /// <summary>
        /// Gap in pixels between the close button and the start of the text.
        /// </summary>
        private const int additionalOffset = 3;
        /// <summary>
        /// Painted text shorter than this is dropped entirely rather than shown as a stub.
        /// </summary>
        private const int minTextLength = 4;
        /// <summary>
        /// Win32 flag for GetAncestor to return the root window; GWLP_HWNDPARENT is the
        /// SetWindowLong index that sets a top-level window's owner.
        /// </summary>
        private const int GA_ROOT = 2;
        private const int GWLP_HWNDPARENT = -8;

        [DllImport("user32.dll", EntryPoint = "GetAncestor", ExactSpelling = true)]
        private static extern IntPtr GetAncestor(IntPtr hwnd, int flags);

        /// <summary>
        /// 32-bit user32 exports only SetWindowLong, so SetWindowLongPtr is bound separately for
        /// 64-bit processes.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong32(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// Shared by every paint of this form; the constructor makes it vertically centred and
        /// non-wrapping.
        /// </summary>
        private StringFormat stringFormat = new StringFormat();

        public PopupContainerFormWithLabel(PopupContainerEdit ownerEdit, string labelText)
            : base(ownerEdit)
        {
            this.labelText = labelText;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
        }

        /// <summary>
        /// Invalidating triggers OnPaint with the new text; the form's width is only adjusted in
        /// OnLoad, not here.
        /// </summary>
        public void ChangeLabelText(string labelText)
        {
            this.labelText = labelText;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The cast requires the sizeable popup view info, which supplies the size bar and grip
            // rectangles.
            SimplePopupBaseSizeableFormViewInfo sizeableViewInfo = (SimplePopupBaseSizeableFormViewInfo)this.ViewInfo;
            // Example: bounds right 300, close button right 20, grip width 12 give 300 - 20 - 12 -
            // 5 = 263 pixels for text.
            int availableWidth = ((PopupBaseFormViewInfo)this.ViewInfo).Bounds.Right - this.ViewInfo.CloseButtonRect.Right - sizeableViewInfo.SizeGripRect.Width - additionalWidthForText;
            string text = GetTextToPaint(availableWidth, e, stringFormat);
            // GetTextToPaint can shrink the text to three characters, which this threshold then
            // suppresses.
            if (text.Length < minTextLength)
                return;
            // Text starts 3 pixels right of the close button and fills the size bar's height,
            // centred vertically by stringFormat.
            Rectangle textRect = new Rectangle(this.ViewInfo.CloseButtonRect.Right + additionalOffset, sizeableViewInfo.SizeBarRect.Top, availableWidth, sizeableViewInfo.SizeBarRect.Height);
            e.Graphics.DrawString(text, this.Font, new SolidBrush(this.ForeColor), textRect, stringFormat);
        }

        /// <summary>
        /// On the first over-wide measurement ".." is appended, then each pass removes the
        /// character just before the two dots: "ABCDEF" becomes "ABCDE.." then "ABCD.." and so on,
        /// until the text fits or is at most three characters long.
        /// </summary>
        private string GetTextToPaint(int availableWidth, PaintEventArgs e, StringFormat format)
        {
            string text = labelText;
            bool firstCut = true;
            while (text.Length > 3 && availableWidth < e.Graphics.MeasureString(text, this.Font, int.MaxValue, format).Width)
            {
                if (firstCut)
                {
                    text += "..";
                    firstCut = false;
                }
                text = text.Remove(text.Length - 3, 1);
            }
            return text;
        }

        /// <summary>
        /// Sum of close-button right edge, full label width measured with GDI TextRenderer, grip
        /// width and margin, i.e. the form width at which the label needs no shortening.
        /// </summary>
        public int GetRequiredWidthToShowText()
        {
            SimplePopupBaseSizeableFormViewInfo sizeableViewInfo = (SimplePopupBaseSizeableFormViewInfo)this.ViewInfo;
            return this.ViewInfo.CloseButtonRect.Right + TextRenderer.MeasureText(labelText, this.Font).Width + sizeableViewInfo.SizeGripRect.Width + additionalWidthForText;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Only widens the form; a form already wide enough keeps its width.
            int requiredWidth = GetRequiredWidthToShowText();
            if (this.Width < requiredWidth)
                this.Width = requiredWidth;
        }

        /// <summary>
        /// This popup has no type support; the hook calls this only in Types mode.
        /// </summary>
        public void HideTypeSupport()
        {
        }

        /// <summary>
        /// Hint hiding is left to the owning GridExpressionEdit; for any other owner this does
        /// nothing.
        /// </summary>
        public void HidePopupHint()
        {
            GridExpressionEdit edit = this.OwnerEdit as GridExpressionEdit;
            if (edit != null)
                edit.HidePopupHint();
        }

        /// <summary>
        /// When the owner edit is on no WinForms Form, the popup's owner window is set to the
        /// edit's top-level root window so the popup stays tied to that window.
        /// </summary>
        public override void ShowPopupForm()
        {
            base.ShowPopupForm();
            if (this.OwnerEdit.FindForm() == null)
            {
                IntPtr rootWindow = GetAncestor(this.OwnerEdit.Handle, GA_ROOT);
                SetWindowLongPtr(this.Handle, GWLP_HWNDPARENT, rootWindow);
            }
        }

        /// <summary>
        /// IntPtr.Size of 8 means a 64-bit process; otherwise the pointer is narrowed to int for
        /// SetWindowLong and the result widened back.
        /// </summary>
        private static IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            if (IntPtr.Size == 8)
                return SetWindowLongPtr64(hWnd, nIndex, dwNewLong);
            return new IntPtr(SetWindowLong32(hWnd, nIndex, dwNewLong.ToInt32()));
        }
    }

    [Obfuscation]
    public abstract class GenericListItem
    {
        public abstract string Name { get; }

        public abstract string Comment { get; }

        /// <summary>
        /// Sort order: any CreateEncryptedStringItem comes before everything else and two of them
        /// are equal; otherwise Name and Comment are concatenated, e.g. "Cfg" and "(3)" give
        /// "Cfg(3)", and strings compare as themselves. An argument that is neither yields null
        /// text, and text1.CompareTo then throws for a null text1.
        /// </summary>
        public static int Compare(object o1, object o2)
        {
            // the item to create an encrypted string is always sorted first
            if (o1 is CreateEncryptedStringItem || o2 is CreateEncryptedStringItem)
            {
                CreateEncryptedStringItem item1 = o1 as CreateEncryptedStringItem;
                CreateEncryptedStringItem item2 = o2 as CreateEncryptedStringItem;
                // o1 is the special item: 0 if o2 is one too, else -1; reaching the return 1 means
                // only o2 is special.
                if (item1 != null)
                    return item2 != null ? 0 : -1;
                return 1;
            }
            string text1 = o1 is GenericListItem ? (o1 as GenericListItem).Name + (o1 as GenericListItem).Comment : o1 as string;
            string text2 = o2 is GenericListItem ? (o2 as GenericListItem).Name + (o2 as GenericListItem).Comment : o2 as string;
            // String.CompareTo compares using the current culture.
            return text1.CompareTo(text2);
        }
    }

    [Obfuscation]
    public class TechnostringItem : GenericListItem
    {
        /// <summary>
        /// Source of both Name and the module number in Comment.
        /// </summary>
        private CTechnostringConfig technoStringConfig;

        public TechnostringItem(CTechnostringConfig technoStringConfig)
        {
            this.technoStringConfig = technoStringConfig;
        }

        public override string Name
        {
            get { return technoStringConfig.Name; }
        }

        public override string Comment
        {
            // Example: module number 3 gives "(3)".
            get { return "(" + technoStringConfig.ModuleNr.ToString() + ")"; }
        }
    }

    /// <summary>
    /// Entry for one section of a technostring config: Name is "Config.Section" and Comment is
    /// "Config (ModuleNr)"; both fields are public and can be replaced after construction.
    /// </summary>
    public class TechnostringSectionItem : GenericListItem
    {
        public CTechnostringConfig.CTechnostringSection TechnoStringSection;
        public CTechnostringConfig TechnoStringConfig;

        public TechnostringSectionItem(CTechnostringConfig technoStringConfig, CTechnostringConfig.CTechnostringSection technoStringSection)
        {
            this.TechnoStringSection = technoStringSection;
            this.TechnoStringConfig = technoStringConfig;
        }

        public override string Name
        {
            get { return TechnoStringConfig.Name + "." + TechnoStringSection.Name; }
        }

        public override string Comment
        {
            get { return TechnoStringConfig.Name + " (" + TechnoStringConfig.ModuleNr.ToString() + ")"; }
        }
    }

    /// <summary>
    /// Section entry whose Name is wrapped in brackets, e.g. "[Cfg.Sec]", with NameWithoutBrackets
    /// giving "Cfg.Sec".
    /// </summary>
    public class TechnostringSectionBracketItem : TechnostringSectionItem
    {
        public TechnostringSectionBracketItem(CTechnostringConfig technoStringConfig, CTechnostringConfig.CTechnostringSection technoStringSection)
            : base(technoStringConfig, technoStringSection)
        {
        }

        public override string Name
        {
            get { return "[" + base.Name + "]"; }
        }

        public string NameWithoutBrackets
        {
            get { return base.Name; }
        }

        public override string Comment
        {
            get { return TechnoStringConfig.Name + " (" + TechnoStringConfig.ModuleNr.ToString() + ")"; }
        }
    }

    /// <summary>
    /// Name comes from localized resources and the comment is empty; GenericListItem.Compare always
    /// places this entry first.
    /// </summary>
    internal class CreateEncryptedStringItem : GenericListItem
    {
        public override string Name
        {
            get { return Resources.CreateEncryptedString; }
        }

        public override string Comment
        {
            get { return ""; }
        }
    }

    public class ToolTipControllerShowEventArgsBoldTitleSupport : ToolTipControllerShowEventArgs
    {
        /// <summary>
        /// Kept sorted by start with overlapping and touching ranges merged, as long as ranges are
        /// only added through AddTitleBoldRegion.
        /// </summary>
        private List<CharacterRange> titleBoldRanges;

        public ToolTipControllerShowEventArgsBoldTitleSupport()
        {
            titleBoldRanges = new List<CharacterRange>();
        }

        /// <summary>
        /// Negative starts and lengths of zero or less are dropped silently; each accepted range
        /// triggers a full re-sort and merge.
        /// </summary>
        public void AddTitleBoldRegion(int startIndex, int length)
        {
            if (startIndex < 0 || length <= 0)
                return;
            titleBoldRanges.Add(new CharacterRange(startIndex, length));
            PruneBoldStartAndEndIndices();
        }

        // sorts the bold ranges and merges overlapping or adjacent ones
        protected void PruneBoldStartAndEndIndices()
        {
            // Walking backwards lets RemoveAt(i + 1) leave unvisited entries in place and lets a
            // merged range absorb earlier ones: (0,3),(2,4),(6,1) becomes (0,3),(2,5) at i = 1 and
            // then (0,7) at i = 0.
            titleBoldRanges.Sort(CompareCharacterRanges);
            if (titleBoldRanges.Count > 1)
            {
                for (int i = titleBoldRanges.Count - 2; i >= 0; i--)
                {
                    CharacterRange current = titleBoldRanges[i];
                    CharacterRange next = titleBoldRanges[i + 1];
                    // Uses >= so ranges that only touch, like (0,2) and (2,3), are merged as well.
                    if (current.First + current.Length >= next.First)
                    {
                        current.Length = Math.Max(current.First + current.Length, next.First + next.Length) - current.First;
                        titleBoldRanges[i] = current;
                        titleBoldRanges.RemoveAt(i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Orders by start only; ranges with equal starts are merged by the following loop whatever
        /// their order.
        /// </summary>
        protected int CompareCharacterRanges(CharacterRange r1, CharacterRange r2)
        {
            return r1.First.CompareTo(r2.First);
        }

        /// <summary>
        /// Returns the live list, so changes made through it skip the sort and merge.
        /// </summary>
        public List<CharacterRange> BoldRanges
        {
            get { return titleBoldRanges; }
        }

        /// <summary>
        /// Requires base equality first, then for another bold-support instance the same number of
        /// pairwise-equal ranges in order; any other object that passes the base check counts as
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
                return false;
            ToolTipControllerShowEventArgsBoldTitleSupport other = obj as ToolTipControllerShowEventArgsBoldTitleSupport;
            if (other != null)
            {
                if (other.BoldRanges.Count != BoldRanges.Count)
                    return false;
                for (int i = 0; i < BoldRanges.Count; i++)
                {
                    if (!BoldRanges[i].Equals(other.BoldRanges[i]))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Base hash alone stays consistent with Equals, since equal instances must already be
        /// equal to the base.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Controller that keeps to standard tooltips and draws their title with the bold ranges from
    /// its show-args.
    /// </summary>
    public class TooltipControllerBoldTitleSupport : ToolTipController
    {
        public TooltipControllerBoldTitleSupport()
        {
            this.CurrentToolTipType = ToolTipType.Standard;
            // Replaces DevExpress ToolTipController's private showArgs field via reflection so
            // CurrentShowArgs is the bold-support type that DrawTitle casts to; GetField returns
            // null if the field is absent, making SetValue throw.
            typeof(ToolTipController).GetField("showArgs", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, new ToolTipControllerShowEventArgsBoldTitleSupport());
        }

        /// <summary>
        /// SuperTips keep the base view info; every other tooltip gets the bold-aware one.
        /// </summary>
        protected override ToolTipViewInfoBase CreateViewInfo()
        {
            if (this.CurrentToolTipType == ToolTipType.SuperTip)
                return base.CreateViewInfo();
            return new ToolTipViewInfoBoldTitleSupport();
        }
        /// <summary>
        /// Paints nothing when the view info is not bold-aware; otherwise background, then
        /// CustomDraw handlers, which can mark the event handled to stop further drawing, then
        /// image, body text and title.
        /// </summary>
        protected override void DrawToolWindow(GraphicsCache cache)
        {
            ToolTipViewInfoBoldTitleSupport viewInfo = this.ViewInfo as ToolTipViewInfoBoldTitleSupport;
            if (viewInfo == null)
                return;
            ToolWindow.DrawBackground(cache, viewInfo.PaintAppearance);
            ToolTipControllerCustomDrawEventArgs args = new ToolTipControllerCustomDrawEventArgs(cache, base.CurrentShowArgs, viewInfo.ContentBounds);
            this.OnCustomDraw(args);
            if (args.Handled)
                return;
            ToolTipControllerImage controllerImage = new ToolTipControllerImage(this.CurrentShowArgs);
            if (controllerImage.HasImage)
                controllerImage.Draw(cache, viewInfo.ImageBounds.X, viewInfo.ImageBounds.Y);
            this.DrawStringSimple(cache, this.CurrentShowArgs.ToolTip, viewInfo.PaintAppearance, viewInfo.TextBounds);
            this.DrawTitle(viewInfo, ref cache);

        }

        /// <summary>
        /// Without bold ranges the title is drawn in one piece; otherwise parts 0, 1, 2, … from
        /// GetRange alternate plain and bold, each drawn where the previous ended. For "Hello
        /// World" with bold (6,5): (0,6) plain, (6,5) bold, (11,0) skipped as empty, then part 3
        /// returns First -1 and the loop ends.
        /// </summary>
        private void DrawTitle(ToolTipViewInfoBoldTitleSupport vi, ref GraphicsCache cache)
        {
            // Relies on the constructor having replaced showArgs with the bold-support type.
            List<CharacterRange> boldStartEndIndices = (this.CurrentShowArgs as ToolTipControllerShowEventArgsBoldTitleSupport).BoldRanges;
            string text = CurrentShowArgs.Title;
            if (boldStartEndIndices.Count == 0)
            {
                DrawStringSimple(cache, CurrentShowArgs.Title, vi.PaintAppearanceTitle, vi.TitleBounds);
                return;
            }
            // No-wrap format keeps each part on one line so the next part can follow on its right.
            StringFormat stringFormat = this.Style.TextOptions.GetStringFormat(TextOptions.DefaultOptionsNoWrap);
            Rectangle rectangle = vi.TitleBounds;
            using (Font boldFont = new Font(vi.PaintAppearanceTitle.Font, FontStyle.Bold))
            {
                int iteratorIndex = 0;
                bool bold;
                // Also ends once the parts have used up the title's width.
                while (rectangle.Width > 0)
                {
                    CharacterRange range = ToolTipViewInfoBoldTitleSupport.GetRange(text.Length, boldStartEndIndices, out bold, iteratorIndex);
                    if (range.First < 0)
                        break;
                    string textPart = text.Substring(range.First, range.Length);
                    if (textPart.Length != 0)
                    {
                        Font paintFont = bold ? boldFont : vi.PaintAppearanceTitle.Font;
                        DrawStringSpecial(cache.Graphics, vi.PaintAppearanceTitle.GetForeBrush(cache), ref rectangle, stringFormat, textPart, paintFont);
                    }
                    iteratorIndex++;
                }
            }

        }

        /// <summary>
        /// Draws the text, measures its rendered width with MeasureCharacterRanges, then moves
        /// rect's left edge right by that width and narrows it by the same amount so the next part
        /// starts after this one.
        /// </summary>
        private void DrawStringSpecial(Graphics g, Brush brush, ref Rectangle rect, StringFormat format, string text, Font font)
        {
            g.DrawString(text, font, brush, rect, format);
            // Measures with a clone so the caller's format keeps its own character ranges.
            using (StringFormat f = (StringFormat)format.Clone())
            {
                f.SetMeasurableCharacterRanges(new[] { new CharacterRange(0, text.Length) });
                Region[] ranges = g.MeasureCharacterRanges(text, font, rect, f);
                g.DrawString(text, font, brush, rect, format);
                // Width is truncated to whole pixels before advancing.
                int w = (int)ranges[0].GetBounds(g).Width;
                rect.X += w;
                rect.Width = rect.Width - w;
            }
        }

        private void DrawStringSimple(GraphicsCache cache, string text, AppearanceObject appearance, Rectangle bounds)
        {
            // Only the empty string is skipped; a null text is not caught by this check.
            if (text == string.Empty)
            {
                return;
            }

            StringFormat format = this.Style.TextOptions.GetStringFormat(TextOptions.DefaultOptionsMultiLine);
            cache.DrawString(text, appearance.Font, appearance.GetForeBrush(cache), bounds, format);
        }

        /// <summary>
        /// Recalculates the controller's own view info for args at the origin and returns the
        /// content height; returns 1 when the view info is not bold-aware.
        /// </summary>
        public int CalculateHeight(ToolTipControllerShowEventArgsBoldTitleSupport args)
        {
            ToolTipViewInfoBoldTitleSupport viewInfo = this.ViewInfo as ToolTipViewInfoBoldTitleSupport;
            if (viewInfo == null)
                return 1;
            viewInfo.Calculate(args, Point.Empty);
            return viewInfo.ContentBounds.Height;
        }

    }

    public class ToolTipViewInfoBoldTitleSupport : DevExpress.Utils.ToolTip.ViewInfo.ToolTipViewInfo
    {
        public ToolTipViewInfoBoldTitleSupport() : base()
        {
        }

        #region overriden from base with Title support
        /// <summary>
        /// Falls back to base sizing when nothing is bold.
        /// </summary>
        protected override Size CalcTitleSize()
        {
            ToolTipControllerShowEventArgsBoldTitleSupport args = this.ShowArgs as ToolTipControllerShowEventArgsBoldTitleSupport;
            if (args.BoldRanges.Count == 0)
            {
                return base.CalcTitleSize();
            }
            return CalcTextSizeBoldSupport(args.Title, this.PaintAppearanceTitle, args.BoldRanges);
        }

        // returns the text range of the part given by iteratorIndex: even indices are the non-bold parts in front of each bold range
        // (and the rest after the last bold range), odd indices are the bold ranges themselves.
        // this method also returns a boolean value to indicate whether it represents a bold part or not.
        public static CharacterRange GetRange(int textLength, List<CharacterRange> boldIndices, out bool bold, int iteratorIndex)
        {
            int boldIndex = iteratorIndex / 2;
            bold = (iteratorIndex & 1) > 0;
            // All invalid cases return (-1, 0), which callers treat as the end: no ranges, last
            // range ending past the text, empty text, or an index past 2 * Count; with two ranges,
            // indices 0 to 4 are valid and 5 stops.
            if (boldIndices.Count == 0 || (boldIndices[boldIndices.Count - 1].First + boldIndices[boldIndices.Count - 1].Length > textLength) ||
                textLength <= 0 || iteratorIndex > 2 * (boldIndices.Count))
            {
                bold = false;
                return new CharacterRange(-1, 0);
            }
            // find out whether we're done already
            if (boldIndex == boldIndices.Count)
            {
                // last range -> find out the max length and return one more range
                int lastIndex = boldIndices[boldIndices.Count - 1].First + boldIndices[boldIndices.Count - 1].Length;
                int length = textLength - lastIndex;
                // Length is 0 when the last bold range reaches the end of the text.
                return new CharacterRange(lastIndex, length);
            }
            else if (bold)
            {
                return boldIndices[boldIndex];
            }
            // not bold -> find out the end of the last bold string region 
            int start = boldIndex == 0 ? 0 : boldIndices[boldIndex - 1].First + boldIndices[boldIndex - 1].Length;
            // just up to the next bold start
            int len = boldIndices[boldIndex].First - start;
            // Length is 0 when the first bold range starts at position 0.
            return new CharacterRange(start, len);
        }

        /// <summary>
        /// Measures each plain or bold part with its font, adds the widths rounded up each and
        /// keeps the tallest height; parts measuring 40.2 and 30.5 wide give 41 + 31 = 72. The
        /// ranges come from ShowArgs, while boldStartEndIndices only decides the fallback.
        /// </summary>
        protected Size CalcTextSizeBoldSupport(string text, AppearanceObject appearance, List<CharacterRange> boldStartEndIndices)
        {
            if (boldStartEndIndices.Count == 0)
            {
                return CalcTextSize(text, appearance);
            }
            SizeF result = SizeF.Empty;
            ToolTipControllerShowEventArgsBoldTitleSupport args = this.ShowArgs as ToolTipControllerShowEventArgsBoldTitleSupport;
            List<CharacterRange> indices = args.BoldRanges;

            // Borrows DevExpress's shared graphics; the finally block gives them back even when
            // measuring throws.
            GraphicsInfo.Default.AddGraphics(null);
            try
            {
                string text2 = text;
                // Titles of 65536 characters or more are measured on their first 65535 characters.
                if (text2 != null && text2.Length >= 65536)
                    text = text2.Substring(0, 65535);
                // Measuring limit of two thirds of the working-area width at the screen origin; it
                // also seeds the width budget that ends the loop.
                int maxWidth = this.GetWorkingArea(Point.Empty).Width * 2 / 3;
                Graphics graphics = GraphicsInfo.Default.Cache.Graphics;

                StringFormat format = appearance.GetStringFormat(TextOptions.DefaultOptionsNoWrap);
                using (Font boldFont = new Font(appearance.Font, FontStyle.Bold))
                {
                    float width = maxWidth;
                    int iteratorIndex = 0;
                    bool bold;
                    while (width > 0)
                    {
                        CharacterRange range = GetRange(text.Length, indices, out bold, iteratorIndex);
                        if (range.First < 0)
                            break;
                        if (range.Length > 0)
                        {

                            var subString = text.Substring(range.First, range.Length);
                            SizeF size = graphics.MeasureString(subString, bold ? boldFont : appearance.Font, maxWidth, format);
                            if (size.Height > result.Height)
                                result.Height = size.Height;
                            result.Width += (float)Math.Ceiling(size.Width);
                            width -= size.Width;
                        }
                        iteratorIndex++;
                    }
                }
            }
            finally
            {
                GraphicsInfo.Default.ReleaseGraphics();
            }
            return Size.Ceiling(result);
        }

        /// <summary>
        /// Merges the show-args appearances over info-tooltip system colours for body and title;
        /// the title default is a regular-style copy of the default font, so only bold ranges make
        /// title text bold unless the show-args appearance says otherwise.
        /// </summary>
        protected override void UpdatePaintAppearance()
        {
            UserLookAndFeel lookAndFeel = this.GetLookAndFeel(this.ShowArgs);
            AppearanceDefault def = new AppearanceDefault(LookAndFeelHelper.GetSystemColor(lookAndFeel, SystemColors.InfoText), LookAndFeelHelper.GetSystemColor(lookAndFeel, SystemColors.Info), Color.Black);
            AppearanceHelper.Combine(this.PaintAppearance, new AppearanceObject[] { this.ShowArgs.Appearance }, def);
            AppearanceDefault defTitle = new AppearanceDefault(LookAndFeelHelper.GetSystemColor(lookAndFeel, SystemColors.InfoText), LookAndFeelHelper.GetSystemColor(lookAndFeel, SystemColors.Info), Color.Black, new Font(AppearanceObject.DefaultFont, FontStyle.Regular));
            AppearanceHelper.Combine(this.PaintAppearanceTitle, new AppearanceObject[] { this.ShowArgs.AppearanceTitle }, defTitle);               
        }
        #endregion
    }

    /// <summary>
    /// Hook controller registered with DevExpress HookManager when constructed and removed on
    /// Dispose; while registered it watches messages and hides the control's type support or popup
    /// hint according to Mode.
    /// </summary>
    internal class HookExpressionEditHideSupport : IHookController, IDisposable
    {

        private IControlWithHideSupport controlWithHideSupport;
        /// <summary>
        /// Win32 message ids: mouse messages in the client area span 0x0201 to 0x0208 and in the
        /// non-client area 0x00A1 to 0x00A9; WA_INACTIVE in WParam means deactivation.
        /// </summary>
        const int WM_ACTIVATEAPP = 0x001C, WM_MINCLICK = 0x0201, WM_MAXCLICK = 0x0208, WM_ACTIVATE = 0x0006, WM_MINNCCLICK = 0x00A1, WM_MAXNCCLICK = 0x00A9, WM_LBUTTONUP = 0x0202, WM_RBUTTONUP = 0x0205, WM_MBUTTONUP = 0x0208, WA_INACTIVE = 0, WA_ACTIVE = 1;
        /// <summary>
        /// Button releases are skipped so only presses can trigger hiding.
        /// </summary>
        static int[] upMessages = new int[] { WM_LBUTTONUP, WM_RBUTTONUP, WM_MBUTTONUP };

        internal HookExpressionEditHideSupport(IControlWithHideSupport controlWithTooltip, HookExpressionMode mode)
        {
            this.controlWithHideSupport = controlWithTooltip;
            HookManager.DefaultManager.AddController((IHookController)this);
            this.Mode = mode;
        }
        public HookExpressionMode Mode { get; set; }
        /// <summary>
        /// Until this runs, HookManager keeps this controller among its registered controllers.
        /// </summary>
        public virtual void Dispose()
        {
            HookManager.DefaultManager.RemoveController((IHookController)this);
        }

        private IControlWithHideSupport ControlWithHideSupport
        {
            get { return this.controlWithHideSupport; }
        }
        protected Control GetParent(Control control)
        {
            Control control1 = control;
            for (; control1.Parent != null; control1 = control1.Parent) ;
            return control1;
        }
        /// <summary>
        /// Hides unless the mouse position, in screen coordinates, lies inside the control's
        /// display rectangle converted to the screen; the control parameter plays no part.
        /// </summary>
        protected void CheckMouseDownTypeSupportTooltip(Control uselessControl, Point mousePosition)
        {
            // check if the control with tooltip actually contains the mouse cursor (in screen coordinates). If so, we still don't want to hide
            Control controlWithTooltip = this.controlWithHideSupport as Control;
            if (!controlWithTooltip.RectangleToScreen(controlWithTooltip.DisplayRectangle).Contains(mousePosition))
            {
                HideIt();
            }
        }

        /// <summary>
        /// Types mode hides type support, Popup and AsynchrPopupLoading hide the popup hint, and
        /// any other mode does nothing.
        /// </summary>
        protected void HideIt()
        {
            if (Mode == HookExpressionMode.Types)
            {
                controlWithHideSupport.HideTypeSupport();
            }
            else if (Mode == HookExpressionMode.Popup || Mode == HookExpressionMode.AsynchrPopupLoading)
            {
                controlWithHideSupport.HidePopupHint();
            }
        }

        bool IHookController.InternalPreFilterMessage(int Msg, Control wnd, IntPtr HWnd, IntPtr WParam, IntPtr LParam)
        {
            Control control = Control.FromHandle(HWnd);
            if (control == null)
                control = Control.FromChildHandle(HWnd);

            // Example: a left press (0x0201) is in the client range and not a release, so the
            // mouse check runs; a left release (0x0202) returns at once.
            if (Msg >= WM_MINCLICK && Msg <= WM_MAXCLICK || Msg >= WM_MINNCCLICK && Msg <= WM_MAXNCCLICK)
            {
                if (Array.IndexOf(upMessages, Msg) != -1)
                {
                    return false;
                }
                CheckMouseDownTypeSupportTooltip(control, Control.MousePosition);
            }
            // hide support tooltip when user activates another program (hides this completely to do something else)
            if (Msg == WM_ACTIVATEAPP && WParam.ToInt32() == WA_INACTIVE)
            {
                HideIt();
            }
            // Deactivating a window hides only in Types mode, whereas the app losing activation
            // above hides in every mode.
            if (Msg == WM_ACTIVATE && WParam == (IntPtr)WA_INACTIVE && Mode == HookExpressionMode.Types)
            {
                HideIt();
            }
            // Returns false on every path.
            return false;

        }

        bool IHookController.InternalPostFilterMessage(int Msg, Control wnd, IntPtr HWnd, IntPtr WParam, IntPtr LParam)
        {
            return false;
        }

        /// <summary>
        /// Zero when the control is not a Control or has no handle yet, so reading this never
        /// forces handle creation.
        /// </summary>
        IntPtr IHookController.OwnerHandle
        {
            get
            {
                Control control = this.controlWithHideSupport as Control;
                return (control == null || !control.IsHandleCreated) ? IntPtr.Zero : control.Handle;
            }
        }
    }

    /// <summary>
    /// Adapts RepositoryItemExpressionEdit's static signal-by-id comparison to the non-generic
    /// IComparer used by Array.Sort or ArrayList.Sort.
    /// </summary>
    public class GenericSignalByIdComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return RepositoryItemExpressionEdit.CompareSignalsById(x, y);
        }
    }

    /// <summary>
    /// Non-generic adapter for comparing signals by name.
    /// </summary>
    public class GenericSignalByNameComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return RepositoryItemExpressionEdit.CompareSignalsByName(x, y);
        }
    }

    /// <summary>
    /// Both interfaces forward to the same static method, so generic and non-generic sorts order
    /// functions alike.
    /// </summary>
    public class GenericFunctionInfoByNameComparer : IComparer, IComparer<PluginFunctionInfo>
    {
        public int Compare(object x, object y)
        {
            return RepositoryItemExpressionEdit.CompareFunctionsByFunctionName(x, y);
        }

        public int Compare(PluginFunctionInfo x, PluginFunctionInfo y)
        {
            return RepositoryItemExpressionEdit.CompareFunctionsByFunctionName(x, y);
        }
    }

    /// <summary>
    /// Non-generic adapter for comparing placeholder definitions by name.
    /// </summary>
    public class GenericPlaceholderDefinitionByNameComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return RepositoryItemExpressionEdit.ComparePlaceholdersByName(x, y);
        }
    }

    /// <summary>
    /// Non-generic adapter for comparing signals by module number.
    /// </summary>
    public class GenericModuleNumberComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return RepositoryItemExpressionEdit.CompareSignalsByModuleNumber(x, y);
        }
    }

    /// <summary>
    /// Forwards to GenericListItem.Compare, so the create-encrypted-string entry sorts first and
    /// other entries by Name plus Comment.
    /// </summary>
    public class GenericGenericListItemComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return GenericListItem.Compare(x, y);
        }
    }

    /// <summary>
    /// Generic counterpart of GenericPlaceholderDefinitionByNameComparer, sharing its comparison.
    /// </summary>
    public class PlaceholderDefinitionByNameComparer : IComparer<PlaceholderDefinition>
    {
        public int Compare(PlaceholderDefinition x, PlaceholderDefinition y)
        {
            return RepositoryItemExpressionEdit.ComparePlaceholdersByName(x, y);
        }
    }

    /// <summary>
    /// Generic counterpart of GenericSignalByIdComparer for ISignal lists.
    /// </summary>
    public class SignalByIdComparer : IComparer<ISignal>
    {
        public int Compare(ISignal x, ISignal y)
        {
            return RepositoryItemExpressionEdit.CompareSignalsById(x, y);
        }
    }
}
