/*
 * Turns signal values into bar or line curve snapshots for a flexible diagram and keeps them ready
 * for painting. Channels come from a vector id, from each curve entry's signal id, or, in PQU
 * mode, from harmonic ids resolved through a PQUClientInfo, plus optional phase and THD channels.
 * All of them are referenced through the view's provider and released in RemoveChannels. On each
 * AdvanceTime one CurveData snapshot (values, phases, THD, limit zones, ticks) is queued in
 * newData. AddNewData then moves it to pauseData while the manager is paused, or to paintData and
 * the painter otherwise. Every queue is capped at the layout manager's plane count, and the oldest
 * snapshots are dropped first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using qualelia.Client;
using qualelia.Client.Computations;
using qualelia.Client.Data;
using qualelia.Client.Data.DynX;
using qualelia.Client.Data.DynX.Functions;
using qualelia.Client.View;
using qualelia.Client.View.MetaData.Parsers;
using qualelia.Language;
using qualelia.View.Overlay.Utility;
using qualelia.View.UI;
using qualelia.View.Utility;
using cytaRio.Shared.PQU;
using DevExpress.XtraEditors;
using qualelia.Logging;
using LogExtensions;

namespace FlexibleDiagram
{
  /// <summary>
  /// Dispose releases the provider references held for channels and resets the PQU client info, so
  /// it must run before the item is dropped.
  /// </summary>
  class ItemCurve : IItem, IDisposable
  {
    #region Data

    /// <summary>
    /// Owning manager. It supplies the view provider, the layout plane count, the pause state and
    /// the axis and acquisition managers.
    /// </summary>
    Manager manager;

    CurveSettings settings;

    /// <summary>
    /// Rebuilt whenever CurveStyle changes in ApplySettings. It receives snapshots through Add and
    /// draws them.
    /// </summary>
    Painter painter;


    /// <summary>
    /// Value channels in the order in which AdvanceTime pairs them with curve entries by SignalId.
    /// </summary>
    LinkedList<IChannelInfo2> channels;

    /// <summary>
    /// Phase channels filled only in PQU mode, one for each enabled harmonic entry.
    /// </summary>
    LinkedList<IChannelInfo2> channelsPhase;

    /// <summary>
    /// Set only when an id resolves to a vector. In that case RemoveChannels releases just this id.
    /// </summary>
    IVectorChannelInfo2 vectorChannel;


    /// <summary>
    /// Stays null unless a THD id was found and resolved in CreatePQUChannels.
    /// </summary>
    IChannelInfo2 thdChannel;


    /// <summary>
    /// Three-stage pipeline. AdvanceTime fills newData, AddNewData moves it on, and UnPause flushes
    /// pauseData into paintData.
    /// </summary>
    LinkedList<CurveData> newData, pauseData, paintData;

    /// <summary>
    /// One DynValue for each zone, in the same order as LowerZones and UpperZones. ConfigureLimits
    /// rebuilds them.
    /// </summary>
    List<DynValue> upperLimits, lowerLimits;

    /// <summary>
    /// Set to 0 here and exposed read-only as FillFactor.
    /// </summary>
    float fctFill;

    public int ColorIndex
    {
      get { return settings.ColorIndex; }
      set { settings.ColorIndex = value; }
    }

    #endregion
    #region Constructor and such

    /// <summary>
    /// InitPQU must run before UpdateChannels, because CreatePQUChannels uses pquClientInfo. The
    /// lists must exist before any channel is added. When createChannels is false, channels stay
    /// empty until UpdateChannels is called.
    /// </summary>
    public ItemCurve(Manager manager, CurveSettings settings, bool createChannels)
    {
      this.manager = manager;
      this.settings = settings;
      InitPQU();

      newData = new LinkedList<CurveData>();
      pauseData = new LinkedList<CurveData>();
      paintData = new LinkedList<CurveData>();

      upperLimits = new List<DynValue>();
      lowerLimits = new List<DynValue>();
      ConfigureLimits();

      channels = new LinkedList<IChannelInfo2>();
      channelsPhase = new LinkedList<IChannelInfo2>();

      thdChannel = null;

      if (createChannels)
        UpdateChannels();

      // The painter is created last because Painter.Create is handed this fully initialised item.
      painter = Painter.Create(manager, this);

      fctFill = 0;
    }

    /// <summary>
    /// The previous DynValues are released first, then one fresh DynValue is configured against the
    /// view provider for each lower and upper zone.
    /// </summary>
    void ConfigureLimits()
    {
      ClearLimits();
      foreach (ZoneSettings zs in settings.LowerZones)
      {
        var dv = new DynValue();
        dv.ApplyConfiguration(zs.DynSettings, manager.View.Provider, null);
        lowerLimits.Add(dv);
      }
      foreach (ZoneSettings zs in settings.UpperZones)
      {
        var dv = new DynValue();
        dv.ApplyConfiguration(zs.DynSettings, manager.View.Provider, null);
        upperLimits.Add(dv);
      }
    }

    /// <summary>
    /// Each DynValue is removed from the provider before the lists are emptied, so its references
    /// are not left behind.
    /// </summary>
    void ClearLimits()
    {
      ClearLimits(lowerLimits);
      ClearLimits(upperLimits);

      lowerLimits.Clear();
      upperLimits.Clear();
    }

    void ClearLimits(List<DynValue> dynValues)
    {
      foreach (DynValue dv in dynValues)
        dv.Remove(manager.View.Provider);
    }

    #endregion
    #region PQU

    /// <summary>
    /// Falls back to LowVoltage when no client info or grid info is available.
    /// </summary>
    public PQUVoltageLevel GetPQUVoltageLevel()
    {
      if (pquClientInfo != null)
      {
        if (pquClientInfo.GridInfo != null)
          return pquClientInfo.GridInfo.VoltageLevel;
      }
      return PQUVoltageLevel.LowVoltage;
    }

    /// <summary>
    /// Gets the limits corresponding to the settings (custom or by server calculation)
    /// </summary>
    /// <returns>null if no limits, an array with same length as channels else</returns>
    public double[] GetLimits()
    {
      // With custom limits the array has one slot for each curve entry. Entries that are not
      // CurveEntryPQU keep 0. For example, entries [PQU limit 5, plain, PQU limit 3] yield [5, 0,
      // 3].
      if (!settings.PQUSettings.IsPQU)
        return null;
      if (settings.PQUSettings.LimitType == LimitType.NoLimits) // no limits
        return null;
      if (settings.PQUSettings.LimitType == LimitType.ServerLimits) // server limits
      {
        if (pquClientInfo == null) return null;
        PQUSpectrumRelatedModuleInfo moduleInfo = pquClientInfo.CalcInfo as PQUSpectrumRelatedModuleInfo;
        if (moduleInfo == null) return null;
        return GetLimits(settings.PQUSettings, moduleInfo);
      }
      // custom
      CurveEntry[] cs = settings.CurveEntries;
      double[] limits = new double[cs.Length];
      for (int i = 0; i < cs.Length; ++i)
      {
        CurveEntryPQU ce = cs[i] as CurveEntryPQU;
        if (ce == null) continue;
        limits[i] = ce.CustomLimit;
      }
      return limits;
    }

    /// <summary>
    /// Returns NaN unless the curve is PQU, uses server limits, shows harmonics and has spectrum
    /// module info. The limit is never derived from custom entries.
    /// </summary>
    public double GetTHDLimit()
    {
      if (!settings.PQUSettings.IsPQU)
        return Double.NaN;
      if (pquClientInfo == null)
        return Double.NaN;
      if (settings.PQUSettings.LimitType != LimitType.ServerLimits)
        return Double.NaN;
      if (!settings.PQUSettings.Harmonics)
        return Double.NaN;
      PQUSpectrumRelatedModuleInfo moduleInfo = pquClientInfo.CalcInfo as PQUSpectrumRelatedModuleInfo;
      if (moduleInfo != null)
        return moduleInfo.GetTHDLimit();

      return Double.NaN;
    }

    public static double[] GetLimits(PQUSettings pquSettings, PQUSpectrumRelatedModuleInfo spectrumModuleInfo)
    {
      return GetLimits(pquSettings.Harmonics, pquSettings.HarmonicType == PQUHarmonicType.Relative, pquSettings.Input, pquSettings.AggregationIntervalType, spectrumModuleInfo);
    }

    /// <summary>
    /// Returns the first harmonic info that matches the interval type and the relative flag and
    /// offers non-null limits of the requested kind. Infos lacking those limits are skipped rather
    /// than ending the search. Returns null if none match.
    /// </summary>
    public static double[] GetLimits(bool bHarmonics, bool bRelative, PQUInput input, PQUAggregationIntervalType intervalType,
      PQUSpectrumRelatedModuleInfo spectrumModuleInfo)
    {
      if (null == spectrumModuleInfo)
        return null;
      foreach (var harmInfo in spectrumModuleInfo.GetHarmonicInfos(input))
      {
        var haIntervalType = harmInfo.AggregationIntervalType;
        if (intervalType != haIntervalType) continue;
        bool bHaRelative = harmInfo.IsRelative;
        if (bRelative != bHaRelative) continue;
        double[] limits;
        if (bHarmonics)
        {
          limits = harmInfo.GetHarmonicLimits();
          if (limits == null) continue;
        }
        else
        {
          limits = harmInfo.GetInterharmonicLimits();
          if (limits == null) continue;
        }
        return limits;
      }

      return null;
    }

    public bool IsPQU { get { return settings.IsPQU; } }
    public string LegendName { get { return settings.LegendName; } }

    /// <summary>
    /// Upper bound of the harmonic index loop in CreatePQUChannels, so indices 0 to 50 are scanned.
    /// </summary>
    public static int NrHarmonicsPQU = 51;

    /// <summary>
    /// Existing references are always released first. The channel source is chosen in priority
    /// order: PQU settings, then VectorID, then the SignalId of each non-empty entry. PQU client
    /// info is reset only when PQU is off, so a PQU curve keeps it for the module-number check in
    /// CreatePQUClientInfo.
    /// </summary>
    public void UpdateChannels()
    {
      if (!settings.IsPQU)
        RemovePQUClientInfo();

      RemoveChannels();

      if (settings.IsPQU)
        CreatePQUChannels();
      else if (!string.IsNullOrEmpty(settings.VectorID))
        CreateChannelsOfId(settings.VectorID);
      else
        foreach (CurveEntry entry in settings.CurveEntries)
          if (entry != null && !string.IsNullOrEmpty(entry.SignalId))
            CreateChannelsOfId(entry.SignalId);
    }

    public PQUClientInfo ClientInfo { get { return pquClientInfo; } }

    PQUClientInfo pquClientInfo;
    void InitPQU()
    {
      pquClientInfo = new PQUClientInfo();
    }

    #endregion
    #region Create/dispose

    /// <summary>
    /// Blanks the SignalId of every entry in the current settings object, then resets the PQU info
    /// and releases all channel references.
    /// </summary>
    public void Dispose()
    {
      foreach (CurveEntry entry in settings.CurveEntries)
        if (entry != null)
          entry.SignalId = string.Empty;
      RemovePQUClientInfo();
      RemoveChannels();
    }

    #endregion
    #region Settings

    /// <summary>
    /// Hands out a clone, so edits by the caller have no effect until they come back through
    /// ApplySettings.
    /// </summary>
    public CurveSettings CreateSettings()
    {
      return settings.Clone() as CurveSettings;
    }
    public void ApplySettings(CurveSettings newSettings,
      SettingsActions actions)
    {
      // The old settings are kept so each visual property can be compared afterwards. The new
      // settings are stored as a clone, so the caller's object stays independent.
      CurveSettings old = settings;
      settings = newSettings.Clone() as CurveSettings;
      // With no curve entries the settings are replaced without rebuilding channels or setting any
      // action flags.
      if (settings.CurveEntries == null) return;

      UpdateChannels();

      // Changed zones need fresh DynValues and recalculated paint data, but not necessarily a
      // redraw.
      if (LimitSettingsChanged(old, newSettings))
      {
        ConfigureLimits();
        actions.calcPaintData = true;
      }

      // A different curve style needs a different painter, so one is created and both
      // recalculation and redraw are requested.
      if (old.CurveStyle != settings.CurveStyle)
      {
        painter = Painter.Create(manager, this);
        actions.invalidateChart = true;
        actions.calcPaintData = true;
      }
      if (old.FillStyle != settings.FillStyle)
      {
        actions.calcPaintData = true;
        actions.invalidateChart = true;
      }

      if (old.Opacity != settings.Opacity)
      {
        actions.calcPaintData = true;
        actions.invalidateChart = true;
      }
      if (old.ColorIndex != settings.ColorIndex)
      {
        actions.calcPaintData = true;
        actions.invalidateChart = true;
      }
    }

    /// <summary>
    /// Limits count as changed when either zone count differs or any zone pair at the same index
    /// differs by EqualsNotOverride. Reordering zones therefore counts as a change.
    /// </summary>
    static bool LimitSettingsChanged(CurveSettings settings1, CurveSettings settings2)
    {
      if (settings1.LowerZones.Count != settings2.LowerZones.Count)
        return true;
      if (settings1.UpperZones.Count != settings2.UpperZones.Count)
        return true;
      for (int i = 0; i < settings1.LowerZones.Count; i++)
      {
        if (!settings1.LowerZones[i].EqualsNotOverride(settings2.LowerZones[i]))
          return true;
      }
      for (int i = 0; i < settings1.UpperZones.Count; i++)
      {
        if (!settings1.UpperZones[i].EqualsNotOverride(settings2.UpperZones[i]))
          return true;
      }
      return false;
    }

    public CurveSettings Settings
    {
      get { return settings; }
      set { settings = value; }
    }


    public int XAxis
    {
      get { return settings.XAxis; }
      set { settings.XAxis = value; }
    }
    public int YAxis
    {
      get { return settings.YAxis; }
      set { settings.YAxis = value; }
    }

    #endregion
    #region Properties

    /// <summary>
    /// PQU curves need no license. All other curves do.
    /// </summary>
    public bool LicenseRequired { get { return !IsPQU; } }

    public static string InitialName = Properties.Resources.Curve;

    public static string InitialPQUName = Properties.Resources.Spectrum;
    #region CurveSettings · Delegated Properties

    public string Name { get { return settings.Name; } }
    public CurveStyle CurveStyle { get { return settings.CurveStyle; } }
    public FillStyle FillStyle { get { return settings.FillStyle; } }
    public int Opacity { get { return settings.Opacity; } }

    public float FillFactor { get { return fctFill; } }
    #endregion
    public LinkedList<IChannelInfo2> CurveChannels { get { return channels; } }
    /// <summary>
    /// Returns the unit of the first channel that has a non-empty unit. Returns an empty string
    /// when there are no channels or none has a unit.
    /// </summary>
    public string GetHarmonicUnit()
    {
      if (channels == null || channels.Count <= 0) return String.Empty;
      foreach (var info in channels)
      {
        if (null != info)
        {
          if (null != info.Channel)
          {
            var pquUnit = info.Channel.Unit;
            if (!String.IsNullOrEmpty(pquUnit))
              return pquUnit;
          }
        }
      }
      return String.Empty;
    }

    #endregion

    #region Channels

    /// <summary>
    /// Each subchannel is added to channels. The existing entry at the same index is kept and only
    /// its SignalId is updated. Indices beyond the existing entries get a new entry labelled from
    /// the x-axis tick at that index. Entries beyond the subchannel count are dropped when
    /// CurveEntries is replaced.
    /// </summary>
    void AddVectorChannelsAndSynchronizeCurveEntries(CurveSettings cs, IVectorChannelInfo2 vector)
    {
      vectorChannel = vector;

      List<CurveEntry> newEntries = new List<CurveEntry>();
      for (int i = 0; i < vector.SubChannels.Length; ++i)
      {
        IChannelInfo2 sci = vector.SubChannels[i];
        channels.AddLast(sci);
        CurveEntry ce;
        if (i < settings.CurveEntries.Length) // entry already present -> keep
        {
          ce = settings.CurveEntries[i];
          if (sci != null)
            ce.SignalId = sci.Id;
        }
        else // entry not yet present -> add
        {
          ce = new CurveEntry();
          ce.SignalId = sci.Id;
          ce.Label = GetTickLabel(i);
        }
        newEntries.Add(ce);
      }
      settings.CurveEntries = newEntries.ToArray();
    }

    /// <summary>
    /// The local settings holds the axis settings and shadows the field, hence this.settings for
    /// the axis index. An out-of-range axis or tick index yields an empty label.
    /// </summary>
    private string GetTickLabel(int tickIndex)
    {
      var settings = manager.AbManager.CreateSettings();
      var xAxis = this.settings.XAxis;
      if (xAxis < 0 || xAxis >= settings.AxisSettingsList.Count) return String.Empty;
      var axis = settings.AxisSettingsList[xAxis];
      if (tickIndex < 0 || tickIndex >= axis.TickList.ticks.Count) return String.Empty;
      return axis.TickList.ticks[tickIndex].Label.GetDisplayString(manager.View.Host);
    }

    /// <summary>
    /// Nothing is created unless the host offers an IChannelIdParser. Only the first resolved
    /// channel is used. A vector result is expanded into subchannels and entries. Otherwise that
    /// single channel is appended.
    /// </summary>
    void CreateChannelsOfId(string id)
    {
      if (id == null) return;
      IChannelIdParser parser = manager.View.Host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;
      if (parser == null)
        return;
      DelayProvider pr = manager.View.Provider;
      IChannelInfo2[] resultChannels = null;
      pr.AddReferencesEx(new[] { id }, out resultChannels);
      if (resultChannels.Length == 0) return;
      if (resultChannels[0] is IVectorChannelInfo2)
      {
        AddVectorChannelsAndSynchronizeCurveEntries(settings, resultChannels[0] as IVectorChannelInfo2);
        return;
      }
      IChannelInfo2 sci = resultChannels[0] as IChannelInfo2;
      if (channels.Count > 0)
        channels.AddLast(sci);
      else
        channels.AddFirst(sci);
    }

    /// <summary>
    /// Requires a valid PQU client info. Function infos are filtered by aggregation interval type,
    /// and later by the relative or absolute type. For each harmonic index the matching entries get
    /// value and phase ids. Only enabled entries are referenced, so channels and channelsPhase hold
    /// one element for each enabled entry.
    /// </summary>
    void CreatePQUChannels()
    {
      CreatePQUClientInfo(settings.PQUSettings.Id);
      if (!pquClientInfo.IsValid)
        return; // no PQU possible
      List<PQUFunctionHarmonicInfo> functionHinfos = pquClientInfo.GetFunctionHarmonicInfos(settings.PQUSettings.Input);
      if (functionHinfos == null) return;
      IDataProvider2 provider = manager.View.Provider;
      PQUHarmonicType harmonicType = settings.PQUSettings.HarmonicType;
      PQUAggregationIntervalType aggregationIntervalType = settings.PQUSettings.AggregationIntervalType;
      bool visualizeHarmonics = settings.PQUSettings.Harmonics;
      List<int> updatedHarmonicsIndex = new List<int>();
      List<string> newCurveEntryIds = new List<string>();
      List<string> newCurveEntryPhaseIds = new List<string>();
      string thdId = string.Empty;
      foreach (PQUFunctionHarmonicInfo fhi in functionHinfos)
      {
        if (fhi.AggregationIntervalType != aggregationIntervalType)
          continue;
        // The THD id comes from the first interval-matching function info that offers THD. It is
        // read before the relative check, so an info of the other harmonic type can still supply
        // it.
        if (String.IsNullOrEmpty(thdId) && fhi.IsTHDAvailable())
          thdId = fhi.GetTHDId();
        if (fhi.IsRelative != (harmonicType == PQUHarmonicType.Relative))
          continue;
        for (int h = 0; h < NrHarmonicsPQU; ++h)
        { // update correct channelinfos
          // A harmonic index is filled by the first function info that yields a non-empty id for
          // it. Later infos never overwrite that index.
          if (updatedHarmonicsIndex.Contains(h)) continue; // no double entries for fcns
          // The first argument of GetId picks interharmonic ids when harmonics are not shown. The
          // second argument picks the phase id instead of the value id.
          string id = fhi.GetId(!visualizeHarmonics, false, h);
          if (String.IsNullOrEmpty(id)) continue;
          updatedHarmonicsIndex.Add(h);
          // The foreach casts every entry to CurveEntryPQU, so in PQU mode all entries are
          // expected to be of that type.
          foreach (CurveEntryPQU e in settings.CurveEntries)
          {
            if (e.Harmonic != h) continue;
            e.SignalId = id;
            e.SignalIdPhase = fhi.GetId(!visualizeHarmonics, true, h);
            if (e.Enabled)
            {
              newCurveEntryIds.Add(id);
              newCurveEntryPhaseIds.Add(e.SignalIdPhase);
            }
          }
        }
      }
      IChannelInfo2[] curveEntryChannelInfos = null;
      // All value ids are referenced in one call, and the channels returned are appended in the
      // order returned.
      provider.AddReferencesEx(newCurveEntryIds.ToArray(), out curveEntryChannelInfos);
      foreach (IChannelInfo2 channelInfo in curveEntryChannelInfos)
      {
        if (channels.Count > 0)
          channels.AddLast(channelInfo);
        else
          channels.AddFirst(channelInfo);
      }
      IChannelInfo2[] curveEntryChannelInfosPhase = null;
      provider.AddReferencesEx(newCurveEntryPhaseIds.ToArray(), out curveEntryChannelInfosPhase);
      // Phase channels are referenced in a separate call and collected in channelsPhase.
      foreach (IChannelInfo2 channelInfo in curveEntryChannelInfosPhase)
      {
        if (channels.Count > 0)
          channelsPhase.AddLast(channelInfo);
        else
          channelsPhase.AddFirst(channelInfo);
      }
      // THD is optional. Without an id or a resolved channel, thdChannel stays null and
      // AdvanceTime reports NaN for it.
      if (String.IsNullOrEmpty(thdId))
        return; // no THD available
      var thdIdentifiers = new[] { thdId };
      IChannelInfo2[] thdChannelInfos = null;
      provider.AddReferencesEx(thdIdentifiers, out thdChannelInfos);
      if (thdChannelInfos.Length == 0)
        return;
      thdChannel = thdChannelInfos[0];
    }

    /// <summary>
    /// For a vector only the vector id is released, not its subchannels. Otherwise every value,
    /// phase and THD id is released. Afterwards all four channel fields are reset, whatever was
    /// released.
    /// </summary>
    void RemoveChannels()
    {
      DelayProvider pr = manager.View.Provider;
      List<string> ids = new List<string>();
      if (vectorChannel != null)
        ids.Add(vectorChannel.Id);
      else
      {
        foreach (IChannelInfo ci in channels)
        {
          if (ci != null) ids.Add(ci.Id);
        }
        foreach (IChannelInfo ci in channelsPhase)
        {
          if (ci != null) ids.Add(ci.Id);
        }
        if (thdChannel != null)
          ids.Add(thdChannel.Id);
      }
      if (ids.Count > 0)
        pr.RemoveReferences(ids.ToArray());
      channels.Clear();
      channelsPhase.Clear();
      thdChannel = null;
      vectorChannel = null;
    }


    /// <summary>
    /// True as soon as at least one non-null channel reports Valid.
    /// </summary>
    public bool IsActive()
    {
      bool anyChannel = false;
      foreach (IChannelInfo cInfo in channels)
        anyChannel |= cInfo != null && cInfo.Valid;

      return anyChannel;
    }

    #endregion

    #region Advancing

    /// <summary>
    /// Single-channel form of the array overload. It returns its only element.
    /// </summary>
    double GetChannelData(AdvanceInfo[] advanceInfos, IChannelInfo2 channelInfo)
    {
      return GetChannelData(advanceInfos, new IChannelInfo2[] { channelInfo })[0];
    }

    /// <summary>
    /// Each channel reads the window of one timebase that ends at its provider's advance time. For
    /// example, AdvanceTime 10.0 and Timebase 0.5 give the range 9.5 to 10.0, and the first value
    /// read is used. Null, invalid, dataless, vector channels and empty windows give NaN.
    /// </summary>
    double[] GetChannelData(AdvanceInfo[] advanceInfos, IChannelInfo2[] channelInfos)
    {
      var doubles = new double[channelInfos.Length];
      for (int i = 0; i < channelInfos.Length; i++)
      {
        IChannelInfo2 cInfo = channelInfos[i];
        if (cInfo == null || !cInfo.Valid || cInfo.Data == null || cInfo is IVectorChannelInfo2)
        {
          doubles[i] = Double.NaN;
          continue;
        }

        AdvanceInfo advance = advanceInfos[cInfo.ProviderId];
        TimeRange timerange = new TimeRange(advance.AdvanceTime - cInfo.Data.Timebase,
        advance.AdvanceTime);
        IChannelDataIterator data = cInfo.Data.Read(ref timerange);
        if (data == null) continue;
        double d = double.NaN;
        if (!data.IsEob())
          d = data.CurrentDouble;
        doubles[i] = d;
      }
      return doubles;
    }

    public void AdvanceTime(AdvanceInfo[] advanceInfos)
    {
      List<ZoneData> upperLimitZoneData = new List<ZoneData>();
      List<ZoneData> lowerLimitZoneData = new List<ZoneData>();
      // Limit zones are evaluated only for LimitsOverall, and otherwise the snapshot carries empty
      // zone lists. Taking the minimum of both counts keeps the indices within the DynValues and
      // within the zones.
      if (settings.DynamicColors == DynamicColorType.LimitsOverall)
      {
        if (upperLimits.Count > 0)
        {
          for (int ii = 0; ii < Math.Min(upperLimits.Count, settings.UpperZones.Count); ++ii)
          {
            DynValue dv = upperLimits[ii];
            dv.UpdateValue(advanceInfos);
            ZoneData zd = new ZoneData(settings.UpperZones[ii], dv.CurrentValue);
            upperLimitZoneData.Add(zd);
          }
        }
        if (lowerLimits.Count > 0)
        {
          for (int ii = 0; ii < Math.Min(lowerLimits.Count, settings.LowerZones.Count); ++ii)
          {
            DynValue dv = lowerLimits[ii];
            dv.UpdateValue(advanceInfos);
            ZoneData zd = new ZoneData(settings.LowerZones[ii], dv.CurrentValue);
            lowerLimitZoneData.Add(zd);
          }
        }
      }
      IChannelInfo2[] array = new IChannelInfo2[channels.Count];
      channels.CopyTo(array, 0);
      var data = GetChannelData(advanceInfos, array);

      IChannelInfo2[] array2 = new IChannelInfo2[channelsPhase.Count];
      channelsPhase.CopyTo(array2, 0);
      var dataPhase = GetChannelData(advanceInfos, array2);

      // Without channels no snapshot is queued.
      if (data.Length == 0 || array.Length == 0)
        return;

      // Curve entries are paired with channels in order. j advances only on a SignalId match, so
      // currentSignals runs parallel to data. For example, entries A (id a) and B (id b) with
      // channels [b]: A is skipped, B matches at j 0, and j reaching 1 ends the loop.
      List<CurveEntry> currentSignals = new List<CurveEntry>();
      int j = 0;
      foreach (CurveEntry entry in settings.CurveEntries)
      {
        if (array[j] == null || entry.SignalId != array[j].Id)
          continue;
        currentSignals.Add(entry);
        ++j;
        if (j >= array.Length)
          break;
      }

      // Without a base axis the snapshot is dropped. This check comes after the reads, so channel
      // data read this step is discarded.
      AxisBase axis = manager.AbManager.GetBaseAxis(this);
      if (axis == null)
        return;
      var signalsData = new List<double>(data);
      var signalsPhaseData = new List<double>(dataPhase);
      var thdValue = thdChannel != null ? GetChannelData(advanceInfos, thdChannel) : Double.NaN;
      // The THD tick is shown only when the axis requests it and the curve shows relative
      // harmonics.
      var tmpShowTHD = axis.CreateSettings().PQUShowTHDTick;
      tmpShowTHD &= settings.PQUSettings.HarmonicTypeAndFunction == PQUHarmonicTypeAndFunction.RelativeHarmonic;
      CurveData cData = new CurveData(signalsData, signalsPhaseData, thdValue, tmpShowTHD,
        currentSignals, upperLimitZoneData, lowerLimitZoneData, axis.GetCurrentTickList());

      AddTo(cData, newData);
    }

    /// <summary>
    /// Drops the oldest snapshots until there is room, then appends. With PlaneCount 3 and three
    /// queued, one is removed before the new one is added.
    /// </summary>
    void AddTo(CurveData cData, LinkedList<CurveData> list)
    {
      while (list.Count >= manager.LayoutManager.PlaneCount)
        list.RemoveFirst();
      list.AddLast(cData);
    }

    public bool HasNewData()
    {
      return newData.Count > 0;
    }

    /// <summary>
    /// When calc is true the painter is fed immediately. Otherwise paintData is filled and the
    /// painter waits for CalcPaintData.
    /// </summary>
    public void AddNewData(bool calc)
    {
      if (!HasNewData()) return;

      if (manager.Paused)
        foreach (CurveData cData in newData)
          AddTo(cData, pauseData);
      else
        foreach (CurveData cData in newData)
        {
          AddTo(cData, paintData);
          if (calc)
            painter.Add(cData);
        }
      newData.Clear();
    }

    #endregion

    #region Pausing

    /// <summary>
    /// Moves paused snapshots into paintData under the same plane cap. The painter is not fed here.
    /// </summary>
    public void UnPause()
    {
      if (pauseData.Count <= 0) return;

      foreach (CurveData cData in pauseData)
        AddTo(cData, paintData);
      pauseData.Clear();
    }

    #endregion

    #region Painting

    /// <summary>
    /// Pending newData is counted first, then paintData from newest to oldest until PlaneCount
    /// snapshots are gathered. Bars always include zero. Limits are added only when asked for. With
    /// no data the results stay at +infinity and -infinity.
    /// </summary>
    public void GetVisibleExtremes(out double vMin, out double vMax, bool bIncludeLimits)
    {
      vMax = Double.NegativeInfinity;
      vMin = Double.PositiveInfinity;
      double[] visibleSignalsData;
      int nPlanes = manager.LayoutManager.PlaneCount;
      List<CurveData> cDataToEvaluate = new List<CurveData>(Math.Max(nPlanes, newData.Count));
      cDataToEvaluate.AddRange(newData);
      var item = paintData.Last;
      while (item != null && cDataToEvaluate.Count < nPlanes)
      {
        cDataToEvaluate.Add(item.Value);
        item = item.Previous;
      }
      foreach (CurveData cData in cDataToEvaluate)
      {
        visibleSignalsData = cData.SignalsData.ToArray();
        for (int i = 0; i < visibleSignalsData.Length; i++)
        {
          vMin = Math.Min(vMin, visibleSignalsData[i]);
          vMax = Math.Max(vMax, visibleSignalsData[i]);
        }
        if (CurveStyle == CurveStyle.Bar)
        {
          vMin = Math.Min(0, vMin);
          vMax = Math.Max(0, vMax);
        }
        if (bIncludeLimits)
        {
          foreach (ZoneData zData in cData.LowerLimitZoneData)
          {
            vMin = Math.Min(vMin, zData.Limit);
            vMax = Math.Max(vMax, zData.Limit);
          }
          foreach (ZoneData zData in cData.UpperLimitZoneData)
          {
            vMin = Math.Min(vMin, zData.Limit);
            vMax = Math.Max(vMax, zData.Limit);
          }
        }
      }
    }

    /// <summary>
    /// Looks only at the newest painted snapshot and needs an exact equality match on the relative
    /// position. Any other position gives NaN.
    /// </summary>
    public double VisibleValueAt(double relativePos)
    {
      if (paintData.Count <= 0) return Double.NaN;
      CurveData cData = paintData.Last.Value;
      
      double[] visibleSignalsData = cData.SignalsData.ToArray();

      for (int i = 0; i < cData.SignalRelativePosition.Count; i++)
        if (cData.SignalRelativePosition[i] == relativePos)
          return cData.SignalsData[i];

      return Double.NaN;
    }

    /// <summary>
    /// Same lookup as VisibleValueAt, but it returns the phase value and guards the index, because
    /// a snapshot may hold fewer phase values than signal values.
    /// </summary>
    public double VisiblePhaseValueAt(double relativePos)
    {
      if (paintData.Count <= 0) return Double.NaN;
      CurveData cData = paintData.Last.Value;

      double[] visibleSignalsData = cData.SignalsData.ToArray();

      for (int i = 0; i < cData.SignalRelativePosition.Count; i++)
        if (cData.SignalRelativePosition[i] == relativePos)
        {
          var phaseValues = cData.SignalsPhaseData;
          if (i < phaseValues.Count)
            return phaseValues[i];
        }
            

      return Double.NaN;
    }
    /// <summary>
    /// Returns the THD of the newest painted snapshot, or NaN when nothing has been painted.
    /// </summary>
    public double VisibleTHDValue()
    {
      if (paintData.Count <= 0) return Double.NaN;
      CurveData cData = paintData.Last.Value;
      return cData.GetTHDValue();
    }

    /// <summary>
    /// pauseData is not cleared, so snapshots queued during a pause survive and reappear on
    /// UnPause.
    /// </summary>
    public void ClearPaintData()
    {
      painter.Clear();
      paintData.Clear();
      newData.Clear();
    }

    /// <summary>
    /// Rebuilds the painter from every painted snapshot, oldest first, so its order matches
    /// incremental feeding in AddNewData.
    /// </summary>
    public void CalcPaintData()
    {
      painter.Clear();
      foreach (CurveData cData in paintData)
        painter.Add(cData);
    }

    public void Paint(Graphics gfx, int zIndex)
    {
      painter.Paint(gfx, zIndex);
    }
    public void PaintLimits(Graphics gfx, int zIndex)
    {
      painter.PaintLimits(gfx, zIndex);
    }
    public void Paint(IntPtr hdc, int zIndex)
    {
      painter.Paint(hdc, zIndex);
    }
    #endregion

    #region XML

    /// <summary>
    /// Writes a Curve element that wraps the serialized settings.
    /// </summary>
    public void SaveToXml(IViewHost3 viewHost, XmlTextWriter xmlOut)
    {
      xmlOut.WriteStartElement("Curve");
      settings.SaveToXml(xmlOut);
      xmlOut.WriteEndElement();
    }

    #endregion
    
    void CreatePQUClientInfo(string id)
    {
      // Existing info is reused when its module number matches the id. Otherwise AcManager
      // refreshes it, except while loading from XML.
      int moduleNr = AcManager.GetModuleNrOfId(id, manager.View.Host);
      bool infoValid = pquClientInfo.IdInfo != null && pquClientInfo.IdInfo.ModuleNr == moduleNr;
      try
      {
        if (!infoValid && !manager.LoadingFromXML)
          infoValid = manager.AcManager.UpdatePQUClientInfo(id, pquClientInfo, settings.PQUSettings.Input);
      }
      finally
      {
        // Running in finally means the info is reset both when the refresh fails and when it
        // throws, and also when loading from XML leaves it stale.
        if (!infoValid)
          RemovePQUClientInfo();
      }
    }

    public void RemovePQUClientInfo()
    {
      pquClientInfo.ResetInfo();
    }

    #region Misc

    /// <summary>
    /// Get the Manager that created this IItem
    /// </summary>
    public Manager Manager { get { return manager; } }

    public int DrawPosition { get { return settings.DrawPosition; } }

    #endregion

    /// <summary>
    /// Get the channel names of base channels (vectors are recursed)
    /// </summary>
    /// <param name="channels">out variable where found ids are put in</param>
    public void GetChannels(List<string> channels)
    {
      // Appends to the caller's list without clearing it. A vector curve contributes only
      // VectorID. Other curves contribute the ids of their current value, phase and THD channels.
      // Dynamic, non-static zone channels are added in both cases.
      if (string.IsNullOrEmpty(settings.VectorID))
      {
        foreach (IChannelInfo ci in this.channels)
        {
          if (ci != null)
          {
            channels.Add(ci.Id);
          }
        }
        foreach (IChannelInfo ci in channelsPhase)
        {
          if (ci != null)
          {
            channels.Add(ci.Id);
          }
        }
        if (thdChannel != null)
        {
          channels.Add(thdChannel.Id);
        }
      }
      else
      {
        channels.Add(settings.VectorID);
      }
      foreach (ZoneSettings zs in settings.LowerZones)
      {
        if (!zs.DynSettings.IsStatic())
          channels.Add(zs.DynSettings.ChannelId);
      }
      foreach (ZoneSettings zs in settings.UpperZones)
      {
        if (!zs.DynSettings.IsStatic())
          channels.Add(zs.DynSettings.ChannelId);
      }
    }
  }
}
