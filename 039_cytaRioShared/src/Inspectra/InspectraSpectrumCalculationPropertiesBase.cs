/*
 * Stores the settings for a spectrum calculation and writes them to and reads them from XML. The
 * constructor rebuilds the sensor and spectrum units as InspectraUnit values. SaveToXml writes
 * each setting as a child of one "CalculationProperties" element, and LoadFromXml reads the same
 * element names back, so the two must be kept in step. Clone builds a default instance and relies
 * on CopyEverythingTo to carry the current settings over.
 */
using System;
using System.Xml;
using qualelia.Utility;

namespace cytaRio.Shared.Inspectra
{
	[Serializable]
	public class InspectraSpectrumCalculationPropertiesBase : SpectrumCalculationProperties
	{
		#region constructors
		/// <summary>
		/// standard constructor
		/// </summary>
		public InspectraSpectrumCalculationPropertiesBase(bool bUseAllBins) :
			base(bUseAllBins)
		{
			// Rebuilds SensorUnit from its own contents and keeps the form it held, so an enum
			// stays an enum and a free-text unit stays a string.
			if (SensorUnit.IsEnumValue)
				SensorUnit = new EnumOrString<InspectraUnit>(SensorUnit.EnumValue);
			else
				SensorUnit = new EnumOrString<InspectraUnit>(SensorUnit.StringValue);

			// Does the same for SpectrumUnit: the test is inverted compared with SensorUnit, but
			// both branches keep the held form.
			if (!SpectrumUnit.IsEnumValue)
				SpectrumUnit = new EnumOrString<InspectraUnit>(SpectrumUnit.StringValue);
			else
				SpectrumUnit = new EnumOrString<InspectraUnit>(SpectrumUnit.EnumValue);
		}
		/// <summary>
		/// Chains to the main constructor with bUseAllBins = false.
		/// </summary>
		public InspectraSpectrumCalculationPropertiesBase() : this(false) { }
		#endregion

		public virtual XmlElement SaveToXml(XmlDocument pDoc)
		{
			// Delegates to the two-argument overload with bHash = false.
			return SaveToXml(pDoc, false);
		}
		public virtual XmlElement SaveToXml(XmlDocument pDoc, bool bHash)
		{
			// LoadFromXml looks up this element name as a child of the node it is given, so
			// renaming it here breaks loading.
			XmlElement parent = pDoc.CreateElement("CalculationProperties");
			//sensor Type
			XmlHelper.AddElement(parent, "SensorType", ((int)SensorType));
			var temp = SensorUnit;
			// A unit is written only when it is non-null. LoadFromXml fills the existing unit
			// object and also skips a null one, so a null unit is neither saved nor restored.
			if(temp!=null)
			{
				XmlElement child = temp.SaveToXml(pDoc, "SensorUnit");
				parent.AppendChild(child);
			}
			// spectrum TYPE
			XmlHelper.AddElement(parent, "SpectrumType", ((int)SpectrumType));
			temp = SpectrumUnit;
			if (temp != null)
			{
				XmlElement child = temp.SaveToXml(pDoc, "SpectrumUnit");
				parent.AppendChild(child);
			}

			XmlHelper.AddElement(parent, "NumberOfLines", NumberOfLines);
			XmlHelper.AddElement(parent, "NumberOfLinesSnapshots", NumberOfLinesSnapshots);
			XmlHelper.AddElement(parent, "OverlapPercentage", OverlapPercentage);
			XmlHelper.AddElement(parent, "RemoveLinearTrend", RemoveLinearTrend);
			XmlHelper.AddElement(parent, "SuppressDC", SuppressDC);
			// Enums are stored as their integer values and LoadFromXml casts them back, so
			// renumbering an enum member changes the meaning of files already saved.
			XmlHelper.AddElement(parent, "WindowType", (int)WindowType);
			XmlHelper.AddElement(parent, "SpectrumMethod", (int)SpectrumMethod);
			XmlHelper.AddElement(parent, "Normalized", Normalized);
			// averaging
			XmlHelper.AddElement(parent, "AveragingType", (int)AveragingType);
			XmlHelper.AddElement(parent, "NumberOfAverages", NumberOfAverages);
			// Enhanced Spectrum
			XmlHelper.AddElement(parent, "factor", MultiplicationFactor);
			XmlHelper.AddElement(parent, "rmsMethod", (int)RMSMethod);
			XmlHelper.AddElement(parent, "evaluationAveragingType", (int) EvaluationAveragingType);
			XmlHelper.AddElement(parent, "expressionTimebase", ExpressionTimebase);
			XmlHelper.AddElement(parent, "averageSignals", AverageSignals);
			// Non-constant sample frequency spectrum:
			XmlHelper.AddElement(parent, "SpeedType", (int)SpeedType);
			XmlHelper.AddElement(parent, "SpeedSignalUnit", (int)SpeedSignalUnit);
			XmlHelper.AddElement(parent, "LengthSignalUnit", (int)LengthSignalUnit);
			XmlHelper.AddElement(parent, "OrderEnable", OrderEnable);
			XmlHelper.AddElement(parent, "OrderResolution", OrderResolution);
			XmlHelper.AddElement(parent, "OrderPulsesPerRevolution", OrderPulsesPerRevolution);
			XmlHelper.AddElement(parent, "OrderMode", (int)OrderMode);
			XmlHelper.AddElement(parent, "StartLength", StartLength);
			XmlHelper.AddElement(parent, "UseAllBins", UseAllBins);
			// bandfunctions
			bandFunctions.SaveToXml(parent, "ChosenFunctions");

			return parent;
		}
		#region IConfigure Members

		public virtual void LoadFromXml(XmlNode profileNode)
		{
			// Expects the node that contains the CalculationProperties element, not that element
			// itself. If the child is missing, the method throws before any property is changed.
			XmlNode parent = profileNode["CalculationProperties"];
			if (parent == null)
				throw new Exception("InvalidIoConfigFile");

			SensorType = (InspectraSensorType)XmlHelper.LoadElementInt(parent, "SensorType");
			var temp = SensorUnit;
			if(temp!=null)
				temp.LoadFromXml(parent, "SensorUnit");
			SpectrumType = (InspectraSpectrumType)XmlHelper.LoadElementInt(parent, "SpectrumType");
			temp = SpectrumUnit;
			if (temp != null)
				temp.LoadFromXml(parent, "SpectrumUnit");
			NumberOfLines = XmlHelper.LoadElementInt(parent, "NumberOfLines");
			// These reads pass a fallback value to XmlHelper, unlike the reads of NumberOfLines,
			// OverlapPercentage and the other reads above that have no fallback.
			NumberOfLinesSnapshots = XmlHelper.LoadElementInt(parent, "NumberOfLinesSnapshots", 0x32000);
			OverlapPercentage = XmlHelper.LoadElementDouble(parent, "OverlapPercentage");
			RemoveLinearTrend = XmlHelper.LoadElementBool(parent, "RemoveLinearTrend");
			SuppressDC = XmlHelper.LoadElementBool(parent, "SuppressDC");
			WindowType = (InspectraWindow)XmlHelper.LoadElementInt(parent, "WindowType");
			SpectrumMethod = (InspectraSpectrumMethod)XmlHelper.LoadElementInt(parent, "SpectrumMethod");
			Normalized = XmlHelper.LoadElementBool(parent, "Normalized");
			// averaging
			AveragingType = (InspectraAveragingType)XmlHelper.LoadElementInt(parent, "AveragingType");
			NumberOfAverages = XmlHelper.LoadElementInt(parent, "NumberOfAverages");
			// Enhanced Spectrum
			MultiplicationFactor = XmlHelper.LoadElementDouble(parent, "factor", 1);
			RMSMethod = (InspectraRMSMethod)XmlHelper.LoadElementInt(parent, "rmsMethod", 0);
			EvaluationAveragingType = (InspectraEvaluationAveragingType)XmlHelper.LoadElementInt(parent, "evaluationAveragingType", 0);
			ExpressionTimebase = XmlHelper.LoadElementInt(parent, "expressionTimebase", 1000000);
			AverageSignals = XmlHelper.LoadElementBool(parent, "averageSignals", false);
			// Non-constant sample frequency spectrum:
			SpeedType = (InspectraSpeedType)XmlHelper.LoadElementInt(parent, "SpeedType", 0);
			SpeedSignalUnit = (InspectraUnit)XmlHelper.LoadElementInt(parent, "SpeedSignalUnit", 12);
			LengthSignalUnit = (InspectraUnit)XmlHelper.LoadElementInt(parent, "LengthSignalUnit", 48);
			OrderEnable = XmlHelper.LoadElementBool(parent, "OrderEnable", false);
			OrderResolution = XmlHelper.LoadElementDouble(parent, "OrderResolution", OrderCalculationProperties.ResolutionDefault);
			OrderPulsesPerRevolution = XmlHelper.LoadElementInt(parent, "OrderPulsesPerRevolution", 1);
			OrderMode = (InspectraOrderMode)XmlHelper.LoadElementInt(parent, "OrderMode", 0);
			StartLength = XmlHelper.LoadElementDouble(parent, "StartLength", 0);
			// Assigns the field bUseAllBins directly, while SaveToXml reads the UseAllBins
			// property.
			bUseAllBins = XmlHelper.LoadElementBool(parent, "UseAllBins", false);

			// bandfunctions
			bandFunctions.LoadFromXml(parent, "ChosenFunctions");
		}
		#endregion

		public override SpectrumCalculationProperties Clone()
		{
			// The parameterless constructor starts with bUseAllBins = false. The return type is
			// the base class, so callers must cast to reach the Inspectra-specific type.
			var ccp = new InspectraSpectrumCalculationPropertiesBase();
			CopyEverythingTo(ccp);
			return ccp;
		}
	}
}
