using System;
using System.Windows.Forms;

namespace qualelia.View.Utility
{
    /// <summary>Moves something by <paramref name="stepSize"/> units (a marker, the selected record, ...).</summary>
    public delegate void StepHandler(int stepSize);

    /// <summary>The key (and Shift state) an AdvancedRatchetStep runs for; the views keep it in Mode.</summary>
    public static class KeyMode
    {
        public const int None = 0;
        public const int UpWithoutShift = 1;
        public const int UpWithShift = 2;
        public const int DownWithoutShift = 3;
        public const int DownWithShift = 4;
        public const int RightWithoutShift = 5;
        public const int RightWithShift = 6;
        public const int LeftWithoutShift = 7;
        public const int LeftWithShift = 8;
    }

    /// <summary>
    /// Repeats a step while a key is held: the handler runs at once, then after a short delay on
    /// every tick of <see cref="timer"/> until Reset. With a static step size of 0 the step ratchets
    /// up the longer the key is held (1, 2, 4, ... up to MaxStep); otherwise the static size is used.
    /// With SimpleOperation nothing repeats by itself: each Increase runs the handler once, with a
    /// step that ratchets up over consecutive calls (mouse wheel bursts).
    /// </summary>
    public class AdvancedRatchetStep : IDisposable
    {
        const int FirstDelay = 400, RepeatInterval = 50, StepsPerLevel = 10;

        /// <summary>Runs while a key is held; the views check Enabled to see whether a step is running.</summary>
        public readonly Timer timer = new Timer();

        StepHandler handler;
        int staticStepSize;
        int count;          // steps taken since the last reset
        int targetStatic;   // static step size being moved to by ChangeStaticStepSize
        int stepsToTarget;  // steps left for that move

        public AdvancedRatchetStep()
        {
            timer.Tick += (s, e) =>
            {
                timer.Interval = RepeatInterval;
                Step();
            };
        }

        public int Mode { get; set; }

        public int MaxStep { get; set; } = 10;

        public bool SimpleOperation { get; set; }

        /// <summary>Stops the repetition and starts again at the smallest step.</summary>
        public void Reset()
        {
            timer.Stop();
            count = 0;
            stepsToTarget = 0;
            handler = null;
        }

        /// <summary>Reset, then runs <paramref name="stepHandler"/> (at once and repeated, unless SimpleOperation).</summary>
        public void ResetAndAddHandler(StepHandler stepHandler, int staticStepSize)
        {
            Reset();
            handler = stepHandler;
            this.staticStepSize = Math.Max(0, staticStepSize);
            if (SimpleOperation) return;
            Step();
            timer.Interval = FirstDelay;
            timer.Start();
        }

        /// <summary>Replaces the handler of a running step without starting again.</summary>
        public void ChangeHandlerWithoutReset(StepHandler stepHandler)
        {
            handler = stepHandler;
        }

        /// <summary>
        /// Changes the static step size (0: ratchet again) without starting again; the size moves to
        /// the new one over <paramref name="numberOfSteps"/> steps.
        /// </summary>
        public void ChangeStaticStepSize(int staticStepSize, int numberOfSteps)
        {
            targetStatic = Math.Max(0, staticStepSize);
            stepsToTarget = Math.Max(1, numberOfSteps);
        }

        /// <summary>One step of a SimpleOperation burst.</summary>
        public void Increase()
        {
            Step();
        }

        int RatchetSize => Math.Max(1, Math.Min(MaxStep, 1 << Math.Min(20, count / StepsPerLevel)));

        void Step()
        {
            if (stepsToTarget > 0)
            {
                int from = staticStepSize == 0 ? RatchetSize : staticStepSize;
                int to = targetStatic == 0 ? RatchetSize : targetStatic;
                staticStepSize = --stepsToTarget == 0 ? targetStatic : from + (to - from) / (stepsToTarget + 1);
            }
            int size = staticStepSize > 0 ? staticStepSize : RatchetSize;
            count++;
            handler?.Invoke(size);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
