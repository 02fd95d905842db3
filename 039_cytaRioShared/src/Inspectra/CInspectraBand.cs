using qualelia.Expressions;
using qualelia.Utility;
using cytaRio.Shared.Properties;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// Configuration of one frequency band of a spectrum profile: number, name, use flag, center and
	/// delta (half width) expressions and its band events. A band holds an alert and an alarm (or a
	/// lower and an upper) event for each monitored value, Peak and RMS; the profile's event mode
	/// decides which pair is active. Event numbers follow SpectrumTeachEventNumbers.
	/// </summary>
	[Serializable(), Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class CInspectraBand : INameAndNumber, IComparable<CInspectraBand>
	{
		private static readonly InspectraTeachMonitoringMode[] monitoringModes = { InspectraTeachMonitoringMode.PeakOrMaximum, InspectraTeachMonitoringMode.RMS };

		protected string name;
		protected int bandNumber;
		protected bool isUsed;
		protected bool forceCalculation;
		protected InspectraEventMode eventMode;
		private ExpressionInfo centerFreq;
		private ExpressionInfo deltaFreq;
		private List<CBandEvent> bandEvents;
		// Set by UseOnlyBandEvents (teach profiles): only the events of this monitored value count.
		private InspectraTeachMonitoringMode? onlyMonitoringMode;

		public CInspectraBand()
		{
			HelpConstruction();
		}

		public CInspectraBand(string bandName, int bandNumber, InspectraEventMode eventMode)
		{
			HelpConstruction();
			this.name = bandName ?? string.Empty;
			this.bandNumber = bandNumber;
			this.eventMode = eventMode;
		}

		public virtual void HelpConstruction()
		{
			name = string.Empty;
			bandNumber = 0;
			isUsed = false;
			forceCalculation = false;
			eventMode = InspectraEventMode.AlertAlarm;
			centerFreq = new ExpressionInfo(null, "0");
			deltaFreq = new ExpressionInfo(null, "0");
			onlyMonitoringMode = null;
			bandEvents = new List<CBandEvent>();
			foreach (InspectraEventMode mode in new[] { InspectraEventMode.AlertAlarm, InspectraEventMode.LowerUpper })
			{
				foreach (InspectraTeachMonitoringMode monitoringMode in monitoringModes)
				{
					foreach (bool second in new[] { false, true })
					{
						BandEventType type = mode == InspectraEventMode.AlertAlarm ? (second ? BandEventType.ALARM : BandEventType.ALERT) : (second ? BandEventType.UPP : BandEventType.LOW);
						int number = TeachEventNumbers.GetEventNumber(mode, monitoringMode, type, SpectrumTeachEventNumbers.Instance.LowerUpperEventNumberOffset);
						bandEvents.Add(new CBandEvent(number, type) { ToMonitor = monitoringMode == InspectraTeachMonitoringMode.RMS ? InspectraToMonitor.RMS : InspectraToMonitor.Peak });
					}
				}
			}
		}

		#region INameAndNumber

		public virtual string Name
		{
			get { return name; }
		}

		public virtual int Number
		{
			get { return bandNumber; }
			set { bandNumber = value; }
		}

		public virtual bool IsUsed
		{
			get { return isUsed; }
			set { isUsed = value; }
		}

		/// <summary>A band provides the center and delta placeholders; every other type returns null.</summary>
		public virtual ExpressionInfo GetExpressionInfo(SpecialPlaceholderType placeholderType)
		{
			if (placeholderType == SpecialPlaceholderType.Center) return centerFreq;
			if (placeholderType == SpecialPlaceholderType.Delta) return deltaFreq;
			return null;
		}

		#endregion

		#region properties

		public string BandName
		{
			get { return name; }
			set { name = value ?? string.Empty; }
		}

		public virtual InspectraEventMode EventMode
		{
			get { return eventMode; }
			set { eventMode = value; }
		}

		/// <summary>Calculate the band even when unused, e.g. because a formula references it.</summary>
		public bool ForceCalculation
		{
			get { return forceCalculation; }
			set { forceCalculation = value; }
		}

		public ExpressionInfo CenterExpressionInfo
		{
			get { return centerFreq; }
			set { centerFreq = value; }
		}

		public ExpressionInfo DeltaExpressionInfo
		{
			get { return deltaFreq; }
			set { deltaFreq = value; }
		}

		public string CenterExpressionString
		{
			get { return centerFreq.Expression; }
			set { centerFreq.Expression = value; }
		}

		public string DeltaExpressionString
		{
			get { return deltaFreq.Expression; }
			set { deltaFreq.Expression = value; }
		}

		/// <summary>True when a used alert (or lower) event of the active event mode exists.</summary>
		public bool SomeAlertDefined
		{
			get { return GetUsedBandEvents().Exists(e => e.Type == BandEventType.ALERT || e.Type == BandEventType.LOW); }
		}

		/// <summary>True when a used alarm (or upper) event of the active event mode exists.</summary>
		public bool SomeAlarmDefined
		{
			get { return GetUsedBandEvents().Exists(e => e.Type == BandEventType.ALARM || e.Type == BandEventType.UPP); }
		}

		public String DefinedAlarmsString
		{
			get { return GetDefinedString(false); }
		}

		public String DefinedAlertsString
		{
			get { return GetDefinedString(true); }
		}

		#endregion

		/// <summary>
		/// Turns the band into the overall band: used, covering 0 to fmax (center fmax / 2, half
		/// width fmax / 2).
		/// </summary>
		public void MakeOverallBand()
		{
			string fmax = PlaceholderDefinition.GetPlaceholderStringWithBrackets(PlaceholderDefinition.FMaxPlaceholderName);
			centerFreq.Expression = fmax + " / 2";
			deltaFreq.Expression = fmax + " / 2";
			isUsed = true;
		}

		#region band events

		/// <summary>Events of the active event mode (and monitored value, see UseOnlyBandEvents).</summary>
		public List<CBandEvent> GetBandEvents()
		{
			List<CBandEvent> result = new List<CBandEvent>();
			foreach (CBandEvent bandEvent in bandEvents)
			{
				if (IsActive(bandEvent))
				{
					result.Add(bandEvent);
				}
			}
			return result;
		}

		public List<CBandEvent> GetUsedBandEvents()
		{
			return GetBandEvents().FindAll(e => e.isUsed());
		}

		public bool HasUsedEvents()
		{
			return GetUsedBandEvents().Count > 0;
		}

		/// <summary>The active event with this number, or null.</summary>
		public CBandEvent GetBandEvent(int eventNumber)
		{
			return GetBandEvents().Find(e => e.EventNumber == eventNumber);
		}

		/// <summary>
		/// Restricts the band to the events of one monitored value (teach profiles monitor Peak or RMS
		/// only); events of the other value are switched off.
		/// </summary>
		public void UseOnlyBandEvents(InspectraTeachMonitoringMode monitoringMode)
		{
			onlyMonitoringMode = monitoringMode;
			foreach (CBandEvent bandEvent in bandEvents)
			{
				if (!IsActive(bandEvent) && SpectrumTeachEventNumbers.Instance.GetEventMode(bandEvent.EventNumber) == eventMode)
				{
					bandEvent.IsUsed = false;
				}
			}
		}

		/// <summary>Copies the settings of all events (both event modes) from another band.</summary>
		public void CopyAlertsAndAlarmsFrom(CInspectraBand other)
		{
			XmlDocument doc = new XmlDocument();
			foreach (CBandEvent source in other.bandEvents)
			{
				CBandEvent target = bandEvents.Find(e => e.EventNumber == source.EventNumber);
				if (target != null)
				{
					target.LoadFromXml(source.SaveToXml(doc));
				}
			}
		}

		private bool IsActive(CBandEvent bandEvent)
		{
			if (SpectrumTeachEventNumbers.Instance.GetEventMode(bandEvent.EventNumber) != eventMode)
			{
				return false;
			}
			return onlyMonitoringMode == null || SpectrumTeachEventNumbers.Instance.GetTeachMonitoringMode(bandEvent.EventNumber) == onlyMonitoringMode.Value;
		}

		private string GetDefinedString(bool bAlerts)
		{
			List<CBandEvent> events = GetUsedBandEvents().FindAll(e => bAlerts == (e.Type == BandEventType.ALERT || e.Type == BandEventType.LOW));
			if (events.Count == 0)
			{
				return bAlerts ? Resources.Inspectra_DefinedAlertsAre2 : Resources.Inspectra_DefinedAlarmsAre2;
			}
			string result = (bAlerts ? Resources.Inspectra_DefinedAlertsAre : Resources.Inspectra_DefinedAlarmsAre) + "\n";
			foreach (CBandEvent e in events)
			{
				result += "\t" + String.Format(Resources.Inspectra_DefinedAl1, e.Name, e.ToMonitorString, EnumUtilityShared.GetStringByEnum(e.Type), e.LimitString, e.DeadBandString, e.TimeString) + "\n";
			}
			return result;
		}

		#endregion

		#region xml handling

		public virtual XmlElement SaveToXml(XmlDocument pDoc)
		{
			XmlElement bandElement = pDoc.CreateElement("Band");

			bandElement.AddElement("BandNumber", bandNumber);
			bandElement.AddElement("BandName", name);
			bandElement.AddElement("IsUsed", isUsed);
			bandElement.AddElement("CenterFreq", centerFreq.Expression);
			bandElement.AddElement("DeltaFreq", deltaFreq.Expression);

			XmlElement eventList = pDoc.CreateElement("Events");
			foreach (CBandEvent bandEvent in bandEvents)
			{
				eventList.AppendChild(bandEvent.SaveToXml(pDoc));
			}
			bandElement.AppendChild(eventList);

			return bandElement;
		}

		/// <summary>
		/// Loads into the existing expressions and events; an event missing from the XML keeps its
		/// settings, an unknown event number is ignored.
		/// </summary>
		public virtual void LoadFromXml(XmlNode bandNode)
		{
			bandNumber = bandNode.LoadElementInt("BandNumber");
			name = bandNode.LoadElementString("BandName", string.Empty);
			isUsed = bandNode.LoadElementBool("IsUsed");
			centerFreq.Expression = bandNode.LoadElementString("CenterFreq", "0");
			deltaFreq.Expression = bandNode.LoadElementString("DeltaFreq", "0");

			foreach (XmlNode nodeX in bandNode.ChildNodes)
			{
				if (!nodeX.Name.Equals("Events"))
				{
					continue;
				}
				foreach (XmlNode node in nodeX.ChildNodes)
				{
					if (!node.Name.Equals("BandEvent"))
					{
						continue;
					}
					CBandEvent loaded = new CBandEvent();
					loaded.LoadFromXml(node);
					int index = bandEvents.FindIndex(e => e.EventNumber == loaded.EventNumber);
					if (index >= 0)
					{
						bandEvents[index] = loaded;
					}
				}
			}
		}

		/// <summary>A deep copy made through SaveToXml/LoadFromXml.</summary>
		public virtual CInspectraBand Clone()
		{
			CInspectraBand copy = new CInspectraBand();
			copy.eventMode = eventMode;
			copy.LoadFromXml(SaveToXml(new XmlDocument()));
			copy.onlyMonitoringMode = onlyMonitoringMode;
			copy.forceCalculation = forceCalculation;
			return copy;
		}

		#endregion

		#region placeholders

		/// <summary>
		/// Placeholders of center, delta and the events' limit, time and dead band, each once, in
		/// order of first occurrence. With onlyUsed, unused events are skipped.
		/// </summary>
		public List<string> GetPresentPlaceholderStrings(CExpressionCompilerBase expressionCompiler, bool onlyUsed)
		{
			List<string> result = new List<string>();
			List<ExpressionInfo> infos = new List<ExpressionInfo> { centerFreq, deltaFreq };
			foreach (CBandEvent bandEvent in onlyUsed ? GetUsedBandEvents() : GetBandEvents())
			{
				bandEvent.GetAllExpressionInfos(infos);
			}
			foreach (ExpressionInfo info in infos)
			{
				try
				{
					expressionCompiler.CompileExpression(info, false, true);
					if (info.Errorpos < 0 && info.CompiledExpression != null)
					{
						HashSet<string> placeholders = new HashSet<string>();
						info.CompiledExpression.GetPlaceholders(placeholders);
						foreach (string s in placeholders)
						{
							if (!result.Contains(s)) result.Add(s);
						}
					}
				}
				catch (Exception)
				{ }
			}
			return result;
		}

		public void PerformPlaceholderNameChanges(Dictionary<string, string> nameChanges)
		{
			centerFreq.Expression = ExpressionPlaceholderNameChanger.ChangePlaceholderNames(centerFreq.Expression, nameChanges);
			deltaFreq.Expression = ExpressionPlaceholderNameChanger.ChangePlaceholderNames(deltaFreq.Expression, nameChanges);
		}

		public bool PlaceholderNameChangesRequired(Dictionary<string, string> nameChanges)
		{
			return ExpressionPlaceholderNameChanger.PlaceholderNameChangedRequired(centerFreq.Expression, nameChanges) ||
				ExpressionPlaceholderNameChanger.PlaceholderNameChangedRequired(deltaFreq.Expression, nameChanges);
		}

		public void Compile(CExpressionCompilerBase compiler)
		{
			compiler.CompileExpression(centerFreq, false, true);
			compiler.CompileExpression(deltaFreq, false, true);
			foreach (CBandEvent bandEvent in GetUsedBandEvents())
			{
				List<ExpressionInfo> infos = new List<ExpressionInfo>();
				bandEvent.GetAllExpressionInfos(infos);
				foreach (ExpressionInfo info in infos)
				{
					compiler.CompileExpression(info, false, true);
				}
			}
		}

		/// <summary>Appends center, delta and then limit, time and dead band of each active event.</summary>
		public void GetAllExpressionInfos(List<ExpressionInfo> expressionInfos)
		{
			expressionInfos.Add(centerFreq);
			expressionInfos.Add(deltaFreq);
			foreach (CBandEvent bandEvent in GetBandEvents())
			{
				bandEvent.GetAllExpressionInfos(expressionInfos);
			}
		}

		#endregion

		/// <summary>Orders ascending by band number only.</summary>
		public virtual int CompareTo(CInspectraBand obj)
		{
			return bandNumber.CompareTo(obj.Number);
		}

		public override string ToString()
		{
			if (String.IsNullOrEmpty(name))
			{
				return Resources.Band + " " + bandNumber.ToString();
			}
			return name;
		}
	}

	/// <summary>
	/// One event of a band or combination: its number, type (alert/alarm or lower/upper), the value
	/// it monitors and the limit, time and dead band expressions. Stored as a "BandEvent" element.
	/// </summary>
	[Serializable(), Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class CBandEvent
	{
		private int eventNumber;
		private string name;
		private BandEventType type;
		private InspectraToMonitor toMonitor;
		private bool used;
		private ExpressionInfo limit;
		private ExpressionInfo time;
		private ExpressionInfo deadBand;

		public CBandEvent()
		{
			name = string.Empty;
			limit = new ExpressionInfo(null, "0");
			time = new ExpressionInfo(null, "0");
			deadBand = new ExpressionInfo(null, "0");
		}

		public CBandEvent(int eventNumber, BandEventType type) : this()
		{
			this.eventNumber = eventNumber;
			this.type = type;
		}

		public int EventNumber
		{
			get { return eventNumber; }
			set { eventNumber = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value ?? string.Empty; }
		}

		public BandEventType Type
		{
			get { return type; }
			set { type = value; }
		}

		public InspectraToMonitor ToMonitor
		{
			get { return toMonitor; }
			set { toMonitor = value; }
		}

		public string ToMonitorString
		{
			get { return EnumUtilityShared.GetStringByEnum(toMonitor); }
		}

		public bool IsUsed
		{
			get { return used; }
			set { used = value; }
		}

		public bool isUsed()
		{
			return used;
		}

		public ExpressionInfo LimitExpressionInfo
		{
			get { return limit; }
		}

		public ExpressionInfo TimeExpressionInfo
		{
			get { return time; }
		}

		public ExpressionInfo DeadBandExpressionInfo
		{
			get { return deadBand; }
		}

		public string LimitExpressionInfoString
		{
			get { return limit.Expression; }
			set { limit.Expression = value; }
		}

		public string TimeExpressionInfoString
		{
			get { return time.Expression; }
			set { time.Expression = value; }
		}

		public string DeadBandExpressionInfoString
		{
			get { return deadBand.Expression; }
			set { deadBand.Expression = value; }
		}

		public string LimitString
		{
			get { return limit.Expression; }
		}

		public string TimeString
		{
			get { return time.Expression; }
		}

		public string DeadBandString
		{
			get { return deadBand.Expression; }
		}

		public void GetAllExpressionInfos(List<ExpressionInfo> expressionInfos)
		{
			expressionInfos.Add(limit);
			expressionInfos.Add(time);
			expressionInfos.Add(deadBand);
		}

		public XmlElement SaveToXml(XmlDocument pDoc)
		{
			XmlElement element = pDoc.CreateElement("BandEvent");
			element.AddElement("EventNumber", eventNumber);
			element.AddElement("EventName", name);
			element.AddElement("EventType", (int)type);
			element.AddElement("ToMonitor", (int)toMonitor);
			element.AddElement("IsUsed", used);
			element.AddElement("Limit", limit.Expression);
			element.AddElement("Time", time.Expression);
			element.AddElement("DeadBand", deadBand.Expression);
			return element;
		}

		public void LoadFromXml(XmlNode node)
		{
			eventNumber = node.LoadElementInt("EventNumber");
			name = node.LoadElementString("EventName", string.Empty);
			type = (BandEventType)node.LoadElementInt("EventType", 0);
			toMonitor = (InspectraToMonitor)node.LoadElementInt("ToMonitor", 0);
			used = node.LoadElementBool("IsUsed");
			limit.Expression = node.LoadElementString("Limit", "0");
			time.Expression = node.LoadElementString("Time", "0");
			deadBand.Expression = node.LoadElementString("DeadBand", "0");
		}

		/// <summary>Equal settings (expressions compared as text).</summary>
		public override bool Equals(object obj)
		{
			CBandEvent other = obj as CBandEvent;
			if (other == null) return false;
			return eventNumber == other.eventNumber && name == other.name && type == other.type &&
				toMonitor == other.toMonitor && used == other.used && limit.Expression == other.limit.Expression &&
				time.Expression == other.time.Expression && deadBand.Expression == other.deadBand.Expression;
		}

		public override int GetHashCode()
		{
			return eventNumber;
		}
	}
}
