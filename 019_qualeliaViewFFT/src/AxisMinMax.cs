/*
 * Tracks an axis's manual minimum and maximum, each either a static value or bound to a data
 * channel by id. Channel references are held in the view's provider only while manual scaling is
 * on; the MinId and MaxId setters acquire and release them through UpdateChannelInfo. Advance
 * reads each bound channel's current sample into LastManualMin and LastManualMax, the live manual
 * range. Derived classes supply the default range.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
  public abstract class AxisMinMax
  {
    protected IAxisMinMaxInfo info;
    protected IGraphManager graphManager;
    protected DynValueSettings manualMin;
    protected DynValueSettings manualMax;
    public double LastManualMin;
    public double LastManualMax;
    protected IChannelInfo2 iMin;
    protected IChannelInfo2 iMax;
    protected bool bManualScalingMode;
    private bool bDisableValidate;

    public abstract double GetDefaultMin();

    public abstract double GetDefaultMax();

    /// <summary>
    /// GetDefaultMin and GetDefaultMax are called before info and graphManager are assigned, so
    /// overrides must not use those fields.
    /// </summary>
    public AxisMinMax(IAxisMinMaxInfo info, IGraphManager graphManager)
    {
      this.manualMin = new DynValueSettings(this.GetDefaultMin());
      this.manualMax = new DynValueSettings(this.GetDefaultMax());
      this.LastManualMin = this.GetDefaultMin();
      this.LastManualMax = this.GetDefaultMax();
      this.info = info;
      this.graphManager = graphManager;
    }

    /// <summary>
    /// Both ends are assigned first and validated once at the end, leaving LastManualMax above
    /// LastManualMin.
    /// </summary>
    public void Update(DynValueSettings min, DynValueSettings max)
    {
      this.bDisableValidate = true;
      this.bManualScalingMode = this.info.IsManualScale;
      this.SetManualMin(min);
      this.SetManualMax(max);
      this.bDisableValidate = false;
      this.ValidateLastManualMinAndMax();
    }

    public void OnManualScaleUpdated()
    {
      if (this.info.IsManualScale)
      {
        if (this.bManualScalingMode)
          return;
        this.bManualScalingMode = true;
        // Reassigning the ids reruns the setters, which now see manual mode on and acquire channel
        // references.
        this.MinId = this.MinId;
        this.MaxId = this.MaxId;
      }
      else
      {
        if (!this.bManualScalingMode)
          return;
        this.bManualScalingMode = false;
        // The channel references are dropped once manual scaling is off; the ids are kept.
        this.RemoveChannelReferences();
      }
    }

    /// <summary>
    /// Appends the ids of the channel-bound ends only; nothing is added while manual scaling is
    /// off.
    /// </summary>
    public void GetChannels(List<string> channels)
    {
      if (!this.bManualScalingMode)
        return;
      if (!this.manualMin.IsStatic())
        channels.Add(this.manualMin.ChannelId);
      if (this.manualMax.IsStatic())
        return;
      channels.Add(this.manualMax.ChannelId);
    }

    /// <summary>
    /// True when at least one end is bound to a channel.
    /// </summary>
    public bool IsDynamic
    {
      get
      {
        if (this.manualMin.IsStatic())
          return !this.manualMax.IsStatic();
        return true;
      }
    }

    private void ResetLastMinAndMax()
    {
      this.LastManualMin = -1.0;
      this.LastManualMax = 1.0;
    }

    /// <summary>
    /// Keeps max strictly above min by setting max to min + 1 when max &lt;= min; for example, min
    /// 3 and max 3 give max 4, and min 5 and max 2 give max 6.
    /// </summary>
    private void ValidateLastManualMinAndMax()
    {
      if (this.bDisableValidate)
        return;
      if (this.LastManualMax < this.LastManualMin)
      {
        this.LastManualMax = this.LastManualMin + 1.0;
      }
      else
      {
        if (this.LastManualMax != this.LastManualMin)
          return;
        this.LastManualMax = this.LastManualMin + 1.0;
      }
    }

    /// <summary>
    /// Clearing the ids through the setters releases any held references; the explicit removal
    /// afterwards catches anything left over.
    /// </summary>
    public void Dispose()
    {
      this.ResetLastMinAndMax();
      this.MinId = "";
      this.MaxId = "";
      this.RemoveChannelReferences();
    }

    /// <summary>
    /// Releases both references in one provider call; the ids in the settings remain, so
    /// re-enabling manual mode can re-acquire them.
    /// </summary>
    private void RemoveChannelReferences()
    {
      List<string> channelIdList = new List<string>(2);
      if (this.iMin != null)
        channelIdList.Add(this.iMin.Id);
      if (this.iMax != null)
        channelIdList.Add(this.iMax.Id);
      if (channelIdList.Count > 0)
        this.graphManager.GetView().Provider.RemoveReferences(channelIdList.ToArray());
      this.iMin = null;
      this.iMax = null;
    }

    public double DefaultMin
    {
      get
      {
        if (this.ManualMin.IsStatic())
          return this.ManualMin.DefaultValue;
        return this.GetDefaultMin();
      }
    }

    public double DefaultMax
    {
      get
      {
        if (this.ManualMax.IsStatic())
          return this.ManualMax.DefaultValue;
        return this.GetDefaultMax();
      }
    }

    public DynValueSettings ManualMin
    {
      get
      {
        return this.manualMin;
      }
    }

    public DynValueSettings ManualMax
    {
      get
      {
        return this.manualMax;
      }
    }

    /// <summary>
    /// A static value replaces the settings with a clone and becomes the last value; a
    /// channel-bound one only updates the id on the existing settings and uses -1 until Advance
    /// reads a sample.
    /// </summary>
    private void SetManualMin(DynValueSettings value)
    {
      if (value.IsStatic())
      {
        this.MinId = "";
        this.manualMin = value.Clone();
        this.LastManualMin = value.DefaultValue;
      }
      else
      {
        this.MinId = value.ChannelId;
        this.LastManualMin = -1.0;
      }
      this.ValidateLastManualMinAndMax();
    }

    private void SetManualMax(DynValueSettings value)
    {
      if (value.IsStatic())
      {
        this.MaxId = "";
        this.manualMax = value.Clone();
        this.LastManualMax = value.DefaultValue;
      }
      else
      {
        this.MaxId = value.ChannelId;
        this.LastManualMax = 1.0;
      }
      this.ValidateLastManualMinAndMax();
    }

    /// <summary>
    /// Outside manual mode, an empty id is passed on, which releases any held reference while the
    /// id is still recorded.
    /// </summary>
    public string MinId
    {
      get
      {
        return this.ManualMin.ChannelId;
      }
      set
      {
        this.ManualMin.ChannelId = value;
        this.UpdateChannelInfo(ref this.iMin, this.bManualScalingMode ? value : "");
      }
    }

    public string MaxId
    {
      get
      {
        return this.ManualMax.ChannelId;
      }
      set
      {
        this.ManualMax.ChannelId = value;
        this.UpdateChannelInfo(ref this.iMax, this.bManualScalingMode ? value : "");
      }
    }

    /// <summary>
    /// An unchanged id keeps the reference; otherwise the old reference is released before the new
    /// one is added, and info stays null when the provider returns no channel.
    /// </summary>
    private void UpdateChannelInfo(ref IChannelInfo2 info, string id)
    {
      DelayProvider provider = this.graphManager.GetView().Provider;
      if (info != null)
      {
        if (info.Id == id)
          return;
        provider.RemoveReferences(new string[1]{ info.Id });
        info = null;
      }
      IChannelInfo2[] channelInfo2Array = null;
      provider.AddReferencesEx(new string[1]{ id }, out channelInfo2Array);
      if (channelInfo2Array.Length == 0)
        return;
      info = channelInfo2Array[0];
    }

    /// <summary>
    /// Ends without a channel keep their last value.
    /// </summary>
    public void Advance(AdvanceInfo[] advanceInfos)
    {
      if (this.iMin != null)
        this.LastManualMin = this.Advance(this.iMin, advanceInfos);
      if (this.iMax == null)
        return;
      this.LastManualMax = this.Advance(this.iMax, advanceInfos);
    }

    public void Advance(long x)
    {
      if (this.iMin != null)
        this.LastManualMin = this.Advance(this.iMin, x);
      if (this.iMax == null)
        return;
      this.LastManualMax = this.Advance(this.iMax, x);
    }

    public double Advance(IChannelInfo2 info, AdvanceInfo[] advanceInfos)
    {
      if (info == null || info.Data == null || info.Channel == null)
        return double.NaN;
      // The advance time is taken from the entry indexed by the channel's provider id.
      long advanceTime = advanceInfos[info.ProviderId].AdvanceTime;
      return this.Advance(info, advanceTime);
    }

    /// <summary>
    /// Reads the window from x to one timebase later and returns the iterator's current value, or
    /// NaN when the channel, its data or the read result is missing.
    /// </summary>
    public double Advance(IChannelInfo2 info, long x)
    {
      if (info == null || info.Data == null || info.Channel == null)
        return double.NaN;
      TimeRange range = new TimeRange(x, x + info.Channel.Timebase);
      IChannelDataIterator channelDataIterator = info.Data.Read(ref range);
      if (channelDataIterator == null)
        return double.NaN;
      return channelDataIterator.CurrentFloat;
    }
  }
}
