/*
 * Builds the panel's preferences tree once, rooted at one settings node, then hangs every
 * registered view plugin's preferences and a print node beneath it and sorts them. LoadPreferences
 * must run before SavePreferences or Dispose, because those walk lists that it creates. Saving
 * asks each locally built node whose control exists to save, then delegates to every plugin
 * preferences object. Dispose disposes only those plugin preferences objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.View.Utility;
using static qualelia.Client.View.Plr.QPanelSettings.PlrSettings;
using qualelia.Client.View.Plr.Properties;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr
{
    // This is the main preferences object that is used by QPanel.
    // It loads all preferences of the plugins (e.g. QualeliaAnalyzerPlugin, FilePickerPlugin, ...) and
    // adds them to the list of preferences windows.
    internal class PlrViewPreferences : IViewPreferences
    {
        private IViewHost3 host;
        private List<IViewPreferencesNode> nodes;
        /// <summary>
        /// Holds only the nodes this class builds itself, so SavePreferences can save their
        /// controls; plugin nodes are saved through their own objects in viewObjectPreferences.
        /// </summary>
        private List<DynamicViewPropertiesNode> localNodes;
        private List<IViewPreferences> viewObjectPreferences;

        public PlrViewPreferences(IViewHost3 host)
        {
            this.host = host;
        }

        #region IViewPreferences Members

        public List<IViewPreferencesNode> Nodes
        {
            get { return nodes; }
        }

        public void LoadPreferences()
        {
            //already called, no need to reload
            if (nodes != null)
                return;

            nodes = new List<IViewPreferencesNode>(1);
            localNodes = new List<DynamicViewPropertiesNode>();

            DynamicViewPropertiesNode plrPropNode;
            // The settings control is passed as a factory delegate, and SavePreferences skips any
            // node whose control was never created.
            plrPropNode = new DynamicViewPropertiesNode(Resources.PlrDescription, Resources.plr_small,
                () => new PlrSettingsControl(),
                             false);
            nodes.Add(plrPropNode);
            localNodes.Add(plrPropNode);

            // The color provider node is added only when the default host is not an IViewHost3.
            if (!(PlrViewPlugin.DefaultHost is IViewHost3))
                nodes.Add(new ColorProviderControl());

            viewObjectPreferences = new List<IViewPreferences>(ViewObjectManager.Plugins.Count);
            foreach (var plugin in ViewObjectManager.Plugins.Values)
            {
                // Plugins that implement IViewPlugin2 receive this object's host; older plugins
                // use the parameterless overload.
                var p = plugin as IViewPlugin2;
                IViewPreferences prefs;
                if (p != null)
                    prefs = p.GetPreferences(this.host);
                else prefs = plugin.GetPreferences();
                if (prefs != null)
                {
                    // Each plugin's preferences are loaded before its Nodes are read, so AddRange
                    // copies the loaded list under the panel node.
                    prefs.LoadPreferences();
                    viewObjectPreferences.Add(prefs);
                    plrPropNode.Nodes.AddRange(prefs.Nodes);
                }
            }

            // add print node
            PrintPropertiesNode printPropNode = new PrintPropertiesNode(Resources.PlrDescription, Resources.plr_small, new PrintSettings());
            plrPropNode.Nodes.Add(printPropNode);
            localNodes.Add(printPropNode);

            // order all preferences nodes alphabetically
            plrPropNode.OrderBy();
        }

        public void SavePreferences()
        {
            foreach (var nd in localNodes)
            {
                // The cast assumes every locally built control implements IViewPropertyControl;
                // nodes the user never opened have no control to save.
                if (nd.IsControlCreated)
                    ((IViewPropertyControl)nd.PreferencesControl).SaveProperties();
            }

            foreach (var prefs in viewObjectPreferences)
                prefs.SavePreferences();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            foreach (var prefs in viewObjectPreferences)
                prefs.Dispose();
        }

        #endregion
    }
}
