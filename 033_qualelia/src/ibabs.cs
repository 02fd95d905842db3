/*
 * Produces high-resolution wall-clock timestamps by pairing a DateTime.Now snapshot with a
 * performance-counter reading, then adding the elapsed counter ticks converted to milliseconds.
 * The constructor computes ticks per millisecond and then calls SetZero to take the baseline.
 * GetTimeMilliseconds takes a new baseline through SetZero whenever its result drifts more than
 * one second from DateTime.Now.
 */
using System;
using System.Runtime.InteropServices;

class ibabs
{
    [DllImport("kernel32.dll")]
    static extern int QueryPerformanceFrequency(out ulong lpFrequency);

    [DllImport("kernel32.dll")]
    static extern int QueryPerformanceCounter(out ulong lpPerformanceCount);

    private DateTime _zeroTime;
    private ulong _zeroTicks;
    private double _msFrequency;

    public ibabs()
    {
        ulong ticks;
        QueryPerformanceFrequency(out ticks);
        // Counter ticks per millisecond; for example, a 10,000,000 Hz counter gives 10000.
        _msFrequency = ticks / 1000.0;

        SetZero();
    }

    public void SetZero()
    {
        _zeroTime = DateTime.Now;
        ulong ticks;
        QueryPerformanceCounter(out ticks);
        _zeroTicks = ticks;
    }

    public DateTime GetTimeMilliseconds()
    {
        try
        {
            ulong ticks;
            QueryPerformanceCounter(out ticks);

            ulong timeDiffTicks = ticks - _zeroTicks;
            double timeDiffMS = timeDiffTicks / _msFrequency;
            var result = _zeroTime.AddMilliseconds(timeDiffMS);

            // sometimes the calculated value differs from the correct value
            // if this happens, reset the zero time values

            var now = DateTime.Now;
            var diffTicks = Math.Abs(result.Ticks - now.Ticks);
            // 10,000,000 DateTime ticks of 100 ns each make one second; beyond that the baseline
            // is retaken and the time is recomputed from it.
            if (diffTicks > 10000000)
            {
                SetZero();
                return GetTimeMilliseconds();
            }

            return result;
        }
        catch (Exception)
        {
            return DateTime.Now;
        }
    }
}
