using qualelia.Client.Data;

namespace cytaRio
{
	/// <summary>
	/// The live data store of a server connection (ibafi) as the data provider and time synchronizer of
	/// the client's PDA time base (PdaTimeBaseHandler, slot 0 of qualeliaTS): the views' channels are the
	/// store's channels by id (ibabn), given back with ibabo; times pass the store's sample offset.
	/// </summary>
	internal class LiveStoreDataProvider : IDataProvider2, ITimeSynchronizer
	{
		private readonly ibafi store;

		public LiveStoreDataProvider(ibafi store)
		{
			this.store = store;
		}

		public IChannelInfo[] AddReferences(string[] ids)
		{
			return store.ibabn(ids);
		}

		public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos)
		{
			infos = store.ibabn(ids);
		}

		public void RemoveReferences(string[] ids)
		{
			store.ibabo(ids);
		}

		public bool IsDigital(string id)
		{
			return store.Server.IsDigital(id);
		}

		public TimeRange SystemToSample(TimeRange range)
		{
			return new TimeRange(store.SystemToSample(range.Begin), store.SystemToSample(range.End));
		}

		public long SystemToSample(long time)
		{
			return store.SystemToSample(time);
		}

		public TimeRange SampleToSystem(TimeRange range)
		{
			return new TimeRange(store.SampleToSystem(range.Begin), store.SampleToSystem(range.End));
		}

		public long SampleToSystem(long time)
		{
			return store.SampleToSystem(time);
		}
	}
}
