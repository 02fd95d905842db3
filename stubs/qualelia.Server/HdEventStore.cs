// Stand-in for the event store of the HD server (HdServer.cs): no HD store is written. While the stand-in
// runs it records each second the new entries of the server's event log (one event per message type) and,
// while the acquisition runs, the edges of the digital signals of its I/O configuration, whose states are
// computed from the time as the live data's are (LiveData.cs); notes users write are added. Live requests,
// queries and acknowledgements are answered from these events, kept in memory (the newest MaxEvents), as
// are the saved queries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using qualelia.HD.Common;
using qualelia.IoConfiguration;

namespace qualelia.Server.Host
{
	/// <summary>
	/// A timer started in the constructor with no delay calls Record every second: it collects log
	/// entries newer than m_logUntil and, while the state is Running, compares each digital
	/// signal's value at successive timebase steps after m_edgesUntil up to now, so each change
	/// becomes an edge event. The collected events are sorted by time and passed to Add, which
	/// inserts each after the last event with an equal or earlier tick and drops the oldest beyond
	/// MaxEvents. Record, Read, Query, Acknowledge, Annotate and the saved-query methods share the
	/// lock on m_events. Read and Query keep the newest maxCount matches, with no limit when
	/// maxCount is 0 or less.
	/// </summary>
	public class HdEventStore
	{
		public const string Name = "Events";
		const int MaxEvents = 100000;
		const string LogFolder = "Server log", EdgeFolder = "Digital signals", NoteId = "Note";
		static readonly qualeliaMessageType[] LogTypes = { qualeliaMessageType.Info, qualeliaMessageType.Warning, qualeliaMessageType.Error };

		readonly ServerState m_state;
		/// <summary>Oldest first.</summary>
		readonly List<EventReaderData> m_events = new List<EventReaderData>();
		List<MultiEventQuery> m_queries = new List<MultiEventQuery>();
		readonly Timer m_timer;
		DateTime m_logUntil = DateTime.MinValue;
		long m_edgesUntil = DateTime.UtcNow.Ticks;

		public HdEventStore(ServerState state)
		{
			m_state = state;
			m_timer = new Timer(_ => Record(), null, TimeSpan.Zero, TimeSpan.FromSeconds(1));
		}

		IEnumerable<CSignal> DigitalSignals()
		{
			return m_state.IoConfig.Modules.SelectMany(m => m.Digital).Where(s => s.Valid && !s.IsText);
		}

		/// <summary>The event log's entries and the digital signals' edges since the last time.</summary>
		void Record()
		{
			lock (m_events)
			{
				long now = DateTime.UtcNow.Ticks;
				var added = new List<EventReaderData>();
				foreach (qualeliaEvent entry in m_state.History)
					if (entry.Time > m_logUntil)
					{
						m_logUntil = entry.Time;
						added.Add(new EventReaderData
						{
							Store = Name, Folder = LogFolder, Id = entry.Type.ToString(), UtcTicks = entry.Time.ToUniversalTime().Ticks,
							TriggerIn = true, Priority = (int)entry.Type, Message = entry.Description,
							Text = new HdSegmentText { Name = "Server log: " + entry.Type, Comment1 = entry.Source },
							TextFields = { new KeyValuePair<string, string>("Text", entry.Description), new KeyValuePair<string, string>("Source", entry.Source) }
						});
					}
				if (m_state.Running)
					foreach (CSignal signal in DigitalSignals())
					{
						// the samples after the last time up to now, as the live data has them
						long timebase = Math.Max(signal.Timebase, TimeSpan.TicksPerMillisecond);
						long t = m_edgesUntil / timebase * timebase + timebase;
						float last = IoDataProvider.Value(signal, t - timebase);
						for (; t <= now; t += timebase)
						{
							float value = IoDataProvider.Value(signal, t);
							if (value != last)
								added.Add(new EventReaderData
								{
									Store = Name, Folder = EdgeFolder, Id = signal.Id.IdString, UtcTicks = t,
									TriggerIn = value != 0, TriggerOut = value == 0, Message = signal.Name + " = " + value,
									Text = new HdSegmentText { Name = signal.Name, Comment1 = signal.Comment1, Comment2 = signal.Comment2 },
									FloatFields = { new KeyValuePair<string, float>("State", value) }
								});
							last = value;
						}
					}
				m_edgesUntil = now;
				foreach (EventReaderData data in added.OrderBy(e => e.UtcTicks))
					Add(data);
			}
		}

		/// <summary>Keeps the events oldest first and at most MaxEvents of them (the caller holds the lock).</summary>
		void Add(EventReaderData data)
		{
			m_events.Insert(m_events.FindLastIndex(e => e.UtcTicks <= data.UtcTicks) + 1, data);
			if (m_events.Count > MaxEvents)
				m_events.RemoveAt(0);
		}

		static void CheckStore(string storeName)
		{
			if (storeName != Name)
				throw new ArgumentException("The HD server has no event store " + storeName + ".");
		}

		/// <summary>One event per message type of the log, one per digital signal and the note.</summary>
		public List<EventWriterSignal> GetSignals(string storeName)
		{
			CheckStore(storeName);
			var signals = LogTypes.Select(type => new EventWriterSignal
			{
				Id = type.ToString(), Name = "Server log: " + type, Folder = { LogFolder }, TextFields = { "Text", "Source" }
			}).ToList();
			foreach (CSignal signal in DigitalSignals())
				signals.Add(new EventWriterSignal
				{
					Id = signal.Id.IdString, Name = signal.Name, Comment1 = signal.Comment1, Comment2 = signal.Comment2,
					Folder = { EdgeFolder }, FloatFields = { "State" }
				});
			signals.Add(new EventWriterSignal { Id = NoteId, Name = "Note", TextFields = { "Text", "FileName" }, BlobFields = { "FileData" } });
			return signals;
		}

		static bool Selects(List<string> ids, string id)
		{
			return ids == null || ids.Contains(id) || ids.Contains("*") || ids.Contains("[*]");
		}

		static List<EventReaderData> Newest(IEnumerable<EventReaderData> events, int maxCount)
		{
			List<EventReaderData> list = events.ToList();
			return maxCount > 0 && list.Count > maxCount ? list.GetRange(list.Count - maxCount, maxCount) : list;
		}

		public List<EventReaderData> Read(string storeName, List<string> eventIds, TimeRangeUtc range, int maxCount)
		{
			CheckStore(storeName);
			lock (m_events)
				return Newest(m_events.Where(e => e.UtcTicks > range.StartTicks && e.UtcTicks <= range.StopTicks && Selects(eventIds, e.Id)), maxCount);
		}

		public List<EventReaderData> Query(MultiEventQuery query, int maxCount)
		{
			TimeRangeUtc range = query.Range.GetRange(DateTime.UtcNow.Ticks);
			var found = new List<EventReaderData>();
			foreach (EventQuery q in query.Queries)
			{
				Dictionary<string, List<string>> ids = q.Events != null ? q.Events.IdsPerStore
					: new Dictionary<string, List<string>> { { q.Event.StoreName, new List<string> { q.Event.Id } } };
				foreach (string store in ids.Keys)
					CheckStore(store);
				List<string> selected;
				if (ids.TryGetValue(Name, out selected))
					lock (m_events)
						found.AddRange(Newest(m_events.Where(e => range.Contains(e.UtcTicks) && Selects(selected, e.Id)
							&& (q.Expression == null || Holds(q.Expression, e))), maxCount));
			}
			return found.Distinct().OrderBy(e => e).ToList();
		}

		static bool Holds(EventQuery.GroupableExpression expression, EventReaderData data)
		{
			var group = expression as EventQuery.GroupExpression;
			if (group != null)
				return group.Type == EventQuery.GroupType.And ? group.Expressions.All(x => Holds(x, data)) : group.Expressions.Any(x => Holds(x, data));
			var binary = (EventQuery.BinaryExpression)expression;
			if (binary.Right is EventQuery.AggregateExpression)
				throw new ArgumentException("The HD server evaluates no aggregates.");
			var variable = binary.Right as EventQuery.VariableExpression;
			EventQuery.ValueExpression left = Field(binary.Left, data);
			EventQuery.ValueExpression right = binary.Right is EventQuery.FieldExpression ? Field((EventQuery.FieldExpression)binary.Right, data)
				: variable != null ? variable.Value : binary.Right as EventQuery.ValueExpression;
			return left != null && right != null && binary.Operator.Evaluate(left, right);
		}

		/// <summary>The event's value of the field; null when it has none.</summary>
		static EventQuery.ValueExpression Field(EventQuery.FieldExpression field, EventReaderData data)
		{
			string text;
			float value;
			byte[] blob;
			if (!data.GetFieldValue(field.FieldName, out text, out value, out blob) || blob != null)
				return null;
			return text != null ? new EventQuery.ValueExpression(text) : new EventQuery.ValueExpression(value);
		}

		public EventAckResponse Acknowledge(EventAckRequest request)
		{
			CheckStore(request.StoreName);
			// a comment taken from the presets starts with "\ "; the text's backslashes come doubled
			string comment = request.RawComment ?? "";
			if (comment.StartsWith("\\ ", StringComparison.Ordinal))
				comment = comment.Substring(2);
			comment = comment.Replace("\\\\", "\\");
			var response = new EventAckResponse
			{
				StoreName = Name, AckStamp = request.AckStamp != 0 ? request.AckStamp : DateTime.UtcNow.Ticks, AckComment = comment,
				UserClient = request.UserClient, UserHd = request.UserHd, UserOs = request.UserOs
			};
			var items = new List<EventAckItem>();
			lock (m_events)
				foreach (EventAckItem item in request.Items)
					foreach (EventReaderData data in m_events.Where(e => e.Id == item.EventId && e.UtcTicks == item.Stamp))
					{
						data.Ack = true;
						data.AckState = 2;
						data.AckUtcTicks = response.AckStamp;
						data.AckComment = comment;
						data.UserClient = request.UserClient;
						data.UserHd = request.UserHd;
						data.UserOs = request.UserOs;
						items.Add(item);
					}
			response.Items = items.ToArray();
			return response;
		}

		public bool Annotate(EventNoteRequest request)
		{
			if (request.StoreName != Name)
				return false;
			var note = new EventReaderData
			{
				Store = Name, Id = string.IsNullOrEmpty(request.EventId) ? NoteId : request.EventId, UtcTicks = request.UtcTicks,
				Message = request.Text, Text = new HdSegmentText { Name = "Note" },
				UserClient = request.UserClient, UserHd = request.UserHd, UserOs = request.UserOs,
				TextFields = { new KeyValuePair<string, string>("Text", request.Text) }
			};
			if (request.FileData != null)
			{
				note.TextFields.Add(new KeyValuePair<string, string>("FileName", request.FileName));
				note.BlobFields.Add(new KeyValuePair<string, byte[]>("FileData", request.FileData));
			}
			lock (m_events)
				Add(note);
			return true;
		}

		public List<MultiEventQuery> GetQueries()
		{
			lock (m_events)
				return m_queries;
		}

		public int SetQueries(List<MultiEventQuery> oldQueries, List<MultiEventQuery> newQueries, bool force)
		{
			lock (m_events)
			{
				if (!force && !m_queries.SequenceEqual(oldQueries ?? new List<MultiEventQuery>()))
					return 1;
				m_queries = newQueries ?? new List<MultiEventQuery>();
				return 2;
			}
		}
	}
}
