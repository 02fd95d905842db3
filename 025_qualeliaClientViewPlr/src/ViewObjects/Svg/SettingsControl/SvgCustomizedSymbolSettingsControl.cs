/*
 * Shows a two-column table with one label and one editor for each property that SvgPropertyModel
 * loads from the settings. On save it hands the edited properties back to that model.
 * LoadProperties must run before SaveProperties, because it creates both the model and the editor
 * list.
 */
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.UI.Editor;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Svg.SettingsControl
{
    using Label = System.Windows.Forms.Label;

    public partial class SvgCustomizedSymbolSettingsControl : UserControl, IViewPropertyControl
    {
        private readonly IViewHost3 viewHost3;
        private readonly SvgSettings settings;
        private IPropertyModel model;
        private System.Collections.Generic.List<PropertyEditor> editors;

        public SvgCustomizedSymbolSettingsControl(IViewHost3 viewHost3, SvgSettings settings)
        {
            InitializeComponent();
            this.viewHost3 = viewHost3;
            this.settings = settings;
        }

        public void LoadProperties()
        {
            model = new SvgPropertyModel(settings);
            var factory = new PropertyEditorFactory();
            var properties = model.Load();
            // Each editor keeps its Property as Value, so SaveProperties collects the same objects
            // back in the same order.
            editors = properties.Select(
                property =>
                {
                    var editor = factory.CreateEditor(viewHost3, property.Descriptor);
                    editor.Value = property;
                    return editor;                }
            ).ToList();

            // Drops the designer's two percentage rows so that each editor row can size to its own
            // content.
            panel.RowStyles.Clear();
            var rowIndex = 0;
            foreach (var editor in editors)
            {
                var text = editor.Value.Descriptor.Text + ":";
                var label = new Label
                {
                    Text = text,
                    Anchor = AnchorStyles.Left | AnchorStyles.Right
                };
                panel.Controls.Add(label, 0, rowIndex);
                editor.Control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                panel.Controls.Add(editor.Control, 1, rowIndex);
                panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                rowIndex += 1;
            }
            // An empty label fills the row after the last editor.
            panel.Controls.Add(new Label(), 0, rowIndex);
        }

        public void SaveProperties()
        {
            model.Save(editors.Select(editor => editor.Value).ToList());
        }

        /// <summary>
        /// Nothing reaches the model until SaveProperties runs, so this method has nothing to undo.
        /// </summary>
        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }
    }
}
