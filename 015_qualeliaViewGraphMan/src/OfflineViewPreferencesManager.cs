/*
 * Builds the offline view's preference tree by wrapping a ViewPreferencesManager and reshaping the
 * nodes it offers through ProvidePreferencesNode. The "main" node is renamed, given the offline
 * image and given data-source and info-bar child pages, and "xAxis" gets the offline x-axis page;
 * every other item name returns null. Nodes are loaded once and cached, while saving and disposing
 * pass straight to the wrapped manager.
 */
using System.Collections.Generic;
using qualelia.Client.View;
using qualelia.View.GraphMan.Common;

namespace qualelia.View.GraphMan
{
    class OfflineViewPreferencesManager : qualelia.Client.View.IViewPreferences
    {
        private readonly ViewPreferencesManager graphManPref;
        private readonly IViewHost host;
        private readonly List<IViewPreferencesNode> allNodes;

        public OfflineViewPreferencesManager(IViewHost host)
        {
            graphManPref = new ViewPreferencesManager(true, false, false, host);
            // Subscribed in the constructor so the callback is in place before LoadPreferences
            // asks for nodes.
            graphManPref.ProvidePreferencesNode += graphManPref_ProvidePreferencesNode;
            this.host = host;
            allNodes = new List<IViewPreferencesNode>();
        }

        IViewPreferencesNode graphManPref_ProvidePreferencesNode(string itemName, IViewPreferencesNode defaultNode)
        {
            if (itemName == "main")
            {
                // Assumes the default main node is a ViewPropertiesNode; the as-cast yields null
                // for any other node type.
                ViewPropertiesNode vpn = defaultNode as ViewPropertiesNode;
                vpn.NodeName = Properties.Resources.OfflineTrendDisplayName;
                vpn.NodeImage = Properties.Resources.OfflinetrendSmallImage;
                //Data Source
                ViewPropertiesNode datasource = new ViewPropertiesNode(Properties.Resources.PropDataSourceName, Properties.Resources.DatasourceImage,
                    typeof(OfflineDataSourcePropertiesControl), null, string.Empty, true, host, null);
                vpn.Nodes.Add(datasource);
                //InfoBar
                ViewPropertiesNode infoBarNode = new ViewPropertiesNode(Properties.Resources.PropInfoBarName, Properties.Resources.text_settings_small, typeof(OfflineInfoBarPropertiesControl), null, string.Empty, true, host, null);
                vpn.Nodes.Add(infoBarNode);

                return vpn;
            }
            else if (itemName == "xAxis")
            {
                return new ViewPropertiesNode(qualelia.View.Properties.Resources.Recorder_XAxis, Preferences.ImageList.Images[2],
                typeof(OfflineXAxisConfigControl), null, string.Empty, true, host, false);
            }

            return null;
        }

        public List<IViewPreferencesNode> Nodes
        {
            get { return allNodes; }
        }

        public void LoadPreferences()
        {
            // A second call returns early, so nodes are never added twice.
            if (allNodes.Count > 0)
                return;
            graphManPref.LoadPreferences();
            allNodes.AddRange(graphManPref.Nodes);
        }


        public void SavePreferences()
        {
            graphManPref.SavePreferences();
        }

        public void Dispose()
        {
            graphManPref.Dispose();
        }
    }
}
