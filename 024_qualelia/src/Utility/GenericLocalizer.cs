using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace qualelia.Utility
{
    /// <summary>
    /// Reads the localized strings of one resource file (baseName, e.g. "qualelia.Client.ClientResources") and the
    /// manifest resources of the assembly that holds it. A missing string is returned as its name.
    /// </summary>
    public class GenericLocalizer
    {
        private readonly Assembly assembly;
        private readonly ResourceManager resources;

        public GenericLocalizer(Assembly assembly, string baseName)
        {
            this.assembly = assembly;
            resources = new ResourceManager(baseName, assembly);
        }

        /// <summary>For the assembly named assemblyName, or else the loaded assembly that holds baseName's resources.</summary>
        public GenericLocalizer(string assemblyName, string baseName)
            : this(FindAssembly(assemblyName, baseName), baseName)
        {
        }

        public string GetString(string name)
        {
            string result;
            return TryGetString(name, out result) ? result : name;
        }

        public bool TryGetString(string name, out string result)
        {
            try
            {
                result = resources.GetString(name, CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
                result = null;
            }
            return result != null;
        }

        public string Format(string name, params object[] args)
        {
            return string.Format(GetString(name), args);
        }

        public Stream GetResourceStream(string name)
        {
            return assembly.GetManifestResourceStream(name);
        }

        private static Assembly FindAssembly(string assemblyName, string baseName)
        {
            Assembly[] loaded = AppDomain.CurrentDomain.GetAssemblies();
            return loaded.FirstOrDefault(a => a.GetName().Name == assemblyName)
                ?? loaded.FirstOrDefault(a => !a.IsDynamic && a.GetManifestResourceNames().Contains(baseName + ".resources"))
                ?? Assembly.GetCallingAssembly();
        }
    }
}
