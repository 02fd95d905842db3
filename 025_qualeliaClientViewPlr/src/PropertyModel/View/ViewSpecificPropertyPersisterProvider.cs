/*
 * Chooses a property persister by matching a view's ViewType string to a factory. Each call builds
 * a new persister bound to that view. Types without a factory get an EmptyPropertyPersister. Most
 * keys are literals, and a few come from PluginViewType constants.
 */
namespace qualelia.Client.View.Plr.PropertyModel.View
{
    using System;
    using System.Collections.Generic;
    using Persisters;
    using ViewObjects.CommandButton;
    using ViewObjects.Label;

    internal class ViewSpecificPropertyPersisterProvider
    {
        /// <summary>
        /// The dictionary uses the default string comparer, so lookups are case-sensitive and
        /// exact. If a key is repeated here, the initializer throws ArgumentException when the
        /// provider is constructed. The entry keyed by Plr.PlrView.PluginViewType builds this
        /// namespace's PlrView persister.
        /// </summary>
        private readonly Dictionary<string, Func<IView, IPropertyPersister>> persisterFactories = new Dictionary<string, Func<IView, IPropertyPersister>>
        {
            {"Shape", (view) => new Shape(view)},
            {"RadioButtonStrip", (view) => new RadioButtonStrip(view) },
            {"CheckBox", (view) => new CheckBox(view) },
            {"FlatnessRotorView", (view) => new Flatness(view) },
            {CommandButtonViewObject.PluginViewType, (view) => new Button(view) },
            {"NStateLabel", (view) => new NStateLabel(view) },
            {LabelViewObject.PluginViewType, (view) => new Label(view) },
            {"SimplePicture", (view) => new Picture(view) },
            {"NStatePicture", (view) => new NStatePicture(view) },
            {"TextInput", (view) => new TextInput(view) },
            {"InputComboBox", (view) => new InputComboBox(view) },
            {"Switch", (view) => new Switch(view) },
            {"TabbedLayouts", (view) => new TabbedLayouts(view) },
            {"HDTimeAxis", (view) => new HDTimeAxis(view) },
            {"FileScanner", (view) => new FileScanner(view) },
            {"FileSelector", (view) => new FileSelector(view) },
            {"Group", (view) => new Group(view) },
            {"Slider", (view) => new Slider(view) },
            {"Svg", (view) => new Svg(view) },
            {Plr.PlrView.PluginViewType, view => new PlrView(view) },
            {"SignalTreeControl", view => new SignalTreeControl(view) },
        };

        public IPropertyPersister CreatePropertyPersister(IView view)
        {
            // A null ViewType makes ContainsKey throw ArgumentNullException rather than fall
            // through to the empty persister.
            if (persisterFactories.ContainsKey(view.ViewType))
            {
                return persisterFactories[view.ViewType](view);
            }

            // Returning an empty persister instead of null lets callers use the result without a
            // check.
            return new EmptyPropertyPersister();
        }
    }
}
