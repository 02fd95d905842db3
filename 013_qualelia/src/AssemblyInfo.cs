using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("qualelia.StatusMonitor.Tests")]
