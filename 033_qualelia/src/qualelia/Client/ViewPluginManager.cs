using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml;
using System.ComponentModel;

using qualelia.Client.View;
using qualelia.Logging;

namespace qualelia.Client
{
    /// <summary>
    /// Singleton class thats loads the DLL's to be loaded to the available views to the client
    /// </summary>
	partial class ViewPluginManager
	{
		#region member variables

        /// <summary>
        /// Created once by the static constructor; the private constructor prevents other
        /// instances.
        /// </summary>
        static ViewPluginManager m_instance;

        public static ViewPluginManager Instance
        {
            get { return m_instance; }
        }

		/// <summary>
		/// Readacess to the available views
		/// </summary>
		public View.ViewInfo[] GetViewInfos()
		{
			return m_viewInfos;
		}

        View.ViewInfo[] m_viewInfos;
        Dictionary<string, IViewPlugin> m_viewPlugins;
        List<IViewPlugin> m_plugins;
		 /// <summary>
		 /// Listed types sort first, in this order. All other types come after them, ordered by
		 /// DisplayName.
		 /// </summary>
		 private readonly string[] m_viewOrder = new string[] {"TrendGraph", 
			"HdTrendGraph", 
			"EventTable", 
			"CamView", 
			"WatchWindow", 
			"DigiMeter", 
			"TextDigiMeter", 
			"PLR view", 
			"FlexibleDiagramViewPQU", 
			"PQU phasor diagram",
            "FFTView",
           "OrbitView",
           "CycleView",
           "CircleView",
           "ScopeView"};


        IViewHost m_host;
		#endregion


		#region construction/destruction

        static ViewPluginManager()
        {
            m_instance = new ViewPluginManager();
        }

        private ViewPluginManager()
        {
            // Starts as an empty array so GetViewInfos never returns null before LoadPlugins.
            m_viewInfos = new View.ViewInfo[0];
            m_viewPlugins = new Dictionary<string, IViewPlugin>();
            m_plugins = new List<IViewPlugin>();

            m_host = null;
        }
		#endregion


        public string PluginDir
		{
			get 
			{
				// The Plugins folder beside this assembly's file.
				return Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "Plugins");
			}
		}

        public void LoadPlugins()
        {
            // The guard takes effect only once a view is registered. If no view loaded, a later
            // call scans the folder again and attaches another resolve handler.
            if (m_viewPlugins.Count > 0) return;
            qualeliaLogger.Log(Level.Debug, "Loading view plugins");

            List<View.ViewInfo> viewList = new List<View.ViewInfo>();

            try
            {
                if (!Directory.Exists(PluginDir))
                    Directory.CreateDirectory(PluginDir);
                // Attached before any load so that plugin dependencies stored in PluginDir can be
                // found. It is never detached.
                AppDomain.CurrentDomain.AssemblyResolve += OnResolve;
                foreach (string dllName in Directory.GetFiles(PluginDir, "View.*.dll"))
                {
                    string dllPath = dllName;
                    try
                    {
                        Assembly asm = null;
                        // This file goes through qualeliaCaptureCAMLoader. If that returns null it is
                        // loaded from the folder like the rest; otherwise the loaded assembly's
                        // location is used for logging.
                        if(dllPath.Contains("View.qualeliaCapture.dll"))
                        {
                            asm = qualeliaCaptureCAMLoader.LoadCamViewPlugin("View.qualeliaCapture.dll");
                        }
                        if (asm == null)
                        {
                            asm = Assembly.LoadFrom(dllPath);
                        }
                        else
                        {
                            dllPath = asm.Location;
                        }
                        // check for type attributes
                        object[] pluginAttr = asm.GetCustomAttributes(typeof(View.ViewPluginClassAttribute), false);
                        if (pluginAttr != null)
                            foreach (Attribute attr in pluginAttr)
                            {
                                // create an instance of the plug-in class
                                IViewPlugin viewPlugin = (IViewPlugin)Activator.CreateInstance(((View.ViewPluginClassAttribute)attr).PluginType);
                                // With no host yet, SetHost hands it over later.
                                if (m_host != null) viewPlugin.SetHost(m_host);
                                // The plugin is kept even if all its views turn out to be
                                // duplicates, so it still takes part in preferences and channel
                                // lookup.
                                m_plugins.Add(viewPlugin);
                                // iterate all views that this type of plug-in hosts
                                foreach (View.ViewInfo view in viewPlugin.GetViews())
                                {
                                    // The first registration of a view type wins; later ones are
                                    // logged and skipped. This follows the order of
                                    // Directory.GetFiles.
                                    if (m_viewPlugins.ContainsKey(view.Type))
                                    {
                                        qualeliaLogger.LogFormat(Level.Exception, "Duplicate viewtype {0} detected in assembly {1}. All views over all plugins must have unique names!!",
                                            view.Type, dllPath);
                                    }
                                    else
                                    {
                                        m_viewPlugins.Add(view.Type, viewPlugin);
                                        viewList.Add(view);
                                        qualeliaLogger.DebugFormat("Successfully loaded view {0} from assembly {1}", view.Type, dllPath);
                                    }
                                }
                            }
                    }
                    catch (Exception exVp)
                    {
                        // A failing assembly is logged at debug level and skipped; the other files
                        // still load.
                        qualeliaLogger.DebugFormat("Error loading assembly {0} : {1}", dllPath, exVp.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // An outer failure ends the scan, but the views gathered so far are still sorted
                // and published.
                qualeliaLogger.Log(Level.Exception, String.Format("Error loading plugins : {0}", ex.Message));
            }
            viewList.Sort(CompareViewNames);
            m_viewInfos = viewList.ToArray();
        }

        /// <summary>
        /// This method owerrides the standard sorting method to sort the names in the order that we want to.
        /// This order is the order in the m_viewOrder array. The rest of the items in the list are sorted alphabetically.
        /// </summary>
        /// <param name="x">View 1</param>
        /// <param name="y">View 2</param>
        /// <returns></returns>
        private int CompareViewNames(View.ViewInfo x, View.ViewInfo y)
        {
            // Example: TrendGraph (0) against FFTView (10) gives -1. Unlisted types count as 1000,
            // which puts them behind all 15 listed entries. Two unlisted types both get -1 and are
            // compared by DisplayName.
            int index_x = Array.IndexOf(m_viewOrder, x.Type);
            int index_y = Array.IndexOf(m_viewOrder, y.Type);

            if (index_x == index_y) return x.DisplayName.CompareTo(y.DisplayName);  // Both Types are not in the list or in  the same index in the list. Compare alphabetically by ViewName
            if (index_x < 0) index_x = 1000;        // Types is not the in the list: This means we should push it towards the end of the list
            if (index_y < 0) index_y = 1000;        // Types is not the in the list: This means we should push it towards the end of the list
            return (index_x > index_y) ? 1 : -1;    // Types are in a different position in the list: sort according to their relative indexes.          
        }

        private Assembly OnResolve(object sender, ResolveEventArgs args)
        {
            // handle e.g. ICSharpCode.SharpZipLib, Version=0.84.0.0, Culture=neutral, PublicKeyToken=1b03e6acf1164f73 not being found
            string fileName = args.Name.Split(',')[0];
            if (fileName.EndsWith("resources")) return null; //.resources.dll's do not exist this way

            fileName += ".dll";
            string filePath = Path.Combine(PluginDir, fileName);

            if (File.Exists(filePath))
            {
                return Assembly.LoadFrom(filePath);
            }
            return null;
        }



        /// <summary>
        /// Create a new instance of a view from our dictionary containing loaded plugins
        /// </summary>
        /// <returns></returns>
        public IView GetView(string type, IViewHost host)
        {
            IViewPlugin plugin;
            if (!m_viewPlugins.TryGetValue(type, out plugin))
            {
                // Only the error text uses the qualeliaQPanel name; the lookup has already failed.
                if (type == "PLR view") type = "qualeliaQPanel";
                throw new Exception(ibalm.ibabg("UnknownViewType", type));
            }
            // IViewPlugin2 plugins also receive the host; other plugins get only the type.
            IViewPlugin2 plugSimple = plugin as IViewPlugin2;
            if (plugSimple != null)
                return plugSimple.CreateView(type, host);
            else
                return plugin.CreateView(type);
        }
        public List<IViewPreferences> GetPreferenceInfos(IViewHost host)
        {
            List<IViewPreferences> prefs = new List<qualelia.Client.View.IViewPreferences>();
            // Returns one entry per plugin with non-null preferences, in load order.
            foreach (IViewPlugin viewPlugin in m_plugins)
            {
                IViewPreferences pref = null;
                IViewPlugin2 plugSimple = viewPlugin as IViewPlugin2;
                if (plugSimple != null)
                    pref = plugSimple.GetPreferences((IViewHost)host);
                else
                    pref = viewPlugin.GetPreferences();
                if (pref != null) prefs.Add(pref);
            }
            return prefs;
        }

        public void SetHost(IViewHost host)
        {
            // Stored so that plugins loaded later also get it in LoadPlugins.
            m_host = host;
            foreach (IViewPlugin plugin in m_plugins)
            {
                plugin.SetHost(m_host);
            }
                    
        }

        /// <summary>
        /// Searches for all channel references in views
        /// </summary>
		public void GetReferencedChannels(XmlDocument doc, List<string> referencedChannels)
        {
            // Channels present before this call are untouched. Among the ones the plugins append,
            // null, empty and "unassigned" entries are removed and the order is kept.
            int startSize = referencedChannels.Count;
            foreach (IViewPlugin plugin in m_plugins)
            {
                View.ViewInfo[] views = plugin.GetViews();
                foreach (View.ViewInfo view in views)
                {
                    // found an instance of this type of view
                    XmlNodeList viewNodes = doc.SelectNodes(String.Format("descendant::View[@Type='{0}']", view.Type));
                    foreach (XmlNode viewNode in viewNodes)
                    {
                        plugin.GetChannels(viewNode, referencedChannels);
                    }
                }
            }
            // Stays null until the first refused entry, so a list with nothing to drop is never
            // copied.
            List<string> refusedChannels = null;
            for (int i = startSize; i < referencedChannels.Count; ++i)
            {
                string channel = referencedChannels[i];
                if (string.IsNullOrEmpty(channel) || channel == "unassigned")
                {
                    if (refusedChannels == null)
                    {
                        refusedChannels = new List<string>(referencedChannels.Count - i);
                        // Seeds the list with the accepted entries before the first refused one.
                        // Example: with start 2 and appended "a", "", "b", "unassigned", it is
                        // seeded with "a", gains "b", and positions 2 onward become "a", "b".
                        refusedChannels.AddRange(EnumerateChannels(referencedChannels, startSize, i));
                    }
                }
                else
                {
                    if (refusedChannels != null)
                        refusedChannels.Add(channel);
                }
            }
            if (refusedChannels != null)
            {
                referencedChannels.RemoveRange(startSize, referencedChannels.Count - startSize);
                if (refusedChannels.Count > 0) referencedChannels.AddRange(refusedChannels);
            }
        }

        /// <summary>
        /// Yields entries from start up to stop, not including stop. AddRange reads them before the
        /// list is changed.
        /// </summary>
        IEnumerable<string> EnumerateChannels(List<string> channels, int start, int stop)
        {
            for (int i = start; i < stop; ++i)
                yield return channels[i];
        }

	}
}
