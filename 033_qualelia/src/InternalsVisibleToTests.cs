[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("qualelia.Client.Tests")]
