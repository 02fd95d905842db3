// Stand-in for the Dundas gauge control: scales, their labels and tick marks, pointers and
// ranges. Sizes are in percent of the gauge's smaller side unless a comment says otherwise.
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Dundas.Gauges.WinControl
{
    public abstract class ScaleBase : NamedElement
    {
        public double Minimum { get => Get(0d); set => Set(value); }
        public double Maximum { get => Get(100d); set => Set(value); }
        public bool Reversed { get => Get(false); set => Set(value); }
        public bool Logarithmic { get => Get(false); set => Set(value); }
        public float Width { get => Get(3f); set => Set(value); }
        /// <summary>Shadow offset in pixels.</summary>
        public float ShadowOffset { get => Get(0f); set => Set(value); }
        public Color FillColor { get => Get(Color.DimGray); set => Set(value); }
        public GradientType FillGradientType { get => Get(GradientType.None); set => Set(value); }
        public Color FillGradientEndColor { get => Get(Color.Gray); set => Set(value); }
        public Color BorderColor { get => Get(Color.Black); set => Set(value); }
        /// <summary>Tick marks are drawn over the ranges instead of under them.</summary>
        public bool TickMarksOnTop { get => Get(false); set => Set(value); }

        [XmlIgnore]
        public bool Selected { get => Get(false); set => Set(value); }

        internal abstract LabelStyle Labels { get; }
        internal abstract TickMark MajorTicks { get; }
        internal abstract TickMark MinorTicks { get; }

        /// <summary>Position of a value along the scale, 0 at its start and 1 at its end.</summary>
        internal double Fraction(double value)
        {
            double min = Minimum, max = Maximum;
            if (double.IsNaN(value)) value = min;
            value = Math.Max(Math.Min(value, Math.Max(min, max)), Math.Min(min, max));
            double f;
            if (Logarithmic && min > 0 && value > 0)
                f = (Math.Log10(value) - Math.Log10(min)) / (Math.Log10(max) - Math.Log10(min));
            else
                f = (value - min) / (max - min);
            if (double.IsNaN(f) || double.IsInfinity(f)) f = 0;
            return Reversed ? 1 - f : f;
        }
    }

    public class CircularScale : ScaleBase
    {
        public CircularScale()
        {
            GaugePivotPoint = Part(new GaugeLocation());
            GaugePivotPoint.X = GaugePivotPoint.Y = 50;
            LabelStyle = Part(new CircularLabelStyle());
            MajorTickMark = Part(new CircularMajorTickMark());
            MinorTickMark = Part(new CircularMinorTickMark());
        }

        /// <summary>Centre of the scale in percent of the gauge's area.</summary>
        public GaugeLocation GaugePivotPoint { get; }
        public float Radius { get => Get(37f); set => Set(value); }
        /// <summary>Degrees clockwise from the bottom of the gauge.</summary>
        public float StartAngle { get => Get(20f); set => Set(value); }
        public float SweepAngle { get => Get(320f); set => Set(value); }
        public CircularLabelStyle LabelStyle { get; }
        public CircularMajorTickMark MajorTickMark { get; }
        public CircularMinorTickMark MinorTickMark { get; }

        internal override LabelStyle Labels => LabelStyle;
        internal override TickMark MajorTicks => MajorTickMark;
        internal override TickMark MinorTicks => MinorTickMark;
    }

    public class LinearScale : ScaleBase
    {
        public LinearScale()
        {
            LabelStyle = Part(new LinearLabelStyle());
            MajorTickMark = Part(new LinearMajorTickMark());
            MinorTickMark = Part(new LinearMinorTickMark());
        }

        /// <summary>Room before the scale's start, in percent of the gauge's length.</summary>
        public float StartMargin { get => Get(8f); set => Set(value); }
        public float EndMargin { get => Get(8f); set => Set(value); }
        /// <summary>Place of the scale across the gauge, in percent of its width.</summary>
        public float Position { get => Get(50f); set => Set(value); }
        public LinearLabelStyle LabelStyle { get; }
        public LinearMajorTickMark MajorTickMark { get; }
        public LinearMinorTickMark MinorTickMark { get; }

        internal override LabelStyle Labels => LabelStyle;
        internal override TickMark MajorTicks => MajorTickMark;
        internal override TickMark MinorTicks => MinorTickMark;
    }

    /// <summary>The value labels written at the major tick marks.</summary>
    public abstract class LabelStyle : GaugeObject
    {
        private static readonly Font DefaultFont = new Font(FontFamily.GenericSansSerif, 9f);

        /// <summary>A numeric format such as "F2"; empty for the general format.</summary>
        public string FormatString { get => Get(string.Empty); set => Set(value); }
        public float DistanceFromScale { get => Get(14f); set => Set(value); }
        public Placement Placement { get => Get(Placement.Inside); set => Set(value); }
        public Font Font { get => Get(DefaultFont); set => Set(value); }
        public FontUnit FontUnit { get => Get(FontUnit.Default); set => Set(value); }
        /// <summary>Extra rotation of each label in degrees.</summary>
        public float FontAngle { get => Get(0f); set => Set(value); }
        public Color TextColor { get => Get(Color.Black); set => Set(value); }
        public bool ShowEndLabels { get => Get(true); set => Set(value); }
    }

    public class CircularLabelStyle : LabelStyle
    {
        /// <summary>Labels turn with the scale.</summary>
        public bool RotateLabels { get => Get(false); set => Set(value); }
        /// <summary>Turned labels may stand on their head; otherwise they are flipped upright.</summary>
        public bool AllowUpsideDown { get => Get(false); set => Set(value); }
    }

    public class LinearLabelStyle : LabelStyle { }

    public abstract class TickMark : GaugeObject
    {
        public bool Visible { get => Get(true); set => Set(value); }
        /// <summary>Distance between marks in scale units; NaN chooses one.</summary>
        public double Interval { get => Get(double.NaN); set => Set(value); }
        public float Width { get => Get(2f); set => Set(value); }
        public float Length { get => Get(10f); set => Set(value); }
        public float DistanceFromScale { get => Get(0f); set => Set(value); }
        public Placement Placement { get => Get(Placement.Inside); set => Set(value); }
        public MarkerStyle Shape { get => Get(MarkerStyle.Rectangle); set => Set(value); }
        public Color FillColor { get => Get(Color.Black); set => Set(value); }
        public Color BorderColor { get => Get(Color.Black); set => Set(value); }
        /// <summary>Border width in pixels.</summary>
        public int BorderWidth { get => Get(0); set => Set(value); }
    }

    public class CircularMajorTickMark : TickMark { }

    public class CircularMinorTickMark : TickMark
    {
        public CircularMinorTickMark()
        {
            Width = 1;
            Length = 5;
        }
    }

    public class LinearMajorTickMark : TickMark { }

    public class LinearMinorTickMark : TickMark
    {
        public LinearMinorTickMark()
        {
            Width = 1;
            Length = 5;
        }
    }

    public abstract class PointerBase : NamedElement
    {
        /// <summary>Name of the input value the pointer shows.</summary>
        public string ValueSource { get => Get(string.Empty); set => Set(value); }
        /// <summary>Name of the scale the pointer follows; the first scale when none matches.</summary>
        public string ScaleName { get => Get("Default"); set => Set(value); }
        public Placement Placement { get => Get(Placement.Cross); set => Set(value); }
        public float Width { get => Get(5f); set => Set(value); }
        public float DistanceFromScale { get => Get(0f); set => Set(value); }
        public MarkerStyle MarkerStyle { get => Get(MarkerStyle.Triangle); set => Set(value); }
        public float MarkerLength { get => Get(10f); set => Set(value); }
        public BarStart BarStart { get => Get(BarStart.InnerEnd); set => Set(value); }
        public Color FillColor { get => Get(Color.OrangeRed); set => Set(value); }
        public GradientType FillGradientType { get => Get(GradientType.None); set => Set(value); }
        public Color FillGradientEndColor { get => Get(Color.DarkRed); set => Set(value); }
        public Color BorderColor { get => Get(Color.DarkRed); set => Set(value); }
        /// <summary>Border width in pixels.</summary>
        public int BorderWidth { get => Get(1); set => Set(value); }
        /// <summary>Shadow offset in pixels.</summary>
        public float ShadowOffset { get => Get(2f); set => Set(value); }

        [XmlIgnore]
        public bool Selected { get => Get(false); set => Set(value); }

        /// <summary>The value of the input value named by ValueSource; NaN when there is none.</summary>
        internal double CurrentValue
        {
            get
            {
                InputValue v = Container?.Values.GetByName(ValueSource) as InputValue;
                return v != null ? v.Value : double.NaN;
            }
        }
    }

    public class CircularPointer : PointerBase
    {
        public CircularPointerType Type { get => Get(CircularPointerType.Needle); set => Set(value); }
        public NeedleStyle NeedleStyle { get => Get(NeedleStyle.Tapered); set => Set(value); }
        public bool CapVisible { get => Get(true); set => Set(value); }
        public bool CapOnTop { get => Get(true); set => Set(value); }
        public bool CapReflection { get => Get(false); set => Set(value); }
        public float CapWidth { get => Get(12f); set => Set(value); }
    }

    public class LinearPointer : PointerBase
    {
        public LinearPointerType Type { get => Get(LinearPointerType.Marker); set => Set(value); }
        public ThermometerStyle ThermometerStyle { get => Get(ThermometerStyle.Standard); set => Set(value); }
        public float ThermometerBulbSize { get => Get(15f); set => Set(value); }
        /// <summary>Distance of the bulb before the scale's start.</summary>
        public float ThermometerBulbOffset { get => Get(3f); set => Set(value); }
    }

    /// <summary>A coloured band along a scale from StartValue to EndValue.</summary>
    public abstract class RangeBase : NamedElement
    {
        public string ScaleName { get => Get("Default"); set => Set(value); }
        public double StartValue { get => Get(70d); set => Set(value); }
        public double EndValue { get => Get(100d); set => Set(value); }
        public float StartWidth { get => Get(10f); set => Set(value); }
        public float EndWidth { get => Get(10f); set => Set(value); }
        public float DistanceFromScale { get => Get(0f); set => Set(value); }
        public Placement Placement { get => Get(Placement.Inside); set => Set(value); }
        public Color FillColor { get => Get(Color.Red); set => Set(value); }

        [XmlIgnore]
        public bool Selected { get => Get(false); set => Set(value); }
    }

    public class CircularRange : RangeBase { }

    public class LinearRange : RangeBase { }
}
