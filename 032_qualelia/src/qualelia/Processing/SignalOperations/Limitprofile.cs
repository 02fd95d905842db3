using System;
using System.Globalization;
using System.Xml;
using cytaRio.Shared.PQU;

namespace qualelia.Processing.SignalOperations
{
    /// <summary>
    /// The limits of a PQU limit profile: one value per harmonic order (index = order); -1 means
    /// "no limit".
    /// </summary>
    public class LimitprofileStatistic
    {
        /// <summary>Type shown for a view object that has no profile.</summary>
        public const PQULimitProfileType LimitProfileTypeDefault = PQULimitProfileType.Individual;

        /// <summary>Harmonic orders 0..50.</summary>
        public const int DefaultCount = 51;

        public LimitprofileStatistic() : this(DefaultCount) { }

        public LimitprofileStatistic(int count)
        {
            Values = new double[count];
            for (int i = 0; i < count; i++)
                Values[i] = -1;
        }

        public double[] Values { get; private set; }

        /// <summary>The limit of a harmonic order (GetValueOfStatistic under the trigger editor's name).</summary>
        public double GetValue(int order) => GetValueOfStatistic(order);

        public double GetValueOfStatistic(int order)
        {
            return order >= 0 && order < Values.Length ? Values[order] : -1;
        }

        public void SetValueOfStatistic(int order, double value)
        {
            if (order >= 0 && order < Values.Length)
                Values[order] = value;
        }

        public LimitprofileStatistic Clone()
        {
            LimitprofileStatistic clone = new LimitprofileStatistic(0);
            clone.Values = (double[])Values.Clone();
            return clone;
        }
    }

    /// <summary>
    /// A PQU harmonic limit profile: its name, type, the limit per harmonic order (Statistic) and the
    /// THD limit. Module default profiles are predefined and can't be edited, renamed or deleted.
    /// LimitProfileControl reaches the same object by the names iocl (type), iocm (module default)
    /// and iocn (THD limit, iock its value).
    /// </summary>
    public class Limitprofile
    {
        /// <summary>Name stem of new profiles; the editor appends 1, 2, ... until the name is free.</summary>
        public const string LimitProfileTemplateNameDefault = "LimitProfile";

        public Limitprofile(string name)
        {
            Name = name;
            LimitProfileType = LimitprofileStatistic.LimitProfileTypeDefault;
            Statistic = new LimitprofileStatistic();
            iocn = new LimitValue();
        }

        /// <summary>The name of the relative profile the harmonic level trigger takes first (no file gives the name of a default
        /// relative profile; without one of that name it takes the first relative profile).</summary>
        public const string DefaultRelativeProfileName = "Relative";

        public string Name { get; set; }
        public PQULimitProfileType LimitProfileType { get; set; }
        /// <summary>The profile's type and harmonic limits as the trigger editor names them.</summary>
        public PQULimitProfileType type => LimitProfileType;
        public LimitprofileStatistic limits => Statistic;
        public bool ModuleDefault { get; set; }
        public LimitprofileStatistic Statistic { get; private set; }

        public PQULimitProfileType iocl
        {
            get { return LimitProfileType; }
            set { LimitProfileType = value; }
        }

        public bool iocm
        {
            get { return ModuleDefault; }
            set { ModuleDefault = value; }
        }

        /// <summary>The THD limit.</summary>
        public LimitValue iocn { get; private set; }

        /// <summary>A single limit: its value (iock; -1: no limit).</summary>
        public class LimitValue
        {
            public double iock { get; set; } = -1;
        }

        public Limitprofile Clone()
        {
            Limitprofile clone = new Limitprofile(Name);
            clone.LimitProfileType = LimitProfileType;
            clone.ModuleDefault = ModuleDefault;
            clone.Statistic = Statistic != null ? Statistic.Clone() : null;
            clone.iocn.iock = iocn.iock;
            return clone;
        }

        /// <summary>
        /// The profile as an element of <paramref name="doc"/>; the editor compares the OuterXml of
        /// two profiles to find changes.
        /// </summary>
        public XmlElement SaveToXml(XmlDocument doc)
        {
            XmlElement element = doc.CreateElement("LimitProfile");
            element.SetAttribute("Name", Name ?? string.Empty);
            element.SetAttribute("Type", LimitProfileType.ToString());
            element.SetAttribute("ModuleDefault", ModuleDefault ? "1" : "0");
            element.SetAttribute("THD", iocn.iock.ToString(CultureInfo.InvariantCulture));
            if (Statistic != null)
            {
                for (int i = 0; i < Statistic.Values.Length; i++)
                {
                    XmlElement limit = doc.CreateElement("Limit");
                    limit.SetAttribute("Order", i.ToString(CultureInfo.InvariantCulture));
                    limit.SetAttribute("Value", Statistic.Values[i].ToString(CultureInfo.InvariantCulture));
                    element.AppendChild(limit);
                }
            }
            return element;
        }

        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }
}
