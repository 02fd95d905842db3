/*
 * Keeps a process-wide registry of view plugins and the view types they offer, filled once by the
 * static constructor: a built-in plugin first, then plugins declared by attributes in matching
 * DLLs beside this assembly. Each plugin is keyed by its type name, and every view type it reports
 * becomes a ViewObjectInfo that stores that key. Creating a view maps retired type names, finds
 * the first matching info and lets it call back into the owning plugin, passing a host when the
 * plugin supports IViewPlugin2. Failures while loading external plugins are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using qualelia.Logging;
using System.Reflection;
using qualelia.Client.View.Plr.ViewObjects;
using System.Xml;
using qualelia.View.Utility;
using System.Drawing;

namespace qualelia.Client.View.Plr
{
    [Serializable]
    internal class ViewObjectInfo
    {
        public string Type;
        public string DisplayName;
        public Image Image;

        /// <summary>
        /// Key into ViewObjectManager.Plugins; the plugin is looked up on each call rather than
        /// held here.
        /// </summary>
        protected string pluginType;

        public ViewObjectInfo(string pluginType, ViewInfo info)
        {
            this.pluginType = pluginType;
            Type = info.Type;
            DisplayName = info.DisplayName;
            Image = info.SmallImage;
        }

        public virtual IView CreateInstance(IViewHost viewHost, PlrView plrView)
        {
            var p = ViewObjectManager.Plugins[pluginType];
            IView v;
            var p2 = p as IViewPlugin2;
            if (p2 != null)
                v = p2.CreateView(Type, viewHost);
            else v = p.CreateView(Type);

            // Numbers the new view by how many of this type the panel already holds, e.g. two
            // existing views give a "_3" suffix.
            if (v != null && plrView != null)
            {
                var containedViews = plrView.GetContainedViews(Type);
                v.ViewName += "_" + (containedViews.Count + 1).ToString();
            }
            return v;
        }

        public void GetChannels(XmlNode parentNode, List<string> channels)
        {
            ViewObjectManager.Plugins[pluginType].GetChannels(parentNode, channels);
        }
    }

    [Serializable]
    internal class SpecialViewObjectInfo : ViewObjectInfo
    {
        public SpecialViewObjectInfo(string pluginType, ViewInfo info)
            : base(pluginType, info)
        {
        }
    }

    internal class ViewObjectManager
    {
        public static List<ViewObjectInfo> ViewObjects = new List<ViewObjectInfo>();
        /// <summary>
        /// Keyed by plugin.GetType().ToString(); Dictionary.Add throws on a second plugin of the
        /// same type, before any of its views are registered.
        /// </summary>
        public static Dictionary<string, IViewPlugin> Plugins = new Dictionary<string, IViewPlugin>();

        public static ViewObjectInfo GetViewObjectInfo(string type)
        {
            // Returns null when nothing matches, and unlike CreateViewObject does not map retired
            // type names.
            return ViewObjects.Find(v => v.Type == type);
        }

        public static IView CreateViewObject(string type, IViewHost viewHost, PlrView plrView)
        {
            type = ConvertObsoleteViewTypes(type);

            // The first registered info with this type wins; null is returned when none matches.
            foreach (ViewObjectInfo info in ViewObjects)
            {
                if (info.Type == type)
                    return info.CreateInstance(viewHost, plrView);
            }

            return null;
        }

        /// <summary>
        /// Convert viewtypes that don't exist anymore to their replacements
        /// </summary>
        private static string ConvertObsoleteViewTypes(string type)
        {
            if (type == "FilePicker")
                return "FileSelector";
            else
                return type;
        }

        /// <summary>
        /// Runs on first use of the class; registration order sets the order of ViewObjects and
        /// therefore which plugin wins when two report the same view type.
        /// </summary>
        static ViewObjectManager()
        {
            //load default plugin
            AddPlugin(new LocalViewObjectsPlugin());

            // search for qualelia Analyzer
            LoadExternalViewObjects("View.*.dll");

            // search for 'Add-ons'
            LoadExternalViewObjects("QPanel.*.dll");
        }

        private static void AddPlugin(IViewPlugin plugin)
        {
            string name = plugin.GetType().ToString();
            Plugins.Add(name, plugin);
            // The host is set before GetViews is called, so the plugin has it while reporting its
            // views.
            plugin.SetHost(PlrViewPlugin.DefaultHost);
            foreach (ViewInfo viewInfo in plugin.GetViews())
            {
                ViewObjects.Add(new ViewObjectInfo(name, viewInfo));
                qualeliaLogger.DebugFormat(@"QPanel: Successfully loaded viewtype {0} from assembly {1}",
                    viewInfo.Type, plugin.GetType().Assembly.Location);
            }
        }

        private static void LoadExternalViewObjects(string fileNameFilter)
        {
            try
            {
                // Only the directory holding this assembly is searched, with the given wildcard
                // pattern.
                string[] files = System.IO.Directory.GetFiles(
                    System.IO.Path.GetDirectoryName(typeof(ViewObjectManager).Assembly.Location),
                    fileNameFilter);
                string qpanelViewAssemblyLocation = typeof(ViewObjectManager).Assembly.Location;
                var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

                // Go through all files
                foreach (string file in files)
                {
                    // Skips this assembly's own file in case it matches a pattern.
                    if (file == qpanelViewAssemblyLocation)
                        continue;
                    try
                    {
                        // Check, with Reflection, whether the assembly contain our Attribute
                        string assemblyFileName = System.IO.Path.GetFileName(file);
                        // Check whether the assembly is already loaded
                        var assem = loadedAssemblies.FirstOrDefault(a =>
                        {
                            try
                            {
                                return System.IO.Path.GetFileName(a.Location) == assemblyFileName;
                            }
                            catch (Exception) { return false; }
                        });
                        // If not load it.
                        if (assem == null)
                            assem = Assembly.LoadFrom(file);
                        // Get the ViewPluginClassAttribute
                        object[] obj = assem.GetCustomAttributes(typeof(ViewPluginClassAttribute), false);

                        if (obj != null)
                        {
                            foreach (ViewPluginClassAttribute viewPlugin in obj)
                            {
                                // If any public constructor takes a single string, "PLR" is passed
                                // to it; otherwise ctorArgs stays null and Activator uses the
                                // parameterless constructor.
                                object[] ctorArgs = null;
                                var ctors = viewPlugin.PluginType.GetConstructors();
                                foreach (var ctor in ctors)
                                {
                                    var ctorParams = ctor.GetParameters();
                                    if (ctorParams.Length == 1 && ctorParams[0].ParameterType == typeof(string))
                                    {
                                        ctorArgs = new object[] { "PLR" };
                                        break;
                                    }
                                }

                                // The cast throws if the attribute names a type that is not an
                                // IViewPlugin; the catch below logs it and the file's remaining
                                // attributes are skipped.
                                AddPlugin((IViewPlugin)Activator.CreateInstance(viewPlugin.PluginType, ctorArgs));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing file is logged at debug level and the loop moves on to the
                        // next file.
                        qualeliaLogger.DebugFormat("QPanel: Error loading assembly {0} : {1}", file, ex.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                // Reached only when listing the directory itself fails, which ends the whole
                // search for this pattern.
                qualeliaLogger.Log(Level.Exception, string.Format("QPanel: Error loading plugins : {0}", e.Message));
            }
        }
    }
}
