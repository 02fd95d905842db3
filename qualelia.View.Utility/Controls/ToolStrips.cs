/*
 * Lets a toolbar split button show a latched checked state. CheckedToolStripSplitButton stores the
 * flag and repaints, and SpecialToolStripRenderer paints that state. CueProvider sets a text box's
 * grey hint through a native message.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace qualelia.View.Utility
{
    /// <summary>A split button that can stay pressed like a checked ToolStripButton (drawn by SpecialToolStripRenderer).</summary>
    public class CheckedToolStripSplitButton : ToolStripSplitButton
    {
        private bool isChecked;

        public CheckedToolStripSplitButton(string text, Image image, EventHandler onClick) : base(text, image, onClick) { }

        /// <summary>
        /// Setting the same value does nothing; a change repaints the item so the renderer draws
        /// the new state.
        /// </summary>
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                Invalidate();
            }
        }
    }

    /// <summary>The view toolbars' renderer: square edges, and a checked split button drawn pressed.</summary>
    public class SpecialToolStripRenderer : ToolStripProfessionalRenderer
    {
        public SpecialToolStripRenderer()
        {
            // Square toolbar corners instead of the professional renderer's rounded ones.
            RoundedEdges = false;
        }

        protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderSplitButtonBackground(e);
            var button = e.Item as CheckedToolStripSplitButton;
            // The checked look is drawn only when the button is neither hovered nor pressed, since
            // the base renderer has already drawn those states.
            if (button == null || !button.Checked || button.Selected || button.Pressed) return;
            Rectangle r = button.ButtonBounds;
            // Shrunk by one pixel because DrawRectangle covers width plus one pixels; the border
            // then stays inside the button part.
            r.Width -= 1; r.Height -= 1;
            using (var b = new SolidBrush(ColorTable.ButtonCheckedHighlight))
                e.Graphics.FillRectangle(b, r);
            using (var p = new Pen(ColorTable.ButtonSelectedBorder))
                e.Graphics.DrawRectangle(p, r);
            if (button.Image != null)
            {
                // Centres the image in the button part: a 23 by 22 rectangle and a 16 by 16 image
                // give offsets of 3 and 3.
                Rectangle ir = new Rectangle(r.X + (r.Width - button.Image.Width) / 2, r.Y + (r.Height - button.Image.Height) / 2,
                    button.Image.Width, button.Image.Height);
                e.Graphics.DrawImage(button.Image, ir);
            }
        }
    }

    /// <summary>Grey hint text (cue banner) shown in an empty text box.</summary>
    public static class CueProvider
    {
        private const int EM_SETCUEBANNER = 0x1501;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        public static void SetCue(Control textBox, string cue)
        {
            // Reading Handle creates the window if needed. A zero wParam lets the hint vanish
            // while the box has focus, and a null cue clears it.
            try { SendMessage(textBox.Handle, EM_SETCUEBANNER, IntPtr.Zero, cue ?? string.Empty); }
            catch (EntryPointNotFoundException) { }
            catch (DllNotFoundException) { } // no user32 (Mono): the box simply shows no hint
        }

        public static void ClearCue(Control textBox) => SetCue(textBox, string.Empty);
    }
}
