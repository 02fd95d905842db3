// Stand-in for DevExpress.XtraEditors.ViewInfo: what an editor (or a grid cell drawn like one) shows and
// where: value, display text, appearance, content and button rectangles; own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class BaseEditViewInfo
    {
        object editValue;
        string displayText;
        bool displayTextSet;

        public BaseEditViewInfo(RepositoryItem item)
        {
            Item = item;
            PaintAppearance = new AppearanceObject();
            if (item != null) PaintAppearance.Assign(item.Appearance);
        }

        public RepositoryItem Item { get; }
        public BaseEdit OwnerEdit => Item?.OwnerEdit;
        public virtual object EditValue
        {
            get => editValue;
            set { editValue = value; displayTextSet = false; }
        }
        /// <summary>The text shown for the value: set by SetDisplayText or formatted by the item.</summary>
        public virtual string DisplayText => displayTextSet ? displayText : Item == null ? Convert.ToString(editValue) : Item.GetDisplayText(editValue);
        public string Text => DisplayText;
        public void SetDisplayText(string text) { displayText = text; displayTextSet = true; }

        public AppearanceObject Appearance => PaintAppearance;
        public AppearanceObject PaintAppearance { get; }
        public Rectangle Bounds { get; set; }
        public Rectangle ClientRect { get; protected set; }
        public Rectangle ContentRect { get; protected set; }
        public bool Focused { get; set; }
        public Utils.Drawing.ObjectState State { get; set; }
        public BaseEditPainter Painter
            => EditorRegistrationInfo.Default.Editors[Item?.EditorTypeName]?.Painter ?? new BaseEditPainter();

        protected virtual int BorderWidth => Item != null && Item.BorderStyle == BorderStyles.NoBorder ? 0 : 1;

        /// <summary>
        /// In this stub the Graphics argument is ignored and the layout comes only from the current
        /// Bounds, while DevExpress uses the Graphics to measure the editor's content.
        /// </summary>
        public void CalcViewInfo(Graphics g) => CalcViewInfo(Bounds);
        public virtual void CalcViewInfo(Rectangle bounds)
        {
            Bounds = bounds;
            ClientRect = Rectangle.Inflate(bounds, -BorderWidth, -BorderWidth);
            ContentRect = Rectangle.Inflate(ClientRect, -1, 0);
        }
    }

    public class TextEditViewInfo : BaseEditViewInfo
    {
        public TextEditViewInfo(RepositoryItem item) : base(item) { }
    }

    public class MemoEditViewInfo : TextEditViewInfo
    {
        public MemoEditViewInfo(RepositoryItem item) : base(item) { }
        /// <summary>The tooltip of the memo: none of its own; a subclass may show the text.</summary>
        protected virtual string GetToolTipText() => string.Empty;
    }

    public class ButtonEditViewInfo : TextEditViewInfo
    {
        public ButtonEditViewInfo(RepositoryItem item) : base(item) { }
        public new RepositoryItemButtonEdit Item => base.Item as RepositoryItemButtonEdit;
        public EditorButtonObjectCollection RightButtons { get; } = new EditorButtonObjectCollection();
        public EditorButtonObjectCollection LeftButtons { get; } = new EditorButtonObjectCollection();
        /// <summary>Whether the buttons are shown (always, unless a subclass says otherwise).</summary>
        protected virtual bool IsDrawButtons => true;

        /// <summary>Places the visible buttons at the sides (a square each unless a width is set) and the text between them.</summary>
        public override void CalcViewInfo(Rectangle bounds)
        {
            base.CalcViewInfo(bounds);
            RightButtons.Clear(); LeftButtons.Clear();
            Rectangle client = ClientRect;
            if (Item != null && IsDrawButtons)
                foreach (EditorButton b in Item.Buttons)
                {
                    if (!b.Visible) continue;
                    int w = b.Width > 0 ? b.Width : Math.Max(client.Height, 16);
                    w = Math.Min(w, Math.Max(0, client.Width));
                    Rectangle r;
                    if (b.IsLeft) { r = new Rectangle(client.Left, client.Top, w, client.Height); client.X += w; client.Width -= w; LeftButtons.Add(new EditorButtonObjectInfoArgs(b, PaintAppearance) { Bounds = r }); }
                    else { r = new Rectangle(client.Right - w, client.Top, w, client.Height); client.Width -= w; RightButtons.Add(new EditorButtonObjectInfoArgs(b, PaintAppearance) { Bounds = r }); }
                }
            ContentRect = Rectangle.Inflate(client, -1, 0);
        }

        public EditorButtonObjectInfoArgs ButtonInfoByPoint(Point p)
        {
            foreach (EditorButtonObjectInfoArgs i in RightButtons) if (i.Bounds.Contains(p)) return i;
            foreach (EditorButtonObjectInfoArgs i in LeftButtons) if (i.Bounds.Contains(p)) return i;
            return null;
        }
    }

    public class PopupBaseEditViewInfo : ButtonEditViewInfo
    {
        public PopupBaseEditViewInfo(RepositoryItem item) : base(item) { }
    }

    public class ComboBoxViewInfo : PopupBaseEditViewInfo
    {
        public ComboBoxViewInfo(RepositoryItem item) : base(item) { }
    }

    public class CheckEditViewInfo : BaseEditViewInfo
    {
        public CheckEditViewInfo(RepositoryItem item) : base(item) { }
        public System.Windows.Forms.CheckState CheckState
            => (Item as RepositoryItemCheckEdit)?.GetCheckState(EditValue) ?? System.Windows.Forms.CheckState.Indeterminate;
        public Rectangle CheckRect { get; private set; }
        public override void CalcViewInfo(Rectangle bounds)
        {
            base.CalcViewInfo(bounds);
            int s = Math.Min(13, Math.Min(ClientRect.Width, ClientRect.Height));
            var item = Item as RepositoryItemCheckEdit;
            bool hasCaption = item != null && !string.IsNullOrEmpty(item.Caption);
            int x = hasCaption || item == null || item.GlyphAlignment == HorzAlignment.Near ? ClientRect.Left + 2
                : item.GlyphAlignment == HorzAlignment.Far ? ClientRect.Right - s - 2 : ClientRect.Left + (ClientRect.Width - s) / 2;
            CheckRect = new Rectangle(x, ClientRect.Top + (ClientRect.Height - s) / 2, s, s);
            ContentRect = new Rectangle(CheckRect.Right + 3, ClientRect.Top, Math.Max(0, ClientRect.Right - CheckRect.Right - 3), ClientRect.Height);
        }
        public override string DisplayText => (Item as RepositoryItemCheckEdit)?.Caption ?? string.Empty;
        protected override int BorderWidth => 0;
    }

    public class ProgressBarViewInfo : BaseEditViewInfo
    {
        public ProgressBarViewInfo(RepositoryItem item) : base(item) { }
        public float Percent
        {
            get
            {
                var p = Item as RepositoryItemProgressBar;
                if (p == null || p.Maximum <= p.Minimum) return 0f;
                return (p.GetPosition(EditValue) - p.Minimum) / (float)(p.Maximum - p.Minimum);
            }
        }
    }

    /// <summary>The item geometry of a list box.</summary>
    public class BaseListBoxViewInfo
    {
        readonly System.Windows.Forms.ListBox owner;
        public BaseListBoxViewInfo(System.Windows.Forms.ListBox owner) { this.owner = owner; }
        public class ItemInfo
        {
            public ItemInfo(object item, int index, Rectangle bounds) { Item = item; Index = index; Bounds = bounds; }
            public object Item { get; }
            public int Index { get; }
            public Rectangle Bounds { get; }
        }

        /// <summary>The rows (ItemInfo) that are at least partly visible now.</summary>
        public ICollection VisibleItems
        {
            get
            {
                var list = new List<ItemInfo>();
                int h = Math.Max(1, owner.ItemHeight);
                for (int i = Math.Max(0, owner.TopIndex); i < owner.Items.Count && (i - owner.TopIndex) * h < owner.ClientSize.Height; i++)
                    list.Add(new ItemInfo(owner.Items[i], i, owner.GetItemRectangle(i)));
                return list;
            }
        }
        public Rectangle GetItemRectangle(int index) => owner.GetItemRectangle(index);
    }
}
