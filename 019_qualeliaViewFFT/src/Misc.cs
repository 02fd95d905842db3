using System;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>A view whose data memory per signal (in megabytes) the host can read and limit.</summary>
    public interface IMaxMemorySignal
    {
        void SetMaxDataMemoryPerSignal(int nrMegabytes);
        int GetMaxDataMemoryPerSignal();
    }

    /// <summary>
    /// Checks before an offline analysis whether the memory the dropped signals will need
    /// (megabytes per signal times the number of signals) can be reserved; tells the user if not.
    /// </summary>
    public static class DropMemoryTesterAnalyzer
    {
        public static bool TestDrop(int megabytesPerSignal, int numberOfSignals)
        {
            int needed = Math.Max(1, megabytesPerSignal) * Math.Max(1, numberOfSignals);
            try
            {
                using (new MemoryFailPoint(needed))
                    return true;
            }
            catch (InsufficientMemoryException)
            {
                MessageBox.Show(string.Format("Not enough memory for {0} signal(s): about {1} MB are needed.", numberOfSignals, needed),
                    Properties.Resources.EstimatedMemory, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
    }

    /// <summary>
    /// Stacks its visible child controls from top to bottom, sharing the height equally; a hidden
    /// child leaves its share to the others. Printed as part of its print parent.
    /// </summary>
    public class CustomPrintControlSplitContainer : CustomPrintControlChild
    {
        public CustomPrintControlSplitContainer(CustomPrintControlBase printParent)
            : base(printParent)
        {
            Dock = DockStyle.Fill;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int visible = 0;
            foreach (Control c in Controls)
                if (c.Visible) visible++;
            if (visible == 0) return;
            Rectangle r = ClientRectangle;
            int top = r.Top, i = 0;
            foreach (Control c in Controls)
            {
                if (!c.Visible) continue;
                int bottom = ++i == visible ? r.Bottom : r.Top + r.Height * i / visible;
                c.Dock = DockStyle.None;
                c.Bounds = new Rectangle(r.Left, top, r.Width, bottom - top);
                top = bottom;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.VisibleChanged += (s, a) => PerformLayout();
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            base.PrintTo(printGfx, printRect);
            // Each visible part prints into its share of the print rectangle.
            int visible = 0;
            foreach (Control c in Controls)
                if (c.Visible && c is CustomPrintControlBase) visible++;
            int top = printRect.Top, i = 0;
            foreach (Control c in Controls)
            {
                var part = c as CustomPrintControlBase;
                if (part == null || !c.Visible) continue;
                int bottom = ++i == visible ? printRect.Bottom : printRect.Top + printRect.Height * i / visible;
                part.Print(printGfx, new Rectangle(printRect.Left, top, printRect.Width, bottom - top));
                top = bottom;
            }
        }
    }

    /// <summary>
    /// Edits the colours of a colour scheme: one row per colour (with its position when the scheme
    /// uses positions); double-click changes a colour, the context menu adds and removes colours.
    /// </summary>
    public class ColorListCtrl : UserControl
    {
        private readonly ListBox listBox = new ListBox { Dock = DockStyle.Fill, DrawMode = DrawMode.OwnerDrawFixed, ItemHeight = 18 };
        private ColorList list;
        private bool readOnly;
        private bool usePositions;

        public ColorListCtrl(ColorList list)
        {
            Controls.Add(listBox);
            listBox.DrawItem += OnDrawItem;
            listBox.DoubleClick += (s, e) => EditColor(listBox.SelectedIndex);
            var menu = new ContextMenuStrip();
            menu.Items.Add("Add", null, (s, e) => AddColor());
            menu.Items.Add("Remove", null, (s, e) => RemoveColor(listBox.SelectedIndex));
            menu.Opening += (s, e) => e.Cancel = readOnly;
            listBox.ContextMenuStrip = menu;
            List = list;
        }

        public ColorList List
        {
            get { return list; }
            set { list = value ?? new ColorList(); Fill(); }
        }

        public bool UsePositions
        {
            get { return usePositions; }
            set { usePositions = value; listBox.Invalidate(); }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        private void Fill()
        {
            listBox.Items.Clear();
            for (int i = 0; i < list.Colors.Count; i++)
                listBox.Items.Add(i);
        }

        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0 || e.Index >= list.Colors.Count) return;
            Color c = Color.FromArgb(list.Colors[e.Index]);
            var swatch = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 40, e.Bounds.Height - 4);
            using (var b = new SolidBrush(c))
                e.Graphics.FillRectangle(b, swatch);
            e.Graphics.DrawRectangle(Pens.Black, swatch);
            string text = string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);
            if (usePositions && e.Index < list.Positions.Count)
                text += string.Format("   {0:0.##} %", list.Positions[e.Index] * 100.0);
            TextRenderer.DrawText(e.Graphics, text, e.Font, new Point(swatch.Right + 6, e.Bounds.Top + 2), e.ForeColor);
        }

        private void EditColor(int index)
        {
            if (readOnly || index < 0 || index >= list.Colors.Count) return;
            using (var dlg = new ColorDialog { Color = Color.FromArgb(list.Colors[index]), FullOpen = true })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                list.Colors[index] = dlg.Color.ToArgb();
            }
            listBox.Invalidate();
        }

        // A new colour is appended at the end (position 100 %), the previous last one keeps its place.
        private void AddColor()
        {
            using (var dlg = new ColorDialog { FullOpen = true })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                list.Colors.Add(dlg.Color.ToArgb());
                list.Positions.Add(1f);
            }
            Fill();
        }

        private void RemoveColor(int index)
        {
            // A scale needs at least two colours.
            if (index < 0 || index >= list.Colors.Count || list.Colors.Count <= 2) return;
            list.Colors.RemoveAt(index);
            if (index < list.Positions.Count) list.Positions.RemoveAt(index);
            Fill();
        }
    }
}
