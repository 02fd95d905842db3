/*
 * Holds everything that configures a spectrum calculator, with member-by-member comparison and
 * deep cloning, so a caller can keep a copy and later tell whether the settings changed. Each part
 * type supplies its own EqualsNotOverride and Clone, and the top-level class chains them. Band,
 * marker and combination lists are compared item by item, in order. None of these types override
 * Equals, so == and Equals on them still compare references.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace cytaRio.Shared.Inspectra
{
/// <summary>
/// A wrapper class that is used to easily compare the properties to see if a new instance of
/// the DBC needs to be created
/// </summary>
[Serializable]
[System.Reflection.Obfuscation]
public class CalculationsEnabledProperties
{
   public CalculationsEnabled CalculationsEnabled;
   public string Id;
   public bool HoldValuesWhenDisabled;

   /// <summary>
   /// Returns false for a null argument; otherwise the two are equal only when the enabled set, the
   /// identifier and the hold flag all match.
   /// </summary>
   public bool EqualsNotOverride(CalculationsEnabledProperties other)
   {
      if (other == null)
      {
         return (false);
      }

      return ((this.CalculationsEnabled == other.CalculationsEnabled) &&
              (Id == other.Id) &&
              (HoldValuesWhenDisabled == other.HoldValuesWhenDisabled)
         );
   }

   public CalculationsEnabledProperties Clone()
   {
      return new CalculationsEnabledProperties()
      {
         Id = Id,
         HoldValuesWhenDisabled = HoldValuesWhenDisabled,
         CalculationsEnabled = this.CalculationsEnabled 
      };
   }
}

/// <summary>
/// This class is used to compare the input information of the spectrum calculator.
/// </summary>
[Serializable]
public class InputInformation
{
   public int InputTimebase;
   public string InputId;
   public string OrderId;
   public string SpeedExpressionId;

   /// <summary>
   /// The argument must be non-null, because its fields are read without a check; the strings
   /// compare by value with ==.
   /// </summary>
   public bool EqualsNotOverride(InputInformation other)
   {
      return InputId == other.InputId &&
             InputTimebase == other.InputTimebase &&
             OrderId == other.OrderId &&
             SpeedExpressionId == other.SpeedExpressionId;
   }
   /// <summary>
   /// Every field is an int or a string, so the copy shares nothing mutable with the original.
   /// </summary>
   public InputInformation Clone()
   {
      return new InputInformation()
      {
         InputId = InputId,
         InputTimebase = InputTimebase,
         OrderId = OrderId,
         SpeedExpressionId = SpeedExpressionId,
        
      };
   }

}

/// <summary>
/// This class is used to compare the properties of the spectrum calculator.
/// </summary>
[Serializable]
public class GenericSpectrumCalculatorProperties
{
   /// <summary>
   /// Every reference field must be set before EqualsNotOverride or Clone is called, since both
   /// dereference them without null checks.
   /// </summary>
   public SpecificCalculationProperties CalculationProperties;
   public CalculationsEnabledProperties CalculationsEnabledProperties;
   public List<BandDefinition> BandDefinitions;
   public List<MarkerDefinition> MarkerDefinitions;
   public List<CombinationDefinition> CombinationDefinitions;
   public TimeParameterProperties TimeParameterProperties;
   public InputInformation InputInformation;

   #region Debug

   /// <summary>
   /// Returns false at the first difference found and true only after every part and every list
   /// item has matched.
   /// </summary>
   public bool EqualsNotOverride(GenericSpectrumCalculatorProperties other)
   {
      if ( !CalculationProperties.EqualsNotOverride(other.CalculationProperties) ||
           !CalculationsEnabledProperties.EqualsNotOverride(other.CalculationsEnabledProperties ) ||
           !TimeParameterProperties.EqualsNotOverride(other. TimeParameterProperties ) ||
           !InputInformation.EqualsNotOverride(InputInformation))
      {
         return false;
      }
      
      // compare band definitions
      if (this.BandDefinitions.Count != other.BandDefinitions.Count)
      {
         return false;
      }
      // Items are matched by position, so the same bands in a different order count as a change.
      for (int i = 0; i < BandDefinitions.Count; i++)
      {
         if (!this.BandDefinitions[i].EqualsNotOverride(other.BandDefinitions[i]))
         {
            return false;
         }
      }
      // compare marker definitions
      if (this.MarkerDefinitions.Count != other.MarkerDefinitions.Count)
      {
         return (false);
      }
      for (int i = 0; i < this.MarkerDefinitions.Count; i++)
      {
         if (!(this.MarkerDefinitions[i].EqualsNotOverride(other.MarkerDefinitions[i])))
         {
            return (false);
         }
      }
      // compare combination definitions
      if (this.CombinationDefinitions.Count != other.CombinationDefinitions.Count)
      {
         return (false);
      }
      for (int i = 0; i < this.CombinationDefinitions.Count; i++)
      {
         if (!(this.CombinationDefinitions[i].EqualsNotOverride(other.CombinationDefinitions[i])))
         {
            return (false);
         }
      }

      if (!CalculationsEnabledProperties.EqualsNotOverride(other.CalculationsEnabledProperties))
      {
         return false;
      }

      if (!TimeParameterProperties.EqualsNotOverride(other. TimeParameterProperties))
      {
         return false;
      }

      if (!InputInformation.EqualsNotOverride(other.InputInformation))
      {
         return false;
      }

      return true;
   }

   /// <summary>
   /// Builds a copy in which every nested object and each list item is produced by its own Clone.
   /// The result can be stored and compared later against the live settings.
   /// </summary>
   public GenericSpectrumCalculatorProperties Clone()
   {
      GenericSpectrumCalculatorProperties gsp = new GenericSpectrumCalculatorProperties();
      gsp.CalculationProperties = this.CalculationProperties.Clone();
      gsp.CalculationsEnabledProperties = this.CalculationsEnabledProperties.Clone();
      // New lists are created instead of copying the references, so adding or removing definitions
      // on the copy leaves this instance's lists unchanged.
      gsp.BandDefinitions = new List<BandDefinition>();
      gsp.MarkerDefinitions = new List<MarkerDefinition>();
      gsp.CombinationDefinitions = new List<CombinationDefinition>();

      for (int i = 0; i < BandDefinitions.Count; i++)
      {
         gsp.BandDefinitions.Add(BandDefinitions[i].Clone());
      }
      for (int i = 0; i < MarkerDefinitions.Count; i++)
      {
         gsp.MarkerDefinitions.Add(MarkerDefinitions[i].Clone());
      }
      for (int i = 0; i < CombinationDefinitions.Count; i++)
      {
         gsp.CombinationDefinitions.Add(CombinationDefinitions[i].Clone());
      }
      gsp.TimeParameterProperties = this.TimeParameterProperties.Clone();
      gsp.InputInformation = InputInformation.Clone();

      return gsp;
   }


   #endregion

}

}
