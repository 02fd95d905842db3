/*
 * Models one numbered combination: a formula plus one alert and one alarm band event that watch
 * its value. Both constructors run HelpConstruction, which sets the formula to "0" and creates the
 * two events, so saving, comparing and placeholder scanning find them set. SaveToXml and
 * LoadFromXml define the stored form, and Clone copies by a round trip through them. The
 * placeholder methods compile the formula and the events' limit, time and dead-band expressions to
 * gather referenced names, while Compile compiles only the formula under the CCombinationFunctions
 * whitelist.
 */
using qualelia;
using qualelia.Expressions;
using qualelia.Utility;
using cytaRio.Shared.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
  [Serializable(), Obfuscation(Exclude = true, ApplyToMembers = true)]
  public class CInspectraCombination : INameAndNumber, IComparable<CInspectraCombination>
  {
    private string name;
    private string unit;
    private int combinationNumber;
    private bool isUsed;
    /// <summary>
    /// Alert event, created with event number 0; LoadFromXml replaces it with any loaded BandEvent
    /// whose Type is not ALARM.
    /// </summary>
    private CBandEvent alertBandEvent;
    private CBandEvent alarmBandEvent;

		/// <summary>
		/// The formula; ExpressionString reads and writes this same object's Expression, so
		/// replacing it through the ExpressionInfo setter changes what ExpressionString edits.
		/// </summary>
		private ExpressionInfo expressionInfo;

    public CInspectraCombination(string combinationName, int combinationNumber)
    {
      HelpConstruction();
      this.name = combinationName;
      this.combinationNumber = combinationNumber;
    }
    public CInspectraCombination()
    {
      HelpConstruction();
    }

    #region properties

    #region INameAndNumber Member

    public virtual string Name
    {
      get
      {
        return name;
      }
    }

    public virtual int Number
    {
      get
      {
        return combinationNumber;
      }
    }

    public virtual ExpressionInfo GetExpressionInfo(SpecialPlaceholderType placeholderType)
    {
      return null;
    }

    #endregion

    /// <summary>
    /// The band events are created only while null, so calling this again resets name, unit, number
    /// and formula but keeps the existing alert and alarm events and the used flag.
    /// </summary>
    public virtual void HelpConstruction()
    {
      name = string.Empty;
      unit = string.Empty;
      this.combinationNumber = 0;
      this.expressionInfo = new ExpressionInfo(null, "0");
      AddDefaultAlarm();
      AddDefaultAlert();
    }

    #region properties load save

    public string Unit
    {
      get { return unit; }
      set { unit = value; }
    }

    public string CombinationName
    {
      get
      {
        return name;
      }
      set
      {
        if (!name.Equals(value))
        {
          name = value;
        }
      }
    }

    public int CombinationNumber
    {
      get
      {
        return combinationNumber;
      }
      set
      {
        combinationNumber = value;
      }
    }

    public virtual bool IsUsed
    {
      get
      {
        return isUsed;
      }
      set
      {
        isUsed = value;
      }
    }

		public ExpressionInfo ExpressionInfo
		{
			get
			{
				return expressionInfo;
			}
			set
			{
				expressionInfo = value;
			}
		}

		public string ExpressionString
		{
			get
			{
				return expressionInfo.Expression;
			}
			set
			{
				expressionInfo.Expression = value;
			}
		}

    #endregion

    #endregion

    #region XML-Handling

    /// <summary>
    /// Events are written alert first, then alarm, inside an Events element; LoadFromXml reads back
    /// the same element names.
    /// </summary>
    public virtual XmlElement SaveToXml(XmlDocument pDoc)
    {
      XmlElement combinationElement = pDoc.CreateElement("Combination");
      combinationElement.AddElement("CombinationNumber", combinationNumber);
      combinationElement.AddElement("CombinationName", name);
      combinationElement.AddElement("IsUsed", isUsed);
			combinationElement.AddElement("Expression", expressionInfo.Expression);
      combinationElement.AddElement("Unit", unit);

      XmlElement event_list = pDoc.CreateElement("Events");
      event_list.AppendChild(alertBandEvent.SaveToXml(pDoc));
      event_list.AppendChild(alarmBandEvent.SaveToXml(pDoc));
      combinationElement.AppendChild(event_list);

      return combinationElement;
    }

    /// <summary>
    /// The formula defaults to "0" and the unit to empty when absent. Each BandEvent under Events
    /// replaces the alarm event if its Type is ALARM and the alert event otherwise, so with two
    /// ALERT entries the later one wins; without an Events element the current events are kept.
    /// </summary>
    public virtual void LoadFromXml(XmlNode combinationNode)
    {
      combinationNumber = combinationNode.LoadElementInt("CombinationNumber");
      name = combinationNode.LoadElementString("CombinationName");
      isUsed = combinationNode.LoadElementBool("IsUsed");
			// Assigns into the existing ExpressionInfo, so references handed out earlier still see
			// the loaded text.
			expressionInfo.Expression = combinationNode.LoadElementString("Expression", "0");
      unit = combinationNode.LoadElementString("Unit", string.Empty);

      foreach (XmlNode nodeX in combinationNode.ChildNodes)
      {
        if (nodeX.Name.Equals("Events"))
        {
          foreach (XmlNode node in nodeX.ChildNodes)
          {
            if (node.Name.Equals("BandEvent"))
            {
              CBandEvent bandEvent = new CBandEvent();
              bandEvent.LoadFromXml(node);
              if (bandEvent.Type == BandEventType.ALARM)
              {
                alarmBandEvent = bandEvent;
              }
              else
              {
                alertBandEvent = bandEvent;
              }
            }
          }
        }
      }
    }

    #endregion

    #region IComparable compare

    /// <summary>
    /// Ascending by number only: number 2 against number 5 returns -1, and equal numbers give 0
    /// whatever the names or formulas.
    /// </summary>
    public virtual int CompareTo(CInspectraCombination obj)
    {
      if (obj.CombinationNumber > CombinationNumber)
      {
        return -1;
      }
      else if (obj.CombinationNumber < CombinationNumber)
      {
        return 1;
      }
      return 0;
    }

    #endregion

    /// <summary>
    /// Vergleicht das associierte Objekt mit diesem. 
    /// Die entsprechende Override-Methode von Object kann nicht verwendet werden, da Hashtables
    /// nicht anhand der Objekt-Inhalte unterscheiden sondern anhand der Objektreferenz
    /// </summary>
    /// <param name="obj">mit diesem Objekt vergleichen</param>
    public bool EqualsNotOverride(object obj)
    {
      // After the scalar fields, only used band events are compared, pairwise in alert-then-alarm
      // order, so differences on an unused event do not make the result false.
      if (obj == null) return false;
      CInspectraCombination co = obj as CInspectraCombination;
      if (co == null) return false;

      if (co.CombinationNumber != combinationNumber) return false;
			if (!expressionInfo.Expression.Equals(co.ExpressionInfo.Expression)) return false;
      if (isUsed != co.IsUsed) return false;
      if (name != co.CombinationName) return false;
      if (unit != co.Unit) return false;

      List<CBandEvent> usedBandEvents = co.GetUsedBandEvents();
      if (usedBandEvents.Count != GetUsedBandEvents().Count)
      {
        return false;
      }
      for (int n = 0; n < usedBandEvents.Count; n++)
      {
        if (!usedBandEvents[n].Equals(GetUsedBandEvents()[n]))
        {
          return false;
        }
      }
			return true;
    }

    #region placeholders

    /// <summary>
    /// Names are gathered from the formula first, then per event from its limit, time and dead-band
    /// expressions, without duplicates and in first-seen order; onlyUsed limits the events to those
    /// reporting isUsed().
    /// </summary>
    public List<string> GetPresentPlaceholderStrings(CExpressionCompilerBase expressionCompiler, bool onlyUsed)
    {
      List<string> result = new List<string>();
			GetPresentPlaceholderStrings(expressionCompiler, expressionInfo, result);

			List<CBandEvent> bandEvents;
			if (onlyUsed)
			{
				bandEvents = GetUsedBandEvents();
			}
			else
			{
				bandEvents = GetBandEvents();
			}

			foreach (CBandEvent bandEvent in bandEvents)
			{
				GetPresentPlaceholderStrings(expressionCompiler, bandEvent.LimitExpressionInfo, result);
		    GetPresentPlaceholderStrings(expressionCompiler, bandEvent.TimeExpressionInfo, result);
				GetPresentPlaceholderStrings(expressionCompiler, bandEvent.DeadBandExpressionInfo, result);
			}

			return result;
    }

    public void PerformPlaceholderNameChanges(Dictionary<string, string> nameChanges)
    {
			expressionInfo.Expression = ExpressionPlaceholderNameChanger.ChangePlaceholderNames(expressionInfo.Expression, nameChanges);
    }

    public bool PlaceholderNameChangesRequired(Dictionary<string, string> nameChanges)
    {
			if (ExpressionPlaceholderNameChanger.PlaceholderNameChangedRequired(expressionInfo.Expression, nameChanges)) return true;
			return false;
    }

		public void Compile(CExpressionCompilerBase compiler)
		{
			// The whitelist is set only around this compilation and cleared after it, so later
			// compilations with the same compiler run without it.
			compiler.FilterFunctions = CCombinationFunctions.Instance;
			compiler.CompileExpression(expressionInfo, false, true);
			compiler.FilterFunctions = null;
		}

		/// <summary>
		/// Adds to the given list without clearing it: the formula, then whatever the alert event
		/// adds, then whatever the alarm event adds.
		/// </summary>
		public void GetAllExpressionInfos(List<ExpressionInfo> expressionInfos)
		{
			expressionInfos.Add(expressionInfo);
			alertBandEvent.GetAllExpressionInfos(expressionInfos);
			alarmBandEvent.GetAllExpressionInfos(expressionInfos);
		}

    #endregion

    #region Event

    /// <summary>
    /// A null or empty name falls back to the localized combination label and the number, e.g.
    /// number 3 gives that label followed by " 3".
    /// </summary>
    public override string ToString()
    {
      if (String.IsNullOrEmpty(name))
      {
          return Resources.Inspectra_Combination + " " + CombinationNumber.ToString();
      }
      else
      {
        return CombinationName;
      }
    }

    /// <summary>
    /// erstellt eine neue Instanz von CInspectraCombination und kopiert alle einstellungen in die Neue Instanz.
    /// </summary>
    /// <returns>Rückgabe der neuen Instanz.</returns>
    public virtual CInspectraCombination Clone()
    {
      // Only what SaveToXml writes and LoadFromXml reads reaches the copy; the copy keeps the
      // ExpressionInfo object its own construction created.
      CInspectraCombination newCombination = new CInspectraCombination();
      XmlDocument doc = new XmlDocument();
      XmlNode newCombinationNode = SaveToXml(doc);
      newCombination.LoadFromXml(newCombinationNode);
      return newCombination;
    }

    #endregion

    #region defined informations

    public String DefinedAlarmsString
    {
      // With the alarm event used, the text is the header, a newline and one tab-indented line
      // built from the event's name, monitored item, limit, dead band and time; otherwise a
      // different resource text replaces the header entirely.
      get
      {
        // Ausgabestring
        String result = Resources.Inspectra_DefinedAlarmsAre + "\n";
        // baue aus Factors sting wild card die neuen wörter zusammen
        if (alarmBandEvent.isUsed())
        {
            result += "\t" + String.Format(Resources.Inspectra_DefinedAl1, alarmBandEvent.Name, alarmBandEvent.ToMonitorString, Resources.Inspectra_Alarm, alarmBandEvent.LimitString, alarmBandEvent.DeadBandString, alarmBandEvent.TimeString);
        }
        else
        {
            result = Resources.Inspectra_DefinedAlarmsAre2;
        }

        return result;
      }
    }

    public String DefinedAlertsString
    {
      // Same layout as DefinedAlarmsString, built from the alert event with the alert label.
      get
      {
        // Ausgabestring
        String result = Resources.Inspectra_DefinedAlertsAre + "\n";
        // baue aus Factors sting wild card die neuen wörter zusammen
        if (alertBandEvent.isUsed())
        {
            result += "\t" + String.Format(Resources.Inspectra_DefinedAl1, alertBandEvent.Name, alertBandEvent.ToMonitorString, Resources.Inspectra_Alert, alertBandEvent.LimitString, alertBandEvent.DeadBandString, alertBandEvent.TimeString);
        }
        else
        {
            result = Resources.Inspectra_DefinedAlertsAre2;
        }
        return result;
      }
    }
    #endregion

    #region BandEvenst

    public CBandEvent AlertBandEvent
    {
      get
      {
        return alertBandEvent;
      }
    }

    public CBandEvent AlarmBandEvent
    {
      get
      {
        return alarmBandEvent;
      }
    }

    public virtual void AddDefaultAlert()
    {
      if (alertBandEvent == null)
      {
        alertBandEvent = new CBandEvent(0, BandEventType.ALERT) { ToMonitor = InspectraToMonitor.Combination };
      }
    }

    public virtual void AddDefaultAlarm()
    {
      if (alarmBandEvent == null)
      {
        alarmBandEvent = new CBandEvent(1, BandEventType.ALARM) { ToMonitor = InspectraToMonitor.Combination };
      }
    }

    public CBandEvent GetBandEvent(int eventNumber)
    {
      // Matches the numbers given in AddDefaultAlert (0) and AddDefaultAlarm (1); any other number
      // yields null.
      if (eventNumber == 0) return alertBandEvent;
      if (eventNumber == 1) return alarmBandEvent;

      return null;
    }

    public CBandEvent GetBandEvent(InspectraToMonitor toMonitor, BandEventType eventType)
    {
			// Only the Combination target is held here; for it, any type other than ALERT yields
			// the alarm event.
			if (toMonitor != InspectraToMonitor.Combination) return null;

      if (eventType == BandEventType.ALERT) return alertBandEvent;
      return alarmBandEvent;
    }

    /// <summary>
    /// Alert precedes alarm when both are used, which the pairwise check in EqualsNotOverride
    /// relies on.
    /// </summary>
    public List<CBandEvent> GetUsedBandEvents()
    {
      List<CBandEvent> result = new List<CBandEvent>();

      if (alertBandEvent.isUsed())
      {
        result.Add(alertBandEvent);
      }

      if (alarmBandEvent.isUsed())
      {
        result.Add(alarmBandEvent);
      }

      return result;
    }

    #endregion

    #region helper

    public List<CBandEvent> GetBandEvents()
    {
			return new List<CBandEvent>() { alertBandEvent, alarmBandEvent };
    }

    /// <summary>
    /// Compiles with whatever FilterFunctions the compiler holds at the time. A non-negative
    /// Errorpos or a null compiled tree skips merging, and any exception is swallowed so one bad
    /// expression does not stop the scan of the rest.
    /// </summary>
    private void GetPresentPlaceholderStrings(CExpressionCompilerBase expressionCompiler, ExpressionInfo expressionInfo, List<string> result)
    {
      try
      {
        expressionCompiler.CompileExpression(expressionInfo, false, true);
        if (expressionInfo.Errorpos < 0 && expressionInfo.CompiledExpression != null)
        {
          foreach (string placeholderString in GetPresentPlaceholderStrings(expressionInfo.CompiledExpression))
          {
            if (!result.Contains(placeholderString))
            {
              result.Add(placeholderString);
            }
          }
        }
      }
      catch (Exception)
      { }
    }

    /// <summary>
    /// Lets the compiled tree fill a set of names and returns them as a list in the set's
    /// enumeration order.
    /// </summary>
    private List<string> GetPresentPlaceholderStrings(IExpressionItem item)
    {
      List<string> result = new List<string>();
      HashSet<string> placeholders = new HashSet<string>();
      item.GetPlaceholders(placeholders);

      foreach (string s in placeholders)
      {
        if (!result.Contains(s))
        {
          result.Add(s);
        }
      }

      return result;
    }

    #endregion

  }
}
