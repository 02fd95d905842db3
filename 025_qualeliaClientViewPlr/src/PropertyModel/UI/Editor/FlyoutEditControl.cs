/*
 * Builds the contents of the flyout that resolves a conflicting property. LoadProperty reduces the
 * downstream properties to those with distinct values and lays out one row per value, each with a
 * disabled editor showing the value and a select button. Below these it adds an enabled editor,
 * seeded with the first value, for a custom entry, and a cancel button. A select click stores the
 * chosen value in Result, passes it to the PropertyValueChanged callback given at construction,
 * and closes the hosting FlyoutEditPanel. Cancel sets Result to null without calling the callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    /// <summary>
    /// Control used for the edit control in the flyout 
    /// </summary>
    public partial class FlyoutEditControl : UserControl
    {
        private readonly IViewHost3 viewHost3;
        /// <summary>
        /// Height in pixels of each table row. UpdateLayout multiplies it by the row count to size
        /// the list of values.
        /// </summary>
        private const int RowSize = 32;
        private PropertyValueChanged propertyValueChanged;

        /// <summary>
        /// The last selected property, or null after cancel. It is set before the flyout closes.
        /// </summary>
        public Property Result;

        public FlyoutEditControl(IViewHost3 viewHost3, PropertyValueChanged propertyChangedHandler)
        {
            InitializeComponent();

            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            this.viewHost3 = viewHost3;
            this.propertyValueChanged = propertyChangedHandler;
        }

        public FlyoutEditPanel FlayoutPanel
        {
            get
            {
                // Null when the parent is not a FlyoutEditPanel; button clicks then close nothing.
                return this.Parent as FlyoutEditPanel;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
        }

        public void LoadProperty(ConflictingProperty combinedProperty)
        {
            PropertyEditorFactory factory = new PropertyEditorFactory();

            List<Property> downStreamProperies = combinedProperty.DownstreamProperties;

            // filter same values
            List<Property> values = new List<Property>();
            for (int n = 0; n < downStreamProperies.Count; ++n)
            {
                var currentProp = downStreamProperies[n];
                // Duplicates are found with Value.Equals, and only the first property with a given
                // value is kept. For example, downstream values 1, 2, 1 give two rows, 1 and 2.
                // Each Value must be non-null for this call.
                var containingValue = values.Find(x => x.Value.Equals(currentProp.Value));
                if (containingValue == null)
                    values.Add(currentProp);
            }

            // Reset the layout
            this.tableLayoutPanel1.RowStyles.Clear();
            // One row per distinct value; the matching row styles are added in the loop below.
            this.tableLayoutPanel1.RowCount = values.Count;
            this.tableLayoutPanel1.Controls.Clear();

            // Reset the layout
            this.tableLayoutPanel2.RowStyles.Clear();
            // Three rows: the custom editor in row 0, an empty spacer in row 1, and the cancel
            // button in row 2.
            this.tableLayoutPanel2.RowCount = 0x03;
            this.tableLayoutPanel2.Controls.Clear();

            // With no downstream properties both tables stay empty, and only UpdateLayout runs.
            if (values.Count > 0)
            {
                this.lbName.Text = string.Format(qualelia.Client.View.Plr.Properties.Resources.DifferentValuesWithType, values[0].Descriptor.Text);

                for (int n = 0; n < values.Count; ++n)
                {
                    var prop = values[n];
                    var editor = factory.CreateEditor(this.viewHost3, prop.Descriptor);
                    editor.Value = prop;

                    this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, FlyoutEditControl.RowSize));
                    this.AddButton(this.tableLayoutPanel1, false, editor, n);
                    // Passing false disables the editor's container, so these rows only display
                    // their values and can be picked only with their button.
                    this.AddEditor(this.tableLayoutPanel1, false, editor, n);
                }


                // A separate editor instance is needed because a control can have only one parent.
                // This one is enabled so the user can edit a custom value, starting from the first
                // value.
                var firstPropEditor = factory.CreateEditor(this.viewHost3, values[0].Descriptor);

                // add custom start
                firstPropEditor.Value = values[0];
                this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, FlyoutEditControl.RowSize));
                this.AddButton(this.tableLayoutPanel2, false, firstPropEditor, 0);
                this.AddEditor(this.tableLayoutPanel2, true, firstPropEditor, 0);

                // add space
                this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, FlyoutEditControl.RowSize));
                // add cancel button
                this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, FlyoutEditControl.RowSize));
                // The cancel button carries no editor in its Tag, which button_Click treats as
                // cancel.
                this.AddButton(this.tableLayoutPanel2, true, null, 2);
            }

            this.UpdateLayout();
        }

        void AddButton(TableLayoutPanel tableLayoutPanel, bool bCancelButton, PropertyEditor editor, int rowIndex)
        {
            Button btn = new Button();

            btn.Width = 150;

            btn.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            // The Tag carries the editor so that button_Click reads the editor's value at click
            // time.
            btn.Tag = editor;

            btn.Click += new EventHandler(this.button_Click);

            btn.Text = bCancelButton ? Client.View.Plr.Properties.Resources.Cancel : Client.View.Plr.Properties.Resources.SelectStr;

            tableLayoutPanel.Controls.Add(btn);
            tableLayoutPanel.SetColumn(btn, 0);
            tableLayoutPanel.SetRow(btn, rowIndex);
        }

        void AddEditor(TableLayoutPanel tableLayoutPanel, bool bEnabled, PropertyEditor editor, int rowIndex)
        {
            // The editor's own size is taken before docking, so the wrapping container starts at
            // that size.
            var editorSize = editor.Control.Size;

            Control container = new Control();
            editor.Control.Dock = DockStyle.Fill;
            container.Controls.Add(editor.Control);
            container.Size = editorSize;

            container.Enabled = bEnabled;
            container.Anchor = AnchorStyles.Left | AnchorStyles.Right;

            tableLayoutPanel.Controls.Add(container);
            tableLayoutPanel.SetColumn(container, 1);
            tableLayoutPanel.SetRow(container, rowIndex);
        }

        private void button_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            if (null == btn)
                return;

            var editor = btn.Tag as PropertyEditor;
            if (editor != null)
            {
                // The value is read when the button is clicked, so any edits made in the custom
                // row are included.
                this.Result = editor.Value;
                this.CommitNewValue(editor.Value);
            }
            else
            {
                this.Result = null;
            }

            // Runs for both select and cancel.
            this.FlayoutPanel?.Close();
        }

        /// <summary>
        /// Commit the new value to the downstream
        /// </summary>
        /// <param name="p">The value to be set to downstream</param>
        private void CommitNewValue(Property p)
        {
            this.propertyValueChanged(p);
        }

        private void UpdateLayout()
        {
            // For example, three distinct values give 3 × 32 = 96 pixels.
            this.tableLayoutPanel1.Height = this.tableLayoutPanel1.RowCount * RowSize;

            int nTitle = this.panel5.Height;
            int nProp = this.lbName.Height + this.tableLayoutPanel1.Height;

            int nButtons = this.panel3.Height;
            int nCustom = this.panel2.Height;

            int nTotal = nTitle + nProp + nButtons + nCustom;

            // The height is the sum of the fixed panels and the value list, and the width is fixed
            // at 300. FlyoutEditPanel sizes its client area from this.
            this.Height = nTotal;
            this.Width = 300;

            this.Invalidate(true);
        }
    }
}
