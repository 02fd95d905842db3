using System.Collections.Generic;
using qualelia;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.IoConfiguration;

/// <summary>
/// The basic signal channels the client generates for the members of a vector (PdaVectorChannelInfo):
/// one channel per signal, shared by all vectors that hold the signal and counted by reference. A new
/// channel goes into newChannels (to be requested from the server); when its last reference is given
/// back, its signal goes into toRemove (to be released at the server).
/// </summary>
public partial class ibaau
{
	private readonly Dictionary<SignalId, qualeliaGeneratedSignalAlive> basicChannels = new Dictionary<SignalId, qualeliaGeneratedSignalAlive>();
	private readonly Dictionary<SignalId, int> basicChannelReferences = new Dictionary<SignalId, int>();

	internal qualeliaGeneratedSignalAlive CreateBasicChannel(string id, SignalId signalId, CIoConfig config, ref List<qualeliaGeneratedSignalAlive> newChannels)
	{
		lock (basicChannels)
		{
			qualeliaGeneratedSignalAlive channel;
			if (basicChannels.TryGetValue(signalId, out channel))
			{
				basicChannelReferences[signalId]++;
				return channel;
			}
			channel = new qualeliaGeneratedSignalAlive(signalId, id);
			CSignal signal = config == null ? null : config.Search(signalId);
			if (signal != null)
				channel.ChangedToValidChannel(signal);
			else
				channel.SetInvalid(null);
			basicChannels.Add(signalId, channel);
			basicChannelReferences.Add(signalId, 1);
			if (newChannels == null)
				newChannels = new List<qualeliaGeneratedSignalAlive>();
			newChannels.Add(channel);
			return channel;
		}
	}

	internal void AddToRemoveChannels(SignalId signalId, ref List<SignalId> toRemove)
	{
		lock (basicChannels)
		{
			int references;
			if (!basicChannelReferences.TryGetValue(signalId, out references))
				return;
			if (references > 1)
			{
				basicChannelReferences[signalId] = references - 1;
				return;
			}
			basicChannelReferences.Remove(signalId);
			basicChannels.Remove(signalId);
			if (toRemove == null)
				toRemove = new List<SignalId>();
			toRemove.Add(signalId);
		}
	}
}
