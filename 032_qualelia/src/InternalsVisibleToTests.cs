[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("qualelia.Client.IoManager.Tests")]
