/*
 * Turns zone settings into live zone values and describes computed zones for drawing. VerticalZone
 * and DeltaZone each keep a clone of their settings and read dynamic values through
 * DynValueRetriever objects. Callers move those retrievers forward with Update, read values with
 * GetMin, GetMax or GetCurrentValue, and release them with Dispose. A missing value comes back as
 * double.MinValue. When its center settings are InspectraDynValueSettings, DeltaZone keeps no
 * retrievers and reads band values through an InspectraBandValueRetriever instead. ZoneData and
 * ZoneDataSegment hold computed ranges along the axis, and ZoneManagerSettings holds both zone
 * lists with XML load, save and order-free comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.Client.Data;
using System.Drawing;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// This class handles the calculation of the vertical zone ranges
    /// </summary>
    public class VerticalZone : IZone
    {
        /// <summary>
        /// Supplies the zone value when it follows a channel; ApplySettings configures it from the
        /// cloned settings.
        /// </summary>
        private DynValueRetriever dynVal;
        private VerticalZoneSettings settings;


        /// <summary>
        /// The retriever is first built from the caller's settings and then configured again by
        /// ApplySettings from the clone.
        /// </summary>
        public VerticalZone( IZoneSettings settings, Manager manager, DelayProvider provider )
        {
            dynVal = new DynValueRetriever( settings.DynSettings, provider, manager );
            ApplySettings( settings, provider );
        }

        /// <summary>
        /// Stores a clone so later edits to the caller's object do not reach this zone. The
        /// retriever is reconfigured on every call, even when the settings have not changed.
        /// </summary>
        public void ApplySettings(IZoneSettings newSettings, DelayProvider provider)
        {
            // check type
            settings = newSettings.Clone() as VerticalZoneSettings;
            dynVal.ApplyConfiguration( settings.DynSettings, provider );
        }

        /// <summary>
        /// Returns a fresh deep copy, so callers cannot change the live settings.
        /// </summary>
        public IZoneSettings SettingsClone()
        {
            return settings.Clone();
        }

        public int Id { get { return settings.Id; } }
        public string ChannelId { get { return dynVal.ChannelId; } }
        public Color Color { get { return settings.Color; } }

        /// <summary>
        /// A vertical zone is a single value, so its minimum is just its current value.
        /// </summary>
        public double GetMin(TimeRange timeRange)
        {
            return GetCurrentValue( timeRange );
        }

        public double GetMin(CurveData cd)
        {
            return GetCurrentValue( cd );
        }

        /// <summary>
        /// Constants skip the retriever. Otherwise this is the average over the time range, or
        /// double.MinValue when the retriever reports failure.
        /// </summary>
        public double GetCurrentValue(TimeRange timeRange)
        {
            if ( settings.DynSettings.IsStatic() )
                return settings.DynSettings.DefaultValue;
            bool ok;
            double v = dynVal.GetAveragedValue( timeRange, out ok );
            if ( ok )
                return v;
            return double.MinValue;
        }

        /// <summary>
        /// Same rule over data already in hand: the constant, or else the average that CurveData
        /// holds for the channel.
        /// </summary>
        public double GetCurrentValue(CurveData cd)
        {
            if ( settings.DynSettings.IsStatic() )
                return settings.DynSettings.DefaultValue;
            return cd.GetAveragedValue( settings.DynSettings.ChannelId );
        }

        /// <summary>
        /// Vertical zones have no delta, and -1 is returned for every time range.
        /// </summary>
        public double GetCurrentValueDeltaIfAvailable(TimeRange timeRange)
        {
            return -1;
        }

        public void Update( AdvanceInfo[] advanceInfos )
        {
            dynVal.AdvanceTime( advanceInfos );
        }

        public void Update(long timeRef)
        {
            dynVal.AdvanceTime( timeRef );
        }

        public void Dispose(DelayProvider provider)
        {
            dynVal.Dispose( provider );
        }

        /// <summary>
        /// Works even when there is no retriever.
        /// </summary>
        public void ResetBuffers()
        {
            if ( dynVal != null )
                dynVal.Reset();
        }
    }

    /// <summary>
    /// This class handles the calculation of the delta zone ranges
    /// </summary>
    class DeltaZone : IZoneWithMax, IDeltaZoneInspectra
    {
        /// <summary>
        /// Center and delta retrievers. Both are null while the center settings are
        /// InspectraDynValueSettings.
        /// </summary>
        private DynValueRetriever dynValCenter;
        private DynValueRetriever dynValDelta;
        private DeltaZoneSettings settings;
        private Manager manager;

        /// <summary>
        /// Placeholder retrievers are created first so ApplySettings has something to dispose. The
        /// settings field is still null at that point, so the equality check there cannot return
        /// early.
        /// </summary>
        public DeltaZone(IZoneSettings settings, Manager manager, DelayProvider provider)
        {
            this.dynValCenter = new DynValueRetriever(new DynValueSettings(0), provider, manager);
            this.dynValDelta = new DynValueRetriever(new DynValueSettings(0), provider, manager);
            this.manager = manager;
            ApplySettings(settings, provider);
        }

        public void ApplySettings(IZoneSettings newSettings, DelayProvider provider)
        {
            DeltaZoneSettings newDeltaZoneSettings = newSettings.Clone() as DeltaZoneSettings;
            // Only DeltaZoneSettings are accepted.
            if (newDeltaZoneSettings == null)
                throw new ArgumentException();
            // Unchanged settings, id included, leave the current retrievers untouched.
            if (newSettings.EqualsNotOverride(settings))
                return;
            settings = newDeltaZoneSettings;
            // Any change rebuilds both retrievers, so the old ones are released first.
            if (dynValCenter != null)
                dynValCenter.Dispose(provider);
            if (dynValDelta != null)
                dynValDelta.Dispose(provider);
            // Only the center's type decides this: band zones get their values through
            // InspectraBandValueRetriever in GetMin and GetMax, so they keep no retrievers.
            if (newDeltaZoneSettings.DynSettings is InspectraDynValueSettings)
            {
                dynValCenter = null;
                dynValDelta = null;
            }
            else
            {
                this.dynValCenter = new DynValueRetriever(new DynValueSettings(0), provider, manager);
                this.dynValDelta = new DynValueRetriever(new DynValueSettings(0), provider, manager);
            }
            // Center and delta are each configured from their own settings.
            if (dynValCenter != null)
                dynValCenter.ApplyConfiguration(newDeltaZoneSettings.DynSettings, provider);
            if (dynValDelta != null)
                dynValDelta.ApplyConfiguration(newDeltaZoneSettings.DynSettingsDelta, provider);
        }

        public IZoneSettings SettingsClone()
        {
            return settings.Clone();
        }

        public bool Disabled { get { return settings.Disabled; } }
        public int Id { get { return settings.Id; } }
        public string ChannelId { get { return settings.DynSettings.ChannelId; } }
        public Color Color { get { return settings.Color; } }

        /// <summary>
        /// True only when both values are InspectraDynValueSettings, while ApplySettings looks at
        /// the center alone.
        /// </summary>
        public bool IsInspectraZone { get { return settings.DynSettingsDelta is InspectraDynValueSettings && settings.DynSettings is InspectraDynValueSettings; } }

        public InspectraDynValueSettings InspectraDynValueSettingsCenter { get { return settings.DynSettings as InspectraDynValueSettings; } }
        public InspectraDynValueSettings InspectraDynValueSettingsDelta { get { return settings.DynSettingsDelta as InspectraDynValueSettings; } }

        public double GetMin(InspectraBandValueRetriever bandValueRetriever)
        {
            return GetMaxMinHelp(bandValueRetriever, true);
        }

        public double GetMax(InspectraBandValueRetriever bandValueRetriever)
        {
            return GetMaxMinHelp(bandValueRetriever, false);
        }

        /// <summary>
        /// Finds the curve for the center's Inspectra channel. It prefers the curve whose id
        /// matches the retriever's CurveId and otherwise takes the first curve with that channel,
        /// then reads the value at the center's band number as a minimum or maximum. A null
        /// retriever, no curve or a failed read gives double.MinValue.
        /// </summary>
        private double GetMaxMinHelp(InspectraBandValueRetriever bandValueRetriever, bool minTrueMaxFalse)
        {
            if (bandValueRetriever != null)
            {
                Curve curve = manager.AcManager.Curves.Find((x) => { return x.GetCurveId() == bandValueRetriever.CurveId && x.InspectraId == InspectraDynValueSettingsCenter.ChannelId; });
                if (curve == null)
                    curve = manager.AcManager.Curves.Find((x) => { return x.InspectraId == InspectraDynValueSettingsCenter.ChannelId; });
                if (curve != null)
                {
                    bool ok;
                    double value = bandValueRetriever.GetBandValue(curve.GetCurveId(), InspectraDynValueSettingsCenter.BandNumber, minTrueMaxFalse, out ok);
                    if (ok)
                        return value;
                }
            }
            return double.MinValue;
        }

        public double GetCurrentValue(TimeRange timeRange)
        {
            if (settings.DynSettings.IsStatic())
                return settings.DynSettings.DefaultValue;
            bool ok;
            double v = dynValCenter.GetAveragedValue(timeRange, out ok);
            if (ok)
                return v;
            // double.MinValue marks a missing value. GetMin and GetMax pass a missing delta on as
            // it and do arithmetic only on a present one.
            return double.MinValue;
        }

        /// <summary>
        /// Mirror of GetCurrentValue for the delta value.
        /// </summary>
        public double GetCurrentDeltaValue(TimeRange timeRange)
        {
            if (settings.DynSettingsDelta.IsStatic())
                return settings.DynSettingsDelta.DefaultValue;
            bool ok;
            double v = dynValDelta.GetAveragedValue(timeRange, out ok);
            if (ok)
                return v;
            return double.MinValue;
        }

        /// <summary>
        /// Uses the averages that CurveData already holds for the channel instead of the retriever.
        /// </summary>
        public double GetCurrentValue(CurveData cd)
        {
            if (settings.DynSettings.IsStatic())
                return settings.DynSettings.DefaultValue;
            return cd.GetAveragedValue( settings.DynSettings.ChannelId );
        }

        public double GetCurrentDeltaValue(CurveData cd)
        {
            if (settings.DynSettingsDelta.IsStatic())
                return settings.DynSettingsDelta.DefaultValue;
            return cd.GetAveragedValue(settings.DynSettingsDelta.ChannelId);
        }

        /// <summary>
        /// The range is center minus delta. Example: center 100 and delta 10 give 90 here and 110
        /// from GetMax.
        /// </summary>
        public double GetMin(CurveData cd)
        {
            double delta = this.GetCurrentDeltaValue(cd);
            return delta == double.MinValue ? double.MinValue : this.GetCurrentValue(cd) - delta;
        }

        public double GetMin(TimeRange timeRange)
        {
            double delta = this.GetCurrentDeltaValue(timeRange);
            return delta == double.MinValue ? double.MinValue : this.GetCurrentValue(timeRange) - delta;
        }

        public double GetMax(TimeRange timeRange)
        {
            double delta = this.GetCurrentDeltaValue(timeRange);
            return delta == double.MinValue ? double.MinValue : this.GetCurrentValue(timeRange) + delta;
        }

        public double GetMax(CurveData cd)
        {
            double delta = this.GetCurrentDeltaValue(cd);
            return delta == double.MinValue ? double.MinValue : this.GetCurrentValue(cd) + delta;
        }

        public int BandNumber { get { return settings.BandNumber; } }

        public Guid CurveChannelId { get { return settings.CurveChannelId; } }

        public double GetCurrentValueDeltaIfAvailable(TimeRange timeRange)
        {
            return this.GetCurrentDeltaValue(timeRange);
        }

        /// <summary>
        /// Zones with a band number do not advance their retrievers; their values come from the
        /// band retriever.
        /// </summary>
        public void Update(AdvanceInfo[] advanceInfos)
        {
            if (BandNumber < 0)
            {
                dynValCenter.AdvanceTime(advanceInfos);
                dynValDelta.AdvanceTime(advanceInfos);
            }
        }

        public void Update(long timeRef)
        {
            if (BandNumber < 0)
            {
                dynValCenter.AdvanceTime(timeRef);
                dynValDelta.AdvanceTime(timeRef);
            }
        }

        /// <summary>
        /// Either retriever may be null for band zones.
        /// </summary>
        public void Dispose( DelayProvider provider )
        {
            if ( dynValCenter != null )
                dynValCenter.Dispose( provider );
            if ( dynValDelta != null )
                dynValDelta.Dispose( provider );
        }

        public void ResetBuffers()
        {
            if (dynValCenter != null)
                dynValCenter.Reset();
            if (dynValDelta != null)
                dynValDelta.Reset();
        }
    }


    /// <summary>
    /// This struct is what your function needs to return for every x-zone.
    /// The Pixel Positions need to be worked out by DisplaySettings.WorldXToScreenX
    /// </summary>
    public struct ZoneData : IComparable<ZoneData>
    {
        public Color color;
        public double min;
        public double max;
        public bool Inspectra;
        public int pxMin;
        public int pxMax;

        /// <summary>
        /// Pixel positions start at 0, and the third argument is stored as max.
        /// </summary>
        public ZoneData(Color color, double min, double maximum, bool inSpectra = false)
        {
            this.min = min;
            this.max = maximum;
            this.color = color;
            this.Inspectra = inSpectra;
            pxMin = pxMax = 0;
        }

        /// <summary>
        /// Zones are ordered by their lower bound only, so equal minima compare equal whatever
        /// their maxima are.
        /// </summary>
        public int CompareTo(ZoneData other)
        {
            return min.CompareTo(other.min);
        }

        /// <summary>
        /// A non-ZoneData object makes this compare greater (returns 1).
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is ZoneData)
                return CompareTo((ZoneData)obj);
            else
                return 1;
        }
    }


    /// <summary>
    /// Used for x-zone drawing
    /// If you return multiple segments they must match exactly!
    /// MinXDimension <= ZoneData <= MaxXDimension
    /// </summary>
    public class ZoneDataSegment : IComparable<ZoneDataSegment>
    {
        public ZoneData[] ZoneDataArray;
        public double MinXDimension;
        public double MaxXDimension;
        public int Index;

        /// <summary>
        /// Sorts by lower edge and pads both ends with empty segments so the list spans
        /// double.MinValue to double.MaxValue; gaps between inner segments are not filled. Example:
        /// [2,5],[5,8] becomes [MinValue,2],[2,5],[5,8],[8,MaxValue]. An empty list stays empty.
        /// </summary>
        public static void GetSortedZoneDataSegments(List<ZoneDataSegment> list)
        {
            if (list.Count == 0)
                return;
            list.Sort();
            if (list[0].MinXDimension != double.MinValue)
            {
                ZoneDataSegment newSeg = new ZoneDataSegment();
                newSeg.MinXDimension = double.MinValue;
                newSeg.MaxXDimension = list[0].MinXDimension;
                newSeg.ZoneDataArray = new ZoneData[0];
                list.Insert(0, newSeg);
            }
            if (list[list.Count - 1].MaxXDimension != double.MaxValue)
            {
                ZoneDataSegment newSeg = new ZoneDataSegment();
                newSeg.MinXDimension = list[list.Count - 1].MaxXDimension;
                newSeg.MaxXDimension = double.MaxValue;
                newSeg.ZoneDataArray = new ZoneData[0];
                list.Add(newSeg);
            }
            list.Sort();
        }

        /// <summary>
        /// Wraps all zones in one segment that covers the whole axis; the ZoneData values are
        /// copied into a new array.
        /// </summary>
        public static List<ZoneDataSegment> GetSortedZoneDataSegments(ZoneData[] zonesY)
        {
            List<ZoneDataSegment> list = new List<ZoneDataSegment>();
            ZoneDataSegment zds = new ZoneDataSegment();
            zds.MinXDimension = double.MinValue;
            zds.MaxXDimension = double.MaxValue;
            zds.ZoneDataArray = new ZoneData[zonesY.Length];
            for ( int i = 0; i < zonesY.Length; i++ )
            {
                zds.ZoneDataArray[i] = zonesY[i];
            }
            list.Add( zds );
            return list;
        }

        #region IComparable Members

        /// <summary>
        /// A non-segment makes this compare greater (returns 1).
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is ZoneDataSegment))
                return 1;
            return CompareTo(obj as ZoneDataSegment);
        }

        /// <summary>
        /// Segments are ordered by lower edge only.
        /// </summary>
        public int CompareTo(ZoneDataSegment other)
        {
            return MinXDimension.CompareTo(other.MinXDimension);
        }

        #endregion
    }

    /// <summary>
    ///  Settings: Can directly be used to peek into information: ySettings, xSettings: to get information
    /// 
    /// Main Interface and C-tor: defines constructor and interface
    /// 
    /// </summary>
    public class ZoneManagerSettings
    {
        /// <summary>
        /// Vertical zones live in ySettings and delta zones in xSettings; both lists are public and
        /// callers fill them directly.
        /// </summary>
        public List<VerticalZoneSettings> ySettings;
        public List<DeltaZoneSettings> xSettings;

        public ZoneManagerSettings()
        {
            ySettings = new List<VerticalZoneSettings>();
            xSettings = new List<DeltaZoneSettings>();
        }

        /// <summary>
        /// Compares both lists as multisets: order and ids are ignored and the counts must match.
        /// Each match is removed from a copy of the other list, so duplicates need as many
        /// partners. Example: this [A, A] against [A, B] fails on the second A.
        /// </summary>
        public bool EqualsNotOverride(object other)
        {
            ZoneManagerSettings otherZoneManagerSettings = other as ZoneManagerSettings;
            if (otherZoneManagerSettings == null)
                return false;
            if (otherZoneManagerSettings.ySettings.Count != ySettings.Count ||
                otherZoneManagerSettings.xSettings.Count != xSettings.Count)
                return false;
            List<VerticalZoneSettings> yList = new List<VerticalZoneSettings>(otherZoneManagerSettings.ySettings);
            for (int i = 0; i < ySettings.Count; i++)
            {
                VerticalZoneSettings vzs = ySettings[i];
                bool found = false;
                foreach (VerticalZoneSettings ivzs in yList)
                {
                    if (vzs.EqualsButNotId(ivzs))
                    {
                        found = true;
                        yList.Remove(ivzs);
                        break;
                    }
                }
                if (!found)
                    return false;
            }
            List<DeltaZoneSettings> xList = new List<DeltaZoneSettings>(otherZoneManagerSettings.xSettings);
            for (int i = 0; i < xSettings.Count; i++)
            {
                DeltaZoneSettings vzs = xSettings[i];
                bool found = false;
                foreach (DeltaZoneSettings ivzs in xList)
                {
                    if (vzs.EqualsButNotId(ivzs))
                    {
                        found = true;
                        xList.Remove(ivzs);
                        break;
                    }
                }
                if (!found)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes one Zones element with every vertical zone first and every delta zone after;
        /// exceptions are thrown again to the caller.
        /// </summary>
        public void SaveToXml( System.Xml.XmlTextWriter xmlOut )
        {
            try
            {
                xmlOut.WriteStartElement( "Zones" );
                foreach (VerticalZoneSettings item in ySettings)
                {
                    item.SaveToXml(xmlOut);
                }
                foreach (DeltaZoneSettings item in xSettings)
                {
                    item.SaveToXml(xmlOut);
                }
                xmlOut.WriteEndElement();
            }
            catch ( Exception e )
            {
                throw e;
            }
        }

        

        /// <summary>
        /// Reads the Zones child of the given node; without that child the result has two empty
        /// lists. The curve-id dictionary is built from the same node before the zones, so
        /// DeltaZoneSettings can map stored curve ids to Guids. Each loaded zone has id -1.
        /// </summary>
        public static ZoneManagerSettings LoadFromXml(System.Xml.XmlNode node)
        {
            ZoneManagerSettings settings;
            try
            {
                settings = new ZoneManagerSettings();
                System.Xml.XmlNode zonesNode = node[ "Zones" ];
                var idToCurveGuid = AcManager.GetIdToCurveGuidDictionary(node);
                if ( zonesNode != null )
                {
                    foreach ( System.Xml.XmlNode itemNode in zonesNode.SelectNodes( "child::Zone" ) )
                    {
                        VerticalZoneSettings vzs = new VerticalZoneSettings();
                        vzs.LoadFromXml( itemNode );
                        settings.ySettings.Add( vzs );
                    }
                    foreach (System.Xml.XmlNode itemNode in zonesNode.SelectNodes("child::DeltaZone"))
                    {
                        DeltaZoneSettings dzs = new DeltaZoneSettings();
                        dzs.LoadFromXml(itemNode, idToCurveGuid);
                        settings.xSettings.Add(dzs);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return settings;
        }

        /// <summary>
        /// Shallow copy: the lists are new but hold the same zone objects, so changing a zone
        /// through the clone changes it here too.
        /// </summary>
        public ZoneManagerSettings Clone()
        {
            var clone = new ZoneManagerSettings();
            clone.xSettings= new List<DeltaZoneSettings>(xSettings);
            clone.ySettings = new List<VerticalZoneSettings>(ySettings);
            return clone;
        }

        /// <summary>
        /// Returns the color of the first delta zone with this curve and band. When none matches,
        /// ok is false and the color is Color.Empty. A band number of -1 can also match normal
        /// zones.
        /// </summary>
        public Color GetColorOfBand(Guid curveId, int bandNumber, out bool ok)
        {
            foreach (var deltaZoneSettings in xSettings)
                if (deltaZoneSettings.CurveChannelId == curveId && deltaZoneSettings.BandNumber == bandNumber)
                {
                    ok = true;
                    return deltaZoneSettings.Color;
                }
            ok = false;
            return Color.Empty;
        }
    }
}
