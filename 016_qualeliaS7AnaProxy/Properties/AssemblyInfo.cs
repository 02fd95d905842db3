using System.Runtime.CompilerServices;

// the tray context and form are internal; the tests drive them
[assembly: InternalsVisibleTo("qualelia.S7AnaProxy.Tests")]
