/*
 * Builds the client's version string on the first call and caches it in a static field, so later
 * calls return the stored text unchanged.
 */
using System;
using System.Reflection;
using System.Runtime.Versioning;

namespace qualelia.Client
{
	internal class ClientVersion
	{
	    private static string _version;

	    public static string GetVersionString()
		{
            if (_version != null)
                return _version;
            
            if (typeof(ClientVersion).Assembly.GetCustomAttribute(typeof(AssemblyInformationalVersionAttribute))
                    is AssemblyInformationalVersionAttribute informativeVersion)
                _version = informativeVersion.InformationalVersion;
            else
                _version = typeof(ClientVersion).Assembly.GetName().Version.ToString(3);

            // The suffix is added before the result is cached, so IsActiveX is only read on the
            // first call.
            if (ClientInstanceControl.IsActiveX)
                _version += " (ActiveX)";
            return _version;
		}
	}
}
