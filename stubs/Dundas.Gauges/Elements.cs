// Stand-in for the Dundas gauge control: the element model (named elements and their
// collections, gauges, indicators, input values). Every change repaints the owning container.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Dundas.Gauges.WinControl
{
    /// <summary>Base of every part of a gauge: keeps its property values and its owner.</summary>
    public abstract class GaugeObject
    {
        internal object owner;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        protected T Get<T>(T defaultValue, [CallerMemberName] string name = null)
        {
            object v;
            return values.TryGetValue(name, out v) ? (T)v : defaultValue;
        }

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            values[name] = value;
            Invalidate();
        }

        protected T Part<T>(T part) where T : GaugeObject
        {
            part.owner = this;
            return part;
        }

        internal GaugeContainer Container
        {
            get
            {
                object o = owner;
                while (o is GaugeObject) o = ((GaugeObject)o).owner;
                return o as GaugeContainer;
            }
        }

        internal virtual void Invalidate()
        {
            GaugeContainer gc = Container;
            if (gc != null) gc.RequestPaint(0);
        }
    }

    public abstract class NamedElement : GaugeObject
    {
        public string Name { get => Get("Default"); set => Set(value); }

        /// <summary>The collection that holds this element.</summary>
        [XmlIgnore]
        public NamedCollection Collection => owner as NamedCollection;

        /// <summary>The element this one belongs to: the gauge of a scale, pointer or range, the parent of a gauge.</summary>
        [XmlIgnore]
        public virtual NamedElement ParentElement => Collection?.owner as NamedElement;

        /// <summary>A deep copy that belongs to no collection.</summary>
        public object Clone()
        {
            var copy = (NamedElement)Activator.CreateInstance(GetType());
            GaugeXml.Read(GaugeXml.Write(this, "Element", false), copy, false);
            return copy;
        }
    }

    public abstract class NamedCollection : GaugeObject, IEnumerable
    {
        protected readonly List<NamedElement> items = new List<NamedElement>();

        protected NamedCollection(object owner)
        {
            this.owner = owner;
        }

        internal abstract Type ItemType { get; }

        public int Count => items.Count;

        public NamedElement GetByName(string name)
        {
            return items.Find(i => i.Name == name);
        }

        public NamedElement GetByIndex(int index)
        {
            return items[index];
        }

        internal void AddItem(NamedElement item)
        {
            item.owner = this;
            items.Add(item);
            Invalidate();
        }

        internal bool RemoveItem(NamedElement item)
        {
            if (!items.Remove(item)) return false;
            item.owner = null;
            Invalidate();
            return true;
        }

        public void Clear()
        {
            foreach (NamedElement i in items) i.owner = null;
            items.Clear();
            Invalidate();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public abstract class NamedCollection<T> : NamedCollection, IEnumerable<T> where T : NamedElement
    {
        protected NamedCollection(object owner) : base(owner) { }

        internal override Type ItemType => typeof(T);

        public T this[int index] => (T)items[index];

        public void Add(T item) { AddItem(item); }

        public bool Remove(T item) { return RemoveItem(item); }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            foreach (NamedElement i in items) yield return (T)i;
        }
    }

    public class CircularGaugeCollection : NamedCollection<CircularGauge> { internal CircularGaugeCollection(object owner) : base(owner) { } }
    public class LinearGaugeCollection : NamedCollection<LinearGauge> { internal LinearGaugeCollection(object owner) : base(owner) { } }
    public class NumericIndicatorCollection : NamedCollection<NumericIndicator> { internal NumericIndicatorCollection(object owner) : base(owner) { } }
    public class StateIndicatorCollection : NamedCollection<StateIndicator> { internal StateIndicatorCollection(object owner) : base(owner) { } }
    public class CircularScaleCollection : NamedCollection<CircularScale> { internal CircularScaleCollection(object owner) : base(owner) { } }
    public class LinearScaleCollection : NamedCollection<LinearScale> { internal LinearScaleCollection(object owner) : base(owner) { } }
    public class CircularPointerCollection : NamedCollection<CircularPointer> { internal CircularPointerCollection(object owner) : base(owner) { } }
    public class LinearPointerCollection : NamedCollection<LinearPointer> { internal LinearPointerCollection(object owner) : base(owner) { } }
    public class CircularRangeCollection : NamedCollection<CircularRange> { internal CircularRangeCollection(object owner) : base(owner) { } }
    public class LinearRangeCollection : NamedCollection<LinearRange> { internal LinearRangeCollection(object owner) : base(owner) { } }

    public class InputValueCollection : NamedCollection<InputValue>
    {
        internal InputValueCollection(object owner) : base(owner) { }

        public InputValue Add(string name)
        {
            var v = new InputValue();
            v.Name = name;
            Add(v);
            return v;
        }
    }

    /// <summary>A named value that pointers and indicators show through their ValueSource.</summary>
    public class InputValue : NamedElement
    {
        public double Value { get => Get(0d); set => Set(value); }
    }

    /// <summary>A point in percent of the parent's area.</summary>
    public class GaugeLocation : GaugeObject
    {
        public float X { get => Get(0f); set => Set(value); }
        public float Y { get => Get(0f); set => Set(value); }
    }

    /// <summary>A size in percent of the parent's area.</summary>
    public class GaugeSize : GaugeObject
    {
        public float Width { get => Get(100f); set => Set(value); }
        public float Height { get => Get(100f); set => Set(value); }
    }

    /// <summary>The background and frame of the container or of a gauge.</summary>
    public class BackFrame : GaugeObject
    {
        public BackFrameShape FrameShape { get => Get(BackFrameShape.Circular); set => Set(value); }
        public BackFrameStyle FrameStyle { get => Get(BackFrameStyle.Simple); set => Set(value); }
        /// <summary>Frame width in percent of the smaller side.</summary>
        public float FrameWidth { get => Get(4f); set => Set(value); }
        public Color BackColor { get => Get(Color.WhiteSmoke); set => Set(value); }
        public GradientType BackGradientType { get => Get(GradientType.None); set => Set(value); }
        public Color BackGradientEndColor { get => Get(Color.Silver); set => Set(value); }
        /// <summary>Border width in pixels.</summary>
        public int BorderWidth { get => Get(1); set => Set(value); }
        /// <summary>Shadow offset in pixels.</summary>
        public float ShadowOffset { get => Get(0f); set => Set(value); }
    }

    /// <summary>An element with a place in the container or inside a parent element (named by Parent).</summary>
    public abstract class PlacedElement : NamedElement
    {
        protected PlacedElement()
        {
            Location = Part(new GaugeLocation());
            Size = Part(new GaugeSize());
        }

        public GaugeLocation Location { get; }
        public GaugeSize Size { get; }
        public int ZOrder { get => Get(0); set => Set(value); }

        [XmlIgnore]
        public bool Selected { get => Get(false); set => Set(value); }

        /// <summary>"CircularGauges.Name", "LinearGauges.Name", "NumericIndicators.Name" or empty for the container.</summary>
        public string Parent { get => Get(string.Empty); set => Set(value ?? string.Empty); }

        [XmlIgnore]
        public NamedElement ParentObject
        {
            get
            {
                GaugeContainer gc = Container;
                string p = Parent;
                int dot = p.IndexOf('.');
                if (gc == null || dot < 0) return null;
                NamedCollection c;
                switch (p.Substring(0, dot))
                {
                    case "CircularGauges": c = gc.CircularGauges; break;
                    case "LinearGauges": c = gc.LinearGauges; break;
                    case "NumericIndicators": c = gc.NumericIndicators; break;
                    case "StateIndicators": c = gc.StateIndicators; break;
                    default: return null;
                }
                NamedElement e = c.GetByName(p.Substring(dot + 1));
                return e == this ? null : e;
            }
        }

        public override NamedElement ParentElement => ParentObject;
    }

    public abstract class GaugeBase : PlacedElement
    {
        protected GaugeBase()
        {
            BackFrame = Part(new BackFrame());
        }

        public BackFrame BackFrame { get; }
    }

    public class CircularGauge : GaugeBase
    {
        public CircularGauge()
        {
            Scales = Part(new CircularScaleCollection(null));
            Pointers = Part(new CircularPointerCollection(null));
            Ranges = Part(new CircularRangeCollection(null));
        }

        public CircularScaleCollection Scales { get; }
        public CircularPointerCollection Pointers { get; }
        public CircularRangeCollection Ranges { get; }
    }

    public class LinearGauge : GaugeBase
    {
        public LinearGauge()
        {
            BackFrame.FrameShape = BackFrameShape.Rectangular;
            Scales = Part(new LinearScaleCollection(null));
            Pointers = Part(new LinearPointerCollection(null));
            Ranges = Part(new LinearRangeCollection(null));
        }

        public LinearScaleCollection Scales { get; }
        public LinearPointerCollection Pointers { get; }
        public LinearRangeCollection Ranges { get; }
    }

    /// <summary>Shows a number (or, as LedDisplay, the OffString text) in digit cells.</summary>
    public class NumericIndicator : PlacedElement
    {
        public string ValueSource { get => Get(string.Empty); set => Set(value); }
        /// <summary>The value shown when no ValueSource names an input value; NaN shows OffString.</summary>
        public double Value { get => Get(double.NaN); set => Set(value); }
        /// <summary>Values outside Minimum..Maximum show OutOfRangeString; NaN means no limit.</summary>
        public double Minimum { get => Get(double.NaN); set => Set(value); }
        public double Maximum { get => Get(double.NaN); set => Set(value); }
        public string OffString { get => Get(string.Empty); set => Set(value); }
        public string OutOfRangeString { get => Get("Error"); set => Set(value); }
        public int Digits { get => Get(6); set => Set(value); }
        public int Decimals { get => Get(2); set => Set(value); }
        public bool ShowDecimalPoint { get => Get(true); set => Set(value); }
        public bool ShowLeadingZeros { get => Get(false); set => Set(value); }
        public ShowSign ShowSign { get => Get(ShowSign.NegativeOnly); set => Set(value); }
        public NumericIndicatorStyle IndicatorStyle { get => Get(NumericIndicatorStyle.SevenSegment); set => Set(value); }
        public ResizeMode ResizeMode { get => Get(ResizeMode.MaintainAspectRatio); set => Set(value); }
        public Font Font { get => Get(DefaultFont); set => Set(value); }
        private static readonly Font DefaultFont = new Font(FontFamily.GenericMonospace, 8.25f);
        public Color DigitColor { get => Get(Color.LimeGreen); set => Set(value); }
        public Color DecimalColor { get => Get(Color.LimeGreen); set => Set(value); }
        /// <summary>Colour of unlit segments; Color.Empty draws none.</summary>
        public Color LedDimColor { get => Get(Color.Empty); set => Set(value); }
        public Color SeparatorColor { get => Get(Color.DimGray); set => Set(value); }
        /// <summary>Separator width in pixels (Mechanical style).</summary>
        public float SeparatorWidth { get => Get(1f); set => Set(value); }
        public Color BackColor { get => Get(Color.Black); set => Set(value); }
        public GradientType BackGradientType { get => Get(GradientType.None); set => Set(value); }
        public Color BackGradientEndColor { get => Get(Color.DimGray); set => Set(value); }
        public Color BorderColor { get => Get(Color.Gray); set => Set(value); }
        public int BorderWidth { get => Get(1); set => Set(value); }
        public float ShadowOffset { get => Get(0f); set => Set(value); }
        /// <summary>Repaints per second at most; 0 repaints at once.</summary>
        public double RefreshRate { get => Get(0d); set => Set(value); }

        internal override void Invalidate()
        {
            GaugeContainer gc = Container;
            if (gc != null) gc.RequestPaint(RefreshRate);
        }
    }

    /// <summary>A placed element other elements can sit in; the stand-in draws nothing for it.</summary>
    public class StateIndicator : PlacedElement
    {
    }

    public class HitTestResult
    {
        internal HitTestResult(object o)
        {
            Object = o;
        }

        public bool Success => Object != null;
        public object Object { get; }
    }
}
