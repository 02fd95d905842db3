/*
 * Shows a modal dialog that edits an IPropertyModel. Show loads the properties and asks a
 * PropertyEditorFactory for one editor per property, seeding each with its property. It then lays
 * out label and editor pairs in a two-column table before opening the dialog. Save and Apply both
 * hand each editor's current Value, in load order, to the model and raise PropertiesSaved. Save
 * also closes with OK; Cancel and Escape close without saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.UI.Editor;

namespace qualelia.Client.View.Plr.PropertyModel.UI
{
    public partial class PropertyWindow : Form
    {
        private readonly IViewHost3 viewHost3;
        private IPropertyModel model;
        private List<PropertyEditor> editors;

        public event EventHandler PropertiesSaved;

        /// <summary>
        /// Leaves viewHost3 null, and that null is what each CreateEditor call in Show receives.
        /// </summary>
        public PropertyWindow()
        {
            InitializeComponent();
        }

        public PropertyWindow(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            InitializeComponent();
        }

        internal void Show(IPropertyModel model, IWin32Window parent)
        {
            this.model = model;

            var factory = new PropertyEditorFactory();
            IList<Property> properties = model.Load();
            editors = properties.Select(property =>
            {
                var editor = factory.CreateEditor(viewHost3, property.Descriptor);
                // Seeding must happen before layout, because the label text below is read from
                // editor.Value.Descriptor.Text.
                editor.Value = property;
                return editor;
            }).ToList();

            panel.RowStyles.Clear();
            int row = 0;
            foreach (var editor in editors)
            {
                string text = editor.Value.Descriptor.Text + ":";
                var label = new Label {Text = text, Anchor = AnchorStyles.Left | AnchorStyles.Right};
                panel.Controls.Add(label, 0, row);
                editor.Control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                panel.Controls.Add(editor.Control, 1, row);
                // AutoSize rows let each row take its editor's height.
                panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                row++;
            }

            // An empty label takes the first cell of the row after the last editor.
            panel.Controls.Add(new Label(), 0, row);

            // Blocks until the dialog closes.
            ShowDialog(parent);
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            Save();
            PropertiesSaved?.Invoke(this, new EventArgs());
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void apply_Click(object sender, EventArgs e)
        {
            Save();
            PropertiesSaved?.Invoke(this, new EventArgs());
        }

        private void Save()
        {
            // The list follows the editors' order, which is the order Load returned.
            model.Save(editors.Select(editor => editor.Value).ToList());
        }

        private void PropertyWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                DialogResult = DialogResult.Cancel;
        }
    }
}
