using System;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
	/// <summary>
	/// Groep of units.
	/// Elke groep rangschikt de units op een manier unieke factoren kunnen
	/// gevonden worden om anderen eenheden om te vormen.
	/// </summary>
	public class UnitGroup
	{
		/// <summary>
		/// Kept in the same order as factors: entry i of one list belongs to entry i of the other.
		/// </summary>
		private List<MiniUnitGroup> miniUnitGroups;
		/// <summary>
		/// get the minigroup containing the reference unit for this unitgroup
		/// </summary>
		public MiniUnitGroup ReferenceUnitGroup
		{
			get { return referenceMiniUnitGroup; }
		}
		/// <summary>
		/// get the units of this unitgroup
		/// </summary>
		public List<MiniUnitGroup> MiniUnitGroups
		{
			get { return miniUnitGroups; }
		}

		/// <summary>
		/// Maps each unit to its own group. The Add call in the constructor throws if one unit is
		/// listed in two mini groups.
		/// </summary>
		Dictionary<InspectraUnit, MiniUnitGroup> unitToMiniGroup = new Dictionary<InspectraUnit, MiniUnitGroup>();
		/// <summary>
		/// Creates a unit group which consists of miniUnitGroups
		/// </summary>
		/// <param name="miniUnitGroups">list of miniUnitGroups</param>
		/// <param name="factors">of order equal to miniUnitGroups</param>
		public UnitGroup(List<MiniUnitGroup> miniUnitGroups, List<double> factors, MiniUnitGroup referenceMiniUnitGroup)
		{
			// The lists are stored as given, not copied, so later changes by the caller show up
			// here.
			this.factors = factors;
			this.miniUnitGroups = miniUnitGroups;
			this.referenceMiniUnitGroup = referenceMiniUnitGroup;

			foreach (MiniUnitGroup mg in miniUnitGroups)
			{
				foreach (InspectraUnit unit in mg.Units)
				{
					unitToMiniGroup.Add(unit, mg);
				}
			}
		}

		private MiniUnitGroup referenceMiniUnitGroup;
		List<double> factors;
		/// <summary>
		/// Get the miniUnitGroup for a given unit.
		/// </summary>
		public MiniUnitGroup GetMiniUnitGroup(InspectraUnit unit)
		{
			if (unitToMiniGroup.ContainsKey(unit))
				return unitToMiniGroup[unit];
			return null;
		}
		/// <summary>
		/// Get the multiplication factor to convert a sensor unit to a spectrum unit
		/// </summary>
		public double GetMultiplicationFactor(InspectraUnit input, InspectraUnit output)
		{
			MiniUnitGroup group = GetMiniUnitGroup(input);
			int index = miniUnitGroups.IndexOf(group);
			double factorIn = factors[index];
			MiniUnitGroup group2 = GetMiniUnitGroup(output);
			int index2 = miniUnitGroups.IndexOf(group2);
			return factors[index2] / factorIn;
		}

		/// <summary>
		/// Direct access to multiplication of a mini unit group. Don't use this if 
		/// you can use GeMultiplictionFactor by taking 2 unit enums.
		/// </summary>
		public double GetFactor(MiniUnitGroup miniUnitGroup)
		{
			// A group that is not in this unit group gives index -1, and the lookup of factors
			// throws.
			int index = miniUnitGroups.IndexOf(miniUnitGroup);

			return factors[index];
		}

		/// <summary>
		/// Find a MiniUnitGroup in this UnitGroup, whose factor matches 
		/// with a given value with a given attention to floating point rounding.
		/// </summary>
		public MiniUnitGroup GetMiniUnitGroupWithFactor(double factor, int nbDecimals)
		{
			double normalized = Math.Round(factor, nbDecimals);
			for (int i = 0; i < factors.Count; ++i)
			{
				if (Math.Round(factors[i], nbDecimals) == normalized)
					return miniUnitGroups[i];
			}
			return null;
		}
	}
	/// <summary>
	/// Groups of units that can be converted to each other.
	/// This group is further organized as follows :
	/// There are some special distinct units in this group (eg Celsius and Fahrenheit are not compatible to Kelvin (and vice versa))
	/// Each of the distinct sub units in each group has a certain integration/ differentiation level (0 for the reference unit, 
	/// 0 for kilogram, lb etc), for F the level is 1, for K the level is -1.
	/// This level is used to convert FFT spectrum to integrated or differentiated spectra, while not throwing away the information
	/// of the fft that got lost because the derivative of constant parts is 0.
	/// </summary>
	public class MiniUnitGroup
	{
		private Dictionary<InspectraUnit, int> integrationDifferentiationLevels;
		private List<InspectraUnit> units;

		public MiniUnitGroup(List<InspectraUnit> units, List<int> integrationDifferentiationLevels)
		{
			// Both lists must have the same length, with the level at index i belonging to the
			// unit at index i. A unit listed twice throws on Add.
			this.units = units;
			this.integrationDifferentiationLevels = new Dictionary<InspectraUnit, int>();
			for (int i = 0; i < units.Count; ++i)
			{
				InspectraUnit iu = units[i];
				int level = integrationDifferentiationLevels[i];
				this.integrationDifferentiationLevels.Add(iu, level);
			}
		}
		/// <summary>
		/// Get the integration/ differentiation level for a given unit
		/// </summary>
		public int GetIntegrationDifferentiationLevel(InspectraUnit unit)
		{
			if (integrationDifferentiationLevels.ContainsKey(unit))
				return integrationDifferentiationLevels[unit];
			else
				return int.MinValue + 1;
		}
		/// <summary>
		/// Get all units in this group
		/// </summary>
		public List<InspectraUnit> Units
		{
			get
			{
				return units;
			}
		}

		/// <summary>
		/// Find a unit, which has the given differentiation/ integration level in this minigroup
		/// </summary>
		public bool GetUnitWithDiffOrIntLevel(int diffOrIntLevel, out InspectraUnit result)
		{
			// When several units share a level, the one returned depends on the order of the
			// dictionary.
			foreach (KeyValuePair<InspectraUnit, int> current in integrationDifferentiationLevels)
			{
				if (current.Value == diffOrIntLevel)
				{
					result = current.Key;
					return true;
				}
			}
			// On failure the result is Custom and the method returns false.
			result = InspectraUnit.Custom;
			return false;
		}
		/// <summary>
		/// Given a unit in this unitgroup, find a unit that receices the differentation/ integration level of diffOrIntLevel.
		/// e.g : GetUnitAfterDiffOrIntLevel(m, 1, out g) = true;
		/// resulting in g = m/s^2
		/// </summary>
		public bool GetUnitAfterDiffOrIntLevel(InspectraUnit unit, int diffOrIntLevel, out InspectraUnit result)
		{
			// Throws if the unit is not in this group. The target level is the unit's own level
			// plus diffOrIntLevel.
			int index = integrationDifferentiationLevels[unit] + diffOrIntLevel;
			// On failure the result is left as g and the method returns false, so callers must
			// check the return value.
			result = InspectraUnit.g;
			foreach (InspectraUnit current in integrationDifferentiationLevels.Keys)
			{
				if (integrationDifferentiationLevels[current] == index)
				{
					result = current;
					return true;
				}
			}
			return false;
		}
	}
}
