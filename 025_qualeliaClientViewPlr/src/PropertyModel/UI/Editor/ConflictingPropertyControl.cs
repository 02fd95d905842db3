/*
 * Shows a summary for a property whose value differs among several sources and lets the user
 * resolve it in a flyout. Setting Value with a ConflictingProperty writes the number of differing
 * values into the label. The edit button opens a FlyoutEditPanel, which calls back UpdateEditor
 * with the chosen property. UpdateEditor then replaces the label and button with a regular editor
 * for that property, and from then on Value is read from that editor and its Changed events are
 * forwarded.
 */
namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Client.View.Plr.PropertyModel.Core;

    public partial class ConflictingPropertyControl : UserControl
    {
        private readonly IViewHost3 viewHost3;
        private Property value;
        private PropertyEditor editor;
        private FlyoutEditPanel flyoutPanel;

        public ConflictingPropertyControl(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            InitializeComponent();
            this.SizeChanged += this.OnSizeChanged;
        }

        public Property Value
        {
            get
            {
                // Once UpdateEditor has installed a concrete editor, that editor's value takes
                // precedence over the stored conflicting property.
                if (this.editor != null)
                    return this.editor.Value;
                return this.value;
            }
            set
            {
                this.value = value;
                // Non-conflicting values are only stored, and the label text is left as it was.
                if (value is ConflictingProperty c)
                {
                    this.label.Text = string.Format(Client.View.Plr.Properties.Resources.NDifferentValues,
                        c.DifferentValues);
                }
            }
        }
        public event EventHandler Changed;

        private void edit_Click(object sender, EventArgs e)
        {
            ConflictingProperty p = this.Value as ConflictingProperty;
            if (p == null)
            {
                return;
            }

            CreateFlyoutEditPanel(p);
            
            this.flyoutPanel.Show(this.FindForm());
        }

        private void CreateFlyoutEditPanel(ConflictingProperty p)
        {
            DockablePropertyWindow.CloseAllFlyouts();

            // UpdateEditor is passed as the callback, so choosing a value in the flyout swaps this
            // control's contents.
            this.flyoutPanel = DockablePropertyWindow.CreateFlyoutPanel(this, this.UpdateEditor, p, this.viewHost3);

            this.flyoutPanel.StartPosition = FormStartPosition.Manual;
            // The flyout is a separate top-level form with a manual start position, so the
            // control's right edge is converted to screen coordinates.
            this.flyoutPanel.Location = this.PointToScreen(new Point(this.Width, 0));
        }

        private void UpdateEditor(Property newProperty)
        {
            // Removes the label and the edit button so that the concrete editor fills the whole
            // control.
            this.Controls.Clear();

            PropertyEditorFactory factory = new PropertyEditorFactory();
            this.editor = factory.CreateEditor(this.viewHost3, newProperty.Descriptor);

            this.editor.Value = newProperty;
            this.editor.Control.Dock = DockStyle.Fill;
            // Edits in the new editor are raised again as this control's Changed, with this
            // control as the sender.
            this.editor.Changed += (o, args) => this.Changed?.Invoke(this, new EventArgs());
            this.Controls.Add(this.editor.Control);
            // Raised once right away so listeners pick up the value chosen in the flyout before
            // any further edit.
            this.Changed?.Invoke(this, new EventArgs());
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Keeps the label clear of the edit button with a 5-pixel gap. For example, a width of
            // 200 and a 24-pixel button give a 171-pixel label.
            this.label.Width = this.Width - this.edit.Width - 5;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // The flyout is a separate form rather than a child control, so it has to be closed
            // and disposed here.
            if (disposing && this.flyoutPanel != null && !this.flyoutPanel.IsDisposed)
            {
                this.flyoutPanel.Close();
                this.flyoutPanel.Dispose();
                this.flyoutPanel = null;
            }

            base.Dispose(disposing);
        }
    }
}
