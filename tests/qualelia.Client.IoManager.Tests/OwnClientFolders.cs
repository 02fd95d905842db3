using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace qualelia.Client.IoManager.Tests
{
    // The client's folders the tests fill and empty (address books, envelopes: below the local application data
    // folder) are a new temp folder of this run, not the user's: a client of the same user running meanwhile leaves
    // their files alone, and the user's files are not touched.
    internal static class OwnClientFolders
    {
        [ModuleInitializer]
        internal static void Use()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "qualelia-tests-" + Guid.NewGuid().ToString("N"))).FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(folder, true);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    // net48 lacks the attribute the compiler looks for by name
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
