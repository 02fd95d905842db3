/*
 * Returns the assembly's version text, computed once and cached in a static field; a null cache
 * means it has not been computed yet.
 */
using System;
using System.Reflection;

namespace qualelia.S7AnaProxy
{
    class ProxyVersion
    {
        static string cachedVersion = null;

        public static string GetVersion()
        {
            if (cachedVersion != null)
                return cachedVersion;

            AssemblyInformationalVersionAttribute attr = typeof(ProxyVersion)
                .Assembly.GetCustomAttribute(typeof(AssemblyInformationalVersionAttribute)) 
                as AssemblyInformationalVersionAttribute;

            if (attr != null)
            {
                cachedVersion = attr.InformationalVersion;
            }
            else
            {
                cachedVersion = typeof(ProxyVersion).Assembly.GetName().Version.ToString(3);
            }

            return cachedVersion;
        }
    }
}
