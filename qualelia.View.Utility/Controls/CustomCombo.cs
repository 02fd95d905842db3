/*
 * Shows a read-only text with an optional image and a flat drop button, and opens a
 * ToolStripDropDown that hosts one control: either the tree built by the constructor or one handed
 * over by a BindDropDownControl handler on the first opening. That control is added to the
 * drop-down once and is resized and shown below the combo on every opening. Values pass through
 * Value, where OnValueValidate may refuse them and ValueChanged reports the accepted change.
 * Closing after a choice goes through TryClose, which lets _tree_BeforeCheck keep the drop-down
 * open, and derived combos extend the rest through the protected virtual hooks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace qualelia.View.Utility
{
    /// <summary>
    /// A combo box look-alike: an edit box with an image and a drop button that opens a drop-down
    /// holding any control (a tree when built with a tree). Value is the text shown and chosen.
    /// </summary>
    public class CustomCombo : UserControl
    {
        public class EventArgsValueChanged : EventArgs
        {
            public EventArgsValueChanged(string oldValue, string newValue)
            {
                OldValue = oldValue;
                NewValue = newValue;
            }

            public string OldValue { get; }
            public string NewValue { get; }
        }

        public delegate void ValueChangedHandler(object sender, EventArgsValueChanged e);

        /// <summary>Asks whether the drop-down may close after a choice; set Close to false to keep it open.</summary>
        public class EventArgsCloseDropDown : EventArgs
        {
            public bool Close { get; set; } = true;
        }

        /// <summary>Hands the control to show in the drop-down to the combo.</summary>
        public class EventArgsBindDropDownControl : EventArgs
        {
            public EventArgsBindDropDownControl(Control control)
            {
                DropDownControl = control;
            }

            public Control DropDownControl { get; set; }
        }

        /// <summary>
        /// Starts read-only, so typed text reaches Value only after ReadOnly is set to false.
        /// </summary>
        protected readonly TextBox m_editbox = new TextBox { BorderStyle = BorderStyle.None };
        protected TreeControl _tree;
        protected Image displayImage;
        /// <summary>The images of a derived combo's drop-down tree and its own drawing (null: none).</summary>
        protected ImageList _imageList;
        /// <summary>
        /// Docked right, so it fills the height at the right edge; OnLayout subtracts its width
        /// from the edit box.
        /// </summary>
        private readonly Button dropButton = new Button { Dock = DockStyle.Right, Width = 18, FlatStyle = FlatStyle.Flat, TabStop = false, Text = "\u25BE" };
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown { AutoClose = true, Padding = Padding.Empty };
        private Control dropControl;
        /// <summary>
        /// True once dropControl has been hosted, so the host item is added only once and Items[0]
        /// is always that host.
        /// </summary>
        private bool dropFormLoaded;
        private string value = string.Empty;

        public event ValueChangedHandler ValueChanged;
        public event EventHandler<EventArgsBindDropDownControl> BindDropDownControl;

        public CustomCombo() : this(false) { }

        public CustomCombo(bool withTree)
        {
            BackColor = SystemColors.Window;
            BorderStyle = BorderStyle.FixedSingle;
            Size = new Size(150, 21);
            dropButton.FlatAppearance.BorderSize = 0;
            // Toggles through DroppedDown, so the button opens a closed drop-down and closes an
            // open one.
            dropButton.Click += (s, e) => DroppedDown = !DroppedDown;
            m_editbox.ReadOnly = true;
            m_editbox.BackColor = SystemColors.Window;
            m_editbox.Location = new Point(20, 3);
            m_editbox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            // Leaving the box or pressing Enter commits typed text, while F4 or Alt+Down opens the
            // drop-down.
            m_editbox.Leave += (s, e) => CommitText();
            m_editbox.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) CommitText();
                else if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down)) DroppedDown = true;
            };
            Controls.Add(m_editbox);
            Controls.Add(dropButton);
            // Repaints the combo after the drop-down closes.
            dropDown.Closed += (s, e) => Invalidate();
            if (withTree)
            {
                _tree = new TreeControl();
                // Sized from the combo's width and the default height at construction;
                // ShowDropDown resizes it on each opening.
                _tree.Size = new Size(Width, DropDownHeigth);
                // A left mouse release or Enter in the tree asks TryClose to close the drop-down.
                _tree.MouseUp += (s, e) => { if (e.Button == MouseButtons.Left) TryClose(); };
                _tree.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) TryClose(); };
                dropControl = _tree;
            }
        }

        [DefaultValue(200)]
        public int DropDownHeigth { get; set; } = 200;

        public bool ReadOnly
        {
            get => m_editbox.ReadOnly;
            set => m_editbox.ReadOnly = value;
        }

        /// <summary>The text shown; setting it validates it (OnValueValidate) and raises ValueChanged.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Value
        {
            get => value;
            set
            {
                string v = value ?? string.Empty;
                // A null value counts as empty. An unchanged or refused value only resets the text
                // box to the current value and raises no event; for example, setting "A" while
                // Value is "A" does nothing else.
                if (v == this.value || !OnValueValidate(v)) { m_editbox.Text = this.value; return; }
                string old = this.value;
                this.value = v;
                m_editbox.Text = v;
                // The event is raised last, so handlers already read the new Value and text.
                Invalidate();
                OnValueChanged(old, v);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DroppedDown
        {
            get => dropDown.Visible;
            set
            {
                // Requesting the state the drop-down is already in does nothing.
                if (value == dropDown.Visible) return;
                if (!value) { dropDown.Close(); return; }
                ShowDropDown();
            }
        }

        void ShowDropDown()
        {
            // With no handler or a null control, nothing opens, and the next opening asks
            // BindDropDownControl again.
            if (dropControl == null)
            {
                var args = new EventArgsBindDropDownControl(null);
                BindDropDownControl?.Invoke(this, args);
                dropControl = args.DropDownControl;
                if (dropControl == null) return;
            }
            if (!dropFormLoaded)
            {
                dropFormLoaded = true;
                dropDown.Items.Add(new ToolStripControlHost(dropControl) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty });
                // Runs once, after hosting and before the first OnBeforeDropDown.
                OnDropFormLoad(this, EventArgs.Empty);
            }
            OnBeforeDropDown();
            // Width is the larger of the combo's width and the control's minimum width; a
            // 150-pixel combo with a 220-pixel minimum gives a 220×200 drop-down at the default
            // height.
            dropControl.Size = new Size(Math.Max(Width, dropControl.MinimumSize.Width), DropDownHeigth);
            dropDown.Items[0].Size = dropControl.Size;
            // Opens at the combo's left edge, just below its bottom.
            dropDown.Show(this, new Point(0, Height));
            dropControl.Focus();
        }

        /// <summary>Closes the drop-down after a choice unless _tree_BeforeCheck refuses.</summary>
        protected void TryClose()
        {
            var e = new EventArgsCloseDropDown();
            // The default hook leaves Close true, so the drop-down closes unless a derived combo
            // clears it.
            _tree_BeforeCheck(this, e);
            if (e.Close) DroppedDown = false;
        }

        void CommitText()
        {
            // Typed text counts only while the box is editable; otherwise Value changes only from
            // code or the drop-down.
            if (!m_editbox.ReadOnly) Value = m_editbox.Text;
        }

        protected virtual void OnValueChanged(string oldValue, string newValue)
            => ValueChanged?.Invoke(this, new EventArgsValueChanged(oldValue, newValue));

        protected virtual void OnDropFormLoad(object sender, EventArgs e) { }

        protected virtual void OnBeforeDropDown() { }

        protected virtual bool OnValueValidate(string value) => true;

        /// <summary>Takes the key of the chosen node as value.</summary>
        protected virtual void _tree_AfterSelect(object sender, NodeEventArgs e)
        {
            // The node's Key is taken when it is a string, else its Text; a node with key null and
            // text "x" sets Value to "x".
            if (e.Node != null) Value = e.Node.Key as string ?? e.Node.Text;
        }

        protected virtual void _tree_BeforeCheck(object sender, EventArgsCloseDropDown e) { }

        /// <summary>Draws the image before the text; derived combos draw their own data.</summary>
        protected virtual void OnPaintCustomData(PaintEventArgs e)
        {
            if (displayImage != null)
                e.Graphics.DrawImage(displayImage, 2, (ClientSize.Height - 16) / 2, 16, 16);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            OnPaintCustomData(e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Places the box after the 20-pixel image area, centred vertically, and fills the
            // width left of the button with at least 10 pixels; a client width of 148 with an
            // 18-pixel button gives 110.
            m_editbox.SetBounds(20, Math.Max(0, (ClientSize.Height - m_editbox.Height) / 2), Math.Max(10, ClientSize.Width - 20 - dropButton.Width), m_editbox.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                dropDown.Dispose();
                // Also disposes a drop control that was never hosted, such as a tree built but
                // never opened.
                dropControl?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
