/*
 * Value-axis settings persisted in two places: registry profile entries under the AxisValue
 * section and an AxisValue XML element. The constructor loads the registry first, so XML loading
 * falls back to those values for most fields. The manual min and max are DynValueSettings, read
 * either from a legacy pair of numbers or from extended child elements, and always written in the
 * extended form. A static helper gives the amplitude scaling factor.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
  public class AxisValueSettings : MainRegistrySettings
  {
    private const string section = "AxisValue";
    public const double DEF_MIN = -1.0;
    public const double DEF_MAX = 1.0;
    public double min { get; set; }
    public double max { get; set; }
    public Notation notation;
    public Position prefPosition;
    public ScaleType scaleType;
    public ScalingMode scalingMode;
    public DynValueSettings minManual;
    public DynValueSettings maxManual;
    public bool hidden;
    public cytaRio.Shared.Inspectra.InspectraAmplitudeScaling amplitudeScaling;

    /// <summary>
    /// Manual bounds start static at -1 and 1, before the registry load.
    /// </summary>
    public AxisValueSettings(FFTView.ViewMode mode)
      : base(mode)
    {
      this.minManual = new DynValueSettings(-1.0);
      this.maxManual = new DynValueSettings(1.0);
      this.LoadFromRegistry();
    }

    public void LoadFromRegistry()
    {
      this.notation = (Notation) this.Profiler.ReadProfileInt("AxisValue", "notation", 0);
      this.prefPosition = (Position) this.Profiler.ReadProfileInt("AxisValue", "position", 0);
      this.scalingMode = (ScalingMode) this.Profiler.ReadProfileInt("AxisValue", "mode", 1);
      this.min = this.Profiler.ReadProfileDouble("AxisValue", "min", -1.0);
      this.max = this.Profiler.ReadProfileDouble("AxisValue", "max", 1.0);
      this.scaleType = (ScaleType) this.Profiler.ReadProfileInt("AxisValue", "scalingType", 0);
      this.amplitudeScaling = (cytaRio.Shared.Inspectra.InspectraAmplitudeScaling) this.Profiler.ReadProfileInt("AxisValue", "ampitudeScaling", 0);
      // Hidden is not stored in the registry and always starts false.
      this.hidden = false;
    }

    public void SaveToRegistry()
    {
      this.Profiler.WriteProfileInt("AxisValue", "notation", (int) this.notation);
      this.Profiler.WriteProfileInt("AxisValue", "position", (int) this.prefPosition);
      this.Profiler.WriteProfileInt("AxisValue", "mode", (int) this.scalingMode);
      this.Profiler.WriteProfileDouble("AxisValue", "min", this.min);
      this.Profiler.WriteProfileDouble("AxisValue", "max", this.max);
      this.Profiler.WriteProfileInt("AxisValue", "scalingType", (int) this.scaleType);
      this.Profiler.WriteProfileInt("AxisValue", "ampitudeScaling", (int) this.amplitudeScaling);
    }

    public static AxisValueSettings LoadFromXml(FFTView.ViewMode mode, XmlNode node)
    {
      node = node["AxisValue"];
      AxisValueSettings axisValueSettings = new AxisValueSettings(mode);
      axisValueSettings.LoadFromXmlInternal(node);
      return axisValueSettings;
    }

    /// <summary>
    /// Absent elements keep the registry-loaded value, except hidden, scalingType and
    /// amplitudeScaling, which fall back to false or 0.
    /// </summary>
    protected virtual void LoadFromXmlInternal(XmlNode node)
    {
      this.notation = (Notation) qualelia.View.Utility.XmlHelper.LoadElementInt(node, "notation", (int) this.notation);
      this.prefPosition = (Position) qualelia.View.Utility.XmlHelper.LoadElementInt(node, "position", (int) this.prefPosition);
      this.scalingMode = (ScalingMode) qualelia.View.Utility.XmlHelper.LoadElementInt(node, "mode", (int) this.scalingMode);
      this.min = qualelia.View.Utility.XmlHelper.LoadElementDouble(node, "min", this.min);
      this.max = qualelia.View.Utility.XmlHelper.LoadElementDouble(node, "max", this.max);
      double elementDouble1 = qualelia.View.Utility.XmlHelper.LoadElementDouble(node, "manualmin", double.NaN);
      double elementDouble2 = qualelia.View.Utility.XmlHelper.LoadElementDouble(node, "manualmax", double.NaN);
      // Legacy numbers are used only when both are present; if either is missing, both ends are
      // read from the extended elements.
      if (double.IsNaN(elementDouble1) || double.IsNaN(elementDouble2))
      {
        this.minManual.LoadFromXml(node["manualMinExtended"]);
        this.maxManual.LoadFromXml(node["manualMaxExtended"]);
      }
      else
      {
        this.minManual.SetStatic(elementDouble1);
        this.maxManual.SetStatic(elementDouble2);
      }
      this.hidden = qualelia.View.Utility.XmlHelper.LoadElementBool(node, "hidden", false);
      this.scaleType = (ScaleType) qualelia.View.Utility.XmlHelper.LoadElementInt(node, "scalingType", 0);
      this.amplitudeScaling = (cytaRio.Shared.Inspectra.InspectraAmplitudeScaling) qualelia.View.Utility.XmlHelper.LoadElementInt(node, "amplitudeScaling", 0);
    }

    public void SaveToXml(XmlTextWriter xmlOut)
    {
      xmlOut.WriteStartElement("AxisValue");
      this.SaveToXmlInternal(xmlOut);
      xmlOut.WriteEndElement();
    }

    protected virtual void SaveToXmlInternal(XmlTextWriter xmlOut)
    {
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "notation", (int) this.notation);
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "position", (int) this.prefPosition);
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "mode", (int) this.scalingMode);
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "min", this.min);
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "max", this.max);
      // Manual bounds are written only as extended elements, never as the legacy
      // manualmin/manualmax pair.
      xmlOut.WriteStartElement("manualMinExtended");
      this.minManual.SaveToXml(xmlOut);
      xmlOut.WriteEndElement();
      xmlOut.WriteStartElement("manualMaxExtended");
      this.maxManual.SaveToXml(xmlOut);
      xmlOut.WriteEndElement();
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "hidden", this.hidden);
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "scalingType", (int) this.scaleType);
      qualelia.View.Utility.XmlHelper.AddElement(xmlOut, "amplitudeScaling", (int) this.amplitudeScaling);
    }

    /// <summary>
    /// Peak or a band spectrum gives 1, peak-to-peak gives 2, and any other scaling gives
    /// 1/sqrt(2), about 0.7071.
    /// </summary>
    public static double GetAmplitudeScalingFactor(cytaRio.Shared.Inspectra.InspectraAmplitudeScaling amplitudeScaling, bool bBandSpectrum)
    {
      if (amplitudeScaling == cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.Peak | bBandSpectrum)
        return 1.0;
      if (amplitudeScaling == cytaRio.Shared.Inspectra.InspectraAmplitudeScaling.PeakToPeak)
        return 2.0;
      return 1.0 / Math.Sqrt(2.0);
    }

    /// <summary>
    /// Acts only when both bounds are static and max is not above min; max then becomes min + 1, so
    /// 5 and 3 give 6.
    /// </summary>
    public void ValidateManualMinAndMax()
    {
      if (!this.minManual.IsStatic() || !this.maxManual.IsStatic() || this.maxManual.DefaultValue > this.minManual.DefaultValue)
        return;
      this.maxManual.DefaultValue = this.minManual.DefaultValue + 1.0;
    }

    /// <summary>
    /// Builds through the constructor, which reads the registry, and then overwrites every
    /// persisted field with this instance's values.
    /// </summary>
    public AxisValueSettings Clone()
    {
      return new AxisValueSettings(this.Mode)
      {
        notation = this.notation,
        prefPosition = this.prefPosition,
        scaleType = this.scaleType,
        scalingMode = this.scalingMode,
        min = this.min,
        max = this.max,
        minManual = this.minManual,
        maxManual = this.maxManual,
        hidden = this.hidden,
        amplitudeScaling = this.amplitudeScaling
      };
    }
  }
}
