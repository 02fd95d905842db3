using System.Collections.Generic;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using System.IO;
using System.Xml;

namespace qualelia.Client.View.Plr.PropertyModel.Core
{

    /// <summary>
    /// Model for a view.
    /// Load all editable properties of the view and send save requests to the view if properties get modified.
    /// </summary>
    public class ViewPropertyModel : IPropertyModel
    {
        readonly IView view;
        readonly PlrView plrView;
        readonly PropertyPersisterFacade persisterFacade;

        public ViewPropertyModel(IView view, PlrView plrView)
        {
            this.persisterFacade = new PropertyPersisterFacade(view, plrView);
            this.view = view;
            this.plrView = plrView;
        }

        public IList<Property> Load()
        {
            return persisterFacade.Load();
        }

        public void Save(IList<Property> values)
        {
            persisterFacade.Save(values);
            // Reload need is read from the facade after saving, as the save itself determines
            // whether dynamic properties require a reload.
            RefreshView(persisterFacade.ViewReloadRequired);
        }

        public object Tag { get; set; }

        internal void RefreshView(bool bViewReloadRequired)
        {
            if (view is PlrView){
                //  plrView is also reloaded by the plrView.dynamicproperties variable
                plrView.Designer.ApplySettings();
            }
            else
            {
                // for the dynamicproperties to take effect, the view needs to be reloaded
                if (bViewReloadRequired)
                {
                    // Serialises the view to XML and loads it straight back, which rebuilds it so
                    // the saved dynamic properties take effect.
                    using (StringWriter sw = new StringWriter())
                    {
                        using (XmlTextWriter w = new XmlTextWriter(sw))
                        {
                            view.SaveToXml(w);
                            string res = sw.ToString();
                            XmlDocument node = new XmlDocument();
                            node.LoadXml(res);

                            view.LoadFromXml(node);
                        }
                    }

                }
                // Dynamic properties are reapplied after any reload; a view without an instance is
                // skipped.
                var viewInstance = plrView.GetViewInstance(view);
                if (viewInstance != null)
                    plrView.ApplyDynamicProperties(viewInstance);
            }
        }

    }
}
