/*
 * Connects property editors to a form and to a Settings object. BindAndReplaceControl creates an
 * editor for a descriptor and swaps its control into a placeholder's spot. LoadSettings then fills
 * the registered editors from settings, and SaveSettings writes them back. Settings are matched to
 * editors by descriptor name through load and save visitors, so editors must be bound before
 * either call.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.PropertyModel.UI.Editor;
using qualelia.View.Utility;
using qualelia.View.Utility.SettingSupport;
using qualelia.View.Utility.SettingSupport.Detail;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Binder
{
    public class PropertyBinder
    {
        private readonly IViewHost3 viewHost3;
        private readonly PropertyEditorFactory factory;
        private readonly Dictionary<PropertyDescriptor, PropertyEditor> editors =
            new Dictionary<PropertyDescriptor, PropertyEditor>();

        public PropertyBinder(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            factory = new PropertyEditorFactory();
        }

        public Control BindAndReplaceControl(Control placeholder, PropertyDescriptor descriptor)
        {
            var editor = factory.CreateEditor(viewHost3, descriptor);
            // Binding the same descriptor twice replaces the earlier editor in the map, so only
            // the latest control is loaded and saved.
            editors[descriptor] = editor;
            ReplaceUtil.ReplaceControl(placeholder, editor.Control);
            return editor.Control;
        }

        public void LoadSettings(Settings settings)
        {
            var loadVistor = new LoadVisitor();
            settings.VisitAll(loadVistor);
            var notYetMappedProperties = loadVistor.Settings;

            // map view properties to controls
            foreach (var pair in editors)
            {
                var property = pair.Key;
                var editor = pair.Value;

                // An editor whose name is missing from the settings keeps whatever value it
                // already had.
                if (notYetMappedProperties.ContainsKey(property.Name))
                {
                    var value = notYetMappedProperties[property.Name];

                    // The editor gets a plain Property pairing the bound descriptor with the
                    // setting's value.
                    editor.Value = new Core.Property
                    {
                        Value = value,
                        Descriptor = property
                    };
                }
            }
        }

        public void SaveSettings(Settings settings)
        {
            var dict = new Dictionary<string, object>();

            // map controls to properties saved in settings object
            foreach (var pair in editors)
            {
                var property = pair.Key;
                var editor = pair.Value;

                // Reading Value builds on the property last assigned to the editor, so each bound
                // editor should have been loaded first.
                dict[property.Name] = editor.Value.Value;
            }

            var saveVistor = new SaveVisitor(dict);
            settings.VisitAll(saveVistor);
        }
    }
}
