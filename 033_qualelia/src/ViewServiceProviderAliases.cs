// Obfuscated names the client's files use for services the tree already holds under a readable name
// (033's own classes registered by ClientViewHost). Aliases only, no copy of any class.
global using ibadl = qualelia.Client.View.UserStringDictionary;
global using ibaeu = cytaRio.Client.View.ModuleNumberProvider;
global using ibaew = cytaRio.Client.View.ModuleChannelsProvider;
global using ibaex = cytaRio.Client.View.PQUInfoProvider;
global using ibaey = cytaRio.Client.View.InspectraInfoProvider;
global using ibafx = qualelia.Client.WagoInfoProvider;
global using ibafb = cytaRio.Client.View.ChannelPropertiesProvider;
global using ibafa = cytaRio.Client.View.ChannelDataWriter;

/// <summary>ClientViewHost.ReleaseServices closes the data writer by its obfuscated name ibaa().</summary>
internal static class ChannelDataWriterNames
{
	public static void ibaa(this cytaRio.Client.View.ChannelDataWriter writer)
	{
		writer.Close();
	}
}
