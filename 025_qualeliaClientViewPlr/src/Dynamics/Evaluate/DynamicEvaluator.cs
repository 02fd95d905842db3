/*
 * Turns a channel input value, or a ready-made progress, into eased frame progress and pushes it
 * to every view evaluator. The last eased progress is remembered so that a repeated identical tick
 * writes nothing to the views. ResetPreviousProgress forces the next evaluation to write again.
 */
using System.Collections.Generic;
using qualelia.Client.View.Plr.Dynamics.Data;
using qualelia.Client.View.Plr.PropertyModel;

namespace qualelia.Client.View.Plr.Dynamics.Evaluate
{
    /// <summary>
    /// Evaluates a dynamic.
    /// </summary>
    public class DynamicEvaluator
    {
        private readonly Data.Dynamic dynamic;
        private readonly IList<ViewEvaluator> viewEvaluators;

        private DynamicProgress previousProgress;
        
        public DynamicEvaluator(Data.Dynamic dynamic, List<ViewEvaluator> viewEvaluators)
        {
            this.dynamic = dynamic;
            this.viewEvaluators = viewEvaluators;
        }

        public void Evaluate(float inputValue)
        {
            Evaluate(dynamic.GetProgress(inputValue));
        }

        public void ResetPreviousProgress()
        {
            previousProgress = null;
        }

        public void Evaluate(DynamicProgress progress)
        {
            // A negative FrameIndex, which is DynamicProgress's default of -1, means there is no
            // frame position. Nothing is written and the remembered progress is left unchanged.
            if (progress.FrameIndex < 0)
            {
                return;
            }

            DynamicProgress newDynamicProgress = new DynamicProgress
            {
                FrameProgress = EaseCalculator.CalculateEase(dynamic.Ease, progress.FrameProgress),
                FrameIndex = progress.FrameIndex
            };

            // The comparison happens after easing. With Steps ease, progress 0.2 and then 0.7 on
            // the same frame both ease to 0, so the second call is skipped.
            if (previousProgress != null && previousProgress.Equals(newDynamicProgress))
            {
                return;
            }

            previousProgress = newDynamicProgress;

            foreach (ViewEvaluator viewEvaluator in viewEvaluators)
            {
                viewEvaluator.Evaluate(newDynamicProgress);
            }
        }
    }
}
