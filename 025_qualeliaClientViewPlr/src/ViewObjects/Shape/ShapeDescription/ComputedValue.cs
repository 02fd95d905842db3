/*
 * Base for values a shape computes at run time. Every member is a no-op default: Compute returns a
 * boxed 0f and AdvanceTime reports false, so subclasses override only what they use.
 */
using System.Collections.Generic;
using qualelia.Client.Data;

namespace qualelia.Client.View.Plr.ViewObjects.Shape.ShapeDescription
{
    public class ComputedValue
    {
        public virtual object Compute()
        {
            return 0f;
        }

        public virtual void Start(IDataProvider2 dataProvider)
        {
        }

        public virtual void Stop()
        {
        }

        public virtual void GetChannels(List<string> channels)
        {
        }

        public virtual bool AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            return false;
        }

        [System.Obsolete]
        public virtual bool AdvanceTime(long timeRef, bool bTimeResync)
        {
            return false;
        }

        public virtual void SetUseDefault(bool useDefault)
        {
        }
    }
}
