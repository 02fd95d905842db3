using System.Runtime.CompilerServices;

// the generator and the name table reader are internal; the tests drive them
[assembly: InternalsVisibleTo("qualelia.Client.XPactAdb.Tests")]
