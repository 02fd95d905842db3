using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace qualelia.Client.IoManager.Tests
{
    // The client's folders the tests fill and empty (address books, envelopes: below the local application data
    // folder) and its registry (window layouts, grid columns, answers to questions) are a new temp folder of this run,
    // not the user's: a client of the same user running meanwhile leaves their files alone, and the user's files are
    // not touched.
    internal static class OwnClientFolders
    {
        [ModuleInitializer]
        internal static void Use()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "qualelia-tests-" + Guid.NewGuid().ToString("N"))).FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            // Mono keeps the user's registry below $HOME/.mono/registry, HOME read when the process started
            typeof(Microsoft.Win32.Registry).Assembly.GetType("Microsoft.Win32.KeyHandler").GetField("user_store", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Path.Combine(folder, "registry"));
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(folder, true);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    // net48 lacks the attribute the compiler looks for by name
    internal sealed class ModuleInitializerAttribute : Attribute { }
}
