/*
 * Models one numbered marker whose only expression is its center frequency. HelpConstruction, run
 * by both constructors, sets that expression to "0". SaveToXml and LoadFromXml define the stored
 * form, and Clone copies by a round trip through them. The placeholder methods compile the center
 * expression to list the names it references, and the rename methods rewrite its text.
 */
using qualelia;
using qualelia.Expressions;
using qualelia.Utility;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace cytaRio.Shared.Inspectra
{
	[Serializable(), Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class CInspectraMarker : INameAndNumber, IComparable<CInspectraMarker>
	{
		private string name;
		private int markerNumber;
		private bool isUsed;

		/// <summary>
		/// The center frequency expression; it is the only ExpressionInfo a marker holds, so every
		/// placeholder, compile and rename method works on this one object.
		/// </summary>
		private ExpressionInfo centerFreq;

		public CInspectraMarker(string markerName, int markerNumber)
		{
			HelpConstruction();
			this.name = markerName;
			this.markerNumber = markerNumber;
		}

		public CInspectraMarker()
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
				return markerNumber;
			}
		}

		/// <summary>
		/// Returns the center expression only for SpecialPlaceholderType.Center; every other type
		/// gives null.
		/// </summary>
		public virtual ExpressionInfo GetExpressionInfo(SpecialPlaceholderType placeholderType)
		{
			if (placeholderType == SpecialPlaceholderType.Center)
			{
				return centerFreq;
			}
			return null;
		}

		#endregion


		/// <summary>
		/// Reset used by both constructors; isUsed is left unchanged, and a new ExpressionInfo
		/// replaces any earlier one.
		/// </summary>
		public virtual void HelpConstruction()
		{
			name = "";
			markerNumber = 0;
			centerFreq = new ExpressionInfo(null, "0");
		}

		public string MarkerName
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

		public int MarkerNumber
		{
			get
			{
				return markerNumber;
			}
			set
			{
				markerNumber = value;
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

		public ExpressionInfo CenterExpressionInfo
		{
			get
			{
				return centerFreq;
			}
			set
			{
				centerFreq = value;
			}
		}

		public string CenterExpressionString
		{
			get
			{
				return centerFreq.Expression;
			}
			set
			{
				centerFreq.Expression = value;
			}
		}

		#endregion

		#region xml handling

		public virtual XmlElement SaveToXml(XmlDocument pDoc)
		{
			XmlElement markerElement = pDoc.CreateElement("Marker");

			markerElement.AddElement("MarkerNumber", markerNumber);
			markerElement.AddElement("MarkerName", name);
			markerElement.AddElement("IsUsed", isUsed);
			markerElement.AddElement("CenterFreq", centerFreq.Expression);

			return markerElement;
		}

		/// <summary>
		/// Assigns into the existing ExpressionInfo, so previously handed-out references stay
		/// valid; a missing CenterFreq element loads the expression as "0".
		/// </summary>
		public virtual void LoadFromXml(XmlNode markerNode)
		{
			markerNumber = markerNode.LoadElementInt("MarkerNumber");
			name = markerNode.LoadElementString("MarkerName");
			isUsed = markerNode.LoadElementBool("IsUsed");
			centerFreq.Expression = markerNode.LoadElementString("CenterFreq", "0");
		}

		#endregion

		#region IComparable compare

		/// <summary>
		/// Ascending by marker number only: marker 4 against marker 1 returns 1.
		/// </summary>
		public virtual int CompareTo(CInspectraMarker obj)
		{
			if (obj.MarkerNumber > MarkerNumber)
			{
				return -1;
			}
			else if (obj.MarkerNumber < MarkerNumber)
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
			// Compares number, center expression text, used flag and name; there are no band
			// events to compare.
			if (obj == null) return false;
			CInspectraMarker co = obj as CInspectraMarker;
			if (co == null) return false;

			if (co.MarkerNumber != markerNumber) return false;
			if (!centerFreq.Expression.Equals(co.CenterExpressionInfo.Expression)) return false;
			if (isUsed != co.IsUsed) return false;
			if (name != co.MarkerName) return false;

			return true;
		}

		#region placeholders

		/// <summary>
		/// The onlyUsed flag has no effect here because a marker has a single expression; the
		/// result lists its distinct placeholder names, or is empty if compilation fails.
		/// </summary>
		public List<string> GetPresentPlaceholderStrings(CExpressionCompilerBase expressionCompiler, bool onlyUsed)
		{
			List<string> result = new List<string>();
			GetPresentPlaceholderStrings(expressionCompiler, CenterExpressionInfo, result);

			return result;
		}

		public void PerformPlaceholderNameChanges(Dictionary<string, string> nameChanges)
		{
			centerFreq.Expression = ExpressionPlaceholderNameChanger.ChangePlaceholderNames(centerFreq.Expression, nameChanges);
		}

		public bool PlaceholderNameChangesRequired(Dictionary<string, string> nameChanges)
		{
			if (ExpressionPlaceholderNameChanger.PlaceholderNameChangedRequired(centerFreq.Expression, nameChanges)) return true;
			return false;
		}

		public void Compile(CExpressionCompilerBase compiler)
		{
			// Compiles with whatever FilterFunctions the compiler currently holds; no whitelist is
			// set here.
			compiler.CompileExpression(CenterExpressionInfo, false, true);
		}

		public void GetAllExpressionInfos(List<ExpressionInfo> expressionInfos)
		{
			expressionInfos.Add(centerFreq);
		}

		#endregion

		#region Event

		/// <summary>
		/// Falls back to the localized marker label plus the number when the name is null or empty,
		/// e.g. marker 2 shows that label followed by " 2".
		/// </summary>
		public override string ToString()
		{
			if (String.IsNullOrEmpty(name))
			{
				return Resources.Marker + " " + MarkerNumber.ToString();
			}
			else
			{
				return MarkerName;
			}
		}

		/// <summary>
		/// erstellt eine neue Instanz von CInspectraMarker und kopiert alle einstellungen in die Neue Instanz.
		/// </summary>
		/// <returns>Rückgabe der neuen Instanz.</returns>
		public virtual CInspectraMarker Clone()
		{
			// Round trip through a temporary XmlDocument; only the four saved values are carried
			// over.
			CInspectraMarker newCombination = new CInspectraMarker();
			XmlDocument doc = new XmlDocument();
			XmlNode newCombinationNode = SaveToXml(doc);
			newCombination.LoadFromXml(newCombinationNode);
			return newCombination;
		}

		#endregion

		#region helper

		/// <summary>
		/// A non-negative Errorpos or a null compiled tree means nothing is merged; exceptions are
		/// swallowed, so the caller gets an empty or partial list instead of an error.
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
		/// Fills a set from the compiled tree and returns it as a list in the set's enumeration
		/// order.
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
