/*
 * Builds the evaluator from the PlrView's views and binds it to the dynamic's channel through the
 * view host, giving a DynamicInstance ready to advance.
 */
using qualelia.Client.View.Plr.Dynamics.Data;

namespace qualelia.Client.View.Plr.Dynamics.Evaluate
{
    class DynamicInstanceFactory
    {
        public static DynamicInstance CreateDynamicInstance(PlrView plrView, Data.Dynamic dynamic)
        {
            DynamicEvaluator dynamicEvaluator = DynamicEvaluatorFactory.CreateDynamicEvaluator(plrView, dynamic);
            return new DynamicInstance(plrView.ViewHost3, dynamicEvaluator, dynamic.ChannelId);
        }
    }
}
