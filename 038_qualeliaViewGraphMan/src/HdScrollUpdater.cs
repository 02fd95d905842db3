/*
 * Runs one round of data requests for a scroll update and waits for their responses. Start counts
 * the non-null channels into reqCount and requests either short trailing windows (live) or the
 * full time span, or a length span for length channels. Each Callback decrements the count under a
 * lock and records the largest channel Typebase and the earliest response stamp. When the count
 * reaches zero, it notifies the manager. Update only ever widens the stored request parameters.
 */
using qualelia.Client.Data;
using System;
using System.Linq;
using System.Collections.Generic;
using qualelia.HD.Client.Interfaces;

namespace qualelia.View.GraphMan
{
  internal class HdScrollUpdater
  {
    public HdScrollUpdater(HdGraphManager manager, long timeStamp, long timeSpan, long lengthSpan, bool isLive)
    {
      this.isLive = isLive;
      this.manager = manager;
      this.lockResponse = new object();
      this.reqCount = int.MinValue;
      // Starts at MaxValue so the first Math.Min in SetResponseTime takes the first stamp.
      this.respTime = long.MaxValue;
      this.reqTimeRef = timeStamp;
      this.reqTimeSpan = timeSpan;
      this.reqLengthSpan = lengthSpan;
      this.maxChanBaseReq = 0;
      this.maxChanBaseResp = 0;
    }
    public void Update(long stamp, long tSpan, long lSpan)
    {
      // Each value only grows, so the pending request covers every update it received.
      this.reqTimeRef = Math.Max(this.reqTimeRef, stamp);
      this.reqTimeSpan = Math.Max(this.reqTimeSpan, tSpan);
      this.reqLengthSpan = Math.Max(this.reqLengthSpan, lSpan);
    }

    public bool Start()
    {
      reqCount = 0;
      if (isLive)
        DoLiveRequests();
      else
        DoRequests();
      // False means no channel was requested.
      return reqCount > 0;
    }

    private void DoLiveRequests()
    {
      List<TimeRange> ranges = new List<TimeRange>();
      List<HdChannel> chans = manager.GetHdChannels(true, false);
      foreach (HdChannel chan in chans)
      {
        long timeSpan = reqTimeSpan;
        if (chan != null)
        {
          reqCount++;
          // The window is ten channel timebases, capped at the requested span and at least 2.5
          // seconds, e.g. a 1 s timebase and a 60 s request give 10 s. Null entries still get a
          // range, so ranges stays index-aligned with chans.
          timeSpan = Math.Max(TimeSpan.FromSeconds(5.0).Ticks / 2, Math.Min(reqTimeSpan, chan.TimebaseL * 10));
        }
        ranges.Add(new TimeRange(reqTimeRef - timeSpan, reqTimeRef));
      }

      for (int i = 0; i < chans.Count; i++)
      {
        if (chans[i] != null)
        {
          if (chans[i] is HdTimeChannel)
            ((HdTimeChannel)chans[i]).RequestLevel(ranges[i], 0, true, Callback);
          else
            chans[i].Request(ranges[i], 0, true, Callback);
        }
      }
    }

    private void DoRequests()
    {
      List<HdChannel> chans = manager.GetHdChannels(false, true);
      foreach (HdChannel chan in chans)
      {
        if (chan != null)
        {
          reqCount++;
        }
      }

      int pixelRange = manager.XAxis.PixelRange;
      TimeRange range = new TimeRange(reqTimeRef - reqTimeSpan, reqTimeRef);

      foreach (HdChannel chan in chans)
      {
        if (chan != null)
        {
          // remember maximum channel base for later use
          maxChanBaseReq = Math.Max(maxChanBaseReq, chan.Typebase);

          HdLengthChannel hlChan = chan as HdLengthChannel;
          // Length channels use a right-aligned length span ending at reqTimeRef unless
          // reqLengthSpan is negative.
          if (hlChan == null || reqLengthSpan < 0)
            chan.Request(range, pixelRange, true, Callback);
          else
            hlChan.RequestSpan(reqTimeRef, reqLengthSpan, HdLengthAlign.Right, Callback);
        }
      }
    }

    private bool isLive;
    private int reqCount;
    private long respTime;
    private long reqTimeRef;
    private long reqTimeSpan;
    private long reqLengthSpan;
    private long maxChanBaseReq;
    private long maxChanBaseResp;
    private object lockResponse;
    private HdGraphManager manager;
    
    public long ResponseTime => respTime;

    protected void SetResponseTime(string channelId, long stamp)
    {
      // Non-positive stamps are ignored. Without a channel manager the stamp is stored directly;
      // otherwise only active channels count, clamped to reqTimeRef, and the earliest stamp is
      // kept.
      if (stamp <= 0) return;

      var manager1 = this.manager.HdChannelManager;
      if (manager1 == null)
      {
        this.respTime = stamp;
        return;
      }
      if (manager1.ContainsActive(new[] { channelId }))
      {
        stamp = Math.Min(this.reqTimeRef, stamp);
        this.respTime = Math.Min(this.respTime, stamp);
      }
    }
    private void Callback(HdChannel.CallbackInfo callbackInfo)
    {
      bool liveUpdate = false;
      lock (lockResponse)
      {
        // True only for the response that brings the outstanding count to zero.
        liveUpdate = (--reqCount <= 0);
        maxChanBaseResp = Math.Max(maxChanBaseResp, callbackInfo.Channel.Typebase);
        SetResponseTime(callbackInfo.Channel.Id, callbackInfo.StopStamp);
      }

      // The manager is notified after the lock has been released.
      if (liveUpdate)
      {
        manager.ScrollUpdateCallback(isLive);
      }

    }

    /// <summary>
    /// True when the responses reported a different maximum Typebase than the requests.
    /// </summary>
    public bool MaxChanBaseChanged => maxChanBaseReq != maxChanBaseResp;
  }
}
