using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.Utility
{
    /// <summary>A group caption drawn as text followed by a horizontal line, instead of a frame.</summary>
    public class GroupBoxLine : GroupBox
    {
        public GroupBoxLine()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public Color TextColor { get; set; } = SystemColors.HotTrack;
        public Color LineColor { get; set; } = SystemColors.ControlDark;
        [DefaultValue(1f)]
        public float LineWidth { get; set; } = 1f;

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            SizeF sz = e.Graphics.MeasureString(Text, Font);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Point(0, 0), Enabled ? TextColor : SystemColors.GrayText);
            float y = sz.Height / 2;
            float x = string.IsNullOrEmpty(Text) ? 0 : sz.Width + 2;
            using (var pen = new Pen(LineColor, LineWidth))
                e.Graphics.DrawLine(pen, x, y, Width, y);
        }
    }

    /// <summary>A rich text box that shows a grey hint (Cue) while it is empty and not focused.</summary>
    public class RichTextBoxWithCue : RichTextBox
    {
        private string cue = string.Empty;

        public string Cue
        {
            get => cue;
            set { cue = value ?? string.Empty; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            const int WM_PAINT = 0xF;
            if (m.Msg == WM_PAINT && TextLength == 0 && !Focused && cue.Length > 0)
                using (Graphics g = CreateGraphics())
                    TextRenderer.DrawText(g, cue, Font, new Rectangle(1, 1, Width - 2, Height - 2), SystemColors.GrayText, BackColor,
                        TextFormatFlags.WordBreak | TextFormatFlags.Left | TextFormatFlags.Top);
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
    }

    /// <summary>A drop-down list that draws the image of ImageList with the same index before each item.</summary>
    public class ImageCombo : ComboBox
    {
        public ImageCombo()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public ImageList ImageList { get; set; } = new ImageList(); // the gauge editor adds its images to the list the combo starts with

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                int x = e.Bounds.X + 1;
                // An ImageComboItem names its own image (-1: none); other items use the image at their index.
                int image = (Items[e.Index] as ImageComboItem)?.ImageIndex ?? e.Index;
                if (ImageList != null && image >= 0 && image < ImageList.Images.Count)
                {
                    ImageList.Draw(e.Graphics, x, e.Bounds.Y + (e.Bounds.Height - ImageList.ImageSize.Height) / 2, image);
                    x += ImageList.ImageSize.Width + 3;
                }
                TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height),
                    e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
            e.DrawFocusRectangle();
        }
    }

    /// <summary>A picture box that never docks: view objects place it freely by location and size.</summary>
    public class NonDockingPictureBox : PictureBox
    {
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DockStyle Dock
        {
            get => DockStyle.None;
            set { }
        }
    }

    /// <summary>A checked list box whose disabled items are drawn grey and keep their check state.</summary>
    public class CheckedListBoxWithDisabledItems : CheckedListBox
    {
        private readonly HashSet<object> disabled = new HashSet<object>();

        public void Disable(object item) { disabled.Add(item); Invalidate(); }
        public void Enable(object item) { disabled.Remove(item); Invalidate(); }
        public bool IsDisabled(object item) => disabled.Contains(item);

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (ice.Index >= 0 && disabled.Contains(Items[ice.Index]))
                ice.NewValue = ice.CurrentValue;
            base.OnItemCheck(ice);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index >= 0 && disabled.Contains(Items[e.Index]))
            {
                var args = new DrawItemEventArgs(e.Graphics, e.Font, e.Bounds, e.Index, DrawItemState.Disabled, SystemColors.GrayText, e.BackColor);
                base.OnDrawItem(args);
                return;
            }
            base.OnDrawItem(e);
        }
    }

    /// <summary>The folder browser with its usual options, usable in a using block.</summary>
    public class FolderBrowserDialogEx : IDisposable
    {
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog();

        public string Description { get => dialog.Description; set => dialog.Description = value; }
        public string SelectedPath { get => dialog.SelectedPath; set => dialog.SelectedPath = value; }
        public bool ShowNewFolderButton { get => dialog.ShowNewFolderButton; set => dialog.ShowNewFolderButton = value; }
        public Environment.SpecialFolder RootFolder { get => dialog.RootFolder; set => dialog.RootFolder = value; }

        public DialogResult ShowDialog() => dialog.ShowDialog();
        public DialogResult ShowDialog(IWin32Window owner) => dialog.ShowDialog(owner);

        public void Dispose() => dialog.Dispose();
    }
}
