/*
 * Wraps settings objects from the client data layer in adapter classes so dialog controls can bind
 * to them. Their properties read and write straight through to the wrapped objects. AxisForView
 * exposes an AxisBaseSettings and fills in the unit when the axis type becomes percentage or
 * angular. DeltaZoneSettingsForGridView combines a DeltaZoneSettings, an optional ViewBandMetadata
 * and the curve list of an AcSettings, and looks up its CurveId in that list to build display
 * names and CurveForCombo items. CurveForCombo pairs a curve id with the text a combo box shows
 * for it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using qualelia.Client;
using qualelia.Client.Data;
using qualelia.View.Utility;

namespace qualelia.View.FFT.Dialogs
{
    /// <summary>
    /// Every property below dereferences AxisBaseSettings, so an instance made with the
    /// parameterless constructor throws on property access until that field is assigned.
    /// </summary>
    public class AxisForView
    {
        public AxisBaseSettings AxisBaseSettings;

        public bool MainAxis;

        public AxisForView()
        {
        }

        public AxisForView(
            AxisBaseSettings axisBaseSettings,
            bool bMainAxis
            )
        {
            AxisBaseSettings = axisBaseSettings;

            MainAxis = bMainAxis;
        }

        public String Unit
        {
            get
            {
                return AxisBaseSettings.ValueUnit;
            }
            set
            {
                AxisBaseSettings.ValueUnit = value;
            }
        }

        public AxisBaseType AxisType
        {
            get
            {
                return AxisBaseSettings.AxisType;
            }
            // The type is stored first, then the unit is overwritten with "%" for Percentage and
            // with "°" for both angular types; any other type keeps the current unit, so switching
            // from Percentage to another type leaves "%" in place.
            set
            {
                AxisBaseSettings.AxisType = value;

                if ((value == AxisBaseType.Percentage))
                {
                    AxisBaseSettings.ValueUnit = "%";
                }
                else if ((value == AxisBaseType.Angular360)
                            || (value == AxisBaseType.Angular720))
                {
                    AxisBaseSettings.ValueUnit = "°";
                }
            }
        }

        public Position Position
        {
            get
            {
                return AxisBaseSettings.Position;
            }
            set
            {
                AxisBaseSettings.Position = value;
            }
        }

        public Notation Notation
        {
            get
            {
                return AxisBaseSettings.Notation;
            }
            set
            {
                AxisBaseSettings.Notation = value;
            }
        }

        public bool TickGenerator
        {
            get
            {
                return AxisBaseSettings.TickGenerator;
            }
            set
            {
                AxisBaseSettings.TickGenerator = value;
            }
        }

        public DynValueSettings DynSettings
        {
            get
            {
                return AxisBaseSettings.DynSettings;
            }
            set
            {
                AxisBaseSettings.DynSettings = value;
            }
        }

        public bool Show
        {
            get
            {
                return AxisBaseSettings.Visible;
            }
            set
            {
                AxisBaseSettings.Visible = value;
            }
        }
    }

    /// <summary>
    /// Item for a combo box, which displays an object item through ToString, here the Name.
    /// </summary>
    public class CurveForCombo
    {
        /// <summary>
        /// Guid.Empty stands for no specific curve; DeltaZoneSettingsForGridView pairs it with the
        /// localized "All" text.
        /// </summary>
        public Guid CurveId;

        public String Name;

        public CurveForCombo(Guid id, String name)
        {
            CurveId = id;

            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }


    /// <summary>
    /// Binding row for one delta zone. Edits go to Settings and, where present, to
    /// SpectrumBandMetadata, and the curve shown is resolved from the AcSettings curve list by
    /// CurveId.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
    public class DeltaZoneSettingsForGridView : IComparable
    {
        public DeltaZoneSettings Settings;

        public IChannelIdParser Parser;

        public ViewBandMetadata SpectrumBandMetadata;

        public Guid CurveId;

        /// <summary>
        /// Holds the curve list that CurveId is resolved against; CurveSettings and GroupString
        /// return null or empty when it is null.
        /// </summary>
        AcSettings acSettings;

        /// <summary>
        /// SpectrumBandMetadata is left at its default null, so Enabled and Color then read from
        /// Settings alone.
        /// </summary>
        public DeltaZoneSettingsForGridView()
        {
            acSettings = null;

            CurveId = Guid.Empty;

            Settings = null;

            Parser = null;
        }

        public DeltaZoneSettingsForGridView(
            AcSettings acSettings,
            Guid curveId,
            DeltaZoneSettings settings,
            IChannelIdParser parser
            )
        {
            this.acSettings = acSettings;

            CurveId = curveId;

            Settings = settings;

            Parser = parser;
        }

        public DeltaZoneSettingsForGridView(AcSettings acSettings, Guid curveId, DeltaZoneSettings settings, IChannelIdParser parser, ViewBandMetadata spectrumBandMetadata)
        {
            this.acSettings = acSettings;

            CurveId = curveId;

            Settings = settings;

            Parser = parser;

            SpectrumBandMetadata = spectrumBandMetadata;
        }

        public AcSettings AcSettings
        {
            get { return acSettings; }
            set { acSettings = value; }
        }

        public CurveForCombo CurveForCombo
        {
            get
            {
                // Name rule: GetDescription when a Parser is set, otherwise InspectraId, falling
                // back to DataId when InspectraId is null or empty. When no curve matches,
                // including CurveId == Guid.Empty, an "All" item with Guid.Empty is returned.
                CurveSettings curveCandidate = acSettings.curveSettingsList.Find(x => x.CurveId == CurveId) as CurveSettings;

                if (curveCandidate != null)
                {
                    String curveName = (Parser != null) ?
                        curveCandidate.GetDescription(Parser) :
                        String.IsNullOrEmpty(curveCandidate.InspectraId) ? curveCandidate.DataId : curveCandidate.InspectraId;
                   
                    return new CurveForCombo(curveCandidate.CurveId, curveName);
                }

                return new CurveForCombo(Guid.Empty, Properties.Resources.All);
            }
            set
            {
                CurveForCombo c = value as CurveForCombo;

                // A null selection leaves both ids unchanged.
                if (c == null) return;

                CurveId = c.CurveId;

                // CurveId and Settings.CurveChannelId are kept in step, so Settings must be
                // non-null when a curve is picked.
                Settings.CurveChannelId = c.CurveId;
            }
        }

        public CurveSettings CurveSettings
        {
            get
            {
                if (acSettings == null) return null;

                // Returns the first curve with a matching id, or null if none matches.
                for (int i = 0; i < acSettings.curveSettingsList.Count; i++)
                {
                    if (acSettings.curveSettingsList[i].CurveId == CurveId)
                        return acSettings.curveSettingsList[i];
                }

                return null;
            }
        }

        public String GroupString
        {
            get
            {
                // Uses the same name rule as the CurveForCombo getter, but returns an empty string
                // rather than an "All" label when no curve matches or acSettings is null.
                if (CurveSettings == null) return string.Empty;

                if (acSettings == null) return string.Empty;

                CurveSettings curveSettings = acSettings.curveSettingsList.Find(x => x.CurveId == CurveId) as CurveSettings;

                if (curveSettings == null) return string.Empty;

                String curveName = (Parser != null) ?
                    curveSettings.GetDescription(Parser) :
                    String.IsNullOrEmpty(curveSettings.InspectraId) ? curveSettings.DataId : curveSettings.InspectraId;

                return curveName;
            }
        }

        public bool Enabled
        {
            get
            {
                // Band metadata takes precedence when reading. The setter writes to both objects,
                // which keeps them equal after an edit.
                if (SpectrumBandMetadata != null) return SpectrumBandMetadata.ShowBand;

                if (Settings == null) return false;

                return Settings.Enabled;
            }
            set
            {
                if (SpectrumBandMetadata != null) SpectrumBandMetadata.ShowBand = value;

                if (Settings != null) Settings.Enabled = value;
            }
        }

        /// <summary>
        /// Exposes the row itself as a property value, which orders through CompareTo below.
        /// </summary>
        public DeltaZoneSettingsForGridView ComparisonObjectForSorting
        {
            get
            {
                return this;
            }
        }

        public Color Color
        {
            get
            {
                // Read from Settings only, even when band metadata exists, while the setter writes
                // both.
                if (Settings == null) return Color.Empty;

                return Settings.Color;
            }
            set
            {
                if (SpectrumBandMetadata != null) SpectrumBandMetadata.Color = value;

                if (Settings != null) Settings.Color = value;
            }
        }

        public String DeltaString
        {
            get
            {
                if (Settings == null) return string.Empty;

                // A negative BandNumber marks a zone that is not tied to a spectrum band. Its
                // delta comes from DynSettingsDelta.DefaultValue and can be edited. Banded zones
                // show DeltaDescription, and writes to them are ignored.
                if (Settings.BandNumber < 0) return Settings.DynSettingsDelta.DefaultValue.ToString();

                return Settings.DeltaDescription;
            }
            set
            {
                if (Settings == null) return;

                if (Settings.BandNumber < 0)
                {
                    try
                    {
                        double delta = Convert.ToDouble(value);

                        if (delta >= 0.0)
                            Settings.DynSettingsDelta.DefaultValue = delta;
                        else
                            throw new Exception();
                    }
                    catch (Exception)
                    {
                        throw new InvalidCastException(Properties.Resources.EnterCorrectDeltaDecimal);
                    }
                }
            }
        }

        public object CenterProperty
        {
            get
            {
                if (Settings == null) return null;

                // Zones without a band return the DynValueSettings object itself, so an editor can
                // work on it. Banded zones return the CenterDescription text.
                if (Settings.BandNumber < 0)
                    return Settings.DynSettings;

                return Settings.CenterDescription;
            }
            set
            {
                if (Settings == null) return;

                if (Settings.BandNumber < 0)
                {
                    // A value that is not a DynValueSettings stores null because of the as cast.
                    Settings.DynSettings = value as DynValueSettings;
                }
            }
        }

        public String BandName
        {
            get
            {
                if (SpectrumBandMetadata == null) return string.Empty;

                return SpectrumBandMetadata.Name;
            }
        }

        public int BandNumber
        {
            get
            {
                // -1 means no band metadata is attached.
                if (SpectrumBandMetadata == null) return -1;

                return SpectrumBandMetadata.BandNumber;
            }
        }

        public bool Collapsed
        {
            get
            {
                // False without band metadata; the setter silently does nothing in that case.
                if (SpectrumBandMetadata == null) return false;

                return SpectrumBandMetadata.ShowCollapsed;
            }
            set
            {
                if (SpectrumBandMetadata != null) SpectrumBandMetadata.ShowCollapsed = value;
            }
        }

        #region IComparable Members

        public virtual int CompareTo(object other)
        {
            // Objects that are not rows compare as equal, returning 0. Otherwise the order is that
            // of Settings.CompareTo, so Settings must be non-null on this row.
            DeltaZoneSettingsForGridView p = other as DeltaZoneSettingsForGridView;
            
            if (p == null)
                return 0;
            
            return Settings.CompareTo(p.Settings);
        }

        #endregion
    }
}
