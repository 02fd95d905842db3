using System.Collections.Generic;
using System.Linq;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.PropertyModel;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.PropertyModel.UI.Editor;

namespace qualelia.Client.View.Plr.Dynamics.UI.DynamicProperties
{
    /// <summary>
    /// Creates and manages a <see cref="Model"/>. 
    /// This creates a control models out of a <see cref="Data.Dynamic"/>, to edit it's properties. 
    /// Once done we can write the changed value back into the <see cref="Data.Dynamic"/>.
    /// Whereas the saveable <see cref="Data.Dynamic"/> is tied to a frame, so is Placeholder/ViewProperty,
    /// the grid layout of the <see cref="DynamicsPropertyGrid"/> requires us to stack ViewProperties of a frame,
    /// they are therefore dis-ascociated with the frame itself
    /// (and re-assign when editing form back to the format of <see cref="Data.Dynamic"/>)
    /// </summary>
    internal class ModelManager
    {
        private readonly PlrView plrView;
        private readonly PropertyEditorFactory propertyEditorFactory = new PropertyEditorFactory();

        public ModelManager(PlrView plrView)
        {
            this.plrView = plrView;
        }

        /// <summary>
        /// Makes a <see cref="Model"/> out of a <see cref="Data.Dynamic"/>.
        /// </summary>
        public Model CreateModel(Data.Dynamic dynamic)
        {
            Model m = new Model
            {
                PlaceholderRows = dynamic.Placeholders.Elements.Select(pi => CreatePlaceholderRow(dynamic, pi)).ToList(),
                FrameColumns = CreateFrameColumns(dynamic)
            };
            return m;
        }

        /// <summary>
        /// Keeps only placeholders linked to the given view id; an empty id matches none unless a
        /// placeholder stores an empty id.
        /// </summary>
        public Model CreateModelForView(Dynamics.Data.Dynamic dynamic, string viewId)
        {
            Model m = new Model
            {
                PlaceholderRows = dynamic.Placeholders.Elements.Where(x=>x.ViewIds.Elements.Any(y=>y.ViewId == viewId)).Select(pi => CreatePlaceholderRow(dynamic, pi)).ToList(),
                FrameColumns = CreateFrameColumns(dynamic)
            };
            return m;
        }

        /// <summary>
        /// Columns follow the frame order, which Save and the grid rely on for indexing.
        /// </summary>
        private List<FrameColumn> CreateFrameColumns(Data.Dynamic dynamic)
        {
            return dynamic.Frames.Select(frame => new FrameColumn() { Name = frame.Name, Value = frame.Value }).ToList();
        }

        /// <summary>
        /// Turns a <see cref="PlaceholderInstance"/> (parameter) into a <see cref="PlaceholderRow"/> (return value).
        /// So an instance of a property, that can be shown in the property grid.
        /// Which is then associated with a frame by <see cref="CreateFramePropertyEditors"/>.
        /// </summary>
        private PlaceholderRow CreatePlaceholderRow(Data.Dynamic dynamic, PlaceholderInstance pi)
        {
            return new PlaceholderRow
            {
                Properties = CreatePropertyRows(dynamic, pi),
                PlaceholderInstance = pi,
            };
        }

        private List<PropertyRow> CreatePropertyRows(Data.Dynamic dynamic, PlaceholderInstance pi)
        {
            // A placeholder with no linked view has nothing to resolve, so it gets no property
            // rows.
            if (pi.ViewIds.Elements.Count == 0)
            {
                return new List<PropertyRow>();
            }

            // Only the first linked view supplies the property descriptors; other linked views are
            // assumed to expose the same property.
            var viewId = pi.ViewIds.Elements[0].ViewId;

            IView view = ResolveView(viewId);

            if (view == null)
                return new List<PropertyRow>();

            ViewPropertyModel viewPropertyModel = new ViewPropertyModel(view, plrView);
            // The view's full property list is loaded and filtered to the placeholder's property
            // name, so an unknown name yields no rows.
            var properties = viewPropertyModel.Load();

            return properties.Where(property => property.Descriptor.Name == pi.PropertyName)
                .Select(p => new PropertyRow
                {
                    PropertyDescriptor = p.Descriptor,
                    FramePropertyEditors = CreateFramePropertyEditors(dynamic, pi, p.Descriptor)
                })
                .ToList();
        }

        private List<PropertyEditor> CreateFramePropertyEditors(Data.Dynamic dynamic, PlaceholderInstance pi, PropertyDescriptor descriptor)
        {
            // A new editor is created per frame, so each frame keeps its own value; a frame
            // without this placeholder is dropped, shifting later editors to lower indexes.
            return dynamic.Frames.Select(frame =>
                {
                    PropertyEditor editor = propertyEditorFactory.CreateEditor(plrView.ViewHost3, descriptor);
                    FramePlaceholder framePlaceholder = frame.FramePlaceholders.Find(x => x.PlaceholderId == pi.Id);
                    if (framePlaceholder == null)
                    {
                        return null;
                    }
                    editor.Value = new Property()
                    {
                        Descriptor = descriptor,
                        Value = framePlaceholder.Property.Value
                    };

                    return editor;
                })
                .Where(x => x != null)
                .ToList();
                    
        }

        public PropertyEditor CreateEditor(PropertyDescriptor descriptor)
        {
            return propertyEditorFactory.CreateEditor(plrView.ViewHost3, descriptor);
        }

        private IView ResolveView(string viewId)
        {
            // Searches nested subviews; a missing view yields null and the placeholder shows no
            // properties.
            return ContainedView.SearchAllSubViews(viewId, true, true, plrView)?.View;
        }
    }
}
