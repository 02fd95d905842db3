/*
 * Owner-draws a list of Profile items. Each row shows an 18 px icon picked by the profile's
 * ProfileType, followed by its text in a color from a 16-entry palette. The base list's inline
 * edit box is shifted right by the same 18 px, so it covers the text area and not the icon. While
 * the edit box is shown, the row being edited draws no text.
 */
using qualelia.Utility.Controls;
using qualelia.Server.Archiver;
using qualelia.Client.Properties;
using System.Windows.Forms;
using System;
using System.Drawing;

internal class ProfileListBox : EditableListBox {
    /// <summary>
    /// Row text colors are chosen by item index modulo the array length: item 17 uses entry 1.
    /// </summary>
    private Color[] textColors;
    private const int ImageWidth = 18;
    public ProfileListBox() {
        this.textColors = new Color[] {
            Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(255))))),
            Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))),
            Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(128)))), ((int)(((byte)(0))))),
            Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(0))))),
            Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(128))))),
            Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(128)))), ((int)(((byte)(128))))),
            Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128))))),
            Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192))))),
            Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(204)))), ((int)(((byte)(0))))),
            Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(0)))), ((int)(((byte)(0))))),
            Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(204)))), ((int)(((byte)(204))))),
            Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(0)))), ((int)(((byte)(204))))),
            Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(0))))),
            Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(255))))),
            Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0))))),
            Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))))
        };
    }

    /// <summary>
    /// Keeps the editor aligned with the text, which OnDrawItem also starts ImageWidth pixels to
    /// the right.
    /// </summary>
    protected override Point CalculateEditBoxLocation(int index) {
        Point location = base.CalculateEditBoxLocation(index);
        location.X += ImageWidth;
        return location;
    }

    protected override void OnDrawItem(DrawItemEventArgs e) {
        // Out-of-range indices, such as -1 on an empty list, go to the base drawing.
        if (e.Index >= 0 && e.Index < Items.Count) {
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                e.Graphics.FillRectangle(Brushes.Moccasin, e.Bounds);
            } else {
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
            }
            Image image = null;
            // Each item must be a Profile; the result of the as-cast is used without a null check.
            var profiel = Items[e.Index] as Profile;
            switch (profiel.ProfileType) {
                case ProfileType.Trigger:
                    image = Resources.ibabr;
                    break;
                case ProfileType.Raw:
                    image = Resources.ibabx;
                    break;
                case ProfileType.Length:
                    image = Resources.ibabp;
                    break;
                case ProfileType.Event:
                    image = Resources.ibabt;
                    break;
                case ProfileType.Cmw500:
                    image = Resources.ibabm;
                    break;
                default:
                    // Any other ProfileType gets this fallback icon.
                    image = Resources.ibabv;
                    break;
            }
            // The icon is drawn at its natural size from the row's top-left corner; the text
            // rectangle below starts after ImageWidth so the two don't overlap.
            e.Graphics.DrawImageUnscaled(image, e.Bounds);
            // While the edit box is visible, the row being edited gets no drawn text, so only the
            // editor's text shows there.
            if (!editBox.Visible || e.Index != currentIndex) {
                Rectangle boundsRect = e.Bounds;
                boundsRect.X += ImageWidth;
                boundsRect.Width -= ImageWidth;

                TextRenderer.DrawText(
                    e.Graphics, Items[e.Index].ToString(), e.Font, boundsRect, textColors[e.Index % textColors.Length],
                    textFlags);
            }
        } else {
            base.OnDrawItem(e);
        }
    }
}
