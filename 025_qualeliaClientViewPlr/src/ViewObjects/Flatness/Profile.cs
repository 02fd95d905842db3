/*
 * Draws a flatness profile curve on the view's graph pane: a polynomial whose five coefficients
 * come from separate channels or from a vector's subchannels, or else the rotors' own profile
 * values. ApplySettings binds the channels and range limits, styles the curve, builds its points
 * and inserts it into the pane's curve list. AdvanceTime then reads new data each step. When the
 * profile is restrained, the limits may have moved, so the points are rebuilt; otherwise only the
 * Y values of the existing points are refreshed. The X span can be limited to the strip or to a
 * dynamic min/max range. Dispose releases the provider references taken here.
 */
using qualelia.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using qualelia.Graph;
using qualelia.Client.Data;
using qualelia.View.Utility;
using static qualelia.Client.View.Plr.ViewObjects.Flatness.Profile;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
  class Profile : IHighlightable
  {
    FlatnessView view;
    LineItem curve;
    /// <summary>
    /// coefs[ix] is the factor of x^ix, as used by CalcPolyValue and ChannelName, so five entries
    /// allow up to a fourth-degree polynomial.
    /// </summary>
    Coef[] coefs;

    /// <summary>
    /// Set only when the first coefficient's id is a vector channel; the provider reference is then
    /// held on the vector alone, and its subchannels are bound with subVector true so each Coef
    /// does not release them itself.
    /// </summary>
    IVectorChannelInfo2 vector;

    DynValue rangeMin, rangeMax;

    /// <summary>
    /// Values saved by SetDefaultCoefs(true) and restored by SetDefaultCoefs(false); null means
    /// nothing is saved.
    /// </summary>
    double[] coefValues;
    bool highlighted;

    public Profile(FlatnessView view)
    {
      this.view = view;
      coefs = new Coef[5];
      for (int ix = 0; ix < coefs.Length; ix++) coefs[ix] = new Coef(view);
      rangeMin = new DynValue(); rangeMax = new DynValue();

      curve = new LineItem(string.Empty);
      curve.Line.IsSmooth = true;
      curve.Symbol.IsVisible = false;
      curve.Tag = this;
    }

    /// <summary>
    /// Releases the same references that were added: the single vector id when one is bound,
    /// otherwise each bound coefficient channel.
    /// </summary>
    public void Dispose()
    {
      List<string> ids = new List<string>();
      if (vector != null) ids.Add(vector.Id);
      else foreach (Coef c in coefs) if (c.HasChannel) ids.Add(c.ChannelId);
      view.provider.RemoveReferences(ids.ToArray());
    }

    private void SetVector(string id)
    {
      IDataProvider2 provider = view.provider;
      if (vector != null)
      {
        // Same vector again: no new reference is taken, and the subchannels are rebound; since
        // they are flagged as sub-vector, rebinding releases nothing.
        if (vector.Id == id)
        {
          //reuse
          if (vector.SubChannels != null)
          for (int ix = 0; ix < coefs.Length && ix < vector.SubChannels.Length; ix++)
            coefs[ix].SetChannel(vector.SubChannels[ix], true);
          return;
        }
        // A different id: the old vector reference is released before the new one is requested.
        provider.RemoveReferences(vector.Id);
        vector = null;
      }
      //remove current
      foreach (Coef c in coefs) c.SetChannel(null, false);
      //set new
      IChannelInfo2[] channels;
      provider.AddReferencesEx(new string[] { id }, out channels);
      // If the first returned channel is not a vector, vector stays null and every coefficient
      // stays unbound with value 0.
      if (channels != null && channels.Length > 0)
      {
        vector = channels[0] as IVectorChannelInfo2;
        if (vector != null && vector.SubChannels != null)
        {
          for (int ix = 0; ix < coefs.Length && ix < vector.SubChannels.Length; ix++)
            coefs[ix].SetChannel(vector.SubChannels[ix], true);
        }
      }
    }

    private void UpdateChannels()
    {
      //check if channel with first coef is vector => then all subchannels are the coefs!
      string id = view.settings.features.coefs[0].ChannelId;
      if (view.idParser.GetChannelType(id) == ChannelType.Vector) SetVector(id);
      else
      {
        //not a vector
        if (vector != null) SetVector(string.Empty);

        IChannelInfo2[] infos;
        view.provider.AddReferencesEx(view.settings.features.GetProfileIds(), out infos);
        // A null result becomes an array of nulls, so every coefficient is unbound and reset to 0.
        if (infos == null) infos = new IChannelInfo2[coefs.Length];
        // Bounded by both lengths; coefficients past the end of infos keep their previous binding.
        for (int ix = 0; ix < coefs.Length && ix < infos.Length; ix++)
          coefs[ix].SetChannel(infos[ix], false);
      }
      rangeMin.ApplyConfiguration(view.settings.features.rangeMin, view.provider);
      rangeMax.ApplyConfiguration(view.settings.features.rangeMax, view.provider);
    }

    public void ApplySettings()
    {
      UpdateChannels();
      UpdateColor();
      UpdateVisible();

      curve.Line.Width = view.settings.features.profileWidth;
      // Polynomial mode always uses a tension of 0.5; rotor mode uses the configured smoothness.
      curve.Line.SmoothTension = view.settings.features.isPolynomial ? 0.5f : view.settings.features.smoothness;

      CalcPoints();

      view.gp.CurveList.Insert(0, curve);
    }

    public bool AdvanceTime(AdvanceInfo[] advanceInfos)
    {
      bool changed = false;
      // Polynomial mode reads the coefficients; rotor mode lets each rotor read its profile value
      // instead.
      if (view.settings.features.isPolynomial)
      {
        for (int ix = 0; ix < coefs.Length; ix++) changed |= coefs[ix].AdvanceTime(advanceInfos);
      }
      else
      {
        //update rotor-profile-ys
        foreach (Rotor r in view.rotors) changed |= r.AdvanceProfile(advanceInfos);
      }
      changed |= rangeMin.UpdateValue(advanceInfos);
      changed |= rangeMax.UpdateValue(advanceInfos);

      if (!changed) return false;
      // Restrained limits depend on live values, so the X span is rebuilt; otherwise the existing
      // X positions stay and only Y is recomputed.
      if (view.settings.features.restrainProfile) CalcPoints();
      else ReCalcPoints();
      return true;
    }

    /// <summary>
    /// Horner's scheme from the highest power down: for coefs [1,0,2,0,0] and x = 3, the sum goes
    /// 0, 0, 2, 6, 19, which is 1 + 2*3^2.
    /// </summary>
    private double CalcPolyValue(double x)
    {
      double sum = coefs[coefs.Length - 1].Value;
      for (int ix = coefs.Length - 2; ix >= 0; ix--)
      {
        sum *= x;
        sum += coefs[ix].Value;
      }
      return sum;
    }

    public void CalcPoints() //real values, use when adjusting restraint etc
    {
      PointPairList xyData = curve.Points as PointPairList;
      xyData.Clear();
      // NaN marks "no span"; if it survives the steps below, the point list is left empty.
      double xMin = double.NaN, xMax = double.NaN;
      //step 1: take most restrictive min-max
      if (view.settings.features.restrainProfile)
      {
        if (view.settings.features.restrainToStrip)
        {
          // With the strip inactive, the span stays NaN and no points are drawn.
          if (view.strip.Active)
          {
            xMin = Math.Max(view.settings.GetBaseMin(), view.strip.Min);
            xMax = Math.Min(view.settings.GetBaseMax(), view.strip.Max);
          }
          //else not restrain
        }
        else
        {
          //restrain rangeMin-rangeMax
          if (IsRangeActive())
          {
            if (view.settings.axes.baseRelative)
            {
              //transform range to rotor index and clamp it to the existing rotors
              int v1, v2;
              if (view.settings.axes.bandWidthDivided)
              {
                // Range values are centred on zero here: with 8 rotors, a value of -2 gives index
                // 2.
                v1 = (int)Math.Round(rangeMin.CurrentValue) + (view.rotors.Count / 2);
                v2 = (int)Math.Round(rangeMax.CurrentValue) + (view.rotors.Count / 2);
              }
              else
              {
                v1 = (int)Math.Round(rangeMin.CurrentValue) - 1; //values start at 1!
                v2 = (int)Math.Round(rangeMax.CurrentValue) - 1;
              }
              // The indices are ordered and clamped to the existing rotors: with 8 rotors, v1 = 10
              // and v2 = -3 give the centres of rotor 0 and rotor 7.
              xMin = view.settings.GetRotorCenter(Math.Min(view.rotors.Count - 1, Math.Max(0, Math.Min(v1, v2))));
              xMax = view.settings.GetRotorCenter(Math.Min(view.rotors.Count - 1, Math.Max(0, Math.Max(v1, v2))));
            }
            else
            {
              // Either end may be the larger one; the span is also clipped to the base limits.
              xMin = Math.Max(view.settings.GetBaseMin(), Math.Min(rangeMin.CurrentValue, rangeMax.CurrentValue));
              xMax = Math.Min(view.settings.GetBaseMax(), Math.Max(rangeMin.CurrentValue, rangeMax.CurrentValue));
            }
          }
        }
      }
      else
      {
        xMin = view.settings.GetBaseMin();
        xMax = view.settings.GetBaseMax();
      }

      // An inverted span, for example a strip that lies outside the base range, produces no
      // points.
      if (!double.IsNaN(xMin) && !double.IsNaN(xMax) && xMax >= xMin)
      {
        if (view.settings.features.isPolynomial)
        {
          // The step spaces the samples about 10 pixels apart, so step = 10 * span / pixel width:
          // a span of 0..100 drawn over 500 pixels gives step 2.
          Axis toTransform = view.gp.BarSettings.BarBaseAxis();
          //transform: only works if xMin-xMax sign are the same...
          float pMin = toTransform.Scale.Transform(xMin);
          float pMax = toTransform.Scale.Transform(xMax);
          double step;
          // When both pixel positions have the same sign, the width is their difference. A zero
          // width gives an infinite step, which falls into the centre case below.
          if ((pMin >= 0 && pMax >= 0) || (pMin <= 0 && pMax <= 0)) step = 10f / Math.Abs(pMin - pMax) * (xMax - xMin);
          else step = 10f / (Math.Abs(pMin) + Math.Abs(pMax)) * (xMax - xMin); //revert sign ! => width !

          xyData.AddReference(new AlignedPointPair(view.settings.general.alignment, xMin, CalcPolyValue(xMin)));
          // A span shorter than two steps gets only its midpoint between the end points.
          if (xMin + step * 1 > xMax - step * 1)
          {
            //center
            xyData.AddReference(new AlignedPointPair(view.settings.general.alignment, (xMin + xMax) / 2.0, CalcPolyValue((xMin + xMax) / 2.0)));
          }
          else
          {
            // Inner samples run from xMin+step to xMax-step; the exact ends are added separately
            // so the curve always reaches both limits.
            for (double d = xMin + step * 1; d <= xMax - step * 1; d += step) xyData.AddReference(new AlignedPointPair(view.settings.general.alignment, d, CalcPolyValue(d)));
          }
          xyData.AddReference(new AlignedPointPair(view.settings.general.alignment, xMax, CalcPolyValue(xMax)));
        }
        else
        {
          foreach (Rotor r in view.rotors)
          {
            // Rotors outside the span or without a channel are skipped; the Tag lets ReCalcPoints
            // find each point's rotor again.
            if (xMin <= r.BaseValue && r.BaseValue <= xMax && !r.HasNoChannel)
            {
              AlignedPointPair z = new AlignedPointPair(view.settings.general.alignment, r.BaseValue, r.ProfileValue);
              xyData.AddReference(z);
              z.Tag = r;
            }
          }
        }
      }
    }

    /// <summary>
    /// Relies on the points built by CalcPoints in the same mode; in rotor mode, every point's Tag
    /// must be a Rotor.
    /// </summary>
    public void ReCalcPoints() //when value change on live curve => recalc the y-ax of current point list (uses same x-axis)
    {
      PointPairList xyData = curve.Points as PointPairList;

      if (view.settings.features.isPolynomial)
      {
        foreach (AlignedPointPair p in xyData) p.YAligned = CalcPolyValue(p.XAligned);
      }
      else
      {
        foreach (AlignedPointPair p in xyData) p.YAligned = (p.Tag as Rotor).ProfileValue;
      }
    }

    /// <summary>
    /// True as soon as any single coefficient or rotor has a channel.
    /// </summary>
    public bool HasChannel()
    {
      if (view.settings.features.isPolynomial)
      {
        for (int ix = 0; ix < coefs.Length; ix++) if (coefs[ix].HasChannel) return true;
      }
      else
      {
        foreach (Rotor r in view.rotors) if (r.HasProfileChannel) return true;
      }
      return false;
    }

    public bool HasVectorChannel()
    {
      // The vector check uses the first coefficient id in polynomial mode and the first rotor
      // entry's profile id otherwise.
      string id = view.settings.features.isPolynomial ? view.settings.features.coefs[0].ChannelId : view.settings.rotor.entries[0].IdProfile;
      return (view.idParser.GetChannelType(id) == ChannelType.Vector);
    }

    /// <summary>
    /// The range applies only when both ends currently have a value.
    /// </summary>
    bool IsRangeActive() { return !double.IsNaN(rangeMin.CurrentValue) && !double.IsNaN(rangeMax.CurrentValue); }

    void UpdateVisible() { Visible = HasChannel(); }
    void UpdateColor()
    {
      SettingsColor c = view.settings.color;
      // Highlight colour takes precedence, then the profile colour when a channel exists,
      // otherwise the no-channel colour.
      curve.Color = Highlighted ? c.colorFore :
        (HasChannel() ? c.colorProfile : c.colorNoChannel);
    }

    public bool Visible { get { return curve.IsVisible; } set { curve.IsVisible = value; } }

    /// <summary>
    /// true saves the current values once, then sets coefs[2] to the Y axis maximum and coefs[0] to
    /// the axis minimum for the current alignment. A second true while values are saved does
    /// nothing, so the originals are kept. false restores them and clears the saved copy.
    /// </summary>
    public void SetDefaultCoefs(bool setDefaults)
    {
      if (setDefaults) //setup y = -x^2 + height
      {
        if (coefValues != null) return;
        coefValues = new double[coefs.Length];
        for (int ix = 0; ix < coefs.Length; ix++)
        {
          coefValues[ix] = coefs[ix].Value;
          coefs[ix].Value = 0;
        }
        coefs[2].Value = view.gp.YAxis.Scale.Max;
        coefs[0].Value = view.settings.general.alignment == Alignment.vertical ? view.gp.YAxis.Scale.Min : view.gp.XAxis.Scale.Min;

      }
      else
      {
        if (coefValues == null) return;
        for (int ix = 0; ix < coefs.Length; ix++) coefs[ix].Value = coefValues[ix];
        coefValues = null;
      }
    }

    public bool Highlighted
    {
      get { return highlighted; }
      set
      {
        if (highlighted != value)
        {
          highlighted = value;
          UpdateColor();
          // A highlighted curve is drawn one unit wider than the configured width.
          curve.Line.Width = view.settings.features.profileWidth + (value ? 1 : 0);
        }
      }
    }

    /// <summary>
    /// Lists bound coefficients from the highest power down: channels A on coefs[2] and B on
    /// coefs[0] give "A x^2 + B". Rotor mode gives an empty string.
    /// </summary>
    public string ChannelName
    {
      get
      {
        string s = string.Empty;
        if (!view.settings.features.isPolynomial) return s;
        for (int ix = coefs.Length - 1; ix > 0; ix--)
        {
          if (coefs[ix].HasChannel)
          {
            if (string.IsNullOrEmpty(s)) s += coefs[ix].ChannelId + " x^" + ix.ToString();
            else s += " + " + coefs[ix].ChannelId + " x^" + ix.ToString();
          }
        }
        if (coefs[0].HasChannel)
        {
          if (string.IsNullOrEmpty(s)) s += coefs[0].ChannelId;
          else s += " + " + coefs[0].ChannelId;
        }
        return s;
      }
    }

    public bool Valid
    {
      get
      {
        if (view.settings.features.isPolynomial)
        {
          // Unbound coefficients count as valid; only a bound channel that reports invalid fails
          // the check.
          foreach (Coef c in coefs) if (!c.Valid) return false;
        }
        else
        {
          foreach (Rotor r in view.rotors) if (!r.ValidProfile) return false;
        }
        return true;
      }
    }

    public void GetChannels(List<string> list)
    {
      // The range ids are always added, even when empty.
      if (vector != null) list.Add(vector.Id);
      else foreach (Coef c in coefs) if (c.HasChannel) list.Add(c.ChannelId);
      //range
      list.Add(rangeMin.ChannelId); list.Add(rangeMax.ChannelId);
    }

    public void AddCurve(CurveList list) { list.Add(curve); }

    #region polynomial coefficient
    /// <summary>
    /// One polynomial coefficient: a value that is either set directly or read from an optional
    /// channel on each step.
    /// </summary>
    internal class Coef
    {
      double value;
      FlatnessView view;

      bool usingVector;
      IChannelInfo2 channel;

      public Coef(FlatnessView view)
      {
        value = 0;
        this.view = view;
      }

      public bool HasChannel { get { return channel != null; } }
      public bool Valid { get { return channel == null || channel.Valid; } }

      #region channel add/remove
      private void RemoveChannel()
      {
        if (channel == null) return;
        // A channel that belongs to a vector holds no reference of its own, so only standalone
        // channels are released.
        if (!usingVector) view.provider.RemoveReferences(channel.Id);
        channel = null;
      }

      private void InternalSetChannel(IChannelInfo2 channel, bool subVector)
      {
        this.channel = channel;
        usingVector = subVector;
        // Unbinding resets the value to 0, so an unused coefficient adds nothing to the
        // polynomial.
        if (channel == null) value = 0;
      }

      public void SetChannel(IChannelInfo2 channel, bool subVector)
      {
        RemoveChannel();
        InternalSetChannel(channel, subVector);
      }

      public string ChannelId
      {
        get
        {
          if (channel != null) return channel.Id;
          return string.Empty;
        }
      }
      #endregion

      public double Value { get { return value; } set { this.value = value; } }

      public bool AdvanceTime(AdvanceInfo[] advanceInfos)
      {
        double old = value;
        // advanceInfos is indexed by the channel's provider id. Without data, the value keeps its
        // last state; the result reports whether it changed.
        if (channel?.Data != null) value = channel.Data.GetDouble(advanceInfos[channel.ProviderId].AdvanceTime);
        return old != value;
      }
    }
    #endregion
  }
}
