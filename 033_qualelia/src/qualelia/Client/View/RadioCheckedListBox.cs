using System.Drawing;
using System.Windows.Forms;

namespace qualelia.Client.View
{
    /// <summary>
    /// Inherits from the CheckedListBox and adds the functionality
    /// to show listbox items as radiobuttons
    /// </summary>
    internal class RadioCheckedListBox : CheckedListBox
    {
        #region Privates
        private bool isRadio;
        private Size glyphSize;
        private SolidBrush backBrush;
        #endregion

        #region ctor
        /// <summary>
        /// Default constructor
        /// </summary>
        public RadioCheckedListBox()
        {
            isRadio = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Sets the behavior of the ListBox items, if True the items
        /// are shown as radiobuttons, otherwise as checkboxes
        /// </summary>
        public bool IsRadio
        {
            get
            {
                return isRadio;
            }
            set
            {
                if (isRadio != value)
                {
                    isRadio = value;
                    // Repaints so every item is drawn with the new glyph style.
                    Invalidate();
                }
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Overrides the ondrawitem and draws radiobuttons instead
        /// of checkboxes when IsRadio set to true
        /// </summary>
        /// <param name="e">The draw item event data</param>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            // The base class draws the item with its checkbox, and the radio glyph is then painted
            // over the checkbox area. Index is -1 when an empty list is drawn.
            if (isRadio && e.Index >= 0 && e.Index < Items.Count)
            {
                // The glyph size is measured once, on the first draw; a width of 0 means it has
                // not been measured yet. The extra pixel makes the background fill cover the whole
                // checkbox.
                if (this.glyphSize.Width == 0)
                {
                    this.glyphSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
                    this.glyphSize.Width += 1;
                    this.glyphSize.Height += 1;
                }

                Rectangle checkBoxRenderBounds = new Rectangle(e.Bounds.X, e.Bounds.Y, glyphSize.Width, glyphSize.Height);
                System.Windows.Forms.VisualStyles.RadioButtonState radioButtonState;

                // The checked state comes from the base list. This class only changes how it is
                // drawn.
                if (GetItemChecked(e.Index))
                    radioButtonState = System.Windows.Forms.VisualStyles.RadioButtonState.CheckedNormal;
                else
                    radioButtonState = System.Windows.Forms.VisualStyles.RadioButtonState.UncheckedNormal;

                // The brush is rebuilt only when BackColor changes, and the old one is disposed.
                if (backBrush == null || backBrush.Color != this.BackColor)
                {
                    if (backBrush != null)
                        backBrush.Dispose();
                    backBrush = new SolidBrush(this.BackColor);
                }

                e.Graphics.FillRectangle(backBrush, checkBoxRenderBounds);
                checkBoxRenderBounds.X += 1;
                RadioButtonRenderer.DrawRadioButton(e.Graphics, checkBoxRenderBounds.Location, radioButtonState);
            }
        }

        /// <summary>
        /// Overrides the Dispose to dispose solidbrush
        /// </summary>
        /// <param name="disposing">true to release managed resources</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.backBrush != null)
                {
                    this.backBrush.Dispose();
                    this.backBrush = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
