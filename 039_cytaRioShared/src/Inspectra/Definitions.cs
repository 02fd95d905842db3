/*
 * Defines serializable definition records for events, markers, combinations and computations, a
 * Computation that wraps one expression, and a profile that keeps analog and digital computations
 * in two ordered lists. The records compare field by field through EqualsNotOverride and copy
 * themselves through Clone, and nested values are cloned too. The profile gets compilers from an
 * IConfig, points them at itself and shares one static InputFilter and two static size limits with
 * every other profile. Insert, remove and switch keep each computation's Number equal to its list
 * position, which GetComputation and the reuse loader depend on. Placeholder pruning, adding,
 * renumbering and XML save/load all walk both lists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia;
using qualelia.Utility;
using System.Diagnostics;
using qualelia.Logging;

namespace cytaRio.Shared.Inspectra
{
	#region event/marker/combi/sensor definitions as structs

	/// <summary>
	/// Holds one event of a combination, with three values that may each be null.
	/// </summary>
	[Serializable]
	public class EventDefinition
	{
		public int EventNumber;
		public string EventName;
		public BandEventType EventType;
		public InspectraToMonitor ToMonitor;
		public StaticOrStringValue Time;
		public StaticOrStringValue Limit;
		public StaticOrStringValue DeadBand;

		/// <summary>
		/// other must not be null because its fields are read directly; the three values are
		/// compared first and the scalar fields last.
		/// </summary>
		public bool EqualsNotOverride(EventDefinition other)
		{
			// Two nulls count as equal, one null against a value is unequal, and two values are
			// compared with their own Equals.
			if ((Time == null && other.Time != null) || (other.Time == null && Time != null) ||
				(Time != null && other.Time != null && !Time.Equals(other.Time)))
			{
				return false;
			}
			if ((Limit == null && other.Limit != null) || (other.Limit == null && Limit != null) ||
				(Limit != null && other.Limit != null && !Limit.Equals(other.Limit)))
			{
				return false;
			}
			if ((DeadBand == null && other.DeadBand != null) || (other.DeadBand == null && DeadBand != null) ||
				(DeadBand != null && other.DeadBand != null && !DeadBand.Equals(other.DeadBand)))
			{
				return false;
			}

			return (EventNumber == other.EventNumber && EventName == other.EventName &&
				EventType == other.EventType && ToMonitor == other.ToMonitor);
		}

		/// <summary>
		/// Each non-null value gets its own Clone, so changing a copy's Time, Limit or DeadBand
		/// leaves the source alone.
		/// </summary>
		public EventDefinition Clone()
		{
			EventDefinition result = new EventDefinition();
			result.EventNumber = EventNumber;
			result.EventName = EventName;
			result.EventType = EventType;
			result.ToMonitor = ToMonitor;
			result.Time = (Time == null) ? null : Time.Clone();
			result.Limit = (Limit == null) ? null : Limit.Clone();
			result.DeadBand = (DeadBand == null) ? null : DeadBand.Clone();
			return result;
		}
	}

	[Serializable]
	public class MarkerDefinition
	{
		public int MarkerNumber;
		public string MarkerName;
		public StaticOrStringValue CenterFreq;

		/// <summary>
		/// Number and name must match, then CenterFreq is compared with the same null rule
		/// EventDefinition uses.
		/// </summary>
		public bool EqualsNotOverride(MarkerDefinition other)
		{
			if (!(MarkerNumber == other.MarkerNumber && MarkerName == other.MarkerName))
			{
				return false;
			}
			if ((CenterFreq == null && other.CenterFreq != null) || (other.CenterFreq == null && CenterFreq != null) ||
				(CenterFreq != null && other.CenterFreq != null && !CenterFreq.Equals(other.CenterFreq)))
			{
				return false;
			}
			return true;
		}

		public MarkerDefinition Clone()
		{
			return new MarkerDefinition() { MarkerNumber = this.MarkerNumber, MarkerName = this.MarkerName, CenterFreq = (this.CenterFreq == null) ? null : this.CenterFreq.Clone() };
		}
	}

	[Serializable]
	public class CombinationDefinition
	{
		public int CombinationNumber;
		public string CombinationName;
		public List<EventDefinition> Events;

		/// <summary>
		/// Linear search that returns the first event with that number, or null when Events is null
		/// or has no match.
		/// </summary>
		public EventDefinition GetEventDefinition(int eventNumber)
		{
			if (Events == null)
			{
				return null;
			}
			foreach (EventDefinition evd in Events)
			{
				if (evd.EventNumber == eventNumber) { return evd; }
			}
			return null;
		}

		/// <summary>
		/// Both Events lists must be non-null, and events are compared pairwise by index, so the
		/// same events in a different order are unequal.
		/// </summary>
		public bool EqualsNotOverride(CombinationDefinition other)
		{
			if (!(CombinationNumber == other.CombinationNumber && CombinationName == other.CombinationName))
			{
				return false;
			}
			if (Events.Count != other.Events.Count)
			{
				return false;
			}
			for (int i = 0; i < Events.Count; i++)
			{
				if (!Events[i].EqualsNotOverride(other.Events[i]))
				{
					return false;
				}
			}
			return true;
		}

		public CombinationDefinition Clone()
		{
			CombinationDefinition result = new CombinationDefinition();
			result.CombinationNumber = CombinationNumber;
			result.CombinationName = CombinationName;

			result.Events = new List<EventDefinition>();
			// Events must be non-null here; the copy gets a new list with each event cloned.
			for (int i = 0; i < Events.Count; i++)
			{
				result.Events.Add(Events[i].Clone());
			}
			return result;
		}
	}

	[Serializable]
	public class ComputationDefinition
	{
		public int ComputationNumber;
		public string ComputationName;
		public StaticOrStringValue Value;
		public bool Analog;

		/// <summary>
		/// Value is compared last: when Value is null the result is whether other.Value is also
		/// null, otherwise Value.Equals(other.Value) decides, so null against null passes and null
		/// against a value fails.
		/// </summary>
		public bool EqualsNotOverride(ComputationDefinition other)
		{
			if (ComputationNumber != other.ComputationNumber)
			{
				return false;
			}
			if (ComputationName != other.ComputationName)
			{
				return false;
			}
			if (Analog != other.Analog)
			{
				return false;
			}
			else if (!(Value?.Equals(other.Value) ?? other.Value == null))
			{
				return false;
			}
			return true;
		}

		public ComputationDefinition Clone()
		{
			// The null-conditional leaves Value null in the copy when the source has none.
			return new ComputationDefinition() { ComputationNumber = ComputationNumber, ComputationName = ComputationName, Analog = Analog, Value = Value?.Clone() };
		}
	}

	#endregion

	public class CLoadedInspectraProfile
	{
		public int ProfileIndex;
		public ProfileBase Profile;
		public string ProfileToCopyFrom;

		public CLoadedInspectraProfile()
		{
			// Starts at -1 until a caller assigns an index.
			ProfileIndex = -1;
		}
	}

	public class Computation : qualelia.INameAndNumber
	{
		public ExpressionInfo ExpressionInfo { get; set; }
		public bool Analog { get; set; }
		public string Unit { get; set; }
		public bool IntermediateResult { get; set; }

		/// <summary>
		/// A new computation is analog, numbered -1, with an empty name, unit and expression, until
		/// a caller or LoadFromXml fills it in.
		/// </summary>
		public Computation()
			: base()
		{
			ExpressionInfo = new ExpressionInfo(null, String.Empty);
			Analog = true;
			Number = -1;
			Name = String.Empty;
			Unit = String.Empty;
			IntermediateResult = false;
		}

		/// <returns>a list of placeholders strings, including the name prefixes</returns>
		public List<string> GetPresentPlaceholderStrings(CExpressionCompilerBase expressionCompiler)
		{
			var result = new List<string>();
			GetPresentPlaceholderStrings(expressionCompiler, ExpressionInfo, result);
			return result;
		}


		/// <summary>
		/// Compiles the expression and adds any placeholder strings that are not already in result.
		/// Every exception is caught and ignored, so a failed compile adds nothing and does not
		/// reach the caller.
		/// </summary>
		private void GetPresentPlaceholderStrings(CExpressionCompilerBase expressionCompiler, ExpressionInfo expressionInfo, List<string> result)
		{
			try
			{
				expressionCompiler.CompileExpression(expressionInfo, false, true);
				// Placeholders are read only when compilation gave no error position and produced
				// a compiled tree.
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
			{
			}
		}

		/// <summary>
		/// The compiled tree fills a HashSet, so each string appears once, and its order follows
		/// the set's enumeration.
		/// </summary>
		private List<string> GetPresentPlaceholderStrings(qualelia.Expressions.IExpressionItem item)
		{
			var result = new List<string>();
			var activePlaceholderStrings = new HashSet<string>();
			item.GetPlaceholders(activePlaceholderStrings);
			foreach (var s in activePlaceholderStrings)
			{
				if (!result.Contains(s))
				{
					result.Add(s);
				}
			}
			return result;
		}

		/// <summary>
		/// The combination filter functions are set only for this one compile. The second argument
		/// is true for digital computations, and FilterFunctions is cleared afterwards so later
		/// compiles on the same compiler run without them.
		/// </summary>
		public void Compile(CExpressionCompilerBase compiler)
		{
			//special filter functions for computations
			compiler.FilterFunctions = CCombinationFunctions.Instance;
			compiler.CompileExpression(this.ExpressionInfo, !this.Analog, true);
			compiler.FilterFunctions = null;
		}

		public void PerformPlaceholderNameChanges(Dictionary<string, string> nameChanges)
		{
			this.ExpressionInfo.Expression = ExpressionPlaceholderNameChanger.ChangePlaceholderNames(this.ExpressionInfo.Expression, nameChanges);
		}

		public bool PlaceholderNameChangesRequired(System.Collections.Generic.Dictionary<string, string> nameChanges)
		{
			if (ExpressionPlaceholderNameChanger.PlaceholderNameChangedRequired(this.ExpressionInfo.Expression, nameChanges))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Analog is not written; the caller puts the element under the analog or digital
		/// container, and LoadFromXml gets the flag back from that container.
		/// </summary>
		public virtual XmlElement SaveToXml(XmlDocument pDoc)
		{
			XmlElement xeThis = pDoc.CreateElement("Computation");
			xeThis.AddElement("Number", this.Number);
			xeThis.AddElement("Name", this.Name);
			xeThis.AddElement("Expression", this.ExpressionInfo.Expression);
			xeThis.AddElement("Unit", Unit);
			xeThis.AddElement("IntermediateResult", IntermediateResult);

			return xeThis;
		}

		/// <summary>
		/// A missing Expression loads as "0", a missing Unit as empty and a missing
		/// IntermediateResult as false.
		/// </summary>
		public virtual void LoadFromXml(XmlNode computationNode, bool bAnalog)
		{
			Analog = bAnalog;
			Number = computationNode.LoadElementInt("Number");
			Name = computationNode.LoadElementString("Name");
			ExpressionInfo.Expression = computationNode.LoadElementString("Expression", "0");
			Unit = computationNode.LoadElementString("Unit", string.Empty);
			IntermediateResult = computationNode.LoadElementBool("IntermediateResult", false);
		}



		#region INameAndNumber Members

		public int Number { get; set; }

		public string Name { get; set; }

		/// <summary>
		/// Always reports the computation as used.
		/// </summary>
		public bool IsUsed { get { return true; } }

		/// <summary>
		/// Returns the expression only when the requested signal type matches this computation's
		/// kind; an analog request on a digital computation, or the reverse, gives null.
		/// </summary>
		public ExpressionInfo GetExpressionInfo(SpecialPlaceholderType placeholderType)
		{
			if (placeholderType == SpecialPlaceholderType.AnalogSignal && Analog) { return this.ExpressionInfo; }
			if (placeholderType == SpecialPlaceholderType.DigitalSignal && !Analog) { return this.ExpressionInfo; }
			else return null;
		}

		#endregion
	}


	public class InspectraComputationProfile : InspectraProfileBase
	{
		/// <summary>
		/// Static, so both limits and InputFilter are shared by every instance of this profile
		/// type.
		/// </summary>
		public static int GlobalMaxNumberOfAnalog;    //same for all profiles -> static member
		public static int GlobalMaxNumberOfDigital;    //same for all profiles -> static member

		public static int GetMaxNumber(bool bAnalog)
		{
			if (bAnalog)
			{
				return GlobalMaxNumberOfAnalog;
			}
			else
			{
				return GlobalMaxNumberOfDigital;
			}
		}

		/// <summary>
		/// Both lists are capped at 512 entries, which InsertComputation enforces. The shared
		/// filter allows placeholders and result placeholders but not signals.
		/// </summary>
		static InspectraComputationProfile()
		{
			GlobalMaxNumberOfAnalog = 512;
			GlobalMaxNumberOfDigital = 512;

			ExpressionInputFilter globalSensorInputFilter = new ExpressionInputFilter();
			globalSensorInputFilter.ResultPlaceholdersSupported = true;
			globalSensorInputFilter.PlaceholdersSupported = true;
			globalSensorInputFilter.SignalsSupported = false;
			InputFilter = globalSensorInputFilter;
		}

		protected readonly List<Computation> analogComputations = new List<Computation>();
		protected readonly List<Computation> digitalComputations = new List<Computation>();

		public InspectraComputationProfile()
			: base(ProfileBaseType.Computation)
		{
		}


		/// <summary>
		/// The getter always reports the input signal's unit, and the setter discards whatever is
		/// assigned.
		/// </summary>
		public override EnumOrString<InspectraUnit> SensorUnit
		{
			get { return new EnumOrString<InspectraUnit>(InspectraUnit.UnitOfInputSignal); }
			set { }
		}

		public static ExpressionInputFilter InputFilter;

		protected bool bUnitOutsideProfile = false;
		public bool UnitOutsideProfile { get { return bUnitOutsideProfile; } set { bUnitOutsideProfile = value; } }

		public IList<Computation> AnalogComputations { get { return analogComputations; } }
		public IList<Computation> DigitalComputations { get { return digitalComputations; } }


		/// <summary>
		/// Returns the live internal list, so changes made through it change the profile directly.
		/// </summary>
		public IList<Computation> GetComputations(bool bAnalog)
		{
			if (bAnalog) { return analogComputations; }
			else { return digitalComputations; }
		}

		public int NbSignalsAnalog { get { return analogComputations.Count; } }
		public int NbSignalsDigital { get { return digitalComputations.Count; } }

        // override to make a new profile of the right profile type
        protected override ProfileBase CreateNewProfile()
        {
            return new InspectraComputationProfile();
        }

		public override bool IsDefaultPlaceholderValueSupported(PlaceholderDefinition pd)
		{
			return true;
		}

		/// <summary>
		/// Merges placeholder strings from every analog computation and then every digital one, in
		/// order of first appearance and without exact duplicates. Unless the flag is set, strings
		/// that ComputationPlaceholderDefinition identifies as computation placeholders are left
		/// out.
		/// </summary>
		public List<string> GetUsedPlaceholderStrings(CExpressionCompilerBase expressionCompiler, bool bIncludeComputatonPlaceholders)
		{
			var usedPlaceholderStrings = new List<string>();
			foreach (Computation computation in analogComputations)
			{
				foreach (string placeholderString in computation.GetPresentPlaceholderStrings(expressionCompiler))
				{
					if (!usedPlaceholderStrings.Contains(placeholderString))
					{
						if (bIncludeComputatonPlaceholders || !ComputationPlaceholderDefinition.IsComputationPlaceholder(placeholderString, null))
						{
							usedPlaceholderStrings.Add(placeholderString);
						}
					}
				}
			}
			foreach (Computation computation in digitalComputations)
			{
				foreach (string placeholderString in computation.GetPresentPlaceholderStrings(expressionCompiler))
				{
					if (!usedPlaceholderStrings.Contains(placeholderString))
					{
						if (bIncludeComputatonPlaceholders || !ComputationPlaceholderDefinition.IsComputationPlaceholder(placeholderString, null))
						{
							usedPlaceholderStrings.Add(placeholderString);
						}
					}
				}
			}
			return usedPlaceholderStrings;
		}

		/// <summary>
		/// Removes every placeholder definition whose string matches no used string, ignoring case.
		/// Example: definitions A, b and C with used strings ["B"] remove C and then A, and keep b.
		/// </summary>
		public void PrunePlaceholders(List<string> usedPlaceholderStrings)
		{
			// Walking backward means RemoveAt only shifts entries that have already been checked.
			for (int i = this.placeholders.Count - 1; i >= 0; i--)
			{
				bool bUsed = false;
				foreach (string placeholderString in usedPlaceholderStrings)
				{
					if (String.Compare(placeholderString, this.placeholders[i].PlaceholderString, true) == 0)
					{
						bUsed = true;
						break;
					}
				}
				if (!bUsed)
				{
					this.placeholders.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Uses the same case-insensitive test as PrunePlaceholders but removes nothing, and
		/// returns the strings in reverse definition order.
		/// </summary>
		public List<string> GetPlaceholdersToRemoveWhenPruning(List<string> usedPlaceholderStrings)
		{
			var placeholdersToPrune = new List<string>();
			for (int i = this.placeholders.Count - 1; i >= 0; i--)
			{
				bool bUsed = false;
				foreach (string placeholderString in usedPlaceholderStrings)
				{
					if (String.Compare(placeholderString, this.placeholders[i].PlaceholderString, true) == 0)
					{
						bUsed = true;
						break;
					}
				}
				if (!bUsed)
				{
					placeholdersToPrune.Add(this.placeholders[i].PlaceholderString);
				}
			}
			return placeholdersToPrune;
		}

		/// <summary>
		/// creator of expression compiler must ensure managed/unmanaged matching
		/// managed: InspectaClient
		/// unmanaged: web service
		/// </summary>
		private CExpressionCompilerBase CreateCompiler(IConfig config)
		{
			// The compiler keeps the shared InputFilter and a reference to this profile after it
			// is returned.
			CExpressionCompilerBase expressionCompiler = config.CreateCompiler(true);
			expressionCompiler.InputFilter = InputFilter;
			expressionCompiler.Profile = this;
			return expressionCompiler;
		}

		/// <summary>
		/// Computation placeholders are excluded from the used list, so any definitions for them
		/// are pruned along with unused ones.
		/// </summary>
		public void PrunePlaceholders(IConfig config)
		{
			List<string> usedPlaceholderStrings = GetUsedPlaceholderStrings(CreateCompiler(config), false);
			PrunePlaceholders(usedPlaceholderStrings);
		}

		/// <summary>
		/// Each used string that no existing definition matches, ignoring case, gets a new
		/// definition with a numeric default. The existing definitions are kept in front.
		/// </summary>
		public bool AddNewPlaceholdersToProfile(List<string> usedPlaceholderStrings)
		{
			List<PlaceholderDefinition> placeholders = this.Placeholders;
			List<PlaceholderDefinition> newPlaceholders = new List<PlaceholderDefinition>(placeholders);
			foreach (string placeholderString in usedPlaceholderStrings)
			{
				bool bUsed = false;
				foreach (PlaceholderDefinition pd in placeholders)
				{
					if (String.Compare(pd.PlaceholderString, placeholderString, true) == 0)
					{
						bUsed = true;
						break;
					}
				}
				if (!bUsed)
				{
					PlaceholderDefinition pdNew = new PlaceholderDefinition(PlaceholderValueType.Any_DefaultValueNumeric);
					pdNew.PlaceholderString = placeholderString;
					newPlaceholders.Add(pdNew);
				}
			}
			// The count only grows when something was added, so the list is rebuilt in place and
			// true is returned only in that case.
			if (placeholders.Count < newPlaceholders.Count)
			{
				this.Placeholders.Clear();
				this.Placeholders.AddRange(newPlaceholders);
				return true;
			}
			return false;
		}

		/// <summary>
		/// All computations are recompiled, with the same filtered compiler, only when new
		/// placeholders were added.
		/// </summary>
		public void AddNewPlaceholdersToProfile(IConfig config)
		{
			CExpressionCompilerBase expressionCompiler = CreateCompiler(config);

			List<string> usedPlaceholderStrings = GetUsedPlaceholderStrings(expressionCompiler, false);
			if (AddNewPlaceholdersToProfile(usedPlaceholderStrings))
			{
				Compile(expressionCompiler);
			}
		}

		public void Compile(CExpressionCompilerBase compiler)
		{
			compiler.Profile = this;
			// Analog and digital computations are compiled here. Profile is cleared afterwards so the
			// compiler does not keep a reference to this profile.
			foreach (Computation computation in analogComputations)
			{
				computation.Compile(compiler);
			}
			foreach (Computation computation in digitalComputations)
			{
				computation.Compile(compiler);
			}
			compiler.Profile = null;
		}

		/// <summary>
		/// Appends to the caller's list without clearing it.
		/// </summary>
		public void GetAllExpressionInfos(bool bAnalog, List<ExpressionInfo> expressionInfos)
		{
			foreach (Computation computation in (bAnalog) ? analogComputations : digitalComputations)
			{
				expressionInfos.Add(computation.ExpressionInfo);
			}
		}

		/// <summary>
		/// Looks up by list position, not by the Number field, and returns null for an index
		/// outside the list.
		/// </summary>
		public Computation GetComputation(bool bAnalog, int signalNr)
		{
			List<Computation> computations = (bAnalog) ? analogComputations : digitalComputations;
			if (signalNr >= 0 && signalNr < computations.Count)
			{
				return computations[signalNr];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Swaps the two list positions and their Number fields. Expressions that refer to either
		/// computation are not rewritten here. Nothing happens when either index is out of range.
		/// </summary>
		public void SwitchComputations(IConfig config, bool bAnalog, int signalNr1, int signalNr2)
		{
			Computation computation1 = GetComputation(bAnalog, signalNr1);
			Computation computation2 = GetComputation(bAnalog, signalNr2);
			if (computation1 == null || computation2 == null) { return; }

			computation1.Number = signalNr2;
			computation2.Number = signalNr1;
			List<Computation> computations = (bAnalog) ? analogComputations : digitalComputations;
			computations[signalNr2] = computation1;
			computations[signalNr1] = computation2;
		}

		/// <summary>
		/// signalNr must be a valid index, because List.RemoveAt throws otherwise. Every later
		/// entry is then renumbered to its new position: removing 1 from numbers 0,1,2,3 leaves
		/// 0,1,2.
		/// </summary>
		public void RemoveComputation(IConfig config, bool bAnalog, int signalNr)
		{
			List<Computation> computations = (bAnalog) ? analogComputations : digitalComputations;
			computations.RemoveAt(signalNr);
			if (signalNr < computations.Count)
			{
				for (int i = signalNr; i < computations.Count; i++)
				{
					computations[i].Number = i;
				}
			}
		}

		/// <summary>
		/// The list is chosen by the Analog flag. Insertion fails when that list already holds its
		/// maximum (512 by default). Example: with three entries, inserting Number 1 shifts the old
		/// 1 and 2 to 2 and 3.
		/// </summary>
		public bool InsertComputation(Computation newComputation, IConfig config)
		{
			List<Computation> computations = (newComputation.Analog) ? analogComputations : digitalComputations;
			if (computations.Count >= ((newComputation.Analog) ? GlobalMaxNumberOfAnalog : GlobalMaxNumberOfDigital))
			{
				return false;
			}
			// A Number equal to Count appends at the end. A larger Number is rejected, and a
			// negative one makes List.Insert throw.
			if (newComputation.Number > computations.Count)
			{
				return false;
			}
			computations.Insert(newComputation.Number, newComputation);
			for (int i = newComputation.Number + 1; i < computations.Count; i++)
			{
				computations[i].Number += 1;
			}

			return true;
		}

		public void IncreaseSignalNumberOfresultPlaceholders(IConfig config, bool bAnalog, int signalNrFrom, int numberToIncrease)
		{
			ChangeSignalNumberOfPlaceholders(config, bAnalog, signalNrFrom, numberToIncrease, true);
		}

		public void DecreaseSignalNumberOfPlaceholders(IConfig config, bool bAnalog, int signalNrFrom, int numberToDecrease)
		{
			ChangeSignalNumberOfPlaceholders(config, bAnalog, signalNrFrom, numberToDecrease, false);
		}

		/// <summary>
		/// Recompiles each expression in one list and finds placeholders that refer to a
		/// computation whose Number is at least signalNrFrom. It rewrites those placeholders to
		/// point at Number plus or minus numberToChange, then applies all rewrites together and
		/// recompiles.
		/// </summary>
		private void ChangeSignalNumberOfPlaceholders(IConfig config, bool bAnalog, int signalNrFrom, int numberToChange, bool increaseTrueDecreaseFalse)
		{
			var expressionInfos = new List<ExpressionInfo>();
			this.GetAllExpressionInfos(bAnalog, expressionInfos);
			CExpressionCompilerBase expressionCompiler = config.CreateCompiler(true);
			expressionCompiler.Profile = this;
			SpecialPlaceholderType placeholderType = (bAnalog) ? SpecialPlaceholderType.AnalogSignal : SpecialPlaceholderType.DigitalSignal;
			int sign = (increaseTrueDecreaseFalse) ? 1 : -1;
			foreach (ExpressionInfo expressionInfo in expressionInfos)
			{
				expressionCompiler.CompileExpression(expressionInfo, !bAnalog, true);
				if (expressionInfo.CompiledExpression != null)
				{
					var activePlaceholderStrings = new HashSet<string>();
					expressionInfo.CompiledExpression.GetPlaceholders(activePlaceholderStrings);
					var replacements = new Dictionary<string, string>();
					bool bChanged = false;
					foreach (var s in activePlaceholderStrings)
					{
						var computation = (Computation)null;
						string placeHolderName = null;
						bool bError = false;
						var pdExpression = ComputationPlaceholderDefinition.ParseIdToExpressionInfo(s, this, ref computation, ref placeholderType, ref bError);
						if (computation != null &&
							(pdExpression != null || !SpecialPlaceholderDefinition.RequiresExpression(placeholderType)))
						{
							// Example: increasing by 1 from 2 turns a reference to computation 3
							// into 4 and leaves a reference to computation 1 unchanged.
							if (!bError && computation.Number >= signalNrFrom)
							{
								int newNumber = computation.Number + sign * numberToChange;
								placeHolderName = ComputationPlaceholderDefinition.ReplaceNumberOrNameInPlaceholder(s, String.Empty, newNumber, false);
							}
						}

						if (placeHolderName != null)
						{
							string s2 = PlaceholderDefinition.GetPlaceholderStringWithBrackets(s);
							string s3 = PlaceholderDefinition.GetPlaceholderStringWithBrackets(placeHolderName);
							replacements[s2] = s3;
							bChanged = true;
						}
					}
					// All rewrites for one expression are collected first and applied with a
					// single ReplacePlaceholders call, followed by one recompile.
					if (bChanged)
					{
						expressionInfo.Expression = PlaceholderDefinition.ReplacePlaceholders(expressionInfo.Expression, replacements);
						expressionCompiler.CompileExpression(expressionInfo, !bAnalog, true);
					}
				}
			}
		}

		public override void PerformPlaceholderNameChangesInProfile(Dictionary<string, string> nameChanges)
		{
			foreach (Computation computation in analogComputations)
			{
				computation.PerformPlaceholderNameChanges(nameChanges);
			}
			foreach (Computation computation in digitalComputations)
			{
				computation.PerformPlaceholderNameChanges(nameChanges);
			}
		}

		/// <summary>
		/// Returns true as soon as any computation needs a change, and checks analog computations
		/// before digital ones.
		/// </summary>
		public override bool PlaceholderNameChangesRequired(Dictionary<string, string> placeholderNameChanges)
		{
			foreach (Computation computation in analogComputations)
			{
				if (computation.PlaceholderNameChangesRequired(placeholderNameChanges))
				{
					return true;
				}
			}

			foreach (Computation computation in digitalComputations)
			{
				if (computation.PlaceholderNameChangesRequired(placeholderNameChanges))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// bHash is only passed to the base. Both containers are always written, even when empty,
		/// followed by the UnitsOutsideProfile flag.
		/// </summary>
		public override XmlElement SaveToXml(XmlDocument doc, bool bHash)
		{
			XmlElement xeThis = base.SaveToXml(doc, bHash);

			XmlElement xeAnalog = doc.CreateElement("AnalogComputations");
			XmlElement xeDigital = doc.CreateElement("DigitalComputations");

			foreach (Computation computation in analogComputations)
			{
				xeAnalog.AppendChild(computation.SaveToXml(doc));
			}
			foreach (Computation computation in digitalComputations)
			{
				xeDigital.AppendChild(computation.SaveToXml(doc));
			}

			xeThis.AppendChild(xeAnalog);
			xeThis.AppendChild(xeDigital);
			xeThis.AddElement("UnitsOutsideProfile", bUnitOutsideProfile);

			return xeThis;
		}

		/// <summary>
		/// Updates the existing Computation objects in place instead of replacing them. Any
		/// exception, including a missing container element, is logged at debug level and
		/// swallowed, which can leave the profile partly loaded.
		/// </summary>
		public override void LoadFromXmlWithReuse(XmlNode profileNode)
		{
            try
            {
                 base.LoadFromXmlWithReuse(profileNode);

                 XmlElement xeAnalog = profileNode["AnalogComputations"];
                 int nMaxNr = -1;
                 foreach (XmlNode xeComputation in xeAnalog.ChildNodes)
                 {
                     if (xeComputation.Name.Equals("Computation"))
                     {
                         int computationNr = xeComputation.LoadElementInt("Number");
                         nMaxNr = Math.Max(nMaxNr, computationNr);
                         bool bNew = false;
                         // The XML Number is used as a list position, so an existing computation
                         // at that index is reused and overwritten.
                         Computation computation = GetComputation(true, computationNr);
                         if (computation == null)
                         {
                             computation = new Computation();
                             bNew = true;
                         }
                         computation.LoadFromXml(xeComputation, true);
                         if (bNew)
                         {
                             // A new computation is appended at the end whatever its Number is.
                             analogComputations.Add(computation);
                         }
                     }
                 }

                 // Trims the list to the highest loaded Number plus one. Example: five existing
                 // entries with a highest Number of 2 remove two, leaving three. With no
                 // computations in the XML, nMaxNr stays -1 and the list is emptied.
                 for (int i = analogComputations.Count - nMaxNr - 1; i > 0 && analogComputations.Count > 0; i--)
                 {
                     analogComputations.RemoveAt(analogComputations.Count - 1);
                 }

                 XmlElement xeDigital = profileNode["DigitalComputations"];
                 nMaxNr = -1;
                 foreach (XmlNode xeComputation in xeDigital.ChildNodes)
                 {
                     if (xeComputation.Name.Equals("Computation"))
                     {
                         int computationNr = xeComputation.LoadElementInt("Number");
                         nMaxNr = Math.Max(nMaxNr, computationNr);
                         bool bNew = false;
                         Computation computation = GetComputation(false, computationNr);
                         if (computation == null)
                         {
                             computation = new Computation();
                             bNew = true;
                         }
                         computation.LoadFromXml(xeComputation, false);
                         if (bNew)
                         {
                             digitalComputations.Add(computation);
                         }
                     }
                 }

                 for (int i = digitalComputations.Count - nMaxNr - 1; i > 0 && digitalComputations.Count > 0; i--)
                 {
                     digitalComputations.RemoveAt(digitalComputations.Count - 1);
                 }

                 bUnitOutsideProfile = profileNode.LoadElementBool("UnitsOutsideProfile", false);

            }
            catch (Exception ex)
            {
                qualeliaLogger.DebugFormat("Load xml with reuse exception, stack trace = {0}", ex.StackTrace);
            }
        }

		/// <summary>
		/// Discards both lists and rebuilds them in XML order. Number is taken from the XML and not
		/// checked against the position. A missing container element throws here, because nothing
		/// is caught.
		/// </summary>
		public override void LoadFromXml(XmlNode profileNode, bool bCreateNewInternalId)
		{
			base.LoadFromXml(profileNode, bCreateNewInternalId);

			XmlElement xeAnalog = (XmlElement)profileNode["AnalogComputations"];
			XmlNode xeDigital = profileNode["DigitalComputations"];

			analogComputations.Clear();
			digitalComputations.Clear();

			foreach (XmlNode xeComputation in xeAnalog.ChildNodes)
			{
				if (xeComputation.Name.Equals("Computation"))
				{
					Computation computation = new Computation();
					computation.LoadFromXml(xeComputation, true);
					analogComputations.Add(computation);
				}

			}
			foreach (XmlNode xeComputation in xeDigital.ChildNodes)
			{
				if (xeComputation.Name.Equals("Computation"))
				{
					Computation computation = new Computation();
					computation.LoadFromXml(xeComputation, false);
					digitalComputations.Add(computation);
				}
			}
			bUnitOutsideProfile = profileNode.LoadElementBool("UnitsOutsideProfile", false);
		}

		/// <summary>
		/// Swaps references between two computations in one list's expressions: a placeholder
		/// pointing at number1 is rewritten to the second computation's name and number, and the
		/// reverse. Each rewrite replaces text directly in the expression.
		/// </summary>
		private void SwitchPlaceholders(IConfig config, bool bAnalog, int number1, int number2)
		{
			var expressionInfos = new List<ExpressionInfo>();
			this.GetAllExpressionInfos(bAnalog, expressionInfos);
			CExpressionCompilerBase expressionCompiler = config.CreateCompiler(true);
			expressionCompiler.Profile = this;
			Computation computation1 = GetComputation(bAnalog, number1);
			Computation computation2 = GetComputation(bAnalog, number2);
			if (computation1 == null || computation2 == null) { return; }
			string name1 = computation1.Name;
			string name2 = computation2.Name;
			foreach (ExpressionInfo expressionInfo in expressionInfos)
			{
				// Relies on an earlier compile, because expressions without a compiled tree are
				// skipped instead of compiled here.
				if (expressionInfo.CompiledExpression != null)
				{
					var activePlaceholderStrings = new HashSet<string>();
					expressionInfo.CompiledExpression.GetPlaceholders(activePlaceholderStrings);
					bool bChanged = false;
					foreach (var s in activePlaceholderStrings)
					{
						var computation = (Computation)null;
						SpecialPlaceholderType placeholderType = (bAnalog) ? SpecialPlaceholderType.AnalogSignal : SpecialPlaceholderType.DigitalSignal;
						string placeHolderName = null;
						bool bError = false;
						var pdExpression = ComputationPlaceholderDefinition.ParseIdToExpressionInfo(s, this, ref computation, ref placeholderType, ref bError);
						if (pdExpression != null)
						{
							if (computation != null && !bError)
							{
								// The name and number are read before any swap, so each
								// placeholder takes the other computation's current name and
								// number.
								if (computation.Number == number1)
								{
									placeHolderName = ComputationPlaceholderDefinition.ReplaceNumberOrNameInPlaceholder(s, name2, number2, false);
								}
								else if (computation.Number == number2)
								{
									placeHolderName = ComputationPlaceholderDefinition.ReplaceNumberOrNameInPlaceholder(s, name1, number1, false);
								}
							}
						}

						if (placeHolderName != null)
						{
							string s2 = PlaceholderDefinition.GetPlaceholderStringWithBrackets(s);
							string s3 = PlaceholderDefinition.GetPlaceholderStringWithBrackets(placeHolderName);
							expressionInfo.Expression = expressionInfo.Expression.Replace(s2, s3);
							bChanged = true;
						}
					}
					if (bChanged)
					{
						expressionCompiler.CompileExpression(expressionInfo, !bAnalog, true);
					}
				}
			}
		}
	}
}
